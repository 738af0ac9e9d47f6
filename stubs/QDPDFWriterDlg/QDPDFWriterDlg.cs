// Stand-in for the bill plug-in QDPDFWriterDlg.dll, which the program loads by file name from
// <program folder>\<area>\清单\ and calls by reflection: it reads a bill of quantities (README "Bill
// of quantities layout"), lists its single projects, reads the header of a .qdz bill and writes the
// bill as plain text pages of a PDF (PDFsharp, font from Debian's fonts-arphic-gbsn00lp).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace QDPDFWriterDlg
{
    /// <summary>
    /// 进度通知：说明文字与百分比
    /// </summary>
    public delegate void ConvertProcessHandler(string text, int percent);

    /// <summary>
    /// 清单单项工程列表
    /// </summary>
    public class QDXSDExt
    {
        public event ConvertProcessHandler convertProcess;

        /// <summary>
        /// 每个单项工程（Dxgcxx）一行：XH 序号，BH 编号，Name 名称
        /// </summary>
        public DataTable GenDQTable(string xmType, string path)
        {
            XmlDocument doc = QDFile.Load(File.ReadAllBytes(path));
            DataTable dt = new DataTable("List");
            dt.Columns.Add("XH");
            dt.Columns.Add("BH");
            dt.Columns.Add("Name");
            XmlNodeList nodes = doc.SelectNodes("/JingJiBiao/Dxgcxx");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlElement node = (XmlElement)nodes[i];
                dt.Rows.Add((i + 1).ToString(), node.GetAttribute("Dxgcbh"), node.GetAttribute("Dxgcmc"));
                if (convertProcess != null)
                {
                    convertProcess("读取单项工程：" + node.GetAttribute("Dxgcmc"), (i + 1) * 100 / nodes.Count);
                }
            }
            return dt;
        }
    }

    /// <summary>
    /// .qdz 清单的文件头：4 位版本号、2 位工程类型（01 招标，02 投标，03 …），其后是含 .mdb 的 zip；不是 .qdz 时返回 null
    /// </summary>
    public class QDVersion
    {
        public string Version(string path)
        {
            return Header(path, 0, 4);
        }

        public string GCLX(string path)
        {
            return Header(path, 4, 2);
        }

        private static string Header(string path, int start, int length)
        {
            byte[] head = new byte[8];
            using (FileStream fs = File.OpenRead(path))
            {
                if (fs.Read(head, 0, 8) < 8)
                {
                    return null;
                }
            }
            for (int i = 0; i < 6; i++)
            {
                if (head[i] < '0' || head[i] > '9')
                {
                    return null;
                }
            }
            if (head[6] != 'P' || head[7] != 'K')
            {
                return null;
            }
            return Encoding.ASCII.GetString(head, start, length);
        }
    }

    /// <summary>
    /// 清单转 PDF：封面、总说明的页在前，其后是清单的文字页
    /// </summary>
    public class QDPDFCreate
    {
        public event ConvertProcessHandler convertProcess;

        static QDPDFCreate()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new QDFont();
            }
        }

        public void ConvertQDPDF(string type, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string area)
        {
            Convert(QDFile.Load(File.ReadAllBytes(xmlPath)), smPdf, coverPdf, outPdf);
        }

        public void ConvertQDPDF(string type, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string area, Stream xml)
        {
            MemoryStream ms = new MemoryStream();
            xml.CopyTo(ms);
            Convert(QDFile.Load(ms.ToArray()), smPdf, coverPdf, outPdf);
        }

        private void Convert(XmlDocument doc, string smPdf, string coverPdf, string outPdf)
        {
            Report("读取清单", 10);
            List<string> lines = QDFile.Lines(doc);
            PdfDocument pdf = new PdfDocument();
            foreach (string file in new string[] { coverPdf, smPdf })
            {
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    foreach (PdfPage page in PdfReader.Open(file, PdfDocumentOpenMode.Import).Pages)
                    {
                        pdf.AddPage(page);
                    }
                }
            }
            Report("生成清单页", 30);
            XFont font = new XFont(QDFont.Family, 9);
            const int perPage = 60;
            for (int first = 0; first < lines.Count; first += perPage)
            {
                PdfPage page = pdf.AddPage();
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    for (int i = first; i < lines.Count && i < first + perPage; i++)
                    {
                        g.DrawString(lines[i], font, XBrushes.Black, 40, 50 + (i - first) * 12.5);
                    }
                }
                Report("生成清单页", 30 + 60 * Math.Min(lines.Count, first + perPage) / lines.Count);
            }
            pdf.Save(outPdf);
            Report("转换完成", 100);
        }

        private void Report(string text, int percent)
        {
            if (convertProcess != null)
            {
                convertProcess(text, percent);
            }
        }
    }

    /// <summary>
    /// 清单 PDF 的字体：Debian 的 AR PL SungtiL GB（fonts-arphic-gbsn00lp），含汉字与西文
    /// </summary>
    internal class QDFont : IFontResolver
    {
        internal const string Family = "QDFont";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(Family);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/arphic-gbsn00lp/gbsn00lp.ttf");
        }
    }

    /// <summary>
    /// 读清单：zlib 压缩或明文的 XML
    /// </summary>
    internal static class QDFile
    {
        internal static XmlDocument Load(byte[] data)
        {
            XmlDocument doc = Read(data);
            if (doc.DocumentElement.Name != "JingJiBiao")
            {
                throw new InvalidDataException("不是工程量清单文件");
            }
            return doc;
        }

        internal static XmlDocument Read(byte[] data)
        {
            if (data.Length > 2 && data[0] == 0x78)
            {
                using (DeflateStream zlib = new DeflateStream(new MemoryStream(data, 2, data.Length - 2), CompressionMode.Decompress))
                using (MemoryStream ms = new MemoryStream())
                {
                    zlib.CopyTo(ms);
                    data = ms.ToArray();
                }
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(data));
            return doc;
        }

        /// <summary>
        /// 清单的文字行：工程信息，再逐个单项、单位工程列出其清单项的各属性
        /// </summary>
        private static readonly Dictionary<string, string> Labels = new Dictionary<string, string> { { "Qdxm", "分部分项" }, { "Csxm", "措施项目" }, { "Qtxm", "其他项目" } };

        internal static List<string> Lines(XmlDocument doc)
        {
            List<string> lines = new List<string>();
            XmlElement root = doc.DocumentElement;
            lines.Add("工程量清单  " + root.GetAttribute("Gcmc"));
            lines.Add("工程编号：" + root.GetAttribute("Gcbh") + "  版本：" + root.GetAttribute("Version"));
            foreach (XmlElement info in root.SelectNodes("TouBiaoXx|BiaoDiXx"))
            {
                lines.Add((info.Name == "TouBiaoXx" ? "投标人：" + info.GetAttribute("Tbr") + "  投标总价：" : "控制价：") + info.GetAttribute("Tbzj"));
            }
            foreach (XmlElement dx in root.SelectNodes("Dxgcxx"))
            {
                lines.Add("");
                lines.Add("单项工程 " + dx.GetAttribute("Dxgcbh") + " " + dx.GetAttribute("Dxgcmc"));
                foreach (XmlElement dw in dx.SelectNodes("Dwgcxx"))
                {
                    lines.Add("  单位工程 " + dw.GetAttribute("Dwgcbh") + " " + dw.GetAttribute("Dwgcmc"));
                    foreach (XmlElement item in dw.SelectNodes("*"))
                    {
                        StringBuilder sb = new StringBuilder("    " + (Labels.ContainsKey(item.Name) ? Labels[item.Name] : item.Name));
                        foreach (XmlAttribute a in item.Attributes)
                        {
                            sb.Append("  ").Append(a.Value);
                        }
                        // 长行按每行 56 字折行
                        for (int i = 0; i < sb.Length; i += 56)
                        {
                            lines.Add(sb.ToString(i, Math.Min(56, sb.Length - i)));
                        }
                    }
                }
            }
            return lines;
        }
    }
}
