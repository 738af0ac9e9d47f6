/*
 * Compares the bid-file pages of the project with those in a Q&A file. It lists each page the Q&A
 * file adds, changes or removes, all ticked for update by default. TBContext and dyFileInfo must
 * be set before the form is shown, because the Load handler uses both. After OK, the caller reads
 * the ticked rows from tbfilelst.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI
{
    /// <summary>
    /// 答疑文件与工程的差异：列出答疑文件新增、修改、删除的投标文件，由用户选择是否更新
    /// </summary>
    public class DYFileCompare : Form
    {
        /// <summary>
        /// Automatic columns are off, so DisplayType stays in the table without being shown.
        /// </summary>
        private readonly DataGridView dgvFiles = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoGenerateColumns = false, BackgroundColor = Color.White
        };

        public DYFileCompare()
        {
            Text = "答疑文件变更";
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            dgvFiles.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "NeedChange", HeaderText = "更新", Width = 50 });
            dgvFiles.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "ChangeDesc", HeaderText = "变更", Width = 60, ReadOnly = true });
            dgvFiles.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "RealName", HeaderText = "投标文件", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            dgvFiles.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FileCatalog", HeaderText = "目录", Width = 60, ReadOnly = true });
            Label lblInfo = new Label { Dock = DockStyle.Top, Height = 24, Text = "答疑文件中以下投标文件有变更，勾选的文件导入后将被替换（已编辑的内容会丢失）：" };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button btnOK = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(370, 8) };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(460, 8) };
            // EndEdit commits a checkbox the user has just clicked into tbfilelst before the
            // dialog closes; otherwise the last toggle might not reach the table.
            btnOK.Click += delegate { dgvFiles.EndEdit(); };
            bottom.Controls.AddRange(new Control[] { btnOK, btnCancel });
            Controls.Add(dgvFiles);
            Controls.Add(lblInfo);
            Controls.Add(bottom);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Load += DYFileCompare_Load;
        }

        public TBContext TBContext { get; set; }

        public ZBFileInfo dyFileInfo { get; set; }

        /// <summary>
        /// 变更的投标文件：NeedChange、ChangeDesc（新增、修改、删除）、RealName、FileCatalog、DisplayType
        /// </summary>
        public DataTable tbfilelst { get; private set; }

        private void DYFileCompare_Load(object sender, EventArgs e)
        {
            // The table is rebuilt on each Load, so reopening the form recomputes the differences.
            tbfilelst = new DataTable();
            tbfilelst.Columns.Add("NeedChange", typeof(bool));
            tbfilelst.Columns.Add("ChangeDesc");
            tbfilelst.Columns.Add("RealName");
            tbfilelst.Columns.Add("FileCatalog");
            tbfilelst.Columns.Add("DisplayType", typeof(int));
            DataView pages = TBContext.ProjectFileInfo.GetTBFileForm();
            DataView dyPages = dyFileInfo.GetTBFileTender();
            foreach (DataRowView dy in dyPages)
            {
                // Project pages store the name in FileName and Q&A pages store it in RealName. A
                // match needs both the name and the catalog to agree, with apostrophes doubled by
                // Quote.
                pages.RowFilter = "FileName='" + Quote(dy["RealName"]) + "' and FileCatalog='" + Quote(dy["FileCatalog"]) + "'";
                if (pages.Count == 0)
                {
                    Add("新增", dy["RealName"], dy["FileCatalog"], dy["DisplayType"]);
                }
                else if (pages[0]["DisplayType"].ToString() != dy["DisplayType"].ToString() || pages[0]["FileLX"].ToString() != dy["FileLX"].ToString() || ContentChanged(dy))
                {
                    Add("修改", dy["RealName"], dy["FileCatalog"], dy["DisplayType"]);
                }
            }
            // The filter is cleared so that the reverse pass sees every project page. For example,
            // project {A, B} against Q&A {B, C} gives C added, B changed only if it differs, and A
            // removed.
            pages.RowFilter = "";
            foreach (DataRowView page in pages)
            {
                dyPages.RowFilter = "RealName='" + Quote(page["FileName"]) + "' and FileCatalog='" + Quote(page["FileCatalog"]) + "'";
                if (dyPages.Count == 0)
                {
                    Add("删除", page["FileName"], page["FileCatalog"], page["DisplayType"]);
                }
            }
            dgvFiles.DataSource = tbfilelst;
        }

        /// <summary>
        /// 答疑文件带有该投标文件的内容，且与工程中保存的不同
        /// </summary>
        private bool ContentChanged(DataRowView dy)
        {
            // A Q&A page without BinFile content is never marked changed by content; only a
            // DisplayType or FileLX difference marks it.
            byte[] bin = dy["BinFile"] as byte[];
            if (bin == null)
            {
                return false;
            }
            string path = TBContext.ProjectFileInfo.GetFile(dy["RealName"].ToString(), dy["FileCatalog"].ToString(), "0", true, 0);
            // A project file that is missing on disk counts as changed; otherwise the bytes are
            // compared one by one.
            return !File.Exists(path) || !File.ReadAllBytes(path).SequenceEqual(bin);
        }

        private void Add(string desc, object realName, object fileCatalog, object displayType)
        {
            // Every row starts ticked, and DisplayType is stored as an int to fit the column type.
            tbfilelst.Rows.Add(true, desc, realName, fileCatalog, Convert.ToInt32(displayType));
        }

        private static string Quote(object value)
        {
            return value.ToString().Replace("'", "''");
        }
    }
}
