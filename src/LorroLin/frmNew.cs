using System;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 新建投标工程：选择招标文件和工程文件，创建后转到工程窗口
    /// </summary>
    public class frmNew : BaseForm
    {
        public delegate void dlgCreateFinish(string FileName);

        protected virtual void CreateFinish(string FileName)
        {
        }

        protected void TBContext_InitProcessBar(object sender, ProcessEventArgs e)
        {
            throw new NotImplementedException();
        }

        protected void TBContext_DoProcess(object sender, ProcessEventArgs e)
        {
            throw new NotImplementedException();
        }

        protected void InsertQDZBFile()
        {
            throw new NotImplementedException();
        }

        protected void OpenNewFrm(BaseForm frm, string arg)
        {
            frmHomeBase.ShowPage(frm);
        }
    }
}
