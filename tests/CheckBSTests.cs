using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Alvorio.CtlSkin;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;
using TorveRex.UI.EvroLix;
using TorveRex.UI.EvroLix.VelraLin;
using Xunit;

namespace TorveRex.Tests
{
    /// <summary>
    /// The bid check (标书检查, page "-101"): the project's tender bill against the bid bill stored as
    /// the bill page stores it.
    /// </summary>
    public class CheckBSTests : IClassFixture<CheckBSTests.OpenedProject>
    {
        /// <summary>
        /// One project made from the test tender and opened by a project window, shared by the tests
        /// (opening a project waits two seconds). MainForm.ShowLoad is left out: on Mono the icons it
        /// loads by a backslash path do not open.
        /// </summary>
        public class OpenedProject : IDisposable
        {
            public readonly TBContext Context;
            public readonly frmHomeBase Home;
            public readonly string Dir;

            public OpenedProject()
            {
                Context = TestTender.NewContext(out Dir);
                string project = new TestTender().CreateProject(Context, Dir);
                Home = new frmHomeBase(Context);
                using (MainForm main = new MainForm(project) { TBContext = Context, frmHomeBase = Home })
                {
                    Assert.True(main.OnPrepareOpen());
                }
            }

            public void Dispose()
            {
                Home.Dispose();
            }
        }

        private readonly OpenedProject project;

        public CheckBSTests(OpenedProject project)
        {
            this.project = project;
        }

        /// <summary>The test tender's bill priced: quantity <paramref name="quantity"/> for the first item of unit 0101, <paramref name="name"/> for the last item of 0102.</summary>
        private static XElement BidBill(decimal quantity = 100, string name = "安装项目二")
        {
            XElement bill = TestTender.Bill(true, quantity);
            bill.Descendants("Qdxm").Last().SetAttributeValue("Mc", name);
            return bill;
        }

        /// <summary>Stores <paramref name="bill"/> as the bid bill, as the bill page's import does; null removes it.</summary>
        private void SaveBid(XElement bill)
        {
            project.Context.ProjectFileInfo.DeleteFiles("投标原始清单", "2.1", "330");
            if (bill != null)
            {
                string path = Path.Combine(project.Dir, Guid.NewGuid() + ".xml");
                bill.Save(path);
                project.Context.ProjectFileInfo.SaveFile("投标原始清单", "2.1", path, "330", "");
            }
        }

        /// <summary>The check page started as a page, of a project of type <paramref name="xmType"/> in <paramref name="area"/>; <paramref name="run"/> gets the page and both are put back after.</summary>
        private void WithPage(string xmType, Action<CheckBSForm> run, string area = "DQWeiFang")
        {
            project.Context.ProjectFileInfo.CurrentProject.XMType = xmType;
            project.Context.ProjectFileInfo.CurrentProject.AreaName = area;
            try
            {
                using (new Dialogs())
                using (CheckBSForm page = new CheckBSForm { TBContext = project.Context })
                {
                    Assert.True(page.OnPrepareOpen());
                    run(page);
                }
            }
            finally
            {
                project.Context.ProjectFileInfo.CurrentProject.XMType = "1";
                project.Context.ProjectFileInfo.CurrentProject.AreaName = "DQWeiFang";
            }
        }

        private static T Find<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        private static TreeNode Node(TreeView tree, int root, string text)
        {
            return tree.Nodes[root].Nodes.Cast<TreeNode>().First(n => n.Text == text);
        }

        /// <summary>The grid's rows as shown: the given columns joined by spaces.</summary>
        private static List<string> Rows(DataGridView grid, params string[] properties)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", properties.Select(p => Convert.ToString(((DataRowView)r.DataBoundItem)[p])))).ToList();
        }

        [Fact]
        public void TheBidCheckShowsWhereTheBidBillDiffersFromTheTender()
        {
            SaveBid(BidBill(101, "安装项目二改"));
            using (Dialogs dialogs = new Dialogs())
            using (MainForm main = new MainForm("") { TBContext = project.Context, frmHomeBase = project.Home })
            {
                main.Show();
                typeof(MainForm).GetMethod("ShowItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { new EpListBoxItem { Text = "标书检查", Tag = "-101*" } });
                CheckBSForm page = Assert.IsType<CheckBSForm>(main.oldFrm);
                Control panel = page.GetMailPanel();
                TreeView tree = Find<TreeView>(panel);
                DataGridView grid = Find<DataGridView>(panel);
                ComboBox units = Find<ComboBox>(panel);

                Assert.Equal("清标结果汇总", tree.SelectedNode.Text);
                Dictionary<string, string> summary = ((DataTable)grid.DataSource).Rows.Cast<DataRow>().ToDictionary(r => r[0].ToString(), r => r[1].ToString());
                Assert.Equal("2", summary["清单符合性检查错误："]);
                Assert.Equal("0", summary["计算错误检查："]);

                tree.SelectedNode = Node(tree, 0, "清单符合性检查");
                Assert.Equal(new[] { "010101001 工程量不一致 101 100", "010201002 名称不一致 安装项目二改 安装项目二" },
                    Rows(grid, "QingDanNO", "ErrorType", "ErrorContent", "RightContent").OrderBy(r => r));

                tree.SelectedNode = Node(tree, 2, "分部分项清单计价表");
                Assert.Equal(new[] { "土建项目一 101", "土建项目二 20" }, Rows(grid, "QingDanName", "Quantity"));
                units.SelectedIndex = 1;
                Assert.Equal(new[] { "安装项目一 50", "安装项目二改 20" }, Rows(grid, "QingDanName", "Quantity"));

                Assert.True(page.HasError());
                Assert.Empty(dialogs.Messages);
            }

            SaveBid(BidBill());
            WithPage("1", page => Assert.False(page.HasError()));
        }

        [Theory]
        [InlineData(2.345, 2, "2.35")]
        [InlineData(-2.345, 2, "-2.35")]
        [InlineData(2.5, 0, "3")]
        [InlineData(1234.5678, -1, "1234.5678")]
        public void RoundInTheCheckSqlRoundsHalvesAwayFromZero(double number, int digits, string expected)
        {
            SQLiteFunction.RegisterFunction(typeof(CheckBSForm.Round));
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=:memory:;Version=3;"))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "select round(@x, @n)";
                cmd.Parameters.AddWithValue("@x", number);
                cmd.Parameters.AddWithValue("@n", digits);
                Assert.Equal(expected, Convert.ToString(cmd.ExecuteScalar(), CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Result tables list every unit project; the bill tables show the selected one, the bid's
        /// project total (OrderNum 1) left out and measure amounts as quantity × unit price.
        /// </summary>
        [Theory]
        [InlineData(1, "分部分项工程清单", 0, "QingDanName,Quantity", "土建项目一 100|土建项目二 20")]
        [InlineData(2, "分部分项清单计价表", 1, "QingDanName,ZongHeUnitPrice", "安装项目一 10|安装项目二 0|安装项目三 5")]
        [InlineData(2, "工程项目总价表", 0, "DanWeiGcName,TouBiaoTotal", "土建 1180")]
        [InlineData(2, "措施项目清单(二)", 0, "MeasureItemName,ZongHeUnitPrice", "脚手架 80")]
        [InlineData(0, "清单单价为零一览表", 0, "DanWeiGCNo,QingDanName", "0102 安装项目二")]
        [InlineData(0, "清单符合性检查", 0, "DanWeiGCNo,ErrorType", "0102 多出招标清单以外的项")]
        [InlineData(2, "分部分项清单计价表", 0, "QingDanName,ZongHeUnitPrice", "土建项目一 10|土建项目二 5", "DQBinZhou")]
        [InlineData(0, "清单单价为零一览表", 0, "DanWeiGCNo,QingDanName", "0102 安装项目二|0102 ", "DQBinZhou")]
        public void TheTablesShowWhatTheirFilterLetsThrough(int root, string node, int unit, string columns, string expected, string area = "DQWeiFang")
        {
            XElement bid = TestTender.Bill(true);
            XElement last = bid.Descendants("Qdxm").Last();
            last.SetAttributeValue("Zhdj", "0");
            last.SetAttributeValue("Zhhj", "0");
            last.Parent.Add(new XElement("Qdxm", new XAttribute("Qdbm", "010201003"), new XAttribute("Mc", "安装项目三"), new XAttribute("Dw", "m"), new XAttribute("Sl", "1"), new XAttribute("Zhdj", "5"), new XAttribute("Zhhj", "5")));
            bid.Descendants("Dwgcxx").First().Add(new XElement("Csxm", new XAttribute("Mc", "脚手架"), new XAttribute("Dw", "项"), new XAttribute("Sl", "2"), new XAttribute("Zhdj", "40"), new XAttribute("Je", "80")));
            last.Parent.Add(new XElement("Csxm", new XAttribute("Mc", "夜间施工"), new XAttribute("Dw", "项"), new XAttribute("Sl", "1"), new XAttribute("Zhdj", "0"), new XAttribute("Je", "0")));
            SaveBid(bid);
            WithPage("1", page =>
            {
                page.Show();
                Control panel = page.GetMailPanel();
                TreeView tree = Find<TreeView>(panel);
                Find<ComboBox>(panel).SelectedIndex = unit;
                tree.SelectedNode = Node(tree, root, node);
                Assert.Equal(expected, string.Join("|", Rows(Find<DataGridView>(panel), columns.Split(','))));
            }, area);
        }

        /// <summary>The summary counts the checks that the project type lists, and its total is the bid's.</summary>
        [Theory]
        [InlineData("3", "清单符合性检查错误：1")]
        [InlineData("4", "清单符合性检查错误：1|计算错误检查：0")]
        public void TheSummaryCountsTheChecksOfTheProjectType(string xmType, string expected)
        {
            SaveBid(BidBill(101));
            WithPage(xmType, page =>
            {
                page.Show();
                Control panel = page.GetMailPanel();
                Assert.Equal(expected, string.Join("|", ((DataTable)Find<DataGridView>(panel).DataSource).Rows.Cast<DataRow>().Select(r => r[0] + "" + r[1])));
            });
        }

        /// <summary>
        /// Types 2 and 3 judge by the compliance count (2 also by calculation errors), the others by
        /// every count; a project without a bid bill has nothing checked, which counts as an error.
        /// Binzhou's type 2 is checked by the base's own check.
        /// </summary>
        [Theory]
        [InlineData("2", "quantity", true)]
        [InlineData("2", "math", true)]
        [InlineData("2", "equal", false)]
        [InlineData("3", "quantity", true)]
        [InlineData("3", "math", false)]
        [InlineData("5", "math", true)]
        [InlineData("1", "zero price", true)]
        [InlineData("1", "none", true)]
        [InlineData("2", "quantity", true, "DQBinZhou")]
        [InlineData("2", "equal", false, "DQBinZhou")]
        public void HasErrorWeighsTheCountsOfTheProjectType(string xmType, string bid, bool expected, string area = "DQWeiFang")
        {
            XElement bill = BidBill(bid == "quantity" ? 101 : 100);
            XElement item = bill.Descendants("Qdxm").First();
            if (bid == "math")
            {
                item.SetAttributeValue("Zhhj", "999.00");
            }
            if (bid == "zero price")
            {
                item.SetAttributeValue("Zhdj", "0");
                item.SetAttributeValue("Zhhj", "0");
            }
            SaveBid(bid == "none" ? null : bill);
            WithPage(xmType, page => Assert.Equal(expected, page.HasError()), area);
        }
    }
}
