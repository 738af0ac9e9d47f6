/*
 * Base dialog for picking records from the member library. It lays out the grid, a description
 * box, a login link, a multi-manager checkbox and OK/Cancel. Loading, cell clicks and saving are
 * left to abstract handlers. The caller sets CLBM or TableName, tbwhere and TBContext before
 * ShowDialog. OK ends any grid edit before the subclass handler runs. PMYeJiSelector reuses the
 * grid factory to list and save personal performance records of already-chosen persons.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.HyZhiLiao
{
    /// <summary>
    /// 会员库资料挑选：资料代码（CLBM）或表名（TableName）的记录，勾选后确定；
    /// 表格的列、保存和链接由省份子类提供
    /// </summary>
    public abstract class ZhiLiaoSelector2 : Form
    {
        /// <summary>
        /// Public fields are set by the caller before the dialog is shown.
        /// </summary>
        public string CLBM;
        public string TableName;
        public string tbwhere;
        public string TagName;
        protected DataTable dt;
        protected GroupBox groupBox1;
        protected GroupBox groupBox2;
        protected DataGridView dgBasicInfo;
        protected Label lblTitle;
        protected Label lblUnSM;
        protected LinkLabel linkLogin;
        protected CheckBox ckbMultXMJL;
        protected DataGridViewColumn colCK;

        public ZhiLiaoSelector2()
        {
            Text = "会员资料挑选";
            ClientSize = new Size(760, 560);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            // 滨州不显示说明，表格加高到 500（说明框的位置）
            groupBox1 = new GroupBox();
            groupBox1.SetBounds(8, 8, 744, 330);
            dgBasicInfo = SelectGrid();
            dgBasicInfo.SetBounds(8, 20, 728, 300);
            groupBox1.Controls.Add(dgBasicInfo);
            groupBox2 = new GroupBox { Text = "资料说明" };
            groupBox2.SetBounds(8, 345, 744, 160);
            lblTitle = new Label();
            lblTitle.SetBounds(10, 22, 720, 20);
            lblUnSM = new Label();
            lblUnSM.SetBounds(10, 45, 720, 105);
            groupBox2.Controls.AddRange(new Control[] { lblTitle, lblUnSM });
            linkLogin = new LinkLabel { Text = "登录会员库上传资料", AutoSize = true };
            linkLogin.Location = new Point(10, 525);
            // TBContext must be set before the link is clicked.
            linkLogin.LinkClicked += delegate { ComFunction.CallWebBrowserRun(TBContext.BasicDB.ShowZhiLiaoIP); };
            ckbMultXMJL = new CheckBox { Text = "挑选多个项目经理", AutoSize = true };
            ckbMultXMJL.Location = new Point(150, 524);
            // Placeholder until a checkbox column is added to the grid, then replaced by that
            // column.
            colCK = new DataGridViewCheckBoxColumn();
            // 挑选列由资料管理类在清空表格后重新加入
            dgBasicInfo.ColumnAdded += delegate (object sender, DataGridViewColumnEventArgs e)
            {
                // The most recently added checkbox column becomes colCK.
                if (e.Column is DataGridViewCheckBoxColumn)
                {
                    colCK = e.Column;
                }
            };
            dgBasicInfo.CellContentClick += dgBasicInfo_CellContentClick;
            Button bnOK = new Button { Text = "确定" };
            bnOK.SetBounds(580, 520, 80, 28);
            bnOK.Click += delegate (object sender, EventArgs e)
            {
                // Ending the edit commits a pending checkbox change to the bound data before the
                // subclass saves it.
                dgBasicInfo.EndEdit();
                bnOK_Click(sender, e);
            };
            // A button with DialogResult closes a modal dialog without a handler.
            Button bnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            bnCancel.SetBounds(672, 520, 80, 28);
            Controls.AddRange(new Control[] { groupBox1, groupBox2, linkLogin, ckbMultXMJL, bnOK, bnCancel });
            CancelButton = bnCancel;
            Load += ZhiShengSelector2_Load;
        }

        public TBContext TBContext { get; set; }

        protected abstract void bnOK_Click(object sender, EventArgs e);

        protected abstract void ZhiShengSelector2_Load(object sender, EventArgs e);

        protected abstract void dgBasicInfo_CellContentClick(object sender, DataGridViewCellEventArgs e);

        /// <summary>
        /// 会员库中该记录的查看地址（BasicDB.ShowZhiLiaoIP）
        /// </summary>
        public static string GetMeterialLink(TBContext TBContext, string DanWeiGuid, string ClientGuid, string DanWeiType, string CLBM, string FileCode, string TableName)
        {
            // The unit key is cut at ★, e.g. "abc★2" sends "abc". A null DanWeiType becomes empty.
            // DanWeiGuid, ClientGuid and FileCode must not be null, since Split and
            // EscapeDataString do not accept null, and CLBM and TableName are added unescaped.
            return TBContext.BasicDB.ShowZhiLiaoIP + "?DanWeiGuid=" + Uri.EscapeDataString(DanWeiGuid.Split('★')[0]) + "&ClientGuid=" + Uri.EscapeDataString(ClientGuid)
                + "&DanWeiType=" + Uri.EscapeDataString(DanWeiType ?? "") + "&CLBM=" + CLBM + "&FileCode=" + Uri.EscapeDataString(FileCode) + "&TableName=" + TableName;
        }

        /// <summary>
        /// 挑选用的表格：只有挑选列可改
        /// </summary>
        internal static DataGridView SelectGrid()
        {
            // Columns are added by the caller; the grid itself only disables row adding, deleting
            // and row headers.
            return new DataGridView
            {
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window
            };
        }
    }

    /// <summary>
    /// 业绩挑选：已挑选人员（项目经理、总监、项目管理机构人员等）的个人业绩（QyYeJiList，MyType 1）
    /// </summary>
    public class PMYeJiSelector : Form
    {
        public string tbWhere;
        public string CLBM;
        private readonly DataGridView grid = ZhiLiaoSelector2.SelectGrid();
        private DataTable dt;

        public PMYeJiSelector()
        {
            Text = "业绩挑选";
            ClientSize = new Size(700, 420);
            StartPosition = FormStartPosition.CenterParent;
            grid.SetBounds(8, 8, 684, 364);
            // The bound IsChoose checkbox is the only column left editable.
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsChoose", HeaderText = "选择", Width = 50 });
            foreach (string col in new[] { "PName:人员", "XMname:项目名称", "JianSheDW:建设单位", "ZhongBiaoJia:中标价", "ZhongBiaoDate:中标日期" })
            {
                // Each entry is "field:header"; the project-name column is 220 wide and the others
                // are 100.
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = col.Split(':')[0], HeaderText = col.Split(':')[1], ReadOnly = true, Width = col.StartsWith("XMname") ? 220 : 100 });
            }
            Button ok = new Button { Text = "确定" };
            ok.SetBounds(520, 382, 80, 28);
            ok.Click += delegate
            {
                grid.EndEdit();
                // The whole table, with its changed IsChoose values, is written back to
                // QyYeJiList.
                TBContext.ProjectFileInfo.SaveZhiShengSelectInfo(dt, "QyYeJiList");
                DialogResult = DialogResult.OK;
            };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(612, 382, 80, 28);
            Controls.AddRange(new Control[] { grid, ok, cancel });
            CancelButton = cancel;
            Load += delegate
            {
                string where = (tbWhere ?? "").Trim();
                // Codes A15 and A16 read their chosen persons from A1's table. A filter without a
                // leading "and" gets one, e.g. "MyType=0" becomes "and MyType=0".
                string persons = "select Guid from " + HyZhiLiaoManage.GetTableName(CLBM == "A15" || CLBM == "A16" ? "A1" : CLBM)
                    + " where IsNode=0 and IsChoose=true " + (where == "" || where.StartsWith("and") ? where : "and " + where);
                // Only personal records (MyType 1) whose PGuid belongs to a chosen person are
                // listed.
                dt = TBContext.ProjectFileInfo.ExecuteDataView("select * from QyYeJiList where IsNode=0 and MyType=1 and PGuid in (" + persons + ")").Table;
                grid.DataSource = dt;
            };
        }

        public TBContext TBContext { get; set; }
    }
}
