/*
 * Drives bid-file generation through the project window and its pages, answering each modal dialog
 * from a queue set up in a Dialogs object before the action and disposed after it. It then unpacks
 * the archive and reads its TB.xml manifest. Window tests open a project with Open, store a priced
 * bill with SaveBill and press the generate button through Generate. Rule tests skip the window:
 * Create builds a live project context and Build calls the province BiaoShuManage directly.
 * Manifest, CheckNumber, Sheet and Find read back what was produced, and CheckNumber recomputes
 * the check number from a price and two manifest attributes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using TorveRex.UI.EvroLix.VelraLin;
using TorveRex.UI.GenBiaoShu;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// Generating the bid file (page "-100"): the confirm dialog, the province BiaoShuManage, the
    /// upload pages; the summary sheet page "9"; and the rules they rest on.
    /// </summary>
    public class BidFileTests
    {
        [Fact]
        public void GenerateConfirmsTheBillPriceWritesTheBidFileAndShowsIt()
        {
            // With the tender's opening items removed, the confirm dialog's rows come from
            // BasicDB's template and the bill, not from the tender.
            using (frmHomeBase home = Open("DQWeiFang", true))
            {
                TBContext context = home.TBContext;
                // These TouBiaoXx attributes are what the dialog shows as 质量标准, 项目经理 and 投标保证金.
                SaveBill(context, "Zlcn=合格;Xmjl=张三;Bzj=50000");
                File.WriteAllText(context.TemplateTmpPath + "投标函.pdf", "%PDF-1.4 投标函");
                string output = Output(context, "投标.SDTF");
                string[] shown = null;
                // The queue answers the file dialog with the output path, then records the confirm
                // grid as "name=value" lines and presses 确定.
                using (Dialogs dialogs = new Dialogs().File(output).Form<BiaoShuInfoConfirm>(f =>
                {
                    shown = Find<DataGridView>(f).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();
                    Dialogs.Press(f, "确定");
                }))
                {
                    Control page = Generate(home);
                    // Messages holds every message box text raised while the queue was live, so an
                    // empty list means generation hit no check.
                    Assert.Empty(dialogs.Messages);
                    Assert.Equal("此处预览将不会显示图纸文件，不会影响正常投标。", Find<Label>(page).Text);
                    Assert.StartsWith("投标文件：" + output, (string)Find<ListBox>(page).Items[0]);
                }
                // 投标总价 and 工期 come from the priced bill; the other three come from the TouBiaoXx
                // attributes set above.
                Assert.Equal(new[] { "投标总价=3000.00", "工期=180", "质量标准=合格", "项目经理=张三", "投标保证金=50000" }, shown);
                string[] entries;
                XElement tb = Manifest(output, out entries);
                Assert.Contains("Echo.xml", entries);
                Assert.NotNull(tb.Element("JingJiBiao"));
                XElement letter = tb.Element("BiaoShu").Elements("TBFiles").Single();
                // The letter's entry joins name, catalog, file name in the archive and Ehash, the
                // AlvoRioCA.HashFile hash of the PDF in the template temp folder.
                Assert.Equal("投标函|1|投标函.pdf|" + AlvoRioCA.HashFile(context.TemplateTmpPath + "投标函.pdf"),
                    string.Join("|", new[] { "FileName", "FileCatalog", "TenderName", "Ehash" }.Select(a => (string)letter.Attribute(a))));
                // KeyType links each item to its TouBiaoXx attribute (Tbzj, Gq, Zlcn, Xmjl, Bzj),
                // and KeyExt carries its unit, which is empty for text items.
                Assert.Equal("投标总价=3000.00元:Tbzj,工期=180日历天:Gq,质量标准=合格:Zlcn,项目经理=张三:Xmjl,投标保证金=50000元:Bzj",
                    string.Join(",", tb.Elements("TBInfo").Select(i => i.Attribute("Key").Value + "=" + i.Attribute("Value").Value + i.Attribute("KeyExt").Value + ":" + i.Attribute("KeyType").Value)));
                // The check number is built from the bill's total, 3000.00, and must match the
                // JiaoYanNumber written into the manifest.
                Assert.Equal(CheckNumber("3000.00", tb), (string)tb.Element("BiaoShu").Attribute("JiaoYanNumber"));
            }
        }

        [Fact]
        public void ABlankRequiredItemStopsGenerationWithTheCodesMessage()
        {
            using (frmHomeBase home = Open("DQSDGGZY", true))
            {
                // No Xmjl attribute, so 项目经理 stays blank in the dialog.
                SaveBill(home.TBContext, "Zlcn=合格;Bzj=50000");
                string output = Output(home.TBContext, "投标.SDTF");
                // First 确定 fails the check, the message is answered OK, the dialog reopens and 取消
                // ends generation.
                using (Dialogs dialogs = new Dialogs().File(output).Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, "确定")).Message("OK").Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, "取消")))
                {
                    Generate(home);
                    // Done confirms every queued handler ran, so the dialog really did reopen
                    // after the message.
                    Assert.True(dialogs.Done);
                    Assert.Equal("还有未填项:项目经理,请先填写完毕！\r\n", dialogs.Messages.Single());
                }
                // Cancelling the reopened dialog leaves no bid file behind.
                Assert.False(File.Exists(output));
            }
        }

        /// <summary>
        /// With two summary pages the empty items are yellow and typed into; 确定 checks what was
        /// typed (a number item refuses text) and the bid file carries it. With one, they stay read-only.
        /// </summary>
        [Fact]
        public void TheYellowItemsAreTypedInCheckedAndWritten()
        {
            using (frmHomeBase home = Open("DQWeiFang", false))
            {
                TBContext context = home.TBContext;
                // An empty bidder string leaves the bill's TouBiaoXx as it is.
                SaveBill(context, "");
                bool typed = true;
                using (BiaoShuInfoConfirm confirm = ProvinceTypes.Create<BiaoShuInfoConfirm>())
                using (new Dialogs().Form<BiaoShuInfoConfirm>(f => { typed = Type(f, 0, "3000.00"); Dialogs.Press(f, "取消"); }))
                {
                    confirm.TBContext = context;
                    confirm.ShowDialog();
                }
                // With one summary page, BeginEdit refuses the 内容 cell, so typed stays false.
                Assert.False(typed);
                // A second summary page record (DisplayType 19) is what turns the empty items into
                // editable yellow cells.
                context.ProjectFileInfo.ExecuteNonQuery("insert into TBFileForm (FileName,DisplayType,FileCatalog) values ('开标一览表',19,'1.3')");
                string output = Output(context, "投标.SDTF");
                // First try puts "三千" into the price row; the number check rejects it with one
                // message, and the reopened dialog gets "3000.00" before 确定 is pressed.
                using (Dialogs dialogs = new Dialogs().File(output)
                    .Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, Type(f, 0, "三千") && Type(f, 1, "180") ? "确定" : "取消"))
                    .Message("OK").Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, Type(f, 0, "3000.00") ? "确定" : "取消")))
                {
                    Generate(home);
                    Assert.Equal("投标总价必须为数字！\r\n", dialogs.Messages.Single());
                }
                string[] entries;
                // The typed values, not the bill's, end up as the manifest's TBInfo items.
                Assert.Equal("投标总价=3000.00,工期=180", string.Join(",", Manifest(output, out entries).Elements("TBInfo").Select(i => i.Attribute("Key").Value + "=" + i.Attribute("Value").Value)));
            }
        }

        /// <summary>Types <paramref name="text"/> into the 内容 cell of row <paramref name="row"/> and leaves it; false when it can't be edited.</summary>
        private static bool Type(Form confirm, int row, string text)
        {
            DataGridView grid = Find<DataGridView>(confirm);
            // Column 1 is the 内容 column; setting CurrentCell selects the cell so BeginEdit acts on
            // it.
            grid.CurrentCell = grid[1, row];
            // BeginEdit returns false for a read-only cell, which is how the caller learns the
            // item was not editable.
            if (!grid.BeginEdit(true))
            {
                return false;
            }
            grid.EditingControl.Text = text;
            // EndEdit returns false when the edit could not be committed.
            return grid.EndEdit();
        }

        [Fact]
        public void TheSummarySheetPageOpensAndLeavingItSavesWhatTheCodeSaves()
        {
            using (frmHomeBase home = Open("DQWeiFang", false))
            {
                TBContext context = home.TBContext;
                // Row ID 1 of the summary table gets a value so the later check can see that
                // leaving the page does not overwrite it.
                context.ProjectFileInfo.UpdateTBYiLanBiao(1, "3000.00");
                // With no stored sheet file, page "9" opens blank.
                context.ProjectFileInfo.DeleteFiles("投标一览表", "1.2", "");
                BaseForm page = ShowPage(home, "9", "投标一览表", "1.2");
                Assert.IsType<TorveRex.UI.EvroLix.TBYLBFrm>(page);
                Assert.True(page.OnPrepareClose());
                // Sheet returns "FileType|has binary" for each record; "0|0" is one record of type
                // 0 with no stored page.
                Assert.Equal("0|0", Sheet(context));
                // A stored sheet page is navigated to; leaving it adds no record.
                context.ProjectFileInfo.SaveFileBinary("投标一览表", "1.2", Encoding.UTF8.GetBytes("<html><body><input id='text1'/></body></html>"), "", "0");
                Assert.True(ShowPage(home, "9", "投标一览表", "1.2").OnPrepareClose());
                // Still one record, now with a binary: leaving the stored page updated it instead
                // of adding another.
                Assert.Equal("0|1", Sheet(context));
                Assert.Equal("3000.00", context.ProjectFileInfo.ExecuteToString("select Value from TBYiLanBiao where ID=1"));

                // An element that the page's script removed after the load counts as a change: the stale PDF goes.
                File.WriteAllText(context.TemplateTmpPath + "投标一览表.pdf", "%PDF-1.4 投标一览表");
                BaseForm sheet = ShowPage(home, "9", "投标一览表", "1.2");
                // The private values field of WordShow.TBYLBFrm is replaced with a single key,
                // text9, which the stored page (it has only text1) does not contain, so closing
                // sees a difference.
                typeof(WordShow.TBYLBFrm).GetField("values", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(sheet, new System.Collections.Generic.Dictionary<string, string> { { "text9", "" } });
                Assert.True(sheet.OnPrepareClose());
                Assert.Equal("", context.ProjectFileInfo.GetPDFFile("投标一览表", "1.2"));
            }
        }

        private static string Sheet(TBContext context)
        {
            // group_concat joins one "FileType|0 or 1" pair per matching TBFiles record with
            // commas; SQLite yields 1 or 0 for the is not null test.
            return context.ProjectFileInfo.ExecuteToString("select group_concat(FileType || '|' || (BinFile is not null)) from TBFiles where RealName='投标一览表' and FileCatalog='1.2'");
        }

        [Fact]
        public void OtherStyleFilesGoToASecondBidFileShownOnTheTwoFilePage()
        {
            using (frmHomeBase home = Open("DQZaoZhuang", false))
            {
                TBContext context = home.TBContext;
                SaveBill(context, "");
                // FileLX '9' moves 企业资料 into the other-style group, which is written to a second
                // bid file.
                context.ProjectFileInfo.ExecuteNonQuery("update TBFileForm set FileLX='9' where FileName='企业资料'");
                // Filling 投标总价 and 工期 lets the confirm dialog pass on its first 确定.
                Items(context, "投标总价=3000.00;工期=180");
                File.WriteAllText(context.TemplateTmpPath + "投标函.pdf", "%PDF-1.4 投标函");
                File.WriteAllText(context.TemplateTmpPath + "企业资料.pdf", "%PDF-1.4 企业资料");
                string output = Output(context, "投标.SDTF");
                using (Dialogs dialogs = new Dialogs().File(output).Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, "确定")))
                {
                    Control page = Generate(home);
                    Assert.Empty(dialogs.Messages);
                    // The two-file page shows this label instead of the preview notice seen with
                    // one file.
                    Assert.Equal("投标文件已生成，请核对其中的文件后到交易平台上传。", Find<Label>(page).Text);
                    Assert.Equal(2, Find<ListBox>(page).Items.Cast<string>().Count(i => i.StartsWith("投标文件：")));
                }
                string[] entries;
                XElement normal = Manifest(output, out entries);
                Assert.Equal("投标函", string.Join(",", normal.Descendants("TBFiles").Select(f => (string)f.Attribute("FileName"))));
                // The second file takes the first file's name with "_2" added before the
                // extension.
                XElement other = Manifest(Output(context, "投标_2.SDTF"), out entries);
                Assert.Equal("企业资料", string.Join(",", other.Descendants("TBFiles").Select(f => (string)f.Attribute("FileName"))));
                // Only the first file carries the economic bill and Echo.xml.
                Assert.Null(other.Element("JingJiBiao"));
                Assert.DoesNotContain("Echo.xml", entries);
            }
        }

        /// <summary>
        /// Cases: with a bill the bill's 3000.00 wins over the items; without one 投标总价 is preferred
        /// over 投标报价; failing that 投标报价 is taken; with both TBZJ and tbzj marks the tbzj row's 40
        /// is taken; the other-style file uses an empty price.
        /// </summary>
        [Theory]
        [InlineData("正常生成", true, "投标总价=1", "3000.00")]
        [InlineData("正常生成", false, "投标报价=20;投标总价=10", "10")]
        [InlineData("全部生成", false, "投标报价=20;其他=5", "20")]
        [InlineData("正常生成", false, "总价=30:TBZJ;报价=40:tbzj;备注=50", "40")]
        [InlineData("其他样式", true, "投标总价=10", "")]
        public void TheCheckNumberTakesThePriceInTheCodesOrder(string genType, bool bill, string items, string price)
        {
            TBContext context = Create("DQWeiFang", "SDSGGZY");
            if (bill)
            {
                SaveBill(context, "");
            }
            DataTable kbylb = new DataTable();
            foreach (string column in new[] { "key", "Type", "value", "AttributeBeiZhu", "keyExt" })
            {
                kbylb.Columns.Add(column);
            }
            foreach (string item in items.Split(';'))
            {
                // Splitting on both '=' and ':' turns "总价=30:TBZJ" into name, value and the
                // AttributeBeiZhu mark.
                string[] kv = item.Split('=', ':');
                // Columns follow the kbylb table: key, Type "0", value, AttributeBeiZhu (empty
                // when no mark), keyExt "元".
                kbylb.Rows.Add(kv[0], "0", kv[1], kv.Length > 2 ? kv[2] : "", "元");
            }
            string number = Build(context, genType, kbylb);
            XElement tb = Manifest(Output(context, genType + ".SDTF"), out string[] entries);
            // Build's return value may differ in case, so both sides are compared lowercased.
            Assert.Equal(CheckNumber(price, tb), number.ToLower());
            Assert.Equal(number.ToLower(), (string)tb.Element("BiaoShu").Attribute("JiaoYanNumber"));
        }

        [Theory]
        [InlineData("正常生成", "投标函", true)]
        [InlineData("其他样式", "企业资料", false)]
        [InlineData("全部生成", "投标函,企业资料", true)]
        public void TheGenerationStyleChoosesTheFiles(string genType, string files, bool economic)
        {
            TBContext context = Create("DQWeiFang", "SDSGGZY");
            SaveBill(context, "");
            // 企业资料 is marked other-style, so 正常生成 writes only 投标函, 其他样式 only 企业资料 and 全部生成 both.
            context.ProjectFileInfo.ExecuteNonQuery("update TBFileForm set FileLX='9' where FileName='企业资料'");
            File.WriteAllText(context.TemplateTmpPath + "投标函.pdf", "%PDF-1.4 投标函");
            File.WriteAllText(context.TemplateTmpPath + "企业资料.pdf", "%PDF-1.4 企业资料");
            Build(context, genType, null);
            XElement tb = Manifest(Output(context, genType + ".SDTF"), out string[] entries);
            Assert.Equal(files, string.Join(",", tb.Descendants("TBFiles").Select(f => (string)f.Attribute("FileName"))));
            // Echo.xml and the JingJiBiao node appear together, and only when the normal-style
            // files are included.
            Assert.Equal(economic, entries.Contains("Echo.xml"));
            Assert.Equal(economic, tb.Element("JingJiBiao") != null);
        }

        [Fact]
        public void TechnicalFilesAreNumberedFromTheirPagesCatalog()
        {
            TBContext context = Create("DQWeiFang", "SDSGGZY");
            // Two depth-2 nodes of type 4 in the first technical tree, linked to stored files f1
            // and f2.
            context.ProjectFileInfo.ExecuteNonQuery("insert into TechTreeList (NodeName,NodeType,NodeDepth,FileName) values ('附件一',4,2,'f1'),('附件二',4,2,'f2')");
            context.ProjectFileInfo.ExecuteNonQuery("insert into TechTreeList1 (TreeName,FileName,NodeType) values ('进度图','f3',2)");
            // FileType picks the extension in the archive: '1' gives .pdf and '2' gives .dwg, as
            // the expected names below show.
            context.ProjectFileInfo.ExecuteNonQuery("insert into TechPDFFile (FileName,FileType,PDFFile) values ('f1','1',X'25504446'),('f2','2',X'414331'),('f3','1',X'25504446')");
            Build(context, "正常生成", null);
            XElement tb = Manifest(Output(context, "正常生成.SDTF"), out string[] entries);
            // Each tree is numbered from its own page's catalog, so 进度图 in the second tree
            // restarts at 1.1.1 while the first tree runs 1.1.1, 1.1.2.
            Assert.Equal("附件一=1.1.1=附件一.pdf,附件二=1.1.2=附件二.dwg,进度图=1.1.1=进度图.pdf",
                string.Join(",", tb.Descendants("TBFiles").Select(f => f.Attribute("FileName").Value + "=" + f.Attribute("FileCatalog").Value + "=" + f.Attribute("TenderName").Value)));
            Assert.Contains("附件二.dwg", entries);
        }

        /// <summary>
        /// Rules by area: WeiFang rejects a total of 2999 against the bill's 3000.00; GuangRao
        /// accepts 3000.004; ZaoZhuang asks for a picked project manager even with the item filled;
        /// DongYing compares 工期, 200 against 180; LaiWu passes.
        /// </summary>
        [Theory]
        [InlineData("DQWeiFang", "SDSGGZY", "投标总价=2999;工期=180", "存在以下问题：\n标书信息确认中投标总价为：2999，清单中为：3000.00\n请修改后再生成!")]
        [InlineData("DQGuangRao", "GRCGHW", "投标总价=3000.004;工期=180", "")]
        [InlineData("DQZaoZhuang", "SDSGGZY", "投标总价=3000.00;工期=180;项目经理=张三", "\n您还未挑选项目经理(总监)!")]
        [InlineData("DQDongYing", "DYZB", "投标总价=3000.00;工期=200;建造师=张三", "存在以下问题：\n标书信息确认中工期与清单中不一致\n标书信息确认中工期为：200\n清单中工期为：180\n请修改后再生成!")]
        [InlineData("DQLaiWu", "CSYQD", "投标总价=3000.00;工期=180", "")]
        public void TheConfirmDialogComparesTheItemsWithTheBillByArea(string area, string template, string items, string message)
        {
            TBContext context = Create(area, template);
            SaveBill(context, "Xmjl=张三");
            Items(context, items);
            DialogResult result;
            // 确定 is pressed once; when a message is expected, it is answered OK and the reopened
            // dialog is cancelled.
            Dialogs dialogs = new Dialogs().Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, "确定"));
            if (message != "")
            {
                dialogs.Message("OK").Form<BiaoShuInfoConfirm>(f => Dialogs.Press(f, "取消"));
            }
            using (dialogs)
            using (BiaoShuInfoConfirm confirm = ProvinceTypes.Create<BiaoShuInfoConfirm>())
            {
                confirm.TBContext = context;
                result = confirm.ShowDialog();
            }
            Assert.Equal(message == "" ? new string[0] : new[] { message }, dialogs.Messages);
            // A passed check closes the dialog with OK; a failed one ends with the 取消 pressed on
            // the reopened dialog.
            Assert.Equal(message == "" ? DialogResult.OK : DialogResult.Cancel, result);
        }

        /// <summary>
        /// Without a priced bill 确定 passes, there being nothing to compare with; a bill without the node the
        /// opening items are read from leaves them blank, to be filled in.
        /// </summary>
        [Theory]
        [InlineData("DQZiBo", "ZBSGWFB", false, "投标总价=3000.00;工期=180")]
        [InlineData("DQSDGGZY", "SDSGGZY", true, "投标总价=;工期=;质量标准=;项目经理=;投标保证金=")]
        [InlineData("DQZiBo", "SDSGGZY", true, "投标总价=;工期=;质量标准=;项目经理=;投标保证金=")]
        public void TheConfirmDialogWorksWithoutWhatItReadsFromTheBill(string area, string template, bool bill, string items)
        {
            TBContext context = Create(area, template);
            if (bill)
            {
                // The tender's form of the bill: no TouBiaoXx, the node the items are read from.
                string path = context.TemplateTmpPath + "bill.xml";
                // The priced flag off gives the tender's bill form, stored under the same name and
                // type as a priced bill.
                TestTender.Bill(false).Save(path);
                context.ProjectFileInfo.SaveFile("投标原始清单", "2.1", path, "330", "");
                // Emptying the summary table leaves the dialog nothing but the bill to read its
                // items from, so all five stay blank.
                context.ProjectFileInfo.ExecuteNonQuery("delete from TBYiLanBiao");
            }
            else
            {
                Items(context, items);
            }
            string shown = null;
            DialogResult result;
            using (Dialogs dialogs = new Dialogs().Form<BiaoShuInfoConfirm>(f =>
            {
                shown = string.Join(";", Find<DataGridView>(f).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value));
                // With blank items 确定 would stop on them, so that case cancels instead.
                Dialogs.Press(f, bill ? "取消" : "确定");
            }))
            using (BiaoShuInfoConfirm confirm = ProvinceTypes.Create<BiaoShuInfoConfirm>())
            {
                confirm.TBContext = context;
                result = confirm.ShowDialog();
                Assert.Empty(dialogs.Messages);
            }
            Assert.Equal(items, shown);
            Assert.Equal(bill ? DialogResult.Cancel : DialogResult.OK, result);
        }

        /// <summary>Runs the province BiaoShuManage as page "-100" does, into &lt;work&gt;\&lt;genType&gt;.SDTF.</summary>
        private static string Build(TBContext context, string genType, DataTable kbylb)
        {
            // ProvinceTypes.Create returns the manager type registered for the context's province.
            BiaoShuManage manage = ProvinceTypes.Create<BiaoShuManage>(context);
            // The style name is parsed by enum member name; a name that is not a member makes
            // Enum.Parse throw.
            manage.genType = (BiaoShuManage.GenType)Enum.Parse(typeof(BiaoShuManage.GenType), genType);
            // kbylb may be null; the tests passing null then check only file selection and
            // numbering.
            return manage.CreatXMLFilesV30(Output(context, genType + ".SDTF"), kbylb);
        }

        /// <summary>Opens a project of a tender of <paramref name="area"/> as M_OpenFile does (the window itself is not shown).</summary>
        private static frmHomeBase Open(string area, bool withoutItems)
        {
            string dir;
            // The project is created with one context, and its file path is then opened in a
            // second, fresh context.
            string file = Tender(area, withoutItems).CreateProject(TestTender.NewContext(out dir), dir);
            frmHomeBase home = new frmHomeBase(TestTender.NewContext(out dir));
            home.Show();
            // OnPrepareOpen must succeed for home.TBContext to hold the opened project the pages
            // read.
            Assert.True(new MainForm(file) { TBContext = home.TBContext, frmHomeBase = home }.OnPrepareOpen());
            return home;
        }

        /// <summary>A project just created (its working copy is live), for the rules that need no window.</summary>
        private static TBContext Create(string area, string template)
        {
            TestTender tender = Tender(area, false);
            // UseZBTempCode picks the template the confirm dialog's comparison rules are looked up
            // by.
            tender["UseZBTempCode"] = template;
            string dir;
            TBContext context = TestTender.NewContext(out dir);
            tender.CreateProject(context, dir);
            // Tests write PDFs and bills into the template temp folder, so it must exist before
            // they run.
            Directory.CreateDirectory(context.TemplateTmpPath);
            return context;
        }

        private static TestTender Tender(string area, bool withoutItems)
        {
            TestTender tender = new TestTender();
            tender["AreaName"] = area;
            if (withoutItems)
            {
                // Without the tender's opening items the confirm dialog takes BasicDB's template.
                XElement eco = new XElement("XiangMuInfo", TestTender.Bill(false));
                // Every KBInfo node is removed, leaving the dialog without the tender's opening
                // items.
                eco.Descendants("KBInfo").Remove();
                tender.Files["EcoMain.xml"] = Encoding.UTF8.GetBytes(eco.ToString());
            }
            return tender;
        }

        /// <summary>Stores the priced bill as file 330, as the bill page does; <paramref name="bidder"/> adds "name=value;…" to its TouBiaoXx.</summary>
        private static void SaveBill(TBContext context, string bidder)
        {
            XElement bill = TestTender.Bill(true);
            // RemoveEmptyEntries makes an empty string add nothing; each pair is split on '=' into
            // attribute name and value.
            foreach (string pair in bidder.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bill.Element("TouBiaoXx").SetAttributeValue(pair.Split('=')[0], pair.Split('=')[1]);
            }
            string path = context.TemplateTmpPath + "bill.xml";
            bill.Save(path);
            // Name 投标原始清单, catalog 2.1 and type 330 are where the confirm dialog and generation
            // look for the bill.
            context.ProjectFileInfo.SaveFile("投标原始清单", "2.1", path, "330", "");
        }

        /// <summary>Fills the summary sheet rows "name=value;…", adding the names it lacks.</summary>
        private static void Items(TBContext context, string items)
        {
            // No empty entries are removed here, so "投标总价=" stores an empty value.
            foreach (string pair in items.Split(';'))
            {
                string[] kv = pair.Split('=');
                // The update's count of changed rows is 0 when no row has that name; then a row of
                // Type '1' with empty unit and mark is inserted.
                if (context.ProjectFileInfo.ExecuteNonQuery("update TBYiLanBiao set Value='" + kv[1] + "' where MC='" + kv[0] + "'") == 0)
                {
                    context.ProjectFileInfo.ExecuteNonQuery("insert into TBYiLanBiao (MC,DW,Type,AttributeBeiZhu,Value) values ('" + kv[0] + "','','1','','" + kv[1] + "')");
                }
            }
        }

        private static string Output(TBContext context, string name)
        {
            // Bid files are written beside the template file, so every output and expected name is
            // resolved there.
            return Path.Combine(Path.GetDirectoryName(context.TemplatePath), name);
        }

        /// <summary>Creates the page registered for <paramref name="code"/> and shows it as the project window does.</summary>
        private static BaseForm ShowPage(frmHomeBase home, string code, string name, string catalog)
        {
            // FormTypelst maps a page code to the form type the project window uses for it.
            BaseForm page = (BaseForm)Activator.CreateInstance(home.TBContext.FormTypelst[code]);
            page.TBContext = home.TBContext;
            page.frmHomeBase = home;
            page.OpenNodeName = name;
            page.DisplayType = code;
            page.FileCatalog = catalog;
            // The context, window and node properties must be set before OnPrepareOpen, which
            // reads them.
            Assert.True(page.OnPrepareOpen());
            home.ShowPage(page);
            return page;
        }

        /// <summary>Opens page "-100" and presses its button; returns the page's panel.</summary>
        private static Control Generate(frmHomeBase home)
        {
            BaseForm page = ShowPage(home, "-100", "生成投标文件", "");
            // The button lives on the page's panel, and pressing it runs the whole generation,
            // raising the queued dialogs.
            Dialogs.Press(page.GetMailPanel(), "生成投标文件");
            return page.GetMailPanel();
        }

        private static XElement Manifest(string archive, out string[] entries)
        {
            // Unpacks beside the archive into "<archive>.unpacked"; entries lists the top-level
            // file names only.
            string dir = archive + ".unpacked";
            new FastZip().ExtractZip(archive, dir, null);
            entries = Directory.GetFiles(dir).Select(Path.GetFileName).ToArray();
            return XElement.Load(Path.Combine(dir, "TB.xml"));
        }

        private static string CheckNumber(string price, XElement tb)
        {
            XElement bs = tb.Element("BiaoShu");
            // Hashes the price, appends DogNum and EndBiaoShuDate from the manifest, hashes that
            // again and lowercases it; for the first test the price hashed is "3000.00".
            return AlvorioCaDotNet.ComFunction.HashString(AlvorioCaDotNet.ComFunction.HashString(price) + (string)bs.Attribute("DogNum") + (string)bs.Attribute("EndBiaoShuDate")).ToLower();
        }

        private static T Find<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                // Depth-first in control order: a child of type T is returned before its own
                // children are searched, and null comes back when none is found.
                T found = c as T ?? Find<T>(c);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
