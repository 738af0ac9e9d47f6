/*
 * Closes the project under module code M_CloseProj. The current page can veto the close, or save
 * first, through OnPrepareClose. After that the project, the left navigation items and the page
 * are closed.
 */
using TorveRex.Bizlogic;

namespace TorveRex.UI
{
    /// <summary>
    /// 关闭工程
    /// </summary>
    [TBUI("M_CloseProj")]
    public class CloseProject : ModuleBase
    {
        public override void RunModule(params object[] parameters)
        {
            BaseForm page = frmHomeBase.CurrentPage;
            if (page != null && !page.OnPrepareClose())
            {
                return;
            }
            TBContext.ProjectFileInfo.CloseProject();
            TBContext.navToolLeft.Items.Clear();
            frmHomeBase.ClosePage();
        }
    }
}
