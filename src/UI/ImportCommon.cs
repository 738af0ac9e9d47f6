/*
 * Creates an empty check database at a given path, replacing any file already there. SQLite
 * databases are built from a script, and Access databases are copied from a template file.
 */
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI
{
    /// <summary>
    /// 清标库模板：随程序提供的空库复制到清标时使用的位置（覆盖原有文件）
    /// </summary>
    public static class ImportCommon
    {
        /// <summary>
        /// SQLite 清标库：由 Template\Check.sql 建立
        /// </summary>
        public static void CopyDB2(string targetPath)
        {
            // The target folder is created first, since neither step creates it.
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            TBContext.CreateDBFromScript(Path.Combine(Application.StartupPath, "Template", "Check.sql"), targetPath);
        }

        /// <summary>
        /// Access 清标库：复制 Template\Check.mdb
        /// </summary>
        public static void CopyDB(string targetPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            // The true flag overwrites an existing file.
            File.Copy(Path.Combine(Application.StartupPath, "Template", "Check.mdb"), targetPath, true);
        }
    }
}
