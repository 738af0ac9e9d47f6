using System;
using System.Data;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace TorveRex.Bizlogic.@global
{
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// 超级清单批量文件：把 bin 列的内容存到 folder 下，返回不含 bin 列的表
        /// </summary>
        protected DataTable GetLHTTable(string folder, string xmlFile)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 本省在“生成投标文件”下追加的检查项
        /// </summary>
        public void AddBSCheckMenuItem(EpNavListBox list)
        {
        }

        /// <summary>
        /// 本省在左侧导航追加的面板
        /// </summary>
        public void AddExternLeftMenuItem(BSE.Windows.Forms.XPanderPanelList list, EventHandler<EventArgs> onExpandClick, ImageList images, MouseEventHandler onItemClick)
        {
        }

        /// <summary>
        /// 打开工程后刷新主窗口的工具栏和菜单
        /// </summary>
        public void InitalTopMemuToolBar(ToolStrip navToolLeft, MenuStrip ucMainMenu)
        {
            throw new NotImplementedException();
        }
    }
}
