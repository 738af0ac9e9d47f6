using System;
using System.Data;
using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.HyZhiLiao
{
    /// <summary>
    /// 会员库资料挑选
    /// </summary>
    public class ZhiLiaoSelector2 : Form
    {
        public string CLBM;
        public string TableName;
        public string tbwhere;
        public string TagName;
        protected DataTable dt;
        protected GroupBox groupBox1;
        protected GroupBox groupBox2;
        protected DataGridView dgBasicInfo;
        protected Label lblTitle;
        protected Label lblUnSM;
        protected LinkLabel linkLogin;
        protected CheckBox ckbMultXMJL;
        protected DataGridViewColumn colCK;

        public ZhiLiaoSelector2()
        {
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            dgBasicInfo = new DataGridView();
            lblTitle = new Label();
            lblUnSM = new Label();
            linkLogin = new LinkLabel();
            ckbMultXMJL = new CheckBox();
            colCK = new DataGridViewCheckBoxColumn();
        }

        public TBContext TBContext { get; set; }

        protected virtual void bnOK_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void ZhiShengSelector2_Load(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void dgBasicInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            throw new NotImplementedException();
        }

        public static string GetMeterialLink(TBContext TBContext, string DanWeiGuid, string ClientGuid, string DanWeiType, string CLBM, string FileCode, string TableName)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 业绩挑选
    /// </summary>
    public class PMYeJiSelector : Form
    {
        public string tbWhere;
        public string CLBM;

        public TBContext TBContext { get; set; }
    }
}
