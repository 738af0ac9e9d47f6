using System;

namespace TorveRex.Bizlogic.qqd
{
    /// <summary>
    /// 计价软件 .qdz 清单文件
    /// </summary>
    public static class QDqdz
    {
        /// <summary>
        /// 把 .qdz 文件转为含 .mdb 的 zip
        /// </summary>
        public static void OutZip(string qdzPath, string zipPath)
        {
            throw new NotImplementedException();
        }
    }
}
