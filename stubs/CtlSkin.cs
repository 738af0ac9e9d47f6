// Stand-in for Alvorio.CtlSkin, the vendor's skinned controls: the standard controls with the
// members the code calls.
using System.Drawing;
using System.Windows.Forms;
using BSE.Windows.Forms;

namespace Alvorio.CtlSkin
{
    public class EpTreeView : TreeView
    {
    }

    public class EpDataGridView : DataGridView
    {
        public void SetDefaultStyle()
        {
            BackgroundColor = Color.White;
            RowHeadersVisible = false;
            AllowUserToAddRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }
    }

    public class EpListBoxItem
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class EpNavListBox : ListBox
    {
        public void SetDefaultStyle(XPanderPanel owner)
        {
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.None;
            ItemHeight = 22;
            IntegralHeight = false;
            // 页面名用普通文字颜色，不随导航面板（标题用白字）
            ForeColor = SystemColors.WindowText;
        }
    }

    public static class CtlSetter
    {
        public static void InitPanel(BSE.Windows.Forms.Panel panel)
        {
            panel.BackColor = Color.White;
        }

        public static void InitPanderPanel(XPanderPanel panel)
        {
            panel.BackColor = Color.White;
        }
    }
}
