// Stand-in for the document renderer that the file viewer (TorveRex FileShowCtl) hosts; this
// machine has none. It shows the name of the open file and keeps a page number the user can change.
using System.IO;
using System.Windows.Forms;

namespace DocumentViewer
{
    public class DocumentView : UserControl
    {
        private readonly Label lblFile = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private readonly NumericUpDown numPage = new NumericUpDown { Dock = DockStyle.Top, Minimum = 0, Maximum = 100000, Enabled = false };

        public DocumentView()
        {
            Controls.Add(lblFile);
            Controls.Add(numPage);
        }

        /// <summary>
        /// 打开的文件（网址或路径），没有时为空串
        /// </summary>
        public string FileName { get; private set; } = "";

        /// <summary>
        /// 当前页，未打开文件时为 0
        /// </summary>
        public int Page
        {
            get { return (int)numPage.Value; }
            set { numPage.Value = FileName == "" ? 0 : System.Math.Max(1, value); }
        }

        public void Open(string fileName)
        {
            FileName = fileName;
            lblFile.Text = Path.GetFileName(fileName.TrimEnd('/', '\\'));
            numPage.Minimum = 1;
            numPage.Enabled = true;
            Page = 1;
        }

        public void Close()
        {
            FileName = "";
            lblFile.Text = "";
            numPage.Minimum = 0;
            numPage.Value = 0;
            numPage.Enabled = false;
        }
    }
}
