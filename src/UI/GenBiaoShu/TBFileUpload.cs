using System;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 投标文件分发（上传）
    /// </summary>
    public class TBFileUpload : BaseForm
    {
        protected virtual string GetLableInfo()
        {
            throw new NotImplementedException();
        }
    }

    public class TBFileUploadSXF : BaseForm
    {
        protected virtual string GetLableInfo()
        {
            throw new NotImplementedException();
        }
    }
}
