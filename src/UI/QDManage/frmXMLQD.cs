using System;
using System.Data;
using System.Windows.Forms;
using TorveRex.Bizlogic.Component;
using TorveRex.Bizlogic.Offer.QingDan;
using TorveRex.UI;

namespace TorveRex_UI.QDManage
{
    /// <summary>
    /// 投标清单上传页面
    /// </summary>
    public class frmXMLQD : BaseForm
    {
        protected string filePath;
        protected DataTable dt;
        protected int startPos;
        protected int Percent;
        protected string SMPDFFile;
        protected string CoverPDFFile;
        protected bool AllowExcelQDImport;
        protected ExcelQDImportPanel excelQDImportPanel;
        protected TabControl tabUploadQD;
        protected TabPage tabGenerateQD;
        protected TabPage tabPageCover;
        protected TabPage tabSelectQD;
        protected DataGridView dgvList;
        protected FileShowCtl basePdf1;
        protected FileShowCtl basePdf2;
        protected FileShowCtl basePdfCover;

        public frmXMLQD()
        {
            tabUploadQD = new TabControl();
            tabGenerateQD = new TabPage();
            tabPageCover = new TabPage();
            tabSelectQD = new TabPage();
            dgvList = new DataGridView();
            basePdf1 = new FileShowCtl();
            basePdf2 = new FileShowCtl();
            basePdfCover = new FileShowCtl();
        }

        public virtual void ConvertToPDF()
        {
            throw new NotImplementedException();
        }

        protected virtual void toolAdd_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual bool XSDCheckQD(string XMLPath)
        {
            throw new NotImplementedException();
        }

        protected virtual void InitDataGrid(String filePath)
        {
            throw new NotImplementedException();
        }

        protected virtual void toolBtnSCQD_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void ConvertXML2PDF(String XMLPath, String OutPDF)
        {
            throw new NotImplementedException();
        }

        protected virtual void InitExcelQDPanel()
        {
            throw new NotImplementedException();
        }

        public virtual void toolBtnDelQD_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected bool CheckBS(string tbFile, bool b1, bool isCheck, string zbFile)
        {
            throw new NotImplementedException();
        }

        protected void SaveXMLPDFFile(string xmlPath, string pdfPath, ref string timeLog, ref long tick)
        {
            throw new NotImplementedException();
        }

        protected void ClearGenPDF()
        {
            throw new NotImplementedException();
        }

        public void QDConvertProcess(string text, int percent)
        {
            TBContext.FireDoProcess(text, startPos + percent * Percent / 100);
        }
    }
}
