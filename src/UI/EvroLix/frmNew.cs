/*
 * Finishes creating a new file on the UI thread. It sets the dialog result to OK, calls
 * InsertQDZBFile and detaches the progress handlers. It then opens a main form for the file,
 * sharing this dialog's context and home form.
 */
using System.Windows.Forms;
using Alvorio.Data;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using LorroLin;

namespace TorveRex.UI.EvroLix
{
    [TorveRex.Bizlogic.TBUIAttribute("M_NewFile", true)]
    public partial class frmNew : LorroLin.frmNew
    {
        protected override void CreateFinish(string FileName)
        {
            
            // When called from a worker thread, this re-invokes itself with the same file name and
            // returns, so the form work below runs only on the control's thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new dlgCreateFinish(this.CreateFinish), new object[] { FileName });
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.InsertQDZBFile();
            // Unhooks this dialog from the progress events of the context that is handed on to the
            // main form.
            this.TBContext.InitProcessBar -= new TorveRex.Bizlogic.global.TBContext.ProcessHandler(this.TBContext_InitProcessBar);
            this.TBContext.DoProcess -= new TorveRex.Bizlogic.global.TBContext.ProcessHandler(this.TBContext_DoProcess);
            TorveRex.UI.EvroLix.VelraLin.MainForm frmMain = new TorveRex.UI.EvroLix.VelraLin.MainForm(FileName);
            frmMain.TBContext = this.TBContext;
            frmMain.frmHomeBase = this.frmHomeBase;
            // If the main form declines to prepare, nothing is opened, although the dialog result
            // is already OK.
            if (!frmMain.OnPrepareOpen()) return;
            this.OpenNewFrm(frmMain, "");

            bool bCanExpGQ = this.TBContext.CanExpQD;
        }
    }
}
