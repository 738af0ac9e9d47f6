/*
 * Runs the bid check and shows its results. When opened as a project page, OnPrepareOpen finds the
 * latest tender list and the project's bid list. CallQDCheck then builds a fresh check database,
 * loads both lists through plugins found by reflection, and runs the check plugin. Selecting a
 * tree node opens that database, reloads the six error counts and fills the unit-project list the
 * first time. It then passes the still-open connection to the overridable ShowTable. The
 * unit-project combo re-runs the current selection so the table is filtered again, and HasError
 * clears the cached counts so they are read fresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using Alvorio.Data;
using AlvorioWinLib.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TorveRex.Bizlogic;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 标书检查（清标）：左侧树选择结果表或清单表，右侧显示清标库 tmp\123.db3（或 123.mdb）中的内容，清单表按单位工程筛选
    /// </summary>
    public class CheckBSForm : BaseForm
    {
        /// <summary>
        /// 清标插件写入的不符合原因代码
        /// </summary>
        private static readonly Dictionary<string, string> ErrorTypes = new Dictionary<string, string>
        {
            { "1", "清单编码不一致" }, { "2", "名称不一致" }, { "3", "计量单位不一致" }, { "4", "工程量不一致" },
            { "5", "缺少招标清单中的项" }, { "6", "多出招标清单以外的项" }, { "7", "招标人给定的金额被改动" },
        };

        protected EpDataGridView dgDataShow;
        protected EpTreeView leftTree;
        protected ComboBox cbxDWGC;
        protected Panel panBasicInfo;
        protected Label labelZJ;
        protected string CheckName = "清标";
        /// <summary>
        /// Cache behind the six txt properties, indexed 0 to 5 in the order the summary comment
        /// lists them; a null slot means not yet read.
        /// </summary>
        private readonly string[] counts = new string[6];
        /// <summary>
        /// Set while the combo's DataSource is being assigned, so the selection-changed events
        /// raised by that assignment do not re-run the table display.
        /// </summary>
        private bool fillingDWGC;

        /// <summary>
        /// 各项错误数的文字（"0" 为没有）：清单符合性、单价为零、措施项目、其他项目、取费、计算错误。
        /// 结果汇总显示时写入；还没有写过的从清标库读
        /// </summary>
        protected string txtQDFHX { get { return Count(0); } set { counts[0] = value; } }
        /// <summary>
        /// Each getter goes through Count, so reading any one property while its slot is null fills
        /// all six from the database at once.
        /// </summary>
        protected string txtQDDJ { get { return Count(1); } set { counts[1] = value; } }
        protected string txtCSXM { get { return Count(2); } set { counts[2] = value; } }
        protected string txtQTXM { get { return Count(3); } set { counts[3] = value; } }
        protected string txtQF { get { return Count(4); } set { counts[4] = value; } }
        protected string txtJS { get { return Count(5); } set { counts[5] = value; } }

        public CheckBSForm()
        {
            Text = "标书检查";
            leftTree = new EpTreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
            dgDataShow = new EpDataGridView { Dock = DockStyle.Fill, ReadOnly = true, AutoGenerateColumns = false };
            dgDataShow.SetDefaultStyle();
            panBasicInfo = new Panel { Dock = DockStyle.Fill, Visible = false };
            cbxDWGC = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 5), Width = 240 };
            labelZJ = new Label { AutoSize = true, Location = new Point(420, 9) };
            Panel top = new Panel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new Label { Text = "单位工程：", AutoSize = true, Location = new Point(8, 9) });
            top.Controls.Add(cbxDWGC);
            top.Controls.Add(new Label { Text = "投标总价：", AutoSize = true, Location = new Point(340, 9) });
            top.Controls.Add(labelZJ);
            Panel right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(dgDataShow);
            right.Controls.Add(panBasicInfo);
            // Docking lays out the last-added control first, so the top bar takes its strip before
            // the two fill panels share the rest; the tree is added after the right panel for the
            // same reason.
            right.Controls.Add(top);
            mainPanel.Controls.Add(right);
            mainPanel.Controls.Add(leftTree);
            leftTree.AfterSelect += leftTree_AfterSelect;
            cbxDWGC.SelectedIndexChanged += cbxDWGC_SelectedIndexChanged;
            // 嵌入清单页面或单独显示时没有人调用 ShowLoad，这里补上（树已建好则不再建）
            Load += delegate
            {
                // A tree that already has nodes means ShowLoad has run, so a second build is
                // skipped.
                if (leftTree.Nodes.Count == 0)
                {
                    ShowLoad();
                }
            };
        }

        /// <summary>
        /// 作为工程页面打开时，用工程中的投标清单（330）对照最新的招标清单（99）检查；还没有投标清单时清标库为空
        /// </summary>
        public override bool OnPrepareOpen()
        {
            string name;
            // The highest ZBDYTimes picks the newest tender list (file type 99) when several have
            // been issued.
            int times = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles where FileType=99");
            string zb = TBContext.ProjectFileInfo.GetFilePathByFileType("99", out name, times);
            string tb = TBContext.ProjectFileInfo.GetFilePathByFileType("330", out name);
            // Both lists are needed for a check; otherwise an empty database of the configured
            // kind is laid down so the result pages open on empty tables.
            if (File.Exists(zb) && File.Exists(tb))
            {
                CallQDCheck(zb, tb, "", TBContext.DQInfo);
            }
            else if (BasicDB.Instance.IsSpliteQB)
            {
                ImportCommon.CopyDB2(TBContext.TemplateTmpPath + "123.db3");
            }
            else
            {
                ImportCommon.CopyDB(TBContext.TemplateTmpPath + "123.mdb");
            }
            return true;
        }

        /// <summary>
        /// Hook for subclasses that render the selected table; it receives the open check database,
        /// which is closed as soon as it returns, so all reading must finish inside the call.
        /// </summary>
        protected virtual void ShowTable(string Title, string TableName, int tp, DB db)
        {
        }

        /// <summary>
        /// 清标：新建清标库，清单插件导入投标、招标清单，清标插件按地区 DQInfo 检查
        /// </summary>
        public virtual void CallQDCheck(string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            Bizlogic.Entities.ProjectInfor project = TBContext.ProjectFileInfo.CurrentProject;
            // The same path is used by OpenCheckDB, so the results written here are what the tree
            // pages later read.
            string tempDB = TBContext.TemplateTmpPath + (BasicDB.Instance.IsSpliteQB ? "123.db3" : "123.mdb");
            // Collapses doubled backslashes, e.g. a startup path ending in "\" gives
            // "C:\\Area\清单\", which becomes "C:\Area\清单\".
            string folder = (Application.StartupPath + "\\" + TBContext.Area + "\\清单\\").Replace("\\\\", "\\");
            Database db = BasicDB.Instance.IsSpliteQB
                ? DatabaseFactory.CreateDatabase("Data Source=" + tempDB + ";Version=3;", "System.Data.SQLite")
                : DatabaseFactory.CreateDatabase("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + tempDB + ";Persist Security Info=True", "System.Data.OleDb");
            // The connection is created before the try so the finally block can always close it.
            DbConnection conn = db.CreateConnection();
            TBContext.FireInitProcessBar(CheckName, 0, 100, ProcessEventArgs.SowType.SpecialText, false);
            try
            {
                // The database is rebuilt before each check, so results from an earlier run are
                // overwritten.
                if (BasicDB.Instance.IsSpliteQB)
                {
                    ImportCommon.CopyDB2(tempDB);
                }
                else
                {
                    ImportCommon.CopyDB(tempDB);
                }
                // Opened only after the file has been recreated, since the copy replaces the file
                // the connection points to.
                conn.Open();
                TBContext.FireDoProcess("开始导入投标文件", 0);
                // The bid list is imported first, then the tender list, and only then is the check
                // run; the plugins receive both the Database and the open connection.
                object tb = Plugin(folder + "QDPDFWriterDlg.dll", "QingDanImport.TBImport", "importProcess", "ImportProgressBar", DQInfo);
                // DelInfo removes any earlier rows under the same keys before ImportEco writes new
                // ones.
                Call(tb, "DelInfo", "Test", "TestDW", db, conn);
                Call(tb, "ImportEco", "Test", "TestDW", "TestDW", File.ReadAllBytes(TBQDXML), db, conn, project.XMType, project.BiaoDuanType);
                TBContext.FireDoProcess("开始导入招标文件", 0);
                object zb = Plugin(folder + "QDPDFWriterDlg.dll", "QingDanImport.ZBImport", "importProcess", "ImportProgressBar", DQInfo);
                Call(zb, "DelInfo", "Test", db, conn);
                Call(zb, "ImportEco", "Test", File.ReadAllBytes(ZBQDXML), db, conn, project.XMType, project.BiaoDuanType);
                TBContext.FireDoProcess("开始" + CheckName, 0);
                // The check plugin gets null for the region, so Plugin does not set a DQInfo
                // property on it; the region is passed to CheckItem instead.
                object qb = Plugin(folder + "Alvorio.PingBiao.QingBiao.dll", "Alvorio.PingBiao.QingBiao.QingBiaoHelper", "processEvent", "QingBiaoProgressBar", null);
                // QingBiaoReset clears the previous check state before CheckItem writes the new
                // results.
                Call(qb, "QingBiaoReset", "Test", db, conn, "", project.XMType);
                Call(qb, "CheckItem", "Test", "TestDW", "TestDW", db, conn, DQInfo, project.XMType);
                TBContext.FireDoProcess("完成", 100);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, so OnPrepareOpen still returns
                // true and the page opens with whatever the database holds. Exceptions from
                // reflected calls arrive wrapped in TargetInvocationException, hence the inner
                // message.
                Golobal.Log.Error("清标出错", ex);
                MsgBox.ShowError(CheckName + "出错：" + (ex.InnerException ?? ex).Message);
            }
            finally
            {
                conn.Close();
                TBContext.FireProcessEnd();
            }
        }

        /// <summary>
        /// Loads the plugin assembly from its file and creates the type through its parameterless
        /// constructor. It then binds the named event to this form's non-public instance method
        /// named by handler, whose signature must fit the event's delegate type.
        /// </summary>
        private object Plugin(string dllFile, string typeName, string eventName, string handler, string dqInfo)
        {
            Type type = Assembly.LoadFile(dllFile).GetType(typeName, true);
            object o = Activator.CreateInstance(type);
            EventInfo ev = type.GetEvent(eventName);
            ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, this, GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)));
            if (dqInfo != null)
            {
                type.GetProperty("DQInfo").SetValue(o, dqInfo, null);
            }
            return o;
        }

        private static void Call(object o, string method, params object[] args)
        {
            // Picks the first public method whose name and parameter count match. Overloads with
            // the same count are chosen by reflection order, not by argument types.
            o.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>
        /// 清标库中的各项错误数，任一不为 "0"（包括没有检查结果）即有错
        /// </summary>
        public virtual bool HasError()
        {
            // Clearing the cache forces the six property reads below to query the database again.
            // A "-" (no bid list imported) also counts as an error because only "0" passes.
            Array.Clear(counts, 0, counts.Length);
            return new string[] { txtQDFHX, txtQDDJ, txtCSXM, txtQTXM, txtQF, txtJS }.Any(s => s != "0");
        }

        /// <summary>
        /// Lazy read of one count; a miss opens the database, fills every slot through ReadCounts
        /// and closes it again even if a query throws.
        /// </summary>
        private string Count(int i)
        {
            if (counts[i] == null)
            {
                DB db = OpenCheckDB();
                try
                {
                    ReadCounts(db);
                }
                finally
                {
                    db.CloseConn();
                }
            }
            return counts[i];
        }

        /// <summary>
        /// 各项错误数（与结果汇总相同的统计）；还没有导入投标清单时都是 "-"
        /// </summary>
        private void ReadCounts(DB db)
        {
            // With no row in the bid header table, nothing has been imported, so every slot
            // becomes "-" instead of a count.
            if (db.ExecuteToInt("select count(1) from pingbiao_kaibiaotoubiao") == 0)
            {
                for (int i = 0; i < counts.Length; i++)
                {
                    counts[i] = "-";
                }
                return;
            }
            // Counts are kept as strings exactly as returned, so callers compare against "0"
            // rather than a number.
            counts[0] = db.ExecuteToString("select count(1) from PingBiao_Eval_QingDanAccordCheck");
            counts[1] = db.ExecuteToString("select count(1) from PingBiao_TB_QingDanItem where ZongHeUnitPrice=0");
            counts[2] = db.ExecuteToString("select count(1) from PingBiao_Eval_MeasureAccordCheck");
            counts[3] = db.ExecuteToString("select count(1) from PingBiao_Eval_OtherAccordCheck");
            // Only fee rows marked IsOK '0' are counted as errors.
            counts[4] = db.ExecuteToString("select count(1) from PingBiao_Eval_QuFeiCheck where IsOK='0'");
            counts[5] = db.ExecuteToString("select count(1) from PingBiao_Eval_MathErrors");
        }

        /// <summary>
        /// 清标库（BasicDB.IsSpliteQB 为 SQLite 的 123.db3，否则 Access 的 123.mdb）；SQLite 库还没有时建空库
        /// </summary>
        private DB OpenCheckDB()
        {
            // The caller owns the returned DB and must call CloseConn.
            if (!BasicDB.Instance.IsSpliteQB)
            {
                return new DB(Connection.GetConnectionString_Access2007(TBContext.TemplateTmpPath + "123.mdb"), ProviderType.ACCESS2007);
            }
            string file = TBContext.TemplateTmpPath + "123.db3";
            if (!File.Exists(file))
            {
                // Creating an empty database here lets the pages show empty tables before any
                // check has run.
                ImportCommon.CopyDB2(file);
            }
            return new DB(Connection.GetConnectionString_SQLite(file), ProviderType.SQLite);
        }

        /// <summary>
        /// 选中的表：刷新错误数，首次填写单位工程列表，再由 ShowTable 显示（根节点的表名为空）
        /// </summary>
        private void leftTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Table nodes carry {table name, root index} from AddNode; root nodes have no tag and
            // are shown with an empty table name and index 0.
            object[] tag = e.Node.Tag as object[];
            DB db = OpenCheckDB();
            try
            {
                // Counts are reread on every selection, so they follow the latest check.
                ReadCounts(db);
                // The unit-project list and total price are loaded only on the first selection;
                // later selections reuse them.
                if (cbxDWGC.DataSource == null)
                {
                    // DisplayMember and ValueMember are set before DataSource so the binding uses
                    // them from the start.
                    fillingDWGC = true;
                    cbxDWGC.DisplayMember = "DanWeiGCName";
                    cbxDWGC.ValueMember = "DanWeiGCNo";
                    // Unit projects from both the tender and bid lists are merged by number; when
                    // the two names differ, the larger string is kept.
                    cbxDWGC.DataSource = db.ExecuteDataView("select DanWeiGCNo, max(DanWeiGCName) as DanWeiGCName from (select DanWeiGCNo, DanWeiGCName from PingBiao_ZB_QingDanItem union all "
                        + "select DanWeiGCNo, DanWeiGCName from PingBiao_TB_QingDanItem) group by DanWeiGCNo order by DanWeiGCNo").Table;
                    fillingDWGC = false;
                    // Takes the total from the bid header row.
                    labelZJ.Text = db.ExecuteToString("select TouBiaoTotal from pingbiao_kaibiaotoubiao");
                }
                // Rows may be filtered by the combo's selected unit project.
                ShowTable(e.Node.Text, tag == null ? "" : (string)tag[0], tag == null ? 0 : (int)tag[1], db);
            }
            finally
            {
                db.CloseConn();
            }
        }

        private void cbxDWGC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A unit-project change re-runs the current node's display so the table is filtered
            // again; nothing happens before a node is chosen.
            if (!fillingDWGC && leftTree.SelectedNode != null)
            {
                leftTree_AfterSelect(leftTree, new TreeViewEventArgs(leftTree.SelectedNode));
            }
        }

        /// <summary>
        /// 文本列；width 为 -1 时按显示的内容、-2 时按全部内容和标题定宽，dataPropertyName 为空时不绑定
        /// </summary>
        protected void AddColumn(DataGridView grid, string headerText, string dataPropertyName, int width, string format)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.HeaderText = headerText;
            column.DataPropertyName = dataPropertyName;
            column.DefaultCellStyle.Format = format;
            if (width >= 0)
            {
                column.Width = width;
            }
            else
            {
                // Any other negative width also gives AllCells; e.g. -5 behaves like -2.
                column.AutoSizeMode = width == -1 ? DataGridViewAutoSizeColumnMode.DisplayedCells : DataGridViewAutoSizeColumnMode.AllCells;
            }
            grid.Columns.Add(column);
        }

        /// <summary>
        /// 在第 tp 个根节点下加表节点；没有该根节点（只看检查结果的工程）时不加
        /// </summary>
        protected void AddNode(string title, string tableName, int tp)
        {
            if (tp < leftTree.Nodes.Count)
            {
                // The tag layout {tableName, tp} is what leftTree_AfterSelect unpacks.
                leftTree.Nodes[tp].Nodes.Add(new TreeNode(title) { Tag = new object[] { tableName, tp } });
            }
        }

        /// <summary>
        /// 把 ErrorType 列的代码换成文字；没有该列时不处理
        /// </summary>
        protected void ReplaceErrorTypeCode(DataView view)
        {
            if (!view.Table.Columns.Contains("ErrorType"))
            {
                return;
            }
            foreach (DataRowView row in view)
            {
                string text;
                // Codes found in ErrorTypes are replaced, e.g. "4" becomes 工程量不一致; unknown codes
                // such as "9" are left unchanged.
                if (ErrorTypes.TryGetValue(row["ErrorType"].ToString(), out text))
                {
                    row["ErrorType"] = text;
                }
            }
        }

        /// <summary>
        /// Bound by name through Plugin for the list import plugin, so renaming this method or
        /// changing its signature breaks the import.
        /// </summary>
        protected void ImportProgressBar(string text, int percent)
        {
            TBContext.FireDoProcess(text, percent);
        }

        /// <summary>
        /// Bound by name for the check plugin's processEvent; the same renaming rule applies.
        /// </summary>
        protected void QingBiaoProgressBar(string text, int percent)
        {
            TBContext.FireDoProcess(text, percent);
        }
    }
}
