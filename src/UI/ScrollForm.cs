using System;
using System.Windows.Forms;

namespace TorveRex.UI
{
    /// <summary>
    /// 新闻弹出窗口
    /// </summary>
    public class ScrollForm : Form
    {
        public string InfoID { get; set; }

        public bool ShowAll { get; set; }

        public void ScrollShow()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 答疑文件与工程的差异
    /// </summary>
    public class DYFileCompare : Form
    {
        public TorveRex.Bizlogic.@global.TBContext TBContext { get; set; }

        public TorveRex.Bizlogic.@global.ZBFileInfo dyFileInfo { get; set; }

        public System.Data.DataTable tbfilelst { get; private set; }
    }

    /// <summary>
    /// 清标库模板
    /// </summary>
    public static class ImportCommon
    {
        public static void CopyDB2(string targetPath)
        {
            throw new NotImplementedException();
        }

        public static void CopyDB(string targetPath)
        {
            throw new NotImplementedException();
        }
    }
}
