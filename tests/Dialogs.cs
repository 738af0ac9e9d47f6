using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TorveRex.Tests
{
    /// <summary>
    /// Answers the program's modal dialogs in order, as a user would: message boxes, file and
    /// folder dialogs, and the program's own forms. Every message box text is recorded.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public readonly List<string> Messages = new List<string>();

        public Dialogs()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>Clicks the button whose text starts with <paramref name="button"/> (OK, Yes, No, Cancel).</summary>
        public Dialogs Message(string button = "OK")
        {
            answers.Enqueue(f => f.GetType().Name == "MessageBoxForm" && Click(f, button));
            return this;
        }

        /// <summary>Types <paramref name="path"/> into an open or save file dialog and accepts it.</summary>
        public Dialogs File(string path)
        {
            answers.Enqueue(delegate (Form f)
            {
                FileDialog dialog = Owner(f) as FileDialog;
                if (dialog == null) return false;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Hidden).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Hidden).GetValue(dialog)).PerformClick();
                return true;
            });
            return this;
        }

        /// <summary>Picks <paramref name="path"/> in a folder dialog.</summary>
        public Dialogs Folder(string path)
        {
            answers.Enqueue(delegate (Form f)
            {
                FolderBrowserDialog dialog = Owner(f) as FolderBrowserDialog;
                if (dialog == null) return false;
                dialog.SelectedPath = path;
                return Click(f, "OK");
            });
            return this;
        }

        /// <summary>Hands the next form of type <typeparamref name="T"/> to <paramref name="act"/>.</summary>
        public Dialogs Form<T>(Action<T> act) where T : Form
        {
            answers.Enqueue(delegate (Form f)
            {
                T form = f as T;
                if (form == null || !form.Visible) return false;
                act(form);
                return true;
            });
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

        private static bool Click(Control form, string text)
        {
            foreach (Control c in form.Controls)
            {
                if (c is Button && c.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    ((Button)c).PerformClick();
                    return true;
                }
            }
            return false;
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                if (f.GetType().Name == "MessageBoxForm" && f.Tag == null)
                {
                    f.Tag = "seen";
                    Messages.Add((string)f.GetType().GetField("msgbox_text", Hidden).GetValue(f));
                }
                if (answers.Count > 0 && f.Visible && answers.Peek()(f))
                {
                    answers.Dequeue();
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
