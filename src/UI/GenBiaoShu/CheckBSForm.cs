using System;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using Alvorio.Data;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 标书检查（清标）
    /// </summary>
    public class CheckBSForm : BaseForm
    {
        protected EpDataGridView dgDataShow;
        protected EpTreeView leftTree;
        protected ComboBox cbxDWGC;
        protected Panel panBasicInfo;
        protected Label labelZJ;
        protected string txtQDFHX;
        protected string txtQDDJ;
        protected string txtCSXM;
        protected string txtQTXM;
        protected string txtQF;
        protected string txtJS;
        protected string CheckName = "清标";

        public CheckBSForm()
        {
            dgDataShow = new EpDataGridView();
            leftTree = new EpTreeView();
            cbxDWGC = new ComboBox();
            panBasicInfo = new Panel();
            labelZJ = new Label();
        }

        protected virtual void ShowTable(string Title, string TableName, int tp, DB db)
        {
            throw new NotImplementedException();
        }

        public virtual void CallQDCheck(string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            throw new NotImplementedException();
        }

        public virtual bool HasError()
        {
            throw new NotImplementedException();
        }

        protected void AddColumn(DataGridView grid, string headerText, string dataPropertyName, int width, string format)
        {
            throw new NotImplementedException();
        }

        protected void AddNode(string title, string tableName, int tp)
        {
            throw new NotImplementedException();
        }

        protected void ReplaceErrorTypeCode(System.Data.DataView view)
        {
            throw new NotImplementedException();
        }

        protected void ImportProgressBar(string text, int percent)
        {
            TBContext.FireDoProcess(text, percent);
        }

        protected void QingBiaoProgressBar(string text, int percent)
        {
            TBContext.FireDoProcess(text, percent);
        }
    }
}
