/*
 * Shows the results and source tables of a bid-checking run, and runs that check. ShowLoad fills a
 * tree whose nodes carry a table name and a group number. ShowTable turns a node's table name and
 * group into grid columns and a query against the check database. CallQDCheck copies a template
 * database and loads two external assemblies by reflection: one imports the tender and bid XML
 * files into that database, the other runs the checks. The summary view of ShowTable stores the
 * check counts in inherited txt* fields, and HasError later reads those fields, so its answer
 * depends on that view having been shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.UI;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using System.IO;
using System.Data.SQLite;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Reflection;
using Alvorio.Data;
using Alvorio.ZTB.Core;
using Alvorio.CtlSkin;
using AlvorioWinLib.Common;

using AlvorioExcelConverter;

namespace TorveRex.UI.EvroLix
{
    /// <summary>
    /// Overrides the base check form's table display, tree, check run and error test. The txt*
    /// count fields, the grid, tree, combo box, label and panel it uses are not declared here but
    /// inherited.
    /// </summary>
    [TBUI("-101", true)]
    public class CheckBSForm : TorveRex.UI.GenBiaoShu.CheckBSForm
    {
        /// <summary>
        /// Two-column Name/Value table behind the summary grid. ShowTable replaces it on every
        /// call, and only the QBHZ branch fills and binds it; every other branch binds a query
        /// result instead.
        /// </summary>
        private DataTable table;
        /// <summary>
        /// Appends one label/value row by column position: index 0 is Name and index 1 is Value, as
        /// ShowTable creates them. Calling it before ShowTable has created the table dereferences a
        /// null field and throws.
        /// </summary>
        private void AddRow(string Name, string Value)
        {
            DataRow dr = table.NewRow();
            dr[0] = Name;
            dr[1] = Value;
            table.Rows.Add(dr);
        }

        /// <summary>
        /// Rebuilds the grid for one tree node. tp picks the group: 0 or -1 show check results, 1
        /// and 2 show the two groups of source tables, and groups 1 and 2 are limited to the unit
        /// project selected in cbxDWGC. Each branch only declares columns and, where needed, a
        /// where clause. The shared tail then runs select * on TableName with that clause, binds
        /// the result and applies per-table fixes. A tp outside -1 to 2 adds no columns and leaves
        /// strWhere empty, but still queries TableName.
        /// </summary>
        protected override void ShowTable(string Title, string TableName, int tp, DB db)
        {
            // Returns before the grid is cleared, so the previous view stays on screen for a node
            // without a table name.
            if (string.IsNullOrEmpty(TableName)) return;
            string strWhere = "";
            dgDataShow.Columns.Clear();
            table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            // Check-result group. Only QBHZ, the zero-price list and the fee check need more than
            // columns; the other check tables are shown with no filter.
            if (tp == 0 || tp == -1)
            {
                if (TableName == "QBHZ")
                {
                    // Counts the rows of the opening-bid table first. With no rows, every summary
                    // line shows a dash instead of running the per-check counts, and the txt*
                    // fields keep whatever values they had before.
                    int Count = db.ExecuteToInt("select count(1) from pingbiao_kaibiaotoubiao");
                    if (Count == 0)
                    {
                        AddRow("清单符合性检查错误：", "-");
                        AddRow("清单单价为零检查错误：", "-");
                        AddRow("措施项目符合性检查错误：", "-");
                        AddRow("其他项目符合性检查错误：", "-");
                        AddRow("取费检查错误：", "-");
                        AddRow("计算错误检查：", "-");
                        // labelZJ is set only on this empty path; the non-empty path leaves its
                        // text as it was.
                        labelZJ.Text = "-";
                    }
                    else
                    {
                        // The txt* fields written here are also what HasError reads. Those results
                        // are therefore only current after the summary node has been shown for the
                        // project type that sets them. XMType "1" counts all six checks; "2" and
                        // "5" refresh only the calculation-error count; "3" and "4" the checks
                        // their tree lists.
                        if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
                        {
                            // Each count is kept as the text ExecuteToString returns, and HasError
                            // later compares that text with "0".
                            string qry = "select count(1) from PingBiao_Eval_QingDanAccordCheck";
                            txtQDFHX = db.ExecuteToString(qry);
                            AddRow("清单符合性检查错误：", txtQDFHX);

                            // The zero-price count uses ZongHeUnitPrice=0, the same filter the
                            // PingBiao_TB_QingDanItem check node lists, and the fee count below
                            // uses IsOK='0' like the PingBiao_Eval_QuFeiCheck node. A count of 3
                            // therefore matches 3 listed rows, except in area DQBinZhou, where the
                            // zero-price list also adds zero-priced measure items.
                            qry = "select count(1) from PingBiao_TB_QingDanItem where ZongHeUnitPrice=0";
                            txtQDDJ = db.ExecuteToString(qry);
                            AddRow("清单单价为零检查错误：", txtQDDJ);

                            qry = "select count(1) from PingBiao_Eval_MeasureAccordCheck";
                            txtCSXM = db.ExecuteToString(qry);
                            AddRow("措施项目符合性检查错误：", txtCSXM);

                            qry = "select count(1) from PingBiao_Eval_OtherAccordCheck";
                            txtQTXM = db.ExecuteToString(qry);
                            AddRow("其他项目符合性检查错误：", txtQTXM);

                            qry = "select count(1) from PingBiao_Eval_QuFeiCheck where IsOK='0'";
                            txtQF = db.ExecuteToString(qry);
                            AddRow("取费检查错误：", txtQF);

                            qry = "select count(1) from PingBiao_Eval_MathErrors";
                            txtJS = db.ExecuteToString(qry);
                            AddRow("计算错误检查：", txtJS);
                        }
                        else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "2" || this.TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
                        {
                            string qry = "select count(1) from PingBiao_Eval_MathErrors";
                            txtJS = db.ExecuteToString(qry);
                            AddRow("计算错误检查：", txtJS);
                        }
                        else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "3" || this.TBContext.ProjectFileInfo.CurrentProject.XMType == "4")
                        {
                            txtQDFHX = db.ExecuteToString("select count(1) from PingBiao_Eval_QingDanAccordCheck");
                            AddRow("清单符合性检查错误：", txtQDFHX);
                            // Type 4 adds the calculation-error count on top of the compliance
                            // count. Type 3 shows only the compliance line, which is also the only
                            // count HasError reads for type 3.
                            if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "4")
                            {
                                txtJS = db.ExecuteToString("select count(1) from PingBiao_Eval_MathErrors");
                                AddRow("计算错误检查：", txtJS);
                            }
                        }

                        string FileName = this.TBContext.TemplateTmpPath + "投标工程量清单.xml";
                        if (!File.Exists(FileName))
                        {
                            FileName = Application.StartupPath + "\\投标.xml";
                        }
                    }

                    // Both columns are bound by DataPropertyName to the Name and Value columns of
                    // table, with fixed widths of 400 and 100.
                    DataGridViewTextBoxColumn c3 = new DataGridViewTextBoxColumn();
                    c3.DataPropertyName = "Name";
                    c3.Width = 400;
                    this.dgDataShow.Columns.Add(c3);

                    DataGridViewTextBoxColumn c4 = new DataGridViewTextBoxColumn();
                    c4.DataPropertyName = "Value";
                    c4.Width = 100;
                    this.dgDataShow.Columns.Add(c4);
                    // Binding the local table replaces whatever view the previous node left in the
                    // grid.
                    dgDataShow.DataSource = table;
                    this.dgDataShow.Visible = true;
                    // The basic-info panel is hidden and the unit-project combo box is shown. The
                    // return below skips the shared select * at the end, so QBHZ is never used as
                    // a table name.
                    this.panBasicInfo.Visible = false;

                    this.dgDataShow.Visible = true;
                    this.cbxDWGC.Visible = true;
                    return;
                }
                else if (TableName == "PingBiao_Eval_QingDanAccordCheck")
                {
                    // The fourth AddColumn argument is a width value and the fifth a text such as
                    // C2, N4 or 0.00, empty for most columns. Every check-result column passes -2
                    // as the width.
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "清单项编码", "QingDanNO", -2, "");
                    AddColumn(this.dgDataShow, "清单项名称", "QingDanName", -2, "");
                    AddColumn(this.dgDataShow, "不符合原因", "ErrorType", -2, "");
                    AddColumn(this.dgDataShow, "错误项", "ErrorContent", -2, "");
                    AddColumn(this.dgDataShow, "正确项", "RightContent", -2, "");
                }
                else if (TableName == "PingBiao_TB_QingDanItem")
                {
                    // Same filter as the summary count. The ORDER BY goes into strWhere because
                    // the shared query appends this text after the table name as it stands.
                    strWhere = "where ZongHeUnitPrice=0 ORDER BY danweiname,DanWeiGCNo";
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "清单项编码", "QingDanNO", -2, "");
                    AddColumn(this.dgDataShow, "清单项名称", "QingDanName", -2, "");
                    AddColumn(this.dgDataShow, "数量", "Quantity", -2, "");
                    AddColumn(this.dgDataShow, "单位", "Unit", -2, "");
                    AddColumn(this.dgDataShow, "综合单价", "ZongHeUnitPrice", -2, "C2");
                }
                else if (TableName == "PingBiao_Eval_MeasureAccordCheck")
                {
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "序号", "XH", -2, "");
                    AddColumn(this.dgDataShow, "项目名称", "MeasureItemName", -2, "");
                    AddColumn(this.dgDataShow, "不符合原因", "ErrorType", -2, "");
                    AddColumn(this.dgDataShow, "错误定位", "ErrorDescription", -2, "");
                    AddColumn(this.dgDataShow, "错误项", "ErrorContent", -2, "");
                    AddColumn(this.dgDataShow, "正确项", "RightContent", -2, "");
                }
                else if (TableName == "PingBiao_Eval_OtherAccordCheck")
                {
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "序号", "XH", -2, "");
                    AddColumn(this.dgDataShow, "清单项名称", "ItemName", -2, "");
                    AddColumn(this.dgDataShow, "不符合原因", "ErrorType", -2, "");
                    AddColumn(this.dgDataShow, "错误定位", "ErrorDescription", -2, "");
                    AddColumn(this.dgDataShow, "错误项", "ErrorContent", -2, "");
                    AddColumn(this.dgDataShow, "正确项", "RightContent", -2, "");
                }
                else if (TableName == "PingBiao_Eval_QuFeiCheck")
                {
                    // Only failed fee checks are listed, matching the IsOK='0' summary count.
                    // FeiLv and GuiDingFl are scaled to percent after binding, further down.
                    strWhere = "where IsOK='0'";
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "序号", "FeiyongxLb", -2, "");
                    AddColumn(this.dgDataShow, "费用项目", "QuFeiName", -2, "");
                    AddColumn(this.dgDataShow, "取费基数", "FeiYongPrice", -2, "");
                    AddColumn(this.dgDataShow, "费率(%)", "FeiLv", -2, "N4");
                    AddColumn(this.dgDataShow, "投标金额", "TouBiaoPriced", -2, "");
                    AddColumn(this.dgDataShow, "规定费率", "GuiDingFl", -2, "N4");
                    AddColumn(this.dgDataShow, "计算金额", "CalPrice", -2, "");
                }
                else if (TableName == "PingBiao_Eval_MathErrors")
                {
                    AddColumn(this.dgDataShow, "单位工程编号", "DanWeiGCNo", -2, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "错误类型", "Formula", -2, "");
                    AddColumn(this.dgDataShow, "错误定位", "ErrorDW", -2, "");
                    AddColumn(this.dgDataShow, "错误信息", "TSXX", -2, "");
                    AddColumn(this.dgDataShow, "投标金额", "TotalPrice", -2, "");
                    AddColumn(this.dgDataShow, "计算金额", "CalTotalPrice", -2, "");
                }
            }
            else if (tp == 1)
            {
                // Quotes in the selected unit-project number are doubled so the value stays one
                // SQL string literal: A'1 becomes 'A''1'. A null selection becomes an empty string
                // through Convert.ToString and then matches only rows whose DanWeiGcNo is an empty
                // string.
                strWhere = " where  DanWeiGcNo='" + Convert.ToString(cbxDWGC.SelectedValue).Replace("'", "''") + "'";
                // Every group-1 table is filtered by the unit project only. No branch here adds an
                // ORDER BY, so rows come back in whatever order the database returns them.
                if (TableName == "PingBiao_ZB_QingDanItem")
                {
                    AddColumn(this.dgDataShow, "序号", "Row_id", 50, "");
                    AddColumn(this.dgDataShow, "清单编码", "QingDanNO", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "QingDanName", 100, "");
                    AddColumn(this.dgDataShow, "项目特征", "XiangMuTZ", -2, "");
                    AddColumn(this.dgDataShow, "计量单位", "Unit", 60, "");
                    AddColumn(this.dgDataShow, "工程数量", "Quantity", 100, "0.00");
                    AddColumn(this.dgDataShow, "综合单价", "ZongheUnitPrice", 60, "");
                    AddColumn(this.dgDataShow, "综合合价", "ZongHeTotalPrice", 100, "");
                    AddColumn(this.dgDataShow, "其中：暂估价", "zgj", 100, "");
                }
                else if (TableName == "PingBiao_ZB_MeasureItem_Main")
                {
                    TableName = "PingBiao_ZB_MeasureItem_Main";
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "MC", -2, "");
                    AddColumn(this.dgDataShow, "计算基础", "jsjc", 150, "");
                    AddColumn(this.dgDataShow, "费率（%）", "fl", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "Quantity", 100, "");
                }
                else if (TableName == "PingBiao_ZB_MeasureItem")
                {
                    AddColumn(this.dgDataShow, "序号", "Row_ID", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "MeasureItemName", -2, "");
                    AddColumn(this.dgDataShow, "项目特征描述", "Xmtz", -2, "");                    
                    AddColumn(this.dgDataShow, "单位", "Unit", 50, "");
                    AddColumn(this.dgDataShow, "工程量", "Quantity", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "", 100, "");
                }
                else if (TableName == "PingBiao_ZB_OtherItem")
                {
                    AddColumn(this.dgDataShow, "序号", "OrderNum", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "OtherItemName", -2, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "计量单位", "DW", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "TotalPrice", 100, "");
                    AddColumn(this.dgDataShow, "备注", "Remark", -2, "");
                }
                else if (TableName == "PingBiao_ZB_ZanLieJEMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "mc", -2, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "计量单位", "dw", 100, "");
                    AddColumn(this.dgDataShow, "暂定金额(元)", "zdje", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_ZB_CaiLiaoZGMX")
                {

                    AddColumn(this.dgDataShow, "材料编码", "Clbh", 100, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "材料、名称、规格型号", "mc", 200, "");
                    AddColumn(this.dgDataShow, "计量单位", "dw", 100, "");
                    AddColumn(this.dgDataShow, "单价(元)", "dj", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_ZB_ZhuanYeGCZGJ")
                {

                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", 100, "");
                    AddColumn(this.dgDataShow, "工程内容", "gcnr", -2, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_ZB_JiRiGMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", -2, "");
                    AddColumn(this.dgDataShow, "单位", "dw", 50, "");
                    AddColumn(this.dgDataShow, "暂定数量", "zdsl", 100, "");
                    AddColumn(this.dgDataShow, "暂定数量(确认)", "zdsl_ok", 100, "");
                    AddColumn(this.dgDataShow, "综合单价", "zhdj", 100, "");
                    AddColumn(this.dgDataShow, "综合单价(确认)", "zhdj_ok", 100, "");
                    AddColumn(this.dgDataShow, "合价", "zhhj", 100, "");
                    AddColumn(this.dgDataShow, "合价(确认)", "zhhj_ok", 100, "");
                }
                else if (TableName == "PingBiao_ZB_ZongChengBFWFMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", 100, "");
                    AddColumn(this.dgDataShow, "项目价值(元)", "xmjz", 100, "");
                    AddColumn(this.dgDataShow, "服务内容", "fwnr", -2, "");
                    AddColumn(this.dgDataShow, "费率(%)", "fl", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 100, "");
                }
                else if (TableName == "PingBiao_ZB_JiaGongCL")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "材料编码", "clbm", 100, "");
                    AddColumn(this.dgDataShow, "材料名称", "mc", 100, "");
                    AddColumn(this.dgDataShow, "规格、型号等特殊要求", "ggxh", -2, "");
                    AddColumn(this.dgDataShow, "单位", "dw", 50, "");
                    AddColumn(this.dgDataShow, "数量", "sl", 50, "");
                    AddColumn(this.dgDataShow, "单价(元)", "dj", 100, "");
                    AddColumn(this.dgDataShow, "合价(元)", "hj", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_TouBiao_DetailBaoJia")
                {
                    AddColumn(this.dgDataShow, "序号", "Row_ID", 50, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "投标总价", "TouBiaoTotal", 100, "");
                    AddColumn(this.dgDataShow, "清单总价", "QingDanTotal", 100, "");
                    AddColumn(this.dgDataShow, "措施总价", "MeasureTotal", 100, "");
                    AddColumn(this.dgDataShow, "其它总价", "OtherTotal", 100, "");
                    AddColumn(this.dgDataShow, "规费总价", "GuiFeiTotal", 100, "");
                    AddColumn(this.dgDataShow, "税金总价", "ShuiJinTotal", 100, "");
                    AddColumn(this.dgDataShow, "质量承诺", "zhiliangcn", -2, "");
                }
            }
            else if (tp == 2)
            {
                // Same unit-project filter as group 1; only the DetailBaoJia branch extends it.
                strWhere = " where  DanWeiGcNo='" + Convert.ToString(cbxDWGC.SelectedValue).Replace("'", "''") + "'";
                if (TableName == "PingBiao_TouBiao_DetailBaoJia")
                {
                    // Adds OrderNum<>1 and a descending sort. Because the text follows the table
                    // name as it stands, the order clause must come last, giving for example:
                    // select * from PingBiao_TouBiao_DetailBaoJia  where  DanWeiGcNo='X' and
                    // OrderNum<>1 order by OrderNum desc.
                    strWhere += " and OrderNum<>1 order by OrderNum desc";
                    AddColumn(this.dgDataShow, "序号", "Row_id", 50, "");
                    AddColumn(this.dgDataShow, "单位工程名称", "DanWeiGcName", -2, "");
                    AddColumn(this.dgDataShow, "金额(元)", "TouBiaoTotal", 100, "");
                    AddColumn(this.dgDataShow, "暂估价", "TemporaryRate", 100, "");
                    AddColumn(this.dgDataShow, "安全文明施费(元)", "SafeCivilizationCost", 150, "");
                    AddColumn(this.dgDataShow, "规费(元)", "GuiFeiTotal", 150, "");

                }
                else if (TableName == "PingBiao_TB_FywjMx")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "汇总内容", "mc", -2, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 150, "");
                    AddColumn(this.dgDataShow, "其中：暂估价(元)", "zgj", 150, "");
                }
                else if (TableName == "PingBiao_TB_QingDanItem")
                {

                    AddColumn(this.dgDataShow, "序号", "Row_id", 50, "");
                    AddColumn(this.dgDataShow, "清单编码", "QingDanNO", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "QingDanName", 100, "");
                    AddColumn(this.dgDataShow, "项目特征", "XiangMuTZ", -2, "");
                    AddColumn(this.dgDataShow, "计量单位", "Unit", 50, "");
                    AddColumn(this.dgDataShow, "工程数量", "Quantity", 100, "0.00");
                    AddColumn(this.dgDataShow, "综合单价", "ZongheUnitPrice", 100, "");
                    AddColumn(this.dgDataShow, "综合合价", "ZongHeTotalPrice", 100, "");
                    AddColumn(this.dgDataShow, "其中：暂估价", "zgj", 100, "");
                }
                else if (TableName == "PingBiao_TB_Csxm1Mx")
                {
                    AddColumn(this.dgDataShow, "序号", "Xh", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "Mc", -2, "");
                    AddColumn(this.dgDataShow, "计算基础", "jsjc", 150, "");
                    AddColumn(this.dgDataShow, "费率(%)", "fl", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 100, "");
                }
                else if (TableName == "PingBiao_TB_MeasureItem")
                {
                    AddColumn(this.dgDataShow, "序号", "Row_ID", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "MeasureItemName", -2, "");
                    // This column is headed as an amount because, after binding, the tail of this
                    // method overwrites ZongHeUnitPrice with quantity times unit price.
                    AddColumn(this.dgDataShow, "金额(元)", "ZongHeUnitPrice", 100, "");

                }
                else if (TableName == "PingBiao_TB_OtherItem")
                {
                    AddColumn(this.dgDataShow, "序号", "OrderNum", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "OtherItemName", -2, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "计量单位", "DW", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "TotalPrice", 100, "");
                    AddColumn(this.dgDataShow, "备注", "Remark", -2, "");
                }
                else if (TableName == "PingBiao_TB_ZanLieJEMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "项目名称", "mc", -1, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "计量单位", "dw", 100, "");
                    AddColumn(this.dgDataShow, "暂定金额(元)", "zdje", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_TB_CaiLiaoZGMX")
                {
                    AddColumn(this.dgDataShow, "材料编码", "Clbh", 100, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", -2, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "材料名称", "mc", 200, "");
                    AddColumn(this.dgDataShow, "规格型号等要求", "Ggxh", 100, "");
                    AddColumn(this.dgDataShow, "计量单位", "dw", 100, "");
                    AddColumn(this.dgDataShow, "数量", "sl", 100, "");
                    AddColumn(this.dgDataShow, "单价(元)", "dj", 100, "");
                    AddColumn(this.dgDataShow, "合价(元)", "hj", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_TB_ZhuanYeGCZGJMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", 100, "");
                    AddColumn(this.dgDataShow, "工程内容", "gcnr", -2, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_TB_JiRiGMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", -2, "");
                    AddColumn(this.dgDataShow, "单位", "dw", 50, "");
                    AddColumn(this.dgDataShow, "暂定数量", "zdsl", 100, "");
                    AddColumn(this.dgDataShow, "暂定数量(确认)", "zdsl_ok", 100, "");
                    AddColumn(this.dgDataShow, "综合单价", "zhdj", 100, "");
                    AddColumn(this.dgDataShow, "综合单价(确认)", "zhdj_ok", 100, "");
                    AddColumn(this.dgDataShow, "合价", "zhhj", 100, "");
                    AddColumn(this.dgDataShow, "合价(确认)", "zhhj_ok", 100, "");
                }
                else if (TableName == "PingBiao_TB_ZongChengBFWFMX")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "工程名称", "DanWeiGCName", 100, "");
                    AddColumn(this.dgDataShow, "工程编号", "DanWeiGCNo", 100, "");
                    AddColumn(this.dgDataShow, "名称", "mc", -2, "");
                    AddColumn(this.dgDataShow, "项目价值(元)", "xmjz", 100, "");
                    AddColumn(this.dgDataShow, "服务内容", "fwnr", -2, "");
                    AddColumn(this.dgDataShow, "费率(%)", "fl", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "je", 100, "");
                }
                else if (TableName == "PingBiao_ZB_JiaGongCL")
                {
                    AddColumn(this.dgDataShow, "序号", "xh", 50, "");
                    AddColumn(this.dgDataShow, "材料编码", "clbm", 100, "");
                    AddColumn(this.dgDataShow, "材料名称", "mc", 100, "");
                    AddColumn(this.dgDataShow, "规格、型号等特殊要求", "ggxh", -2, "");
                    AddColumn(this.dgDataShow, "单位", "dw", 50, "");
                    AddColumn(this.dgDataShow, "数量", "sl", 50, "");
                    AddColumn(this.dgDataShow, "单价(元)", "dj", 100, "");
                    AddColumn(this.dgDataShow, "合价(元)", "hj", 100, "");
                    AddColumn(this.dgDataShow, "备注", "bz", -2, "");
                }
                else if (TableName == "PingBiao_TB_FeiYongWJ")
                {
                    AddColumn(this.dgDataShow, "序号", "Row_ID", 50, "");
                    AddColumn(this.dgDataShow, "项目名称", "FeiYongName", 100, "");
                    AddColumn(this.dgDataShow, "计算基础", "JsJc", 100, "");
                    AddColumn(this.dgDataShow, "费率(%)", "FeiLv", 100, "");
                    AddColumn(this.dgDataShow, "金额(元)", "TotalPrice", -2, "");
                }
            }
            // Columns come only from the AddColumn calls above; with this flag left on, the grid
            // would add a column for every field that select * returns.
            this.dgDataShow.AutoGenerateColumns = false;
            // Shared query for every non-summary node. TableName and strWhere are joined into the
            // SQL text, so strWhere must be empty or start with where, and it may end with an
            // ORDER BY.
            DataView dataSource = db.ExecuteDataView("select * from " + TableName + " " + strWhere);
            // ReplaceErrorTypeCode runs on the view before binding. The merge below also calls it
            // on the second view, so both parts have had it applied.
            ReplaceErrorTypeCode(dataSource);            
            // For DQBinZhou, the zero-unit-price list (not the bidder bill of one unit project)
            // also includes measure items priced at zero. ImportRow copies only the columns whose
            // names match those of the bill-item table.
            if (this.TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TableName == "PingBiao_TB_QingDanItem" && tp != 2)
            {
                // Only measure items with a zero unit price are taken, the same filter as the bill
                // items.
                DataView dataSource2 = db.ExecuteDataView("select * from PingBiao_TB_MeasureItem where ZongHeUnitPrice=0");
                ReplaceErrorTypeCode(dataSource2);

                // ToTable copies each view into a new table, so the merge changes neither original
                // view.
                DataTable tb1 = dataSource.ToTable();
                DataTable tb2 = dataSource2.ToTable();

                foreach (DataRow r in tb2.Rows)
                {
                    tb1.ImportRow(r);
                }
                // The grid is then bound to a view over the merged copy, so the display and the
                // per-table steps below all work on it.
                dataSource = new DataView(tb1);
            }

            // Row heights are sized to the content of all cells, including columns scrolled out of
            // sight.
            this.dgDataShow.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // Binding happens before the fixes below. They write through the DataView into the
            // bound table, so the grid shows the changed values.
            dgDataShow.DataSource = dataSource;

            if (TableName == "PingBiao_Eval_OtherAccordCheck")
            {
                for (int j = 0; j < dataSource.Count; j++)
                {
                    // Removes every <br/> marker from ErrorType, so A<br/>B becomes AB. The
                    // Contains check only skips writes for rows that have no marker.
                    string ErrorType = dataSource[j]["ErrorType"].ToString();
                    if (ErrorType.Contains("<br/>"))
                    {
                        ErrorType = ErrorType.Replace("<br/>", "");
                        dataSource[j]["ErrorType"] = ErrorType;

                    }
                }
            }
            else if (TableName == "PingBiao_Eval_QuFeiCheck")
            {
                // Multiplies the FeiLv and GuiDingFl columns by 100 to match their (%) headers, so
                // 0.035 shows as 3.5. The columns are found by name. Each call queries the
                // database again, so showing the node twice does not scale the values twice.
                for (int c = 0; c < dataSource.Table.Columns.Count; c++)
                {
                    if (dataSource.Table.Columns[c].ColumnName == "FeiLv" || dataSource.Table.Columns[c].ColumnName == "GuiDingFl")
                    {
                        for (int i = 0; i < dataSource.Count; i++)
                        {
                            dataSource[i][c] = Convert.ToDouble(dataSource[i][c]) * 100;
                        }
                    }
                }

                // The row behind each grid row is read for TiaoZhengPrice. The column has no grid
                // column, but it must exist in the queried table.
                foreach (DataGridViewRow dr in this.dgDataShow.Rows)
                {
                    string strTiaoZhengPrice = ((DataRowView)dr.DataBoundItem)["TiaoZhengPrice"].ToString();
                    double tiaoZhengPrice = 0;
                    bool IsDigit = double.TryParse(strTiaoZhengPrice, out tiaoZhengPrice);
                    if (IsDigit)
                    {
                        // The two comparisons together mean non-zero: -12.5 or 0.01 turns the row
                        // red, selected or not. A value of 0, an empty or non-numeric text, or
                        // NaN, which fails both comparisons, leaves the default colour.
                        if (tiaoZhengPrice > 0 || tiaoZhengPrice < 0)
                        {
                            dr.DefaultCellStyle.ForeColor = Color.Red;
                            dr.DefaultCellStyle.SelectionForeColor = Color.Red;
                        }
                    }
                }
            }
            else if (TableName == "PingBiao_TB_MeasureItem")
            {
                // Replaces ZongHeUnitPrice with Quantity times ZongHeUnitPrice in the view, so the
                // amount column shows a total: a quantity of 2 at 150 shows 300. A field that does
                // not parse counts as 0, which gives 0. Only the in-memory view changes; nothing
                // here writes back to the database.
                foreach (DataRowView row in dataSource)
                {
                    double qty = 0;
                    double.TryParse(row["Quantity"].ToString(), out qty);

                    double unitprice = 0;
                    double.TryParse(row["ZongHeUnitPrice"].ToString(), out unitprice);

                    row["ZongHeUnitPrice"] = qty * unitprice;
                }
            }
        }


        /// <summary>
        /// Rebuilds the navigation tree for the current project. Three bold roots are added, or
        /// only the first when XMType is 3. AddNode then adds children, each with a display text, a
        /// table name and a group number of 0, 1 or 2; these are the same values that ShowTable's
        /// tp branches test. Template code BZFJSGDZZB gets the full type-1 tree whatever its
        /// XMType, while ShowTable's summary still chooses its counts by XMType.
        /// </summary>
        public override void ShowLoad()
        {
            leftTree.Nodes.Clear();
            // One bold font, built from the tree's own font, is shared by all roots.
            Font treeFont = new Font(leftTree.Font, FontStyle.Bold);
            this.leftTree.Nodes.Add("清标结果查看  ").NodeFont = treeFont;
            if (this.TBContext.ProjectFileInfo.CurrentProject.XMType != "3")
            {
                this.leftTree.Nodes.Add("招标清单查看  ").NodeFont = treeFont;
                this.leftTree.Nodes.Add("投标清单查看  ").NodeFont = treeFont;
            }
            if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "1" || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSGDZZB")
            {
                AddNode("清标结果汇总", "QBHZ", 0);
                AddNode("清单符合性检查", "PingBiao_Eval_QingDanAccordCheck", 0);
                // PingBiao_TB_QingDanItem appears in group 0, where only zero-price rows are
                // listed, and again in group 2, where all rows of the selected unit project are
                // listed.
                AddNode("清单单价为零一览表", "PingBiao_TB_QingDanItem", 0);
                AddNode("措施项目符合性检查", "PingBiao_Eval_MeasureAccordCheck", 0);
                AddNode("其他项目符合性检查", "PingBiao_Eval_OtherAccordCheck", 0);
                AddNode("取费检查", "PingBiao_Eval_QuFeiCheck", 0);
                AddNode("计算错误检查", "PingBiao_Eval_MathErrors", 0);

                // Group 1 nodes name PingBiao_ZB_ tables. Group 2 nodes name mostly PingBiao_TB_
                // tables, and ShowTable filters both groups by the selected unit project.
                AddNode("分部分项工程清单", "PingBiao_ZB_QingDanItem", 1);
                AddNode("措施项目清单(一)", "PingBiao_ZB_MeasureItem_Main", 1);
                AddNode("措施项目清单(二)", "PingBiao_ZB_MeasureItem", 1);
                AddNode("其他项目清单", "PingBiao_ZB_OtherItem", 1);
                AddNode("暂列金额明细表", "PingBiao_ZB_ZanLieJEMX", 1);
                
                AddNode("材料暂估单价表", "PingBiao_ZB_CaiLiaoZGMX", 1);
                AddNode("专业工程暂估价表", "PingBiao_ZB_ZhuanYeGCZGJ", 1);
                AddNode("计日工表", "PingBiao_ZB_JiRiGMX", 1);                
                AddNode("总承包服务费计价表", "PingBiao_ZB_ZongChengBFWFMX", 1);                
                AddNode("发包人供应材料一览表", "PingBiao_ZB_JiaGongCL", 1);
                AddNode("规费、税金项目清单与计价表", "PingBiao_TouBiao_DetailBaoJia", 1);

                // PingBiao_TouBiao_DetailBaoJia is also a group-1 node. In group 2, ShowTable
                // shows it with other columns, drops OrderNum 1 and sorts by OrderNum descending.
                AddNode("工程项目总价表", "PingBiao_TouBiao_DetailBaoJia", 2);
                AddNode("单位工程费汇总表", "PingBiao_TB_FywjMx", 2);
                AddNode("分部分项清单计价表", "PingBiao_TB_QingDanItem", 2);
                AddNode("措施项目清单(一)", "PingBiao_TB_Csxm1Mx", 2);
                AddNode("措施项目清单(二)", "PingBiao_TB_MeasureItem", 2);
                AddNode("其他项目清单计价表", "PingBiao_TB_OtherItem", 2);
                AddNode("暂列金额明细表", "PingBiao_TB_ZanLieJEMX", 2);
                AddNode("材料暂估单价表", "PingBiao_TB_CaiLiaoZGMX", 2);           
                AddNode("专业工程暂估价表", "PingBiao_TB_ZhuanYeGCZGJMX", 2);  
                AddNode("计日工表", "PingBiao_TB_JiRiGMX", 2);                
                AddNode("总承包服务费计价表", "PingBiao_TB_ZongChengBFWFMX", 2);
                AddNode("规费、税金项目清单与计价表", "PingBiao_TB_FeiYongWJ", 2);
            }
            else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                AddNode("清标结果汇总", "QBHZ", 0);
                AddNode("清单符合性检查", "PingBiao_Eval_QingDanAccordCheck", 0);
                AddNode("计算错误检查", "PingBiao_Eval_MathErrors", 0);
                AddNode("工程量清单表", "PingBiao_ZB_QingDanItem", 1);
                AddNode("计日工明细", "PingBiao_ZB_JiRiGMX", 1);
                AddNode("甲评材料供应一览表", "PingBiao_ZB_JiaGongCL", 1);

                AddNode("工程项目总价表", "PingBiao_TouBiao_DetailBaoJia", 2);
                AddNode("工程量清单表", "PingBiao_TB_QingDanItem", 2);
                AddNode("计日工明细", "PingBiao_TB_JiRiGMX", 2);                
            }
            else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "3")
            {
                // Type 3 has only check-result nodes, under the single root added above.
                AddNode("清标结果汇总", "QBHZ", 0);
                AddNode("清单符合性检查", "PingBiao_Eval_QingDanAccordCheck", 0);
            }
            else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "4")
            {
                AddNode("清标结果汇总", "QBHZ", 0);
                AddNode("清单符合性检查", "PingBiao_Eval_QingDanAccordCheck", 0);
                AddNode("计算错误检查", "PingBiao_Eval_MathErrors", 0);
                AddNode("工程量清单表", "PingBiao_ZB_QingDanItem", 1);
                AddNode("工程量清单报价表", "PingBiao_TB_QingDanItem", 2);              
            }
            else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
            {
                AddNode("清标结果汇总", "QBHZ", 0);
                AddNode("清单符合性检查", "PingBiao_Eval_QingDanAccordCheck", 0);
                AddNode("计算错误检查", "PingBiao_Eval_MathErrors", 0);
                AddNode("工程量清单表", "PingBiao_ZB_QingDanItem", 1);
                AddNode("工程量清单报价表", "PingBiao_TB_QingDanItem", 2);               
            }

            // After the tree expands, the first child of the first root is selected; in each
            // branch above that child is the QBHZ summary.
            this.leftTree.ExpandAll();
            this.leftTree.SelectedNode = this.leftTree.Nodes[0];
            this.leftTree.AutoScrollOffset = new Point(0, 0);
            this.leftTree.SelectedNode = this.leftTree.Nodes[0].Nodes[0];
        }


        /// <summary>
        /// Runs a full check into a fresh copy of the check database. Area DQBinZhou with XMType 2
        /// is handed to the base method, with DQInfo forced to DQBinZhou. Otherwise the order is
        /// fixed: copy the template database, register the SQLite round function and locate the
        /// importer assembly. Then open one connection, import the bid file and then the tender
        /// file, and run the checks from a second assembly on that same connection. Every external
        /// call passes the keys Test and TestDW.
        /// </summary>
        public override void CallQDCheck(string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            if (this.TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && this.TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                base.CallQDCheck(ZBQDXML, TBQDXML, BDQDXML, "DQBinZhou");
                return;
            }

            if (this.TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                // Other DQBinZhou projects pass DQBinZhouFL as DQInfo to both importers instead of
                // the caller's value.
                DQInfo = "DQBinZhouFL";
            }


            string tempDB = "";
            try
            {
                // IsSpliteQB selects a SQLite copy (.db3) over an Access copy (.mdb); the
                // extension chosen here later decides the database provider. Any exception from
                // the copy is swallowed, so the run continues with the path already chosen.
                if (BasicDB.Instance.IsSpliteQB)
                {
                    tempDB = this.TBContext.TemplateTmpPath + "123.db3";
                    ImportCommon.CopyDB2(tempDB);
                }
                else
                {
                    tempDB = this.TBContext.TemplateTmpPath + "123.mdb";
                    ImportCommon.CopyDB(tempDB);
                }

            }
            catch
            {

            }


            // Registers the Round class below with System.Data.SQLite. SQL run on SQLite
            // connections opened after this line, including the one opened below, then uses it for
            // round with two arguments. The registration does nothing for the Access path.
            SQLiteFunction.RegisterFunction(typeof(Round));
            

            // Looks for the importer assembly in the subfolder inside the area folder, then in the
            // area folder, then in the application folder, and keeps the first path that exists.
            string dllFile = Application.StartupPath + "\\" + this.TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
            if (!File.Exists(dllFile))
            {
                dllFile = Application.StartupPath + "\\" + this.TBContext.Area + "\\QDPDFWriterDlg.dll";
            }
            if (!File.Exists(dllFile))
            {
                dllFile = Application.StartupPath + "\\QDPDFWriterDlg.dll";
            }
            // Collapses a doubled backslash, which appears when Area is empty and two separators
            // meet.
            dllFile = dllFile.Replace("\\\\", "\\");
            if (!File.Exists(dllFile))
            {
                // This return happens before the progress bar starts and before any connection
                // exists, so there is nothing to clean up.
                MsgBox.ShowError("转换PDF处理程序不存在!");
                return;
            }

            this.TBContext.FireInitProcessBar(CheckName, 0, 100, ProcessEventArgs.SowType.SpecialText, false);
            string connStr;
            Database db;
            // The provider follows the file extension: .mdb opens through the OLE DB provider
            // named in the connection string, and anything else, including the .db3 copy, opens
            // through System.Data.SQLite.
            if (tempDB.ToLower().EndsWith(".mdb"))
            {
                connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + tempDB + ";Persist Security Info=True";
                db = DatabaseFactory.CreateDatabase(connStr, "System.Data.OleDb");
            }
            else
            {
                connStr = "Data Source=" + tempDB + ";Version=3;";
                db = DatabaseFactory.CreateDatabase(connStr, "System.Data.SQLite");
            }



            // One connection is created and shared by every reflected call, so the imports and the
            // checks all see each other's writes; the finally block closes it.
            DbConnection conn = db.CreateConnection();
            try
            {
                conn.Open();
                // LoadFile loads the importer from the exact path found above.
                // QingDanImport.TBImport is created first, and its importProcess event is wired to
                // this form's non-public ImportProgressBar method. That method's signature must
                // fit the event's delegate type, or CreateDelegate throws into the catch below.
                Assembly dllAssembly = Assembly.LoadFile(dllFile);
                Type objType = dllAssembly.GetType("QingDanImport.TBImport");
                object obj = Activator.CreateInstance(objType);
                EventInfo eventInfo = objType.GetEvent("importProcess");
                MethodInfo methodHandler = this.GetType().GetMethod("ImportProgressBar", BindingFlags.NonPublic | BindingFlags.Instance);
                Delegate d = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, methodHandler);
                eventInfo.AddEventHandler(obj, d);
                this.TBContext.FireDoProcess("开始导入投标文件", 0);

                // DQInfo is set on the importer before any method call and carries the area
                // variant chosen at the top.
                PropertyInfo pTestHService = objType.GetProperty("DQInfo");
                pTestHService.SetValue(obj, DQInfo, null);

                // DelInfo is looked up by its exact parameter list and runs with the same Test and
                // TestDW keys right before ImportEco, on the same connection. GetMethod returns
                // null when no overload matches, and the Invoke on null then throws into the
                // catch.
                MethodInfo m1 = objType.GetMethod("DelInfo", new Type[] { typeof(string), typeof(string), typeof(Database), typeof(DbConnection) });
                m1.Invoke(obj, new object[] { "Test", "TestDW", db, conn });
                MethodInfo m = objType.GetMethod("ImportEco", new Type[] { typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                // Template code BZFJSGDZZB passes project type "1" in place of XMType, the same
                // substitution the tender import and CheckItem make.
                if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSGDZZB")
                {
                    // The bid XML is read whole into a byte array and passed with the project's
                    // BiaoDuanType.
                    m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", File.ReadAllBytes(TBQDXML), db, conn, "1", this.TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType });
                }
                else
                {
                    m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", File.ReadAllBytes(TBQDXML), db, conn, this.TBContext.ProjectFileInfo.CurrentProject.XMType, this.TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType });
                }

                this.TBContext.FireDoProcess("开始导入招标文件", 0);

                // The tender side repeats the pattern with QingDanImport.ZBImport from the same
                // assembly: a fresh instance, event wiring and DQInfo, then DelInfo and ImportEco,
                // whose overloads take one key instead of three.
                objType = dllAssembly.GetType("QingDanImport.ZBImport");
                obj = Activator.CreateInstance(objType);
                eventInfo = objType.GetEvent("importProcess");
                methodHandler = this.GetType().GetMethod("ImportProgressBar", BindingFlags.NonPublic | BindingFlags.Instance);
                d = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, methodHandler);
                eventInfo.AddEventHandler(obj, d);


                pTestHService = objType.GetProperty("DQInfo");
                pTestHService.SetValue(obj, DQInfo, null);

                m1 = objType.GetMethod("DelInfo", new Type[] { typeof(string), typeof(Database), typeof(DbConnection) });
                m1.Invoke(obj, new object[] { "Test", db, conn });
                m = objType.GetMethod("ImportEco", new Type[] { typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });               

                if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSGDZZB")
                {
                    m.Invoke(obj, new object[] { "Test", File.ReadAllBytes(ZBQDXML), db, conn, "1", this.TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType });
                }
                else
                {
                    m.Invoke(obj, new object[] { "Test", File.ReadAllBytes(ZBQDXML), db, conn, this.TBContext.ProjectFileInfo.CurrentProject.XMType, this.TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType });
                }

                this.TBContext.FireDoProcess("开始" + this.CheckName, 0);
                // The check assembly has only two candidate locations and no application-folder
                // fallback. When it is missing, the method returns after both imports have already
                // run. The finally block still closes the connection and ends the progress display.
                dllFile = Application.StartupPath + "\\" + this.TBContext.Area + "\\清单\\Alvorio.PingBiao.QingBiao.dll";
                if (!File.Exists(dllFile))
                {
                    dllFile = Application.StartupPath + "\\" + this.TBContext.Area + "\\Alvorio.PingBiao.QingBiao.dll";
                }
                dllFile = dllFile.Replace("\\\\", "\\");
                if (!File.Exists(dllFile))
                {
                    MsgBox.ShowError(this.CheckName + "处理程序不存在!");
                    return;
                }

                // QingBiaoHelper from the check assembly reports through processEvent, which is
                // wired to the non-public QingBiaoProgressBar method in the same way as the
                // importers.
                dllAssembly = Assembly.LoadFile(dllFile);
                objType = dllAssembly.GetType("Alvorio.PingBiao.QingBiao.QingBiaoHelper");

                obj = Activator.CreateInstance(objType);
                eventInfo = objType.GetEvent("processEvent");
                methodHandler = this.GetType().GetMethod("QingBiaoProgressBar", BindingFlags.NonPublic | BindingFlags.Instance);
                d = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, methodHandler);
                eventInfo.AddEventHandler(obj, d);


                // QingBiaoReset runs before CheckItem on the same connection, with an empty fourth
                // argument and the project's XMType, even for template BZFJSGDZZB.
                m = objType.GetMethod("QingBiaoReset", new Type[] { typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                m.Invoke(obj, new object[] { "Test", db, conn, "", this.TBContext.ProjectFileInfo.CurrentProject.XMType });




                // The area passed to CheckItem depends on the tender file's extension. No dot, or
                // a dot only at index 0, counts as no extension. Only the three characters after
                // the last dot are compared: a.qdz gives LastIndexOf 1 and Substring(2, 3) "qdz",
                // so it passes DQBinZhouFL, as does any longer extension starting with qdz. Every
                // other name passes the project's AreaName.
                if (ZBQDXML.LastIndexOf('.') > 0)
                {
                    if (ZBQDXML.Substring(ZBQDXML.LastIndexOf('.') + 1, 3) == "qdz")
                    {
                        m = objType.GetMethod("CheckItem", new Type[] { typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                        // With template BZFJSGDZZB the type argument is "1"; otherwise it is
                        // XMType, as in the imports.
                        if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSGDZZB")
                        {
                            m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", db, conn, "DQBinZhouFL", "1" });
                        }
                        else
                        {
                            m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", db, conn, "DQBinZhouFL", this.TBContext.ProjectFileInfo.CurrentProject.XMType });
                        }
                    }
                    else
                    {
                        m = objType.GetMethod("CheckItem", new Type[] { typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                        m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", db, conn, this.TBContext.ProjectFileInfo.CurrentProject.AreaName, this.TBContext.ProjectFileInfo.CurrentProject.XMType });
                    }
                }
                else
                {
                    m = objType.GetMethod("CheckItem", new Type[] { typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                    m.Invoke(obj, new object[] { "Test", "TestDW", "TestDW", db, conn, this.TBContext.ProjectFileInfo.CurrentProject.AreaName, this.TBContext.ProjectFileInfo.CurrentProject.XMType });
                }



                // Progress reaches 100 only when every step above has returned without throwing.
                this.TBContext.FireDoProcess("完成", 100);
            }
            catch (Exception ex)
            {
                // Any failure while loading, reflecting or running the reflected calls is logged
                // and shown with its message. An exception thrown inside a method called through
                // Invoke arrives wrapped in a TargetInvocationException, so ex.Message is then the
                // wrapper's general text.
                Golobal.Log.Error("清标出错", ex);
                MsgBox.ShowError(this.CheckName + "出错：" + ex.Message);
            }
            finally
            {
                // Runs on every exit once the connection object exists, including the early return
                // when the check assembly is missing, and ends the progress display started above.
                conn.Close();
                this.TBContext.FireProcessEnd();
            }
        }

        /// <summary>
        /// For XMType "2", any non-zero compliance or calculation count counts as an error. For
        /// "3", only the compliance count is used. Both read the strings last set by the summary
        /// view; a count it never set is read from the check database by the base. All other types
        /// defer to the base class.
        /// </summary>
        public override bool HasError()
        {
            if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                // The comparison is on text, so the field must be exactly "0" for the check to
                // count as having no errors.
                if (txtQDFHX != "0")
                {
                    return true;
                }
                if (txtJS != "0")
                {
                    return true;
                }
            }
            else if (this.TBContext.ProjectFileInfo.CurrentProject.XMType == "3")
            {
                if (txtQDFHX != "0")
                {
                    return true;
                }
            }
            else
            {
                return base.HasError();
            }
            // Reached only for types 2 and 3, when every count they read is "0".
            return false;

        }

        /// <summary>
        /// Scalar SQL function named round that takes two arguments; CallQDCheck registers it
        /// before the check connection opens. It rounds the first argument to the number of
        /// decimals given by the second, using a decimal format string.
        /// </summary>
        [SQLiteFunction(
        Name = "round", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Round : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                decimal Number = Convert.ToDecimal(args[0]);

                int ToDigits = Convert.ToInt32(args[1]);

                // A negative digit count returns the number unrounded, so round(2.567, -1) yields
                // 2.567.
                if (ToDigits < 0)
                {
                    return Number;   //don't handle errors here
                }

                // Builds a custom format with one zero per decimal place: 2 digits gives 0.00, and
                // 0 digits gives 0.
                System.Text.StringBuilder format = new System.Text.StringBuilder();
                bool mIsBigThenZero = false;

                if (ToDigits > 0)
                {
                    format.Append("0.");
                    for (int i = 1; i <= ToDigits; i++)
                    {
                        format.Append("0");
                    }
                }
                else
                {
                    format.Append("0");
                }

                // mIsBigThenZero is set when the input is negative. The sign is removed before
                // formatting and restored afterwards, so a negative value is rounded by the same
                // rule as its magnitude: -2.345 at 2 digits is formatted from 2.345.
                if (Number < 0)
                {
                    mIsBigThenZero = true;
                    Number = -Number;
                }
                // Formatting and then parsing does the rounding: 3.14159 with format 0.00 formats
                // as 3.14 and parses back to 3.14. Both steps use the current culture, so the
                // decimal separator survives the round trip.
                Number = decimal.Parse(Number.ToString(format.ToString()));

                if (mIsBigThenZero)
                {
                    Number = -Number;
                }

                return Number;
            }
        }
    }
}
