/*
 * Shared base for building tender files. Subclasses implement CreatXMLFilesV30 and call the
 * protected helpers to write page contents, technical attachments, scans and member records under
 * TempPath or a given folder, describing them as elements of one XmlDocument. FileElement is the
 * common last step: it writes the bytes, signs them when a certificate is present, and either
 * embeds a zipped base64 copy or records a hash. genType decides whether the bill is added.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 生成投标文件：各省的子类写出清单 TB.xml 并打包，这里是它们共用的部分
    /// </summary>
    public class BiaoShuManage
    {
        /// <summary>
        /// Only 其他样式 is tested here, and it makes ComBineJingJiBiao30 skip the bill.
        /// </summary>
        public enum GenType
        {
            正常生成,
            其他样式,
            全部生成
        }

        public GenType genType = GenType.正常生成;

        /// <summary>
        /// 生成用的临时目录
        /// </summary>
        protected string TempPath;

        public BiaoShuManage(TBContext TBContext)
        {
            this.TBContext = TBContext;
        }

        protected TBContext TBContext { get; private set; }

        /// <summary>
        /// 生成投标文件，返回校验码；由各省实现
        /// </summary>
        public virtual string CreatXMLFilesV30(string xmlPath, DataTable KBYLB)
        {
            // The base always throws, so callers need a subclass that overrides it.
            throw new NotSupportedException("本地区没有投标文件的生成方法");
        }

        /// <summary>
        /// 经济标：清单回传文件（bts）写为 JingJibiao\Echo.xml，根下加 JingJiBiao 结点，返回其中的投标总价；
        /// 没有清单或生成其他样式（不带经济标）时不加
        /// </summary>
        protected virtual string ComBineJingJiBiao30(XmlDocument MainXML, XmlNode rootXML, byte[] bts, DataTable KBYLB)
        {
            // Progress is reported at 30 even when nothing is added.
            TBContext.FireDoProcess("整合经济标", 30M);
            if (bts == null || bts.Length == 0 || genType == GenType.其他样式)
            {
                return "";
            }
            // The JingJiBiao node stays empty and only marks that a bill exists, while the bill
            // content goes to Echo.xml.
            rootXML.AppendChild(MainXML.CreateElement("JingJiBiao"));
            Directory.CreateDirectory(TempPath + "\\JingJibiao");
            string echo = TempPath + "\\JingJibiao\\Echo.xml";
            File.WriteAllBytes(echo, bts);
            // The total is read back from the file that was just written.
            return GetTBZJ(echo);
        }

        /// <summary>
        /// 清单 XML 中的投标总价（TouBiaoXx 的 Tbzj，没有时取根的 Tbzj），都没有时为空串
        /// </summary>
        public virtual string GetTBZJ(string strFilePath)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(strFilePath);
            // TouBiaoXx comes first; ExcelQDImportPanel writes the same total in both places.
            XmlNode tbzj = doc.SelectSingleNode("/JingJiBiao/TouBiaoXx/@Tbzj") ?? doc.SelectSingleNode("/JingJiBiao/@Tbzj");
            return tbzj == null ? "" : tbzj.Value;
        }

        /// <summary>
        /// 会员库资料结点：只有个别地区（子类）带，其余为 null
        /// </summary>
        protected virtual XmlElement CreatXMLNetFileInfo(XmlDocument MainXML)
        {
            // Callers must handle null from the base.
            return null;
        }

        protected XmlAttribute CreateAttrib(XmlDocument doc, string name, object value)
        {
            XmlAttribute attr = doc.CreateAttribute(name);
            // Convert.ToString turns null into "", so attributes are never null.
            attr.Value = Convert.ToString(value);
            return attr;
        }

        /// <summary>
        /// 开标项中名称为 key 的值，没有时为空串
        /// </summary>
        protected string GetExtValue(DataTable KBYLB, string key)
        {
            // The first row whose key matches wins, and the table needs key and value columns.
            foreach (DataRow row in KBYLB.Rows)
            {
                if (row["key"].ToString() == key)
                {
                    return row["value"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// 一个投标文件页面的 TBFiles 结点：页面的 PDF（没有时为保存的文件）写入 BiaoShuPath；页面没有内容时返回 null
        /// </summary>
        protected XmlNode CreatXMLElt(XmlDocument MainXML, string FileName, string FileLX, string DisplayType, string FileCatalog, string BiaoShuPath)
        {
            // Sorted by the newest round, then by the latest ID, so files[0] is the most recent
            // record.
            DataView files = TBContext.ProjectFileInfo.ExecuteDataView("select * from TBFiles where RealName=@p0 and FileCatalog=@p1 order by ZBDYTimes desc, ID desc", FileName, FileCatalog);
            if (files.Count == 0)
            {
                return null;
            }
            // The order is: PDF bytes stored in the record, then the generated PDF file, then the
            // saved original. Only the last keeps its own extension and FileType, while the PDF
            // cases use ".pdf" and "1".
            byte[] content = files[0]["PDFFile"] as byte[];
            string pdf = TBContext.ProjectFileInfo.GetPDFFile(FileName, FileCatalog);
            // GetPDFFile returns "" when no PDF exists.
            if ((content == null || content.Length == 0) && pdf != "")
            {
                content = File.ReadAllBytes(pdf);
            }
            string ext = ".pdf";
            string fileType = "1";
            if (content == null || content.Length == 0)
            {
                string path = TBContext.ProjectFileInfo.GetFile(FileName, FileCatalog, true);
                if (!File.Exists(path))
                {
                    return null;
                }
                content = File.ReadAllBytes(path);
                ext = Path.GetExtension(files[0]["FileName"].ToString());
                fileType = files[0]["FileType"].ToString();
            }
            return FileElement(MainXML, FileName, ComFunction.ReplaceFileName(FileName) + ext, content, fileType, FileLX, FileCatalog, BiaoShuPath);
        }

        /// <summary>
        /// 技术标的附件或图表（TechPDFFile 中的文件），没有该文件时返回 null
        /// </summary>
        protected virtual XmlElement CreatTechOtherXMLElt(XmlDocument MainXML, string NodeName, string FileName, string nFileCatalog, string TBFileLx, string BiaoShuPath = "")
        {
            DataView dvwPDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechPDFFile where FileName=@p0", FileName ?? "");
            if (dvwPDF.Count == 0)
            {
                return null;
            }
            string fileType = dvwPDF[0]["FileType"].ToString();
            // FileType "2" becomes .dwg, "3" becomes .dwf, and anything else becomes .pdf.
            string ext = fileType == "2" ? ".dwg" : fileType == "3" ? ".dwf" : ".pdf";
            byte[] content = dvwPDF[0]["PDFFile"] as byte[];
            if (content == null || content.Length == 0)
            {
                // Falls back to the saved file named after the node under Tech; File.ReadAllBytes
                // throws if it is missing too.
                content = File.ReadAllBytes(TBContext.TemplateSavaPath + "Tech\\" + NodeName);
            }
            XmlElement node = FileElement(MainXML, NodeName, ComFunction.ReplaceFileName(NodeName) + ext, content, fileType, TBFileLx, nFileCatalog, BiaoShuPath);
            // The record's SignatureType is copied onto the node.
            node.Attributes.Append(CreateAttrib(MainXML, "SignatureType", dvwPDF[0]["SignatureType"]));
            return node;
        }

        /// <summary>
        /// TBFiles 结点：有目录时文件写入目录并记其摘要，否则压缩后以 base64 放在 BinFile；没有证书时签名为固定标记
        /// </summary>
        private XmlElement FileElement(XmlDocument MainXML, string name, string fileName, byte[] content, string fileType, string fileLX, string catalog, string folder)
        {
            // Writes into the given folder, or TempPath when the folder is empty, through
            // FileOpi.GetAvailableFileName.
            string target = FileOpi.GetAvailableFileName((string.IsNullOrEmpty(folder) ? TempPath : folder) + "\\" + fileName);
            File.WriteAllBytes(target, content);
            string sign = TBContext.IsHaveCAZhengShu ? AlvoRioCA.SignFile(target, AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode.EpCreateTBFileHashModeStd) : "";
            string bin = "";
            if (string.IsNullOrEmpty(folder))
            {
                // With no folder, the written file is zipped into TempPath, and the zip bytes go
                // into BinFile as base64.
                string zip = TempPath + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".Zip";
                TBContext.ZipFile.MakeZipFile(TempPath + "\\", new string[] { target }, zip, 6, "", "", true);
                bin = Convert.ToBase64String(File.ReadAllBytes(zip));
            }
            XmlElement node = MainXML.CreateElement("TBFiles");
            node.Attributes.Append(CreateAttrib(MainXML, "Xh", "1"));
            node.Attributes.Append(CreateAttrib(MainXML, "FileName", name));
            node.Attributes.Append(CreateAttrib(MainXML, "TBFileLx", fileLX));
            node.Attributes.Append(CreateAttrib(MainXML, "FileType", fileType));
            node.Attributes.Append(CreateAttrib(MainXML, "FileCatalog", catalog));
            // Without a certificate, the signature and key are base64 of fixed marker text, so
            // these attributes are never empty.
            node.Attributes.Append(CreateAttrib(MainXML, "FileSignature", TBContext.IsHaveCAZhengShu ? sign : Convert.ToBase64String(Encoding.UTF8.GetBytes("AlvorioFileSignature"))));
            node.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", TBContext.IsHaveCAZhengShu ? AlvoRioCA.GetCertConext() : Convert.ToBase64String(Encoding.UTF8.GetBytes("AlvorioSignatureKey"))));
            node.Attributes.Append(CreateAttrib(MainXML, "BinFile", bin));
            // In folder mode BinFile stays "", and Ehash and TenderName identify the written file
            // instead.
            if (!string.IsNullOrEmpty(folder))
            {
                node.Attributes.Append(CreateAttrib(MainXML, "Ehash", AlvoRioCA.HashFile(target)));
                node.Attributes.Append(CreateAttrib(MainXML, "TenderName", Path.GetFileName(target)));
            }
            return node;
        }

        /// <summary>
        /// 页面的附加内容：扫描件页面（-1）保存的扫描件写入 ScanFileList 一起打包（清单中只有该页面的占位结点）
        /// </summary>
        protected void CreatExternXMLElt(XmlDocument MainXML, XmlNode parent, string FileName, string FileLX, string DisplayType, string FileCatalog, string extra)
        {
            // Only scan pages (DisplayType "-1") add anything.
            if (DisplayType != "-1")
            {
                return;
            }
            // Every record in this catalog that has stored content is written to ScanFileList
            // under a name passed through ReplaceFileName.
            foreach (DataRowView row in TBContext.ProjectFileInfo.ExecuteDataView("select * from TBFiles where FileCatalog=@p0 and BinFile is not null", FileCatalog))
            {
                File.WriteAllBytes(FileOpi.GetAvailableFileName(TempPath + "\\ScanFileList\\" + ComFunction.ReplaceFileName(row["FileName"].ToString())), (byte[])row["BinFile"]);
            }
        }

        /// <summary>
        /// 打包前追加的文件：本框架的各目录已在列表中，没有另外的文件
        /// </summary>
        protected void GenExternFile(string tempPath, ArrayList listFile)
        {
        }

        /// <summary>
        /// 单位 dwGuid 在表 tableName 中挑选的资料（IsChoose），每行一个结点，名称取 nameColumn；flag 非空时只取该 MyType
        /// </summary>
        protected void GenNetFileInfo(XmlDocument MainXML, XmlElement parent, string dwGuid, string tableName, string nameColumn, string flag = "")
        {
            // Matches dwGuid exactly or followed by ★ plus any suffix, and takes only non-node
            // rows marked chosen. An empty flag turns off the MyType test. tableName is placed in
            // the SQL text and also becomes the element name.
            string sql = "select * from " + tableName + " where (danweiguid=@p0 or danweiguid like @p0||'★%') and IsNode=0 and IsChoose=1 and (@p1='' or MyType=@p1) order by Id";
            AppendNetRows(MainXML, parent, tableName, nameColumn, TBContext.ProjectFileInfo.ExecuteDataView(sql, dwGuid, flag));
        }

        /// <summary>
        /// 单位自己的信用资料（QyXinYongList 中 Guid 为 dwGuid 的行）
        /// </summary>
        protected void GenNetFileInfo7(XmlDocument MainXML, XmlElement parent, string dwGuid, string tableName, string nameColumn)
        {
            // Only rows whose Guid equals dwGuid.
            AppendNetRows(MainXML, parent, tableName, nameColumn, TBContext.ProjectFileInfo.ExecuteDataView("select * from " + tableName + " where Guid=@p0 order by Id", dwGuid));
        }

        private void AppendNetRows(XmlDocument MainXML, XmlElement parent, string tableName, string nameColumn, DataView rows)
        {
            foreach (DataRowView row in rows)
            {
                // Each row needs the nameColumn, Guid and FileGuid columns.
                XmlElement node = MainXML.CreateElement(tableName);
                node.Attributes.Append(CreateAttrib(MainXML, "Name", row[nameColumn]));
                node.Attributes.Append(CreateAttrib(MainXML, "Guid", row["Guid"]));
                node.Attributes.Append(CreateAttrib(MainXML, "FileGuid", row["FileGuid"]));
                parent.AppendChild(node);
            }
        }
    }
}
