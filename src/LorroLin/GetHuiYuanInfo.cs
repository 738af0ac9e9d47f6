using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Alvorio.Data;
using TorveRex.Bizlogic;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 从会员库下载企业资料
    /// </summary>
    public class GetHuiYuanInfo : BaseForm
    {
        public enum Sys_DanWeiType
        {
            施工企业 = 13
        }

        protected string CertSN = "";
        protected string LoginID = "";
        protected string BiaoShuDogNum = "";
        protected ProgressBar progressBar;
        protected Panel panUserList;
        protected Button btnOk;
        protected Button btnClose;

        public GetHuiYuanInfo()
        {
            progressBar = new ProgressBar();
            panUserList = new Panel();
            btnOk = new Button();
            btnClose = new Button();
            Load += GetHuiYuanInfo_Load;
        }

        public virtual void GetHuiYuanInfo_Load(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void Do()
        {
            throw new NotImplementedException();
        }

        public virtual void QyPMListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "")
        {
            throw new NotImplementedException();
        }

        protected virtual void QyXinYongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            throw new NotImplementedException();
        }

        protected virtual void QyRyListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "")
        {
            throw new NotImplementedException();
        }

        protected virtual void QyXinYuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            throw new NotImplementedException();
        }

        protected virtual void QyYeJiInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, string MyType, DB db)
        {
            throw new NotImplementedException();
        }

        protected virtual void QyZaiJianXMInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            throw new NotImplementedException();
        }

        protected virtual void QySuSongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            throw new NotImplementedException();
        }

        protected void QyAQSCInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyZCZJSInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyCaiWuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyQiTaInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyZJLZGInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyQiTaZhengMingInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }
        protected void QyOtherInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db) { throw new NotImplementedException(); }

        protected void GetExtProjectInfor(string strMD5Volidata)
        {
            throw new NotImplementedException();
        }

        protected ArrayList GetIsChooseGuidlst(string tableName, string keyColumns, string where, DB db)
        {
            throw new NotImplementedException();
        }

        protected void GetDBValue(DataView dv, string keyColumn, DataRow dr)
        {
            throw new NotImplementedException();
        }

        protected string GetNodeValue(XmlNode node, string name)
        {
            throw new NotImplementedException();
        }

        protected void TBContext_DoProcess(string text, int min, int max, int value)
        {
            throw new NotImplementedException();
        }
    }

    public class InputHYLoginID : Form
    {
        public string LoginID { get; set; }
        public string PassWord { get; set; }
    }

    public class InputHYLoginID_BZ : Form
    {
        public string LoginID { get; set; }
    }

    public class MsgTips : Form
    {
        public MsgTips(string tipCode)
        {
        }
    }
}
