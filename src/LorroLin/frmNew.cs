/*
 * Creates a bid project from a chosen tender file and a target path. The OK handler validates both
 * paths and appends the project extension when it is missing. It then closes any open project
 * through the M_CloseProj module, attaches the two progress handlers, builds a ZBFileInfo from the
 * tender file and passes it to CreateProject. A failure detaches the handlers, closes the
 * ZBFileInfo, logs, reports and re-enables OK. Success calls the overridable CreateFinish with the
 * final path.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 新建投标工程：选择招标文件和工程文件，创建工程后转到工程窗口
    /// </summary>
    public class frmNew : BaseForm
    {
        public delegate void dlgCreateFinish(string FileName);

        private readonly TextBox txtZBFile = new TextBox();
        private readonly TextBox txtProjectFile = new TextBox();
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly Label lblProcess = new Label();
        private readonly Button btnOK = new Button();

        public frmNew()
        {
            Text = "新建投标工程";
            ClientSize = new Size(520, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            mainPanel.Controls.Add(Row("招标文件", txtZBFile, 15, BrowseZBFile));
            mainPanel.Controls.Add(Row("工程文件", txtProjectFile, 50, BrowseProjectFile));
            lblProcess.SetBounds(15, 90, 490, 20);
            progressBar.SetBounds(15, 112, 490, 20);
            btnOK.Text = "确定";
            btnOK.SetBounds(330, 150, 80, 28);
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(425, 150, 80, 28);
            mainPanel.Controls.AddRange(new Control[] { lblProcess, progressBar, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Each row is a 30-pixel panel at the given top holding a caption, the text box and a
        /// browse button wired to the given handler.
        /// </summary>
        private static Panel Row(string caption, TextBox box, int top, EventHandler browse)
        {
            Panel row = new Panel();
            row.SetBounds(0, top, 520, 30);
            Label label = new Label { Text = caption };
            label.SetBounds(15, 5, 70, 20);
            box.SetBounds(90, 2, 330, 22);
            Button button = new Button { Text = "浏览..." };
            button.SetBounds(425, 0, 80, 26);
            button.Click += browse;
            row.Controls.AddRange(new Control[] { label, box, button });
            return row;
        }

        /// <summary>
        /// 以对话框显示
        /// </summary>
        public override void RunModule(params object[] parameters)
        {
            ShowDialog(frmHomeBase);
        }

        private void BrowseZBFile(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                string filter = TBContext.BasicDB.FileFilter;
                dlg.Title = "选择招标文件";
                // Each pattern is the FileFilter text followed by a type suffix: ZF and ZS for
                // tender and qualification files, and CQ, CF and CS for clarification files.
                dlg.Filter = "招标文件、资格审查文件|*" + filter + "ZF;*" + filter + "ZS|答疑文件、资审澄清文件|*" + filter + "CQ;*" + filter + "CF;*" + filter + "CS";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtZBFile.Text = dlg.FileName;
                }
            }
        }

        private void BrowseProjectFile(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = "保存投标工程";
                dlg.Filter = "投标工程文件|*" + TBContext.BasicDB.ExtendFileName;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtProjectFile.Text = dlg.FileName;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // File.Exists is false for an empty or invalid path, so a blank box also gets this
            // warning.
            if (!File.Exists(txtZBFile.Text))
            {
                MsgBox.ShowWarning("请选择招标文件！");
                return;
            }
            if (txtProjectFile.Text.Trim() == "")
            {
                MsgBox.ShowWarning("请选择工程文件的保存位置！");
                return;
            }
            string fileName = txtProjectFile.Text.Trim();
            // The comparison ignores case, so a path already ending in the extension, in any case,
            // is kept; otherwise the extension is appended once.
            if (!fileName.EndsWith(TBContext.BasicDB.ExtendFileName, StringComparison.OrdinalIgnoreCase))
            {
                fileName += TBContext.BasicDB.ExtendFileName;
            }
            // Disabled because the progress handler calls DoEvents, which could otherwise let a
            // second click start another creation; it is re-enabled only on failure.
            btnOK.Enabled = false;
            // 新建会清空工作目录，先关闭打开的工程
            frmHomeBase.OpenFormByModuleCode("M_CloseProj");
            // Attached before InitFormFile and CreateProject so that progress from both reaches
            // this form.
            TBContext.InitProcessBar += new TBContext.ProcessHandler(TBContext_InitProcessBar);
            TBContext.DoProcess += new TBContext.ProcessHandler(TBContext_DoProcess);
            ZBFileInfo zbInfo = ZBFileInfo.CreateInstance(TBContext.Area, "");
            try
            {
                zbInfo.InitFormFile(txtZBFile.Text);
                TBContext.ProjectFileInfo.CreateProject(fileName, zbInfo);
            }
            catch (Exception ex)
            {
                // Removing with a new delegate works because delegates compare equal by target and
                // method.
                TBContext.InitProcessBar -= new TBContext.ProcessHandler(TBContext_InitProcessBar);
                TBContext.DoProcess -= new TBContext.ProcessHandler(TBContext_DoProcess);
                zbInfo.Close();
                Golobal.Log.Error("新建工程失败", ex);
                MsgBox.ShowError(ex.Message);
                btnOK.Enabled = true;
                return;
            }
            // Reached only when CreateProject returns, and given the path with the extension
            // added.
            CreateFinish(fileName);
        }

        /// <summary>
        /// 工程文件建好后调用
        /// </summary>
        protected virtual void CreateFinish(string FileName)
        {
        }

        protected void TBContext_InitProcessBar(object sender, ProcessEventArgs e)
        {
            progressBar.Minimum = e.Min;
            progressBar.Maximum = e.Max;
            lblProcess.Text = e.Caption;
        }

        protected void TBContext_DoProcess(object sender, ProcessEventArgs e)
        {
            // Clamped to the range set by the last InitProcessBar, since a Value outside it
            // throws; e.Value is cast to int first.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, (int)e.Value));
            lblProcess.Text = e.Caption;
            // DoEvents keeps the label and bar repainting while the project is created.
            Application.DoEvents();
        }

        /// <summary>
        /// 提示导入清单招标文件
        /// </summary>
        protected void InsertQDZBFile()
        {
            // The new exporter shares this form's TBContext.
            new TorveRex.UI.EvroLix.ZBQDExp { TBContext = TBContext }.InsertQDZBFile();
        }

        /// <summary>
        /// 在主窗口中显示 frm，代替本向导
        /// </summary>
        protected void OpenNewFrm(BaseForm frm, string arg)
        {
            frmHomeBase.ShowPage(frm);
        }
    }
}
