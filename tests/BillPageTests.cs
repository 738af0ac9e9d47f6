using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Alvorio.CtlSkin;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using TorveRex.UI.EvroLix.VelraLin;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// The bill of quantities pages of an open project: the bid bill page "3", the goods list page "4",
    /// the tender bill export M_ExpQD and the tender bill import it offers.
    /// </summary>
    public class BillPageTests
    {
        /// <summary>A tender whose PBZB.xml carries the tender bill (version <paramref name="version"/>) with two goods rows, and a goods list page.</summary>
        private static TestTender Tender(string version = "3.0")
        {
            TestTender tender = new TestTender();
            XElement bill = TestTender.Bill(false);
            bill.SetAttributeValue("Version", version);
            bill.Add(new XElement("QdCS", Goods("1", "水泵"), Goods("2", "阀门")));
            XElement pbzb = TestTender.Pbzb();
            pbzb.Add(bill);
            tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(pbzb.ToString());
            tender.TBFiles.Add(new[] { "货物清单", "4", "2.2" });
            return tender;
        }

        private static XElement Goods(string id, string name)
        {
            return new XElement("QdCSData", new XAttribute("ID", id), new XAttribute("BookMarkName", name), new XAttribute("QDNO", "HW0" + id), new XAttribute("DanWeiGcNo", "0101"),
                new XAttribute("DanWeiGcName", "土建"), new XAttribute("DanWei", "台"), new XAttribute("Count", "2"), new XAttribute("GuiGe", "DN50"), new XAttribute("BeiZhu", ""), new XAttribute("ChanDi", ""));
        }

        /// <summary>Makes the project of <paramref name="tender"/> and opens it in a project window, as M_OpenFile does.</summary>
        private static MainForm Open(TestTender tender, out TBContext context, out string dir, Action<TBContext> beforeOpen = null)
        {
            context = TestTender.NewContext(out dir);
            string project = tender.CreateProject(context, dir);
            if (beforeOpen != null)
            {
                beforeOpen(context);
            }
            MainForm main = new MainForm(project) { TBContext = context, frmHomeBase = new frmHomeBase(context) };
            Assert.True(main.OnPrepareOpen());
            return main;
        }

        /// <summary>Selects the project window's item <paramref name="name"/> (tag DisplayType*FileCatalog) and returns the page it shows.</summary>
        private static BaseForm Page(MainForm main, string name, string tag)
        {
            typeof(MainForm).GetMethod("ShowItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { new EpListBoxItem { Text = name, Tag = tag } });
            return main.oldFrm;
        }

        private static void Click(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                ToolStripItem item = c is ToolStrip ? ((ToolStrip)c).Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == text) : null;
                if (item != null)
                {
                    item.PerformClick();
                    return;
                }
                Click(c, text);
            }
        }

        private static DataTable Grid(BaseForm page)
        {
            DataGridView grid = (DataGridView)typeof(TorveRex_UI.QDManage.frmXMLQD).GetField("dgvList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            return grid.DataSource as DataTable;
        }

        /// <summary>A bid bill of two projects, zlib-compressed as the pricing software writes it.</summary>
        private static string BidBill(string path, string version = "3.0")
        {
            XElement bill = TestTender.Bill(true);
            bill.SetAttributeValue("Version", version);
            XElement second = new XElement(bill.Element("Dxgcxx"));
            second.SetAttributeValue("Dxgcbh", "02");
            second.SetAttributeValue("Dxgcmc", "综合楼");
            bill.Add(second);
            bill.Save(path);
            DelSole.DotZLibCompressor.DotZLib.Compress(path, path);
            return path;
        }

        private static string Types(TBContext context, string catalog)
        {
            return context.ProjectFileInfo.ExecuteToString("select group_concat(FileType) from (select FileType from TBFiles where FileCatalog='" + catalog + "' order by FileType)");
        }

        [Fact]
        public void ThePage3BillIsImportedListedCheckedTurnedIntoAPdfAndDeleted()
        {
            TBContext context;
            string dir;
            MainForm main = Open(Tender(), out context, out dir);
            string xsd = context.BasicDB.XSDCheckArea;
            context.BasicDB.XSDCheckArea = "109";
            try
            {
                BaseForm page = Page(main, "已标价工程量清单", "3*2.1");
                using (Dialogs dialogs = new Dialogs().File(BidBill(Path.Combine(dir, "投标清单.sdtbx"))))
                {
                    Click(page.GetMailPanel(), "导入清单");
                    Assert.Equal(new[] { "清单文件(*.sdtbx)|*.sdtbx" }, dialogs.Filters);
                    Assert.Empty(dialogs.Messages);
                }
                Assert.Equal("教学楼,综合楼", string.Join(",", Grid(page).Rows.Cast<DataRow>().Select(r => r["Name"])));
                Assert.Equal("0,330,990", Types(context, "2.1"));

                using (Dialogs dialogs = new Dialogs().Message("OK"))
                {
                    Click(page.GetMailPanel(), "生成清单");
                    Assert.Equal(new[] { "转换成功!" }, dialogs.Messages);
                }
                string pdf = context.ProjectFileInfo.GetPDFFile("已标价工程量清单", "2.1");
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));

                // The stored bill comes back when the page is opened again.
                page = Page(main, "已标价工程量清单", "3*2.1");
                Assert.Equal(2, Grid(page).Rows.Count);

                using (Dialogs dialogs = new Dialogs().Message("Yes"))
                {
                    Click(page.GetMailPanel(), "删除清单");
                    Assert.Equal(new[] { "确认要删除清单文件吗？" }, dialogs.Messages);
                }
                Assert.Null(Grid(page));
                Assert.Equal("", Types(context, "2.1"));
                Assert.Equal("", context.ProjectFileInfo.GetPDFFile("已标价工程量清单", "2.1"));
            }
            finally
            {
                context.BasicDB.XSDCheckArea = xsd;
            }
        }
    }
}
