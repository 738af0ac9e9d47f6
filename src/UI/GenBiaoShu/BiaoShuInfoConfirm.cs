using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 标书信息确认（开标一览表各项）
    /// </summary>
    public class BiaoShuInfoConfirm : Form
    {
        protected DataGridView dataGridView1;
        protected Label label1;
        protected WebBrowser webBrowser1;
        protected Button btnOK;
        protected DataTable KBYLB;

        public BiaoShuInfoConfirm()
        {
            dataGridView1 = new DataGridView();
            label1 = new Label();
            webBrowser1 = new WebBrowser();
            btnOK = new Button();
            Load += BiaoShuInfoConfirm_Load;
            btnOK.Click += btnOK_Click;
        }

        public TBContext TBContext { get; set; }

        protected virtual void BiaoShuInfoConfirm_Load(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        public virtual bool CompareTBBJ()
        {
            throw new NotImplementedException();
        }

        public virtual bool CompareXMJL()
        {
            throw new NotImplementedException();
        }

        protected virtual Dictionary<string, string> GetDictionary()
        {
            throw new NotImplementedException();
        }

        protected virtual Dictionary<string, string[]> GetQDHashTable()
        {
            throw new NotImplementedException();
        }

        protected string NumVer(ref string text, string keyName)
        {
            throw new NotImplementedException();
        }

        protected string GetHtmlAttribute(string keyNameOrKeyType)
        {
            throw new NotImplementedException();
        }

        protected string GetQDAttributeValue(string keyName, XmlDocument doc, string[] nodeAndAttr)
        {
            throw new NotImplementedException();
        }
    }
}
