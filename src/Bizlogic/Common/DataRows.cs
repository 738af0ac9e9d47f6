/*
 * Data access for a project database file. CommonDataRow collects column values by name, ignoring
 * case, and builds parameterized insert, update and select-by-key statements for one table. It
 * runs each statement on the caller's connection or on one it opens and closes itself.
 * CommonDataRow2 copies the columns read by Init onto a new T. ProjectDB picks Access or SQLite
 * from the file extension and returns either an Alvorio DB or an Enterprise Library Database, and
 * ProjectDB2 adds rows mapped to T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 主键字段
    /// </summary>
    public class DataField
    {
        public DataField(string name, Type type, object value)
        {
            FieldName = name;
            FieldType = type;
            FieldValue = value;
        }

        public string FieldName { get; private set; }
        public Type FieldType { get; private set; }
        /// <summary>
        /// Only the value can change after construction, e.g. to read another row with the same key
        /// field.
        /// </summary>
        public object FieldValue { get; set; }
    }

    /// <summary>
    /// 一张表的一行：按列名赋值后插入，或按主键读取/更新
    /// </summary>
    public class CommonDataRow
    {
        private readonly Database db;
        private readonly DbConnection con;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public CommonDataRow(string tableName, DataField keyField, Database db, DbConnection con)
        {
            TableName = tableName;
            R_KeyField = keyField;
            this.db = db;
            this.con = con;
        }

        public string TableName { get; private set; }

        public DataField R_KeyField { get; private set; }

        public object this[string column]
        {
            get
            {
                object value;
                // A column never set or read gives null instead of throwing.
                return values.TryGetValue(column, out value) ? value : null;
            }
            set { values[column] = value; }
        }

        public IEnumerable<string> Columns
        {
            get { return values.Keys; }
        }

        public void Insert()
        {
            Run(delegate (DbCommand cmd)
            {
                StringBuilder names = new StringBuilder();
                StringBuilder parms = new StringBuilder();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    names.Append(names.Length > 0 ? "," : "").Append("[").Append(pair.Key).Append("]");
                    // Columns follow the dictionary's order; with A and B set, the text is insert
                    // into [T] ([A],[B]) values (@p0,@p1).
                    parms.Append(parms.Length > 0 ? "," : "").Append(AddParameter(cmd, pair.Value));
                }
                cmd.CommandText = "insert into [" + TableName + "] (" + names + ") values (" + parms + ")";
                cmd.ExecuteNonQuery();
            });
        }

        public void Update()
        {
            Run(delegate (DbCommand cmd)
            {
                StringBuilder sets = new StringBuilder();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    // The key column stays out of SET, and the row is found by
                    // R_KeyField.FieldValue rather than by any value stored under the key's name.
                    if (!string.Equals(pair.Key, R_KeyField.FieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        sets.Append(sets.Length > 0 ? "," : "").Append("[").Append(pair.Key).Append("]=").Append(AddParameter(cmd, pair.Value));
                    }
                }
                // The key parameter is added last, so with two other columns it is @p2.
                cmd.CommandText = "update [" + TableName + "] set " + sets + " where [" + R_KeyField.FieldName + "]=" + AddParameter(cmd, R_KeyField.FieldValue);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// 读取主键对应的行
        /// </summary>
        public virtual void Init()
        {
            Run(delegate (DbCommand cmd)
            {
                cmd.CommandText = "select * from [" + TableName + "] where [" + R_KeyField.FieldName + "]=" + AddParameter(cmd, R_KeyField.FieldValue);
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Only the first row is read. With none, the stored values stay unchanged;
                    // otherwise the read columns overwrite them.
                    if (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            values[reader.GetName(i)] = reader.GetValue(i);
                        }
                    }
                }
            });
        }

        private static string AddParameter(DbCommand cmd, object value)
        {
            DbParameter p = cmd.CreateParameter();
            // Names come from the current parameter count, so each is unique within one statement:
            // @p0, @p1, and so on.
            p.ParameterName = "@p" + cmd.Parameters.Count;
            // null is sent as DBNull.Value.
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
            return p.ParameterName;
        }

        private void Run(Action<DbCommand> action)
        {
            // A connection given to the constructor belongs to the caller: it is opened here if
            // needed but never closed. Otherwise a fresh connection serves this one statement and
            // is closed in finally, even on failure.
            DbConnection conn = con ?? db.CreateConnection();
            bool open = conn.State != ConnectionState.Open;
            if (open)
            {
                conn.Open();
            }
            try
            {
                using (DbCommand cmd = conn.CreateCommand())
                {
                    action(cmd);
                }
            }
            finally
            {
                if (con == null)
                {
                    conn.Close();
                }
            }
        }
    }

    /// <summary>
    /// 映射到实体的行：Init 后 POCO_Entity 带有各列的值
    /// </summary>
    public class CommonDataRow2<T> : CommonDataRow where T : new()
    {
        public CommonDataRow2(string tableName, DataField keyField, Database db)
            : base(tableName, keyField, db, null)
        {
        }

        public T POCO_Entity { get; private set; }

        public override void Init()
        {
            base.Init();
            T entity = new T();
            foreach (string column in new List<string>(Columns))
            {
                PropertyInfo prop = typeof(T).GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                object value = this[column];
                // Columns without a writable property of that name, ignoring case, are skipped, as
                // are null, DBNull and empty values; the entity keeps its default there.
                if (prop == null || !prop.CanWrite || value == null || value == DBNull.Value || Convert.ToString(value) == "")
                {
                    continue;
                }
                // A bool becomes 1 or 0 first, so a boolean column can fill an int property; the
                // conversion uses the invariant culture.
                prop.SetValue(entity, Convert.ChangeType(value is bool ? ((bool)value ? 1 : 0) : value, prop.PropertyType, CultureInfo.InvariantCulture));
            }
            POCO_Entity = entity;
        }
    }

    /// <summary>
    /// 工程库（SQLite .db3，或 Access .accdb）
    /// </summary>
    public class ProjectDB
    {
        public ProjectDB(string dbFile)
        {
            DBFile = dbFile;
        }

        public string DBFile { get; private set; }

        public bool IsAccess
        {
            // Only .accdb and .mdb count as Access; any other file, .db3 included, is opened as
            // SQLite.
            get { return DBFile.EndsWith(".accdb", StringComparison.OrdinalIgnoreCase) || DBFile.EndsWith(".mdb", StringComparison.OrdinalIgnoreCase); }
        }

        public string ConnectionString
        {
            get { return IsAccess ? Alvorio.Data.Connection.GetConnectionString_Access2007(DBFile) : Alvorio.Data.Connection.GetConnectionString_SQLite(DBFile); }
        }

        public Alvorio.Data.DB GetProjectDB()
        {
            return new Alvorio.Data.DB(ConnectionString, IsAccess ? Alvorio.Data.ProviderType.ACCESS2007 : Alvorio.Data.ProviderType.SQLite);
        }

        public Database GetDataBase()
        {
            // A new Database object is created on each call.
            return new GenericDatabase(ConnectionString, IsAccess ? (DbProviderFactory)System.Data.OleDb.OleDbFactory.Instance : System.Data.SQLite.SQLiteFactory.Instance);
        }
    }

    public class ProjectDB2<T> : ProjectDB where T : new()
    {
        public ProjectDB2(string dbFile)
            : base(dbFile)
        {
        }

        public CommonDataRow2<T> GetCommonDataRow(string table, DataField key)
        {
            // No shared connection is passed, so each Init, Insert or Update opens and closes its
            // own.
            return new CommonDataRow2<T>(table, key, GetDataBase());
        }
    }
}
