/*
 * Maps each member-library material code to its table, grid title and display columns through the
 * Layouts table, and sets up a DataGridView for choosing records of that material. InitGrid starts
 * from a code and InitGrid2 from a table name, and both fill the grid through Build.
 * GetZhiliaoUpInfo checks the chosen records against the material's detail items that the tender
 * file requires and lists what is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 会员库资料挑选：各资料代码的表格列与表名
    /// </summary>
    public class HyZhiLiaoManage
    {
        /// <summary>
        /// 资料代码、表名、标题、列（字段:表头，第一列是记录的名称）
        /// </summary>
        private static readonly string[][] Layouts =
        {
            new[] { "A0", "QyXinYongList", "投标人基本信息", "DWName:单位名称", "FaDingDBR:法定代表人", "JiShuFuZeRen:技术负责人", "ZiZhilevel:资质等级" },
            new[] { "A1", "QyPMList", "项目经理资料表", "Pmname:姓名", "PmJZSlevel:注册等级", "PmZhiWu:职务", "PmZhiChen:职称", "danweiname:所在单位" },
            new[] { "A2", "QyAQSCList", "安全生产考核合格证", "RYName:姓名", "RYZhiWu:职务", "HeGeZhengType:证书类别", "danweiname:所在单位" },
            new[] { "A3", "QyXMManageList", "项目管理机构组成表", "Name:姓名", "ZhiWu:职务", "ZhiChen:职称", "danweiname:所在单位" },
            new[] { "A4", "QyZCZJSList", "注册造价师证书信息", "Name:姓名", "ZhiYeZiGe:执业资格", "FaZhengJiGuan:发证机关", "danweiname:所在单位" },
            new[] { "A5", "QyYeJiList", "业绩资料", "XMname:项目名称", "JianSheDW:建设单位", "PName:项目经理", "ZhongBiaoJia:中标价", "danweiname:所在单位" },
            new[] { "A6", "QyCaiWuList", "近年财务状况表", "Year:年度", "ReMark:说明", "danweiname:所在单位" },
            new[] { "A7", "QyXinYuList", "企业信誉", "MC:名称", "AwardProject:获奖项目", "danweiname:所在单位" },
            new[] { "A8", "QySuSongList", "诉讼及仲裁情况", "ReMark:诉讼及仲裁说明", "danweiname:所在单位" },
            new[] { "A9", "QyZaiJianXMList", "在建项目和新承接项目信息", "XMMC:项目名称", "pname:项目经理", "hetongjia:合同价", "danweiname:所在单位" },
            new[] { "A10", "QyQiTaList", "各类证书", "ZhengName:证书名称", "BeiZhu:证书编号", "yxq:有效期", "danweiname:所在单位" },
            new[] { "A11", "QyZJLGCSList", "总监理工程师资格", "Name:姓名", "Age:年龄", "ZhiWu:职务", "ZhiChen:职称", "danweiname:所在单位" },
            new[] { "A12", "QyQtTBCLZMList", "投标需要说明的其它材料", "MC:材料名称", "ReMark:说明", "danweiname:所在单位" },
        };

        private TorveRex.Bizlogic.global.TBContext context;

        /// <summary>
        /// 未指定时使用当前上下文
        /// </summary>
        public TorveRex.Bizlogic.global.TBContext TBContext
        {
            // An explicitly set context takes precedence; when it is null, TBContext.Current is
            // used.
            get { return context ?? TorveRex.Bizlogic.global.TBContext.Current; }
            set { context = value; }
        }

        public virtual void InitGrid(string CLBM, out string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
        {
            // Codes match exactly, case included; an unknown code gives an empty table name and a
            // grid with only the check box column.
            string[] layout = Array.Find(Layouts, l => l[0] == CLBM);
            TableName = layout == null ? "" : layout[1];
            Build(layout, dgBasicInfo, out Title, out DetailTitle);
        }

        public virtual void InitGrid2(out string CLBM, string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
        {
            // Table names here match ignoring case, unlike GetNameColumn, which compares exactly.
            string[] layout = Array.Find(Layouts, l => l[1].Equals(TableName, StringComparison.OrdinalIgnoreCase));
            CLBM = layout == null ? "" : layout[0];
            Build(layout, dgBasicInfo, out Title, out DetailTitle);
        }

        /// <summary>
        /// 资料代码对应的表，未知时为空串
        /// </summary>
        public static string GetTableName(string CLBM)
        {
            string[] layout = Array.Find(Layouts, l => l[0] == CLBM);
            return layout == null ? "" : layout[1];
        }

        /// <summary>
        /// 表中作为记录名称的列
        /// </summary>
        public static string GetNameColumn(string TableName)
        {
            string[] layout = Array.Find(Layouts, l => l[1] == TableName);
            // This is the field before the colon of the first column entry, e.g. Year for
            // QyCaiWuList.
            return layout == null ? "" : layout[3].Split(':')[0];
        }

        /// <summary>
        /// 挑选列（可编辑）在前，其余为只读的文字列，第一列占满余下的宽度
        /// </summary>
        private static void Build(string[] layout, DataGridView grid, out string Title, out string DetailTitle)
        {
            // Columns are appended to whatever the grid already holds; the check box binds to
            // IsChoose and stays editable.
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsChoose", HeaderText = "选择", Width = 50 });
            Title = layout == null ? "" : layout[2];
            // E.g. A6 gives 您已提交到企业诚信库的【近年财务状况表明细】如下.
            DetailTitle = layout == null ? "" : "您已提交到企业诚信库的【" + Title + "明细】如下";
            // Entries from index 3 on become read-only text columns; for A6 these are Year, which
            // fills the spare width, then ReMark and danweiname.
            for (int i = 3; layout != null && i < layout.Length; i++)
            {
                string[] col = layout[i].Split(':');
                grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    DataPropertyName = col[0],
                    HeaderText = col[1],
                    ReadOnly = true,
                    Width = 100,
                    AutoSizeMode = i == 3 ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet
                });
            }
        }

        /// <summary>
        /// 已挑选但其明细尚未提交到会员库的资料，没有时返回空串：招标文件对该资料要求的每一项明细
        /// （NetZiLiao 的下一级，项目经理另含注册级别 A202），挑选的记录在会员库中都须有附件
        /// </summary>
        public string GetZhiliaoUpInfo(TorveRex.Bizlogic.global.TBContext TBContext, string CLBM, string where)
        {
            string table = GetTableName(CLBM);
            if (table == "")
            {
                return "";
            }
            List<DataRowView> needs = new List<DataRowView>();
            foreach (DataRowView need in TBContext.ProjectFileInfo.ExecuteDataView("select CLBM,CLMC from NetZiLiao where Depth=2"))
            {
                string code = need["CLBM"].ToString();
                // && binds before ||, so for A1 both the four-character codes under A1, such as
                // A101, and A202 are required.
                if (code.StartsWith(CLBM) && code.Length == CLBM.Length + 2 || CLBM == "A1" && code == "A202")
                {
                    needs.Add(need);
                }
            }
            where = (where ?? "").Trim();
            // The where text is trimmed and used as is when empty or starting with and; otherwise
            // it is prefixed with and, so Year>2020 gives where 1=1 and Year>2020.
            DataTable rows = TBContext.ProjectFileInfo.ExecuteDataView("select * from " + table + " where 1=1 " + (where == "" || where.StartsWith("and") ? where : "and " + where)).Table;
            List<string> msg = new List<string>();
            // Records are chosen rows with IsNode=0. Their attachment rows in the same table have
            // IsNode 2, the record's Guid, and the detail code in Type.
            foreach (DataRow record in rows.Select("IsNode=0 and IsChoose=true"))
            {
                List<string> missing = new List<string>();
                foreach (DataRowView need in needs)
                {
                    if (!rows.Rows.Cast<DataRow>().Any(r => r["IsNode"].ToString() == "2" && r["Guid"].Equals(record["Guid"]) && r["Type"].Equals(need["CLBM"])))
                    {
                        missing.Add(need["CLMC"].ToString());
                    }
                }
                if (missing.Count > 0)
                {
                    // Each entry is the record's name column, then 的 and the missing detail names
                    // joined with commas; entries are joined with ; and a line break.
                    msg.Add(record[GetNameColumn(table)] + "的" + string.Join(",", missing));
                }
            }
            return string.Join(";\r\n", msg);
        }
    }
}
