/*
 * Base page that opens a saved HTML form of the project in a PageBrowser and leaves filling it to
 * subclasses, which override webBrowser1_DocumentCompleted. ShowLoad only sets the Url, so the
 * page arrives later through DocumentCompleted. The fields dv, values, isOnPrint and
 * isLoadComplete are for subclasses and are not used here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TorveRex.UI;

namespace WordShow
{
    /// <summary>
    /// 投标一览表页面：在浏览控件中打开工程保存的页面（招标文件给出的 HTML），加载完成后由子类填写
    /// </summary>
    public class TBYLBFrm : BaseForm
    {
        protected PageBrowser webBrowser1;
        protected DataView dv = new DataView();
        protected Dictionary<string, string> values = new Dictionary<string, string>();
        protected bool isOnPrint;
        protected bool isLoadComplete;

        public TBYLBFrm()
        {
            // Script errors in the loaded page are suppressed instead of raising dialogs.
            webBrowser1 = new PageBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            mainPanel.Controls.Add(webBrowser1);
        }

        /// <summary>
        /// 打开保存的页面（样式文件复制到页面旁）；没有保存的页面时为空白
        /// </summary>
        public override void ShowLoad()
        {
            string path = TBContext.ProjectFileInfo.GetFile(OpenNodeName, FileCatalog, true);
            if (System.IO.File.Exists(path))
            {
                TBContext.CopyTempCtyle();
                // Setting Url starts navigation and returns at once; filling must wait for
                // DocumentCompleted.
                webBrowser1.Url = new Uri(path);
            }
        }

        protected virtual void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        protected string Convertstr(object value)
        {
            // Null and DBNull both become an empty string, so database values can be written into
            // the page as they are.
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }
    }
}
