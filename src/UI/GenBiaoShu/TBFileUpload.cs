/*
 * Page that lists the generated bid files and shows a prompt. ShowLoad writes the prompt text from
 * GetLableInfo and lists each file in TBFilePaths with its size. It opens each file as a zip
 * archive and lists its entries indented beneath it. The two subclasses add nothing and differ
 * only in which one the generator chooses.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 投标文件分发（上传）页面：列出生成的投标文件及其中的文件，并显示提示
    /// </summary>
    public abstract class TBFileUploadBase : BaseForm
    {
        protected Label lblInfo;
        protected ListBox lstFiles;

        protected TBFileUploadBase()
        {
            lblInfo = new Label { Dock = DockStyle.Top, Height = 40, ForeColor = Color.Red };
            lstFiles = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            mainPanel.Controls.Add(lstFiles);
            mainPanel.Controls.Add(lblInfo);
        }

        /// <summary>
        /// 生成的投标文件
        /// </summary>
        public string[] TBFilePaths { get; set; }

        public override void ShowLoad()
        {
            lblInfo.Text = GetLableInfo();
            lstFiles.Items.Clear();
            // An unset TBFilePaths is treated as an empty list.
            foreach (string path in TBFilePaths ?? new string[0])
            {
                lstFiles.Items.Add("投标文件：" + path + "（" + new FileInfo(path).Length + " 字节）");
                // Each file must be a zip archive readable by SharpZipLib; the archive is disposed
                // after its entries are listed.
                using (ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(path))
                {
                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in zip)
                    {
                        lstFiles.Items.Add("    " + entry.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses override this to change the prompt.
        /// </summary>
        protected virtual string GetLableInfo()
        {
            return "投标文件已生成，请核对其中的文件后到交易平台上传。";
        }
    }

    /// <summary>
    /// 投标文件分发（一个投标文件）
    /// </summary>
    public class TBFileUpload : TBFileUploadBase
    {
    }

    /// <summary>
    /// 投标文件分发（正常文件与其他样式文件两个投标文件）
    /// </summary>
    public class TBFileUploadSXF : TBFileUploadBase
    {
    }
}
