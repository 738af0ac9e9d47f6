/*
 * Tests for the tender browsing page (display type -104), clarification import, export of tender
 * contents, and the clause-link page (-105). Each test makes its own home window on a fresh
 * test-tender context whose folder is kept in the window's Tag. OpenPage closes any project, opens
 * the given one and shows a page through ShowPage as the project window would. ImportRound imports
 * a clarification straight through ProjectFileInfo, while ImportDY clicks the page's link and
 * returns whatever it threw. Dialogs scripts the modal answers in order, and Raise calls protected
 * handlers by reflection, rethrowing the inner exception with its stack.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using TorveRex.Bizlogic.Component;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using TorveRex.UI.EvroLix;
using TorveRex.UI.EvroLix.VelraLin;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// Browsing the tender and its clarification rounds (page -104), importing a clarification,
    /// exporting tender contents (M_ExpZBFile) and clause links (page -105).
    /// </summary>
    public class TenderViewTests
    {
        /// <summary>
        /// The message expected when the clarification's section codes do not include this
        /// project's section.
        /// </summary>
        private const string NotOurs = "导入的答疑文件不是本项目的，请确认后导入";

        [Fact]
        public void TheTreeShowsBothRoundsAndEachNodeItsContent()
        {
            using (frmHomeBase home = Home())
            {
                TestTender tender = new TestTender();
                // A downloadable attachment of FileType 3, which the tender tree shows as a
                // download panel, not in a viewer.
                tender.ZBFiles.Add(new XElement("ZBFile", new XAttribute("FileName", "附件.zip"), new XAttribute("RealName", "附件.zip"), new XAttribute("FileType", "3"), new XAttribute("FileLX", "1")));
                tender.Files["附件.zip"] = new byte[] { 80, 75, 5, 6 };
                OpenPage<frmViewZBFile>(home, tender.CreateProject(home.TBContext, Dir(home)), "-104");
                // A changed bid file that the clarification no longer holds goes in empty; the next one still goes in.
                ImportRound(home, Clarification(), new object[] { "旧资料", "3.2", 5 }, new object[] { "企业资料", "3.1", 6 });
                // Both changed files have a row, including the one the clarification no longer
                // holds.
                Assert.Equal(2, home.TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where FileType=0 and RealName in ('旧资料','企业资料')"));
                frmViewZBFile page = ShowPage<frmViewZBFile>(home, "-104");
                TreeView tree = Field<TreeView>(page, "tvZBFile");
                // Text renders a root as name|children and deeper nodes as name(children). The
                // round comes first; it has no attachment and adds the elevation drawing.
                Assert.Equal("答疑文件（第1次）|招标基本信息,评标办法,招标公告,招标文件正文,设计图纸(建筑施工图(首层平面图,立面图))", Text(tree.Nodes[0]));
                Assert.Equal("招标文件|招标基本信息,评标办法,招标公告,招标文件正文,附件,设计图纸(建筑施工图(首层平面图))", Text(tree.Nodes[1]));
                DataGridView info = Field<DataGridView>(Content(page, tree.Nodes[0].Nodes[0]), "dgvList");
                Assert.Equal("标段编号:BD-2026-001", info.Rows[0].Cells[0].Value + ":" + info.Rows[0].Cells[1].Value);
                DataGridView pbbf = (DataGridView)Content(page, tree.Nodes[0].Nodes[1]).Controls[0];
                Assert.Contains(pbbf.Rows.Cast<DataGridViewRow>(), r => "施工方案".Equals(r.Cells[2].Value));
                // The round shows the changed document, while the tender node keeps the original
                // one.
                Assert.Equal("%PDF-1.4 答疑后的招标文件正文", File.ReadAllText(Shown(page, tree.Nodes[0].Nodes[3])));
                Assert.Equal("%PDF-1.4 招标文件正文", File.ReadAllText(Shown(page, tree.Nodes[1].Nodes[3])));
                Assert.Equal("elevation", File.ReadAllText(Shown(page, tree.Nodes[0].Nodes[4].Nodes[0].Nodes[1])));
                // The download panel writes the attachment's bytes to downFilePath.
                LorroLin.ViewZBFile.DownLoadFilePanel download = (LorroLin.ViewZBFile.DownLoadFilePanel)Content(page, tree.Nodes[1].Nodes[4]);
                Assert.Equal(new byte[] { 80, 75, 5, 6 }, File.ReadAllBytes(download.downFilePath));
            }
        }

        [Fact]
        public void OutsideWeiFangAndTaiAnTheBasicInformationHasTheGeneralLabels()
        {
            using (frmHomeBase home = Home())
            {
                TestTender tender = new TestTender();
                tender["AreaName"] = "DQJiNan";
                frmViewZBFile page = OpenPage<frmViewZBFile>(home, tender.CreateProject(home.TBContext, Dir(home)), "-104");
                // The basic information is a private ZBInfor control whose grid holds label and
                // value pairs.
                DataGridView grid = Field<DataGridView>(Field<ZBInfor>(page, "infor"), "dgvList");
                Assert.Equal("项目名称,标段编号,标段名称,建设单位,招标代理,范本名称", string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value)));
                Assert.Equal("BD-2026-001", grid.Rows[1].Cells[1].Value);
            }
        }

        [Fact]
        public void ImportingAClarificationComparesImportsAndReopens()
        {
            using (frmHomeBase home = Home())
            {
                TBContext context = home.TBContext;
                string project = new TestTender().CreateProject(context, Dir(home));
                TestTender dy = Clarification();
                DataTable listed = null;
                // Answers in order: the file dialog gets the saved clarification, the compare form
                // has its list recorded and is confirmed, and the last message is answered OK.
                using (Dialogs dialogs = new Dialogs().File(dy.Save(Path.Combine(Dir(home), "答疑.SDCF"))).Form<DYFileCompare>(f => { listed = f.tbfilelst; Dialogs.Press(f, "确定"); }).Message("OK"))
                {
                    Reopened(ImportDY(OpenPage<frmViewZBFile>(home, project, "-104")));
                    Assert.Equal(new[] { "导入成功!" }, dialogs.Messages);
                }
                // The compare list holds the single changed bid file from Clarification, marked
                // for change with display type 6.
                Assert.Equal("True|修改|企业资料|3.1|6", string.Join(";", listed.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray))));
                Assert.Equal(project, context.ProjectFilePathName);
                // After the import, the project uses the clarification's ZBGuid as its current
                // tender file.
                Assert.Equal(dy["ZBGuid"], context.ProjectFileInfo.CurrentProject.UseZBFileGuid);
                // The document now has a row for round 0 and one for round 1; only round 1's
                // FileGuid is the clarification's ZBGuid.
                Assert.Equal("0:|1:" + dy["ZBGuid"], string.Join("|", context.ProjectFileInfo.ExecuteDataView("select ZBDYTimes,FileGuid from TBFiles where RealName='招标文件正文.pdf' order by ZBDYTimes")
                    .Cast<DataRowView>().Select(r => r[0] + ":" + (r[0].ToString() == "0" ? "" : r[1]))));
                Assert.Equal(1, context.ProjectFileInfo.ExecuteToInt("select count(*) from CADFile where RealName='立面图.dwg' and ZBDYTimes=1"));
                Assert.Equal(6, context.ProjectFileInfo.ExecuteToInt("select DisplayType from TBFileForm where FileName='企业资料'"));
            }
        }

        [Fact]
        public void OnlyAClarificationOfThisSectionIsTaken()
        {
            using (frmHomeBase home = Home())
            {
                frmViewZBFile page = OpenPage<frmViewZBFile>(home, new TestTender().CreateProject(home.TBContext, Dir(home)), "-104");
                // Each case is section code(s), MultBiaoDuanNo (null leaves it unset) and whether
                // it is taken: a different single code, a list holding ours, and a list not
                // holding ours.
                foreach (string[] section in new[] { new[] { "BD-2026-002", null, "" }, new[] { "BD-2026-001;BD-2026-002", "1;2", "taken" }, new[] { "BD-2026-009;BD-2026-002", "1;2", "" } })
                {
                    TestTender dy = Clarification();
                    dy["BiaoDuanBM"] = section[0];
                    if (section[1] != null)
                    {
                        dy["MultBiaoDuanNo"] = section[1];
                    }
                    bool compared = false;
                    Dialogs dialogs = new Dialogs().File(dy.Save(Path.Combine(Dir(home), "答疑.SDCF")));
                    // A taken clarification reaches the compare form, which is closed without
                    // confirming; any other one gets only the refusal message.
                    using (section[2] == "taken" ? dialogs.Form<DYFileCompare>(f => { compared = true; f.Close(); }) : dialogs.Message("OK"))
                    {
                        Assert.Null(ImportDY(page));
                        Assert.Equal(section[2] == "taken", compared);
                        Assert.Equal(section[2] == "taken" ? new string[0] : new[] { NotOurs }, dialogs.Messages);
                    }
                }
                // No case imports anything, so the highest round stays 0.
                Assert.Equal(0, home.TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles"));
            }
        }

        [Fact]
        public void ReimportingKeepsTheRoundAndAFailedImportRestoresTheDatabase()
        {
            using (frmHomeBase home = Home())
            {
                TBContext context = home.TBContext;
                string project = new TestTender().CreateProject(context, Dir(home));
                OpenPage<frmViewZBFile>(home, project, "-104");
                TestTender dy = Clarification();
                // Round 1 is imported directly first, so the link below sees a clarification
                // already imported.
                ImportRound(home, dy);
                dy.Files["招标文件正文.pdf"] = Encoding.UTF8.GetBytes("%PDF-1.4 再次修改");
                // Answers in order: file dialog, OK to the reimport question, confirm in the
                // compare form, OK to the success message.
                using (Dialogs dialogs = new Dialogs().File(dy.Save(Path.Combine(Dir(home), "答疑.SDCF"))).Message("OK").Form<DYFileCompare>(f => Dialogs.Press(f, "确定")).Message("OK"))
                {
                    Reopened(ImportDY(ShowPage<frmViewZBFile>(home, "-104")));
                    Assert.Equal(new[] { "该答疑文件已经导入过，是否重新导入？", "导入成功!" }, dialogs.Messages);
                }
                // A reimport replaces round 1 instead of adding round 2.
                Assert.Equal(1, context.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles"));
                frmViewZBFile page = ShowPage<frmViewZBFile>(home, "-104");
                TreeNode round = Field<TreeView>(page, "tvZBFile").Nodes[0];
                Assert.StartsWith("答疑文件（第1次）|招标基本信息,评标办法,招标公告,招标文件正文,设计图纸", Text(round));
                Assert.Equal("%PDF-1.4 再次修改", File.ReadAllText(Shown(page, round.Nodes[3])));

                dy = Clarification();
                // A key that is not Base64 makes the import fail after confirmation; the link
                // still throws nothing.
                dy["ZBRPublicKey"] = "not base64";
                using (Dialogs dialogs = new Dialogs().File(dy.Save(Path.Combine(Dir(home), "答疑2.SDCF"))).Form<DYFileCompare>(f => Dialogs.Press(f, "确定")).Message("OK"))
                {
                    page = ShowPage<frmViewZBFile>(home, "-104");
                    Assert.Null(ImportDY(page));
                    Assert.Equal(new[] { "导入答疑文件失败！" }, dialogs.Messages);
                }
                // The page stays shown and usable.
                Assert.False(page.IsDisposed);
                Assert.True(page.GetMailPanel().Enabled);
                // The failed import leaves the database as before: still one round, and no row
                // with the new clarification's guid.
                Assert.Equal(1, context.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles"));
                Assert.Equal(0, context.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where FileGuid='" + dy["ZBGuid"] + "'"));
            }
        }

        [Fact]
        public void ExportWritesTheDocumentsDrawingsAndBillIntoANewFolder()
        {
            using (frmHomeBase home = Home())
            {
                string dir = Dir(home);
                TestTender tender = new TestTender();
                // The slash is dropped from the folder name made from the section name.
                tender["BiaoDuanMC"] = "一标段/二期";
                // From the home window with no project open.
                string output = Directory.CreateDirectory(Path.Combine(dir, "导出")).FullName;
                string opener = Path.Combine(dir, "xdg-open");
                File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > \"$0.txt\"\n");
                System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
                using (Dialogs dialogs = new Dialogs().File(tender.Save(Path.Combine(dir, "招标.SDZF"))).Folder(output))
                {
                    Opener(dir, () => home.OpenFormByModuleCode("M_ExpZBFile", "ZB"));
                    string folder = Directory.GetDirectories(output).Single();
                    Assert.EndsWith("一标段二期", folder);
                    // Names are sorted ordinally, so the order does not depend on culture.
                    Assert.Equal("工程量清单.sdzbx,招标公告.pdf,招标文件正文.pdf,首层平面图.dwg", string.Join(",", Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)));
                    Assert.Equal(tender.Files["招标公告.pdf"], File.ReadAllBytes(Path.Combine(folder, "招标公告.pdf")));
                    // The success message joins the output folder and the new folder with a
                    // backslash.
                    Assert.Equal(new[] { "文件解开成功!\r\n请查看" + output + "\\" + Path.GetFileName(folder) + "目录" }, dialogs.Messages);
                    // The opener runs as a separate process, so its output file is polled for up
                    // to about two seconds.
                    for (int i = 0; i < 100 && !File.Exists(opener + ".txt"); i++)
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                    Assert.Equal(folder, Path.GetFullPath(File.ReadAllText(opener + ".txt").Trim()));
                }
            }
        }

        [Theory]
        [InlineData("3.0", "1", "DQWeiFang", null, "工程量清单.sdzbx", "zlib")]
        [InlineData("4.0", "1", "DQWeiFang", null, "工程量清单.sdzbqx", "xml")]
        [InlineData("4.0", "1", "DQZiBo", null, "工程量清单.zbzb", "zip")]
        [InlineData("4.0", "1", "DQWeiFang", null, "工程量清单.sdzbqx", "xml", "DQZiBo")]
        [InlineData("3.0", "2", "DQWeiFang", null, "工程量清单.glzb", "zlib")]
        [InlineData("3.0", "1", "DQWeiFang", "qdz", "工程量清单.sdzb", "qdz")]
        [InlineData("3.0", "1", "DQWeiFang", "99", null, null)]
        public void TheBillIsExportedByTheRulesOfItsVersionAndKind(string version, string projectType, string area, string kind, string billName, string form, string projectArea = null)
        {
            using (frmHomeBase home = Home())
            {
                string dir = Dir(home);
                TestTender tender = new TestTender();
                tender["BiaoDuanType"] = "1";
                // The project is created with the project area, but the tender file is saved with
                // the tender area; the row where they differ shows the tender's area decides.
                tender["AreaName"] = projectArea ?? area;
                XElement bill = TestTender.Bill(false);
                bill.SetAttributeValue("Version", version);
                if (kind == "qdz")
                {
                    bill = new XElement("JingJiBiao", new XAttribute("DataType", "qdz"), Convert.ToBase64String(Encoding.UTF8.GetBytes("0301qdz bill")));
                }
                tender.Files["EcoMain.xml"] = Encoding.UTF8.GetBytes(new XElement("XiangMuInfo", bill).ToString());
                tender.Files["PBZB.xml"] = Pbzb(projectType, kind == "99");
                tender.CreateProject(home.TBContext, dir);
                tender["AreaName"] = area;
                string output = Directory.CreateDirectory(Path.Combine(dir, "导出")).FullName;
                using (Dialogs dialogs = new Dialogs().File(tender.Save(Path.Combine(dir, "招标.SDZF"))).Folder(output))
                {
                    // The output folder holds no opener, so the export ends with the message
                    // naming the new folder.
                    Opener(output, () => home.OpenFormByModuleCode("M_ExpZBFile", "ZB"));
                    Assert.Equal("未找到文件管理器，请打开目录：\r\n" + Directory.GetDirectories(output).Single(), dialogs.Messages.Last());
                }
                string[] bills = Directory.GetFiles(Directory.GetDirectories(output).Single(), "工程量清单*");
                // A kind-99 bill lives inside the tender, so no bill file is written and the test
                // stops there.
                Assert.Equal(billName, bills.Select(Path.GetFileName).SingleOrDefault());
                if (billName == null)
                {
                    return;
                }
                byte[] data = File.ReadAllBytes(bills[0]);
                // zlib files are inflated, zip files are checked only for their PK header, and the
                // others are read as UTF-8.
                string text = form == "zlib" ? new StreamReader(new InflaterInputStream(new MemoryStream(data))).ReadToEnd()
                    : form == "zip" ? Encoding.ASCII.GetString(data, 0, 2) : Encoding.UTF8.GetString(data);
                Assert.Contains(form == "zip" ? "PK" : form == "qdz" ? "0301qdz bill" : "Gcbh=\"BD-2026-001\"", text);
                Assert.DoesNotContain("KBInfo", text);
            }
        }

        [Fact]
        public void AClauseIsLinkedToAPageAndUnlinkedWithTheRefusalsWhereTheCodeSaysThem()
        {
            using (frmHomeBase home = Home())
            using (Dialogs dialogs = new Dialogs())
            {
                TBContext context = home.TBContext;
                TestTender tender = new TestTender();
                tender["AreaName"] = "DQVelraLin";
                // PSType 7 makes the clause rows use PFDType 7, which the url query reads.
                tender.Files["PBZB.xml"] = Encoding.UTF8.GetBytes(TestTender.Pbzb().ToString().Replace("PSType=\"2\"", "PSType=\"7\""));
                frmViewRelatePFD page = OpenPage<frmViewRelatePFD>(home, tender.CreateProject(context, Dir(home)), "-105");
                File.WriteAllText(context.TemplateTmpPath + "投标函正文.pdf", "%PDF-1.4");
                TreeView tree = Field<TreeView>(page, "tvZBFile");
                DataGridView files = Field<DataGridView>(page, "dataGridView1");
                FileShowCtl viewer = Field<FileShowCtl>(page, "basePdf1");
                ToolStripMenuItem add = Field<ToolStripMenuItem>(page, "menuItemAddFile"), removeAll = Field<ToolStripMenuItem>(page, "menuItemDelFile");
                // The stored link is a list of FileCatalog-page entries, each ended with a
                // semicolon.
                Func<string> url = () => context.ProjectFileInfo.ExecuteToString("select PFDMapUrl from RelateTerm where PFDType='7' and PFDXh='1'");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                // Red marks a clause with no link, black one with a link.
                Assert.Equal(Color.Red, tree.SelectedNode.ForeColor);

                add.PerformClick();
                Choose(files, "投标一览表");
                add.PerformClick();
                // The page number box of the PDF viewer; its value is the page the link records.
                NumericUpDown pageNumber = viewer.Controls[0].Controls.OfType<NumericUpDown>().Single();
                Choose(files, "投标函正文");
                pageNumber.Value = 12;
                Choose(files, "投标一览表");
                add.PerformClick();
                Choose(files, "投标函正文");
                pageNumber.Value = 12;
                // Only this add succeeds: 投标函正文 has a PDF and page 12 is set, giving catalog 1.1
                // at page 12.
                add.PerformClick();
                Assert.Equal("1.1-12;", url());
                Assert.Equal(Color.Black, tree.SelectedNode.ForeColor);
                DataGridView links = Field<DataGridView>(page, "dgvGLXX");
                Assert.Equal("投标函正文:12", links.Rows[0].Cells[0].Value + ":" + links.Rows[0].Cells[1].Value);
                // A second add on a linked clause is refused; then the viewer is moved to page 3
                // and the clause is reselected.
                add.PerformClick();
                pageNumber.Value = 3;
                tree.SelectedNode = tree.Nodes[0];
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                // Reselecting a linked clause brings the viewer back to the linked page.
                Assert.Equal(12, viewer.GetVScrollLocation());

                // Column 2 of the links grid removes that single link without asking.
                Raise(links, "OnCellContentClick", new DataGridViewCellEventArgs(2, 0));
                Assert.Equal("", url());
                Assert.Equal(Color.Red, tree.SelectedNode.ForeColor);
                // Removing all with nothing linked only shows the not-linked message.
                removeAll.PerformClick();
                add.PerformClick();
                // The next confirmation is answered No, which keeps the link; Yes then removes it.
                dialogs.Message("No");
                removeAll.PerformClick();
                Assert.Equal("1.1-12;", url());
                dialogs.Message("Yes");
                removeAll.PerformClick();
                Assert.Equal("", url());
                Assert.Equal(Color.Red, tree.SelectedNode.ForeColor);
                // Seven messages in order: the first two refused adds, the add without a PDF, the
                // add on a linked clause, the remove-all with nothing linked, and the two
                // confirmations.
                Assert.Equal(new[] { "未打开菜单节点，请打开后关联", "未打开菜单节点，请打开后关联", "PDF还未生成，请重新生成PDF文件", "此评分项已存在关联页面，请删除后重新关联！", "您尚未关联该项，无需删除关联，请确认!", "确定删除该节点所有关联项?", "确定删除该节点所有关联项?" }, dialogs.Messages);
            }
        }

        /// <summary>Runs the action with the desktop's programs searched only in <paramref name="folder"/>.</summary>
        private static void Opener(string folder, Action action)
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH holds only the given folder while the action runs and is restored even if it
            // throws.
            Environment.SetEnvironmentVariable("PATH", folder);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        private static frmHomeBase Home()
        {
            string dir;
            // The Tag keeps the context's folder so Dir can find it later.
            frmHomeBase home = new frmHomeBase(TestTender.NewContext(out dir)) { Tag = dir };
            home.Show();
            return home;
        }

        private static string Dir(frmHomeBase home)
        {
            return (string)home.Tag;
        }

        /// <summary>A clarification of the test tender: a changed document, a changed bid page and a new drawing.</summary>
        private static TestTender Clarification()
        {
            TestTender dy = new TestTender();
            // DYFileContent as the root makes the saved file a clarification instead of a tender.
            dy.Root = "DYFileContent";
            dy.Files["招标文件正文.pdf"] = Encoding.UTF8.GetBytes("%PDF-1.4 答疑后的招标文件正文");
            dy.Files["立面图.dwg"] = Encoding.UTF8.GetBytes("elevation");
            dy.CAD[0].Add(new XElement("CAD", new XAttribute("CADTenderName", "立面图.dwg"), new XAttribute("CADFileName", "立面图"), new XAttribute("NO", "2"), new XAttribute("CADFileLx", "1")));
            // Replaces bid-file entry 6 with 企业资料, catalog 3.1 and display type 6, which the
            // compare list reports as changed.
            dy.TBFiles[6] = new[] { "企业资料", "6", "3.1" };
            return dy;
        }

        private static byte[] Pbzb(string projectType, bool billInTender = false)
        {
            XElement pbzb = TestTender.Pbzb();
            pbzb.SetAttributeValue("ProjectType", projectType);
            if (billInTender)
            {
                // An entry with TenderLx 99 puts the bill inside the tender, so the export writes
                // no bill file.
                pbzb.Element("BiaoShu").Add(new XElement("ZBFileTender", new XElement("ZBFile", new XAttribute("TenderLx", "99"))));
            }
            return Encoding.UTF8.GetBytes(pbzb.ToString());
        }

        /// <summary>Imports the clarification into the open project as the next round, listing the changed bid files (RealName, FileCatalog, DisplayType).</summary>
        private static void ImportRound(frmHomeBase home, TestTender dy, params object[][] changed)
        {
            ZBFileInfo info = ZBFileInfo.CreateInstance(home.TBContext.Area, "");
            info.InitFormFile(dy.Save(Path.Combine(Dir(home), "答疑.SDCF")));
            DataTable changes = new DataTable();
            changes.Columns.Add("NeedChange", typeof(bool));
            changes.Columns.Add("ChangeDesc");
            changes.Columns.Add("RealName");
            changes.Columns.Add("FileCatalog");
            changes.Columns.Add("DisplayType", typeof(int));
            foreach (object[] file in changed)
            {
                changes.Rows.Add(true, "修改", file[0], file[1], file[2]);
            }
            // The round number is the highest ZBDYTimes plus one; the table has the same columns
            // as the compare form's list.
            home.TBContext.ProjectFileInfo.ImportDYFile(info, home.TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles") + 1, changes);
        }

        /// <summary>Clicks the page's "导入答疑文件" link.</summary>
        private static Exception ImportDY(frmViewZBFile page)
        {
            LinkLabel link = Field<LinkLabel>(page, "linkImportDY");
            // Record.Exception returns null when the click completes without throwing.
            return Record.Exception(() => Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0])));
        }

        /// <summary>
        /// The import ends by reopening the project in the project window; until that window can
        /// load its navigation icons here, its ShowLoad fails after the project is open.
        /// </summary>
        private static void Reopened(Exception error)
        {
            Assert.True(error == null, error?.ToString());
        }

        /// <summary>Opens the project and shows one of its pages.</summary>
        private static T OpenPage<T>(frmHomeBase home, string project, string displayType) where T : BaseForm
        {
            // Any open project is closed first, so OpenProject starts from an empty working
            // folder.
            home.OpenFormByModuleCode("M_CloseProj");
            Assert.True(home.TBContext.ProjectFileInfo.OpenProject(project));
            return ShowPage<T>(home, displayType);
        }

        /// <summary>Shows a page of the open project the way the project window does.</summary>
        private static T ShowPage<T>(frmHomeBase home, string displayType) where T : BaseForm
        {
            T page = (T)Activator.CreateInstance(home.TBContext.FormTypelst[displayType]);
            page.TBContext = home.TBContext;
            page.frmHomeBase = home;
            page.DisplayType = displayType;
            // Pages shown this way get an empty catalog, like the -104 and -105 navigation items.
            page.FileCatalog = "";
            // CurrentBaseForm is set before ShowPage, as the project window does.
            home.TBContext.CurrentBaseForm = page;
            home.ShowPage(page);
            return page;
        }

        private static string Text(TreeNode node)
        {
            return node.Text + (node.Nodes.Count == 0 ? "" : (node.Parent == null ? "|" : "(") + string.Join(",", node.Nodes.Cast<TreeNode>().Select(Text)) + (node.Parent == null ? "" : ")"));
        }

        /// <summary>Selects the node and returns what the content area shows.</summary>
        private static Control Content(frmViewZBFile page, TreeNode node)
        {
            node.TreeView.SelectedNode = node;
            // The content area holds exactly one control after a selection; Single throws
            // otherwise.
            return Field<Panel>(page, "panContent").Controls.Cast<Control>().Single();
        }

        /// <summary>Selects the node and returns the file the viewer shows.</summary>
        private static string Shown(frmViewZBFile page, TreeNode node)
        {
            FileShowCtl viewer = (FileShowCtl)Content(page, node);
            // A newly shown file opens at page 1.
            Assert.Equal(1, viewer.GetVScrollLocation());
            return ((DocumentViewer.DocumentView)viewer.Controls[0]).FileName;
        }

        private static void Choose(DataGridView grid, string name)
        {
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => name.Equals(r.Cells["FileName"].Value));
            grid.ClearSelection();
            row.Selected = true;
            // A click in column 2 of the chosen row, after the row has been made the only
            // selection.
            Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(2, row.Index));
        }

        private static T Field<T>(object owner, string name)
        {
            // Walks up the base types with DeclaredOnly, so private fields declared on a base
            // class are found too.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(name);
        }

        /// <summary>Raises a control's event as the user's action would.</summary>
        private static void Raise(Control control, string method, EventArgs args)
        {
            try
            {
                control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the handler's own exception with its original stack, not the reflection
                // wrapper.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
