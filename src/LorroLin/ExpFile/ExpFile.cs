using System;
using TorveRex.UI;

namespace LorroLin.ExpFile
{
    /// <summary>
    /// 导出招标文件/答疑文件的内容
    /// </summary>
    public class ZBFileExp : ModuleBase
    {
        public override void RunModule(params object[] parameters)
        {
            ExpZBORDYFile(parameters.Length > 0 && parameters[0] != null ? parameters[0].ToString() : "ZB");
        }

        public virtual void ExpZBORDYFile(string FileType)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 导出招标清单
    /// </summary>
    public class ZBQDExp : ModuleBase
    {
    }
}
