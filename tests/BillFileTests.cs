/*
 * Checks, without a project, how CheckHashQD reads a picked interface file and how ComFunction
 * checks a bill and a bid manifest against the schema chosen by a code. Each test writes its input
 * to a temporary place and deletes it in finally, and any expected message box is answered through
 * Dialogs.
 */
using System;
using System.IO;
using System.Linq;
using TorveRex.Bizlogic;
using TorveRex.UI.EvroLix;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// The bill file checks that run without a project: the interface file unpack and signature
    /// check (native stand-ins), and the schema checks of the bill and of the bid manifest.
    /// </summary>
    public class BillFileTests
    {
        /// <summary>
        /// One small bill with a single project, unit and item chain; valid for CheckQDXML and a
        /// wrong root for CheckXML.
        /// </summary>
        private const string Bill = "<JingJiBiao Version=\"3.0\" Gcbh=\"BD-01\" Gcmc=\"示例标段\" Tbzj=\"100\">"
            + "<TouBiaoXx Tbr=\"某公司\" Tbzj=\"100\"/><Dxgcxx Dxgcbh=\"01\" Dxgcmc=\"一号楼\">"
            + "<Dwgcxx Dwgcbh=\"0101\" Dwgcmc=\"土建\"><Qdxm Xh=\"1\" Qdbm=\"010101001001\" Mc=\"平整场地\" Dw=\"m2\" Sl=\"1\"/></Dwgcxx>"
            + "</Dxgcxx></JingJiBiao>";

        /// <summary>
        /// A small manifest rooted at XiangMuInfo; valid for CheckXML and a wrong root for
        /// CheckQDXML.
        /// </summary>
        private const string Manifest = "<XiangMuInfo xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" XiangMuMC=\"项目\" BiaoDuanBM=\"BD-01\" BiaoDuanMC=\"示例标段\" Version=\"3.0\">"
            + "<JingJiBiao DataType=\"qdz\"/><BiaoShu CreatBiaoShuDate=\"2024-01-01T00:00:00\"><TBFiles Xh=\"1\" FileName=\"投标函\"/></BiaoShu>"
            + "<TBInfo Xh=\"1\" Key=\"投标总价\" Value=\"100\" KeyExt=\"元\"/></XiangMuInfo>";

        /// <summary>
        /// Flag 1 with a compressed bill reads it back; flag 2 with 128 bytes appended is refused;
        /// plain text is refused as not an interface file.
        /// </summary>
        [Theory]
        [InlineData(1, "bill", "")]
        [InlineData(2, "signed bill", "所选文件不符合规范！")]
        [InlineData(1, "text", "所选文件不是规范的招投标接口文件！")]
        public void TheInterfaceFileIsUnpackedAndItsSignatureChecked(int ztbFlag, string content, string message)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "投标清单.sdsltb");
                File.WriteAllText(file, content == "text" ? "not a bill" : Bill);
                if (content != "text")
                {
                    // Compresses the file in place, giving the packed form the reader expects.
                    DelSole.DotZLibCompressor.DotZLib.Compress(file, file);
                }
                if (content == "signed bill")
                {
                    byte[] signature = new byte[128];
                    // Seed 1 makes the appended bytes the same on every run.
                    new Random(1).NextBytes(signature);
                    File.WriteAllBytes(file, File.ReadAllBytes(file).Concat(signature).ToArray());
                }
                byte[] picked = File.ReadAllBytes(file);
                string xml;
                using (Dialogs dialogs = message == "" ? new Dialogs() : new Dialogs().Message("OK"))
                {
                    // Returns the path of the unpacked XML on success and an empty string on
                    // refusal.
                    xml = new CheckHashQD().GetXmlFromFile(file, ztbFlag);
                    Assert.Equal(message == "" ? new string[0] : new[] { message }, dialogs.Messages);
                }
                // The picked file is read, never rewritten: a second open finds it as it was.
                Assert.Equal(picked, File.ReadAllBytes(file));
                if (message == "")
                {
                    Assert.Equal(Bill, File.ReadAllText(xml));
                }
                else
                {
                    Assert.Equal("", xml);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData("CheckQDXML", "109", Bill, "")]
        [InlineData("CheckXML", "15", Manifest, "")]
        [InlineData("CheckQDXML", "223", "<JingJiBiao Gcbh=\"1\" Gcmc=\"标段\"><Dxgcxx Dxgcbh=\"01\"/></JingJiBiao>", "Dxgcmc")]
        [InlineData("CheckQDXML", "197", Manifest, "根节点不是JingJiBiao")]
        [InlineData("CheckXML", "134", Bill, "根节点不是XiangMuInfo")]
        [InlineData("CheckQDXML", "69", "not a bill", "Data at the root level is invalid")]
        public void TheBillAndTheManifestAreCheckedAgainstTheSchemaOfTheirCode(string check, string code, string xml, string error)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, xml);
                ComFunction com = new ComFunction();
                // Both checks take the same arguments; an empty string back means the file passed.
                string result = check == "CheckXML"
                    ? com.CheckXML(null, file, code, "1", "1", "")
                    : com.CheckQDXML(null, file, code, "1", "1", "");
                if (error == "")
                {
                    Assert.Equal("", result);
                }
                else
                {
                    Assert.Contains(error, result);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
