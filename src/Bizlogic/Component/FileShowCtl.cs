using System;
using System.Windows.Forms;

namespace TorveRex.Bizlogic.Component
{
    /// <summary>
    /// 文件查看控件
    /// </summary>
    public class FileShowCtl : UserControl
    {
        private readonly Label name = new Label { Dock = DockStyle.Fill };

        public FileShowCtl()
        {
            Controls.Add(name);
        }

        public void ShowFile(string path, bool copyNew)
        {
            name.Text = System.IO.Path.GetFileName(path);
        }

        public void OpenFile(string path, bool copyNew)
        {
            ShowFile(path, copyNew);
        }

        public void GoToPagePos(int page)
        {
            throw new NotImplementedException();
        }

        public int GetVScrollLocation()
        {
            throw new NotImplementedException();
        }

        public void CloseFile()
        {
            name.Text = "";
        }
    }
}
