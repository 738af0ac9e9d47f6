/*
 * Holds the state shared by one session of the tool. This covers settings from the basic database,
 * the province-specific project logic, working directories under workPath, flags for the open
 * project, and progress events. The constructor wires the project logic back to this context and
 * sets the static Current, so the newest instance wins. Progress reporting runs in three steps:
 * FireInitProcessBar creates the shared event arguments, FireDoProcess updates them, and
 * FireProcessEnd discards them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Alvorio.AllOne;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 投标工具上下文：设置、当前工程、工作目录、进度事件和页面注册表。
    /// </summary>
    public class TBContext
    {
        public delegate void ProcessHandler(object sender, ProcessEventArgs e);

        public enum OCType
        {
            Open,
            OpenAndYFB,
            AlvorioTB,
            TBAlone
        }

        public event ProcessHandler InitProcessBar;
        public event ProcessHandler DoProcess;
        public event EventHandler ProcessEnd;

        /// <summary>
        /// Root of every working path below; it is fixed at construction.
        /// </summary>
        private readonly string workPath;
        /// <summary>
        /// The single argument object passed to every handler from init to end, so handlers see the
        /// same instance change over time.
        /// </summary>
        private ProcessEventArgs process;

        /// <summary>
        /// 最近创建的上下文（未设置上下文的业务对象使用它）
        /// </summary>
        public static TBContext Current { get; private set; }

        public TBContext(BasicDB basicDB, string workPath)
        {
            BasicDB = basicDB;
            this.workPath = workPath;
            // Page types are found by scanning this assembly once, when the context is
            // constructed.
            FormTypelst = TBUIRegistry.Build(typeof(TBContext).Assembly);
            FileOpi = new FileOpi();
            ZipFile = new ZipFile();
            AlvorioAllOneContext = new AlvorioAllOneContext();
            ProjectFileInfo = ProvinceTypes.Create<ProjectFileInfo>();
            // The project logic is linked back to this context before the constructor finishes.
            ProjectFileInfo.Context = this;
            OpenModel = OCType.TBAlone;
            // Each new context replaces the previous Current.
            Current = this;
        }

        public BasicDB BasicDB { get; private set; }

        public string Area { get { return BasicDB.Area; } }

        public string DQInfo { get { return BasicDB.DQInfo; } }

        public ProjectFileInfo ProjectFileInfo { get; private set; }

        public Dictionary<string, Type> FormTypelst { get; private set; }

        public FileOpi FileOpi { get; private set; }

        public ZipFile ZipFile { get; private set; }

        public AlvorioAllOneContext AlvorioAllOneContext { get; private set; }

        /// <summary>
        /// 工作目录（打开工程的工作副本），无结尾分隔符
        /// </summary>
        public string TemplatePath { get { return Path.Combine(workPath, "Project"); } }

        /// <summary>
        /// Unlike TemplatePath, this path and TemplateTmpPath end with a separator, so callers
        /// append file names directly. For example, workPath C:\w gives C:\w\Project\saveData\.
        /// </summary>
        public string TemplateSavaPath { get { return TemplatePath + "\\saveData\\"; } }

        public string TemplateTmpPath { get { return TemplatePath + "\\tmp\\"; } }

        /// <summary>
        /// 工程文件解压目录
        /// </summary>
        public string FileTmpPath { get { return Path.Combine(workPath, "FileTmp"); } }

        /// <summary>
        /// 关闭工程时保留的备份
        /// </summary>
        public string BackupPath { get { return Path.Combine(workPath, "Backup"); } }

        public string GetTemplatePath()
        {
            return TemplatePath;
        }

        public string ProjectFilePathName { get; set; }

        public OCType OpenModel { get; set; }

        public string CreateGuid { get; set; }

        public bool CanExpQD { get; set; }

        public bool IsOpened { get; set; }

        public bool IsNoZGYS { get; set; }

        public string TBDW { get; set; }

        /// <summary>
        /// The number is queried on every read and is not cached.
        /// </summary>
        public string DogNum { get { return Sense4.GetDogNum(); } }

        public bool IsHaveCAZhengShu
        {
            // The property is true only when CA initialisation returns 1 and certificate
            // initialisation returns a nonzero value. Both calls run on every read.
            get { return AlvoRioCA.CAInit(BasicDB.Bid_CAType) == 1 && AlvoRioCA.EpCertInit(0, "", "") != 0; }
        }

        public string CurrentStep { get; set; }

        public TorveRex.UI.BaseForm CurrentBaseForm { get; set; }

        public ToolStrip navToolLeft { get; set; }

        public MenuStrip ucMainMenu { get; set; }

        /// <summary>
        /// 由模板脚本建立空的工程库
        /// </summary>
        public void CopyTemplateDB(string destFile)
        {
            CreateDBFromScript(Path.Combine(Application.StartupPath, "Template", "Project.sql"), destFile);
        }

        public static void CreateDBFromScript(string scriptFile, string destFile)
        {
            // The database is built in a .new file beside destFile and moved into place only after
            // the whole script has run. If the script fails, any existing destFile stays as it
            // was.
            string tmp = destFile + ".new";
            // File.Delete does nothing when the file is missing, and it clears a stale .new file
            // left by an earlier run.
            File.Delete(tmp);
            using (SQLiteConnection conn = new SQLiteConnection(Alvorio.Data.Connection.GetConnectionString_SQLite(tmp)))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // The whole script is sent as one command text, and SQLite executes its
                    // statements in sequence.
                    cmd.CommandText = File.ReadAllText(scriptFile);
                    cmd.ExecuteNonQuery();
                }
            }
            // Clearing the pools releases pooled handles on the new file so that it can be moved.
            SQLiteConnection.ClearAllPools();
            File.Delete(destFile);
            File.Move(tmp, destFile);
        }

        /// <summary>
        /// 把页面样式文件复制到展开的页面旁
        /// </summary>
        public void CopyTempCtyle()
        {
            string source = Path.Combine(Application.StartupPath, "Template", "Style");
            if (!Directory.Exists(source))
            {
                return;
            }
            // The style files are copied into both saveData and tmp, overwriting existing copies.
            // A missing Style folder is simply skipped.
            foreach (string target in new string[] { TemplateSavaPath, TemplateTmpPath })
            {
                Directory.CreateDirectory(target);
                foreach (string file in Directory.GetFiles(source))
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                }
            }
        }

        public void FireInitProcessBar(string caption, int min, int max, ProcessEventArgs.SowType type, bool flag = false)
        {
            // Any earlier arguments are replaced, so a new progress bar starts from fresh values.
            process = new ProcessEventArgs { Caption = caption, Min = min, Max = max, ShowType = type, Flag = flag };
            if (InitProcessBar != null)
            {
                InitProcessBar(this, process);
            }
        }

        public void FireDoProcess(string caption, decimal percent)
        {
            // When no init was fired, a default 0–100 range is created so progress can still be
            // reported.
            if (process == null)
            {
                process = new ProcessEventArgs { Min = 0, Max = 100 };
            }
            process.Caption = caption;
            process.Value = percent;
            if (DoProcess != null)
            {
                DoProcess(this, process);
            }
        }

        public void FireProcessEnd()
        {
            // The arguments are cleared before the event is raised, so a later FireDoProcess
            // without an init starts from the default range.
            process = null;
            if (ProcessEnd != null)
            {
                ProcessEnd(this, EventArgs.Empty);
            }
        }
    }
}
