using System;
using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace LorroLin
{
    /// <summary>
    /// 导入清单招标文件
    /// </summary>
    public class frmQDNew : Form
    {
        public TBContext TBContext { get; set; }
    }
}
