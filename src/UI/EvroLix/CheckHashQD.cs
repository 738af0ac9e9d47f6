/*
 * Unpacks a zlib-compressed file into XML in the temp folder and, unless ztbFlag is 1, checks an
 * RSA signature over it before returning the XML path. GetXmlFromFile splits off the trailing
 * 128-byte signature, decompresses the rest, and builds an 80-character hash text from two
 * uppercase SHA-1 hex strings. CheckHash loads a public key from an embedded resource and passes
 * that text to the native verifier. Both temp file names are fixed, so each call overwrites the
 * previous output.
 */
using System;
using System.Text;
using System.IO;


namespace TorveRex.UI.EvroLix
{
    public class CheckHashQD
    {
        /// <summary>
        /// Native verifier; CheckHash treats a return of 0 as a valid signature over plainLen bytes
        /// of plain.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("EP_WPF_ZJ_NET_32.dll", EntryPoint = "EPVerify")]
        private static extern UInt32 Verify(int digestAlgorithm, byte[] plain, UInt32 plainLen, byte[] signature, UInt32 signatureLen, ref R_RSA_PUBLIC_KEY publicKey);


        /// <summary>
        /// Returns the path of the decompressed XML file, or an empty string after showing a
        /// message box on failure. When ztbFlag is 1 the file is decompressed as is and returned
        /// unchecked; any other value expects the last 128 bytes to be the signature.
        /// </summary>
        public string GetXmlFromFile(String file,int ztbFlag)
        {
            try
            {
                byte[] totalData = GetFileData(file);
                // A file shorter than 128 bytes makes this length negative, which throws into the
                // catch block; a null from GetFileData also throws here.
                byte[] goodData = new byte[totalData.Length - 128];
                byte[] sigBytes = new byte[128];
                if (ztbFlag != 1)
                {
                    Array.Copy(totalData, 0, goodData, 0, totalData.Length - 128);
                    Array.Copy(totalData, goodData.Length, sigBytes, 0, 128);
                    // The payload without its signature goes to a fixed temp file, and that path
                    // replaces the input path for decompression.
                    file = Path.Combine(Path.GetTempPath(), "EZBar.zlib");
                    WriteByteToFile(goodData, file);
                }
                string xmlFile = Path.Combine(Path.GetTempPath(), "EZBar.dat");
                DelSole.DotZLibCompressor.DotZLib.Decompress(file, xmlFile);
                if (File.Exists(xmlFile))
                {
                    if (ztbFlag != 1)
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.Load(xmlFile);
                        System.Xml.XmlNode jingjiBiao = doc.SelectSingleNode("JingJiBiao");
                        string gcmc = jingjiBiao.Attributes.GetNamedItem("Gcmc").Value;

                        string tbzj = "";

                        // The second half of the signed text is the Tbzj attribute of the first
                        // TouBiaoXx element when ztbFlag is 2, otherwise of the first BiaoDiXx
                        // element; a missing element throws and is reported by the catch block.
                        if (ztbFlag == 2)
                        {
                            System.Xml.XmlNodeList nodelist1 = jingjiBiao.SelectNodes("//JingJiBiao/TouBiaoXx");
                            System.Xml.XmlElement node1 = nodelist1.Item(0) as System.Xml.XmlElement;
                            tbzj = node1.GetAttribute("Tbzj");


                        }
                        else
                        {
                            System.Xml.XmlNodeList nodelist1 = jingjiBiao.SelectNodes("//JingJiBiao/BiaoDiXx");
                            System.Xml.XmlElement node1 = nodelist1.Item(0) as System.Xml.XmlElement;
                            tbzj = node1.GetAttribute("Tbzj");
                        }
                        string sp = gcmc + tbzj;
                        string xmlsp = Sha1(sp);
                        string xmlsp2 = Sha1(goodData);
                        // Each hex string is 40 characters, so xmlhash is 80 characters, matching
                        // the 80 bytes CheckHash copies.
                        string xmlhash = xmlsp + xmlsp2;

                        if (CheckHash(xmlhash, sigBytes))
                        {

                            return xmlFile;

                           
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("所选文件不符合规范！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            
                            return string.Empty;
                            
                        }
                    }
                    // Reached only when ztbFlag is 1.
                    return xmlFile;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("所选文件不是规范的招投标接口文件！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                
                return string.Empty;
            }



        }

        /// <summary>
        /// Reads the whole file with one Read call; a failure opening the file propagates to the
        /// caller, while a failure during reading returns null.
        /// </summary>
        protected static byte[] GetFileData(String fileUrl)
        {
            FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] buffur = new byte[fs.Length];
                fs.Read(buffur, 0, (int)fs.Length);

                return buffur;
            }
            catch (Exception)
            {
                return null;

            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Creates or overwrites fileName, returning false if opening or writing throws; the stream
        /// is closed either way.
        /// </summary>
        public static bool WriteByteToFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                pFileStream = new FileStream(fileName, FileMode.Create);

                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (pFileStream != null)
                    pFileStream.Close();
            }

            return true;
        }

        /// <summary>
        /// Returns the SHA-1 of the UTF-8 bytes as 40 uppercase hex characters, two per byte; the
        /// byte overload uses the same format.
        /// </summary>
        protected static string Sha1(string str)
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(data);
            var sb = new StringBuilder();
            foreach (var chr in hash)
                sb.Append(chr.ToString("X2"));
            return sb.ToString();
        }

        protected static string Sha1(byte[] fileInfo)
        {
            byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(fileInfo);
            var sb = new StringBuilder();
            foreach (var chr in hash)
                sb.Append(chr.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// The two arrays are marshalled inline as fixed 128-byte blocks, so each must hold exactly
        /// 128 bytes.
        /// </summary>
        public struct R_RSA_PUBLIC_KEY
        {
            public UInt32 bits;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] modulus;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] exponent;
        }

        /// <summary>
        /// Verifies outBuff as a 128-byte signature over the first 80 bytes of hash in
        /// Encoding.Default; a shorter hash throws an IndexOutOfRangeException.
        /// </summary>
        public static bool CheckHash(string hash, byte[] outBuff)
        {
            Int64 s = 0;
            byte[] Plain, PlainData;
            byte[] hd = Encoding.Default.GetBytes(hash);
            Plain = new byte[81];

            Plain[0] = 0;

            // Bytes go to offsets 1 to 80 and are then shifted down by one, so the first 80 bytes
            // of Plain equal hd[0] to hd[79]; only those 80 are passed to Verify.
            for (int i = 1; i <= 80; i++)
            {
                Plain[i] = hd[i - 1];
            }

            // The PublicKey resource must hold at least 256 bytes: the first 128 become the
            // modulus, the next 128 the exponent.
            Stream outstream = new MemoryStream(Properties.Resources.PublicKey);
            BinaryReader inStream = new BinaryReader(outstream);
            inStream.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            PlainData = new byte[inStream.BaseStream.Length - 1 + 1];
            PlainData = inStream.ReadBytes((int)inStream.BaseStream.Length);

            inStream.Close();
            inStream = null;
            outstream.Close();
            outstream.Dispose();
            outstream = null;

            R_RSA_PUBLIC_KEY mypublickey;
            mypublickey.bits = 1024;
            mypublickey.modulus = new byte[128];
            mypublickey.exponent = new byte[128];
            for (int d = 0; d <= 127; d++)
            {
                mypublickey.modulus[d] = PlainData[d];
            }
            for (int d = 128; d <= 255; d++)
            {
                mypublickey.exponent[d - 128] = PlainData[d];
            }

            for (int d = 1; d <= 80; d++)
            {
                Plain[d - 1] = Plain[d];
            }

            // A native result of 0 means the signature matched; any other value returns false.
            s = (Int64)Verify(26, Plain, 80, outBuff, 128, ref mypublickey);

            if (s == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


    }
}
