// Stand-in for the bill-check plug-in Alvorio.PingBiao.QingBiao.dll (清标), which the program calls
// by reflection after the importers of QDPDFWriterDlg.dll have filled the check database
// (src/Template/Check.sql): it aligns the bid bill's rows with the tender's by unit project and
// number, and writes what differs into the PingBiao_Eval_* result tables.
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.PingBiao.QingBiao
{
    public delegate void ProcessEventHandler(string text, int percent);

    /// <summary>
    /// 清标：清单、措施项目、其他项目的符合性检查与计算错误检查。
    /// 不符合原因写作代码：1 编码、2 名称、3 单位、4 工程量不一致，5 缺项，6 多项，7 招标人给定的金额被改动
    /// </summary>
    public class QingBiaoHelper
    {
        private const string Eval = "PingBiao_Eval_QingDanAccordCheck,PingBiao_Eval_MeasureAccordCheck,PingBiao_Eval_OtherAccordCheck,PingBiao_Eval_QuFeiCheck,PingBiao_Eval_MathErrors";

        public event ProcessEventHandler processEvent;

        /// <summary>
        /// 清除该标段的结果；dwGuid 为空时清除所有投标人的
        /// </summary>
        public void QingBiaoReset(string bdGuid, Database db, DbConnection conn, string dwGuid, string xmType)
        {
            foreach (string table in Eval.Split(','))
            {
                Execute(conn, "delete from " + table + " where BDGuid=@p0 and (@p1='' or DWGuid=@p1)", bdGuid, dwGuid);
            }
        }

        public void CheckItem(string bdGuid, string dwGuid, string dwName, Database db, DbConnection conn, string area, string xmType)
        {
            Report("清单符合性检查", 10);
            Compare(conn, bdGuid, dwGuid, "QingDanItem", "Row_id", "PingBiao_Eval_QingDanAccordCheck", "QingDanNO,QingDanName", "{0}.QingDanNO,{0}.QingDanName", "QingDanName",
                "1", "t.QingDanNO<>z.QingDanNO", "t.QingDanNO", "z.QingDanNO",
                "2", "t.QingDanName<>z.QingDanName", "t.QingDanName", "z.QingDanName",
                "3", "t.Unit<>z.Unit", "t.Unit", "z.Unit",
                "4", "round(ifnull(t.Quantity,0),2)<>round(ifnull(z.Quantity,0),2)", N("t.Quantity"), N("z.Quantity"),
                "7", "z.zgj is not null and round(ifnull(t.zgj,0),2)<>round(ifnull(z.zgj,0),2)", N("t.zgj"), N("z.zgj"));
            // 措施项目、其他项目只有工程类型 1 检查
            if (xmType == "1")
            {
                Report("措施项目符合性检查", 40);
                Compare(conn, bdGuid, dwGuid, "MeasureItem", "Row_ID", "PingBiao_Eval_MeasureAccordCheck", "XH,MeasureItemName,ErrorDescription", "{0}.Row_ID,{0}.MeasureItemName,'第'||{0}.Row_ID||'项'", "MeasureItemName",
                    "2", "t.MeasureItemName<>z.MeasureItemName", "t.MeasureItemName", "z.MeasureItemName",
                    "3", "t.Unit<>z.Unit", "t.Unit", "z.Unit",
                    "4", "round(ifnull(t.Quantity,0),2)<>round(ifnull(z.Quantity,0),2)", N("t.Quantity"), N("z.Quantity"),
                    "7", "z.Je is not null and round(ifnull(t.Je,0),2)<>round(ifnull(z.Je,0),2)", N("t.Je"), N("z.Je"));
                Report("其他项目符合性检查", 60);
                Compare(conn, bdGuid, dwGuid, "OtherItem", "OrderNum", "PingBiao_Eval_OtherAccordCheck", "XH,ItemName,ErrorDescription", "{0}.OrderNum,{0}.OtherItemName,'第'||{0}.OrderNum||'项'", "OtherItemName",
                    "2", "t.OtherItemName<>z.OtherItemName", "t.OtherItemName", "z.OtherItemName",
                    "7", "z.TotalPrice is not null and round(ifnull(t.TotalPrice,0),2)<>round(ifnull(z.TotalPrice,0),2)", N("t.TotalPrice"), N("z.TotalPrice"));
            }
            Report("计算错误检查", 80);
            Execute(conn, "insert into PingBiao_Eval_MathErrors (BDGuid,DWGuid,DanWeiGCNo,DanWeiGCName,Formula,ErrorDW,TSXX,TotalPrice,CalTotalPrice) "
                + "select BDGuid,DWGuid,DanWeiGCNo,DanWeiGCName,'综合合价计算错误',QingDanNO||' '||QingDanName,'综合合价应为工程量×综合单价',ZongHeTotalPrice,round(Quantity*ZongHeUnitPrice,2) "
                + "from PingBiao_TB_QingDanItem where BDGuid=@p0 and DWGuid=@p1 and round(ZongHeTotalPrice,2)<>round(Quantity*ZongHeUnitPrice,2)", bdGuid, dwGuid);
            Report("检查完成", 100);
        }

        /// <summary>
        /// 投标表 t 与招标表 z 的行按单位工程和 key 对齐；rules 每四项一组：代码、不符合条件、错误项、正确项。
        /// 对不上的行记为缺项（5）、多项（6）
        /// </summary>
        private static void Compare(DbConnection conn, string bdGuid, string dwGuid, string table, string key, string result, string columns, string values, string name, params string[] rules)
        {
            string insert = "insert into " + result + " (BDGuid,DWGuid,DanWeiGCNo,DanWeiGCName," + columns + ",ErrorType,ErrorContent,RightContent) ";
            string tb = "PingBiao_TB_" + table + " t", zb = "PingBiao_ZB_" + table + " z";
            string on = " on z.BDGuid=t.BDGuid and z.DanWeiGCNo=t.DanWeiGCNo and z." + key + "=t." + key + " and t.DWGuid=@p1";
            for (int i = 0; i < rules.Length; i += 4)
            {
                Execute(conn, insert + "select @p0,@p1,t.DanWeiGCNo,t.DanWeiGCName," + string.Format(values, "t") + ",'" + rules[i] + "'," + rules[i + 2] + "," + rules[i + 3]
                    + " from " + tb + " join " + zb + on + " where t.BDGuid=@p0 and " + rules[i + 1], bdGuid, dwGuid);
            }
            Execute(conn, insert + "select @p0,@p1,z.DanWeiGCNo,z.DanWeiGCName," + string.Format(values, "z") + ",'5','',z." + name
                + " from " + zb + " left join " + tb + on + " where z.BDGuid=@p0 and t.BDGuid is null", bdGuid, dwGuid);
            Execute(conn, insert + "select @p0,@p1,t.DanWeiGCNo,t.DanWeiGCName," + string.Format(values, "t") + ",'6',t." + name + ",''"
                + " from " + tb + " left join " + zb + on + " where t.BDGuid=@p0 and t.DWGuid=@p1 and z.BDGuid is null", bdGuid, dwGuid);
        }

        /// <summary>
        /// 数值列显示为文字：至多 4 位小数，去掉末尾的 0
        /// </summary>
        private static string N(string column)
        {
            return "rtrim(rtrim(printf('%.4f'," + column + "),'0'),'.')";
        }

        private void Report(string text, int percent)
        {
            if (processEvent != null)
            {
                processEvent(text, percent);
            }
        }

        private static void Execute(DbConnection conn, string sql, params object[] args)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = args[i];
                    cmd.Parameters.Add(p);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
