/*
 * Builds zip archives with SharpZipLib's ZipOutputStream, one entry per listed file, and extracts
 * them with FastZip; both directions take an optional password.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// zip 压缩/解压（可带密码），由 SharpZipLib 完成
    /// </summary>
    public class ZipFile
    {
        /// <summary>
        /// 把 files 压入 zipFile，条目名为相对 baseDir 的路径
        /// </summary>
        public void MakeZipFile(string baseDir, string[] files, string zipFile, int level, string password = "", string comment = "", bool flat = false)
        {
            string root = Path.GetFullPath(baseDir);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                // level is SharpZipLib's 0 to 9 scale, where 0 stores without compression.
                zip.SetLevel(level);
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                if (!string.IsNullOrEmpty(comment))
                {
                    zip.SetComment(comment);
                }
                foreach (string file in files)
                {
                    string full = Path.GetFullPath(file);
                    // With baseDir /w and file /w/sub/a.txt, the entry is sub/a.txt; flat, or a
                    // file outside baseDir, gives just a.txt.
                    string name = flat || !full.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                        ? Path.GetFileName(full)
                        : full.Substring(root.Length).TrimStart('/', '\\');
                    ZipEntry entry = new ZipEntry(ZipEntry.CleanName(name.Replace('\\', '/')));
                    // Each entry keeps the file's last write time.
                    entry.DateTime = File.GetLastWriteTime(full);
                    zip.PutNextEntry(entry);
                    using (FileStream fs = File.OpenRead(full))
                    {
                        fs.CopyTo(zip);
                    }
                    zip.CloseEntry();
                }
            }
        }

        public void UnZipFile(string zipFile, string destDir, string password)
        {
            // An empty password is passed as null, meaning no password, and the null filter
            // extracts every entry.
            new FastZip { Password = string.IsNullOrEmpty(password) ? null : password }.ExtractZip(zipFile, destDir, null);
        }
    }
}
