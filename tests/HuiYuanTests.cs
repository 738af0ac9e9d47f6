/*
 * Drives the member-library download (M_GetHYInfo) and the company page's material pickers through
 * the real windows. A Dialogs queue answers each modal form in order while WebServices is active.
 * Each test builds a fresh project for one area with Project and opens a frmHomeBase on it. It
 * then runs Download to log in and pick an identity, and checks the Qy tables of the project
 * database or the labels of the page that CompanyPage shows. Answers must be queued before the
 * call that opens the dialogs, because Dialogs tries only the head of its queue and gives any
 * unanswered message box its first button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using TorveRex.UI.HyZhiLiao;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// Company data from the member library (M_GetHYInfo) and the material picker of the company
    /// page (ZhiLiaoSelector2, PMYeJiSelector).
    /// </summary>
    public class HuiYuanTests
    {
        /// <summary>
        /// Creates the project for the given AreaName in a fresh context and directory from
        /// TestTender.NewContext, and returns that context for the test to query through
        /// ProjectFileInfo.
        /// </summary>
        private static TBContext Project(string area)
        {
            string dir;
            TBContext context = TestTender.NewContext(out dir);
            TestTender tender = new TestTender();
            tender["AreaName"] = area;
            tender.CreateProject(context, dir);
            return context;
        }

        /// <summary>Runs M_GetHYInfo as a user: login, the identity choice (its texts are returned), 确定.</summary>
        private static List<string> Download(frmHomeBase home, string mode, string login, string password, List<string> messages, bool again = false)
        {
            // Filled only by the identity form's answer, so it stays empty when that form is not
            // shown.
            List<string> choices = new List<string>();
            // The login mode is swapped into IsNeedCADogNum only for this download; the finally
            // block restores the saved value even if the download throws, so a later download
            // starts from the project's own mode.
            string before = home.TBContext.BasicDB.IsNeedCADogNum;
            home.TBContext.BasicDB.IsNeedCADogNum = mode;
            try
            {
                // With again set, a Yes answer is queued ahead of the two forms, so the question a
                // repeated download asks must appear before the login form.
                using (Dialogs dialogs = again ? new Dialogs().Message("Yes") : new Dialogs())
                {
                    // The login form gets the ID and password and presses 确定; the identity form's
                    // answer becomes the head of the queue only after this one is used.
                    dialogs.Form<LorroLin.InputHYLoginID>(f => { f.LoginID = login; f.PassWord = password; Dialogs.Press(f, "确定"); })
                        .Form<LorroLin.GetHuiYuanInfo>(f =>
                        {
                            // Every radio button at any depth is read in control order before the
                            // default choice is accepted.
                            choices.AddRange(Find<RadioButton>(f).Select(r => r.Text));
                            Dialogs.Press(f, "确定");
                        });
                    // The Dialogs timer answers each modal form as it appears during this call.
                    home.OpenFormByModuleCode("M_GetHYInfo");
                    // Copied before the using block disposes the timer, in the order the message
                    // boxes appeared; the list passed in keeps growing across calls.
                    messages.AddRange(dialogs.Messages);
                }
            }
            finally
            {
                // Restores the mode saved before the download, also after an exception.
                home.TBContext.BasicDB.IsNeedCADogNum = before;
            }
            return choices;
        }

        /// <summary>
        /// Depth-first walk that yields a match before searching inside it, so nested matches
        /// follow the Controls order at each level.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in Find<T>(c)) yield return t;
            }
        }

        /// <summary>
        /// Raises non-public instance handlers such as OnLinkClicked directly, instead of
        /// simulating a mouse click; an unknown name makes GetMethod return null and the call
        /// throw.
        /// </summary>
        private static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>The company page as the project window opens it for DisplayType 5.</summary>
        private static BaseForm CompanyPage(frmHomeBase home)
        {
            // The page type registered under key 5 is built with its parameterless constructor and
            // tied to the same context and home window; it is set as CurrentBaseForm before
            // ShowPage, so it is the current page when later downloads and pickers run.
            BaseForm page = (BaseForm)Activator.CreateInstance(home.TBContext.FormTypelst["5"]);
            page.TBContext = home.TBContext;
            page.frmHomeBase = home;
            home.TBContext.CurrentBaseForm = page;
            home.ShowPage(page);
            return page;
        }

        /// <summary>
        /// Three downloads on one project: a wrong password writes nothing, the right one fills the
        /// Qy tables for identity 13, and a repeat with the page open keeps a choice made by hand.
        /// </summary>
        [Fact]
        public void DownloadRefusesAWrongPasswordFillsTheQyTablesAndKeepsEarlierChoices()
        {
            TBContext context = Project("DQWeiFang");
            ProjectFileInfo p = context.ProjectFileInfo;
            List<string> messages = new List<string>();
            using (new WebServices())
            using (frmHomeBase home = new frmHomeBase(context))
            {
                // The password differs from the accepted one by one character; the failure text is
                // the only message and QyPMList stays empty.
                Download(home, "2", "hengda", "hd2024", messages);
                Assert.Equal(new[] { "获取失败!出错信息:账号或密码不正确！" }, messages);
                Assert.Equal(0, p.ExecuteToInt("select count(*) from QyPMList"));

                // The two identity texts offered are returned; messages already holds the failure,
                // so only its last entry is checked.
                Assert.Equal(new[] { "施工企业", "监理企业" }, Download(home, "2", "hengda", "hd@2024", messages));
                Assert.Equal("获取成功!", messages.Last());
                Assert.Equal("13", p.ExecuteToString("select danwetype from ProjectInfor"));
                // Guid holds the company Guid and the identity type joined by ★, the same pair
                // form used later as dw★13.
                Assert.Equal("山东恒达建设工程有限公司|6f1c2a40-8d1e-4c1b-9e53-1a2b3c4d0001★13|1", p.ExecuteToString("select DWName||'|'||Guid||'|'||IsChoose from QyXinYongList where IsNode=0"));
                Assert.Equal("孙伟,李娜", p.ExecuteToString("select group_concat(Pmname) from QyPMList where IsNode=0"));
                Assert.Equal(4, p.ExecuteToInt("select count(*) from QyPMList where Pmname is null and Guid='7a2d0001-1111-4a00-8000-000000000011'"));
                Assert.Equal("周强C证,孙伟B证", p.ExecuteToString("select group_concat(RYName||HeGeZhengType) from QyAQSCList where IsNode=0"));
                // Each query text is completed with " where IsNode=0", and the values of six
                // tables are joined by | in this order for one assertion.
                Assert.Equal("郑华|冯涛高级工程师|2023|质量管理体系认证证书|社保缴纳证明|泰山杯工程奖", string.Join("|",
                    new[] { "Name from QyZCZJSList", "Name||ZhiChen from QyZJLGCSList", "Year from QyCaiWuList", "ZhengName from QyQiTaList", "MC from QyQtTBCLZMList", "MC from QyXinYuList" }
                    .Select(q => p.ExecuteToString("select " + q + " where IsNode=0"))));
                Assert.Equal(6, p.ExecuteToInt("select count(*) from QyYeJiList where IsNode=0"));
                // The credit grade goes to the project's extended information, not to a Qy table.
                Assert.Equal("AAA", p.GetProjectInforEx("企业信用等级"));

                BaseForm page = CompanyPage(home);
                // Marks one manager as chosen and adds text a user would type, so the next
                // download can be seen to keep both.
                p.ExecuteNonQuery("update QyPMList set IsChoose=1, huojiangqingkuang='一级建造师' where Pmname='李娜'");
                // again answers the repeat download's question with Yes.
                Download(home, "2", "hengda", "hd@2024", messages, true);
                // 0 and 1 are IsChoose values; the row chosen by hand keeps its added text, and
                // ifnull shows nothing for the other row.
                Assert.Equal("孙伟0,李娜1一级建造师", p.ExecuteToString("select group_concat(Pmname||IsChoose||ifnull(huojiangqingkuang,'')) from QyPMList where IsNode=0"));
                // The open page was refreshed with the choice.
                Assert.Equal("李娜", Find<Label>(page.GetMailPanel()).Single(l => l.Name == "A1").Text);
            }
        }

        /// <summary>
        /// Each area calls the service overload with its own argument order (and the login mode its
        /// own dialog); the stand-in accepts a login only when every argument is where it expects it.
        /// </summary>
        [Theory]
        [InlineData("DQLinYi", "2", "hengda", "hd@2024", "山东恒达建设工程有限公司", "获取成功!")]
        [InlineData("DQLinYi", "2", "hengda", "hd2024", "", "获取失败!出错信息:账号或密码不正确！")]
        [InlineData("DQZiBo", "0", "lutong", "", "济南鲁通市政工程有限公司", "获取成功!")]
        [InlineData("DQZiBo", "4", "5A3F000001", "", "山东恒达建设工程有限公司", "获取成功!")]
        public void EachAreaSendsTheLoginInItsArgumentOrder(string area, string mode, string login, string password, string company, string message)
        {
            // Each area gets its own project, since AreaName decides the login dialog and the
            // argument order of the service call.
            TBContext context = Project(area);
            List<string> messages = new List<string>();
            using (new WebServices())
            using (frmHomeBase home = new frmHomeBase(context))
            {
                // Runs while WebServices and the home window are alive; the assertions afterwards
                // need only the messages list and the project file.
                Download(home, mode, login, password, messages);
            }
            Assert.Equal(new[] { message }, messages);
            // For a refused login the test expects an empty string from the query.
            Assert.Equal(company, context.ProjectFileInfo.ExecuteToString("select DWName from QyXinYongList"));
        }

        /// <summary>
        /// Builds one Main element of Type A1 with caption mc, and one item per "guid|name|duty"
        /// string, e.g. "g1|N|D" gives PMGuid g1, PMName N, ZhiWu D; values are concatenated
        /// unescaped, so they must not contain XML markup characters.
        /// </summary>
        private static XmlDocument Managers(string mc, params string[] guidNameDuty)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<ZhengType><Main Type='A1' mc='" + mc + "'>" + string.Concat(guidNameDuty.Select(g => g.Split('|')).Select(g =>
                "<item><PMGuid>" + g[0] + "</PMGuid><PMName>" + g[1] + "</PMName><ZhiWu>" + g[2] + "</ZhiWu></item>")) + "</Main></ZhengType>");
            return doc;
        }

        /// <summary>
        /// A record chosen before stays chosen when its Guid and name come again, keeps what the user
        /// added, and takes the new values of the download; a typed load replaces only its type.
        /// </summary>
        [Fact]
        public void ADownloadKeepsTheChoiceOfTheSameRecordOnly()
        {
            TBContext context = Project("DQWeiFang");
            ProjectFileInfo p = context.ProjectFileInfo;
            // The form is never shown; only its QyPMListInfo loader runs, on a DB connection that
            // the finally block closes.
            TorveRex.UI.EvroLix.GetHuiYuanInfo form = new TorveRex.UI.EvroLix.GetHuiYuanInfo { TBContext = context };
            Alvorio.Data.DB db = p.GetProjectDB();
            try
            {
                // An untyped load of two managers, then a load typed "1" of one manager.
                form.QyPMListInfo(Managers("项目经理", "g1|孙伟|项目经理", "g2|李娜|项目经理"), "dw★13", "单位", db);
                form.QyPMListInfo(Managers("项目经理", "g1|孙伟|项目经理"), "dw★13", "单位", db, "1");
                // 2|1 shows that the typed load added its own row and left both untyped rows in
                // place.
                Assert.Equal("2|1", p.ExecuteToString("select sum(MyType is null)||'|'||sum(MyType=1) from QyPMList"));
                // Both untyped rows are chosen and given added text before the reload.
                p.ExecuteNonQuery("update QyPMList set IsChoose=1, huojiangqingkuang='持证' where MyType is null");
                // g1 comes again with the same name and a new duty, so it stays chosen, keeps its
                // text and takes the new duty; g3 is a new Guid, so it arrives unchosen with no
                // text, shown as '-'.
                form.QyPMListInfo(Managers("项目经理", "g1|孙伟|技术负责人", "g3|李娜|项目经理"), "dw★13", "单位", db);
                Assert.Equal("g1孙伟技术负责人1持证,g3李娜项目经理0-", p.ExecuteToString("select group_concat(Guid||Pmname||PmZhiWu||IsChoose||ifnull(huojiangqingkuang,'-')) from QyPMList where MyType is null"));
                // Under a different mc caption, even the returning g1 record loses its choice, and
                // no row in the table stays chosen.
                form.QyPMListInfo(Managers("项目负责人", "g1|孙伟|技术负责人"), "dw★13", "单位", db);
                Assert.Equal(0, p.ExecuteToInt("select count(*) from QyPMList where IsChoose=1"));
            }
            finally
            {
                db.CloseConn();
            }
        }

        /// <summary>The picker's grid per area: the Shandong layouts, or the framework's for the other areas.</summary>
        [Theory]
        [InlineData("DQLinYi", "A1", null, "项目经理资料表", "IsChoose,Pmname,PmJZSlevel,PmZhiWu,PmZhiChen,danweiname,ViewAddr")]
        [InlineData("DQLinYi", null, "QyZJLGCSList", "总监理工程师资格", "IsChoose,Name,Age,ZhiWu,ZhiChen,danweiname,ViewAddr")]
        [InlineData("DQBinZhou", "A1", null, "项目经理资料表", "IsChoose,PMName,DanWeiName,PMZhiWu,huojiangqingkuang,PMZhiChen")]
        [InlineData("DQTaiAn", "A1", null, "项目经理资料表", "IsChoose,PMName,DanWeiName,PMZhiWu,PMZhiChen,ViewAddr")]
        [InlineData("DQZiBo", "A8", null, "诉讼及仲裁情况", "IsChoose,ReMark,DanWeiName,ViewAddr")]
        [InlineData("DQWeiFang", null, "QySuSongList", "诉讼及仲裁情况", "IsChoose,Beizhu,DanWeiName,ViewAddr")]
        public void ThePickerLaysOutTheGridOfItsArea(string area, string clbm, string table, string title, string columns)
        {
            // The context, CLBM and TableName are all set before Show, which is when the grid is
            // read.
            TBContext context = Project(area);
            using (TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2 selector = ProvinceTypes.Create<TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2>())
            {
                selector.TBContext = context;
                selector.CLBM = clbm;
                selector.TableName = table;
                selector.Show();
                DataGridView grid = Find<DataGridView>(selector).Single();
                Assert.Equal(title, selector.Text);
                // Columns are compared by DataPropertyName in the grid's column order.
                Assert.Equal(columns, string.Join(",", grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName)));
                // Whichever of CLBM and TableName was given must still be in place after Show.
                Assert.Equal(table ?? clbm, table == null ? selector.CLBM : selector.TableName);
            }
        }

        /// <summary>Tai'an's missing-submission check takes the picker's filter as the load does, with or without its leading "and".</summary>
        [Fact]
        public void TheTaiAnPickerClosesWithOKOnAFilterWithoutALeadingAnd()
        {
            // Dialogs is queued with nothing, so any message box is recorded and closed with its
            // first button, and the empty Messages list proves none appeared.
            TBContext context = Project("DQTaiAn");
            using (Dialogs dialogs = new Dialogs())
            using (TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2 selector = ProvinceTypes.Create<TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2>())
            {
                selector.TBContext = context;
                selector.CLBM = "A1";
                // The filter has no leading "and".
                selector.tbwhere = "danweiguid like '%★13'";
                selector.Show();
                Dialogs.Press(selector, "确定");
                Assert.Empty(dialogs.Messages);
                Assert.Equal(DialogResult.OK, selector.DialogResult);
            }
        }

        /// <summary>
        /// 企业业绩 (A5) offers the company's own records (MyType 0) once each, whatever the
        /// managers picked; the page and the missing-submission check read the same records.
        /// </summary>
        [Fact]
        public void TheCompanyTrackRecordsAreOfferedOnceAndShownOnce()
        {
            TBContext context = Project("DQWeiFang");
            // A5 at depth 1 with child A501 at depth 2 gives the page an 企业业绩 link and gives the
            // missing-submission check a child material to report.
            context.ProjectFileInfo.ExecuteNonQuery("insert into NetZiLiao (CLMC,CLBM,Depth,NetType) values ('企业业绩','A5','1',1),('中标通知书','A501','2',1)");
            List<string> messages = new List<string>();
            List<string> offered = null;
            using (new WebServices())
            using (frmHomeBase home = new frmHomeBase(context))
            {
                Download(home, "2", "hengda", "hd@2024", messages);
                // Every MyType 1 record is chosen first, to show these records neither appear in
                // the picker nor repeat the MyType 0 ones.
                context.ProjectFileInfo.ExecuteNonQuery("update QyYeJiList set IsChoose=1 where MyType=1");
                BaseForm page = CompanyPage(home);
                using (Dialogs dialogs = new Dialogs().Form<TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2>(f =>
                {
                    DataGridView grid = Find<DataGridView>(f).Single();
                    // Each row is read as "name=checked" from cells 1 and 0 before the answer
                    // ticks every row.
                    offered = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "=" + r.Cells[0].Value).ToList();
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        row.Cells[0].Value = true;
                    }
                    Dialogs.Press(f, "确定");
                }).Message("OK"))
                {
                    // The link's protected OnLinkClicked is raised with a null link; during it the
                    // queue answers the picker and then the message box.
                    Invoke(Find<LinkLabel>(page.GetMailPanel()).Single(l => l.Text == "企业业绩"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
                    Assert.Equal("还有以下资料未在会员库中提交，请上传后再挑选：\r\n高新区综合服务中心工程的中标通知书", dialogs.Messages.Single());
                }
                // Two MyType 0 records, each offered once and unticked.
                Assert.Equal(new[] { "历城区第三中学教学楼工程=False", "高新区综合服务中心工程=False" }, offered);
                // The label joins the chosen names with 、.
                Assert.Equal("历城区第三中学教学楼工程、高新区综合服务中心工程", Find<Label>(page.GetMailPanel()).Single(l => l.Name == "A5").Text);
            }
        }

        [Fact]
        public void OnTheCompanyPagePickingTwoManagersSavesThemAndOpensTheirTrackRecords()
        {
            TBContext context = Project("DQWeiFang");
            ProjectFileInfo p = context.ProjectFileInfo;
            // A temporary folder holds a shell script named xdg-open that writes its first
            // argument to a file; put first on PATH around the picker, it captures the address a
            // ViewAddr cell opens, which needs sh and chmod on the machine.
            string bin = Path.Combine(Path.GetTempPath(), "tbtest", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            string opened = Path.Combine(bin, "url");
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf '%s' \"$1\" > " + opened + "\n");
            // WaitForExit makes the script executable before the picker can run it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            List<string> messages = new List<string>();
            using (new WebServices())
            using (frmHomeBase home = new frmHomeBase(context))
            {
                Download(home, "2", "hengda", "hd@2024", messages);
                BaseForm page = CompanyPage(home);
                // PATH is changed only around the picker and restored in the finally block, even
                // if an answer throws.
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                try
                {
                    using (Dialogs dialogs = new Dialogs()
                        .Form<TorveRex.UI.HyZhiLiao.ZhiLiaoSelector2>(f =>
                        {
                            DataGridView grid = Find<DataGridView>(f).Single();
                            // Clicks the ViewAddr cell of row 1, whose address should reach the
                            // script.
                            Invoke(grid, "OnCellContentClick", new DataGridViewCellEventArgs(grid.Columns["ViewAddr"].Index, 1));
                            Find<CheckBox>(f).Single().Checked = true;
                            grid.Rows[0].Cells[0].Value = true;
                            grid.Rows[1].Cells[0].Value = true;
                            Dialogs.Press(f, "确定");
                        })
                        .Message("OK")
                        .Form<PMYeJiSelector>(f =>
                        {
                            DataGridView grid = Find<DataGridView>(f).Single();
                            // The track-record picker lists exactly the two managers chosen, in
                            // order; ticking row 1 chooses that manager's record.
                            Assert.Equal(new[] { "孙伟", "李娜" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
                            grid.Rows[1].Cells[0].Value = true;
                            Dialogs.Press(f, "确定");
                        }))
                    {
                        Invoke(Find<LinkLabel>(page.GetMailPanel()).Single(), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
                        // Done shows all three answers were used: picker, message and track-record
                        // picker.
                        Assert.True(dialogs.Done);
                        Assert.Equal("还有以下资料未在会员库中提交，请上传后再挑选：\r\n李娜的注册证书", dialogs.Messages.Single());
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
                Assert.Equal("孙伟、李娜", Find<Label>(page.GetMailPanel()).Single(l => l.Name == "A1").Text);
            }
            // Checked after the home window is disposed.
            Assert.Equal(2, p.ExecuteToInt("select count(*) from QyPMList where IsNode=0 and IsChoose=1"));
            Assert.Equal("高新区综合服务中心工程", p.ExecuteToString("select group_concat(XMname) from QyYeJiList where IsChoose=1 and IsNode=0"));
            // The script runs in its own process, so the test polls up to 100 times at 50 ms,
            // about 5 seconds, for the file.
            for (int i = 0; i < 100 && !File.Exists(opened); i++)
            {
                System.Threading.Thread.Sleep(50);
            }
            // ShowZhiLiaoIP followed by the company Guid, the Guid of picker row 1, type 13, CLBM
            // A1, and empty FileCode and TableName.
            Assert.Equal(context.BasicDB.ShowZhiLiaoIP + "?DanWeiGuid=6f1c2a40-8d1e-4c1b-9e53-1a2b3c4d0001&ClientGuid=7a2d0001-1111-4a00-8000-000000000012&DanWeiType=13&CLBM=A1&FileCode=&TableName=",
                File.ReadAllText(opened));
        }
    }
}
