/*
 * Carries one progress report for an event: a caption, a Min/Max range, a decimal current value, a
 * display mode and a flag. The type itself sets no rules on how these values relate.
 */
using System;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 进度事件参数
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        public enum SowType
        {
            ShowBar,
            Thread,
            SpecialText,
            Number
        }

        public string Caption { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
        public decimal Value { get; set; }
        public SowType ShowType { get; set; }
        public bool Flag { get; set; }
    }
}
