/*
 * Builds a tender file for tests as one XML document and turns it into a project file. The
 * constructor fills `Files` with short byte contents and two bills: PBZB.xml holds the evaluation
 * method plus the tender bill, and EcoMain.xml holds the bill alone. Tests may change `Info`
 * (directly or through the indexer), `Files` or the page lists before `Save`, which writes
 * whatever they hold at that moment. `NewContext` gives a test its own temporary folder.
 * `CreateProject` saves the tender into that folder, reads it back and builds a project file
 * beside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace TorveRex.Tests
{
    /// <summary>
    /// Writes tender and clarification files in the layout of README "Tender file layout", and
    /// gives each test its own context and work folder.
    /// </summary>
    public class TestTender
    {
        /// <summary>
        /// Name of the root element that `Save` writes; it is read at each call, so a test can
        /// reassign it first.
        /// </summary>
        public string Root = "ZBFileContent";
        /// <summary>
        /// `Save` writes each pair as one attribute of ZBInfo. `ZBGuid` is drawn per instance, so
        /// two TestTender objects never share it. The three key fields are Base64 of fixed UTF-8
        /// text.
        /// </summary>
        public readonly Dictionary<string, string> Info = new Dictionary<string, string>
        {
            { "XiangMuMC", "测试教学楼工程" }, { "BiaoDuanBM", "BD-2026-001" }, { "BiaoDuanMC", "一标段" },
            { "JianSheDW", "测试建设单位" }, { "ZhaoBiaoDL", "测试招标代理" }, { "AreaName", "DQWeiFang" },
            { "ProjectType", "01" }, { "BiaoDuanType", "01" }, { "UseZBTempCode", "SDSGGZY" },
            { "UseZBTempName", "施工招标文件" }, { "Version", "3.0" }, { "ZBGuid", Guid.NewGuid().ToString() },
            { "ZBREncryptPublicKey", Convert.ToBase64String(Encoding.UTF8.GetBytes("encrypt-key")) },
            { "ZBRPublicKey", Convert.ToBase64String(Encoding.UTF8.GetBytes("public-key")) },
            { "ZBRQianMingBase64", Convert.ToBase64String(Encoding.UTF8.GetBytes("signature")) },
        };

        /// <summary>Files carried in the tender, by name (PBZB.xml, EcoMain.xml, documents, drawings).</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        /// <summary>
        /// Each `FileName` here matches a key the constructor puts into `Files`, so every listed
        /// document also has contents in the Files section.
        /// </summary>
        public readonly List<XElement> ZBFiles = new List<XElement>
        {
            new XElement("ZBFile", new XAttribute("FileName", "招标公告.pdf"), new XAttribute("RealName", "招标公告.pdf"), new XAttribute("FileType", "1"), new XAttribute("FileLX", "1")),
            new XElement("ZBFile", new XAttribute("FileName", "招标文件正文.pdf"), new XAttribute("RealName", "招标文件正文.pdf"), new XAttribute("FileType", "2"), new XAttribute("FileLX", "1")),
        };

        /// <summary>The bid pages the tender prescribes: FileName, DisplayType, FileCatalog.</summary>
        public readonly List<string[]> TBFiles = new List<string[]>
        {
            new[] { "投标函", "25", "1" }, new[] { "投标函正文", "1", "1.1" }, new[] { "投标一览表", "9", "1.2" },
            new[] { "经济标", "3", "2" }, new[] { "已标价工程量清单", "3", "2.1" },
            new[] { "资格审查资料", "5", "3" }, new[] { "企业资料", "5", "3.1" },
        };

        /// <summary>
        /// `CADTenderName` matches the drawing's key in `Files`, which ties the catalogue entry to
        /// its bytes.
        /// </summary>
        public readonly List<XElement> CAD = new List<XElement>
        {
            new XElement("MuLu", new XAttribute("MuLuName", "建筑施工图"), new XAttribute("Xh", "1"),
                new XElement("CAD", new XAttribute("CADTenderName", "首层平面图.dwg"), new XAttribute("CADFileName", "首层平面图"), new XAttribute("NO", "1"), new XAttribute("CADFileLx", "1"))),
        };

        public TestTender()
        {
            // Only the first bytes follow the PDF or DWG form; the rest is plain text.
            Files["招标公告.pdf"] = Encoding.UTF8.GetBytes("%PDF-1.4 招标公告");
            Files["招标文件正文.pdf"] = Encoding.UTF8.GetBytes("%PDF-1.4 招标文件正文");
            Files["首层平面图.dwg"] = Encoding.UTF8.GetBytes("AC1027 drawing");
            // The evaluation method gets the tender bill (`bid` false), whose `BiaoDiXx` replaces
            // the bidder data and whose prices are empty strings.
            XElement pbzb = Pbzb();
            pbzb.Add(Bill(false));
            Files["PBZB.xml"] = Encoding.UTF8.GetBytes(pbzb.ToString());
            // The same tender bill without evaluation data, wrapped in its own `XiangMuInfo`;
            // `Bill` builds new elements on each call, so the two files share no nodes.
            Files["EcoMain.xml"] = Encoding.UTF8.GetBytes(new XElement("XiangMuInfo", Bill(false)).ToString());
        }

        /// <summary>
        /// Reads and writes `Info`. Reading an unknown key throws `KeyNotFoundException`, while
        /// setting one adds it, and `Save` then writes it as an extra attribute.
        /// </summary>
        public string this[string key]
        {
            get { return Info[key]; }
            set { Info[key] = value; }
        }

        /// <summary>The evaluation method: a technical review with two items (the tender's PBZB.xml adds the tender bill).</summary>
        public static XElement Pbzb()
        {
            return new XElement("XiangMuInfo", new XAttribute("ProjectType", "1"),
                new XElement("BiaoShu",
                    new XElement("PFMethod",
                        new XElement("PBBFSet", new XAttribute("Remark", "2:技术标评审")),
                        new XElement("CBPS", new XAttribute("PSType", "2"),
                            new XElement("CBPSMX", new XAttribute("Xh", "1"), new XAttribute("PSYS", "施工方案"), new XAttribute("PSBZ", "方案合理")),
                            new XElement("CBPSMX", new XAttribute("Xh", "2"), new XAttribute("PSYS", "质量措施"), new XAttribute("PSBZ", "措施可行"))),
                        new XElement("XXPS", new XElement("TechPS",
                            new XElement("TechCS", new XAttribute("Xh", "1"), new XAttribute("Psys", "施工方案"), new XAttribute("PSBZ", "")),
                            new XElement("TechCS", new XAttribute("Xh", "2"), new XAttribute("Psys", "质量措施"), new XAttribute("PSBZ", "")))))));
        }

        /// <summary>A bill with one single project of two unit projects, two items each (README layout).</summary>
        public static XElement Bill(bool bid, decimal quantity = 100)
        {
            // The two `KB` rows name `Tbzj` and `Gq` through `AttributeBeiZhu`, which are the
            // attribute names carried by `TouBiaoXx`. `quantity` reaches only the first unit; the
            // second is fixed at 50.
            XElement bill = new XElement("JingJiBiao", new XAttribute("Version", "3.0"), new XAttribute("Gcbh", "BD-2026-001"), new XAttribute("Gcmc", "一标段"),
                new XElement("KBInfo",
                    new XElement("KB", new XAttribute("MC", "投标总价"), new XAttribute("DW", "元"), new XAttribute("Type", "0"), new XAttribute("AttributeBeiZhu", "Tbzj")),
                    new XElement("KB", new XAttribute("MC", "工期"), new XAttribute("DW", "日历天"), new XAttribute("Type", "0"), new XAttribute("AttributeBeiZhu", "Gq"))),
                bid ? new XElement("TouBiaoXx", new XAttribute("Tbr", "测试投标人"), new XAttribute("Tbzj", "3000.00"), new XAttribute("Gq", "180")) : new XElement("BiaoDiXx", new XAttribute("Tbzj", "3200.00")),
                new XElement("Dxgcxx", new XAttribute("Dxgcbh", "01"), new XAttribute("Dxgcmc", "教学楼"),
                    Unit("0101", "土建", quantity, bid), Unit("0102", "安装", 50, bid)));
            return bill;
        }

        private static XElement Unit(string code, string name, decimal quantity, bool bid)
        {
            // Item codes join the unit code and a suffix, e.g. "0101" + "01001" = "010101001". In
            // a bid, the first item's `Zhhj` is quantity × 10, so 100 gives "1000.00" and 50 gives
            // "500.00". The second item is always 20 × 5.00 = "100.00".
            return new XElement("Dwgcxx", new XAttribute("Dwgcbh", code), new XAttribute("Dwgcmc", name), new XAttribute("SoftNum", ""),
                new XElement("Qdxm", new XAttribute("Xh", "1"), new XAttribute("Qdbm", code + "01001"), new XAttribute("Mc", name + "项目一"), new XAttribute("Xmtz", ""), new XAttribute("Dw", "m2"), new XAttribute("Sl", quantity), new XAttribute("Zhdj", bid ? "10.00" : ""), new XAttribute("Zhhj", bid ? (quantity * 10).ToString("0.00") : "")),
                new XElement("Qdxm", new XAttribute("Xh", "2"), new XAttribute("Qdbm", code + "01002"), new XAttribute("Mc", name + "项目二"), new XAttribute("Xmtz", ""), new XAttribute("Dw", "m3"), new XAttribute("Sl", "20"), new XAttribute("Zhdj", bid ? "5.00" : ""), new XAttribute("Zhhj", bid ? "100.00" : "")));
        }

        /// <summary>Writes the tender file to <paramref name="path"/>.</summary>
        public string Save(string path)
        {
            XElement info = new XElement("ZBInfo");
            foreach (KeyValuePair<string, string> pair in Info)
            {
                // Each key must be a valid XML name, or `SetAttributeValue` throws.
                info.SetAttributeValue(pair.Key, pair.Value);
            }
            XElement files = new XElement("Files");
            foreach (KeyValuePair<string, byte[]> file in Files)
            {
                // File contents go in as Base64 text inside a `File` element named by its key.
                files.Add(new XElement("File", new XAttribute("Name", file.Key), Convert.ToBase64String(file.Value)));
            }
            XElement tb = new XElement("TBFileTender");
            foreach (string[] page in TBFiles)
            {
                // `FileLX` is "1" only for pages with `DisplayType` 25, which among the defaults
                // is "投标函". Every page is marked as needing a seal.
                tb.Add(new XElement("TBFile", new XAttribute("FileName", page[0]), new XAttribute("RealName", page[0]), new XAttribute("DisplayType", page[1]),
                    new XAttribute("FileCatalog", page[2]), new XAttribute("FileLX", page[1] == "25" ? "1" : "0"), new XAttribute("IsNeedQianZhang", "1")));
            }
            // Element order here is the order readers meet the sections. `XDocument.Save`
            // overwrites any file already at `path`.
            new XDocument(new XElement(Root, info, files, new XElement("ZBFileTender", ZBFiles), tb, new XElement("ZBFileCAD", CAD),
                new XElement("NetFile", new XElement("ZL", new XAttribute("ZLMC", "项目经理"), new XAttribute("ZLLX", "A1"), new XAttribute("NetType", "1"),
                    new XElement("ZL", new XAttribute("ZLMC", "注册证书"), new XAttribute("ZLLX", "A101"), new XAttribute("Remark", "")))),
                new XElement("ZBExInfo", new XElement("Ex", new XAttribute("KeyName", "招标方式"), new XAttribute("Value", "公开招标"))))).Save(path);
            // Returning the path lets callers save and open in one expression, as `CreateProject`
            // does.
            return path;
        }

        /// <summary>A context on a fresh work folder of its own.</summary>
        public static TBContext NewContext(out string dir)
        {
            // The "N" format gives 32 hex digits without hyphens, so each folder name is unique
            // and path-safe. Nothing here deletes the folder.
            dir = Path.Combine(Path.GetTempPath(), "tbtest", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Every context shares the `BasicDB.Instance` singleton; only the work folder differs.
            return new TBContext(BasicDB.Instance, dir);
        }

        /// <summary>Makes a project file from this tender through the province CreateProject.</summary>
        public string CreateProject(TBContext context, string dir)
        {
            ZBFileInfo zb = ZBFileInfo.CreateInstance(context.Area, "");
            // `Save` must finish first, because `InitFormFile` reads the tender back from
            // tender.SDZF in the same folder.
            zb.InitFormFile(Save(Path.Combine(dir, "tender.SDZF")));
            // The extension comes from the database settings, so the project file carries whatever
            // extension the program expects.
            string project = Path.Combine(dir, "测试工程" + context.BasicDB.ExtendFileName);
            context.ProjectFileInfo.CreateProject(project, zb);
            return project;
        }
    }
}
