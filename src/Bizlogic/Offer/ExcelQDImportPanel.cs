/*
 * Loads a bill of quantities from an .xlsx workbook, shows it in a read-only grid, keeps the
 * workbook in the project's file store as type 108, and turns it into nested JingJiBiao XML. The
 * workbook is opened as a zip and the sheet XML is read directly. Both Init and the import button
 * go through LoadExcel, which sets items, excelPath and IsUsed. SaveProjectPath and ConvertToXML
 * read those fields, so a successful load must come first. TBContext and FileCatalog must be set
 * before any stored-file call. Clearing deletes the stored record, resets the fields and raises
 * RemoveAllQD.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AlvorioWinLib.Common;
using SharpZip = ICSharpCode.SharpZipLib.Zip;

namespace TorveRex.Bizlogic.Offer.QingDan
{
    /// <summary>
    /// Excel 制作的清单面板：Excel 工作簿（.xlsx）第一个工作表，首行为标题，其后每行一个清单项目，
    /// 列依次为 单项工程、单位工程、项目编码、项目名称、项目特征、计量单位、工程量、综合单价、合价。
    /// 工作簿保存为“Excel清单工程”（类型 108），ConvertToXML 由它生成清单 XML。
    /// </summary>
    public class ExcelQDImportPanel : UserControl
    {
        private static readonly string[] heads = { "单项工程", "单位工程", "项目编码", "项目名称", "项目特征", "计量单位", "工程量", "综合单价", "合价" };
        /// <summary>
        /// Rows, cells, shared strings and text runs are in this namespace, so every element lookup
        /// in LoadExcel needs it to find anything.
        /// </summary>
        private static readonly XNamespace sheetNs = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        /// <summary>
        /// Stays null until a workbook loads and goes back to null on clear, and ConvertToXML reads
        /// it without a check.
        /// </summary>
        private DataTable items;
        /// <summary>
        /// The path of the workbook loaded last, which SaveProjectPath copies into the project.
        /// </summary>
        private string excelPath;

        public ExcelQDImportPanel(string name)
        {
            ToolStrip bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            bar.Items.Add("导入Excel清单", null, btnExcel_Click);
            // The button only raises useQDFileclick with the panel as sender, and subscribers do
            // the work.
            bar.Items.Add("使用清单文件", null, delegate (object sender, EventArgs e) { useQDFileclick?.Invoke(this, e); });
            bar.Items.Add("清空", null, btnRemove_Click);
            Label title = new Label { Dock = DockStyle.Top, Height = 36, Text = name + " Excel清单：首行为标题，其后每行一个清单项目，列依次为 " + string.Join("、", heads) };
            Controls.Add(grid);
            Controls.Add(title);
            Controls.Add(bar);
        }

        public event EventHandler useQDFileclick;
        /// <summary>
        /// Raised after the stored type-108 record, the fields and the grid have been cleared.
        /// </summary>
        public event EventHandler RemoveAllQD;

        /// <summary>
        /// 清单校验代码（"193" 为水利国标 2.0 版清单）
        /// </summary>
        public string DQInfo { get; set; }
        public TorveRex.Bizlogic.global.TBContext TBContext { get; set; }
        public string FileCatalog { get; set; }
        public string OpenNodeName { get; set; }

        /// <summary>
        /// 面板中已有 Excel 清单
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// 重新载入保存的 Excel 清单工程
        /// </summary>
        public void Init()
        {
            // GetFile writes the stored bytes out when no disk copy exists and returns "" when
            // there is no record, so File.Exists covers both cases. Unlike the import button, Init
            // does not catch LoadExcel errors.
            string path = TBContext.ProjectFileInfo.GetFile("Excel清单工程", FileCatalog, "108");
            if (File.Exists(path))
            {
                LoadExcel(path);
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Excel清单(*.xlsx)|*.xlsx";
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    // LoadExcel assigns its fields only at the end, so a broken workbook is logged
                    // and shown while the panel keeps what it showed before.
                    LoadExcel(dlg.FileName);
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("读取Excel清单出错", ex);
                    MsgBox.ShowError("Excel清单不正确：" + ex.Message);
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Passing "108" limits the delete to this type's records and their disk copies.
            TBContext.ProjectFileInfo.DeleteFiles("Excel清单工程", FileCatalog, "108");
            items = null;
            excelPath = null;
            grid.DataSource = null;
            IsUsed = false;
            RemoveAllQD?.Invoke(this, e);
        }

        private void LoadExcel(string path)
        {
            DataTable table = new DataTable("QD");
            foreach (string head in heads)
            {
                table.Columns.Add(head);
            }
            using (SharpZip.ZipFile zip = new SharpZip.ZipFile(path))
            {
                SharpZip.ZipEntry entry = zip.GetEntry("xl/sharedStrings.xml");
                // Each shared-string entry joins all its t runs into one string, so rich text with
                // several runs becomes plain text. The array index matches the number held in an
                // "s" cell's v element. With no shared-strings part the array is empty.
                string[] shared = entry == null ? new string[0]
                    : XDocument.Load(zip.GetInputStream(entry)).Root.Elements(sheetNs + "si").Select(si => string.Concat(si.Descendants(sheetNs + "t").Select(t => t.Value))).ToArray();
                XDocument sheet = XDocument.Load(zip.GetInputStream(zip.GetEntry("xl/worksheets/sheet1.xml")));
                // The first row element is taken as the header and skipped.
                foreach (XElement row in sheet.Descendants(sheetNs + "row").Skip(1))
                {
                    DataRow r = table.NewRow();
                    foreach (XElement c in row.Elements(sheetNs + "c"))
                    {
                        // 列号取自单元格引用的字母部分，如 "C5" 为第 3 列
                        int col = ((string)c.Attribute("r")).TakeWhile(char.IsLetter).Aggregate(0, (n, ch) => n * 26 + char.ToUpper(ch) - 'A' + 1) - 1;
                        string type = (string)c.Attribute("t");
                        if (col < heads.Length)
                        {
                            // "s" cells look up the shared-string array, "inlineStr" cells join
                            // their text runs, and all others take the raw v text, such as
                            // numbers.
                            r[col] = type == "s" ? shared[(int)c.Element(sheetNs + "v")] : type == "inlineStr" ? string.Concat(c.Descendants(sheetNs + "t").Select(t => t.Value)) : (string)c.Element(sheetNs + "v");
                        }
                    }
                    // DBNull.ToString() is "", so rows with no 项目名称 are dropped.
                    if (!string.IsNullOrEmpty(r["项目名称"].ToString()))
                    {
                        table.Rows.Add(r);
                    }
                }
            }
            items = table;
            excelPath = path;
            grid.DataSource = items;
            IsUsed = true;
        }

        /// <summary>
        /// 把 Excel 清单保存为工程的“Excel清单工程”
        /// </summary>
        public void SaveProjectPath()
        {
            // File.Exists(null) is false, so saving before any load does nothing.
            if (File.Exists(excelPath))
            {
                // SaveFile replaces the earlier type-108 record for this name and catalog.
                TBContext.ProjectFileInfo.SaveFile("Excel清单工程", FileCatalog, excelPath, "108", "");
            }
        }

        /// <summary>
        /// 由 Excel 清单生成清单 XML（README“Bill of quantities layout”），返回其路径
        /// </summary>
        public string ConvertToXML()
        {
            // Number turns blank or non-numeric 合价 into 0. For example, 100.5, "" and 20 sum to
            // 120.5.
            decimal total = items.Rows.Cast<DataRow>().Sum(r => Number(r["合价"]));
            // Version is "2.0" only when DQInfo is "193". The total is written both on the root
            // and on TouBiaoXx, where BiaoShuManage.GetTBZJ looks first.
            XElement bill = new XElement("JingJiBiao", new XAttribute("Version", DQInfo == "193" ? "2.0" : "1.0"),
                new XAttribute("Gcbh", TBContext.ProjectFileInfo.CurrentProject.GCBH ?? ""), new XAttribute("Gcmc", TBContext.ProjectFileInfo.CurrentProject.GCMC ?? ""), new XAttribute("Tbzj", total),
                new XElement("TouBiaoXx", new XAttribute("Tbzj", total)));
            int dx = 0;
            // GroupBy keeps keys in first-seen order, so numbering follows the sheet. Rows with
            // the same 单项工程 are merged even when they are not next to each other.
            foreach (var single in items.Rows.Cast<DataRow>().GroupBy(r => r["单项工程"].ToString()))
            {
                dx++;
                // Two-digit numbering, so the third group gets "03".
                XElement dxgc = new XElement("Dxgcxx", new XAttribute("Dxgcbh", dx.ToString("00")), new XAttribute("Dxgcmc", single.Key));
                int dw = 0;
                foreach (var unit in single.GroupBy(r => r["单位工程"].ToString()))
                {
                    dw++;
                    // The parent number followed by the unit number, restarting in each single
                    // project. For example, the 2nd unit of the 3rd gives "0302".
                    XElement dwgc = new XElement("Dwgcxx", new XAttribute("Dwgcbh", dx.ToString("00") + dw.ToString("00")), new XAttribute("Dwgcmc", unit.Key));
                    int xh = 0;
                    foreach (DataRow r in unit)
                    {
                        // Xh restarts at 1 in each unit, and cell texts are copied as read.
                        dwgc.Add(new XElement("Qdxm", new XAttribute("Xh", ++xh), new XAttribute("Qdbm", r["项目编码"]), new XAttribute("Mc", r["项目名称"]), new XAttribute("Xmtz", r["项目特征"]),
                            new XAttribute("Dw", r["计量单位"]), new XAttribute("Sl", r["工程量"]), new XAttribute("Zhdj", r["综合单价"]), new XAttribute("Zhhj", r["合价"])));
                    }
                    dxgc.Add(dwgc);
                }
                bill.Add(dxgc);
            }
            // The path is built by plain concatenation under TemplateTmpPath with a fixed name, so
            // each call overwrites the previous output.
            string path = TBContext.TemplateTmpPath + "Excel清单.xml";
            Directory.CreateDirectory(TBContext.TemplateTmpPath);
            bill.Save(path);
            return path;
        }

        private static decimal Number(object value)
        {
            decimal d;
            // Parses with the current culture, and anything unparsable, including DBNull, counts
            // as 0.
            return decimal.TryParse(value.ToString(), out d) ? d : 0;
        }
    }
}
