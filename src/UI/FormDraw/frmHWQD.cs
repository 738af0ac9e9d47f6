namespace TorveRex.UI.FormDraw
{
    /// <summary>
    /// 货物清单
    /// </summary>
    public class frmHWQD : BaseForm
    {
    }
}
