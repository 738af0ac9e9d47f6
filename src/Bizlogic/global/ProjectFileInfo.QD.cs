/*
 * Covers the bill of quantities: one method decides from the template code whether a tender list
 * may be imported, and the other writes edited goods-list rows back to the project database.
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
        /// 当前范本是否可以导入清单招标文件：没有工程量清单的范本（也不导出招标清单，见 CanExpQD）不可以
        /// </summary>
        public bool FilterByTemplate4InsertQDZBFile()
        {
            string code = CurrentProject.UseZBTempCode ?? "";
            // A null code counts as empty and allows import. For example, "DYZB01" is refused,
            // while "DYZBHQD" passes the DYZB test.
            return !(code.Contains("DYZB") && code != "DYZBHQD") && !code.Contains("LYFWZB(WQDWFB)") && !code.Contains("LYJLZBWFB");
        }

        /// <summary>
        /// 保存货物清单中投标人填写的列
        /// </summary>
        public void SaveHWQingDan(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                // Only Modified rows are written. AcceptChanges afterwards marks every row
                // unchanged, so a second call writes nothing until rows are edited again.
                if (row.RowState == DataRowState.Modified)
                {
                    Execute("update EconHWQingDanCS set ChanDi=@p0,DanJia=@p1,TBTotal=@p2,ZZShName=@p3,PinPai=@p4,TBCanShu=@p5 where ID=@p6",
                        row["ChanDi"], row["DanJia"], row["TBTotal"], row["ZZShName"], row["PinPai"], row["TBCanShu"], row["ID"]);
                }
            }
            table.AcceptChanges();
        }
    }
}
