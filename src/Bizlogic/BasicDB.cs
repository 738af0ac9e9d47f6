/*
 * Loads BasicDB.xml with its schema into one DataSet and serves it in two ways. Setting rows are
 * copied by reflection onto the typed properties at the end of the class, and the other tables are
 * handed out as views over copies. The constructor applies the generic settings first, then those
 * of the region that the first pass left in DQInfo. RecordOpenProjectInfo is the only writer, and
 * it rewrites the whole file.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 基础设置库：程序目录下的 BasicDB.xml（设置、地区、软件、可打开范本、开标一览表模板、最近工程）。
    /// Setting 行的 DQInfo 为空是通用值，非空时只在该地区生效（ReloadBasinInfo）。
    /// </summary>
    public class BasicDB
    {
        private static BasicDB instance;
        private readonly DataSet data = new DataSet("BasicDB");
        private readonly string fileName;

        public static BasicDB Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BasicDB(Path.Combine(Application.StartupPath, "BasicDB.xml"));
                }
                return instance;
            }
        }

        public BasicDB(string fileName)
        {
            this.fileName = fileName;
            data.ReadXml(fileName, XmlReadMode.ReadSchema);
            // The generic pass may itself set DQInfo, so it must run first; the regional rows then
            // override it. If DQInfo stays null, the second pass matches no row.
            Apply("");
            Apply(DQInfo);
        }

        /// <summary>
        /// Each matching row writes its Value, converted with Convert.ChangeType, into the property
        /// named by Name; e.g. Name=JiaMi, Value=1 sets the int JiaMi to 1. A Name with no such
        /// property throws.
        /// </summary>
        private void Apply(string dqInfo)
        {
            foreach (DataRow row in data.Tables["Setting"].Rows)
            {
                if (row["DQInfo"].ToString() == dqInfo)
                {
                    typeof(BasicDB).GetProperty(row["Name"].ToString()).SetValue(this,
                        Convert.ChangeType(row["Value"].ToString(), typeof(BasicDB).GetProperty(row["Name"].ToString()).PropertyType));
                }
            }
        }

        private DataView View(string table)
        {
            // The copy keeps callers' sorting, filtering and edits away from the loaded data and
            // from what is written back.
            return new DataView(data.Tables[table].Copy());
        }

        public static DataView GetdvAreaSouse()
        {
            return Instance.View("Area");
        }

        /// <summary>
        /// 地区名称或别名对应的软件地区代码，未知时返回空串
        /// </summary>
        public static string GetSoftWareArea(string area, DataView areaSource)
        {
            // The first row matching by name or alias wins; a null or empty area matches nothing.
            foreach (DataRowView row in areaSource)
            {
                if (!string.IsNullOrEmpty(area) && (row["AreaName"].ToString() == area || row["AliasName"].ToString() == area))
                {
                    return row["SoftWare"].ToString();
                }
            }
            return "";
        }

        public DataView GetSoftWares()
        {
            return View("SoftWare");
        }

        public DataView OpenFBList()
        {
            return View("FBList");
        }

        public DataView GetKaiBiaoInfo(string area, string dqInfo, string biaoDuanType, string xmType)
        {
            // Clone copies only the columns; a row is imported only when all three keys match
            // exactly.
            DataTable table = data.Tables["KaiBiaoInfo"].Clone();
            foreach (DataRow row in data.Tables["KaiBiaoInfo"].Rows)
            {
                if (row["DQInfo"].ToString() == dqInfo && row["BiaoDuanType"].ToString() == biaoDuanType && row["XMType"].ToString() == xmType)
                {
                    table.ImportRow(row);
                }
            }
            return table.DefaultView;
        }

        /// <summary>
        /// 记录最近打开的工程（gcbh 为 null 时保留原记录的标段编号）
        /// </summary>
        public void RecordOpenProjectInfo(string gcbh, string projectFile)
        {
            DataTable table = data.Tables["OpenProject"];
            // Select() returns a snapshot, so rows can be deleted inside the loop. Every row with
            // the same path, ignoring case, is removed, and a null gcbh takes the GCBH of the
            // first such row.
            foreach (DataRow row in table.Select())
            {
                if (string.Equals(row["FilePath"].ToString(), projectFile, StringComparison.OrdinalIgnoreCase))
                {
                    gcbh = gcbh ?? row["GCBH"].ToString();
                    row.Delete();
                }
            }
            // Values go by column position, and the entry is appended as the newest row, stamped
            // with the current time.
            table.Rows.Add(gcbh, projectFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            data.AcceptChanges();
            data.WriteXml(fileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Only this region's rows are applied, so settings it does not define keep their current
        /// values.
        /// </summary>
        public void ReloadBasinInfo(string dqInfo)
        {
            Apply(dqInfo);
        }

        public string Area { get; set; }
        public string DQInfo { get; set; }
        public string AreaAliasName { get; set; }
        public string BanBenHao { get; set; }
        public int JiaMi { get; set; }
        public string OrgPdfOpenType { get; set; }
        public string ExtendFileName { get; set; }
        public string FileFilter { get; set; }
        public string EconTBFileFilter { get; set; }
        public string EconZBFileFilter { get; set; }
        public string QDZBFileExt { get; set; }
        public string XSDCheckArea { get; set; }
        public string DataFileVersion { get; set; }
        public string Bid_CAType { get; set; }
        public string Bid_KeyType { get; set; }
        public string WebServiceIP { get; set; }
        public string IsNeedCADogNum { get; set; }
        public string ShowZhiLiaoIP { get; set; }
        public string BinZhouHYUrl { get; set; }
        public bool IsNeedCheckBS { get; set; }
        public bool DisableBSCheck { get; set; }
        public bool IsSpliteQB { get; set; }
        public string T_SupportUrl { get; set; }
        public string XiaQuCode { get; set; }
        public string IsShowPBBF { get; set; }
        public string T_SHOW_QUrl { get; set; }
    }
}
