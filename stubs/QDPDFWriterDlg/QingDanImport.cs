// Stand-in for the bill importers of the plug-in QDPDFWriterDlg.dll (namespace QingDanImport), which
// the bill check (清标) calls by reflection: each reads a bill of quantities (README "Bill of
// quantities layout"; zlib-compressed or plain, alone or inside the tender's XiangMuInfo) into the
// PingBiao_ZB_* (tender) or PingBiao_TB_* (bid) tables of the check database (src/Template/Check.sql).
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Data;
using QDPDFWriterDlg;

namespace QingDanImport
{
    /// <summary>
    /// 投标清单导入：开标信息、分部分项、措施、其他项目和各单位工程的报价汇总
    /// </summary>
    public class TBImport
    {
        public event ConvertProcessHandler importProcess;

        public string DQInfo { get; set; }

        public void DelInfo(string bdGuid, string dwGuid, Database db, DbConnection conn)
        {
            foreach (string table in new string[] { "pingbiao_kaibiaotoubiao", "PingBiao_TB_QingDanItem", "PingBiao_TB_MeasureItem", "PingBiao_TB_OtherItem", "PingBiao_TouBiao_DetailBaoJia" })
            {
                BillReader.Execute(conn, "delete from " + table + " where BDGuid=@p0 and DWGuid=@p1", bdGuid, dwGuid);
            }
        }

        public void ImportEco(string bdGuid, string dwGuid, string dwName, byte[] data, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            XmlElement root = BillReader.Load(data);
            XmlElement tb = root["TouBiaoXx"] ?? root;
            BillReader.Execute(conn, "insert into pingbiao_kaibiaotoubiao (BDGuid,DWGuid,DWName,TouBiaoTotal,GongQi) values (@p0,@p1,@p2,@p3,@p4)",
                bdGuid, dwGuid, dwName, BillReader.Num(tb, "Tbzj", false), tb.GetAttribute("Gq"));
            BillReader.Execute(conn, "insert into PingBiao_TouBiao_DetailBaoJia (BDGuid,DWGuid,Row_ID,OrderNum,DanWeiGCNo,DanWeiGcName,TouBiaoTotal) values (@p0,@p1,1,1,@p2,@p3,@p4)",
                bdGuid, dwGuid, root.GetAttribute("Gcbh"), root.GetAttribute("Gcmc"), BillReader.Num(tb, "Tbzj", false));
            BillReader.Import(conn, root, "TB", "BDGuid,DWGuid", new object[] { bdGuid, dwGuid }, importProcess);
        }
    }

    /// <summary>
    /// 招标清单导入：分部分项、措施、其他项目
    /// </summary>
    public class ZBImport
    {
        public event ConvertProcessHandler importProcess;

        public string DQInfo { get; set; }

        public void DelInfo(string bdGuid, Database db, DbConnection conn)
        {
            foreach (string table in new string[] { "PingBiao_ZB_QingDanItem", "PingBiao_ZB_MeasureItem", "PingBiao_ZB_OtherItem" })
            {
                BillReader.Execute(conn, "delete from " + table + " where BDGuid=@p0", bdGuid);
            }
        }

        public void ImportEco(string bdGuid, byte[] data, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            BillReader.Import(conn, BillReader.Load(data), "ZB", "BDGuid", new object[] { bdGuid }, importProcess);
        }
    }

    internal static class BillReader
    {
        /// <summary>
        /// 清单元素 → 表、列与属性（属性为空取行在单位工程中的序号，# 为数值）
        /// </summary>
        private static readonly string[][] Map =
        {
            new string[] { "Qdxm", "QingDanItem", "Row_id,QingDanNO,QingDanName,XiangMuTZ,Unit,Quantity,ZongHeUnitPrice,ZongHeTotalPrice,zgj", ",Qdbm,Mc,Xmtz,Dw,#Sl,#Zhdj,#Zhhj,#Zgj" },
            new string[] { "Csxm", "MeasureItem", "Row_ID,MeasureItemName,Xmtz,Unit,Quantity,ZongHeUnitPrice,Je", ",Mc,Xmtz,Dw,#Sl,#Zhdj,#Je" },
            new string[] { "Qtxm", "OtherItem", "OrderNum,OtherItemName,DW,TotalPrice,Remark", ",Mc,Dw,#Je,Bz" },
        };

        internal static XmlElement Load(byte[] data)
        {
            XmlDocument doc = QDFile.Read(data);
            XmlElement root = doc.DocumentElement.Name == "JingJiBiao" ? doc.DocumentElement : doc.DocumentElement["JingJiBiao"];
            if (root == null)
            {
                throw new InvalidDataException("不是工程量清单文件");
            }
            return root;
        }

        /// <summary>
        /// 空属性：投标清单按 0 计，招标清单为 NULL（招标人未给定）
        /// </summary>
        internal static object Num(XmlElement e, string attribute, bool zeroWhenEmpty)
        {
            decimal d;
            if (decimal.TryParse(e.GetAttribute(attribute), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                return (double)d;
            }
            return zeroWhenEmpty ? (object)0.0 : DBNull.Value;
        }

        internal static void Import(DbConnection conn, XmlElement root, string side, string keyColumns, object[] keys, ConvertProcessHandler progress)
        {
            XmlNodeList units = root.SelectNodes(".//Dwgcxx");
            using (DbTransaction tran = conn.BeginTransaction())
            {
                for (int u = 0; u < units.Count; u++)
                {
                    XmlElement unit = (XmlElement)units[u];
                    foreach (string[] map in Map)
                    {
                        string[] columns = map[2].Split(',');
                        string[] attributes = map[3].Split(',');
                        string sql = "insert into PingBiao_" + side + "_" + map[1] + " (" + keyColumns + ",DanWeiGCNo,DanWeiGCName," + map[2] + ") values (@p0";
                        for (int i = 1; i < keys.Length + 2 + columns.Length; i++)
                        {
                            sql += ",@p" + i;
                        }
                        int row = 0;
                        foreach (XmlElement item in unit.SelectNodes(map[0]))
                        {
                            object[] args = new object[keys.Length + 2 + columns.Length];
                            keys.CopyTo(args, 0);
                            args[keys.Length] = unit.GetAttribute("Dwgcbh");
                            args[keys.Length + 1] = unit.GetAttribute("Dwgcmc");
                            for (int c = 0; c < columns.Length; c++)
                            {
                                string a = attributes[c];
                                args[keys.Length + 2 + c] = a == "" ? (object)(++row) : a.StartsWith("#") ? Num(item, a.Substring(1), side == "TB") : item.GetAttribute(a);
                            }
                            Execute(conn, sql + ")", args);
                        }
                    }
                    if (side == "TB")
                    {
                        Execute(conn, "insert into PingBiao_TouBiao_DetailBaoJia (BDGuid,DWGuid,Row_ID,OrderNum,DanWeiGCNo,DanWeiGcName,QingDanTotal,MeasureTotal,OtherTotal) values (@p0,@p1,@p2,@p2,@p3,@p4,"
                            + "(select total(ZongHeTotalPrice) from PingBiao_TB_QingDanItem where BDGuid=@p0 and DWGuid=@p1 and DanWeiGCNo=@p3),"
                            + "(select total(Je) from PingBiao_TB_MeasureItem where BDGuid=@p0 and DWGuid=@p1 and DanWeiGCNo=@p3),"
                            + "(select total(TotalPrice) from PingBiao_TB_OtherItem where BDGuid=@p0 and DWGuid=@p1 and DanWeiGCNo=@p3))",
                            keys[0], keys[1], u + 2, unit.GetAttribute("Dwgcbh"), unit.GetAttribute("Dwgcmc"));
                        Execute(conn, "update PingBiao_TouBiao_DetailBaoJia set TouBiaoTotal=QingDanTotal+MeasureTotal+OtherTotal where BDGuid=@p0 and DWGuid=@p1 and OrderNum=@p2", keys[0], keys[1], u + 2);
                    }
                    if (progress != null)
                    {
                        progress("导入单位工程：" + unit.GetAttribute("Dwgcmc"), (u + 1) * 100 / units.Count);
                    }
                }
                tran.Commit();
            }
        }

        internal static void Execute(DbConnection conn, string sql, params object[] args)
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
