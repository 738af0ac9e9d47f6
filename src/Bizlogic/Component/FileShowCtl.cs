/*
 * User control that fills itself with one DocumentView and forwards open, close and page calls to
 * it; the page position is read and set through the viewer's Page property.
 */
using System.Windows.Forms;
using DocumentViewer;

namespace TorveRex.Bizlogic.Component
{
    /// <summary>
    /// 文件查看控件：内嵌的文档查看器显示文件（或网址）并保持当前页
    /// </summary>
    public class FileShowCtl : UserControl
    {
        private readonly DocumentView view = new DocumentView { Dock = DockStyle.Fill };

        public FileShowCtl()
        {
            Controls.Add(view);
        }

        /// <summary>
        /// 显示文件，从第 1 页开始；copyNew 表示查看器读副本，本机的查看器不占用文件，无需副本
        /// </summary>
        public void ShowFile(string path, bool copyNew)
        {
            // The previous document is closed before the new one opens.
            view.Close();
            view.Open(path);
        }

        public void OpenFile(string path, bool copyNew)
        {
            ShowFile(path, copyNew);
        }

        public void GoToPagePos(int page)
        {
            view.Page = page;
        }

        /// <summary>
        /// 当前页码，未打开文件时为 0
        /// </summary>
        public int GetVScrollLocation()
        {
            return view.Page;
        }

        public void CloseFile()
        {
            view.Close();
        }
    }
}
