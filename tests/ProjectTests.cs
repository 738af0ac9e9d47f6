/*
 * Tests drive the home window through its menus and module codes against a project file built from
 * the test tender, and check what opening, navigating, closing, backing up, news and refused or
 * failed opens leave in the context, on disk and in the dialogs. Each test builds its own project
 * with Project, which unpacks the packed file, may run SQL on its database or edit its files, and
 * packs it again. Context then makes a fresh context on that test's work folder, so an open
 * behaves like a new start of the program. Dialogs scripts the modal answers, while Menu, Click,
 * Pick and Field reach menu items, panel captions and private fields. Tests that change the shared
 * BasicDB instance or the ini file beside the program put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
    /// Open, the project window, close, backup and news, and the branches OpenProject rests on.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>
        /// The project name stored by the test tender; the backup test expects it back from the
        /// backup, where the later update is absent.
        /// </summary>
        private const string Original = "测试教学楼工程";

        [Fact]
        public void OpenAsksForTheFileAndRecordsIt()
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            using (frmHomeBase home = Home(context))
            using (new Dialogs().File(project))
            {
                Menu(home, "打开");
                Assert.IsType<MainForm>(home.CurrentPage);
                Assert.Equal(project, context.ProjectFilePathName);
                Assert.Equal("BD-2026-001", context.ProjectFileInfo.CurrentProject.GCBH);
                // After an open, the working copy of the project's files sits under
                // TemplateTmpPath, including PBZB.xml.
                Assert.True(File.Exists(context.TemplateTmpPath + "PBZB.xml"));
                // The recent-projects list lives in BasicDB.xml beside the program, and the newest
                // entry is the last OpenProject element.
                XElement recent = XDocument.Load(Path.Combine(Application.StartupPath, "BasicDB.xml")).Root.Elements("OpenProject").Last();
                Assert.Equal(project, (string)recent.Element("FilePath"));
                Assert.Equal("BD-2026-001", (string)recent.Element("GCBH"));
            }
        }

        [Fact]
        public void TheWindowNavigatesByDisplayTypeAndAsksThePageBeforeLeaving()
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            // FormTypelst maps a display type string to the page class made for it: -104 and 1
            // become recording pages, 9 a page that refuses to open, and 5 has no class at all.
            context.FormTypelst["-104"] = typeof(Page);
            context.FormTypelst["1"] = typeof(Page);
            context.FormTypelst["9"] = typeof(Unopened);
            context.FormTypelst.Remove("5");
            using (frmHomeBase home = Home(context))
            using (Dialogs dialogs = new Dialogs())
            {
                // Given a path, the module opens the file directly, with no file dialog.
                home.OpenFormByModuleCode("M_OpenFile", project);
                MainForm main = (MainForm)home.CurrentPage;
                Control panels = Field<Control>(main, "xpplMain");
                // Each panel caption is followed by its items as Text=Tag, where the tag is
                // DisplayType*FileCatalog; for example 投标函正文=1*1.1 is display type 1 in catalog
                // 1.1, and the -104, -101 and -100 items carry no catalog.
                Assert.Equal("浏览招标文件:浏览招标文件=-104*|投标函:投标函正文=1*1.1,投标一览表=9*1.2|经济标:已标价工程量清单=3*2.1|资格审查资料:企业资料=5*3.1|生成投标文件:标书检查=-101*,生成投标文件=-100*",
                    string.Join("|", panels.Controls.Cast<Control>().Select(p => p.Text + ":" + string.Join(",", Items(p).Select(i => i.Text + "=" + i.Tag)))));
                // Opening shows the first item at once, and the page records the item's text as
                // OpenNodeName.
                Page browse = Assert.IsType<Page>(main.oldFrm);
                Assert.Equal("浏览招标文件", browse.OpenNodeName);

                // The only item in this panel has display type 5, which was removed from the map,
                // so a message is shown and the current page stays.
                Click(Panel(main, "资格审查资料"));
                Assert.Equal("该类型处理页面未实现", dialogs.Messages.Single());
                Assert.Same(browse, main.oldFrm);

                // Clicking a caption expands that panel and shows its first item, here a new Page
                // instance for catalog 1.1.
                Click(Panel(main, "投标函"));
                Page page = Assert.IsType<Page>(main.oldFrm);
                Assert.NotSame(browse, page);
                Assert.True(page.Loaded);
                Assert.Equal("1.1", page.FileCatalog);
                // The page's main panel is moved into the project window's detail panel, and the
                // context's CurrentBaseForm points to the page.
                Assert.Same(Field<Control>(main, "mainDetailPanel"), page.GetMailPanel().Parent);
                Assert.Same(page, context.CurrentBaseForm);

                // A page that refuses to be left keeps its place, also when the refused item is in
                // another panel that is expanded again later; closing the project asks it too.
                page.AllowClose = false;
                Pick(main, "投标函", "投标一览表");
                Assert.Same(page, main.oldFrm);
                // The panel's Tag keeps naming the item that is still shown, because the refused
                // pick does not move it.
                Assert.Equal("投标函正文", Panel(main, "投标函").Tag);
                Click(Panel(main, "经济标"));
                Click(Panel(main, "经济标").Controls[0]);
                Click(Panel(main, "投标函"));
                Click(Panel(main, "经济标"));
                Assert.Same(page, main.oldFrm);
                // A page that refuses to open leaves the shown page the one asked before leaving.
                Click(Panel(main, "投标函"));
                page.AllowClose = true;
                Pick(main, "投标函", "投标一览表");
                Assert.Same(page, main.oldFrm);
                Menu(home, "关闭");
                // Eight checks: seven attempts to move away while this page was shown, each asking
                // it once, plus the close.
                Assert.Equal(8, page.Checks);
                // Closing the project empties the home window's page area.
                Assert.Null(home.CurrentPage);
            }
        }

        [Fact]
        public void CloseKeepsTheChangesAndABackupThatTheBackupDialogOpens()
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            List<string> listed = null;
            using (frmHomeBase home = Home(context))
            using (Dialogs dialogs = new Dialogs().Form<frmBackupFile>(f =>
            {
                ListView list = f.GetMailPanel().Controls.OfType<ListView>().Single();
                listed = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                list.Items[0].Selected = true;
                Dialogs.Press(f, "打开");
            }))
            {
                home.OpenFormByModuleCode("M_OpenFile", project);
                // The update goes to the working database, not to the project file, so it survives
                // only if close writes it back.
                context.ProjectFileInfo.ExecuteNonQuery("update ProjectInfor set XiangMuMC='改过的名称'");
                File.WriteAllText(context.TemplateSavaPath + "备注.txt", "留着");
                // A generated page PDF in the temporary folder, expected to be found again by
                // GetPDFFile after the reopen.
                File.WriteAllText(context.TemplateTmpPath + "投标函正文.pdf", "%PDF 生成的页面");
                Menu(home, "关闭");
                Assert.Null(home.CurrentPage);
                Assert.False(context.IsOpened);
                // Close leaves the working folder empty and marks the context as not opened.
                Assert.Empty(Directory.GetFileSystemEntries(context.TemplatePath));

                home.OpenFormByModuleCode("M_OpenFile", project);
                Assert.Equal("改过的名称", context.ProjectFileInfo.ExecuteToString("select XiangMuMC from ProjectInfor"));
                Assert.Equal("留着", File.ReadAllText(context.TemplateSavaPath + "备注.txt"));
                Assert.Equal("%PDF 生成的页面", File.ReadAllText(context.ProjectFileInfo.GetPDFFile("投标函正文", "1.1")));

                Menu(home, "备份");
                Assert.True(dialogs.Done);
                // Exactly one backup is listed, named with the 测试工程_ prefix, and opening it makes
                // the backup under BackupPath the current project file.
                Assert.StartsWith("测试工程_", listed.Single());
                Assert.Equal(Path.Combine(context.BackupPath, listed[0]), context.ProjectFilePathName);
                // The backup still holds the original name, not the value written by the update.
                Assert.Equal(Original, context.ProjectFileInfo.ExecuteToString("select XiangMuMC from ProjectInfor"));
                Assert.IsType<MainForm>(home.CurrentPage);
            }
        }

        [Theory]
        [InlineData(null, "工程打开失败!\r\n如果您有备份，请到备份中获取上一次备份文件\r\n或联系我们的客服人员帮您解决!")]
        [InlineData("delete from TBFiles where RealName='PBZB.xml'", "工程文件已损坏，点击确定按钮后会弹出备份对话框，请在备份对话框中选择备份文件！")]
        public void AFailedOpenSaysSoAndOffersTheBackups(string sql, string message)
        {
            string dir;
            string project = Project(out dir, sql);
            // With no SQL, the project is replaced by plain text, so it cannot be unpacked at all;
            // with the delete, it unpacks but PBZB.xml is missing.
            if (sql == null)
            {
                File.WriteAllText(project, "不是工程文件");
            }
            TBContext context = Context(dir);
            bool offered = false;
            using (frmHomeBase home = Home(context))
            using (Dialogs dialogs = new Dialogs().Message("OK").Form<frmBackupFile>(f => { offered = true; f.Close(); }))
            {
                home.OpenFormByModuleCode("M_OpenFile", project);
                Assert.Equal(message, dialogs.Messages.Single());
                Assert.True(offered);
                Assert.Null(home.CurrentPage);
                // A failed open shows no page and resets ProjectFilePathName to an empty string.
                Assert.Equal("", context.ProjectFilePathName);
            }
        }

        [Fact]
        public void NewsOfTheConfiguredAreaPopsUp()
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            // The default page is not what this test is about.
            context.FormTypelst["-104"] = typeof(Page);
            string ini = Path.Combine(Application.StartupPath, "ini.ini");
            // The ini beside the program is shared by every run, so its text is saved here and
            // restored in finally.
            string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
            // A date stored before the area's newest item: it pops up and its date is stored, and
            // the thread waits an hour (on a first run it would fetch again at once, and closing
            // the window would abort it in the middle of that fetch).
            File.WriteAllText(ini, "[lastUpNewDate]" + Environment.NewLine + "lastUpNewDate=2024-04-01 00:00:00" + Environment.NewLine);
            // BasicDB.Instance is shared by all tests, so the area code is kept and put back in
            // finally.
            string area = BasicDB.Instance.XiaQuCode;
            BasicDB.Instance.XiaQuCode = "371600";
            try
            {
                using (new WebServices(news: true))
                using (frmHomeBase home = Home(context))
                {
                    home.OpenFormByModuleCode("M_OpenFile", project);
                    ScrollForm news = null;
                    // Up to thirty seconds, pumping Windows messages every 50 ms, until a
                    // ScrollForm is open and the ini holds the newest item's date; both happen on
                    // the news thread.
                    for (DateTime end = DateTime.Now.AddSeconds(30); (news == null || !File.ReadAllText(ini).Contains("=2024-04-10")) && DateTime.Now < end; Thread.Sleep(50))
                    {
                        Application.DoEvents();
                        news = Application.OpenForms.OfType<ScrollForm>().FirstOrDefault();
                    }
                    Assert.NotNull(news);
                    // The news text arrives in the form's InfoID.
                    Assert.Equal("滨州市诚信库企业资料请于开标前完成年度更新。", news.InfoID);
                    news.Close();
                    // The rewritten section stays at the start of the file, followed by the newest
                    // item's full timestamp.
                    Assert.StartsWith("[lastUpNewDate]" + Environment.NewLine + "lastUpNewDate=2024-04-10 10:00:00", File.ReadAllText(ini));
                }
            }
            finally
            {
                BasicDB.Instance.XiaQuCode = area;
                // The ini is deleted in any case and rewritten only if one existed before, so a
                // run that starts without one also ends without one.
                File.Delete(ini);
                if (saved != null)
                {
                    File.WriteAllText(ini, saved);
                }
            }
        }

        /// <summary>
        /// A working copy left by a crash is offered at the next open (M_CloseProj leaves it while
        /// no project is open); leaving the program closes the project and leaves none.
        /// </summary>
        [Fact]
        public void AWorkingCopyLeftByACrashIsOfferedAndAnExitLeavesNone()
        {
            string dir;
            string project = Project(out dir);
            TBContext first = Context(dir);
            // This window is neither closed nor disposed until the end, so its working copy is
            // left in the shared work folder as a crash would leave it.
            frmHomeBase crashed = Home(first);
            crashed.OpenFormByModuleCode("M_OpenFile", project);
            first.ProjectFileInfo.ExecuteNonQuery("update ProjectInfor set XiangMuMC='未保存的修改'");
            // A second context on the same folder, because Context always uses dir\work, plays the
            // next start of the program.
            TBContext next = Context(dir);
            using (frmHomeBase home = Home(next))
            using (Dialogs dialogs = new Dialogs().Message("Yes"))
            {
                home.OpenFormByModuleCode("M_OpenFile", project);
                Assert.Equal("系统非法关闭，是否打开上次的文件", dialogs.Messages.Single());
                Assert.Equal("未保存的修改", next.ProjectFileInfo.ExecuteToString("select XiangMuMC from ProjectInfor"));
                // Closing the home window closes the project and empties the working folder.
                home.Close();
                Assert.Empty(Directory.GetFileSystemEntries(next.TemplatePath));
                Assert.False(next.IsOpened);
            }
            crashed.Dispose();
        }

        /// <summary>
        /// Commands that work on the project database, run with no project open and after close,
        /// say so instead of ending the program; the home window goes on.
        /// </summary>
        [Fact]
        public void ACommandThatNeedsAProjectSaysSoAndTheHomeWindowGoesOn()
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            using (frmHomeBase home = Home(context))
            using (Dialogs dialogs = new Dialogs().Message().Folder(dir))
            {
                Menu(home, "获取会员信息");
                Menu(home, "导出招标清单");
                home.OpenFormByModuleCode("M_OpenFile", project);
                Menu(home, "关闭");
                Menu(home, "获取会员信息");
                // Three refusals: two commands before any open, and the member-information command
                // again after the close.
                Assert.Equal(Enumerable.Repeat("请先新建或打开投标工程！", 3), dialogs.Messages);
                Assert.Empty(Directory.GetFileSystemEntries(context.TemplatePath));
                Assert.True(home.Visible);
            }
        }

        [Theory]
        [InlineData("DQOther", null, "此投标文件制作软件不能打开此文件，请选择对应的投标文件制作软件!")]
        [InlineData(null, "ZBOTHER", "该版本不支持接受该招标文件！")]
        public void ProjectsOfAnotherSoftwareOrTemplateAreRefused(string dqInfo, string fbCode, string message)
        {
            string dir;
            string project = Project(out dir);
            TBContext context = Context(dir);
            string before = BasicDB.Instance.DQInfo;
            // FBList is a table in BasicDB's private data set; a template code added there makes
            // the open refuse the project's template.
            DataTable fbList = Field<DataSet>(BasicDB.Instance, "data").Tables["FBList"];
            // A null dqInfo keeps the current value, so each row changes exactly one of the two
            // settings.
            BasicDB.Instance.DQInfo = dqInfo ?? before;
            if (fbCode != null)
            {
                fbList.Rows.Add(fbCode);
            }
            bool offered = false;
            try
            {
                using (frmHomeBase home = Home(context))
                using (Dialogs dialogs = new Dialogs().Message("OK").Form<frmBackupFile>(f => { offered = true; f.Close(); }))
                {
                    home.OpenFormByModuleCode("M_OpenFile", project);
                    Assert.Equal(message, dialogs.Messages.Single());
                    Assert.Null(home.CurrentPage);
                    Assert.Equal("", context.ProjectFilePathName);
                    // Unlike a damaged file, a refused project does not offer the backups.
                    Assert.False(offered);
                }
            }
            finally
            {
                BasicDB.Instance.DQInfo = before;
                // The table ends empty with no pending changes, whatever rows it held before.
                fbList.Rows.Clear();
                fbList.AcceptChanges();
            }
        }

        /// <summary>
        /// Open writes each stored file to saveData\[FileGuid\]RealName and empties its blob, moves
        /// a file kept under saveData\RealName into its FileGuid folder, leaves names that point out
        /// of saveData alone, and splits a batch table (DisplayType 11) into its folder.
        /// </summary>
        [Fact]
        public void OpenLaysTheStoredFilesOutUnderSaveData()
        {
            string dir;
            // A batch table whose bin column holds each file's bytes; the open is expected to
            // write them out and replace that column by Path and Hash.
            DataTable batch = new DataTable("LHT");
            batch.Columns.Add("XH");
            batch.Columns.Add("Name");
            batch.Columns.Add("bin", typeof(byte[]));
            batch.Rows.Add("1", "合同.pdf", new byte[] { 0x25, 0x50 });
            // Four stored files: a with both blobs, b with none but a copy under saveData, c whose
            // name climbs out of the folder, and d the batch file with an empty FileGuid whose
            // form has DisplayType 11.
            string project = Project(out dir,
                "insert into TBFiles (FileName,RealName,FileGuid,BinFile,PDFFile,FileCatalog,FileType) values ('a','正文.docx','g1',X'6131',X'7031','1.1',0),('b','旧.txt','g2',null,null,'1.1',0),('c','..\\..\\逃逸.txt','g3',X'6331',null,'1.1',0),('d','批量','',null,null,'4',0);" +
                "insert into TBFileForm (FileName,FileCatalog,DisplayType) values ('批量','4',11)",
                unpacked =>
                {
                    Directory.CreateDirectory(Path.Combine(unpacked, "sd"));
                    File.WriteAllText(Path.Combine(unpacked, "sd", "旧.txt"), "旧文件");
                    batch.WriteXml(Path.Combine(unpacked, "sd", "批量"), XmlWriteMode.WriteSchema);
                    // The project is repacked without subfolders, so the saveData content is
                    // zipped into saveData.zip and the folder itself is removed.
                    new FastZip().CreateZip(Path.Combine(unpacked, "saveData.zip"), Path.Combine(unpacked, "sd"), false, null);
                    Directory.Delete(Path.Combine(unpacked, "sd"), true);
                });
            TBContext context = Context(dir);
            // OpenProject is called directly, without any window, and reports success as a bool.
            Assert.True(context.ProjectFileInfo.OpenProject(project));
            string save = context.TemplateSavaPath;
            Assert.Equal("a1", File.ReadAllText(save + "g1/正文.docx"));
            // The PDF blob is written beside the document, under the document's name plus .pdf.
            Assert.Equal("p1", File.ReadAllText(save + "g1/正文.docx.pdf"));
            // After the blobs are written out, both blob columns of that row are emptied.
            Assert.Equal(0, context.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where RealName='正文.docx' and (BinFile is not null or PDFFile is not null)"));
            Assert.Equal("旧文件", File.ReadAllText(save + "g2/旧.txt"));
            Assert.False(File.Exists(save + "旧.txt"));
            Assert.False(Directory.Exists(save + "g3"));
            // The escaping name must not create a file anywhere under the test folder.
            Assert.Empty(Directory.GetFiles(dir, "逃逸.txt", SearchOption.AllDirectories));
            // The batch files go into a folder named after the batch file plus 库.
            Assert.Equal(new byte[] { 0x25, 0x50 }, File.ReadAllBytes(save + "批量库/合同.pdf"));
            DataTable stored = new DataTable();
            stored.ReadXml(save + "批量");
            Assert.Equal("XH,Name,Path,Hash", string.Join(",", stored.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
        }

        [Theory]
        [InlineData("DQLinYi", "update TBFileForm set DisplayType=17 where FileCatalog='1.1';update TBFileForm set DisplayType=37 where FileCatalog='3.1'",
            "select group_concat(DisplayType) from TBFileForm where FileCatalog in ('1.1','3.1')", "1,1|n1,n3,n4|7")]
        [InlineData("DQTaiAn", "", "select count(*) from pragma_table_info('QyPMList') where name in ('sex','AwardOrganiz') union all select count(*) from pragma_table_info('QyQiTaList') where name='MyType' union all select count(*) from pragma_table_info('QyQtTBCLZMList') where name='YPName'", "2,1,1|n1,n3,n4|")]
        [InlineData("DQZiBo", "", "select count(*) from TechTreeList where NodeType in (1,3,4)", "0||")]
        [InlineData("DQBinZhou", "update TBFiles set BinFile=cast('<XiangMuInfo ProjectType=\"1\"/>' as blob) where RealName='PBZB.xml'", "select count(*) from TBFiles where RealName='PBZB.xml'", "1|n1,n3,n4|")]
        public void OpenAppliesTheAreaFixUps(string area, string sql, string query, string expected)
        {
            string dir;
            // Each project gets its area, SignatureType 7 on every file and tech-tree nodes n1, n3
            // and n4 of types 1, 3 and 4, then the row's own SQL.
            string project = Project(out dir, "update ProjectInfor set AreaName='" + area + "';update TBFiles set SignatureType='7';insert into TechTreeList (NodeName,NodeType) values ('n1',1),('n3',3),('n4',4);" + sql);
            TBContext context = Context(dir);
            Assert.True(context.ProjectFileInfo.OpenProject(project));
            // Expected is three groups joined by |: the row's query, the n-nodes left and the
            // distinct signature types. For DQLinYi, types 17 and 37 both become 1 and 7 stays;
            // DQZiBo drops the nodes; only DQLinYi keeps a non-empty signature type.
            Assert.Equal(expected, string.Join("|", new[] { query, "select NodeName from TechTreeList where NodeName like 'n_'", "select distinct SignatureType from TBFiles" }
                .Select(q => string.Join(",", context.ProjectFileInfo.ExecuteDataView(q).Cast<DataRowView>().Select(r => r[0].ToString())))));
        }

        /// <summary>A page that records its loading and answers the close check as told.</summary>
        public class Page : BaseForm
        {
            /// <summary>
            /// What OnPrepareClose answers; false keeps this page in place when navigation tries to
            /// leave it.
            /// </summary>
            public bool AllowClose = true;
            public bool Loaded;
            /// <summary>
            /// Counts OnPrepareClose calls, whatever was answered.
            /// </summary>
            public int Checks;

            public override bool OnPrepareClose()
            {
                Checks++;
                return AllowClose;
            }

            public override void ShowLoad()
            {
                Loaded = true;
            }
        }

        /// <summary>A page that refuses to open.</summary>
        public class Unopened : BaseForm
        {
            public override bool OnPrepareOpen()
            {
                return false;
            }
        }

        /// <summary>
        /// A project file made from the test tender in a context of its own; <paramref name="sql"/>
        /// and <paramref name="edit"/> change its unpacked contents before it is packed again.
        /// </summary>
        private static string Project(out string dir, string sql = null, Action<string> edit = null)
        {
            // The tender is made in a context and folder of its own, so the project file does not
            // share a work folder with the context under test.
            TBContext maker = TestTender.NewContext(out dir);
            string project = new TestTender().CreateProject(maker, dir);
            string unpacked = Path.Combine(dir, "unpacked");
            // The project file is a password-protected zip; its database is ZTBProjectDB.db3.
            new FastZip { Password = "AlvorioTB" }.ExtractZip(project, unpacked, null);
            if (!string.IsNullOrEmpty(sql))
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(unpacked, "ZTBProjectDB.db3")))
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                // The pools are cleared so no pooled connection keeps the database open while it
                // is zipped and the folder deleted.
                SQLiteConnection.ClearAllPools();
            }
            if (edit != null)
            {
                edit(unpacked);
            }
            // recurse is false, so only the top-level files of the unpacked folder are packed back
            // over the original path.
            new FastZip { Password = "AlvorioTB" }.CreateZip(project, unpacked, false, null);
            Directory.Delete(unpacked, true);
            return project;
        }

        /// <summary>A context on the work folder of the test, as a new start of the program makes it.</summary>
        private static TBContext Context(string dir)
        {
            // Every call for the same dir uses the same work folder, so two contexts from one test
            // share one working copy.
            return new TBContext(BasicDB.Instance, Path.Combine(dir, "work"));
        }

        private static frmHomeBase Home(TBContext context)
        {
            frmHomeBase home = new frmHomeBase(context);
            // The window is shown, so its controls and menus exist before the test drives them.
            home.Show();
            return home;
        }

        private static void Menu(frmHomeBase home, string text)
        {
            // Searches the second-level items of every top menu; First throws if no item has that
            // text.
            home.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text == text).PerformClick();
        }

        private static IEnumerable<EpListBoxItem> Items(Control panel)
        {
            // A panel's first control is its navigation list.
            return ((EpNavListBox)panel.Controls[0]).Items.Cast<EpListBoxItem>();
        }

        private static Control Panel(MainForm main, string text)
        {
            return Field<Control>(main, "xpplMain").Controls.Cast<Control>().Single(p => p.Text == text);
        }

        /// <summary>Clicks the item <paramref name="text"/> in the (expanded) panel <paramref name="panel"/>.</summary>
        private static void Pick(MainForm main, string panel, string text)
        {
            EpNavListBox list = (EpNavListBox)Panel(main, panel).Controls[0];
            list.SelectedItem = list.Items.Cast<EpListBoxItem>().Single(i => i.Text == text);
            Click(list);
        }

        /// <summary>A left click near the top left corner: on a panel that is its caption.</summary>
        private static void Click(Control control)
        {
            // OnMouseClick is protected, so it is called by reflection with a single left click at
            // (5,5).
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField here finds only fields declared on the object's own runtime type, not
            // private fields of its base classes.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
