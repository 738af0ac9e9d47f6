/*
 * Static helpers over System.IO for files and folders, plus a thin copy wrapper. They delete a
 * file only when present, move over an existing target, find a free file name, empty or create a
 * folder, and copy a folder tree under another folder.
 */
using System.IO;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public class FileOpi
    {
        public void Copy(string source, string dest, bool overwrite)
        {
            File.Copy(source, dest, overwrite);
        }

        public static void Delete(string file)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public static bool Exists(string file)
        {
            return File.Exists(file);
        }

        public static void Move(string source, string dest)
        {
            // The target is deleted first, since File.Move fails when the destination exists.
            Delete(dest);
            File.Move(source, dest);
        }

        /// <summary>
        /// 与 path 同名但尚不存在的文件名（必要时加序号）
        /// </summary>
        public static string GetAvailableFileName(string path)
        {
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            string result = path;
            // Counts up until neither a file nor a folder has the name; with a.zip and a(1).zip
            // taken, the result is a(2).zip. A free path is returned unchanged.
            for (int i = 1; File.Exists(result) || Directory.Exists(result); i++)
            {
                result = Path.Combine(dir, name + "(" + i + ")" + ext);
            }
            return result;
        }
    }

    /// <summary>
    /// 目录操作
    /// </summary>
    public static class DirectoryOpi
    {
        /// <summary>
        /// 清空目录（不存在时建立）
        /// </summary>
        public static void TruncateDirPath(string dir, bool flag)
        {
            // The folder itself is kept and is created only when missing, so it always exists
            // afterwards.
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    File.Delete(file);
                }
                foreach (string sub in Directory.GetDirectories(dir))
                {
                    Directory.Delete(sub, true);
                }
            }
            Directory.CreateDirectory(dir);
        }

        public static bool Exists(string dir, bool create)
        {
            if (!Directory.Exists(dir) && create)
            {
                Directory.CreateDirectory(dir);
            }
            return Directory.Exists(dir);
        }

        /// <summary>
        /// 把目录 srcDir 以原名复制到 destParentDir 下
        /// </summary>
        public static void Copy(string srcDir, string destParentDir, bool overwrite)
        {
            // Trailing separators are trimmed, so src/ still yields the name src.
            string target = Path.Combine(destParentDir, Path.GetFileName(Path.GetFullPath(srcDir).TrimEnd('/', '\\')));
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(srcDir))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), overwrite);
            }
            foreach (string sub in Directory.GetDirectories(srcDir))
            {
                // Each subfolder recurses with the new target as its parent; src/s ends up at
                // destParentDir/src/s.
                Copy(sub, target, overwrite);
            }
        }
    }
}
