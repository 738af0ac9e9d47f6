/*
 * Two upload-page subclasses show a fixed message when the current project's AreaName is
 * "DQWeiFang", and otherwise show the base label text.
 */
namespace TorveRex.UI.山东省.GenBiaoShu
{
    /// <summary>
    /// 投标文件分发（投标文件上传）
    /// </summary>
    public class TBFileUpload : TorveRex.UI.GenBiaoShu.TBFileUpload
    {
        /// <summary>
        /// The area is checked on each call, so the label follows whichever project is current;
        /// both classes return the same message.
        /// </summary>
        protected override string GetLableInfo()
        {
            if (this.TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
            {
                return "此处预览将不会显示图纸文件，不会影响正常投标。";
            }
            return base.GetLableInfo();
        }
    }
    public class TBFileUploadSXF : TorveRex.UI.GenBiaoShu.TBFileUploadSXF
    {
        protected override string GetLableInfo()
        {
            if (this.TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
            {
                return "此处预览将不会显示图纸文件，不会影响正常投标。";
            }
            return base.GetLableInfo();
        }
    }
}
