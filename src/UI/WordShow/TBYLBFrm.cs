using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TorveRex.UI;

namespace WordShow
{
    /// <summary>
    /// 投标一览表页面
    /// </summary>
    public class TBYLBFrm : BaseForm
    {
        protected WebBrowser webBrowser1;
        protected DataView dv = new DataView();
        protected Dictionary<string, string> values = new Dictionary<string, string>();
        protected bool isOnPrint;
        protected bool isLoadComplete;

        public TBYLBFrm()
        {
            webBrowser1 = new WebBrowser();
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
        }

        protected virtual void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            throw new NotImplementedException();
        }

        protected string Convertstr(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }
    }
}
