using System;
using System.IO;

namespace TorveRex.Bizlogic.qqd
{
    /// <summary>
    /// 计价软件 .qdz 清单文件：4 位版本号、2 位工程类型的文件头，其后是含 .mdb 的 zip
    /// </summary>
    public static class QDqdz
    {
        /// <summary>
        /// 把 .qdz 文件转为含 .mdb 的 zip；不是 .qdz 时抛出异常
        /// </summary>
        public static void OutZip(string qdzPath, string zipPath)
        {
            byte[] data = File.ReadAllBytes(qdzPath);
            bool isQdz = data.Length > 8 && data[6] == 'P' && data[7] == 'K';
            for (int i = 0; isQdz && i < 6; i++)
            {
                isQdz = data[i] >= '0' && data[i] <= '9';
            }
            if (!isQdz)
            {
                throw new InvalidDataException("不是有效的qdz清单文件");
            }
            using (FileStream fs = new FileStream(zipPath, FileMode.Create))
            {
                fs.Write(data, 6, data.Length - 6);
            }
        }
    }
}
