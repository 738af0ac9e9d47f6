/*
 * A fixed-size dialog that lets the user pick a bid-list file with the extension from
 * BasicDB.Instance.QDZBFileExt, then stores it in the current project through
 * TBContext.ProjectFileInfo.SaveFile and closes with OK. TBContext must be assigned before OK is
 * pressed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin
{
    /// <summary>
    /// 导入清单招标文件（扩展名 BasicDB.QDZBFileExt）：保存为工程的招标清单文件（类型 911）
    /// </summary>
    public class frmQDNew : Form
    {
        /// <summary>
        /// The path can be typed as well as browsed, because OK checks only that the text names an
        /// existing file.
        /// </summary>
        private readonly TextBox txtFile = new TextBox { Left = 110, Top = 20, Width = 300 };

        public frmQDNew()
        {
            Text = "导入清单招标文件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(510, 100);
            Controls.Add(new Label { Text = "清单招标文件：", Left = 10, Top = 23, Width = 100 });
            Controls.Add(txtFile);
            Button browse = new Button { Text = "浏览...", Left = 420, Top = 18, Width = 80 };
            browse.Click += btnBrowse_Click;
            // The OK button has no DialogResult, so the dialog stays open until btnOK_Click passes
            // its check and sets one itself.
            Button ok = new Button { Text = "确定", Left = 320, Top = 60, Width = 80 };
            ok.Click += btnOK_Click;
            Button cancel = new Button { Text = "取消", Left = 420, Top = 60, Width = 80, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { browse, ok, cancel });
            CancelButton = cancel;
        }

        public TBContext TBContext { get; set; }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // The extension appears twice: once in the visible description and once in the
                // pattern after the bar.
                dlg.Filter = "清单招标文件(*." + BasicDB.Instance.QDZBFileExt + ")|*." + BasicDB.Instance.QDZBFileExt;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // File.Exists is false for an empty or malformed path, so an empty box gets the same
            // warning as a missing file.
            if (!File.Exists(txtFile.Text))
            {
                MsgBox.ShowWarning("请选择清单招标文件！");
                return;
            }
            TBContext.ProjectFileInfo.SaveFile("清单招标文件", "-1", txtFile.Text, "911", "");
            // DialogResult is set only after SaveFile returns, so an exception from the save
            // leaves the dialog open.
            DialogResult = DialogResult.OK;
        }
    }
}
