/*
 * Exposes the verification key bytes embedded in the assembly as
 * TorveRex.Properties.PublicKey.bin. Each read reopens the resource and returns a new array.
 */
using System.IO;

namespace TorveRex.Properties
{
    /// <summary>
    /// 程序资源
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 清单接口文件验签公钥（RSA-1024：128 字节模数，128 字节指数）
        /// </summary>
        internal static byte[] PublicKey
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("TorveRex.Properties.PublicKey.bin"))
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
