/*
 * Creates projects from a generated tender file and checks what they hold or why they are refused.
 * The first test drives the home window's New command: a Dialogs queue fills the new-project form,
 * answers two file dialogs in order and declines the offered import. It then unpacks the project
 * file and reads its SQLite database. The other tests call TestTender.CreateProject directly with
 * a changed template, root or area, and check the thrown message or the RelateTerm rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using Xunit;

namespace TorveRex.Tests
{
    public class NewProjectTests
    {
        [Fact]
        public void NewFromTheHomeWindowMakesTheProjectFile()
        {
            string dir;
            TBContext context = TestTender.NewContext(out dir);
            // Save returns the tender's path, which the first File answer types into its dialog.
            string tender = new TestTender().Save(Path.Combine(dir, "招标.SDZF"));
            string project = Path.Combine(dir, "投标工程");
            List<Exception> errors = new List<Exception>();
            // Exceptions on the UI thread while the dialogs run are collected rather than shown;
            // the handler is removed once the window and queue are disposed.
            ThreadExceptionEventHandler record = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += record;
            using (frmHomeBase home = new frmHomeBase(context))
            using (Dialogs dialogs = new Dialogs()
                .Form<LorroLin.frmNew>(f =>
                {
                    // The form has two 浏览... buttons at any depth; the first opens the tender
                    // dialog and the second the project dialog, the same order as the two File
                    // answers.
                    Button[] browse = Buttons(f, "浏览...");
                    browse[0].PerformClick();
                    browse[1].PerformClick();
                    Dialogs.Press(f, "确定");
                })
                .File(tender).File(project).Message("No"))
            {
                // The No answer declines the question about importing the bill-of-quantities
                // tender, the only message shown.
                home.OpenFormByModuleCode("M_NewFile");
                Assert.Equal("需要导入清单招标文件，是否导入？", dialogs.Messages.Single());
            }
            Application.ThreadException -= record;

            // The project file is the chosen path plus the configured extension, a
            // password-protected zip that holds the project database.
            string file = project + context.BasicDB.ExtendFileName;
            string unpacked = Path.Combine(dir, "unpacked");
            // A null filter extracts every entry.
            new FastZip { Password = "AlvorioTB" }.ExtractZip(file, unpacked, null);
            Alvorio.Data.DB db = new Alvorio.Data.DB(Alvorio.Data.Connection.GetConnectionString_SQLite(Path.Combine(unpacked, "ZTBProjectDB.db3")), Alvorio.Data.ProviderType.SQLite);
            try
            {
                Assert.Equal("BD-2026-001", db.ExecuteToString("select GCBH from ProjectInfor"));
                Assert.Equal("1", db.ExecuteToString("select XMType from ProjectInfor"));
                Assert.Equal("招标公告.pdf,招标文件正文.pdf", db.ExecuteToString("select group_concat(RealName) from TBFiles where FileCatalog='-1' and FileType in (1,2)"));
                Assert.Equal(1, db.ExecuteToInt("select count(*) from TBFiles where RealName='PBZB.xml' and FileType=199"));
                Assert.Equal(1, db.ExecuteToInt("select count(*) from TBFiles where RealName='工程量清单.xml' and FileType=99"));
                Assert.Equal(7, db.ExecuteToInt("select count(*) from TBFileForm"));
                Assert.Equal(1, db.ExecuteToInt("select count(*) from CADFile where RealName='首层平面图.dwg' and BinFile is not null"));
                Assert.Equal("施工方案", db.ExecuteToString("select NodeName from TechTreeList where NodeDepth=2 order by ID"));
                Assert.Equal("投标总价,工期", db.ExecuteToString("select group_concat(MC) from TBYiLanBiao"));
            }
            finally
            {
                db.CloseConn();
            }
        }

        /// <summary>
        /// Collects every button with exactly this text, depth first, including buttons nested in
        /// other controls.
        /// </summary>
        private static Button[] Buttons(Control parent, string text)
        {
            List<Button> found = new List<Button>();
            foreach (Control c in parent.Controls)
            {
                if (c is Button && c.Text == text) found.Add((Button)c);
                found.AddRange(Buttons(c, text));
            }
            return found.ToArray();
        }

        [Theory]
        [InlineData("GRGCZBWB", "ZBFileContent", 0, "请用答疑文件制作投标文件！")]
        [InlineData("SDSGGZY", "ZBFileContent", 2, "您使用的招标文件加密证书有误，请联系代理！")]
        public void RefusedTendersSayWhy(string template, string root, int jiaMi, string message)
        {
            string dir;
            TBContext context = TestTender.NewContext(out dir);
            TestTender tender = new TestTender { Root = root };
            tender["UseZBTempCode"] = template;
            // An empty public key for the tender's encryption certificate.
            tender["ZBREncryptPublicKey"] = "";
            int before = context.BasicDB.JiaMi;
            context.BasicDB.JiaMi = jiaMi;
            try
            {
                Exception ex = Assert.ThrowsAny<Exception>(() => tender.CreateProject(context, dir));
                Assert.Equal(message, ex.Message);
            }
            finally
            {
                // JiaMi is restored even when the assertion fails, so other tests see the original
                // setting.
                context.BasicDB.JiaMi = before;
            }
        }

        [Fact]
        public void AClarificationMakesAGRGCZBWBProjectAndVelraLinGetsItsClauses()
        {
            string dir;
            TBContext context = TestTender.NewContext(out dir);
            // Root DYFileContent builds the tender as a clarification file for the GRGCZBWB
            // template in area DQVelraLin.
            TestTender tender = new TestTender { Root = "DYFileContent" };
            tender["UseZBTempCode"] = "GRGCZBWB";
            tender["AreaName"] = "DQVelraLin";
            tender.CreateProject(context, dir);
            DataView terms = context.ProjectFileInfo.ExecuteDataView("select PFDType,PFDXh,PFDName,NodeDept from RelateTerm order by ID");
            // Each row is PFDType|PFDXh|PFDName|NodeDept joined by ';'; an empty PFDXh shows a
            // null field, which string.Join writes as nothing.
            Assert.Equal("2||技术标评审|0;2|1|施工方案|1;2|2|质量措施|1;1||经济标评分参数|0;2||技术标评审|0;2|1|施工方案|1;2|2|质量措施|1;3||综合标评分参数|0",
                string.Join(";", terms.Cast<DataRowView>().Select(r => string.Join("|", r.Row.ItemArray))));
        }
    }
}
