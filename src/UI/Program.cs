/*
 * Starts the Windows Forms application with one TBContext, built over BasicDB.Instance, whose work
 * folder is TorveRex under the user's local application data, and runs the main window on that
 * context.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string workPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TorveRex");
            TBContext context = new TBContext(BasicDB.Instance, workPath);
            Application.Run(new frmHomeBase(context));
        }
    }
}
