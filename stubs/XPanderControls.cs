// Stand-in for BSE.Windows.Forms (XPanderControls): plain panels with a painted caption. A panel
// list shows every panel's caption and gives the remaining height to the expanded panel.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BSE.Windows.Forms
{
    public enum CaptionStyle { Normal, Flat }

    public enum PanelStyle { Default, Office2007 }

    public class PanelColors
    {
        public Color BorderColor { get; set; }
        public Color CaptionCloseIcon { get; set; }
        public Color CaptionExpandIcon { get; set; }
        public Color CaptionGradientBegin { get; set; }
        public Color CaptionGradientEnd { get; set; }
        public Color CaptionGradientMiddle { get; set; }
        public Color CaptionSelectedGradientBegin { get; set; }
        public Color CaptionSelectedGradientEnd { get; set; }
        public Color CaptionText { get; set; }
        public Color CollapsedCaptionText { get; set; }
        public Color ContentGradientBegin { get; set; }
        public Color ContentGradientEnd { get; set; }
        public Color InnerBorderColor { get; set; }
    }

    /// <summary>
    /// Caption font, height, colors, style and caption-bar flags are only stored here and nothing
    /// paints them, so this draws as a plain WinForms panel, while the library's Panel draws a
    /// caption bar from them.
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
    {
        private readonly PanelColors customColors = new PanelColors();

        public Splitter AssociatedSplitter { get; set; }
        public Font CaptionFont { get; set; }
        public int CaptionHeight { get; set; }
        public PanelColors CustomColors { get { return customColors; } }
        public Image Image { get; set; }
        public PanelStyle PanelStyle { get; set; }
        public bool ShowCaptionbar { get; set; }
        public bool ShowTransparentBackground { get; set; }
        public string ToolTipTextCloseIcon { get; set; }
        public string ToolTipTextExpandIconPanelCollapsed { get; set; }
        public string ToolTipTextExpandIconPanelExpanded { get; set; }
    }

    public class XPanderPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// The caption height is fixed here, and the caption's fill color depends only on the
        /// expanded state; the library's XPanderPanel takes both from settable properties and its
        /// panel style.
        /// </summary>
        public const int CaptionSize = 26;
        private bool expand;

        public event EventHandler<EventArgs> ExpandClick;

        public XPanderPanel()
        {
            Padding = new Padding(0, CaptionSize, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Image Image { get; set; }

        public bool Expand
        {
            get { return expand; }
            set
            {
                expand = value;
                XPanderPanelList list = Parent as XPanderPanelList;
                if (value && list != null)
                {
                    foreach (Control c in list.Controls)
                    {
                        XPanderPanel other = c as XPanderPanel;
                        if (other != null && other != this)
                        {
                            other.expand = false;
                        }
                    }
                }
                if (list != null)
                {
                    list.PerformLayout();
                }
                Invalidate();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionSize);
            e.Graphics.FillRectangle(expand ? Brushes.LightSteelBlue : Brushes.Gainsboro, caption);
            int x = 4;
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, x, 5, 16, 16);
                x += 20;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(x, 6), Color.Black);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < CaptionSize)
            {
                Expand = true;
                if (ExpandClick != null)
                {
                    ExpandClick(this, EventArgs.Empty);
                }
            }
        }
    }

    public class XPanderPanelList : System.Windows.Forms.Panel
    {
        /// <summary>
        /// These are only stored, whereas the library applies the list's caption style and colors
        /// to the panels it holds.
        /// </summary>
        public CaptionStyle CaptionStyle { get; set; }
        public Color GradientBackground { get; set; }
        public PanelColors PanelColors { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int count = 0;
            foreach (Control c in Controls)
            {
                if (c is XPanderPanel) count++;
            }
            int expandedHeight = Math.Max(XPanderPanel.CaptionSize, ClientSize.Height - (count - 1) * XPanderPanel.CaptionSize);
            int y = 0;
            foreach (Control c in Controls)
            {
                XPanderPanel p = c as XPanderPanel;
                if (p == null) continue;
                int h = p.Expand ? expandedHeight : XPanderPanel.CaptionSize;
                p.SetBounds(0, y, ClientSize.Width, h);
                y += h;
            }
            base.OnLayout(levent);
        }
    }
}
