/*
 * Provides a regional variant of the member-material selection dialog. On load it builds the grid
 * columns through an area-specific HyZhiLiaoManage, reads the rows of the chosen table into the
 * shared DataTable dt, and shows only top-level rows. On OK it saves dt, warns about chosen items
 * whose child materials were not submitted to the member library, and for some codes opens a
 * follow-up performance selector. The current project's area name decides most branches, and CLBM
 * and TableName, filled in on load, drive the queries and link building that follow.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorveRex.Bizlogic.Golobal;
using TorveRex.UI.HyZhiLiao;
using AlvorioWinLib.Common;
using TorveRex.UI;
using TorveRex.Bizlogic;

namespace TorveRex.UI.EvroLix
{
    /// <summary>
    /// Overrides the base selector's load, OK and cell-click handlers; dt, TableName, CLBM and
    /// tbwhere are not declared here, so they are inherited and shared between load and OK.
    /// </summary>
    public class ZhiLiaoSelector2 : TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2
    {
        #region "菜单操作"

        /// <summary>
        /// The selection in dt is saved before any submission check, so a warning never undoes the
        /// save. The warning does not stop the dialog: it still closes with OK. If an exception is
        /// thrown it is logged and shown, and the dialog stays open because DialogResult is never
        /// set.
        /// </summary>
        protected override void bnOK_Click(object sender,EventArgs e)
        {
            try
            {
                string UpdInfo = null;
                //验证是否提交到会员库
                TBContext.ProjectFileInfo.SaveZhiShengSelectInfo(dt, TableName);
                // Tai'an areas use this class's own check and every other area uses the
                // HyZhiLiaoManage check; an empty result means no warning is shown.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                {
                    UpdInfo = GetZhiliaoUpInfo_DQTaiAan(TBContext, CLBM, tbwhere);
                }
                else
                {
                    HyZhiLiaoManage manager = new HyZhiLiaoManage();
                    UpdInfo = manager.GetZhiliaoUpInfo(TBContext, CLBM, tbwhere);
                }
                if (!string.IsNullOrEmpty(UpdInfo))
                {
                    MsgBox.ShowWarning("还有以下资料未在会员库中提交，请上传后再挑选：\r\n" + UpdInfo);
                }
                //业绩选择
                //DQBinZhou(滨州)业绩选择需要一次性选择完，不能像其他地市这样只能弹出首个挑选的业绩
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQBinZhou")
                {
                    // Only these five codes can open the performance selector, and only when at
                    // least one top-level row (isNode=0) is marked chosen in the saved table. A3
                    // matches none of the named branches below, so it reaches the final tbwhere
                    // branch; in Tai'an areas A15 and A16 do too.
                    if (CLBM == "A1" ||CLBM == "A11" ||CLBM == "A3" ||CLBM == "A15" || CLBM == "A16")
                    {
                        //已选择业绩
                        int selectCount = TBContext.ProjectFileInfo.ExecuteToInt(
                            "select count(*) from " + TableName + " where isNode=0 and ischoose=true");
                        if (selectCount > 0)
                        {
                            PMYeJiSelector selector = new PMYeJiSelector();

                            selector.tbWhere = tbwhere;//在选择业绩的时候传入，用来选择指定的项目经理

                            if (CLBM == "A1")
                            {
                                selector.Text = "项目经理业绩挑选";
                                selector.CLBM = CLBM;
                                selector.TBContext = this.TBContext;
                                selector.ShowDialog();
                            }
                            else if (CLBM == "A11")
                            {
                                selector.Text = "监理工程师业绩挑选";
                                selector.CLBM = CLBM;
                                selector.TBContext = this.TBContext;
                                selector.ShowDialog();
                            }
                            else if (CLBM == "A15" && (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAn" && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAnNew"))
                            {
                                selector.Text = "勘察人员业绩挑选";
                                selector.CLBM = CLBM;
                                selector.TBContext = this.TBContext;
                                selector.ShowDialog();
                            }
                            else if (CLBM == "A16" && (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAn" && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAnNew"))
                            {
                                selector.Text = "设计人员业绩挑选";
                                selector.CLBM = CLBM;
                                selector.TBContext = this.TBContext;
                                selector.ShowDialog();
                            }
                            else if (!string.IsNullOrEmpty(tbwhere))
                            {
                                // Here the selector opens only when the filter text contains
                                // MyType=2 or MyType=3 exactly as a substring; otherwise the
                                // dialog closes without a follow-up selection.
                                if (tbwhere.Contains("MyType=2") || tbwhere.Contains("MyType=3"))
                                {
                                    selector.Text = "项目管理机构人员业绩挑选";
                                    selector.CLBM = CLBM;
                                    selector.TBContext = this.TBContext;
                                    selector.ShowDialog();
                                }
                            }
                        }
                    }
                }

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error("保存选择的会员资料失败", ex);
                AlvorioWinLib.Common.MsgBox.ShowError("保存失败：" + ex.Message);
            }
        }

        #endregion

        #region "初始化"
        /// <summary>
        /// InitGrid must set the grid columns and the out values TableName, CLBM and both captions
        /// before the label, SQL and data-source steps, because all of those read them.
        /// </summary>
        protected override void ZhiShengSelector2_Load(object sender,EventArgs e)
        {
            
            // Bin Zhou gets a taller grid; further down, the same area also hides groupBox2 and
            // the login link.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                groupBox1.Height = 500;
                dgBasicInfo.Height = 400;
            }
            dgBasicInfo.Columns.Clear();

            string UnSelectMsg = "";
            string selectMsg = "";


            // There are two entry modes. With a CLBM starting with A, the manager derives
            // TableName from it; otherwise an existing TableName is used to derive CLBM. The code
            // below reads CLBM.Length and TableName, so one of these branches has to supply them.
            if (!string.IsNullOrEmpty(CLBM) && CLBM.StartsWith("A"))
            {
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.InitGrid(CLBM, out TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
                //滨州使用EvroLixTB中的HYZhiLiaoManage类中的InitGrid方法，因为滨州表体中需包含字段 AddType
                else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.TBContext = TBContext;
                    manager.InitGrid(CLBM, out TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                    // For these two template codes both captions are replaced: the window title
                    // takes TagName and the selected-list text is fixed.
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASZCFW2017")
                    {
                        UnSelectMsg = TagName;
                        selectMsg = "您已提交到企业诚信库的【供应商人员资料表明细】如下";
                    }
                }
                else if(TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")//淄博资质取用成方法
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.InitGrid_BZ(CLBM, out TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);

                }
                else
                {
                    HyZhiLiaoManage manager = new HyZhiLiaoManage();
                    manager.InitGrid(CLBM, out TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
            }
            else if (!string.IsNullOrEmpty(TableName))
            {
                // These branches fill CLBM from TableName; Wei Fang and Zi Bo use their own
                // manager variants.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.InitGrid2(out CLBM, TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.InitGrid_WF(out CLBM, TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
                {
                    TorveRex.Bizlogic.山东省.HyZhiLiaoManage manager = new TorveRex.Bizlogic.山东省.HyZhiLiaoManage();
                    manager.InitGrid2_BZ(out CLBM, TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
                else
                {
                    HyZhiLiaoManage manager = new HyZhiLiaoManage();
                    manager.InitGrid2(out CLBM, TableName, dgBasicInfo, out UnSelectMsg, out selectMsg);
                }
            }

            // The link column is added after InitGrid, so it comes last. Its cells show the
            // constant text that the data query adds as ViewAddr.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQBinZhou")
            {
                DataGridViewLinkColumn viewAddrCol = new DataGridViewLinkColumn();
                viewAddrCol.Name = "ViewAddr";
                viewAddrCol.DataPropertyName = "ViewAddr";
                viewAddrCol.HeaderText = "链接地址";
                viewAddrCol.ReadOnly = true;
                viewAddrCol.Width = 90;
                viewAddrCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgBasicInfo.Columns.Add(viewAddrCol);
            }
            // The label caption comes from the second grid column's header, so InitGrid must have
            // created at least two columns.
            lblTitle.Text = dgBasicInfo.Columns[1].HeaderText + "：";

            this.Text = groupBox1.Text = UnSelectMsg;

            string sm = "";

            // Collects the names of CLBM's direct children: the prefix test plus a length exactly
            // two characters longer keeps a single level. For CLBM A1 it matches four-character
            // Depth 2 codes such as A101.
            string querySQL = @"select CLMC from NetZiLiao where (CLBM like '" + CLBM + @"%' and Depth=2 and (length(CLBM)-2)=" + CLBM.Length + @")";

            //添加， 由于业绩根据项目经理确定，所以在添加业绩时，将项目经理选择条件也加入搜索条件
            if (CLBM == "A1")//项目经理
            {
                // The following branches move codes between groups. A202 is listed under A1 and
                // left out of A2, while A702, A703 and A799 are listed under A10 and left out of
                // A7. Because the added or sits outside the brackets, A202 matches at any depth.
                querySQL += " or CLBM='A202'";//业绩选择-项目经理附带选择注册级别
            }
            else if (CLBM == "A2")//安全管理文件
            {
                querySQL += " and CLBM not in ('A202')";
            }
            else if (CLBM == "A7")//信誉
            {
                querySQL += "and CLBM  not in('A702','A703','A799')";
            }
            else if (CLBM == "A10")//其他
            {
                querySQL += " or CLBM='A702' or CLBM='A703' or CLBM='A799'  ";//社会信用裁判文书
            }
            DataView view = TBContext.ProjectFileInfo.ExecuteDataView(querySQL);
            foreach (DataRowView drv in view)
            {
                sm += drv["CLMC"] + "，";
            }
            // Names are joined with a full-width comma and the trailing one is trimmed, so two
            // names give X，Y; no rows leave the label empty.
            lblUnSM.Text = sm.TrimEnd('，');

            //滨州市共用其业绩信息
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                groupBox2.Visible = false;
                linkLogin.Visible = false;
            }

            // Every row gets the constant link text in ViewAddr. A tbwhere of 'and MyType=2'
            // becomes 'where 1=1 and MyType=2', while 'MyType=2' becomes 'where MyType=2'.
            string sql = @"select *, '点击查看' as ViewAddr from " + TableName;
            if (!string.IsNullOrEmpty(tbwhere))
            {
                if (tbwhere.TrimStart().StartsWith("and"))
                {
                    sql += " where 1=1 " + tbwhere;
                }
                else
                {
                    sql += " where " + tbwhere;
                }
            }
            // The grid edits dt through the views below, so checkbox changes land in the table
            // that bnOK_Click later saves.
            dt = TBContext.ProjectFileInfo.ExecuteDataView(sql).Table;
            // These two columns exist only in memory; the query does not return them.
            dt.Columns.Add("ChooseImg", typeof(Image));
            dt.Columns.Add("yxqShow");

            //滨州的人员在c++中已做好处理
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TableName == "QyYeJiList")
            {
                // Rewrites JianSheDW codes in place: 101 and 102 become their display names, 999
                // stays, and any other value is left as read.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    switch (dt.Rows[i]["JianSheDW"].ToString())
                    {
                        case "101":
                            dt.Rows[i]["JianSheDW"] = "房屋建筑工程";
                            break;
                        case "102":
                            dt.Rows[i]["JianSheDW"] = "市政工程";
                            break;
                        case "999":
                            dt.Rows[i]["JianSheDW"] = "999";
                            break;
                    }
                }
            }

            // The grid shows only top-level rows (IsNode=0); child rows stay in dt and are saved
            // with it. For A2, rows whose HeGeZhengType equals B证 are hidden as well, since the
            // pattern has no wildcard.
            DataView dv = new DataView(dt);
            if (CLBM.Equals("A2"))//安全生考核证件
            {
                dv.RowFilter = "IsNode=0 and HeGeZhengType not like 'B证'";
            }
            else
            {
                dv.RowFilter = "IsNode=0";
            }
            dgBasicInfo.AutoGenerateColumns = false;
            dgBasicInfo.DataSource = dv;

            // The multi-select box appears only for A1. Outside Bin Zhou it starts checked when
            // two or more top-level rows are already chosen, so single-select mode is off while an
            // earlier multiple choice exists.
            if (CLBM == "A1")
            {
                ckbMultXMJL.Visible = true;
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")//滨州业绩需要一次性选择
                {
                    ckbMultXMJL.Checked = true;
                }
                else
                {
                    ckbMultXMJL.Checked = dt.Select("isNode=0 and ischoose=true").Length >= 2;
                }
            }
            else
            {
                ckbMultXMJL.Visible = false;
            }
        }
        #endregion

        #region "Event"
        /// <summary>
        /// Each click runs two independent checks: single-select enforcement on the check column,
        /// and opening the material link for the ViewAddr column.
        /// </summary>
        protected override void dgBasicInfo_CellContentClick(object sender,
            DataGridViewCellEventArgs e)
        {
            //防止复选框多选的
            if (ckbMultXMJL.Visible && !ckbMultXMJL.Checked)
            {

                if (e.RowIndex != -1)//有效的行号
                {
                    if (e.ColumnIndex == colCK.Index)//每次都进行勾，所以不用进行判断
                    {
                        // EditingCellFormattedValue is read because during the click the cell's
                        // Value still holds the state from before the toggle. When the box was
                        // just checked, every other row's box is cleared and EndEdit commits the
                        // change; unchecking leaves the other rows alone.
                        bool isCK = (bool)((DataGridViewCheckBoxCell)dgBasicInfo.Rows[e.RowIndex].Cells[e.ColumnIndex]).EditingCellFormattedValue; //ischeck


                        if (isCK)//选中
                        {
                            for (int i = 0; i < dgBasicInfo.Rows.Count; i++)
                            {
                                if (i != e.RowIndex)
                                {
                                    ((DataGridViewCheckBoxCell)dgBasicInfo.Rows[i].Cells[e.ColumnIndex]).Value = false;
                                }
                            }
                            dgBasicInfo.EndEdit();
                        }
                    }
                }
            }

            // The row's Guid identifies the material. For A0 the same Guid also serves as the unit
            // Guid; every other code reads DanWeiGuid from the row. FileCode and TableName are
            // passed empty.
            if (dgBasicInfo.Columns[e.ColumnIndex].Name == "ViewAddr" && e.RowIndex >= 0)
            {
                DataRowView rowview = dgBasicInfo.Rows[e.RowIndex].DataBoundItem as DataRowView;
                string guid = rowview["Guid"].ToString();
                string DanWeiType = TBContext.ProjectFileInfo.CurrentProject.DanWeType;
                string DanweiGuid = guid;
                if (CLBM != "A0")
                {
                    DanweiGuid = rowview["DanWeiGuid"].ToString();
                }
                TorveRex.Bizlogic.ComFunction.CallWebBrowserRun(GetMeterialLink(TBContext, DanweiGuid, guid, DanWeiType, CLBM, "", ""));
            }
        }

        #endregion

        #region 访问链接地址
        /// <summary>
        /// Bin Zhou links are built here from the area's base URL plus an argsType chosen from
        /// CLBM. Any other area is handed to the base class's static GetMeterialLink with all
        /// arguments unchanged.
        /// </summary>
        public static string GetMeterialLink(TorveRex.Bizlogic.@global.TBContext TBContext, string DanWeiGuid, string ClientGuid, string DanWeiType, string CLBM, string FileCode,
            string TableName)
        {
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                string argsType = "";
                // Only A0, A1, A5, A7 and A10 get an argsType (0 to 4); any other code leaves it
                // empty, giving argsType=&ids=. For A5 and a Guid g the tail reads
                // argsType=2&ids=g. DanWeiGuid, DanWeiType, FileCode and TableName are not used on
                // this path.
                switch (CLBM)
                {
                    case "A0":
                        argsType = "0";
                        break;
                    case "A1":
                        argsType = "1";
                        break;
                    case "A5":
                        //正在施工工程
                        argsType = "2";
                        break;
                    case "A7":
                        //信誉
                        argsType = "3";
                        break;
                    case "A10":
                        //其他证件
                        argsType = "4";
                        break;
                }
                return TBContext.BasicDB.BinZhouHYUrl + "/jshyxt/biddingdocking/jumpRelatedPagesByIdsAndArgsType.do?argsType=" + argsType + "&ids=" + ClientGuid;
            }
            return TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2.GetMeterialLink(TBContext, DanWeiGuid, ClientGuid, DanWeiType, CLBM, FileCode, TableName);
        }
        #endregion

        #region 选择时判断是否提交到会员库


        /// <summary>
        /// Builds the Tai'an warning text, one "record's missing items" line per chosen top-level
        /// record whose children lack member-library entries. CLBM is a material code; where is
        /// appended after "where 1=1", with an "and" put before it when it has none.
        /// </summary>
        public string GetZhiliaoUpInfo_DQTaiAan(TorveRex.Bizlogic.@global.TBContext TBContext, string CLBM = "", string where = "")
        {
            // Normalizes where so it can follow 'where 1=1': 'MyType=2' becomes ' and MyType=2',
            // while ' and MyType=2' is left as it is.
            if (!string.IsNullOrEmpty(where) && !where.TrimStart().StartsWith("and"))
            {
                where = " and " + where;
            }
            // With an empty CLBM every depth-1 code in NetZiLiao is checked; otherwise only that
            // one. A code with no table in GetTableNameByCLBM is skipped.
            string sql = @"select distinct CLBM  from NetZiLiao where depth=1";
            if (!string.IsNullOrEmpty(CLBM))
            {
                sql += " and CLBM='" + CLBM + "'";
            }
            DataView dv = TBContext.ProjectFileInfo.ExecuteDataView(sql);
            string msg = "";
            foreach (DataRowView drv in dv)
            {
                // dvNetZiLiao holds the depth-2 library entries under the code and is later
                // filtered by each child's Type, so a child whose type is absent from it is never
                // reported. For A1 the A202 entry is added by the or branch.
                DataView dvNetZiLiao = TBContext.ProjectFileInfo.ExecuteDataView(@"select * from NetZiLiao where CLBM like '" + drv["CLBM"] + @"%' and Depth=2");//查询关联数据
                if (drv["CLBM"].ToString() == "A1")
                {
                    dvNetZiLiao = TBContext.ProjectFileInfo.ExecuteDataView(@"select * from NetZiLiao where CLBM like '" + drv["CLBM"] + @"%' and Depth=2 or CLBM='A202' and Depth=2");//查询项目经理和注册建造师级别关联数据
                }
                string tableName = GetTableNameByCLBM(drv["CLBM"].ToString());
                string field = GetMainInfoField(tableName);
                if (!string.IsNullOrEmpty(tableName))
                {
                    DataView ItemResult = null;
                    DataView xmfzrView = null;
                    // Performance rows also need Pguid and myType, and the chosen leaf rows of
                    // QyPMList are loaded so that a row's owner can be looked up later.
                    if (tableName.ToLower().Equals("qyyejilist"))
                    {
                        ItemResult = TBContext.ProjectFileInfo.ExecuteDataView("select Type,IsNode,[Guid],MC," + field + ",IsChoose,Pguid,myType from " + tableName + " where 1=1 " + where);
                        xmfzrView = TBContext.ProjectFileInfo.ExecuteDataView("select guid from QyPMList where 1=1 and IsChoose='True' and IsNode=0 ");
                    }
                    else
                    {
                        ItemResult = TBContext.ProjectFileInfo.ExecuteDataView("select Type,IsNode,[Guid],MC," + field + ",IsChoose from " + tableName + " where 1=1 " + where);
                    }
                    // Parents are the chosen rows with IsNode=0. Their children are chosen
                    // IsNode=1 rows sharing the parent's Guid, and submitted entries are IsNode=2
                    // rows sharing the child's Guid and Type, all found in the same result table.
                    ItemResult.RowFilter = @"IsChoose='True' and IsNode=0";
                    foreach (DataRowView drvItem in ItemResult)
                    {
                        // zldemc is the parent's display value from the table's main field, for
                        // example PMName for QyPMList. szNoChoose gathers the names of its
                        // unsubmitted children in the form a,b,.
                        string zldemc = drvItem[field].ToString();
                        string szNoChoose = "";

                        DataView dvChildren = new DataView(ItemResult.Table);
                        dvChildren.RowFilter = @"IsChoose='True' and IsNode=1 and [Guid]='" + drvItem["Guid"] + "'";
                        for (int i = 0; i < dvChildren.Count; i++)
                        {
                            dvNetZiLiao.RowFilter = "CLBM='" + dvChildren[i]["Type"] + "'";
                            DataView dvSubmitted = new DataView(ItemResult.Table);//验证业绩时，会走if (dvNetZiLiao.Count > 0 && dvSubmitted.Count == 0 && !("," + szNoChoose).Contains("," + dvChildren[i]["MC"] + ","))，即如果资料库业绩为空，那么一定会走这个，所以就不必再次验证了，提高一定的速度
                            dvSubmitted.RowFilter = @" IsNode=2 and [Guid]='" + dvChildren[i]["Guid"] + @"' and Type='" + dvChildren[i]["Type"] + "'";

                            // The Contains test on whole comma-separated names stops the same
                            // child name being listed twice.
                            if (dvNetZiLiao.Count > 0 && dvSubmitted.Count == 0 && !("," + szNoChoose).Contains("," + dvChildren[i]["MC"] + ","))
                            {
                                // With szNoChoose at X,Y, and a child named Y, the test string
                                // ,X,Y, contains ,Y,, so Y is not added again; a child named Z
                                // gives X,Y,Z,.
                                szNoChoose += dvChildren[i]["MC"] + ",";
                            }

                            if (dvNetZiLiao.Count > 0)
                            {
                                //注建专用业绩需要验证
                                if (dvChildren[i]["Type"].ToString() == "A202")
                                {
                                    if (CLBM == "A1")//需要验证
                                    {
                                        if (dvSubmitted.Count == 0 && !("," + szNoChoose).Contains("," + dvChildren[i]["MC"] + ","))
                                        {
                                            szNoChoose += dvChildren[i]["MC"] + ",";
                                        }
                                    }

                                }
                            }
                            //安全生产考核书的核实，本身A2、A7这两个模块是没有子级的，直接往下进行的 
                            //现为A2的子级添加了安生管理文件、信用中国（个人）两个模块，A7的子级添加了信用中国（个人）模块
                            if (dvNetZiLiao.Count > 0)
                            {
                                if (dvChildren[i]["Type"].ToString() == "A702" || dvChildren[i]["Type"].ToString() == "A703" || dvChildren[i]["Type"].ToString() == "A799")
                                {
                                    if (CLBM == "A10")//需要验证
                                    {
                                        if (dvSubmitted.Count == 0 && !("," + szNoChoose).Contains("," + dvChildren[i]["MC"] + ","))
                                        {
                                            szNoChoose += dvChildren[i]["MC"] + ",";
                                        }
                                    }
                                }
                            }
                        }
                        // For QyYeJiList, a row with myType 1 is reported only when its Pguid
                        // matches a chosen QyPMList leaf; a row with any other myType is reported
                        // as for other tables.
                        if (tableName.ToLower().Equals("qyyejilist"))
                        {
                            if (drvItem["myType"].ToString() == "1")//主项目业绩
                            {
                                string pguid = drvItem["Pguid"].ToString();
                                xmfzrView.RowFilter = "guid='" + pguid + "'";
                                if (xmfzrView.Count > 0)//不是自身的业绩，是从项目负责人处拿的
                                {
                                    if (!string.IsNullOrEmpty(szNoChoose) && !msg.Contains(zldemc + "的" + szNoChoose.TrimEnd(',')))
                                    {
                                        msg += zldemc + "的" + szNoChoose.TrimEnd(',') + ";\r\n";
                                    }
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(szNoChoose) && !msg.Contains(zldemc + "的" + szNoChoose.TrimEnd(',')))
                                {
                                    msg += zldemc + "的" + szNoChoose.TrimEnd(',') + ";\r\n";
                                }
                            }
                        }
                        else
                        {
                            // Each report line has the form P的a,b; followed by a line break, for
                            // parent P and szNoChoose a,b,. The Contains test skips a line whose
                            // text is already in msg.
                            if (!string.IsNullOrEmpty(szNoChoose) && !msg.Contains(zldemc + "的" + szNoChoose.TrimEnd(',')))
                            {
                                msg += zldemc + "的" + szNoChoose.TrimEnd(',') + ";\r\n";
                            }
                        }
                    }

                }
            }
            // Strips the last line's ;\r\n, so a single report P的a;\r\n comes back as P的a. An
            // empty msg returns an empty string, which bnOK_Click treats as nothing missing.
            return msg.TrimEnd('\n').TrimEnd('\r').TrimEnd(';');
        }

        /// <summary>
        /// Maps a table to the column whose value names a row in the warning text; an unknown table
        /// yields an empty string. Every table returned by GetTableNameByCLBM has a case here.
        /// </summary>
        public string GetMainInfoField(string tableName)
        {
            switch (tableName)
            {
                case "QyAQSCList":
                    return "RYName";
                case "QyCaiWuList":
                    return "Year";
                case "QyPMList":
                    return "PMName";
                case "QyQiTaList":
                    return "ZhengName";
                case "QyQtTBCLZMList":
                    return "MC";
                case "QySuSongList":
                    return "Remark";
                case "QyXinYongList":
                    return "MC";
                case "QyXinYuList":
                    return "MC";
                case "QyXMManageList":
                    return "Name";
                case "QyYeJiList":
                    return "XmName";
                case "QyZaiJianXMList":
                    return "XMMC";
                case "QyZCZJSList":
                    return "Name";
                case "QyZJLGCSList":
                    return "Name";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps a top-level code to its list table. A12, A14, A15, A16 and A194 all share
        /// QyQtTBCLZMList. A13 and any unlisted code give an empty string, which makes
        /// GetZhiliaoUpInfo_DQTaiAan skip that code.
        /// </summary>
        public string GetTableNameByCLBM(string CLBM)
        {
            if (CLBM == "A0")
            {
                return "QyXinYongList";
            }
            else if (CLBM == "A1")
            {
                return "QyPMList";
            }
            else if (CLBM == "A2")
            {
                return "QyAQSCList";
            }
            else if (CLBM == "A3")
            {
                return "QyXMManageList";
            }
            else if (CLBM == "A4")
            {
                return "QyZCZJSList";
            }
            else if (CLBM == "A5")
            {
                return "QyYeJiList";
            }
            else if (CLBM == "A6")
            {
                return "QyCaiWuList";
            }
            else if (CLBM == "A7")
            {
                return "QyXinYuList";
            }
            else if (CLBM == "A8")
            {
                return "QySuSongList";
            }
            else if (CLBM == "A9")
            {
                return "QyZaiJianXMList";
            }
            else if (CLBM == "A10")
            {
                return "QyQiTaList";
            }
            else if (CLBM == "A11")
            {
                return "QyZJLGCSList";
            }
            else if (CLBM == "A12")
            {
                return "QyQtTBCLZMList";
            }
            else if (CLBM == "A14" || CLBM == "A15" || CLBM == "A16" || CLBM == "A194")
            {
                return "QyQtTBCLZMList";
            }
            else
            {
                return "";
            }
        }
        #endregion
    }
}
