/*
 * Base of the per-province project logic. It holds the shared context and the current project, and
 * it sends all database access through one helper that opens a fresh connection to the working
 * project database for each statement. Positional arguments become parameters @p0, @p1 and so on
 * in order, and query results come back as detached, fully writable tables. Subclasses supply the
 * create, open and clarification-import steps. The remaining members store key-value extension
 * data and check the schema against the template script.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Alvorio.CtlSkin;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.Entities;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 投标工程文件：工程库（工作目录下的 Project.db3）与工程中保存的文件。
    /// 打开工程时文件内容展开到 saveData\[FileGuid\]RealName，库中只留记录。
    /// </summary>
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// Assigned by TBContext through the Context setter right after it creates this object. The
        /// partial files read paths and flags from it.
        /// </summary>
        protected TBContext context;
        /// <summary>
        /// 当前工程；没有打开工程时是空的工程信息（如从主窗口导出招标文件时）
        /// </summary>
        protected ProjectInfor m_currentProject = new ProjectInfor();

        /// <summary>
        /// 工作中的工程库文件
        /// </summary>
        protected string ProjectFile;

        internal TBContext Context
        {
            set { context = value; }
        }

        public ProjectInfor CurrentProject
        {
            get { return m_currentProject; }
        }

        public abstract void CreateProject(string ProjectName, ZBFileInfo zbInfo);

        public abstract void ImportDYFile(ZBFileInfo dyFileInfo, int dyNum, DataTable tbFileChgInfo);

        public abstract bool OpenProject(string FileName);

        #region 工程库
        protected Database GetDataBase()
        {
            // A new ProjectDB wrapper is built on every call.
            return OpenedDB().GetDataBase();
        }

        public Alvorio.Data.DB GetProjectDB()
        {
            return OpenedDB().GetProjectDB();
        }

        /// <summary>
        /// 工作中的工程库；没有新建或打开工程（关闭后库已清空）时提示先新建或打开
        /// </summary>
        private ProjectDB OpenedDB()
        {
            // The test is whether the file exists, not a flag, so once closing has cleared the
            // working directory, every database call fails with this message.
            if (!File.Exists(ProjectFile))
            {
                throw new InvalidOperationException("请先新建或打开投标工程！");
            }
            return new ProjectDB(ProjectFile);
        }

        protected CommonDataRow GetCommonDataRow(string table, Database db, DbConnection con)
        {
            return GetCommonDataRow(table, "ID", db, con);
        }

        protected CommonDataRow GetCommonDataRow(string table, string keyField, Database db, DbConnection con)
        {
            // The key field is declared as a string with no initial value. The overloads without
            // keyField pass "ID".
            return new CommonDataRow(table, new DataField(keyField, typeof(string), null), db, con);
        }

        protected CommonDataRow GetCommonDataRow(string table)
        {
            return GetCommonDataRow(table, "ID");
        }

        protected CommonDataRow GetCommonDataRow(string table, string keyField)
        {
            return GetCommonDataRow(table, keyField, GetDataBase(), null);
        }

        public int ExecuteNonQuery(string sql)
        {
            return Execute(sql);
        }

        /// <summary>
        /// 查询，args 依次作为参数 @p0、@p1…
        /// </summary>
        public DataView ExecuteDataView(string sql, params object[] args)
        {
            return Query(sql, args);
        }

        public int ExecuteToInt(string sql)
        {
            object o = Scalar(sql);
            // A missing row or a NULL value yields 0. A value that is not numeric makes
            // Convert.ToInt32 throw.
            return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        public string ExecuteToString(string sql)
        {
            object o = Scalar(sql);
            // Both null and DBNull map to an empty string.
            return o == null || o == DBNull.Value ? "" : Convert.ToString(o);
        }

        /// <summary>
        /// 执行 SQL，args 依次作为参数 @p0、@p1…
        /// </summary>
        protected int Execute(string sql, params object[] args)
        {
            return Run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        protected object Scalar(string sql, params object[] args)
        {
            return Run(sql, args, cmd => cmd.ExecuteScalar());
        }

        /// <summary>
        /// 查询结果放在一张新的可写表中
        /// </summary>
        protected DataView Query(string sql, params object[] args)
        {
            return Run(sql, args, delegate (DbCommand cmd)
            {
                DataTable table = new DataTable();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Load takes its schema from the reader, including keys and read-only flags,
                    // and the steps below remove those.
                    table.Load(reader);
                }
                // Dropping keys, constraints and column restrictions lets callers add or edit rows
                // freely, for example putting null into a former key column, without errors from
                // the source schema.
                table.PrimaryKey = null;
                table.Constraints.Clear();
                foreach (DataColumn col in table.Columns)
                {
                    col.ReadOnly = false;
                    col.AllowDBNull = true;
                    col.Unique = false;
                    col.AutoIncrement = false;
                }
                // Loaded rows are marked unchanged, so later RowState checks see only the caller's
                // own edits.
                table.AcceptChanges();
                return table.DefaultView;
            });
        }

        private T Run<T>(string sql, object[] args, Func<DbCommand, T> action)
        {
            // Each call opens and disposes its own connection, so no connection or transaction is
            // shared. A pair of calls, such as the delete and insert in SaveProjectExInfor, runs
            // as two independent statements.
            using (DbConnection conn = GetDataBase().CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    for (int i = 0; i < args.Length; i++)
                    {
                        DbParameter p = cmd.CreateParameter();
                        // Parameter names follow position, so args[0] becomes @p0. A null argument
                        // is sent as DBNull.
                        p.ParameterName = "@p" + i;
                        p.Value = args[i] ?? DBNull.Value;
                        cmd.Parameters.Add(p);
                    }
                    return action(cmd);
                }
            }
        }

        /// <summary>
        /// 检查工程库版本：补建模板中有而库中没有的表
        /// </summary>
        protected void CheckDBVersion(string dbFile, string version)
        {
            // Only .db3 files are checked; any other database returns at once.
            if (!dbFile.EndsWith(".db3", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            // The script is split on every ';' and each piece is treated as one statement. Pieces
            // without CREATE TABLE are skipped.
            foreach (string statement in File.ReadAllText(Path.Combine(Application.StartupPath, "Template", "Project.sql")).Split(';'))
            {
                int at = statement.IndexOf("CREATE TABLE ", StringComparison.OrdinalIgnoreCase);
                if (at < 0)
                {
                    continue;
                }
                string sql = statement.Substring(at);
                // The table name is the text between the 13-character "CREATE TABLE " prefix and
                // the first '(', trimmed. For example, "CREATE TABLE TBFiles (" gives "TBFiles".
                string table = sql.Substring(13, sql.IndexOf('(') - 13).Trim();
                // Only tables missing from sqlite_master are created. Tables that already exist
                // are left as they are, even if their columns differ.
                if (Convert.ToInt32(Scalar("select count(*) from sqlite_master where type='table' and name=@p0", table)) == 0)
                {
                    Execute(sql);
                }
            }
        }
        #endregion

        #region 扩展信息
        public void SaveProjectExInfor(string keyName, string value)
        {
            // Deleting before inserting keeps at most one row per key name.
            Execute("delete from ProjectInforEx where KeyName=@p0", keyName);
            Execute("insert into ProjectInforEx (KeyName,KeyValue) values (@p0,@p1)", keyName, value);
        }

        public string GetProjectInforEx(string keyName)
        {
            // A missing key gives an empty string, because Convert.ToString of a null object
            // returns "".
            return Convert.ToString(Scalar("select KeyValue from ProjectInforEx where KeyName=@p0", keyName));
        }

        public DataView GetProjectInforEx()
        {
            return ExecuteDataView("select KeyName,KeyValue from ProjectInforEx order by ID");
        }

        public void UpdateTBYiLanBiao(int id, string value)
        {
            // The row is keyed on ID with the given id, and only Value is assigned before Update.
            CommonDataRow r = GetCommonDataRow("TBYiLanBiao");
            r.R_KeyField.FieldValue = id;
            r["Value"] = value;
            r.Update();
        }

        public DataView GetTBFileForm()
        {
            return ExecuteDataView("select * from TBFileForm order by ID");
        }
        #endregion
    }
}
