/*
 * Reads a tender or clarification XML package. InitFormFile loads the document, copies the ZBInfo
 * attributes into the matching string properties, and unpacks the embedded Base64 files into
 * TmpPath\ZB. The getters then turn sections of the loaded document into new DataViews or nodes,
 * and the technical and opening-list readers load PBZB.xml and EcoMain.xml from that folder.
 * InitFormFile must run before any getter that reads the document, and Close removes the whole
 * temporary folder.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 招标文件/答疑文件读取。文件是 XML：根元素 ZBFileContent（招标）、DYFileContent（答疑）
    /// 或 BDFileContent；ZBInfo 的属性是标段信息，Files 下各 File 是以 Base64 保存的文件，
    /// 展开到 TmpPath\ZB\ 下（PBZB.xml、EcoMain.xml、招标文件、图纸）。
    /// </summary>
    public class ZBFileInfo
    {
        /// <summary>
        /// Set only by InitFormFile; SeparateZBFile and the section getters read it.
        /// </summary>
        private XmlDocument doc;

        /// <summary>
        /// 创建读取对象；tempPath 为空时自选临时目录
        /// </summary>
        public static ZBFileInfo CreateInstance(string area, string tempPath)
        {
            ZBFileInfo info = new ZBFileInfo();
            // A blank tempPath gives a new folder, named by a fresh Guid, under the system temp
            // folder, so separate instances don't share files.
            info.TmpPath = string.IsNullOrEmpty(tempPath) ? Path.Combine(Path.GetTempPath(), "TorveRex", Guid.NewGuid().ToString()) : tempPath;
            return info;
        }

        /// <summary>
        /// 读取文件并展开其中的文件
        /// </summary>
        public void InitFormFile(string filePath)
        {
            ZBFilePath = filePath;
            doc = new XmlDocument();
            // With a null resolver, external resources referenced by the document are not fetched
            // during Load.
            doc.XmlResolver = null;
            doc.Load(filePath);
            // ZBInfo must exist under the root element; otherwise info is null and reading its
            // attributes throws.
            XmlElement info = (XmlElement)doc.DocumentElement.SelectSingleNode("ZBInfo");
            // Every string property with a public setter gets the attribute of the same name, and
            // a missing attribute gives an empty string. Properties with private setters, such as
            // TmpPath and PBZBPath, are skipped because GetSetMethod returns only public setters.
            foreach (System.Reflection.PropertyInfo prop in typeof(ZBFileInfo).GetProperties())
            {
                if (prop.PropertyType == typeof(string) && prop.GetSetMethod() != null)
                {
                    prop.SetValue(this, info.GetAttribute(prop.Name));
                }
            }
            if (info.HasAttribute("MultBiaoDuanNo"))
            {
                // The value is split on semicolons, so "01;02" gives two entries. Without the
                // attribute, the array stays null.
                MultBiaoDuanNo = info.GetAttribute("MultBiaoDuanNo").Split(';');
            }
            SeparateZBFile();
        }

        /// <summary>
        /// 把文件展开到 TmpPath\ZB\
        /// </summary>
        public void SeparateZBFile()
        {
            string dir = Path.Combine(TmpPath, "ZB");
            Directory.CreateDirectory(dir);
            foreach (XmlElement file in doc.DocumentElement.SelectNodes("Files/File"))
            {
                // Each File element gives the file name in its Name attribute and the Base64
                // content in its text. Files with the same name overwrite one another.
                File.WriteAllBytes(Path.Combine(dir, file.GetAttribute("Name")), Convert.FromBase64String(file.InnerText));
            }
            // When the package has no PBZB.xml, PBZBPath is an empty string rather than null;
            // GetTechPS tests for that.
            PBZBPath = File.Exists(Path.Combine(dir, "PBZB.xml")) ? Path.Combine(dir, "PBZB.xml") : "";
        }

        /// <summary>
        /// 删除展开的文件
        /// </summary>
        public void Close()
        {
            if (Directory.Exists(TmpPath))
            {
                // The folder is deleted recursively, even when it was a folder supplied by the
                // caller through tempPath.
                Directory.Delete(TmpPath, true);
            }
        }

        public string TmpPath { get; private set; }
        public string ZBFilePath { get; private set; }
        public string PBZBPath { get; private set; }
        public string[] MultBiaoDuanNo { get; private set; }
        public string BiaoDuanBM { get; set; }
        public string BiaoDuanMC { get; set; }
        public string XiangMuMC { get; set; }
        public string JianSheDW { get; set; }
        public string ZhaoBiaoDL { get; set; }
        public string AreaName { get; set; }
        public string ProjectType { get; set; }
        public string BiaoDuanType { get; set; }
        public string UseZBTempCode { get; set; }
        public string UseZBTempName { get; set; }
        public string Version { get; set; }
        public string ZBGuid { get; set; }
        public string TechAB { get; set; }
        public string IsAllowZGYS { get; set; }
        public string TechPFLX { get; set; }
        public string ZBMoBanFileName { get; set; }
        public string ZBQDFileName { get; set; }
        public string ZBQDPDFFileName { get; set; }
        public string ZBDYFileName { get; set; }
        public string ZBREncryptPublicKey { get; set; }
        public string ZBRPublicKey { get; set; }
        public string ZBRQianMingBase64 { get; set; }

        /// <summary>
        /// 元素 path 下各子元素的属性组成的表；binColumn 列取子元素的 Base64 内容
        /// </summary>
        private DataView Rows(string path, string binColumn, params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
            {
                table.Columns.Add(column);
            }
            if (binColumn != null)
            {
                // The binary column is typed byte[] and is added after the text columns. When the
                // element's text is empty, that column stays DBNull.
                table.Columns.Add(binColumn, typeof(byte[]));
            }
            foreach (XmlElement item in doc.DocumentElement.SelectNodes(path))
            {
                DataRow row = table.NewRow();
                foreach (string column in columns)
                {
                    // Missing attributes become empty strings.
                    row[column] = item.GetAttribute(column);
                }
                if (binColumn != null && item.InnerText.Length > 0)
                {
                    row[binColumn] = Convert.FromBase64String(item.InnerText);
                }
                table.Rows.Add(row);
            }
            return table.DefaultView;
        }

        /// <summary>
        /// 招标文件（FileName 为 ZB 目录下的文件）
        /// </summary>
        public DataView GetZBFileTender()
        {
            return Rows("ZBFileTender/ZBFile", null, "FileName", "RealName", "FileType", "FileLX");
        }

        /// <summary>
        /// 招标文件规定的投标文件（每次调用返回新的视图）
        /// </summary>
        public DataView GetTBFileTender()
        {
            return Rows("TBFileTender/TBFile", "BinFile", "DisplayType", "FileName", "RealName", "FileLX", "FileCatalog", "IsNeedQianZhang");
        }

        /// <summary>
        /// 列在 DisplayType 10 下的其他文件
        /// </summary>
        public DataView GetTBFileTenderOther()
        {
            return Rows("TBFileTenderOther/TBFile", "BinFile", "FileName", "RealName", "FileCatalog");
        }

        public XmlNode GetZBFileCAD()
        {
            return Node("ZBFileCAD");
        }

        /// <summary>
        /// 招标文件要求的会员库资料
        /// </summary>
        public XmlNode GetNetFile()
        {
            return Node("NetFile");
        }

        /// <summary>
        /// 招标文件的扩展信息（KeyName、Value）
        /// </summary>
        public DataView GetZBExInfo()
        {
            return Rows("ZBExInfo/Ex", null, "KeyName", "Value");
        }

        private XmlNode Node(string name)
        {
            // A missing section yields a new empty element created by the document but not
            // attached to it, so callers never receive null.
            return doc.DocumentElement.SelectSingleNode(name) ?? doc.CreateElement(name);
        }

        /// <summary>
        /// 技术标评审项（评标办法 TechPS 下的 Psys）
        /// </summary>
        public DataView GetTechPS()
        {
            DataTable table = new DataTable();
            table.Columns.Add("PSYS");
            if (PBZBPath != "")
            {
                XmlDocument pbzb = new XmlDocument();
                pbzb.Load(PBZBPath);
                // Items are read by an absolute path under XiangMuInfo, so a PBZB.xml with a
                // different root gives an empty table.
                foreach (XmlElement item in pbzb.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS/TechCS"))
                {
                    table.Rows.Add(item.GetAttribute("Psys"));
                }
            }
            return table.DefaultView;
        }

        /// <summary>
        /// 开标一览表各项（经济标 EcoMain.xml 中的 KBInfo），没有时为 null
        /// </summary>
        public XmlNode GetKBInfo()
        {
            string path = Path.Combine(TmpPath, "ZB", "EcoMain.xml");
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument eco = new XmlDocument();
            eco.Load(path);
            // Each call loads the file anew. The KBInfo under a XiangMuInfo root is tried first,
            // then the one under a JingJiBiao root, and the result is null when neither exists.
            return eco.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo") ?? eco.SelectSingleNode("/JingJiBiao/KBInfo");
        }
    }
}
