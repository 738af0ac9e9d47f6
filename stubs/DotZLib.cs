// Stand-in for DelSole.DotZLibCompressor: zlib streams, handed to SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace DelSole.DotZLibCompressor
{
    public static class DotZLib
    {
        public static void Compress(string srcFile, string destFile)
        {
            byte[] data = File.ReadAllBytes(srcFile);
            using (var output = new MemoryStream())
            {
                using (var zlib = new DeflaterOutputStream(output))
                {
                    zlib.Write(data, 0, data.Length);
                }
                File.WriteAllBytes(destFile, output.ToArray());
            }
        }

        public static void Decompress(string srcFile, string destFile)
        {
            byte[] data = File.ReadAllBytes(srcFile);
            using (var input = new InflaterInputStream(new MemoryStream(data)))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                File.WriteAllBytes(destFile, output.ToArray());
            }
        }
    }
}
