// The UI namespaces write Golobal.Log too; this alias lets them reach the same class.
global using Golobal = TorveRex.Bizlogic.Golobal;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TorveRex.Bizlogic.Golobal
{
    /// <summary>
    /// 日志：按天写入程序目录下 Log\yyyyMMdd.log
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Shared by every level, so appends from threads in this process do not interleave in the
        /// daily file.
        /// </summary>
        private static readonly object locker = new object();

        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        public static void Error(string message, Exception ex)
        {
            Write("ERROR", message, ex);
        }

        /// <summary>
        /// The line is built outside the lock, so only the file append is serialized. It starts
        /// with the millisecond timestamp and the level in brackets.
        /// </summary>
        private static void Write(string level, string message, Exception ex)
        {
            // Only IOException from creating the folder or appending is swallowed, so the caller
            // never sees it; other exception types still reach the caller.
            try
            {
                string dir = Path.Combine(Application.StartupPath, "Log");
                Directory.CreateDirectory(dir);
                StringBuilder line = new StringBuilder();
                line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(" [").Append(level).Append("] ").Append(message);
                if (ex != null)
                {
                    // A given exception's full ToString text, with its stack trace, goes on the
                    // following lines.
                    line.AppendLine().Append(ex);
                }
                line.AppendLine();
                lock (locker)
                {
                    // The file name comes from the current day, so each day starts a new file.
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"), line.ToString(), Encoding.UTF8);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
