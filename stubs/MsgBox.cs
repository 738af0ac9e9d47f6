// Stand-in for AlvorioWinLib.Common (the vendor's WinForms helper library): real message boxes.
using System.Windows.Forms;

namespace AlvorioWinLib.Common
{
    public static class MsgBox
    {
        const string Caption = "提示";

        public static void ShowError(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarning(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowInformation(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static bool ShowQuestionYesNo(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static bool ShowQuestionOKCancel(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        public static bool ShowQuestion(string text)
        {
            return ShowQuestionYesNo(text);
        }
    }
}
