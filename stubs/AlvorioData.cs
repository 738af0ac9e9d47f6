// Stand-in for Alvorio.Data, the vendor's ADO.NET wrapper. SQLite files go to System.Data.SQLite;
// the Access kinds go to System.Data.OleDb, whose engine this machine lacks.
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Text;

namespace Alvorio.Data
{
    public enum ProviderType
    {
        SQLite,
        Access,
        ACCESS2007,
        OleDB
    }

    public static class Connection
    {
        public static string GetConnectionString_Access2007(string filePath, string password = "")
        {
            string cs = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filePath + ";Persist Security Info=False;";
            if (!string.IsNullOrEmpty(password))
            {
                cs += "Jet OLEDB:Database Password=" + password + ";";
            }
            return cs;
        }

        public static string GetConnectionString_SQLite(string filePath)
        {
            return "Data Source=" + filePath + ";Version=3;Default Timeout=30;";
        }
    }

    public class DB
    {
        private readonly DbConnection conn;
        private readonly DbProviderFactory factory;

        public DB(string connectionString, ProviderType provider)
        {
            factory = provider == ProviderType.SQLite ? (DbProviderFactory)SQLiteFactory.Instance : OleDbFactory.Instance;
            conn = factory.CreateConnection();
            conn.ConnectionString = connectionString;
            conn.Open();
        }

        private DbCommand Command(string sql)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd;
        }

        public DataView ExecuteDataView(string sql)
        {
            DataTable table = new DataTable();
            using (DbCommand cmd = Command(sql))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                table.Load(reader);
            }
            table.PrimaryKey = null;
            table.Constraints.Clear();
            foreach (DataColumn col in table.Columns)
            {
                col.ReadOnly = false;
                col.AllowDBNull = true;
                col.Unique = false;
                col.AutoIncrement = false;
            }
            table.AcceptChanges();
            return table.DefaultView;
        }

        public int ExecuteNonQuery(string sql)
        {
            using (DbCommand cmd = Command(sql))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (DbCommand cmd = Command(sql))
            {
                return cmd.ExecuteScalar();
            }
        }

        public int ExecuteToInt(string sql)
        {
            object o = ExecuteScalar(sql);
            return o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        public string ExecuteToString(string sql)
        {
            object o = ExecuteScalar(sql);
            return o == null || o == DBNull.Value ? "" : Convert.ToString(o);
        }

        /// <summary>Inserts every added row of <paramref name="rows"/>, matching columns by name.</summary>
        public void InsertBatch(string tableName, DataTable rows)
        {
            using (DbTransaction tran = conn.BeginTransaction())
            {
                foreach (DataRow row in rows.Rows)
                {
                    if (row.RowState != DataRowState.Added)
                    {
                        continue;
                    }
                    StringBuilder names = new StringBuilder();
                    StringBuilder values = new StringBuilder();
                    using (DbCommand cmd = Command(""))
                    {
                        cmd.Transaction = tran;
                        foreach (DataColumn col in rows.Columns)
                        {
                            if (string.Equals(col.ColumnName, "Id", StringComparison.OrdinalIgnoreCase) && row[col] == DBNull.Value)
                            {
                                continue;
                            }
                            DbParameter p = cmd.CreateParameter();
                            p.ParameterName = "@p" + cmd.Parameters.Count;
                            p.Value = row[col];
                            cmd.Parameters.Add(p);
                            names.Append(names.Length > 0 ? "," : "").Append("[").Append(col.ColumnName).Append("]");
                            values.Append(values.Length > 0 ? "," : "").Append(p.ParameterName);
                        }
                        cmd.CommandText = "insert into [" + tableName + "] (" + names + ") values (" + values + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                tran.Commit();
            }
        }

        public void CloseConn()
        {
            conn.Close();
        }
    }
}
