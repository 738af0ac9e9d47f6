using System;
using System.Data;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace TorveRex.Bizlogic.@global
{
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// 把挑选结果（IsChoose）写回会员资料表
        /// </summary>
        public void SaveZhiShengSelectInfo(DataTable dt, string tableName)
        {
            throw new NotImplementedException();
        }
    }
}
