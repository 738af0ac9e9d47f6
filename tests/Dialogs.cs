using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TorveRex.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs in order, as a user would: message boxes, file and
    /// folder dialogs, and the program's own forms. Every message box text is recorded; a message
    /// box that comes when no answer is left gets its first button.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> answers = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public readonly List<string> Messages = new List<string>();

        /// <summary>The filters of the file dialogs answered, in order.</summary>
        public readonly List<string> Filters = new List<string>();

        public Dialogs()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>Clicks the button whose text starts with <paramref name="button"/> (OK, Yes, No, Cancel).</summary>
        public Dialogs Message(string button = "OK")
        {
            return Add(f => f.GetType().Name == "MessageBoxForm", f => Click(f, button));
        }

        /// <summary>Types <paramref name="path"/> into an open or save file dialog and accepts it.</summary>
        public Dialogs File(string path)
        {
            return Add(f => Owner(f) is FileDialog, delegate (Form f)
            {
                Filters.Add(((FileDialog)Owner(f)).Filter);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Hidden).GetValue(Owner(f))).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Hidden).GetValue(Owner(f))).PerformClick();
            });
        }

        /// <summary>Picks <paramref name="path"/> in a folder dialog.</summary>
        public Dialogs Folder(string path)
        {
            return Add(f => Owner(f) is FolderBrowserDialog, delegate (Form f)
            {
                ((FolderBrowserDialog)Owner(f)).SelectedPath = path;
                Click(f, "OK");
            });
        }

        /// <summary>Hands the next form of type <typeparamref name="T"/> to <paramref name="act"/>.</summary>
        public Dialogs Form<T>(Action<T> act) where T : Form
        {
            return Add(f => f is T, f => act((T)f));
        }

        /// <summary>Clicks the button with text <paramref name="text"/> anywhere in <paramref name="form"/>.</summary>
        public static void Press(Control form, string text)
        {
            foreach (Control c in form.Controls)
            {
                if (c is Button && c.Text == text)
                {
                    ((Button)c).PerformClick();
                    return;
                }
                Press(c, text);
            }
        }

        private Dialogs Add(Func<Form, bool> match, Action<Form> act)
        {
            answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, act));
            return this;
        }

        /// <summary>True once every queued answer was used.</summary>
        public bool Done
        {
            get { return answers.Count == 0; }
        }

        private static object Owner(Form f)
        {
            FieldInfo owner = f.GetType().GetField("owner", Hidden);
            return owner == null ? null : owner.GetValue(f);
        }

        private static void Click(Control form, string text)
        {
            foreach (Control c in form.Controls)
            {
                if (c is Button && c.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    ((Button)c).PerformClick();
                    return;
                }
            }
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                if (f.GetType().Name == "MessageBoxForm" && f.Tag == null)
                {
                    f.Tag = "seen";
                    Messages.Add((string)f.GetType().GetField("msgbox_text", Hidden).GetValue(f));
                    if (answers.Count == 0)
                    {
                        // An unexpected message box gets its first button, so no test hangs on it.
                        f.BeginInvoke(new Action<Control, string>(Click), f, "");
                        return;
                    }
                }
                if (answers.Count > 0 && f.Visible && answers[0].Key(f))
                {
                    Action<Form> act = answers[0].Value;
                    answers.RemoveAt(0);
                    // Posted, so that a dialog the answer opens can be answered by the next tick.
                    f.BeginInvoke(act, f);
                    return;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
