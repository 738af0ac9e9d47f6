/*
 * RunModule passes the first parameter's text as the file type to the subclass's ExpZBORDYFile,
 * using "ZB" when there is no parameter or it is null; ZBQDExp adds nothing to ModuleBase.
 */
using System;
using TorveRex.UI;

namespace LorroLin.ExpFile
{
    /// <summary>
    /// 导出招标文件/答疑文件的内容
    /// </summary>
    public abstract class ZBFileExp : ModuleBase
    {
        public override void RunModule(params object[] parameters)
        {
            ExpZBORDYFile(parameters.Length > 0 && parameters[0] != null ? parameters[0].ToString() : "ZB");
        }

        /// <summary>
        /// 选择招标文件（"ZB"）或答疑文件（"DY"）并把其中的文件解到用户选择的目录
        /// </summary>
        public abstract void ExpZBORDYFile(string FileType);
    }

    /// <summary>
    /// 导出招标清单
    /// </summary>
    public class ZBQDExp : ModuleBase
    {
    }
}
