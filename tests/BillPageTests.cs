/*
 * Drives the bill pages of a project window through its UI, as a user would. Each test builds a
 * test tender and creates its project, opening it first where needed. It selects a page through
 * MainForm's private ShowItem and clicks tool strip buttons inside a Dialogs scope, which is given
 * the answers, files and folders to supply. The test then checks the messages and filters that
 * scope reports. Results are read from the grid behind the page, the TBFiles table of the project
 * database and the files written to disk. Tests that change BasicDB's process-wide settings
 * restore them in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Alvorio.CtlSkin;
using ICSharpCode.SharpZipLib.Zip;
using TorveRex.Bizlogic;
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
            // Bill(false) is the tender bill; the bid bills below use Bill(true).
            XElement bill = TestTender.Bill(false);
            // The Version attribute is what the export name and the bid bill filter follow in the
            // theories below.
            bill.SetAttributeValue("Version", version);
            // Two goods rows, numbered HW01 and HW02 by Goods, for page 4 to fill its list from.
            bill.Add(new XElement("QdCS", Goods("1", "水泵"), Goods("2", "阀门")));
            XElement pbzb = TestTender.Pbzb();
            pbzb.Add(bill);
            tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(pbzb.ToString());
            // Adds the goods list entry whose catalog 2.2 matches the tag "4*2.2" the page 4 test
            // selects.
            tender.TBFiles.Add(new[] { "货物清单", "4", "2.2" });
            return tender;
        }

        private static XElement Goods(string id, string name)
        {
            // Only id and name vary: Goods("1", "水泵") gives ID 1, QDNO "HW01", Count 2, and empty
            // BeiZhu and ChanDi.
            return new XElement("QdCSData", new XAttribute("ID", id), new XAttribute("BookMarkName", name), new XAttribute("QDNO", "HW0" + id), new XAttribute("DanWeiGcNo", "0101"),
                new XAttribute("DanWeiGcName", "土建"), new XAttribute("DanWei", "台"), new XAttribute("Count", "2"), new XAttribute("GuiGe", "DN50"), new XAttribute("BeiZhu", ""), new XAttribute("ChanDi", ""));
        }

        /// <summary>
        /// Makes the project of <paramref name="tender"/> as the new-project wizard does, and gives the project window that
        /// will show it. The branch tests work on this state; the job tests open the project in the window first
        /// (OnPrepareOpen, as M_OpenFile does) where it matters, since the open takes two seconds.
        /// </summary>
        private static MainForm Created(TestTender tender, out TBContext context, out string dir, Action<TBContext> beforeOpen = null)
        {
            context = TestTender.NewContext(out dir);
            string project = tender.CreateProject(context, dir);
            // The callback runs after the project is made but before the window exists, so files
            // it saves are in place when OnPrepareOpen reads the project.
            if (beforeOpen != null)
            {
                beforeOpen(context);
            }
            // Fails here if project creation wrote no PBZB file, rather than later inside a page.
            Assert.True(File.Exists(context.ProjectFileInfo.PbzbPath));
            // The window only gets its context and home form; nothing is opened until
            // OnPrepareOpen is called.
            return new MainForm(project) { TBContext = context, frmHomeBase = new frmHomeBase(context) };
        }

        private static MainForm Open(TestTender tender, out TBContext context, out string dir, Action<TBContext> beforeOpen = null)
        {
            MainForm main = Created(tender, out context, out dir, beforeOpen);
            // A failed open fails the test here, not at the first page that depends on it.
            Assert.True(main.OnPrepareOpen());
            return main;
        }

        /// <summary>Selects the project window's item <paramref name="name"/> (tag DisplayType*FileCatalog) and returns the page it shows.</summary>
        private static BaseForm Page(MainForm main, string name, string tag)
        {
            // ShowItem is private, so it is reached by reflection; the list item carries the
            // display name and a tag of the form "type*catalog", such as "3*2.1". Exceptions
            // thrown inside arrive wrapped in TargetInvocationException.
            typeof(MainForm).GetMethod("ShowItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { new EpListBoxItem { Text = name, Tag = tag } });
            // oldFrm is read as the page ShowItem just put up.
            return main.oldFrm;
        }

        private static void Click(Control parent, string text)
        {
            // Walks the control tree depth first and clicks ToolStrip items whose Text equals the
            // text exactly. If no item matches, nothing is clicked and nothing is thrown, so a
            // wrong text shows up only in the asserts that follow.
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
            // dgvList is a private field of frmXMLQD; GetValue throws if the page is of another
            // type.
            DataGridView grid = (DataGridView)typeof(TorveRex_UI.QDManage.frmXMLQD).GetField("dgvList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            // Returns null when the grid is unbound, which the delete test relies on.
            return grid.DataSource as DataTable;
        }

        /// <summary>A bid bill of two projects, zlib-compressed as the pricing software writes it.</summary>
        private static string BidBill(string path, string version = "3.0")
        {
            XElement bill = TestTender.Bill(true);
            bill.SetAttributeValue("Version", version);
            // The copy constructor gives a deep copy of the first single project; renamed to
            // 02/综合楼, it makes the bill list two projects, 教学楼 and 综合楼.
            XElement second = new XElement(bill.Element("Dxgcxx"));
            second.SetAttributeValue("Dxgcbh", "02");
            second.SetAttributeValue("Dxgcmc", "综合楼");
            bill.Add(second);
            // The XML is saved first and then compressed in place, with the same path as source
            // and target.
            bill.Save(path);
            DelSole.DotZLibCompressor.DotZLib.Compress(path, path);
            return path;
        }

        private static string Types(TBContext context, string catalog)
        {
            // Sorted FileTypes of one catalog, joined by commas, such as "0,330,990". The delete
            // test expects "" when no row matches.
            return context.ProjectFileInfo.ExecuteToString("select group_concat(FileType) from (select FileType from TBFiles where FileCatalog='" + catalog + "' order by FileType)");
        }

        [Fact]
        public void ThePage3BillIsImportedListedCheckedTurnedIntoAPdfAndDeleted()
        {
            TBContext context;
            string dir;
            // Open rather than Created, because the import and the PDF step work on an opened
            // project.
            MainForm main = Open(Tender(), out context, out dir);
            BaseForm page = Page(main, "已标价工程量清单", "3*2.1");
            using (Dialogs dialogs = new Dialogs().File(BidBill(Path.Combine(dir, "投标清单.sdtbx"))))
            {
                Click(page.GetMailPanel(), "导入清单");
                // A 3.0 tender bill gives the sdtbx filter, matching the 3.2 row of the filter
                // theory.
                Assert.Equal(new[] { "清单文件(*.sdtbx)|*.sdtbx" }, dialogs.Filters);
                Assert.Empty(dialogs.Messages);
            }
            // Grid rows come one per single project of the imported bid bill, in file order.
            Assert.Equal("教学楼,综合楼", string.Join(",", Grid(page).Rows.Cast<DataRow>().Select(r => r["Name"])));
            // One import stores three file types under catalog 2.1.
            Assert.Equal("0,330,990", Types(context, "2.1"));

            // "OK" answers the success box that 生成清单 shows.
            using (Dialogs dialogs = new Dialogs().Message("OK"))
            {
                Click(page.GetMailPanel(), "生成清单");
                Assert.Equal(new[] { "转换成功!" }, dialogs.Messages);
            }
            string pdf = context.ProjectFileInfo.GetPDFFile("已标价工程量清单", "2.1");
            // The generated file must begin with the PDF signature.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));

            // The stored bill comes back when the page is opened again.
            page = Page(main, "已标价工程量清单", "3*2.1");
            // A fresh page reads the stored bill back, so the two projects show again without a
            // new import.
            Assert.Equal(2, Grid(page).Rows.Count);

            // "Yes" answers the delete confirmation; without it the delete would not go ahead.
            using (Dialogs dialogs = new Dialogs().Message("Yes"))
            {
                Click(page.GetMailPanel(), "删除清单");
                Assert.Equal(new[] { "确认要删除清单文件吗？" }, dialogs.Messages);
            }
            // Deleting unbinds the grid, removes every catalog 2.1 file row and leaves GetPDFFile
            // returning "".
            Assert.Null(Grid(page));
            Assert.Equal("", Types(context, "2.1"));
            Assert.Equal("", context.ProjectFileInfo.GetPDFFile("已标价工程量清单", "2.1"));
        }
    
        [Fact]
        public void Page4FillsTheGoodsListOnceAndKeepsWhatTheBidderEnters()
        {
            TBContext context;
            string dir;
            // Created is enough here: page 4 fills its list without the two-second open.
            MainForm main = Created(Tender(), out context, out dir);
            BaseForm page = Page(main, "货物清单", "4*2.2");
            // Page 4 binds exactly one DataGridView directly in its mail panel; Single throws
            // otherwise.
            DataTable goods = (DataTable)page.GetMailPanel().Controls.OfType<DataGridView>().Single().DataSource;
            Assert.Equal("水泵,阀门", string.Join(",", goods.Rows.Cast<DataRow>().Select(r => r["BookMarkName"])));
            // The edit goes into the bound DataTable, as typing into the cell would.
            goods.Rows[0]["DanJia"] = "1200";
            // Showing the page again makes the page that was shown save the edit.
            Page(main, "货物清单", "4*2.2");
            // A count of 2, not 4, shows the goods were not filled a second time; ifnull turns a
            // null DanJia into '' so max still returns text.
            Assert.Equal("2|1200", context.ProjectFileInfo.ExecuteToString("select count(*) || '|' || max(ifnull(DanJia,'')) from EconHWQingDanCS"));

            // Without the tender's evaluation file the page says it cannot read the goods and opens.
            context.ProjectFileInfo.ExecuteNonQuery("delete from EconHWQingDanCS; delete from TBFiles where FileType=199");
            using (Dialogs dialogs = new Dialogs().Message("OK"))
            {
                // The page still opens as frmHWQD after its error message.
                Assert.IsType<TorveRex.UI.ZennoRio.frmHWQD>(Page(main, "货物清单", "4*2.2"));
                Assert.Equal(new[] { "解析货物清单出错!" }, dialogs.Messages);
            }
        }

        /// <summary>The tender's EcoMain.xml wraps the bill in XiangMuInfo; the export leaves out its opening items.</summary>
        [Fact]
        public void MExpQDWritesTheTenderBillAndAsksBeforeOverwritingIt()
        {
            TestTender tender = Tender();
            TBContext context;
            string dir;
            MainForm main = Created(tender, out context, out dir);
            string folder = Directory.CreateDirectory(Path.Combine(dir, "导出")).FullName;
            // The name the export is expected to use: the project name with the .sdzbx extension a
            // 3.0 tender bill gets.
            string file = Path.Combine(folder, "测试教学楼工程.sdzbx");
            // Three rounds on one folder: no existing file, then an existing file answered Cancel,
            // then one answered OK.
            foreach (string answer in new[] { "", "Cancel", "OK" })
            {
                if (answer != "")
                {
                    // Plants an existing file of the export's name so the overwrite question is
                    // asked.
                    File.WriteAllText(file, "old");
                }
                // In the first round only the success box appears. Later rounds answer the
                // overwrite question first and the success box second.
                using (Dialogs dialogs = answer == "" ? new Dialogs().Folder(folder).Message("OK") : new Dialogs().Folder(folder).Message(answer).Message("OK"))
                {
                    main.frmHomeBase.OpenFormByModuleCode("M_ExpQD");
                    // The first message is the overwrite question exactly when a file was planted.
                    Assert.Equal(answer != "", dialogs.Messages[0] == "目录下存在同名文件，是否覆盖？");
                    Assert.StartsWith("清单文件导出成功，保存在：" + folder, dialogs.Messages[answer == "" ? 0 : 1]);
                }
                string[] written = Directory.GetFiles(folder);
                // Cancel writes the export under another name beside the old file, making 2. The
                // OK round replaces the planted file, and the Cancel round's file stays, so the
                // count is still 2.
                Assert.Equal(answer == "" ? 1 : 2, written.Length);
                // Only after Cancel does the planted file keep its "old" text.
                Assert.Equal(answer == "Cancel", File.ReadAllText(file) == "old");
                // After Cancel the fresh export is the file that is not the planted one; after the
                // other rounds it is the planted name.
                XElement bill = XElement.Parse(Unzlib(answer == "Cancel" ? written.Single(f => f != file) : file));
                // The exported bill carries no KBInfo element and exactly one Dxgcxx.
                Assert.True(bill.Element("KBInfo") == null && bill.Elements("Dxgcxx").Count() == 1);
            }
        }

        private static string Unzlib(string file)
        {
            string xml = Path.GetTempFileName();
            // DotZLib is used file to file here, so the text is decompressed into a fresh temp
            // file and read from there.
            DelSole.DotZLibCompressor.DotZLib.Decompress(file, xml);
            return File.ReadAllText(xml);
        }

        /// <summary>The export name follows the tender bill's version, the area and the template; the file is zlib-compressed, zipped or plain.</summary>
        [Theory]
        [InlineData("1.0", "DQWeiFang", "SDSGGZY", ".sdzb", "zlib")]
        [InlineData("3.1", "DQWeiFang", "SDSGGZY", ".sdzbx", "zlib")]
        [InlineData("3.0", "DQWeiFang", "DYSLZB", ".sdslzb", "zlib")]
        [InlineData("4.0", "DQZiBo", "SDSGGZY", ".zbzb", "zip")]
        [InlineData("4.0", "DQRiZhao", "SDSGGZY", ".rzzb", "xml")]
        [InlineData("4.0", "DQWeiFang", "SDSGGZY", ".sdzbqx", "xml")]
        [InlineData("4.0", "DQRiZhao", "SDSGGZY", ".rzzb", "xml", "overwritten")]
        [InlineData("3.0", "DQWeiFang", "SDSGGZY", ".sdzbx", "zlib", "bill at the root")]
        public void TheExportedTenderBillIsNamedAndPackedByVersionAreaAndTemplate(string version, string area, string template, string extension, string form, string other = "")
        {
            TestTender tender = Tender(version);
            // Area and template are project settings that, with the version, choose the export's
            // extension and packing.
            tender["AreaName"] = area;
            tender["UseZBTempCode"] = template;
            // EcoMain.xml is replaced by a bare bill.
            tender.Files["EcoMain.xml"] = Encoding.UTF8.GetBytes(TestTender.Bill(false).ToString());
            TBContext context;
            string dir;
            MainForm main = Created(tender, out context, out dir);
            string folder = Directory.CreateDirectory(Path.Combine(dir, "导出")).FullName;
            if (other == "overwritten")
            {
                // With a file of the expected name already there, Single at the check below proves
                // the export wrote over it rather than adding a second file.
                File.WriteAllText(Path.Combine(folder, "测试教学楼工程" + extension), "old");
            }
            if (other == "bill at the root")
            {
                // The layout of an imported tender bill: PBZB.xml is the bill itself.
                File.WriteAllText(context.ProjectFileInfo.PbzbPath, XElement.Parse(Encoding.UTF8.GetString(tender.Files["PBZB.xml"])).Element("JingJiBiao").ToString());
            }
            using (new Dialogs().Folder(folder).Message("OK"))
            {
                main.frmHomeBase.OpenFormByModuleCode("M_ExpQD");
            }
            // Single also asserts that exactly one file was written.
            string file = Directory.GetFiles(folder).Single();
            Assert.Equal("测试教学楼工程" + extension, Path.GetFileName(file));
            // The first two bytes decide the form.
            string head = Encoding.ASCII.GetString(File.ReadAllBytes(file), 0, 2);
            // "PK" counts as zip and a leading "<" as xml. Anything else is decompressed and must
            // have the root JingJiBiao to count as zlib, else "?" fails the row. For example,
            // .zbzb must start "PK".
            Assert.Equal(form, head == "PK" ? "zip" : head.StartsWith("<") || head[0] == 0xEF ? "xml" : XElement.Parse(Unzlib(file)).Name == "JingJiBiao" ? "zlib" : "?");
        }

        /// <summary>With no bill in the tender, M_ExpQD offers the tender bill import (frmQDNew) when an import extension is set and the template has a bill; the imported file is exported.</summary>
        [Theory]
        [InlineData("SDSGGZY", true)]
        [InlineData("DYZBHQD", true)]
        [InlineData("DYZBSG", false)]
        [InlineData("LYJLZBWFB", false)]
        public void WithNoTenderBillMExpQDOffersItsImport(string template, bool offered)
        {
            TestTender tender = new TestTender();
            tender["UseZBTempCode"] = template;
            // The tender's PBZB.xml holds no bill, which is what makes M_ExpQD offer the import.
            tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(TestTender.Pbzb().ToString());
            TBContext context;
            string dir;
            MainForm main = Created(tender, out context, out dir);
            // Plain XML under the sdslzb extension, the file the offered import is given.
            string bill = Path.Combine(dir, "招标清单.sdslzb");
            File.WriteAllText(bill, TestTender.Bill(false).ToString());
            // When offered: the folder is answered, "Yes" accepts the import question, and
            // frmQDNew is driven by pressing 浏览... (which receives the bill file) and then 确定.
            // When not offered, only the folder is supplied, and the asserts require that no
            // message or filter was shown.
            using (Dialogs dialogs = offered
                ? new Dialogs().Folder(dir).Message("Yes").Form<LorroLin.frmQDNew>(f => { Dialogs.Press(f, "浏览..."); Dialogs.Press(f, "确定"); }).File(bill)
                : new Dialogs().Folder(dir))
            {
                main.frmHomeBase.OpenFormByModuleCode("M_ExpQD");
                Assert.Equal(offered ? new[] { "需要导入清单招标文件，是否导入？" } : new string[0], dialogs.Messages);
                Assert.Equal(offered ? new[] { "清单招标文件(*.sdslzb)|*.sdslzb" } : new string[0], dialogs.Filters);
            }
            // The import is recorded as the FileType 911 row, named after the imported file.
            Assert.Equal(offered ? "招标清单.sdslzb" : "", context.ProjectFileInfo.ExecuteToString("select FileName from TBFiles where FileType=911"));
            if (offered)
            {
                // The imported tender bill file is what M_ExpQD exports from then on.
                string exported = Directory.CreateDirectory(Path.Combine(dir, "导出")).FullName;
                using (new Dialogs().Folder(exported).Message("OK"))
                {
                    main.frmHomeBase.OpenFormByModuleCode("M_ExpQD");
                }
                // The second export writes a file with the same text and name as the imported one.
                Assert.Equal(File.ReadAllText(bill), File.ReadAllText(Path.Combine(exported, "招标清单.sdslzb")));
            }
        }

        /// <summary>
        /// The bid bill extension offered follows the tender bill's version, the area and the template; a file that
        /// is not a bill of that kind is refused.
        /// </summary>
        [Theory]
        [InlineData("1.0", "DQWeiFang", "SDSGGZY", "01", "DQSDGGZY", "sdtb", "清单不正确，请重新确认！")]
        [InlineData("3.2", "DQWeiFang", "SDSGGZY", "01", "DQSDGGZY", "sdtbx", "清单不正确，请重新确认！")]
        [InlineData("5.0", "DQWeiFang", "SDSGGZY", "01", "DQSDGGZY", "sdtb", "清单不正确，请重新确认！")]
        [InlineData("4.0", "DQZiBo", "SDSGGZY", "01", "DQSDGGZY", "zbtb", "清单不正确，请重新确认！")]
        [InlineData("4.1", "DQWeiFang", "SDSGGZY", "01", "DQSDGGZY", "wftb", "清单不正确，请重新确认！")]
        [InlineData("4.1", "DQTaiAn", "SDSGGZY", "01", "DQSDGGZY", "sdtbqx", "")]
        [InlineData("3.0", "DQWeiFang", "DZSGLSGZB", "01", "DQSDGGZY", "sdgltb", "清单不正确，请重新确认！")]
        [InlineData("3.0", "DQWeiFang", "LYGLJYGCS", "2", "DQSDGGZY", "sdgltb", "清单不正确，请重新确认！")]
        [InlineData("3.0", "DQWeiFang", "DYSLZB", "01", "DQSDGGZY", "sdsltb", "所选文件不是规范的招投标接口文件！")]
        [InlineData("", "DQWeiFang", "SDSGGZY", "01", "DQGuangRao", "sdtb", "未找到招标清单，无法判断清单版本，建议您使用答疑文件新建工程|清单不正确，请重新确认！")]
        public void TheBidBillFilterFollowsVersionAreaAndTemplate(string version, string area, string template, string projectType, string dqInfo, string extension, string messages)
        {
            TestTender tender = Tender(version);
            if (version == "")
            {
                // Removes the literal Version="" so the tender bill has no Version attribute at
                // all, which the last row relies on.
                tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(tender.Files["PBZB.xml"]).Replace("Version=\"\"", ""));
            }
            tender["AreaName"] = area;
            tender["UseZBTempCode"] = template;
            tender["ProjectType"] = projectType;
            // DQInfo is process-wide, so it is saved here and restored in finally.
            string before = BasicDB.Instance.DQInfo;
            BasicDB.Instance.DQInfo = dqInfo;
            try
            {
                TBContext context;
                string dir;
                BaseForm page = Page(Created(tender, out context, out dir), "已标价工程量清单", "3*2.1");
                string file = Path.Combine(dir, "投标清单." + extension);
                // The file is not a bill, so each row shows how it is refused; the sdtbqx row
                // expects no message at all.
                File.WriteAllText(file, "not a bill");
                // With no version, an extra "OK" answers the notice that comes before the refusal,
                // as the last row's two messages show.
                using (Dialogs dialogs = (version == "" ? new Dialogs().Message("OK") : new Dialogs()).File(file))
                {
                    Click(page.GetMailPanel(), "导入清单");
                    // Each row's extension must be the one the page's open-file filter offers.
                    Assert.Equal(new[] { "清单文件(*." + extension + ")|*." + extension }, dialogs.Filters);
                    Assert.Equal(messages, string.Join("|", dialogs.Messages));
                }
            }
            finally
            {
                BasicDB.Instance.DQInfo = before;
            }
        }

        /// <summary>
        /// In Weifang a bid bill archive for a 4.x tender bill must carry the tender's pricing rule (GuiZ), also when the
        /// tender bill was read already to choose the filter.
        /// </summary>
        [Fact]
        public void AWeifangBidArchiveWithAnotherPricingRuleIsRefused()
        {
            TestTender tender = Tender("4.1");
            XElement pbzb = XElement.Parse(Encoding.UTF8.GetString(tender.Files["PBZB.xml"]));
            // The tender bill's pricing rule is 2013, and the bid inside the archive says 2020.
            pbzb.Element("JingJiBiao").SetAttributeValue("GuiZ", "2013");
            tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(pbzb.ToString());
            string before = BasicDB.Instance.DQInfo;
            BasicDB.Instance.DQInfo = "DQSDGGZY";
            try
            {
                TBContext context;
                string dir;
                BaseForm page = Page(Created(tender, out context, out dir), "已标价工程量清单", "3*2.1");
                // A folder holding just the bid XML, zipped non-recursively into the .wftb file
                // below.
                string bill = Directory.CreateDirectory(Path.Combine(dir, "bid")).FullName;
                XElement bid = TestTender.Bill(true);
                bid.SetAttributeValue("Version", "4.1");
                bid.SetAttributeValue("GuiZ", "2020");
                bid.Save(Path.Combine(bill, "投标清单.xml"));
                string file = Path.Combine(dir, "投标清单.wftb");
                new FastZip().CreateZip(file, bill, false, null);
                using (Dialogs dialogs = new Dialogs().File(file))
                {
                    Click(page.GetMailPanel(), "导入清单");
                    Assert.Equal(new[] { "清单文件(*.wftb)|*.wftb" }, dialogs.Filters);
                    // Refused for the pricing rule even though it is a real bid archive of the
                    // right extension.
                    Assert.Equal(new[] { "您导入的清单规范与招标（答疑）不一致，请核对后上传" }, dialogs.Messages);
                }
                // A refused import stores neither the 330 nor the 990 file.
                Assert.Equal(0, context.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where FileType in (330,990)"));
            }
            finally
            {
                BasicDB.Instance.DQInfo = before;
            }
        }

        /// <summary>A Binzhou .qdz bid bill must carry an allowed version, the same as the tender's.</summary>
        [Theory]
        [InlineData("0030", "0030", "清单版本号不符合，请联系您使用的造价软件公司！")]
        [InlineData("0026", "0020", "清单不正确！\n原因：清单版本号与招标清单不一致")]
        public void BinzhouQdzBillsNeedAnAllowedVersionEqualToTheTenders(string bid, string zb, string message)
        {
            TestTender tender = new TestTender();
            tender["AreaName"] = "DQBinZhou";
            XElement pbzb = TestTender.Pbzb();
            // The tender's bill is a qdz blob stored as base64 text, marked by DataType "qdz".
            pbzb.Add(new XElement("JingJiBiao", new XAttribute("DataType", "qdz"), Convert.ToBase64String(Qdz(zb))));
            tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(pbzb.ToString());
            // Both settings are process-wide; they are saved here and restored in finally.
            string dqInfo = BasicDB.Instance.DQInfo, filter = BasicDB.Instance.EconTBFileFilter;
            BasicDB.Instance.DQInfo = "DQBinZhou";
            // as the open of a tender whose bill is a .qdz sets it
            BasicDB.Instance.EconTBFileFilter = "QDZ";
            try
            {
                TBContext context;
                string dir;
                BaseForm page = Page(Created(tender, out context, out dir), "已标价工程量清单", "3*2.1");
                string file = Path.Combine(dir, "投标清单.qdz");
                // First row: the versions are equal (0030) and the file is still refused, so 0030
                // is not an allowed version. Second row: 0026 differs from the tender's 0020.
                File.WriteAllBytes(file, Qdz(bid));
                using (Dialogs dialogs = new Dialogs().File(file))
                {
                    Click(page.GetMailPanel(), "导入清单");
                    Assert.Equal(new[] { "清单文件(*.QDZ)|*.QDZ" }, dialogs.Filters);
                    Assert.Equal(new[] { message }, dialogs.Messages);
                }
                // Neither refusal stores a 330 or 990 file.
                Assert.Equal(0, context.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where FileType in (330,990)"));
            }
            finally
            {
                BasicDB.Instance.DQInfo = dqInfo;
                BasicDB.Instance.EconTBFileFilter = filter;
            }
        }

        /// <summary>A .qdz bill: 4 version digits, 2 bill-type digits (02 bid), then a zip.</summary>
        private static byte[] Qdz(string version)
        {
            return Encoding.ASCII.GetBytes(version + "02PK\u0003\u0004").Concat(new byte[30]).ToArray();
        }

        [Fact]
        public void AWaterBillIsMadeInTheExcelPanelOfPage3()
        {
            TestTender tender = Tender();
            tender["UseZBTempCode"] = "DYSLZB";
            tender["ProjectType"] = "03";
            // The tender bill file of interface version 2.0, imported when the project was made (frmNew → frmQDNew).
            string zbBill = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sdslzb");
            XElement tenderBill = TestTender.Bill(false);
            tenderBill.SetAttributeValue("Version", "2.0");
            tenderBill.Save(zbBill);
            // Compressed in place, as BidBill does.
            DelSole.DotZLibCompressor.DotZLib.Compress(zbBill, zbBill);
            TBContext context;
            string dir;
            // Saved as catalog "-1", file type 911, before the open, so the open reads the
            // interface version from it, as the next assert checks.
            MainForm main = Open(tender, out context, out dir, c => c.ProjectFileInfo.SaveFile("清单招标文件", "-1", zbBill, "911", ""));
            Assert.Equal("2.0", context.ProjectFileInfo.GetProjectInforEx("水利清单接口版本"));
            string xsd = context.BasicDB.XSDCheckArea;
            // XSDCheckArea is process-wide on BasicDB; it is saved, set to "134" for the page and
            // restored in finally.
            context.BasicDB.XSDCheckArea = "134";
            try
            {
                BaseForm page = Page(main, "已标价工程量清单", "3*2.1");
                // Amounts are quantity times unit price: 100 × 12.5 = 1250 and 80 × 10 = 800,
                // which sum to the Tbzj of 2050 checked below.
                BillFromWorkbook(page, Path.Combine(dir, "水利清单.xlsx"),
                    new[] { "渠道", "土方", "500101001001", "土方开挖", "", "m3", "100", "12.5", "1250" },
                    new[] { "渠道", "土方", "500101002001", "土方回填", "", "m3", "80", "10", "800" });
                Assert.Equal("0,330,990", Types(context, "2.1"));
                XElement bill = XElement.Load(context.ProjectFileInfo.GetFile("已标价工程量清单", "2.1", "0"));
                // The version comes from the tender bill file (2.0), not from the project's 3.0
                // PBZB bill.
                Assert.Equal("2.0|2050|土方开挖,土方回填", bill.Attribute("Version").Value + "|" + bill.Attribute("Tbzj").Value + "|" + string.Join(",", bill.Descendants("Qdxm").Select(q => q.Attribute("Mc").Value)));
                Assert.NotEqual("", context.ProjectFileInfo.GetPDFFile("已标价工程量清单", "2.1"));
            }
            finally
            {
                context.BasicDB.XSDCheckArea = xsd;
            }
        }

        /// <summary>
        /// On a new super-bill project (XMType 3) page 3 shows the Excel panel; a two-unit workbook becomes the bill
        /// and is kept as file 108, so after close and reopen the page shows the panel with the workbook again.
        /// </summary>
        [Fact]
        public void TheExcelPanelOfANewSuperBillProjectKeepsItsWorkbookThroughReopen()
        {
            TestTender tender = Tender();
            tender["ProjectType"] = "03";
            TBContext context;
            string dir;
            MainForm main = Open(tender, out context, out dir);
            frmHomeBase home = main.frmHomeBase;
            // The home form and page are shown so that the panel's Visible reflects real display
            // state; Visible stays false while a parent is hidden.
            home.Show();
            home.ShowPage(main);
            BaseForm page = Page(main, "已标价工程量清单", "3*2.1");
            Assert.True(ExcelPanel(page).Visible);
            // Two units of one single project; the saved bill must list them in workbook order.
            BillFromWorkbook(page, Path.Combine(dir, "清单.xlsx"),
                new[] { "教学楼", "土建", "010101001001", "挖一般土方", "", "m3", "100", "12.5", "1250" },
                new[] { "教学楼", "安装", "030101001001", "配电箱", "", "台", "2", "800", "1600" });
            Assert.Equal("土建,安装", string.Join(",", XElement.Load(context.ProjectFileInfo.GetFile("已标价工程量清单", "2.1", "0")).Descendants("Dwgcxx").Select(u => u.Attribute("Dwgcmc").Value)));

            string project = context.ProjectFilePathName;
            // Closes and reopens through the module codes, as the user does, so the page is
            // rebuilt from the stored project.
            home.OpenFormByModuleCode("M_CloseProj");
            home.OpenFormByModuleCode("M_OpenFile", project);
            // After the reopen, CurrentPage is the new project window.
            page = Page((MainForm)home.CurrentPage, "已标价工程量清单", "3*2.1");
            // IsUsed shows that the panel got its workbook back from the stored project.
            Assert.True(ExcelPanel(page).Visible && ExcelPanel(page).IsUsed);
            home.Dispose();
        }

        /// <summary>The Excel panel of page 3, with its tab 选择清单 selected as the user does.</summary>
        private static TorveRex.Bizlogic.Offer.QingDan.ExcelQDImportPanel ExcelPanel(BaseForm page)
        {
            ((TabControl)typeof(TorveRex_UI.QDManage.frmXMLQD).GetField("tabUploadQD", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).SelectedIndex = 0;
            // The tab is selected first because controls on an unselected tab page report Visible
            // as false.
            return (TorveRex.Bizlogic.Offer.QingDan.ExcelQDImportPanel)typeof(TorveRex_UI.QDManage.frmXMLQD).GetField("excelQDImportPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        /// <summary>
        /// Writes a workbook of the column header and <paramref name="items"/>, imports it in page 3's Excel panel
        /// and makes the bill from it (生成清单), which must succeed.
        /// </summary>
        private static void BillFromWorkbook(BaseForm page, string path, params string[][] items)
        {
            // Nine columns, the order each item row of the callers follows.
            string[] header = { "单项工程", "单位工程", "项目编码", "项目名称", "项目特征", "计量单位", "工程量", "综合单价", "合价" };
            // The open-file dialog of 导入Excel清单 receives the workbook written by Xlsx.
            using (new Dialogs().File(Xlsx(path, new[] { header }.Concat(items).ToArray())))
            {
                Click(page.GetMailPanel(), "导入Excel清单");
            }
            using (Dialogs dialogs = new Dialogs().Message("OK"))
            {
                Click(page.GetMailPanel(), "生成清单");
                // Conversion must report success, so a caller can read the stored bill right
                // after.
                Assert.Equal(new[] { "转换成功!" }, dialogs.Messages);
            }
        }

        /// <summary>A workbook whose first sheet holds <paramref name="rows"/> as inline strings.</summary>
        private static string Xlsx(string path, params string[][] rows)
        {
            XNamespace x = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            // Cell references are a column letter plus a 1-based row: value j = 2 of row i = 0 is
            // C1. Letters run A–Z, which is enough for the nine columns.
            XElement sheet = new XElement(x + "worksheet", new XElement(x + "sheetData", rows.Select((row, i) => new XElement(x + "row",
                row.Select((value, j) => new XElement(x + "c", new XAttribute("r", (char)('A' + j) + (i + 1).ToString()), new XAttribute("t", "inlineStr"), new XElement(x + "is", new XElement(x + "t", value))))))));
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
            {
                // The sheet is the only entry written to the archive.
                zip.PutNextEntry(new ZipEntry("xl/worksheets/sheet1.xml"));
                byte[] bytes = Encoding.UTF8.GetBytes(sheet.ToString());
                zip.Write(bytes, 0, bytes.Length);
            }
            return path;
        }
    }
}
