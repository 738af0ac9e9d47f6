/*
 * Generates bid files from the project. The user chooses the save path and confirms the
 * bid-opening information. For each output file, Build clears the working folder and has the
 * province's BiaoShuManage write that file. A second file with the "_2" suffix is produced only
 * when the project has forms of type 9 or 7. On success, the page content is replaced by the
 * upload page for one or two files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 生成投标文件（工程窗口的 -100 项）：选择保存位置，确认开标信息，由本省的 BiaoShuManage 生成，再显示上传页面。
    /// 工程有其他样式的文件（FileLX 9、7）时另生成一个只含它们的文件，用双文件的上传页面显示。
    /// </summary>
    [TBUI("-100")]
    public class frmGenBiaoShu : BaseForm
    {
        private readonly Panel content;

        public frmGenBiaoShu()
        {
            content = new Panel { Dock = DockStyle.Fill };
            Label note = new Label { Text = "确认开标信息后生成投标文件。", Location = new Point(20, 20), AutoSize = true };
            Button gen = new Button { Text = "生成投标文件", Location = new Point(20, 50), Width = 120 };
            gen.Click += delegate { Generate(); };
            content.Controls.Add(note);
            content.Controls.Add(gen);
            mainPanel.Controls.Add(content);
        }

        private void Generate()
        {
            // The extension is the configured file filter plus "TF"; e.g. a filter "AB" gives
            // ".ABTF".
            string ext = "." + TBContext.BasicDB.FileFilter + "TF";
            string path;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "投标文件|*" + ext;
                dlg.FileName = TBContext.ProjectFileInfo.CurrentProject.GCMC + ext;
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                path = dlg.FileName;
            }
            DataTable kbylb;
            using (BiaoShuInfoConfirm confirm = ProvinceTypes.Create<BiaoShuInfoConfirm>())
            {
                confirm.TBContext = TBContext;
                // Cancelling either dialog returns before anything is generated.
                if (confirm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                kbylb = confirm.KBYLBTable;
            }
            List<string> files = new List<string>();
            TBContext.FireInitProcessBar("生成投标文件", 0, 100, ProcessEventArgs.SowType.ShowBar);
            try
            {
                files.Add(Build(BiaoShuManage.GenType.正常生成, path, kbylb));
                // The second file is built only when forms of type 9 or 7 exist.
                if (TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from TBFileForm where FileLX in ('9','7')") > 0)
                {
                    // The second file goes next to the first; e.g. "D:\x\proj.ABTF" gives
                    // "D:\x\proj_2.ABTF".
                    files.Add(Build(BiaoShuManage.GenType.其他样式, Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_2" + ext), kbylb));
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("生成投标文件失败", ex);
                MsgBox.ShowError(ex.Message);
                // On failure the generation page stays as it is; the finally block still closes
                // the progress bar.
                return;
            }
            finally
            {
                TBContext.FireProcessEnd();
            }
            // The upload page type depends on whether one or two files were produced.
            TBFileUploadBase upload = files.Count == 1 ? (TBFileUploadBase)ProvinceTypes.Create<TBFileUpload>() : ProvinceTypes.Create<TBFileUploadSXF>();
            upload.TBContext = TBContext;
            upload.frmHomeBase = frmHomeBase;
            upload.OpenNodeName = OpenNodeName;
            upload.TBFilePaths = files.ToArray();
            // Replaces this page's content with the upload page's panel before loading it.
            mainPanel.Controls.Clear();
            mainPanel.Controls.Add(upload.GetMailPanel());
            upload.ShowLoad();
        }

        /// <summary>
        /// 清空生成目录后生成一个投标文件
        /// </summary>
        private string Build(BiaoShuManage.GenType type, string path, DataTable kbylb)
        {
            // Clearing temp_TB before each build keeps the first file's intermediate files out of
            // the second.
            DirectoryOpi.TruncateDirPath(TBContext.GetTemplatePath() + "\\temp_TB", true);
            BiaoShuManage manage = ProvinceTypes.Create<BiaoShuManage>(TBContext);
            manage.genType = type;
            manage.CreatXMLFilesV30(path, kbylb);
            return path;
        }
    }
}
