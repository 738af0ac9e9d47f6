/*
 * Moves member-data rows between a DataTable and a named table of the working project database,
 * using the parameterized Execute and Query helpers for every statement.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace TorveRex.Bizlogic.@global
{
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// 把挑选结果（IsChoose）写回会员资料表
        /// </summary>
        public void SaveZhiShengSelectInfo(DataTable dt, string tableName)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Each row is written by its own update statement. IsChoose becomes true only when
                // the cell holds a boolean true, so DBNull or any other value is saved as false.
                Execute("update " + tableName + " set IsChoose=@p0 where Id=@p1", row["IsChoose"] is bool && (bool)row["IsChoose"], row["Id"]);
            }
        }

        /// <summary>
        /// 会员资料下载前取出单位（"Guid★身份类型"或只有 Guid 的旧记录）原有的记录并删除；
        /// 给出 myType 时只取该类别
        /// </summary>
        public DataTable TakeHYRows(string tableName, string dwGuid, string myType)
        {
            // The filter matches the full danweiguid and also the part before the first '★', so
            // rows keyed by the Guid alone are caught too. For example, "abc★2" matches both
            // "abc★2" and "abc".
            string where = " where (danweiguid=@p0 or danweiguid=@p1)" + (string.IsNullOrEmpty(myType) ? "" : " and MyType=@p2");
            object[] args = { dwGuid, dwGuid.Split('★')[0], myType };
            // The rows are read before the delete, using the same filter and arguments, so the
            // returned table holds exactly the rows that were removed.
            DataTable old = Query("select * from " + tableName + where, args).Table;
            Execute("delete from " + tableName + where, args);
            return old;
        }
    }
}
