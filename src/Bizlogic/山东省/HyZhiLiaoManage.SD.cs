/*
 * Builds the columns of a Windows Forms DataGridView used to pick records from the enterprise
 * credit library, and reports which library table and which titles belong to a material code.
 * Every method first appends an editable IsChoose check box column, then walks one if/else chain.
 * Two forward methods map a code (CLBM) to a table name; three reverse methods map a table name
 * back to a code. Only the forward InitGrid reads the shared TBContext (area and template code);
 * the others depend on their string argument alone. Columns are only appended, never removed, so
 * each call expects a grid that has no columns yet. An unmatched input leaves just the check box
 * column and sets every out string to empty.
 */
namespace TorveRex.Bizlogic.山东省
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Province-specific subclass of the base manager. The two overrides replace base behavior even
	/// when called through a base-typed reference. InitGrid_WF, InitGrid_BZ and InitGrid2_BZ are
	/// plain public methods, so a caller holding only a base-typed reference never reaches this
	/// type's versions of them.
	/// </summary>
	public class HyZhiLiaoManage : TorveRex.Bizlogic.HyZhiLiaoManage
	{
		/// <summary>
		/// Picks the table, titles and columns for material code CLBM. Branch order matters: the
		/// conditions that also test TBContext.DQInfo against DQTaiAn or DQTaiAnNew come first,
		/// because the later plain checks for A5, A10, A12, A15 and A16 would otherwise catch those
		/// codes. Example: CLBM A15 with DQInfo DQTaiAn yields QyQtTBCLZMList with BeiYongDate and
		/// BeiZhu columns, while the same code with any other DQInfo falls through to the QyPMList
		/// branch. Codes A13, A14 and A19 appear only in the area branches, so in other areas they
		/// reach the final else.
		/// </summary>
		public override void InitGrid(string CLBM, out string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
		{
			// Added before any branch runs, so even an unknown code leaves this column in the
			// grid. It is the only column not set ReadOnly, which is what lets the user tick rows.
			// Its DataPropertyName ties the tick state to an IsChoose field of whatever data is
			// bound later.
			DataGridViewCheckBoxColumn chooseColumn = new DataGridViewCheckBoxColumn();
			chooseColumn.DataPropertyName = "IsChoose";
			chooseColumn.HeaderText = "选择";
			chooseColumn.Width = 50;
			dgBasicInfo.Columns.Add(chooseColumn);
			// Needs three things at once: code A5, DQInfo equal to DQTaiAn or DQTaiAnNew, and one
			// of four values of CurrentProject.UseZBTempCode. Because && stops at the first false
			// operand, the long ProjectFileInfo chain is read only after CLBM and DQInfo have
			// matched. The next branch tests the same code and areas against four other template
			// codes. An A5 call in these areas with any other template reaches the generic A5
			// branch lower down.
			if (((CLBM == "A5") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew"))) && ((((base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)") || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)")) || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASZCHW2017")) || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASZCFW2017")))
			{
				// Seven read-only text columns follow the check box. Only the first one fills the
				// spare width, and it never shrinks below 120 pixels; the other six keep fixed
				// widths.
				TableName = "QyYeJiList";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.DataPropertyName = "JianSheDW";
				column3.HeaderText = "招标采购单位名称";
				column3.ReadOnly = true;
				column3.MinimumWidth = 120;
				// With Fill, the grid derives this column's width from the space the fixed columns
				// leave. On a narrow grid this is therefore the column that gives way, down to its
				// MinimumWidth, while the others keep their size.
				column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column3);
				DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
				column4.DataPropertyName = "XMname";
				column4.HeaderText = "设备或项目名称";
				column4.ReadOnly = true;
				column4.Width = 120;
				dgBasicInfo.Columns.Add(column4);
				DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
				column5.DataPropertyName = "XiangMuTouZi";
				column5.HeaderText = "采购数量";
				column5.ReadOnly = true;
				column5.Width = 80;
				dgBasicInfo.Columns.Add(column5);
				DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
				column6.DataPropertyName = "JianLiFanWei";
				column6.HeaderText = "单价";
				column6.ReadOnly = true;
				column6.Width = 80;
				dgBasicInfo.Columns.Add(column6);
				DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
				column7.DataPropertyName = "ZhongBiaoJia";
				column7.HeaderText = "合格金额(万元)";
				column7.ReadOnly = true;
				column7.Width = 120;
				dgBasicInfo.Columns.Add(column7);
				DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
				column8.DataPropertyName = "fabaorenlianxiren";
				column8.HeaderText = "招标采购单位联系人";
				column8.ReadOnly = true;
				column8.Width = 130;
				dgBasicInfo.Columns.Add(column8);
				DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
				column9.DataPropertyName = "dabaorendizhi";
				column9.HeaderText = "招标采购单位电话";
				column9.ReadOnly = true;
				column9.Width = 120;
				dgBasicInfo.Columns.Add(column9);
			}
			else if (((CLBM == "A5") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew"))) && ((((base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJZB") || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCZB")) || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJWJ2017")) || (base.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCWJ2017")))
			{
				// Same table and titles as the branch above, but the five columns bind other
				// fields (XmName, Pname, DanWeiName among them). None of them fills, so a wide
				// grid shows empty space to the right and a narrow one runs past its visible area.
				TableName = "QyYeJiList";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
				column10.DataPropertyName = "XmName";
				column10.HeaderText = "项目名称";
				column10.ReadOnly = true;
				column10.Width = 120;
				dgBasicInfo.Columns.Add(column10);
				DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
				column11.DataPropertyName = "JianSheDW";
				column11.HeaderText = "建设单位";
				column11.ReadOnly = true;
				column11.Width = 120;
				dgBasicInfo.Columns.Add(column11);
				DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
				column12.DataPropertyName = "Pname";
				column12.HeaderText = "项目经理";
				column12.ReadOnly = true;
				column12.Width = 100;
				dgBasicInfo.Columns.Add(column12);
				DataGridViewTextBoxColumn column13 = new DataGridViewTextBoxColumn();
				column13.DataPropertyName = "ZhongBiaoJia";
				column13.HeaderText = "合同价";
				column13.ReadOnly = true;
				column13.Width = 100;
				dgBasicInfo.Columns.Add(column13);
				DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
				column14.DataPropertyName = "DanWeiName";
				column14.HeaderText = "所在单位";
				column14.ReadOnly = true;
				column14.Width = 100;
				dgBasicInfo.Columns.Add(column14);
			}
			else if ((CLBM == "A10") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				// Area-specific certificate grid on QyQiTaList. It shows five columns, where the
				// generic A10 branch further down shows two. ZhengName fills the spare width and
				// the other four keep their fixed widths.
				TableName = "QyQiTaList";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column15 = new DataGridViewTextBoxColumn();
				column15.DataPropertyName = "ZhengName";
				column15.HeaderText = "证书名称";
				column15.ReadOnly = true;
				column15.Width = 100;
				column15.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column15);
				DataGridViewTextBoxColumn column16 = new DataGridViewTextBoxColumn();
				column16.DataPropertyName = "BeiZhu";
				column16.HeaderText = "证书名称";
				column16.ReadOnly = true;
				column16.Width = 100;
				dgBasicInfo.Columns.Add(column16);
				DataGridViewTextBoxColumn column17 = new DataGridViewTextBoxColumn();
				column17.DataPropertyName = "PromulgateDate";
				column17.HeaderText = "发证日期";
				column17.ReadOnly = true;
				column17.Width = 100;
				dgBasicInfo.Columns.Add(column17);
				DataGridViewTextBoxColumn column18 = new DataGridViewTextBoxColumn();
				column18.DataPropertyName = "yxq";
				column18.HeaderText = "证书有效期";
				column18.ReadOnly = true;
				column18.Width = 100;
				dgBasicInfo.Columns.Add(column18);
				DataGridViewTextBoxColumn column19 = new DataGridViewTextBoxColumn();
				column19.DataPropertyName = "PromulgateDanWei";
				column19.HeaderText = "办证机关";
				column19.ReadOnly = true;
				column19.Width = 0x85;
				dgBasicInfo.Columns.Add(column19);
			}
			else if ((CLBM == "A12") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				// A single text column that fills, so after the check box it spans the whole grid.
				// Unlike the generic A12 branch there is no DanWeiName column.
				TableName = "QyQtTBCLZMList";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column20 = new DataGridViewTextBoxColumn();
				column20.DataPropertyName = "MC";
				column20.HeaderText = "材料名称";
				column20.ReadOnly = true;
				column20.Width = 0x215;
				column20.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column20);
			}
			else if ((CLBM == "A13") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				// A13 has no generic counterpart. Outside DQTaiAn and DQTaiAnNew it ends in the
				// final else with empty outputs. Here it reads the same QyPMList fields that the
				// generic A15 and A16 branches bind (PMName, PmAge, PMZhiWu, PMZhiChen,
				// DanWeiName), and no column is set to Fill.
				TableName = "QyPMList";
				Title = "项目主要实施人员技术资格一览表";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column21 = new DataGridViewTextBoxColumn();
				column21.DataPropertyName = "PMName";
				column21.HeaderText = "姓名";
				column21.ReadOnly = true;
				column21.Width = 100;
				dgBasicInfo.Columns.Add(column21);
				DataGridViewTextBoxColumn column22 = new DataGridViewTextBoxColumn();
				column22.DataPropertyName = "PmAge";
				column22.HeaderText = "年龄";
				column22.ReadOnly = true;
				column22.Width = 90;
				dgBasicInfo.Columns.Add(column22);
				DataGridViewTextBoxColumn column23 = new DataGridViewTextBoxColumn();
				column23.DataPropertyName = "PMZhiWu";
				column23.HeaderText = "职务";
				column23.ReadOnly = true;
				column23.Width = 100;
				dgBasicInfo.Columns.Add(column23);
				DataGridViewTextBoxColumn column24 = new DataGridViewTextBoxColumn();
				column24.DataPropertyName = "PMZhiChen";
				column24.HeaderText = "职称";
				column24.ReadOnly = true;
				column24.Width = 100;
				dgBasicInfo.Columns.Add(column24);
				DataGridViewTextBoxColumn column25 = new DataGridViewTextBoxColumn();
				column25.DataPropertyName = "DanWeiName";
				column25.HeaderText = "所在单位";
				column25.ReadOnly = true;
				column25.Width = 0x8f;
				dgBasicInfo.Columns.Add(column25);
			}
			else if ((CLBM == "A14") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				// A14, A15, A16 and A19 all point at QyQtTBCLZMList in these areas and return
				// identical Title and DetailTitle strings. Only the bound fields differ between
				// them, so a caller that needs to tell them apart must rely on the CLBM it passed
				// in.
				TableName = "QyQtTBCLZMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column26 = new DataGridViewTextBoxColumn();
				column26.DataPropertyName = "MC";
				column26.HeaderText = "缴纳开始时间";
				column26.ReadOnly = true;
				column26.Width = 0x109;
				column26.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column26);
				DataGridViewTextBoxColumn column27 = new DataGridViewTextBoxColumn();
				column27.DataPropertyName = "DanWeiName";
				column27.HeaderText = "缴纳结束时间";
				column27.ReadOnly = true;
				column27.Width = 0x10c;
				dgBasicInfo.Columns.Add(column27);
			}
			else if ((CLBM == "A15") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				TableName = "QyQtTBCLZMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column28 = new DataGridViewTextBoxColumn();
				// BeiYongDate fills the spare width and BeiZhu stays fixed. The generic A15 branch
				// later in the chain uses QyPMList instead, so for this code the area alone
				// decides which table is read.
				column28.DataPropertyName = "BeiYongDate";
				column28.HeaderText = "年度";
				column28.ReadOnly = true;
				column28.Width = 190;
				column28.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column28);
				DataGridViewTextBoxColumn column29 = new DataGridViewTextBoxColumn();
				column29.DataPropertyName = "BeiZhu";
				column29.HeaderText = "备注";
				column29.ReadOnly = true;
				column29.Width = 0x157;
				dgBasicInfo.Columns.Add(column29);
			}
			else if ((CLBM == "A16") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				// Five fixed-width columns, none of them filling. The last one binds yxq, the same
				// field the area A10 branch uses for its validity column.
				TableName = "QyQtTBCLZMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column30 = new DataGridViewTextBoxColumn();
				column30.DataPropertyName = "BeiYongName";
				column30.HeaderText = "检测报告名称";
				column30.ReadOnly = true;
				column30.Width = 90;
				dgBasicInfo.Columns.Add(column30);
				DataGridViewTextBoxColumn column31 = new DataGridViewTextBoxColumn();
				column31.DataPropertyName = "YPName";
				column31.HeaderText = "检测报告样品名称";
				column31.ReadOnly = true;
				column31.Width = 120;
				dgBasicInfo.Columns.Add(column31);
				DataGridViewTextBoxColumn column32 = new DataGridViewTextBoxColumn();
				column32.DataPropertyName = "BeiYongType";
				column32.HeaderText = "检测类别";
				column32.ReadOnly = true;
				column32.Width = 100;
				dgBasicInfo.Columns.Add(column32);
				DataGridViewTextBoxColumn column33 = new DataGridViewTextBoxColumn();
				column33.DataPropertyName = "BeiYongDate";
				column33.HeaderText = "检测时间";
				column33.ReadOnly = true;
				column33.Width = 100;
				dgBasicInfo.Columns.Add(column33);
				DataGridViewTextBoxColumn column34 = new DataGridViewTextBoxColumn();
				column34.DataPropertyName = "yxq";
				column34.HeaderText = "检测机构";
				column34.ReadOnly = true;
				column34.Width = 0x8f;
				dgBasicInfo.Columns.Add(column34);
			}
			else if ((CLBM == "A19") && ((base.TBContext.DQInfo == "DQTaiAn") || (base.TBContext.DQInfo == "DQTaiAnNew")))
			{
				TableName = "QyQtTBCLZMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				// Two columns over QyQtTBCLZMList, with BeiZhu as the fill column. Like A13 and
				// A14, A19 has no generic branch, so outside these areas it yields empty outputs.
				DataGridViewTextBoxColumn column35 = new DataGridViewTextBoxColumn();
				column35.DataPropertyName = "BeiZhu";
				column35.HeaderText = "信息内容";
				column35.ReadOnly = true;
				column35.Width = 0x122;
				column35.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column35);
				DataGridViewTextBoxColumn column36 = new DataGridViewTextBoxColumn();
				column36.DataPropertyName = "BeiYongDate";
				column36.HeaderText = "申报时间";
				column36.ReadOnly = true;
				column36.Width = 0xf3;
				dgBasicInfo.Columns.Add(column36);
			}
			else if (CLBM == "A0")
			{
				// From here on the branches test CLBM alone, so they apply in every area. That
				// includes DQTaiAn and DQTaiAnNew for the codes not caught above, namely A0 to A4,
				// A6 to A9 and A11. DWName fills and the three others are fixed.
				TableName = "QyXinYongList";
				Title = "投标人基本信息";
				DetailTitle = "您已提交到企业诚信库的【投标人基本信息明细】如下";
				DataGridViewTextBoxColumn column37 = new DataGridViewTextBoxColumn();
				column37.DataPropertyName = "DWName";
				column37.HeaderText = "单位名称";
				column37.ReadOnly = true;
				column37.Width = 250;
				column37.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column37);
				DataGridViewTextBoxColumn column38 = new DataGridViewTextBoxColumn();
				column38.DataPropertyName = "FaDingDBR";
				column38.HeaderText = "法定代表人";
				column38.ReadOnly = true;
				column38.Width = 100;
				dgBasicInfo.Columns.Add(column38);
				DataGridViewTextBoxColumn column39 = new DataGridViewTextBoxColumn();
				column39.DataPropertyName = "JiShuFuZeRen";
				column39.HeaderText = "技术负责人";
				column39.ReadOnly = true;
				column39.Width = 100;
				dgBasicInfo.Columns.Add(column39);
				DataGridViewTextBoxColumn column40 = new DataGridViewTextBoxColumn();
				column40.DataPropertyName = "YingYeZHiZHaoHao";
				column40.HeaderText = "营业证号";
				column40.ReadOnly = true;
				column40.Width = 100;
				dgBasicInfo.Columns.Add(column40);
			}
			else if (CLBM == "A1")
			{
				// Unlike every other branch, A1 also changes settings on the grid itself. The wrap
				// mode and row auto-sizing set below stay in effect after this call, so a grid
				// later rebuilt for another code keeps them unless the caller resets them.
				TableName = "QyPMList";
				Title = "项目经理资料表";
				DetailTitle = "您已提交到企业诚信库的【项目经理资料表明细】如下";
				// Wrapping in the default cell style, together with AllCells row sizing, lets long
				// text break across lines and grows each row to fit. The grid has to measure every
				// cell to do this whenever the data changes.
				dgBasicInfo.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
				dgBasicInfo.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
				DataGridViewTextBoxColumn column41 = new DataGridViewTextBoxColumn();
				column41.DataPropertyName = "PMName";
				column41.HeaderText = "姓名";
				column41.ReadOnly = true;
				column41.Width = 100;
				dgBasicInfo.Columns.Add(column41);
				DataGridViewTextBoxColumn column42 = new DataGridViewTextBoxColumn();
				column42.DataPropertyName = "DanWeiName";
				column42.HeaderText = "企业名称";
				column42.ReadOnly = true;
				column42.Width = 100;
				column42.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column42);
				DataGridViewTextBoxColumn column43 = new DataGridViewTextBoxColumn();
				column43.DataPropertyName = "PMZhiWu";
				column43.HeaderText = "人员职务";
				column43.ReadOnly = true;
				column43.Width = 90;
				dgBasicInfo.Columns.Add(column43);
				// This test reads CurrentProject.AreaName rather than TBContext.DQInfo, which the
				// other branches check. The huojiangqingkuang column therefore appears whenever
				// the project's AreaName is anything but the two listed values. When it is added
				// there are two Fill columns, this one and DanWeiName, sharing the spare width.
				if ((base.TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAn") && (base.TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAnNew"))
				{
					DataGridViewTextBoxColumn column44 = new DataGridViewTextBoxColumn();
					column44.DataPropertyName = "huojiangqingkuang";
					column44.HeaderText = "持证情况";
					column44.ReadOnly = true;
					column44.Width = 100;
					column44.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					dgBasicInfo.Columns.Add(column44);
				}
				// Added after the optional column, so PMZhiChen ends up at column index 4 or 5
				// (counting the check box as 0) depending on the AreaName test. Code that looks up
				// columns by position must allow for both.
				DataGridViewTextBoxColumn column45 = new DataGridViewTextBoxColumn();
				column45.DataPropertyName = "PMZhiChen";
				column45.HeaderText = "职称";
				column45.ReadOnly = true;
				column45.Width = 100;
				dgBasicInfo.Columns.Add(column45);
			}
			else if (CLBM == "A2")
			{
				// Five columns, with RYName as the fill column. The fields carry an RY prefix
				// rather than PM, so this grid expects QyAQSCList data shaped differently from
				// QyPMList.
				TableName = "QyAQSCList";
				Title = "安全生产考核合格证";
				DetailTitle = "您已提交的【安全生产考核合格证明细】如下";
				DataGridViewTextBoxColumn column46 = new DataGridViewTextBoxColumn();
				column46.DataPropertyName = "RYName";
				column46.HeaderText = "姓名";
				column46.ReadOnly = true;
				column46.Width = 100;
				column46.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column46);
				DataGridViewTextBoxColumn column47 = new DataGridViewTextBoxColumn();
				column47.DataPropertyName = "RYAge";
				column47.HeaderText = "年龄";
				column47.ReadOnly = true;
				column47.Width = 90;
				dgBasicInfo.Columns.Add(column47);
				DataGridViewTextBoxColumn column48 = new DataGridViewTextBoxColumn();
				column48.DataPropertyName = "RYZhiWu";
				column48.HeaderText = "职务";
				column48.ReadOnly = true;
				column48.Width = 100;
				dgBasicInfo.Columns.Add(column48);
				DataGridViewTextBoxColumn column49 = new DataGridViewTextBoxColumn();
				column49.DataPropertyName = "RYZhiChen";
				column49.HeaderText = "职称";
				column49.ReadOnly = true;
				column49.Width = 100;
				dgBasicInfo.Columns.Add(column49);
				DataGridViewTextBoxColumn column50 = new DataGridViewTextBoxColumn();
				column50.DataPropertyName = "DanWeiName";
				column50.HeaderText = "所在单位";
				column50.ReadOnly = true;
				column50.Width = 0x8f;
				dgBasicInfo.Columns.Add(column50);
			}
			else if (CLBM == "A3")
			{
				// Project management staff grid. ZhengShuMingCheng is added but hidden, so it
				// still counts in Columns and in index positions while taking no screen width.
				TableName = "QyXMManageList";
				Title = "项目管理机构组成表";
				DetailTitle = "您已提交到企业诚信库的【项目管理机构组成表明细】如下";
				DataGridViewTextBoxColumn column51 = new DataGridViewTextBoxColumn();
				column51.DataPropertyName = "Name";
				column51.HeaderText = "姓名";
				column51.ReadOnly = true;
				column51.Width = 100;
				column51.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column51);
				DataGridViewTextBoxColumn column52 = new DataGridViewTextBoxColumn();
				column52.DataPropertyName = "ZhiWu";
				column52.HeaderText = "职务";
				column52.ReadOnly = true;
				column52.Width = 0x6b;
				dgBasicInfo.Columns.Add(column52);
				DataGridViewTextBoxColumn column53 = new DataGridViewTextBoxColumn();
				column53.DataPropertyName = "ZhiChen";
				column53.HeaderText = "职称";
				column53.ReadOnly = true;
				column53.Width = 100;
				dgBasicInfo.Columns.Add(column53);
				DataGridViewTextBoxColumn column54 = new DataGridViewTextBoxColumn();
				column54.DataPropertyName = "ZhengShuMingCheng";
				column54.HeaderText = "证书名称";
				column54.ReadOnly = true;
				column54.Width = 100;
				// A hidden column stays bound to its field. A caller can reveal it later by
				// setting Visible to true, without rebuilding the grid.
				column54.Visible = false;
				dgBasicInfo.Columns.Add(column54);
				DataGridViewTextBoxColumn column55 = new DataGridViewTextBoxColumn();
				column55.DataPropertyName = "DanWeiName";
				column55.HeaderText = "所在单位";
				column55.ReadOnly = true;
				column55.Width = 0x8f;
				dgBasicInfo.Columns.Add(column55);
			}
			else if (CLBM == "A4")
			{
				// Registered cost engineer records from QyZCZJSList. Name fills, and four fixed
				// columns follow, ending with DanWeiName as in most branches.
				TableName = "QyZCZJSList";
				Title = "注册造价师证书信息";
				DetailTitle = "您已提交到企业诚信库的【注册造价师证书信息明细】如下";
				DataGridViewTextBoxColumn column56 = new DataGridViewTextBoxColumn();
				column56.DataPropertyName = "Name";
				column56.HeaderText = "姓名";
				column56.ReadOnly = true;
				column56.Width = 100;
				column56.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column56);
				DataGridViewTextBoxColumn column57 = new DataGridViewTextBoxColumn();
				column57.DataPropertyName = "ZhiYeZiGe";
				column57.HeaderText = "执业资格";
				column57.ReadOnly = true;
				column57.Width = 90;
				dgBasicInfo.Columns.Add(column57);
				DataGridViewTextBoxColumn column58 = new DataGridViewTextBoxColumn();
				column58.DataPropertyName = "FaZhengJiGuan";
				column58.HeaderText = "发证机关";
				column58.ReadOnly = true;
				column58.Width = 100;
				dgBasicInfo.Columns.Add(column58);
				DataGridViewTextBoxColumn column59 = new DataGridViewTextBoxColumn();
				column59.DataPropertyName = "ZhiYeJiGou";
				column59.HeaderText = "执业机构";
				column59.ReadOnly = true;
				column59.Width = 100;
				dgBasicInfo.Columns.Add(column59);
				DataGridViewTextBoxColumn column60 = new DataGridViewTextBoxColumn();
				column60.DataPropertyName = "DanWeiName";
				column60.HeaderText = "所在单位";
				column60.ReadOnly = true;
				column60.Width = 0x8f;
				dgBasicInfo.Columns.Add(column60);
			}
			else if (CLBM == "A5")
			{
				// Fallback for A5 in every area and for every template not matched by the two
				// branches at the top. Both columns fill with a 100 pixel floor; with the default
				// equal fill weights they split the spare width evenly.
				TableName = "QyYeJiList";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column61 = new DataGridViewTextBoxColumn();
				column61.DataPropertyName = "DanWeiName";
				column61.HeaderText = "企业名称";
				column61.ReadOnly = true;
				column61.MinimumWidth = 100;
				column61.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column61);
				DataGridViewTextBoxColumn column62 = new DataGridViewTextBoxColumn();
				column62.DataPropertyName = "XmName";
				column62.HeaderText = "项目名称";
				column62.ReadOnly = true;
				column62.MinimumWidth = 100;
				column62.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column62);
			}
			else if (CLBM == "A6")
			{
				// Financial status rows bind Year, ReMark and DanWeiName, and only Year fills.
				TableName = "QyCaiWuList";
				Title = "近年财务状况表";
				DetailTitle = "您已提交到企业诚信库的【近年财务状况表明细】如下";
				DataGridViewTextBoxColumn column63 = new DataGridViewTextBoxColumn();
				column63.DataPropertyName = "Year";
				column63.HeaderText = "年度";
				column63.ReadOnly = true;
				column63.Width = 150;
				column63.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column63);
				DataGridViewTextBoxColumn column64 = new DataGridViewTextBoxColumn();
				column64.DataPropertyName = "ReMark";
				column64.HeaderText = "说明";
				column64.ReadOnly = true;
				column64.Width = 240;
				dgBasicInfo.Columns.Add(column64);
				DataGridViewTextBoxColumn column65 = new DataGridViewTextBoxColumn();
				column65.DataPropertyName = "DanWeiName";
				column65.HeaderText = "所在单位";
				column65.ReadOnly = true;
				column65.Width = 0x8f;
				dgBasicInfo.Columns.Add(column65);
			}
			else if (CLBM == "A7")
			{
				// Three fill columns, each with a minimum width of 100, 120 and 120. Together with
				// the 50-pixel check box that makes 390 pixels; below that width the columns stop
				// shrinking and the content runs past the visible area.
				TableName = "QyXinYuList";
				Title = "企业信誉";
				DetailTitle = "您已提交到企业诚信库的【企业信誉明细】如下";
				DataGridViewTextBoxColumn column66 = new DataGridViewTextBoxColumn();
				column66.DataPropertyName = "MC";
				column66.HeaderText = "获奖奖项";
				column66.ReadOnly = true;
				column66.MinimumWidth = 100;
				column66.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column66);
				DataGridViewTextBoxColumn column67 = new DataGridViewTextBoxColumn();
				column67.DataPropertyName = "DanWeiName";
				column67.HeaderText = "企业名称";
				column67.ReadOnly = true;
				column67.MinimumWidth = 120;
				column67.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column67);
				DataGridViewTextBoxColumn column68 = new DataGridViewTextBoxColumn();
				column68.DataPropertyName = "HuoJiangDate";
				column68.HeaderText = "获奖日期";
				column68.ReadOnly = true;
				column68.MinimumWidth = 120;
				column68.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column68);
			}
			else if (CLBM == "A8")
			{
				// The explanation column binds ReMark here and in InitGrid_BZ, while the three
				// reverse methods bind Beizhu for the same QySuSongList table. The bound data must
				// therefore carry whichever field the chosen method expects.
				TableName = "QySuSongList";
				Title = "诉讼及仲裁情况";
				DetailTitle = "您已提交到企业诚信库的【诉讼及仲裁情况明细】如下";
				DataGridViewTextBoxColumn column69 = new DataGridViewTextBoxColumn();
				column69.DataPropertyName = "ReMark";
				column69.HeaderText = "诉讼及仲裁说明";
				column69.ReadOnly = true;
				column69.Width = 390;
				column69.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column69);
				DataGridViewTextBoxColumn column70 = new DataGridViewTextBoxColumn();
				column70.DataPropertyName = "DanWeiName";
				column70.HeaderText = "所在单位";
				column70.ReadOnly = true;
				column70.Width = 0x8f;
				dgBasicInfo.Columns.Add(column70);
			}
			else if (CLBM == "A9")
			{
				// XMMC fills, starting from a width of 290, while Hetongjia and DanWeiName keep
				// their fixed widths.
				TableName = "QyZaiJianXMList";
				Title = "在建项目和新承接项目信息";
				DetailTitle = "您已提交到企业诚信库的【在建项目和新承接项目信息明细】如下";
				DataGridViewTextBoxColumn column71 = new DataGridViewTextBoxColumn();
				column71.DataPropertyName = "XMMC";
				column71.HeaderText = "项目名称";
				column71.ReadOnly = true;
				column71.Width = 290;
				column71.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column71);
				DataGridViewTextBoxColumn column72 = new DataGridViewTextBoxColumn();
				column72.DataPropertyName = "Hetongjia";
				column72.HeaderText = "合同价";
				column72.ReadOnly = true;
				column72.Width = 100;
				dgBasicInfo.Columns.Add(column72);
				DataGridViewTextBoxColumn column73 = new DataGridViewTextBoxColumn();
				column73.DataPropertyName = "DanWeiName";
				column73.HeaderText = "所在单位";
				column73.ReadOnly = true;
				column73.Width = 0x8f;
				dgBasicInfo.Columns.Add(column73);
			}
			else if (CLBM == "A10")
			{
				// Reached for A10 only when DQInfo is neither DQTaiAn nor DQTaiAnNew. It shows two
				// columns instead of the five of the area branch.
				TableName = "QyQiTaList";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column74 = new DataGridViewTextBoxColumn();
				column74.DataPropertyName = "ZhengName";
				column74.HeaderText = "证书名称";
				column74.ReadOnly = true;
				column74.Width = 390;
				column74.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column74);
				DataGridViewTextBoxColumn column75 = new DataGridViewTextBoxColumn();
				column75.DataPropertyName = "DanWeiName";
				column75.HeaderText = "所在单位";
				column75.ReadOnly = true;
				column75.Width = 0x8f;
				dgBasicInfo.Columns.Add(column75);
			}
			else if (CLBM == "A11")
			{
				// Same five-field shape as A2, but with unprefixed names (Name, Age, ZhiWu,
				// ZhiChen) read from QyZJLGCSList. Name is the fill column.
				TableName = "QyZJLGCSList";
				Title = "总监理工程师资格";
				DetailTitle = "您已提交到企业诚信库的【总监理工程师资格明细】如下";
				DataGridViewTextBoxColumn column76 = new DataGridViewTextBoxColumn();
				column76.DataPropertyName = "Name";
				column76.HeaderText = "姓名";
				column76.ReadOnly = true;
				column76.Width = 100;
				column76.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column76);
				DataGridViewTextBoxColumn column77 = new DataGridViewTextBoxColumn();
				column77.DataPropertyName = "Age";
				column77.HeaderText = "年龄";
				column77.ReadOnly = true;
				column77.Width = 90;
				dgBasicInfo.Columns.Add(column77);
				DataGridViewTextBoxColumn column78 = new DataGridViewTextBoxColumn();
				column78.DataPropertyName = "ZhiWu";
				column78.HeaderText = "职务";
				column78.ReadOnly = true;
				column78.Width = 100;
				dgBasicInfo.Columns.Add(column78);
				DataGridViewTextBoxColumn column79 = new DataGridViewTextBoxColumn();
				column79.DataPropertyName = "ZhiChen";
				column79.HeaderText = "职称";
				column79.ReadOnly = true;
				column79.Width = 100;
				dgBasicInfo.Columns.Add(column79);
				DataGridViewTextBoxColumn column80 = new DataGridViewTextBoxColumn();
				column80.DataPropertyName = "DanWeiName";
				column80.HeaderText = "所在单位";
				column80.ReadOnly = true;
				column80.Width = 0x8f;
				dgBasicInfo.Columns.Add(column80);
			}
			else if (CLBM == "A12")
			{
				// Generic A12, used outside the two areas. It pairs the material name with
				// DanWeiName, whereas the area branch shows the material name alone.
				TableName = "QyQtTBCLZMList";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column81 = new DataGridViewTextBoxColumn();
				column81.DataPropertyName = "MC";
				column81.HeaderText = "材料名称";
				column81.ReadOnly = true;
				column81.Width = 390;
				column81.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column81);
				DataGridViewTextBoxColumn column82 = new DataGridViewTextBoxColumn();
				column82.DataPropertyName = "DanWeiName";
				column82.HeaderText = "所在单位";
				column82.ReadOnly = true;
				column82.Width = 0x8f;
				dgBasicInfo.Columns.Add(column82);
			}
			else if (CLBM == "A15")
			{
				// Outside the two areas, A15 and A16 both read QyPMList with exactly the A13
				// column set. The reverse methods map QyPMList to A1, so the round trip A15 to
				// QyPMList to a code returns A1, not A15.
				TableName = "QyPMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column83 = new DataGridViewTextBoxColumn();
				column83.DataPropertyName = "PMName";
				column83.HeaderText = "姓名";
				column83.ReadOnly = true;
				column83.Width = 100;
				dgBasicInfo.Columns.Add(column83);
				DataGridViewTextBoxColumn column84 = new DataGridViewTextBoxColumn();
				column84.DataPropertyName = "PmAge";
				column84.HeaderText = "年龄";
				column84.ReadOnly = true;
				column84.Width = 90;
				dgBasicInfo.Columns.Add(column84);
				DataGridViewTextBoxColumn column85 = new DataGridViewTextBoxColumn();
				column85.DataPropertyName = "PMZhiWu";
				column85.HeaderText = "职务";
				column85.ReadOnly = true;
				column85.Width = 100;
				dgBasicInfo.Columns.Add(column85);
				DataGridViewTextBoxColumn column86 = new DataGridViewTextBoxColumn();
				column86.DataPropertyName = "PMZhiChen";
				column86.HeaderText = "职称";
				column86.ReadOnly = true;
				column86.Width = 100;
				dgBasicInfo.Columns.Add(column86);
				DataGridViewTextBoxColumn column87 = new DataGridViewTextBoxColumn();
				column87.DataPropertyName = "DanWeiName";
				column87.HeaderText = "所在单位";
				column87.ReadOnly = true;
				column87.Width = 0x8f;
				dgBasicInfo.Columns.Add(column87);
			}
			else if (CLBM == "A16")
			{
				// Same layout and table as the A15 branch just above, so outside the two areas
				// these two codes produce grids that cannot be told apart.
				TableName = "QyPMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column88 = new DataGridViewTextBoxColumn();
				column88.DataPropertyName = "PMName";
				column88.HeaderText = "姓名";
				column88.ReadOnly = true;
				column88.Width = 100;
				dgBasicInfo.Columns.Add(column88);
				DataGridViewTextBoxColumn column89 = new DataGridViewTextBoxColumn();
				column89.DataPropertyName = "PmAge";
				column89.HeaderText = "年龄";
				column89.ReadOnly = true;
				column89.Width = 90;
				dgBasicInfo.Columns.Add(column89);
				DataGridViewTextBoxColumn column90 = new DataGridViewTextBoxColumn();
				column90.DataPropertyName = "PMZhiWu";
				column90.HeaderText = "职务";
				column90.ReadOnly = true;
				column90.Width = 100;
				dgBasicInfo.Columns.Add(column90);
				DataGridViewTextBoxColumn column91 = new DataGridViewTextBoxColumn();
				column91.DataPropertyName = "PMZhiChen";
				column91.HeaderText = "职称";
				column91.ReadOnly = true;
				column91.Width = 100;
				dgBasicInfo.Columns.Add(column91);
				DataGridViewTextBoxColumn column92 = new DataGridViewTextBoxColumn();
				column92.DataPropertyName = "DanWeiName";
				column92.HeaderText = "所在单位";
				column92.ReadOnly = true;
				column92.Width = 0x8f;
				dgBasicInfo.Columns.Add(column92);
			}
			else
			{
				// Out parameters must be assigned on every path, and this branch assigns empty
				// strings. A caller can recognise an unsupported code from the empty TableName;
				// the grid still holds the check box column added at the top.
				TableName = "";
				Title = "";
				DetailTitle = "";
			}
		}

		/// <summary>
		/// Reverse direction: takes a table name, reports its code and titles, and builds that
		/// table's columns. Only the first comparison ignores case, because both sides are lowered
		/// with the current culture; the rest are exact ordinal matches. So qyxinyonglist is
		/// recognised while qypmlist is not. A null TableName throws at that first ToLower. No
		/// TBContext data is read, and the only column that fills is DanWeiName in the
		/// QyXMManageList branch.
		/// </summary>
		public void InitGrid_WF(out string CLBM, string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
		{
			// Added unconditionally, exactly as in the forward methods, so an unmatched table name
			// still leaves this one column in the grid.
			DataGridViewCheckBoxColumn chooseColumn = new DataGridViewCheckBoxColumn();
			chooseColumn.DataPropertyName = "IsChoose";
			chooseColumn.HeaderText = "选择";
			chooseColumn.Width = 50;
			dgBasicInfo.Columns.Add(chooseColumn);
			if (TableName.ToLower() == "QyXinYongList".ToLower())
			{
				// CLBM is an out parameter here, so the method decides the code instead of
				// receiving it. A0 comes back for QyXinYongList written in any letter case.
				CLBM = "A0";
				Title = "投标人基本信息";
				DetailTitle = "您已提交到企业诚信库的【投标人基本信息明细】如下";
				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.DataPropertyName = "DWName";
				column3.HeaderText = "单位名称";
				column3.ReadOnly = true;
				column3.Width = 250;
				dgBasicInfo.Columns.Add(column3);
				DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
				column4.DataPropertyName = "FaDingDBR";
				column4.HeaderText = "法定代表人";
				column4.ReadOnly = true;
				column4.Width = 100;
				dgBasicInfo.Columns.Add(column4);
				DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
				column5.DataPropertyName = "JiShuFuZeRen";
				column5.HeaderText = "技术负责人";
				column5.ReadOnly = true;
				column5.Width = 100;
				dgBasicInfo.Columns.Add(column5);
				DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
				column6.DataPropertyName = "YingYeZHiZHaoHao";
				column6.HeaderText = "营业证号";
				column6.ReadOnly = true;
				column6.Width = 100;
				dgBasicInfo.Columns.Add(column6);
			}
			else if (TableName == "QyPMList")
			{
				// Every QyPMList request maps to A1, although the forward methods also send A13,
				// A15 and A16 to this table. With only the table name as input, the reverse
				// mapping cannot recover those codes.
				CLBM = "A1";
				Title = "项目经理资料表";
				DetailTitle = "您已提交到企业诚信库的【项目经理资料表明细】如下";
				DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
				column7.DataPropertyName = "PMName";
				column7.HeaderText = "姓名";
				column7.ReadOnly = true;
				column7.Width = 100;
				dgBasicInfo.Columns.Add(column7);
				DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
				column8.DataPropertyName = "PmAge";
				column8.HeaderText = "年龄";
				column8.ReadOnly = true;
				column8.Width = 90;
				dgBasicInfo.Columns.Add(column8);
				DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
				column9.DataPropertyName = "PMZhiWu";
				column9.HeaderText = "职务";
				column9.ReadOnly = true;
				column9.Width = 100;
				dgBasicInfo.Columns.Add(column9);
				DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
				column10.DataPropertyName = "PMZhiChen";
				column10.HeaderText = "职称";
				column10.ReadOnly = true;
				column10.Width = 100;
				dgBasicInfo.Columns.Add(column10);
				DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
				column11.DataPropertyName = "DanWeiName";
				column11.HeaderText = "所在单位";
				column11.ReadOnly = true;
				column11.Width = 0x8f;
				dgBasicInfo.Columns.Add(column11);
			}
			else if (TableName == "QyAQSCList")
			{
				// Columns match the forward A2 branch, except that every width stays fixed and
				// nothing fills.
				CLBM = "A2";
				Title = "安全生产考核合格证";
				DetailTitle = "您已提交的【安全生产考核合格证明细】如下";
				DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
				column12.DataPropertyName = "RYName";
				column12.HeaderText = "姓名";
				column12.ReadOnly = true;
				column12.Width = 100;
				dgBasicInfo.Columns.Add(column12);
				DataGridViewTextBoxColumn column13 = new DataGridViewTextBoxColumn();
				column13.DataPropertyName = "RYAge";
				column13.HeaderText = "年龄";
				column13.ReadOnly = true;
				column13.Width = 90;
				dgBasicInfo.Columns.Add(column13);
				DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
				column14.DataPropertyName = "RYZhiWu";
				column14.HeaderText = "职务";
				column14.ReadOnly = true;
				column14.Width = 100;
				dgBasicInfo.Columns.Add(column14);
				DataGridViewTextBoxColumn column15 = new DataGridViewTextBoxColumn();
				column15.DataPropertyName = "RYZhiChen";
				column15.HeaderText = "职称";
				column15.ReadOnly = true;
				column15.Width = 100;
				dgBasicInfo.Columns.Add(column15);
				DataGridViewTextBoxColumn column16 = new DataGridViewTextBoxColumn();
				column16.DataPropertyName = "DanWeiName";
				column16.HeaderText = "所在单位";
				column16.ReadOnly = true;
				column16.Width = 0x8f;
				dgBasicInfo.Columns.Add(column16);
			}
			else if (TableName == "QyXMManageList")
			{
				// DanWeiName is the only Fill column in this method. The hidden ZhengShuMingCheng
				// column sits just before it and takes no space, so the unit name absorbs all of
				// the spare width.
				CLBM = "A3";
				Title = "项目管理机构组成表";
				DetailTitle = "您已提交到企业诚信库的【项目管理机构组成表明细】如下";
				DataGridViewTextBoxColumn column17 = new DataGridViewTextBoxColumn();
				column17.DataPropertyName = "Name";
				column17.HeaderText = "姓名";
				column17.ReadOnly = true;
				column17.Width = 100;
				dgBasicInfo.Columns.Add(column17);
				DataGridViewTextBoxColumn column18 = new DataGridViewTextBoxColumn();
				column18.DataPropertyName = "ZhiWu";
				column18.HeaderText = "职务";
				column18.ReadOnly = true;
				column18.Width = 90;
				dgBasicInfo.Columns.Add(column18);
				DataGridViewTextBoxColumn column19 = new DataGridViewTextBoxColumn();
				column19.DataPropertyName = "ZhiChen";
				column19.HeaderText = "职称";
				column19.ReadOnly = true;
				column19.Width = 100;
				dgBasicInfo.Columns.Add(column19);
				DataGridViewTextBoxColumn column20 = new DataGridViewTextBoxColumn();
				column20.DataPropertyName = "ZhengShuMingCheng";
				column20.HeaderText = "证书名称";
				column20.ReadOnly = true;
				column20.Width = 100;
				column20.Visible = false;
				dgBasicInfo.Columns.Add(column20);
				DataGridViewTextBoxColumn column21 = new DataGridViewTextBoxColumn();
				column21.DataPropertyName = "DanWeiName";
				column21.HeaderText = "所在单位";
				column21.ReadOnly = true;
				column21.Width = 0x8f;
				column21.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column21);
			}
			else if (TableName == "QyZCZJSList")
			{
				// QyZCZJSList maps to A4 with the same five fields as the forward branch, all at
				// fixed widths.
				CLBM = "A4";
				Title = "注册造价师证书信息";
				DetailTitle = "您已提交到企业诚信库的【注册造价师证书信息明细】如下";
				DataGridViewTextBoxColumn column22 = new DataGridViewTextBoxColumn();
				column22.DataPropertyName = "Name";
				column22.HeaderText = "姓名";
				column22.ReadOnly = true;
				column22.Width = 100;
				dgBasicInfo.Columns.Add(column22);
				DataGridViewTextBoxColumn column23 = new DataGridViewTextBoxColumn();
				column23.DataPropertyName = "ZhiYeZiGe";
				column23.HeaderText = "执业资格";
				column23.ReadOnly = true;
				column23.Width = 90;
				dgBasicInfo.Columns.Add(column23);
				DataGridViewTextBoxColumn column24 = new DataGridViewTextBoxColumn();
				column24.DataPropertyName = "FaZhengJiGuan";
				column24.HeaderText = "发证机关";
				column24.ReadOnly = true;
				column24.Width = 100;
				dgBasicInfo.Columns.Add(column24);
				DataGridViewTextBoxColumn column25 = new DataGridViewTextBoxColumn();
				column25.DataPropertyName = "ZhiYeJiGou";
				column25.HeaderText = "执业机构";
				column25.ReadOnly = true;
				column25.Width = 100;
				dgBasicInfo.Columns.Add(column25);
				DataGridViewTextBoxColumn column26 = new DataGridViewTextBoxColumn();
				column26.DataPropertyName = "DanWeiName";
				column26.HeaderText = "所在单位";
				column26.ReadOnly = true;
				column26.Width = 0x8f;
				dgBasicInfo.Columns.Add(column26);
			}
			else if (TableName == "QyYeJiList")
			{
				// Uses the five-column QyYeJiList layout of the second area branch in InitGrid
				// (XmName, JianSheDW, Pname, ZhongBiaoJia, DanWeiName) rather than the two-column
				// generic one. Every width here is fixed.
				CLBM = "A5";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column27 = new DataGridViewTextBoxColumn();
				column27.DataPropertyName = "XmName";
				column27.HeaderText = "项目名称";
				column27.ReadOnly = true;
				column27.Width = 100;
				dgBasicInfo.Columns.Add(column27);
				DataGridViewTextBoxColumn column28 = new DataGridViewTextBoxColumn();
				column28.DataPropertyName = "JianSheDW";
				column28.HeaderText = "建设单位";
				column28.ReadOnly = true;
				column28.Width = 90;
				dgBasicInfo.Columns.Add(column28);
				DataGridViewTextBoxColumn column29 = new DataGridViewTextBoxColumn();
				column29.DataPropertyName = "Pname";
				column29.HeaderText = "项目经理";
				column29.ReadOnly = true;
				column29.Width = 100;
				dgBasicInfo.Columns.Add(column29);
				DataGridViewTextBoxColumn column30 = new DataGridViewTextBoxColumn();
				column30.DataPropertyName = "ZhongBiaoJia";
				column30.HeaderText = "合同价";
				column30.ReadOnly = true;
				column30.Width = 100;
				dgBasicInfo.Columns.Add(column30);
				DataGridViewTextBoxColumn column31 = new DataGridViewTextBoxColumn();
				column31.DataPropertyName = "DanWeiName";
				column31.HeaderText = "所在单位";
				column31.ReadOnly = true;
				column31.Width = 0x8f;
				dgBasicInfo.Columns.Add(column31);
			}
			else if (TableName == "QyCaiWuList")
			{
				// Year, ReMark and DanWeiName as in the forward A6 branch, but Year keeps a fixed
				// 150 instead of filling.
				CLBM = "A6";
				Title = "近年财务状况表";
				DetailTitle = "您已提交到企业诚信库的【近年财务状况表明细】如下";
				DataGridViewTextBoxColumn column32 = new DataGridViewTextBoxColumn();
				column32.DataPropertyName = "Year";
				column32.HeaderText = "年度";
				column32.ReadOnly = true;
				column32.Width = 150;
				dgBasicInfo.Columns.Add(column32);
				DataGridViewTextBoxColumn column33 = new DataGridViewTextBoxColumn();
				column33.DataPropertyName = "ReMark";
				column33.HeaderText = "说明";
				column33.ReadOnly = true;
				column33.Width = 240;
				dgBasicInfo.Columns.Add(column33);
				DataGridViewTextBoxColumn column34 = new DataGridViewTextBoxColumn();
				column34.DataPropertyName = "DanWeiName";
				column34.HeaderText = "所在单位";
				column34.ReadOnly = true;
				column34.Width = 0x8f;
				dgBasicInfo.Columns.Add(column34);
			}
			else if (TableName == "QyXinYuList")
			{
				// Two columns, MC and DanWeiName, instead of the three-column layout of the
				// forward InitGrid. HuoJiangDate is not shown in this grid.
				CLBM = "A7";
				Title = "企业信誉";
				DetailTitle = "您已提交到企业诚信库的【企业信誉明细】如下";
				DataGridViewTextBoxColumn column35 = new DataGridViewTextBoxColumn();
				column35.DataPropertyName = "MC";
				column35.HeaderText = "证书名称";
				column35.ReadOnly = true;
				column35.Width = 390;
				dgBasicInfo.Columns.Add(column35);
				DataGridViewTextBoxColumn column36 = new DataGridViewTextBoxColumn();
				column36.DataPropertyName = "DanWeiName";
				column36.HeaderText = "所在单位";
				column36.ReadOnly = true;
				column36.Width = 0x8f;
				dgBasicInfo.Columns.Add(column36);
			}
			else if (TableName == "QySuSongList")
			{
				// The explanation column binds Beizhu, so QySuSongList data loaded for this grid
				// needs that field to fill the column.
				CLBM = "A8";
				Title = "诉讼及仲裁情况";
				DetailTitle = "您已提交到企业诚信库的【诉讼及仲裁情况明细】如下";
				DataGridViewTextBoxColumn column37 = new DataGridViewTextBoxColumn();
				column37.DataPropertyName = "Beizhu";
				column37.HeaderText = "诉讼及仲裁说明";
				column37.ReadOnly = true;
				column37.Width = 390;
				dgBasicInfo.Columns.Add(column37);
				DataGridViewTextBoxColumn column38 = new DataGridViewTextBoxColumn();
				column38.DataPropertyName = "DanWeiName";
				column38.HeaderText = "所在单位";
				column38.ReadOnly = true;
				column38.Width = 0x8f;
				dgBasicInfo.Columns.Add(column38);
			}
			else if (TableName == "QyZaiJianXMList")
			{
				// Project-in-progress rows: XMMC, Hetongjia and DanWeiName, all at fixed widths.
				CLBM = "A9";
				Title = "在建项目和新承接项目信息";
				DetailTitle = "您已提交到企业诚信库的【在建项目和新承接项目信息明细】如下";
				DataGridViewTextBoxColumn column39 = new DataGridViewTextBoxColumn();
				column39.DataPropertyName = "XMMC";
				column39.HeaderText = "项目名称";
				column39.ReadOnly = true;
				column39.Width = 290;
				dgBasicInfo.Columns.Add(column39);
				DataGridViewTextBoxColumn column40 = new DataGridViewTextBoxColumn();
				column40.DataPropertyName = "Hetongjia";
				column40.HeaderText = "合同价";
				column40.ReadOnly = true;
				column40.Width = 100;
				dgBasicInfo.Columns.Add(column40);
				DataGridViewTextBoxColumn column41 = new DataGridViewTextBoxColumn();
				column41.DataPropertyName = "DanWeiName";
				column41.HeaderText = "所在单位";
				column41.ReadOnly = true;
				column41.Width = 0x8f;
				dgBasicInfo.Columns.Add(column41);
			}
			else if (TableName == "QyQiTaList")
			{
				// Two-column certificate layout with fixed widths. InitGrid2 shows three fill
				// columns for this same table, the main difference between the two reverse
				// methods.
				CLBM = "A10";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column42 = new DataGridViewTextBoxColumn();
				column42.DataPropertyName = "ZhengName";
				column42.HeaderText = "证书名称";
				column42.ReadOnly = true;
				column42.Width = 390;
				dgBasicInfo.Columns.Add(column42);
				DataGridViewTextBoxColumn column43 = new DataGridViewTextBoxColumn();
				column43.DataPropertyName = "DanWeiName";
				column43.HeaderText = "所在单位";
				column43.ReadOnly = true;
				column43.Width = 0x8f;
				dgBasicInfo.Columns.Add(column43);
			}
			else if (TableName == "QyZJLGCSList")
			{
				// QyZJLGCSList maps to A11. The fields are the same as in the forward A11 branch,
				// all at fixed widths.
				CLBM = "A11";
				Title = "总监理工程师资格";
				DetailTitle = "您已提交到企业诚信库的【总监理工程师资格明细】如下";
				DataGridViewTextBoxColumn column45 = new DataGridViewTextBoxColumn();
				column45.DataPropertyName = "Name";
				column45.HeaderText = "姓名";
				column45.ReadOnly = true;
				column45.Width = 100;
				dgBasicInfo.Columns.Add(column45);
				DataGridViewTextBoxColumn column46 = new DataGridViewTextBoxColumn();
				column46.DataPropertyName = "Age";
				column46.HeaderText = "年龄";
				column46.ReadOnly = true;
				column46.Width = 90;
				dgBasicInfo.Columns.Add(column46);
				DataGridViewTextBoxColumn column47 = new DataGridViewTextBoxColumn();
				column47.DataPropertyName = "ZhiWu";
				column47.HeaderText = "职务";
				column47.ReadOnly = true;
				column47.Width = 100;
				dgBasicInfo.Columns.Add(column47);
				DataGridViewTextBoxColumn column48 = new DataGridViewTextBoxColumn();
				column48.DataPropertyName = "ZhiChen";
				column48.HeaderText = "职称";
				column48.ReadOnly = true;
				column48.Width = 100;
				dgBasicInfo.Columns.Add(column48);
				DataGridViewTextBoxColumn column49 = new DataGridViewTextBoxColumn();
				column49.DataPropertyName = "DanWeiName";
				column49.HeaderText = "所在单位";
				column49.ReadOnly = true;
				column49.Width = 0x8f;
				dgBasicInfo.Columns.Add(column49);
			}
			else if (TableName == "QyQtTBCLZMList")
			{
				// QyQtTBCLZMList always maps to A12 here, even though the forward InitGrid also
				// sends A14, A15, A16 and A19 to this table in the two areas.
				CLBM = "A12";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column50 = new DataGridViewTextBoxColumn();
				column50.DataPropertyName = "MC";
				column50.HeaderText = "材料名称";
				column50.ReadOnly = true;
				column50.Width = 390;
				dgBasicInfo.Columns.Add(column50);
				DataGridViewTextBoxColumn column51 = new DataGridViewTextBoxColumn();
				column51.DataPropertyName = "DanWeiName";
				column51.HeaderText = "所在单位";
				column51.ReadOnly = true;
				column51.Width = 0x8f;
				dgBasicInfo.Columns.Add(column51);
			}
			else
			{
				// Reached for any name outside the thirteen tables handled above, or for a handled
				// name in another letter case other than QyXinYongList. For example, QyYeJilist
				// lands here. The empty CLBM is the only signal that nothing matched.
				CLBM = "";
				Title = "";
				DetailTitle = "";
			}
		}

		/// <summary>
		/// Override of the base reverse lookup, using the same table-to-code mapping as
		/// InitGrid_WF. The layouts match that method except in two branches: QyXMManageList here
		/// has no Fill column, and QyQiTaList shows three fill columns with a 130 pixel floor each.
		/// Case handling is the same, and so is the exception on a null TableName.
		/// </summary>
		public override void InitGrid2(out string CLBM, string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
		{
			// As in every other method, this column goes in before the table name is examined, so
			// it is present whatever the outcome.
			DataGridViewCheckBoxColumn chooseColumn = new DataGridViewCheckBoxColumn();
			chooseColumn.DataPropertyName = "IsChoose";
			chooseColumn.HeaderText = "选择";
			chooseColumn.Width = 50;
			dgBasicInfo.Columns.Add(chooseColumn);
			// The only case-insensitive test in the chain. Lowering both sides means a stored name
			// like QYXINYONGLIST still resolves to A0.
			if (TableName.ToLower() == "QyXinYongList".ToLower())
			{
				CLBM = "A0";
				Title = "投标人基本信息";
				DetailTitle = "您已提交到企业诚信库的【投标人基本信息明细】如下";
				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.DataPropertyName = "DWName";
				column3.HeaderText = "单位名称";
				column3.ReadOnly = true;
				column3.Width = 250;
				dgBasicInfo.Columns.Add(column3);
				DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
				column4.DataPropertyName = "FaDingDBR";
				column4.HeaderText = "法定代表人";
				column4.ReadOnly = true;
				column4.Width = 100;
				dgBasicInfo.Columns.Add(column4);
				DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
				column5.DataPropertyName = "JiShuFuZeRen";
				column5.HeaderText = "技术负责人";
				column5.ReadOnly = true;
				column5.Width = 100;
				dgBasicInfo.Columns.Add(column5);
				DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
				column6.DataPropertyName = "YingYeZHiZHaoHao";
				column6.HeaderText = "营业证号";
				column6.ReadOnly = true;
				column6.Width = 100;
				dgBasicInfo.Columns.Add(column6);
			}
			else if (TableName == "QyPMList")
			{
				// Five fixed QyPMList columns reported under code A1; the other codes that share
				// this table are never returned.
				CLBM = "A1";
				Title = "项目经理资料表";
				DetailTitle = "您已提交到企业诚信库的【项目经理资料表明细】如下";
				DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
				column7.DataPropertyName = "PMName";
				column7.HeaderText = "姓名";
				column7.ReadOnly = true;
				column7.Width = 100;
				dgBasicInfo.Columns.Add(column7);
				DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
				column8.DataPropertyName = "PmAge";
				column8.HeaderText = "年龄";
				column8.ReadOnly = true;
				column8.Width = 90;
				dgBasicInfo.Columns.Add(column8);
				DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
				column9.DataPropertyName = "PMZhiWu";
				column9.HeaderText = "职务";
				column9.ReadOnly = true;
				column9.Width = 100;
				dgBasicInfo.Columns.Add(column9);
				DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
				column10.DataPropertyName = "PMZhiChen";
				column10.HeaderText = "职称";
				column10.ReadOnly = true;
				column10.Width = 100;
				dgBasicInfo.Columns.Add(column10);
				DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
				column11.DataPropertyName = "DanWeiName";
				column11.HeaderText = "所在单位";
				column11.ReadOnly = true;
				column11.Width = 0x8f;
				dgBasicInfo.Columns.Add(column11);
			}
			else if (TableName == "QyAQSCList")
			{
				CLBM = "A2";
				Title = "安全生产考核合格证";
				DetailTitle = "您已提交的【安全生产考核合格证明细】如下";
				DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
				column12.DataPropertyName = "RYName";
				column12.HeaderText = "姓名";
				column12.ReadOnly = true;
				column12.Width = 100;
				dgBasicInfo.Columns.Add(column12);
				DataGridViewTextBoxColumn column13 = new DataGridViewTextBoxColumn();
				column13.DataPropertyName = "RYAge";
				column13.HeaderText = "年龄";
				column13.ReadOnly = true;
				column13.Width = 90;
				dgBasicInfo.Columns.Add(column13);
				DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
				column14.DataPropertyName = "RYZhiWu";
				column14.HeaderText = "职务";
				column14.ReadOnly = true;
				column14.Width = 100;
				dgBasicInfo.Columns.Add(column14);
				DataGridViewTextBoxColumn column15 = new DataGridViewTextBoxColumn();
				column15.DataPropertyName = "RYZhiChen";
				column15.HeaderText = "职称";
				column15.ReadOnly = true;
				column15.Width = 100;
				dgBasicInfo.Columns.Add(column15);
				DataGridViewTextBoxColumn column16 = new DataGridViewTextBoxColumn();
				column16.DataPropertyName = "DanWeiName";
				column16.HeaderText = "所在单位";
				column16.ReadOnly = true;
				column16.Width = 0x8f;
				dgBasicInfo.Columns.Add(column16);
			}
			else if (TableName == "QyXMManageList")
			{
				// Same fields as InitGrid_WF for this table, including the hidden
				// ZhengShuMingCheng column. Here DanWeiName stays at a fixed width instead of
				// filling, so a wide grid leaves unused space on the right.
				CLBM = "A3";
				Title = "项目管理机构组成表";
				DetailTitle = "您已提交到企业诚信库的【项目管理机构组成表明细】如下";
				DataGridViewTextBoxColumn column17 = new DataGridViewTextBoxColumn();
				column17.DataPropertyName = "Name";
				column17.HeaderText = "姓名";
				column17.ReadOnly = true;
				column17.Width = 100;
				dgBasicInfo.Columns.Add(column17);
				DataGridViewTextBoxColumn column18 = new DataGridViewTextBoxColumn();
				column18.DataPropertyName = "ZhiWu";
				column18.HeaderText = "职务";
				column18.ReadOnly = true;
				column18.Width = 90;
				dgBasicInfo.Columns.Add(column18);
				DataGridViewTextBoxColumn column19 = new DataGridViewTextBoxColumn();
				column19.DataPropertyName = "ZhiChen";
				column19.HeaderText = "职称";
				column19.ReadOnly = true;
				column19.Width = 100;
				dgBasicInfo.Columns.Add(column19);
				DataGridViewTextBoxColumn column20 = new DataGridViewTextBoxColumn();
				column20.DataPropertyName = "ZhengShuMingCheng";
				column20.HeaderText = "证书名称";
				column20.ReadOnly = true;
				column20.Width = 100;
				column20.Visible = false;
				dgBasicInfo.Columns.Add(column20);
				DataGridViewTextBoxColumn column21 = new DataGridViewTextBoxColumn();
				column21.DataPropertyName = "DanWeiName";
				column21.HeaderText = "所在单位";
				column21.ReadOnly = true;
				column21.Width = 0x8f;
				dgBasicInfo.Columns.Add(column21);
			}
			else if (TableName == "QyZCZJSList")
			{
				CLBM = "A4";
				Title = "注册造价师证书信息";
				DetailTitle = "您已提交到企业诚信库的【注册造价师证书信息明细】如下";
				DataGridViewTextBoxColumn column22 = new DataGridViewTextBoxColumn();
				column22.DataPropertyName = "Name";
				column22.HeaderText = "姓名";
				column22.ReadOnly = true;
				column22.Width = 100;
				dgBasicInfo.Columns.Add(column22);
				DataGridViewTextBoxColumn column23 = new DataGridViewTextBoxColumn();
				column23.DataPropertyName = "ZhiYeZiGe";
				column23.HeaderText = "执业资格";
				column23.ReadOnly = true;
				column23.Width = 90;
				dgBasicInfo.Columns.Add(column23);
				DataGridViewTextBoxColumn column24 = new DataGridViewTextBoxColumn();
				column24.DataPropertyName = "FaZhengJiGuan";
				column24.HeaderText = "发证机关";
				column24.ReadOnly = true;
				column24.Width = 100;
				dgBasicInfo.Columns.Add(column24);
				DataGridViewTextBoxColumn column25 = new DataGridViewTextBoxColumn();
				column25.DataPropertyName = "ZhiYeJiGou";
				column25.HeaderText = "执业机构";
				column25.ReadOnly = true;
				column25.Width = 100;
				dgBasicInfo.Columns.Add(column25);
				DataGridViewTextBoxColumn column26 = new DataGridViewTextBoxColumn();
				column26.DataPropertyName = "DanWeiName";
				column26.HeaderText = "所在单位";
				column26.ReadOnly = true;
				column26.Width = 0x8f;
				dgBasicInfo.Columns.Add(column26);
			}
			else if (TableName == "QyYeJiList")
			{
				// Five-column performance layout with fixed widths, identical to the InitGrid_WF
				// branch for QyYeJiList.
				CLBM = "A5";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column27 = new DataGridViewTextBoxColumn();
				column27.DataPropertyName = "XmName";
				column27.HeaderText = "项目名称";
				column27.ReadOnly = true;
				column27.Width = 100;
				dgBasicInfo.Columns.Add(column27);
				DataGridViewTextBoxColumn column28 = new DataGridViewTextBoxColumn();
				column28.DataPropertyName = "JianSheDW";
				column28.HeaderText = "建设单位";
				column28.ReadOnly = true;
				column28.Width = 90;
				dgBasicInfo.Columns.Add(column28);
				DataGridViewTextBoxColumn column29 = new DataGridViewTextBoxColumn();
				column29.DataPropertyName = "Pname";
				column29.HeaderText = "项目经理";
				column29.ReadOnly = true;
				column29.Width = 100;
				dgBasicInfo.Columns.Add(column29);
				DataGridViewTextBoxColumn column30 = new DataGridViewTextBoxColumn();
				column30.DataPropertyName = "ZhongBiaoJia";
				column30.HeaderText = "合同价";
				column30.ReadOnly = true;
				column30.Width = 100;
				dgBasicInfo.Columns.Add(column30);
				DataGridViewTextBoxColumn column31 = new DataGridViewTextBoxColumn();
				column31.DataPropertyName = "DanWeiName";
				column31.HeaderText = "所在单位";
				column31.ReadOnly = true;
				column31.Width = 0x8f;
				dgBasicInfo.Columns.Add(column31);
			}
			else if (TableName == "QyCaiWuList")
			{
				CLBM = "A6";
				Title = "近年财务状况表";
				DetailTitle = "您已提交到企业诚信库的【近年财务状况表明细】如下";
				DataGridViewTextBoxColumn column32 = new DataGridViewTextBoxColumn();
				column32.DataPropertyName = "Year";
				column32.HeaderText = "年度";
				column32.ReadOnly = true;
				column32.Width = 150;
				dgBasicInfo.Columns.Add(column32);
				DataGridViewTextBoxColumn column33 = new DataGridViewTextBoxColumn();
				column33.DataPropertyName = "ReMark";
				column33.HeaderText = "说明";
				column33.ReadOnly = true;
				column33.Width = 240;
				dgBasicInfo.Columns.Add(column33);
				DataGridViewTextBoxColumn column34 = new DataGridViewTextBoxColumn();
				column34.DataPropertyName = "DanWeiName";
				column34.HeaderText = "所在单位";
				column34.ReadOnly = true;
				column34.Width = 0x8f;
				dgBasicInfo.Columns.Add(column34);
			}
			else if (TableName == "QyXinYuList")
			{
				CLBM = "A7";
				Title = "企业信誉";
				DetailTitle = "您已提交到企业诚信库的【企业信誉明细】如下";
				DataGridViewTextBoxColumn column35 = new DataGridViewTextBoxColumn();
				column35.DataPropertyName = "MC";
				column35.HeaderText = "证书名称";
				column35.ReadOnly = true;
				column35.Width = 390;
				dgBasicInfo.Columns.Add(column35);
				DataGridViewTextBoxColumn column36 = new DataGridViewTextBoxColumn();
				column36.DataPropertyName = "DanWeiName";
				column36.HeaderText = "所在单位";
				column36.ReadOnly = true;
				column36.Width = 0x8f;
				dgBasicInfo.Columns.Add(column36);
			}
			else if (TableName == "QySuSongList")
			{
				CLBM = "A8";
				Title = "诉讼及仲裁情况";
				DetailTitle = "您已提交到企业诚信库的【诉讼及仲裁情况明细】如下";
				DataGridViewTextBoxColumn column37 = new DataGridViewTextBoxColumn();
				// Binds Beizhu, matching the other two reverse methods. The forward methods bind
				// ReMark for this table.
				column37.DataPropertyName = "Beizhu";
				column37.HeaderText = "诉讼及仲裁说明";
				column37.ReadOnly = true;
				column37.Width = 390;
				dgBasicInfo.Columns.Add(column37);
				DataGridViewTextBoxColumn column38 = new DataGridViewTextBoxColumn();
				column38.DataPropertyName = "DanWeiName";
				column38.HeaderText = "所在单位";
				column38.ReadOnly = true;
				column38.Width = 0x8f;
				dgBasicInfo.Columns.Add(column38);
			}
			else if (TableName == "QyZaiJianXMList")
			{
				CLBM = "A9";
				Title = "在建项目和新承接项目信息";
				DetailTitle = "您已提交到企业诚信库的【在建项目和新承接项目信息明细】如下";
				DataGridViewTextBoxColumn column39 = new DataGridViewTextBoxColumn();
				column39.DataPropertyName = "XMMC";
				column39.HeaderText = "项目名称";
				column39.ReadOnly = true;
				column39.Width = 290;
				dgBasicInfo.Columns.Add(column39);
				DataGridViewTextBoxColumn column40 = new DataGridViewTextBoxColumn();
				column40.DataPropertyName = "Hetongjia";
				column40.HeaderText = "合同价";
				column40.ReadOnly = true;
				column40.Width = 100;
				dgBasicInfo.Columns.Add(column40);
				DataGridViewTextBoxColumn column41 = new DataGridViewTextBoxColumn();
				column41.DataPropertyName = "DanWeiName";
				column41.HeaderText = "所在单位";
				column41.ReadOnly = true;
				column41.Width = 0x8f;
				dgBasicInfo.Columns.Add(column41);
			}
			else if (TableName == "QyQiTaList")
			{
				// The only branch here that differs in fields from InitGrid_WF. It adds a third
				// column bound to BeiZhu and switches all three text columns to Fill.
				CLBM = "A10";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column42 = new DataGridViewTextBoxColumn();
				column42.DataPropertyName = "ZhengName";
				column42.HeaderText = "证书名称";
				column42.ReadOnly = true;
				// The three 130-pixel minimums plus the 50-pixel check box add up to 440 pixels.
				// Below that width the columns stop shrinking and the grid content runs past the
				// visible area.
				column42.MinimumWidth = 130;
				column42.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column42);
				DataGridViewTextBoxColumn column43 = new DataGridViewTextBoxColumn();
				column43.DataPropertyName = "DanWeiName";
				column43.HeaderText = "企业名称";
				column43.ReadOnly = true;
				column43.MinimumWidth = 130;
				column43.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column43);
				DataGridViewTextBoxColumn column44 = new DataGridViewTextBoxColumn();
				column44.DataPropertyName = "BeiZhu";
				column44.HeaderText = "发证日期";
				column44.ReadOnly = true;
				column44.MinimumWidth = 130;
				column44.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column44);
			}
			else if (TableName == "QyZJLGCSList")
			{
				CLBM = "A11";
				Title = "总监理工程师资格";
				DetailTitle = "您已提交到企业诚信库的【总监理工程师资格明细】如下";
				DataGridViewTextBoxColumn column45 = new DataGridViewTextBoxColumn();
				column45.DataPropertyName = "Name";
				column45.HeaderText = "姓名";
				column45.ReadOnly = true;
				column45.Width = 100;
				dgBasicInfo.Columns.Add(column45);
				DataGridViewTextBoxColumn column46 = new DataGridViewTextBoxColumn();
				column46.DataPropertyName = "Age";
				column46.HeaderText = "年龄";
				column46.ReadOnly = true;
				column46.Width = 90;
				dgBasicInfo.Columns.Add(column46);
				DataGridViewTextBoxColumn column47 = new DataGridViewTextBoxColumn();
				column47.DataPropertyName = "ZhiWu";
				column47.HeaderText = "职务";
				column47.ReadOnly = true;
				column47.Width = 100;
				dgBasicInfo.Columns.Add(column47);
				DataGridViewTextBoxColumn column48 = new DataGridViewTextBoxColumn();
				column48.DataPropertyName = "ZhiChen";
				column48.HeaderText = "职称";
				column48.ReadOnly = true;
				column48.Width = 100;
				dgBasicInfo.Columns.Add(column48);
				DataGridViewTextBoxColumn column49 = new DataGridViewTextBoxColumn();
				column49.DataPropertyName = "DanWeiName";
				column49.HeaderText = "所在单位";
				column49.ReadOnly = true;
				column49.Width = 0x8f;
				dgBasicInfo.Columns.Add(column49);
			}
			else if (TableName == "QyQtTBCLZMList")
			{
				CLBM = "A12";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column50 = new DataGridViewTextBoxColumn();
				column50.DataPropertyName = "MC";
				column50.HeaderText = "材料名称";
				column50.ReadOnly = true;
				column50.Width = 390;
				dgBasicInfo.Columns.Add(column50);
				DataGridViewTextBoxColumn column51 = new DataGridViewTextBoxColumn();
				column51.DataPropertyName = "DanWeiName";
				column51.HeaderText = "所在单位";
				column51.ReadOnly = true;
				column51.Width = 0x8f;
				dgBasicInfo.Columns.Add(column51);
			}
			else
			{
				// Same fallback as InitGrid_WF: empty strings for all three outputs, with the
				// check box column already in the grid.
				CLBM = "";
				Title = "";
				DetailTitle = "";
			}
		}

		/// <summary>
		/// Forward lookup like InitGrid, but without any area or template test. The result depends
		/// on CLBM alone, no TBContext state is read, and A13, A14 and A19 fall to the final else.
		/// The first text column fills for A0 to A12, while A15 and A16 keep every width fixed. A1
		/// here leaves wrap mode and row sizing alone and always binds PmAge; it has no optional
		/// huojiangqingkuang column.
		/// </summary>
		public void InitGrid_BZ(string CLBM, out string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
		{
			// Added before the code is examined, so an unsupported CLBM still leaves this column
			// in the grid.
			DataGridViewCheckBoxColumn chooseColumn = new DataGridViewCheckBoxColumn();
			chooseColumn.DataPropertyName = "IsChoose";
			chooseColumn.HeaderText = "选择";
			chooseColumn.Width = 50;
			dgBasicInfo.Columns.Add(chooseColumn);
			if (CLBM == "A0")
			{
				// Basic bidder information from QyXinYongList, with DWName filling the spare
				// width, as in the forward InitGrid.
				TableName = "QyXinYongList";
				Title = "投标人基本信息";
				DetailTitle = "您已提交到企业诚信库的【投标人基本信息明细】如下";
				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.DataPropertyName = "DWName";
				column3.HeaderText = "单位名称";
				column3.ReadOnly = true;
				column3.Width = 250;
				column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column3);
				DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
				column4.DataPropertyName = "FaDingDBR";
				column4.HeaderText = "法定代表人";
				column4.ReadOnly = true;
				column4.Width = 100;
				dgBasicInfo.Columns.Add(column4);
				DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
				column5.DataPropertyName = "JiShuFuZeRen";
				column5.HeaderText = "技术负责人";
				column5.ReadOnly = true;
				column5.Width = 100;
				dgBasicInfo.Columns.Add(column5);
				DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
				column6.DataPropertyName = "YingYeZHiZHaoHao";
				column6.HeaderText = "营业证号";
				column6.ReadOnly = true;
				column6.Width = 100;
				dgBasicInfo.Columns.Add(column6);
			}
			else if (CLBM == "A1")
			{
				// Unlike the forward A1 branch, the name column fills here and the five fields
				// follow the QyPMList layout used by the reverse methods.
				TableName = "QyPMList";
				Title = "项目经理资料表";
				DetailTitle = "您已提交到企业诚信库的【项目经理资料表明细】如下";
				DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
				column7.DataPropertyName = "PMName";
				column7.HeaderText = "姓名";
				column7.ReadOnly = true;
				column7.Width = 100;
				column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column7);
				DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
				column8.DataPropertyName = "PmAge";
				column8.HeaderText = "年龄";
				column8.ReadOnly = true;
				column8.Width = 90;
				dgBasicInfo.Columns.Add(column8);
				DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
				column9.DataPropertyName = "PMZhiWu";
				column9.HeaderText = "职务";
				column9.ReadOnly = true;
				column9.Width = 100;
				dgBasicInfo.Columns.Add(column9);
				DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
				column10.DataPropertyName = "PMZhiChen";
				column10.HeaderText = "职称";
				column10.ReadOnly = true;
				column10.Width = 100;
				dgBasicInfo.Columns.Add(column10);
				DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
				column11.DataPropertyName = "DanWeiName";
				column11.HeaderText = "所在单位";
				column11.ReadOnly = true;
				column11.Width = 0x8f;
				dgBasicInfo.Columns.Add(column11);
			}
			else if (CLBM == "A2")
			{
				// RYName fills and the other four RY-prefixed fields stay fixed, the same as in
				// the forward InitGrid.
				TableName = "QyAQSCList";
				Title = "安全生产考核合格证";
				DetailTitle = "您已提交的【安全生产考核合格证明细】如下";
				DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
				column12.DataPropertyName = "RYName";
				column12.HeaderText = "姓名";
				column12.ReadOnly = true;
				column12.Width = 100;
				column12.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column12);
				DataGridViewTextBoxColumn column13 = new DataGridViewTextBoxColumn();
				column13.DataPropertyName = "RYAge";
				column13.HeaderText = "年龄";
				column13.ReadOnly = true;
				column13.Width = 90;
				dgBasicInfo.Columns.Add(column13);
				DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
				column14.DataPropertyName = "RYZhiWu";
				column14.HeaderText = "职务";
				column14.ReadOnly = true;
				column14.Width = 100;
				dgBasicInfo.Columns.Add(column14);
				DataGridViewTextBoxColumn column15 = new DataGridViewTextBoxColumn();
				column15.DataPropertyName = "RYZhiChen";
				column15.HeaderText = "职称";
				column15.ReadOnly = true;
				column15.Width = 100;
				dgBasicInfo.Columns.Add(column15);
				DataGridViewTextBoxColumn column16 = new DataGridViewTextBoxColumn();
				column16.DataPropertyName = "DanWeiName";
				column16.HeaderText = "所在单位";
				column16.ReadOnly = true;
				column16.Width = 0x8f;
				dgBasicInfo.Columns.Add(column16);
			}
			else if (CLBM == "A3")
			{
				// The hidden certificate column is kept here too. Name is the fill column, rather
				// than DanWeiName as in InitGrid_WF.
				TableName = "QyXMManageList";
				Title = "项目管理机构组成表";
				DetailTitle = "您已提交到企业诚信库的【项目管理机构组成表明细】如下";
				DataGridViewTextBoxColumn column17 = new DataGridViewTextBoxColumn();
				column17.DataPropertyName = "Name";
				column17.HeaderText = "姓名";
				column17.ReadOnly = true;
				column17.Width = 100;
				column17.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column17);
				DataGridViewTextBoxColumn column18 = new DataGridViewTextBoxColumn();
				column18.DataPropertyName = "ZhiWu";
				column18.HeaderText = "职务";
				column18.ReadOnly = true;
				column18.Width = 0x6b;
				dgBasicInfo.Columns.Add(column18);
				DataGridViewTextBoxColumn column19 = new DataGridViewTextBoxColumn();
				column19.DataPropertyName = "ZhiChen";
				column19.HeaderText = "职称";
				column19.ReadOnly = true;
				column19.Width = 100;
				dgBasicInfo.Columns.Add(column19);
				DataGridViewTextBoxColumn column20 = new DataGridViewTextBoxColumn();
				column20.DataPropertyName = "ZhengShuMingCheng";
				column20.HeaderText = "证书名称";
				column20.ReadOnly = true;
				column20.Width = 100;
				column20.Visible = false;
				dgBasicInfo.Columns.Add(column20);
				DataGridViewTextBoxColumn column21 = new DataGridViewTextBoxColumn();
				column21.DataPropertyName = "DanWeiName";
				column21.HeaderText = "所在单位";
				column21.ReadOnly = true;
				column21.Width = 0x8f;
				dgBasicInfo.Columns.Add(column21);
			}
			else if (CLBM == "A4")
			{
				TableName = "QyZCZJSList";
				Title = "注册造价师证书信息";
				DetailTitle = "您已提交到企业诚信库的【注册造价师证书信息明细】如下";
				DataGridViewTextBoxColumn column22 = new DataGridViewTextBoxColumn();
				column22.DataPropertyName = "Name";
				column22.HeaderText = "姓名";
				column22.ReadOnly = true;
				column22.Width = 100;
				column22.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column22);
				DataGridViewTextBoxColumn column23 = new DataGridViewTextBoxColumn();
				column23.DataPropertyName = "ZhiYeZiGe";
				column23.HeaderText = "执业资格";
				column23.ReadOnly = true;
				column23.Width = 90;
				dgBasicInfo.Columns.Add(column23);
				DataGridViewTextBoxColumn column24 = new DataGridViewTextBoxColumn();
				column24.DataPropertyName = "FaZhengJiGuan";
				column24.HeaderText = "发证机关";
				column24.ReadOnly = true;
				column24.Width = 100;
				dgBasicInfo.Columns.Add(column24);
				DataGridViewTextBoxColumn column25 = new DataGridViewTextBoxColumn();
				column25.DataPropertyName = "ZhiYeJiGou";
				column25.HeaderText = "执业机构";
				column25.ReadOnly = true;
				column25.Width = 100;
				dgBasicInfo.Columns.Add(column25);
				DataGridViewTextBoxColumn column26 = new DataGridViewTextBoxColumn();
				column26.DataPropertyName = "DanWeiName";
				column26.HeaderText = "所在单位";
				column26.ReadOnly = true;
				column26.Width = 0x8f;
				dgBasicInfo.Columns.Add(column26);
			}
			else if (CLBM == "A5")
			{
				// A5 always gets the five-column QyYeJiList layout here, with XmName filling,
				// because there is no template test to choose between layouts.
				TableName = "QyYeJiList";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column27 = new DataGridViewTextBoxColumn();
				column27.DataPropertyName = "XmName";
				column27.HeaderText = "项目名称";
				column27.ReadOnly = true;
				column27.Width = 100;
				column27.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column27);
				DataGridViewTextBoxColumn column28 = new DataGridViewTextBoxColumn();
				column28.DataPropertyName = "JianSheDW";
				column28.HeaderText = "建设单位";
				column28.ReadOnly = true;
				column28.Width = 90;
				dgBasicInfo.Columns.Add(column28);
				DataGridViewTextBoxColumn column29 = new DataGridViewTextBoxColumn();
				column29.DataPropertyName = "Pname";
				column29.HeaderText = "项目经理";
				column29.ReadOnly = true;
				column29.Width = 100;
				dgBasicInfo.Columns.Add(column29);
				DataGridViewTextBoxColumn column30 = new DataGridViewTextBoxColumn();
				column30.DataPropertyName = "ZhongBiaoJia";
				column30.HeaderText = "合同价";
				column30.ReadOnly = true;
				column30.Width = 100;
				dgBasicInfo.Columns.Add(column30);
				DataGridViewTextBoxColumn column31 = new DataGridViewTextBoxColumn();
				column31.DataPropertyName = "DanWeiName";
				column31.HeaderText = "所在单位";
				column31.ReadOnly = true;
				column31.Width = 0x8f;
				dgBasicInfo.Columns.Add(column31);
			}
			else if (CLBM == "A6")
			{
				// Financial status rows with Year filling, the same as the generic A6 branch in
				// InitGrid.
				TableName = "QyCaiWuList";
				Title = "近年财务状况表";
				DetailTitle = "您已提交到企业诚信库的【近年财务状况表明细】如下";
				DataGridViewTextBoxColumn column32 = new DataGridViewTextBoxColumn();
				column32.DataPropertyName = "Year";
				column32.HeaderText = "年度";
				column32.ReadOnly = true;
				column32.Width = 150;
				column32.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column32);
				DataGridViewTextBoxColumn column33 = new DataGridViewTextBoxColumn();
				column33.DataPropertyName = "ReMark";
				column33.HeaderText = "说明";
				column33.ReadOnly = true;
				column33.Width = 240;
				dgBasicInfo.Columns.Add(column33);
				DataGridViewTextBoxColumn column34 = new DataGridViewTextBoxColumn();
				column34.DataPropertyName = "DanWeiName";
				column34.HeaderText = "所在单位";
				column34.ReadOnly = true;
				column34.Width = 0x8f;
				dgBasicInfo.Columns.Add(column34);
			}
			else if (CLBM == "A7")
			{
				// Two columns with MC filling. The award date and the three-column layout of the
				// forward InitGrid are not used here.
				TableName = "QyXinYuList";
				Title = "企业信誉";
				DetailTitle = "您已提交到企业诚信库的【企业信誉明细】如下";
				DataGridViewTextBoxColumn column35 = new DataGridViewTextBoxColumn();
				column35.DataPropertyName = "MC";
				column35.HeaderText = "证书名称";
				column35.ReadOnly = true;
				column35.Width = 390;
				column35.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column35);
				DataGridViewTextBoxColumn column36 = new DataGridViewTextBoxColumn();
				column36.DataPropertyName = "DanWeiName";
				column36.HeaderText = "所在单位";
				column36.ReadOnly = true;
				column36.Width = 0x8f;
				dgBasicInfo.Columns.Add(column36);
			}
			else if (CLBM == "A8")
			{
				// Binds ReMark like the forward InitGrid. The reverse methods use Beizhu for the
				// same table.
				TableName = "QySuSongList";
				Title = "诉讼及仲裁情况";
				DetailTitle = "您已提交到企业诚信库的【诉讼及仲裁情况明细】如下";
				DataGridViewTextBoxColumn column37 = new DataGridViewTextBoxColumn();
				column37.DataPropertyName = "ReMark";
				column37.HeaderText = "诉讼及仲裁说明";
				column37.ReadOnly = true;
				column37.Width = 390;
				column37.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column37);
				DataGridViewTextBoxColumn column38 = new DataGridViewTextBoxColumn();
				column38.DataPropertyName = "DanWeiName";
				column38.HeaderText = "所在单位";
				column38.ReadOnly = true;
				column38.Width = 0x8f;
				dgBasicInfo.Columns.Add(column38);
			}
			else if (CLBM == "A9")
			{
				// XMMC fills from a starting width of 290; contract price and unit stay fixed.
				TableName = "QyZaiJianXMList";
				Title = "在建项目和新承接项目信息";
				DetailTitle = "您已提交到企业诚信库的【在建项目和新承接项目信息明细】如下";
				DataGridViewTextBoxColumn column39 = new DataGridViewTextBoxColumn();
				column39.DataPropertyName = "XMMC";
				column39.HeaderText = "项目名称";
				column39.ReadOnly = true;
				column39.Width = 290;
				column39.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column39);
				DataGridViewTextBoxColumn column40 = new DataGridViewTextBoxColumn();
				column40.DataPropertyName = "Hetongjia";
				column40.HeaderText = "合同价";
				column40.ReadOnly = true;
				column40.Width = 100;
				dgBasicInfo.Columns.Add(column40);
				DataGridViewTextBoxColumn column41 = new DataGridViewTextBoxColumn();
				column41.DataPropertyName = "DanWeiName";
				column41.HeaderText = "所在单位";
				column41.ReadOnly = true;
				column41.Width = 0x8f;
				dgBasicInfo.Columns.Add(column41);
			}
			else if (CLBM == "A10")
			{
				// Two-column certificate layout in every area; the five-column area variant of
				// InitGrid is not used here.
				TableName = "QyQiTaList";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column42 = new DataGridViewTextBoxColumn();
				column42.DataPropertyName = "ZhengName";
				column42.HeaderText = "证书名称";
				column42.ReadOnly = true;
				column42.Width = 390;
				column42.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column42);
				DataGridViewTextBoxColumn column43 = new DataGridViewTextBoxColumn();
				column43.DataPropertyName = "DanWeiName";
				column43.HeaderText = "所在单位";
				column43.ReadOnly = true;
				column43.Width = 0x8f;
				dgBasicInfo.Columns.Add(column43);
			}
			else if (CLBM == "A11")
			{
				// Name fills, followed by Age, ZhiWu, ZhiChen and DanWeiName at fixed widths.
				TableName = "QyZJLGCSList";
				Title = "总监理工程师资格";
				DetailTitle = "您已提交到企业诚信库的【总监理工程师资格明细】如下";
				DataGridViewTextBoxColumn column45 = new DataGridViewTextBoxColumn();
				column45.DataPropertyName = "Name";
				column45.HeaderText = "姓名";
				column45.ReadOnly = true;
				column45.Width = 100;
				column45.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column45);
				DataGridViewTextBoxColumn column46 = new DataGridViewTextBoxColumn();
				column46.DataPropertyName = "Age";
				column46.HeaderText = "年龄";
				column46.ReadOnly = true;
				column46.Width = 90;
				dgBasicInfo.Columns.Add(column46);
				DataGridViewTextBoxColumn column47 = new DataGridViewTextBoxColumn();
				column47.DataPropertyName = "ZhiWu";
				column47.HeaderText = "职务";
				column47.ReadOnly = true;
				column47.Width = 100;
				dgBasicInfo.Columns.Add(column47);
				DataGridViewTextBoxColumn column48 = new DataGridViewTextBoxColumn();
				column48.DataPropertyName = "ZhiChen";
				column48.HeaderText = "职称";
				column48.ReadOnly = true;
				column48.Width = 100;
				dgBasicInfo.Columns.Add(column48);
				DataGridViewTextBoxColumn column49 = new DataGridViewTextBoxColumn();
				column49.DataPropertyName = "DanWeiName";
				column49.HeaderText = "所在单位";
				column49.ReadOnly = true;
				column49.Width = 0x8f;
				dgBasicInfo.Columns.Add(column49);
			}
			else if (CLBM == "A12")
			{
				// Material name and unit over QyQtTBCLZMList, with the material name filling.
				TableName = "QyQtTBCLZMList";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column50 = new DataGridViewTextBoxColumn();
				column50.DataPropertyName = "MC";
				column50.HeaderText = "材料名称";
				column50.ReadOnly = true;
				column50.Width = 390;
				column50.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				dgBasicInfo.Columns.Add(column50);
				DataGridViewTextBoxColumn column51 = new DataGridViewTextBoxColumn();
				column51.DataPropertyName = "DanWeiName";
				column51.HeaderText = "所在单位";
				column51.ReadOnly = true;
				column51.Width = 0x8f;
				dgBasicInfo.Columns.Add(column51);
			}
			else if (CLBM == "A15")
			{
				// A15 always maps to QyPMList here, since there is no area test to send it to
				// QyQtTBCLZMList. All five widths are fixed.
				TableName = "QyPMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column52 = new DataGridViewTextBoxColumn();
				column52.DataPropertyName = "PMName";
				column52.HeaderText = "姓名";
				column52.ReadOnly = true;
				column52.Width = 100;
				dgBasicInfo.Columns.Add(column52);
				DataGridViewTextBoxColumn column53 = new DataGridViewTextBoxColumn();
				column53.DataPropertyName = "PmAge";
				column53.HeaderText = "年龄";
				column53.ReadOnly = true;
				column53.Width = 90;
				dgBasicInfo.Columns.Add(column53);
				DataGridViewTextBoxColumn column54 = new DataGridViewTextBoxColumn();
				column54.DataPropertyName = "PMZhiWu";
				column54.HeaderText = "职务";
				column54.ReadOnly = true;
				column54.Width = 100;
				dgBasicInfo.Columns.Add(column54);
				DataGridViewTextBoxColumn column55 = new DataGridViewTextBoxColumn();
				column55.DataPropertyName = "PMZhiChen";
				column55.HeaderText = "职称";
				column55.ReadOnly = true;
				column55.Width = 100;
				dgBasicInfo.Columns.Add(column55);
				DataGridViewTextBoxColumn column56 = new DataGridViewTextBoxColumn();
				column56.DataPropertyName = "DanWeiName";
				column56.HeaderText = "所在单位";
				column56.ReadOnly = true;
				column56.Width = 0x8f;
				dgBasicInfo.Columns.Add(column56);
			}
			else if (CLBM == "A16")
			{
				// Same output as the A15 branch: same table, titles and columns.
				TableName = "QyPMList";
				Title = "设计人员资料表";
				DetailTitle = "您已提交到企业诚信库的【勘察人员资料表明细】如下";
				DataGridViewTextBoxColumn column57 = new DataGridViewTextBoxColumn();
				column57.DataPropertyName = "PMName";
				column57.HeaderText = "姓名";
				column57.ReadOnly = true;
				column57.Width = 100;
				dgBasicInfo.Columns.Add(column57);
				DataGridViewTextBoxColumn column58 = new DataGridViewTextBoxColumn();
				column58.DataPropertyName = "PmAge";
				column58.HeaderText = "年龄";
				column58.ReadOnly = true;
				column58.Width = 90;
				dgBasicInfo.Columns.Add(column58);
				DataGridViewTextBoxColumn column59 = new DataGridViewTextBoxColumn();
				column59.DataPropertyName = "PMZhiWu";
				column59.HeaderText = "职务";
				column59.ReadOnly = true;
				column59.Width = 100;
				dgBasicInfo.Columns.Add(column59);
				DataGridViewTextBoxColumn column60 = new DataGridViewTextBoxColumn();
				column60.DataPropertyName = "PMZhiChen";
				column60.HeaderText = "职称";
				column60.ReadOnly = true;
				column60.Width = 100;
				dgBasicInfo.Columns.Add(column60);
				DataGridViewTextBoxColumn column61 = new DataGridViewTextBoxColumn();
				column61.DataPropertyName = "DanWeiName";
				column61.HeaderText = "所在单位";
				column61.ReadOnly = true;
				column61.Width = 0x8f;
				dgBasicInfo.Columns.Add(column61);
			}
			else
			{
				// Empty outputs for every code not listed, A13, A14 and A19 included.
				TableName = "";
				Title = "";
				DetailTitle = "";
			}
		}

		/// <summary>
		/// Reverse lookup with the same mapping and case rules as InitGrid_WF and InitGrid2. It
		/// matches InitGrid2 except that QyQiTaList keeps the two fixed-width columns and
		/// QyXMManageList widens DanWeiName to 250. No column in this method uses Fill, so every
		/// width set here is final.
		/// </summary>
		public void InitGrid2_BZ(out string CLBM, string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
		{
			// As in every other method, the check box column is placed before any branch and stays
			// even if the table name matches nothing.
			DataGridViewCheckBoxColumn chooseColumn = new DataGridViewCheckBoxColumn();
			chooseColumn.DataPropertyName = "IsChoose";
			chooseColumn.HeaderText = "选择";
			chooseColumn.Width = 50;
			dgBasicInfo.Columns.Add(chooseColumn);
			if (TableName.ToLower() == "QyXinYongList".ToLower())
			{
				// Case-insensitive match for QyXinYongList only; every later table name must match
				// exactly.
				CLBM = "A0";
				Title = "投标人基本信息";
				DetailTitle = "您已提交到企业诚信库的【投标人基本信息明细】如下";
				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.DataPropertyName = "DWName";
				column3.HeaderText = "单位名称";
				column3.ReadOnly = true;
				column3.Width = 250;
				dgBasicInfo.Columns.Add(column3);
				DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
				column4.DataPropertyName = "FaDingDBR";
				column4.HeaderText = "法定代表人";
				column4.ReadOnly = true;
				column4.Width = 100;
				dgBasicInfo.Columns.Add(column4);
				DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
				column5.DataPropertyName = "JiShuFuZeRen";
				column5.HeaderText = "技术负责人";
				column5.ReadOnly = true;
				column5.Width = 100;
				dgBasicInfo.Columns.Add(column5);
				DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
				column6.DataPropertyName = "YingYeZHiZHaoHao";
				column6.HeaderText = "营业证号";
				column6.ReadOnly = true;
				column6.Width = 100;
				dgBasicInfo.Columns.Add(column6);
			}
			else if (TableName == "QyPMList")
			{
				// QyPMList again resolves to A1, so a grid built here for data that came from an
				// A13, A15 or A16 request reports A1.
				CLBM = "A1";
				Title = "项目经理资料表";
				DetailTitle = "您已提交到企业诚信库的【项目经理资料表明细】如下";
				DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
				column7.DataPropertyName = "PMName";
				column7.HeaderText = "姓名";
				column7.ReadOnly = true;
				column7.Width = 100;
				dgBasicInfo.Columns.Add(column7);
				DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
				column8.DataPropertyName = "PmAge";
				column8.HeaderText = "年龄";
				column8.ReadOnly = true;
				column8.Width = 90;
				dgBasicInfo.Columns.Add(column8);
				DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
				column9.DataPropertyName = "PMZhiWu";
				column9.HeaderText = "职务";
				column9.ReadOnly = true;
				column9.Width = 100;
				dgBasicInfo.Columns.Add(column9);
				DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
				column10.DataPropertyName = "PMZhiChen";
				column10.HeaderText = "职称";
				column10.ReadOnly = true;
				column10.Width = 100;
				dgBasicInfo.Columns.Add(column10);
				DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
				column11.DataPropertyName = "DanWeiName";
				column11.HeaderText = "所在单位";
				column11.ReadOnly = true;
				column11.Width = 0x8f;
				dgBasicInfo.Columns.Add(column11);
			}
			else if (TableName == "QyAQSCList")
			{
				CLBM = "A2";
				Title = "安全生产考核合格证";
				DetailTitle = "您已提交的【安全生产考核合格证明细】如下";
				DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
				column12.DataPropertyName = "RYName";
				column12.HeaderText = "姓名";
				column12.ReadOnly = true;
				column12.Width = 100;
				dgBasicInfo.Columns.Add(column12);
				DataGridViewTextBoxColumn column13 = new DataGridViewTextBoxColumn();
				column13.DataPropertyName = "RYAge";
				column13.HeaderText = "年龄";
				column13.ReadOnly = true;
				column13.Width = 90;
				dgBasicInfo.Columns.Add(column13);
				DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
				column14.DataPropertyName = "RYZhiWu";
				column14.HeaderText = "职务";
				column14.ReadOnly = true;
				column14.Width = 100;
				dgBasicInfo.Columns.Add(column14);
				DataGridViewTextBoxColumn column15 = new DataGridViewTextBoxColumn();
				column15.DataPropertyName = "RYZhiChen";
				column15.HeaderText = "职称";
				column15.ReadOnly = true;
				column15.Width = 100;
				dgBasicInfo.Columns.Add(column15);
				DataGridViewTextBoxColumn column16 = new DataGridViewTextBoxColumn();
				column16.DataPropertyName = "DanWeiName";
				column16.HeaderText = "所在单位";
				column16.ReadOnly = true;
				column16.Width = 0x8f;
				dgBasicInfo.Columns.Add(column16);
			}
			else if (TableName == "QyXMManageList")
			{
				// The hidden certificate column is kept, so the visible fields are Name, ZhiWu,
				// ZhiChen and DanWeiName.
				CLBM = "A3";
				Title = "项目管理机构组成表";
				DetailTitle = "您已提交到企业诚信库的【项目管理机构组成表明细】如下";
				DataGridViewTextBoxColumn column17 = new DataGridViewTextBoxColumn();
				column17.DataPropertyName = "Name";
				column17.HeaderText = "姓名";
				column17.ReadOnly = true;
				column17.Width = 100;
				dgBasicInfo.Columns.Add(column17);
				DataGridViewTextBoxColumn column18 = new DataGridViewTextBoxColumn();
				column18.DataPropertyName = "ZhiWu";
				column18.HeaderText = "职务";
				column18.ReadOnly = true;
				column18.Width = 90;
				dgBasicInfo.Columns.Add(column18);
				DataGridViewTextBoxColumn column19 = new DataGridViewTextBoxColumn();
				column19.DataPropertyName = "ZhiChen";
				column19.HeaderText = "职称";
				column19.ReadOnly = true;
				column19.Width = 100;
				dgBasicInfo.Columns.Add(column19);
				DataGridViewTextBoxColumn column20 = new DataGridViewTextBoxColumn();
				column20.DataPropertyName = "ZhengShuMingCheng";
				column20.HeaderText = "证书名称";
				column20.ReadOnly = true;
				column20.Width = 100;
				column20.Visible = false;
				dgBasicInfo.Columns.Add(column20);
				DataGridViewTextBoxColumn column21 = new DataGridViewTextBoxColumn();
				column21.DataPropertyName = "DanWeiName";
				column21.HeaderText = "所在单位";
				column21.ReadOnly = true;
				// A fixed 250 stands in for the Fill that InitGrid_WF uses for this column, which
				// gives the unit name more room without letting it grow with the grid.
				column21.Width = 250;
				dgBasicInfo.Columns.Add(column21);
			}
			else if (TableName == "QyZCZJSList")
			{
				CLBM = "A4";
				Title = "注册造价师证书信息";
				DetailTitle = "您已提交到企业诚信库的【注册造价师证书信息明细】如下";
				DataGridViewTextBoxColumn column22 = new DataGridViewTextBoxColumn();
				column22.DataPropertyName = "Name";
				column22.HeaderText = "姓名";
				column22.ReadOnly = true;
				column22.Width = 100;
				dgBasicInfo.Columns.Add(column22);
				DataGridViewTextBoxColumn column23 = new DataGridViewTextBoxColumn();
				column23.DataPropertyName = "ZhiYeZiGe";
				column23.HeaderText = "执业资格";
				column23.ReadOnly = true;
				column23.Width = 90;
				dgBasicInfo.Columns.Add(column23);
				DataGridViewTextBoxColumn column24 = new DataGridViewTextBoxColumn();
				column24.DataPropertyName = "FaZhengJiGuan";
				column24.HeaderText = "发证机关";
				column24.ReadOnly = true;
				column24.Width = 100;
				dgBasicInfo.Columns.Add(column24);
				DataGridViewTextBoxColumn column25 = new DataGridViewTextBoxColumn();
				column25.DataPropertyName = "ZhiYeJiGou";
				column25.HeaderText = "执业机构";
				column25.ReadOnly = true;
				column25.Width = 100;
				dgBasicInfo.Columns.Add(column25);
				DataGridViewTextBoxColumn column26 = new DataGridViewTextBoxColumn();
				column26.DataPropertyName = "DanWeiName";
				column26.HeaderText = "所在单位";
				column26.ReadOnly = true;
				column26.Width = 0x8f;
				dgBasicInfo.Columns.Add(column26);
			}
			else if (TableName == "QyYeJiList")
			{
				// QyYeJiList maps to A5 with the five-column layout, all fixed, exactly as in the
				// other reverse methods.
				CLBM = "A5";
				Title = "业绩资料";
				DetailTitle = "您已提交到企业诚信库的【业绩资料明细】如下";
				DataGridViewTextBoxColumn column27 = new DataGridViewTextBoxColumn();
				column27.DataPropertyName = "XmName";
				column27.HeaderText = "项目名称";
				column27.ReadOnly = true;
				column27.Width = 100;
				dgBasicInfo.Columns.Add(column27);
				DataGridViewTextBoxColumn column28 = new DataGridViewTextBoxColumn();
				column28.DataPropertyName = "JianSheDW";
				column28.HeaderText = "建设单位";
				column28.ReadOnly = true;
				column28.Width = 90;
				dgBasicInfo.Columns.Add(column28);
				DataGridViewTextBoxColumn column29 = new DataGridViewTextBoxColumn();
				column29.DataPropertyName = "Pname";
				column29.HeaderText = "项目经理";
				column29.ReadOnly = true;
				column29.Width = 100;
				dgBasicInfo.Columns.Add(column29);
				DataGridViewTextBoxColumn column30 = new DataGridViewTextBoxColumn();
				column30.DataPropertyName = "ZhongBiaoJia";
				column30.HeaderText = "合同价";
				column30.ReadOnly = true;
				column30.Width = 100;
				dgBasicInfo.Columns.Add(column30);
				DataGridViewTextBoxColumn column31 = new DataGridViewTextBoxColumn();
				column31.DataPropertyName = "DanWeiName";
				column31.HeaderText = "所在单位";
				column31.ReadOnly = true;
				column31.Width = 0x8f;
				dgBasicInfo.Columns.Add(column31);
			}
			else if (TableName == "QyCaiWuList")
			{
				CLBM = "A6";
				Title = "近年财务状况表";
				DetailTitle = "您已提交到企业诚信库的【近年财务状况表明细】如下";
				DataGridViewTextBoxColumn column32 = new DataGridViewTextBoxColumn();
				column32.DataPropertyName = "Year";
				column32.HeaderText = "年度";
				column32.ReadOnly = true;
				column32.Width = 150;
				dgBasicInfo.Columns.Add(column32);
				DataGridViewTextBoxColumn column33 = new DataGridViewTextBoxColumn();
				column33.DataPropertyName = "ReMark";
				column33.HeaderText = "说明";
				column33.ReadOnly = true;
				column33.Width = 240;
				dgBasicInfo.Columns.Add(column33);
				DataGridViewTextBoxColumn column34 = new DataGridViewTextBoxColumn();
				column34.DataPropertyName = "DanWeiName";
				column34.HeaderText = "所在单位";
				column34.ReadOnly = true;
				column34.Width = 0x8f;
				dgBasicInfo.Columns.Add(column34);
			}
			else if (TableName == "QyXinYuList")
			{
				CLBM = "A7";
				Title = "企业信誉";
				DetailTitle = "您已提交到企业诚信库的【企业信誉明细】如下";
				DataGridViewTextBoxColumn column35 = new DataGridViewTextBoxColumn();
				column35.DataPropertyName = "MC";
				column35.HeaderText = "证书名称";
				column35.ReadOnly = true;
				column35.Width = 390;
				dgBasicInfo.Columns.Add(column35);
				DataGridViewTextBoxColumn column36 = new DataGridViewTextBoxColumn();
				column36.DataPropertyName = "DanWeiName";
				column36.HeaderText = "所在单位";
				column36.ReadOnly = true;
				column36.Width = 0x8f;
				dgBasicInfo.Columns.Add(column36);
			}
			else if (TableName == "QySuSongList")
			{
				// Binds Beizhu, consistent with InitGrid_WF and InitGrid2.
				CLBM = "A8";
				Title = "诉讼及仲裁情况";
				DetailTitle = "您已提交到企业诚信库的【诉讼及仲裁情况明细】如下";
				DataGridViewTextBoxColumn column37 = new DataGridViewTextBoxColumn();
				column37.DataPropertyName = "Beizhu";
				column37.HeaderText = "诉讼及仲裁说明";
				column37.ReadOnly = true;
				column37.Width = 390;
				dgBasicInfo.Columns.Add(column37);
				DataGridViewTextBoxColumn column38 = new DataGridViewTextBoxColumn();
				column38.DataPropertyName = "DanWeiName";
				column38.HeaderText = "所在单位";
				column38.ReadOnly = true;
				column38.Width = 0x8f;
				dgBasicInfo.Columns.Add(column38);
			}
			else if (TableName == "QyZaiJianXMList")
			{
				CLBM = "A9";
				Title = "在建项目和新承接项目信息";
				DetailTitle = "您已提交到企业诚信库的【在建项目和新承接项目信息明细】如下";
				DataGridViewTextBoxColumn column39 = new DataGridViewTextBoxColumn();
				column39.DataPropertyName = "XMMC";
				column39.HeaderText = "项目名称";
				column39.ReadOnly = true;
				column39.Width = 290;
				dgBasicInfo.Columns.Add(column39);
				DataGridViewTextBoxColumn column40 = new DataGridViewTextBoxColumn();
				column40.DataPropertyName = "Hetongjia";
				column40.HeaderText = "合同价";
				column40.ReadOnly = true;
				column40.Width = 100;
				dgBasicInfo.Columns.Add(column40);
				DataGridViewTextBoxColumn column41 = new DataGridViewTextBoxColumn();
				column41.DataPropertyName = "DanWeiName";
				column41.HeaderText = "所在单位";
				column41.ReadOnly = true;
				column41.Width = 0x8f;
				dgBasicInfo.Columns.Add(column41);
			}
			else if (TableName == "QyQiTaList")
			{
				// Two fixed columns for QyQiTaList, without the BeiZhu column and fill sizing of
				// InitGrid2.
				CLBM = "A10";
				Title = "各类证书";
				DetailTitle = "您已提交到企业诚信库的【各类证书明细】如下";
				DataGridViewTextBoxColumn column42 = new DataGridViewTextBoxColumn();
				column42.DataPropertyName = "ZhengName";
				column42.HeaderText = "证书名称";
				column42.ReadOnly = true;
				column42.Width = 390;
				dgBasicInfo.Columns.Add(column42);
				DataGridViewTextBoxColumn column43 = new DataGridViewTextBoxColumn();
				column43.DataPropertyName = "DanWeiName";
				column43.HeaderText = "所在单位";
				column43.ReadOnly = true;
				column43.Width = 0x8f;
				dgBasicInfo.Columns.Add(column43);
			}
			else if (TableName == "QyZJLGCSList")
			{
				// QyZJLGCSList maps to A11 with the same five fixed columns as the other reverse
				// methods.
				CLBM = "A11";
				Title = "总监理工程师资格";
				DetailTitle = "您已提交到企业诚信库的【总监理工程师资格明细】如下";
				DataGridViewTextBoxColumn column45 = new DataGridViewTextBoxColumn();
				column45.DataPropertyName = "Name";
				column45.HeaderText = "姓名";
				column45.ReadOnly = true;
				column45.Width = 100;
				dgBasicInfo.Columns.Add(column45);
				DataGridViewTextBoxColumn column46 = new DataGridViewTextBoxColumn();
				column46.DataPropertyName = "Age";
				column46.HeaderText = "年龄";
				column46.ReadOnly = true;
				column46.Width = 90;
				dgBasicInfo.Columns.Add(column46);
				DataGridViewTextBoxColumn column47 = new DataGridViewTextBoxColumn();
				column47.DataPropertyName = "ZhiWu";
				column47.HeaderText = "职务";
				column47.ReadOnly = true;
				column47.Width = 100;
				dgBasicInfo.Columns.Add(column47);
				DataGridViewTextBoxColumn column48 = new DataGridViewTextBoxColumn();
				column48.DataPropertyName = "ZhiChen";
				column48.HeaderText = "职称";
				column48.ReadOnly = true;
				column48.Width = 100;
				dgBasicInfo.Columns.Add(column48);
				DataGridViewTextBoxColumn column49 = new DataGridViewTextBoxColumn();
				column49.DataPropertyName = "DanWeiName";
				column49.HeaderText = "所在单位";
				column49.ReadOnly = true;
				column49.Width = 0x8f;
				dgBasicInfo.Columns.Add(column49);
			}
			else if (TableName == "QyQtTBCLZMList")
			{
				// QyQtTBCLZMList resolves to A12 with the material name and unit columns at fixed
				// widths.
				CLBM = "A12";
				Title = "投标需要说明的其它材料";
				DetailTitle = "您已提交到企业诚信库的【投标需要说明的其它材料明细】如下";
				DataGridViewTextBoxColumn column50 = new DataGridViewTextBoxColumn();
				column50.DataPropertyName = "MC";
				column50.HeaderText = "材料名称";
				column50.ReadOnly = true;
				column50.Width = 390;
				dgBasicInfo.Columns.Add(column50);
				DataGridViewTextBoxColumn column51 = new DataGridViewTextBoxColumn();
				column51.DataPropertyName = "DanWeiName";
				column51.HeaderText = "所在单位";
				column51.ReadOnly = true;
				column51.Width = 0x8f;
				dgBasicInfo.Columns.Add(column51);
			}
			else
			{
				// Empty CLBM, Title and DetailTitle for unknown names or a handled name in a
				// different letter case, leaving only the check box column in the grid.
				CLBM = "";
				Title = "";
				DetailTitle = "";
			}
		}
	}
}
