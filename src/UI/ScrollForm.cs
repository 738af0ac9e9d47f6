/*
 * Shows a notice window that slides up from the bottom-right of the primary screen's working area,
 * stays, then slides down and closes. ScrollShow sets the text and size, places the window below
 * the visible area and starts a 20 ms timer. Slide moves the window 8 pixels per tick, and hideAt
 * separates the phases: MinValue while rising, then the moment the fall begins.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorveRex.UI
{
    /// <summary>
    /// 新闻弹出窗口：从屏幕右下角滑出，停留一段时间后滑回关闭，单击即关闭
    /// </summary>
    public class ScrollForm : Form
    {
        private readonly Label lblInfo = new Label { Dock = DockStyle.Fill, Padding = new Padding(8), AutoEllipsis = true };
        private readonly Timer timer = new Timer { Interval = 20 };
        private DateTime hideAt = DateTime.MinValue;

        public ScrollForm()
        {
            Text = "最新消息";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(300, 160);
            Controls.Add(lblInfo);
            lblInfo.Click += (s, e) => Close();
            Click += (s, e) => Close();
            timer.Tick += Slide;
            // Disposing the timer with the form stops further ticks after a click closes it early.
            FormClosed += (s, e) => timer.Dispose();
        }

        /// <summary>
        /// The window appears without taking focus from the window in use.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string InfoID { get; set; }

        /// <summary>
        /// 为 true 时窗口加高到能显示全文（不超过屏幕），否则超出部分以省略号结尾
        /// </summary>
        public bool ShowAll { get; set; }

        public void ScrollShow()
        {
            lblInfo.Text = InfoID;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            if (ShowAll)
            {
                // The text is wrapped to the client width less the label's 8-pixel padding on each
                // side, and 16 is added for top and bottom padding. The height never drops below
                // the current 160 and is capped at the working-area height less 40.
                int height = TextRenderer.MeasureText(InfoID ?? "", lblInfo.Font, new Size(ClientSize.Width - 16, 0), TextFormatFlags.WordBreak).Height + 16;
                ClientSize = new Size(ClientSize.Width, Math.Min(Math.Max(height, ClientSize.Height), area.Height - 40));
            }
            // The window starts just under the working area, flush with its right edge, hidden
            // until Slide raises it.
            Location = new Point(area.Right - Width, area.Bottom);
            Show();
            timer.Start();
        }

        private void Slide(object sender, EventArgs e)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            if (hideAt == DateTime.MinValue)
            {
                // The window rises 8 pixels per tick but stops exactly at the resting top, and
                // reaching that top starts a ten-second stay.
                Top = Math.Max(area.Bottom - Height, Top - 8);
                if (Top == area.Bottom - Height)
                {
                    hideAt = DateTime.Now.AddSeconds(10);
                }
            }
            else if (DateTime.Now >= hideAt)
            {
                Top += 8;
                if (Top >= area.Bottom)
                {
                    Close();
                }
            }
        }
    }
}
