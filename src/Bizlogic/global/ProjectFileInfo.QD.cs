using System;
using System.Data;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace TorveRex.Bizlogic.@global
{
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// 当前范本是否可以导入清单招标文件
        /// </summary>
        public bool FilterByTemplate4InsertQDZBFile()
        {
            throw new NotImplementedException();
        }
    }
}
