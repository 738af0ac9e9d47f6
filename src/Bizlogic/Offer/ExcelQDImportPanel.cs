using System;
using System.Windows.Forms;

namespace TorveRex.Bizlogic.Offer.QingDan
{
    /// <summary>
    /// Excel 制作的清单面板
    /// </summary>
    public class ExcelQDImportPanel : UserControl
    {
        public ExcelQDImportPanel(string name)
        {
        }

        public event EventHandler useQDFileclick;
        public event EventHandler RemoveAllQD;

        public string DQInfo { get; set; }
        public TorveRex.Bizlogic.global.TBContext TBContext { get; set; }
        public string FileCatalog { get; set; }
        public string OpenNodeName { get; set; }
        public bool IsUsed { get; set; }

        public void Init()
        {
            throw new NotImplementedException();
        }

        public string ConvertToXML()
        {
            throw new NotImplementedException();
        }

        public void SaveProjectPath()
        {
            throw new NotImplementedException();
        }
    }
}
