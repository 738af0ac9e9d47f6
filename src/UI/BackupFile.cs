/*
 * Lists backup files and opens one, under the module code M_GetBKFile. OnPrepareOpen fills the
 * list from TBContext.BackupPath with files ending in BasicDB.ExtendFileName, newest first.
 * RunModule then shows the form modally, disposes it and passes the chosen full path to the
 * M_OpenFile module.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorveRex.Bizlogic;

namespace TorveRex.UI
{
    /// <summary>
    /// 备份：列出关闭工程时留在 TBContext.BackupPath 的备份，打开选中的一个
    /// </summary>
    [TBUI("M_GetBKFile")]
    public class frmBackupFile : BaseForm
    {
        private readonly ListView lvFiles = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public frmBackupFile()
        {
            Text = "备份";
            ClientSize = new System.Drawing.Size(520, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            lvFiles.Columns.Add("备份文件", 330);
            lvFiles.Columns.Add("修改时间", 160);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            Button open = new Button { Text = "打开" };
            // The open button has no DialogResult, so clicking it with nothing selected leaves the
            // dialog open.
            open.Click += delegate
            {
                if (lvFiles.SelectedItems.Count > 0)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            // Double-clicking goes through the same selection check as the button.
            lvFiles.DoubleClick += delegate { open.PerformClick(); };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(open);
            mainPanel.Controls.Add(lvFiles);
            mainPanel.Controls.Add(buttons);
            CancelButton = cancel;
        }

        public override bool OnPrepareOpen()
        {
            if (Directory.Exists(TBContext.BackupPath))
            {
                // A missing backup folder leaves the list empty, but the method still returns
                // true, so the dialog opens anyway.
                foreach (FileInfo file in new DirectoryInfo(TBContext.BackupPath).GetFiles("*" + TBContext.BasicDB.ExtendFileName).OrderByDescending(f => f.LastWriteTime))
                {
                    // The full path is kept in Tag, while the list shows only the name and the
                    // modification time.
                    lvFiles.Items.Add(new ListViewItem(new string[] { file.Name, file.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss") }) { Tag = file.FullName });
                }
            }
            return true;
        }

        public override void RunModule(params object[] parameters)
        {
            // The selection is read before Dispose, because the list items are not usable once the
            // form is disposed.
            string file = ShowDialog() == DialogResult.OK ? (string)lvFiles.SelectedItems[0].Tag : null;
            Dispose();
            if (file != null)
            {
                frmHomeBase.OpenFormByModuleCode("M_OpenFile", file);
            }
        }
    }
}
