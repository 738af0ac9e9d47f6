/*
 * Builds and maintains a bid project database from an unpacked tender package, and reads the
 * package's scoring XML. CreateProject copies a template database, fills its tables from zbInfo
 * and the files under TmpPath\ZB, then zips the database into the project file. ImportDYFile
 * applies a clarification package to the open project and tags new rows with the dyNum round in
 * ZBDYTimes. OpenProject unzips a project file, moves its database into TemplatePath and writes
 * stored file blobs out to saveData, then applies per-area fixes to the tables. All three rely on
 * the shared context, m_currentProject and ProjectFile from the base class, while GetRelateDv and
 * GetTechPSWFJD turn PBZB.xml scoring nodes into DataViews for them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TorveRex.Bizlogic.Entities;
using Alvorio.Data;
using System.Data;
using TorveRex.Bizlogic.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TorveRex.Bizlogic.@global;
using System.IO;
using System.Windows.Forms;
using System.Data.Common;
using AlvorioWinLib.Common;
using System.Configuration;
using TorveRex.UI.EvroLix;

namespace TorveRex.Bizlogic.山东省
{
    /// <summary>
    /// Regional subclass of the global ProjectFileInfo that overrides project creation,
    /// clarification import and opening. Branches are chosen by AreaName, ProjectType, BiaoDuanType
    /// and UseZBTempCode/UseZBTempName values compared as exact strings, so a new area or template
    /// code only gets special handling where its literal is added to a condition.
    /// </summary>
    public class ProjectFileInfo : global::TorveRex.Bizlogic.@global.ProjectFileInfo
    {
        /// <summary>
        /// 根据评审类型取得显示名称，优先使用备注中的配置
        /// </summary>
        protected string GetRadioButton(string LX, string Remark)
        {
            // Remark is read as "key:label" pairs separated by ';'. The first pair whose trimmed
            // key equals LX wins, e.g. Remark "2:技术部分;9:其他" with LX "2" returns "技术部分". A matching
            // key must be followed by a colon, because the label is taken as the second part of
            // the split.
            string[] strs = Remark.Split(';');
            foreach (string str in strs)
            {
                string key = str.Split(':')[0].Trim();
                if (key == LX)
                {
                    return str.Split(':')[1].Trim();
                }
            }
            // Fallback labels when Remark has no pair for LX. Codes not listed, such as "10" or
            // "12", and any unknown value give an empty string.
            switch (LX)
            {
                case "1":
                    return "经济标评分参数";
                case "2":
                    return "技术标评分参数";
                case "3":
                    return "综合标评分参数";
                case "4":
                    return "形式评审";
                case "5":
                    return "资格评审";
                case "6":
                    return "响应性评审";
                case "7":
                    return "施工组织设计评审";
                case "8":
                    return "有效性评审";
                case "9":
                    return "其他评分参数";
                case "11":
                    return "初步评审";
                case "15":
                    return "报价合理性分析";


                default:
                    return "";
            }

        }
        /// <summary>
        /// Returns DefaultValue only when the attribute is absent; a present but empty attribute
        /// returns "". The attribute name must match exactly, since the lookup is case-sensitive.
        /// </summary>
        protected virtual string GetNodeAttribValue(XmlNode node, string AttribName, string DefaultValue = "")
        {
            if (node.Attributes[AttribName] == null )
            {
                return DefaultValue;
            }
            return node.Attributes[AttribName].Value;
        }

        /// <summary>
        /// Flattens the PBZB.xml scoring method into a two-level list: each group gets a header row
        /// with NodeDept 0 and PFDName as its label, followed by item rows with NodeDept 1 carrying
        /// Xh and the item description. Groups appear in this order: every CBPS node, then fixed
        /// groups 1 (economic), 2 (technical) and 3 (comprehensive), then group 9 only if it has
        /// items. The view has no sort or filter, so rows keep insertion order.
        /// </summary>
        public virtual DataView GetRelateDv(ZBFileInfo zbInfo)
        {
            DataTable dt = new DataTable();
            XmlDocument xmlDoc = new XmlDocument();
            // An explicit PBZBPath overrides the default location inside the unpacked package;
            // GetTechPSWFJD uses the same rule.
            if (string.IsNullOrEmpty(zbInfo.PBZBPath))
            {
                xmlDoc.Load(zbInfo.TmpPath + @"\ZB\PBZB.xml");
            }
            else
            {
                xmlDoc.Load(zbInfo.PBZBPath);
            }
            dt.Columns.Add("PFDType");
            dt.Columns.Add("PFDXh");
            dt.Columns.Add("PFDMapDesp");
            dt.Columns.Add("PFDName");
            dt.Columns.Add("NodeDept");
            DataView dv = dt.DefaultView;           
            XmlNodeList lst = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS");
            // The PBBFSet node's Remark supplies label overrides for every header row built
            // through GetRadioButton.
            var pbbfSetNode = xmlDoc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/PBBFSet");
            foreach(XmlNode node in lst)
            {
                var dr = dv.Table.NewRow();
                var PSType = node.Attributes["PSType"].Value;
                dr["PFDType"] = PSType;
                // A CBPS group's header label comes from its PSType code, so a PSType of "15" is
                // labelled 报价合理性分析 unless Remark overrides it.
                dr["PFDName"] = GetRadioButton(node.Attributes["PSType"].Value, GetNodeAttribValue(pbbfSetNode, "Remark", "")); ;
                dr["NodeDept"] = 0;
                dv.Table.Rows.Add(dr);
                foreach(XmlNode item in node.SelectNodes("CBPSMX"))
                {
                    var dr1 = dv.Table.NewRow();
                    dr1["PFDType"] = PSType;
                    dr1["PFDXh"] = item.Attributes["Xh"].Value;
                    dr1["PFDName"] = item.Attributes["PSYS"].Value;
                    dr1["NodeDept"] = 1;
                    // Both spellings PSBZ and Psbz occur in the XML; PSBZ is preferred and the
                    // item must carry one of the two.
                    if (item.Attributes["PSBZ"] != null)
                    {
                        dr1["PFDMapDesp"] = item.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr1["PFDMapDesp"] = item.Attributes["Psbz"].Value;
                    }
                    dv.Table.Rows.Add(dr1);
                }
            }
            // The headers for groups 1, 2 and 3 are added even when their item lists are empty, so
            // these three header rows are always present.
            lst = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/EconomicPS/EconomicCS");
            // 经济标
            {
                var dr1 = dv.Table.NewRow();
                dr1["PFDType"] = 1;
                dr1["PFDName"] = GetRadioButton("1", GetNodeAttribValue(pbbfSetNode, "Remark", ""));
                dr1["NodeDept"] = 0;
                dv.Table.Rows.Add(dr1);
                foreach (XmlNode item in lst)
                {
                    var dr3 = dv.Table.NewRow();
                    dr3["PFDType"] = 1;
                    dr3["PFDXh"] = item.Attributes["Xh"].Value;                    
                    if (item.Attributes["PSBZ"] != null)
                    {
                        dr3["PFDMapDesp"] = item.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr3["PFDMapDesp"] = item.Attributes["Psbz"].Value;
                    }
                    // The XXPS item lists spell the description attribute Psys, while CBPSMX items
                    // use PSYS.
                    dr3["PFDName"] = item.Attributes["Psys"].Value;
                    dr3["NodeDept"] = 1;
                    dv.Table.Rows.Add(dr3);
                }
            }
            // 技术标
            lst = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS/TechCS");
            {
                var dr1 = dv.Table.NewRow();
                dr1["PFDType"] = 2;
                dr1["PFDName"] = GetRadioButton("2", GetNodeAttribValue(pbbfSetNode, "Remark", ""));
                dr1["NodeDept"] = 0;
                dv.Table.Rows.Add(dr1);
                foreach (XmlNode item in lst)
                {
                    var dr3 = dv.Table.NewRow();
                    dr3["PFDType"] = 2;
                    dr3["PFDXh"] = item.Attributes["Xh"].Value;
                    if (item.Attributes["PSBZ"] != null)
                    {
                        dr3["PFDMapDesp"] = item.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr3["PFDMapDesp"] = item.Attributes["Psbz"].Value;
                    }
                    dr3["PFDName"] = item.Attributes["Psys"].Value;
                    dr3["NodeDept"] = 1;
                    dv.Table.Rows.Add(dr3);
                }
            }
            // 综合标
            lst = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Zhps/ZhCS");
            {
                var dr1 = dv.Table.NewRow();
                dr1["PFDType"] =3;
                dr1["PFDName"] = GetRadioButton("3", GetNodeAttribValue(pbbfSetNode, "Remark", ""));
                dr1["NodeDept"] = 0;
                dv.Table.Rows.Add(dr1);
                foreach (XmlNode item in lst)
                {
                    var dr3 = dv.Table.NewRow();
                    dr3["PFDType"] =3;
                    dr3["PFDXh"] = item.Attributes["Xh"].Value;
                    
                    if (item.Attributes["PSBZ"] != null)
                    {
                        dr3["PFDMapDesp"] = item.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr3["PFDMapDesp"] = item.Attributes["Psbz"].Value;
                    }
                    dr3["PFDName"] = item.Attributes["Psys"].Value;
                    dr3["NodeDept"] = 1;
                    dv.Table.Rows.Add(dr3);
                }
            }
            // 其他标
            lst = xmlDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Qtps/QtCS");
            // Group 9 is added only when it has items. This early return skips AcceptChanges, so
            // the rows stay in the Added state; the default view still shows them.
            if (lst.Count == 0)
            {
                return dv;
            }
            {
                var dr1 = dv.Table.NewRow();
                // Unlike groups 1 to 3, the group-9 header uses a fixed name and not the Remark
                // label.
                dr1["PFDType"] = 9;
                dr1["PFDName"] = "其他标";
                dr1["NodeDept"] = 0;
                dv.Table.Rows.Add(dr1);
                foreach (XmlNode item in lst)
                {
                    var dr3 = dv.Table.NewRow();
                    dr3["PFDType"] = 9;
                    dr3["PFDXh"] = item.Attributes["Xh"].Value;
                    
                    if (item.Attributes["PSBZ"] != null)
                    {
                        dr3["PFDMapDesp"] = item.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr3["PFDMapDesp"] = item.Attributes["Psbz"].Value;
                    }
                    dr3["PFDName"] = item.Attributes["Psys"].Value;
                    dr3["NodeDept"] = 1;
                    dv.Table.Rows.Add(dr3);
                }
            }
            // Marks every row as unchanged before the view is returned on the path where group 9
            // exists.
            dt.AcceptChanges();
            return dv;
        }

        /// <summary>
        /// Creates a new project file at ProjectName from a tender package. Steps run in a fixed
        /// order, with progress events from 20 to 100 along the way: validate the package type,
        /// copy the template database, insert project info, tender files, bid material forms, keys,
        /// CAD, online material, technical tree, area extras and extension info, then zip the
        /// database into ProjectName and reload the project entity from it.
        /// </summary>
        public override void CreateProject(string ProjectName, ZBFileInfo zbInfo)
        {
            #region 检测创建的文件是否为答疑文件
            // Streams the tender file and checks every ZBFileContent, DYFileContent or
            // BDFileContent element. Only for template code GRGCZBWB, any such element other than
            // DYFileContent aborts creation, so that template accepts clarification packages only.
            // The reader is closed before the exception is thrown.
            var xmlReader = XmlReader.Create(zbInfo.ZBFilePath);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "ZBFileContent" ||
                        xmlReader.Name == "DYFileContent" ||
                        xmlReader.Name == "BDFileContent")
                    {
                        if (xmlReader.Name != "DYFileContent" && zbInfo.UseZBTempCode == "GRGCZBWB")
                        {
                            xmlReader.Close();
                            throw new Exception("请用答疑文件制作投标文件！");
                        }
                    }
                }
            }
            xmlReader.Close();
            #endregion
            context.FireDoProcess("新建工程", 20);
            context.ProjectFilePathName = ProjectName;
            // A provisional entity holding only the names and codes; it is replaced at the end by
            // the row reloaded from the new database.
            this.m_currentProject = new ProjectInfor();
            m_currentProject.GCBH = zbInfo.BiaoDuanBM;
            m_currentProject.XiangMuMC = zbInfo.XiangMuMC;
            m_currentProject.GCBH = zbInfo.BiaoDuanBM;
            m_currentProject.GCMC = zbInfo.BiaoDuanMC;
            DirectoryOpi.TruncateDirPath(context.TemplatePath, true);
            ProjectFile = context.TemplatePath + @"\Project.db3";
            // Retries the template copy every 100 ms and pumps UI messages while waiting. There is
            // no retry limit: the loop only ends once Project.db3 exists.
            while (!File.Exists(ProjectFile))
            {
                context.CopyTemplateDB(ProjectFile);
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            // One open connection is passed to every insert helper below and is closed in the
            // finally block whether or not creation succeeds.
            Microsoft.Practices.EnterpriseLibrary.Data.Database DBObj = GetDataBase();
            DbConnection con = DBObj.CreateConnection();
            try
            {
                con.Open();
                CommonDataRow r;
                byte[] dqFile = null;
                // 添加工程
                r = GetCommonDataRow("ProjectInfor", DBObj,con);
                r["XiangMuMC"] = m_currentProject.XiangMuMC;
                r["GCBH"] = zbInfo.BiaoDuanBM;
                r["GCMC"] = m_currentProject.GCMC;
                r["JSDW"] = zbInfo.JianSheDW;
                r["ZBDL"] = zbInfo.ZhaoBiaoDL;
                r["AreaName"] = zbInfo.AreaName;
                r["XMType"] = zbInfo.ProjectType;
                r["BiaoDuanType"] = zbInfo.BiaoDuanType;
                r["UseZBTempCode"] = zbInfo.UseZBTempCode;
                r["UseZBTempName"] = zbInfo.UseZBTempName;
                r["DBVersion"] = BasicDB.Instance.BanBenHao;
                // Maps tender project type codes to stored XMType values, replacing the raw value
                // set above: "01"→"1", "04"→"4", and "03"→"3", except "03" in DQZouCheng →"4". Any
                // other code is kept as it is.
                if (zbInfo.ProjectType == "01")
                {
                   r["XMType"] = "1";
                }
                else if (zbInfo.ProjectType == "03")
                {
                   if (zbInfo.AreaName == "DQZouCheng")
                    { r["XMType"] = "4"; }
                   else { r["XMType"] = "3"; }
                }
                else if (zbInfo.ProjectType == "04")
                {
                    r["XMType"] = "4";
                }
                else
                {
                    r["XMType"] = zbInfo.ProjectType;
                }
                // Removes the leading zero from the three known section types, e.g. "02"→"2";
                // other values are stored unchanged.
                if (zbInfo.BiaoDuanType == "01")
                {
                    r["BiaoDuanType"] = "1";
                }
                else if (zbInfo.BiaoDuanType == "02")
                {
                    r["BiaoDuanType"] = "2";
                }
                else if (zbInfo.BiaoDuanType == "03")
                {
                    r["BiaoDuanType"] = "3";
                }
                else
                {
                    r["BiaoDuanType"] = zbInfo.BiaoDuanType;
                }
                // Prequalification flag: set when the template name contains 资格预审 or 资格审查.
                if (zbInfo.UseZBTempName.Contains("资格预审") || zbInfo.UseZBTempName.Contains("资格审查"))
                {
                    r["IsZGYS"] = "1";
                }
                else
                {
                    r["IsZGYS"] = "0";
                }
                r["BanBenHao"] = zbInfo.Version;
                r["UseZBFileGuid"] = zbInfo.ZBGuid;
                r["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // A non-empty TechAB is normalised so that "1" stays "1" and anything else becomes
                // "0". A null value also passes the check and is stored as "0".
                if (zbInfo.TechAB != "")
                {
                    r["TechAB"] = (zbInfo.TechAB == "1" ? "1" : "0");
                }
                if (!string.IsNullOrEmpty(zbInfo.IsAllowZGYS))
                {
                    r["IsZGHS"] = zbInfo.IsAllowZGYS;
                }
                r["TechPFLX"] = zbInfo.TechPFLX;
                r["ZBMoBanFileName"] = zbInfo.ZBMoBanFileName;
                r["ZBQDFileName"] = zbInfo.ZBQDFileName;
                r["ZBQDPDFFileName"] = zbInfo.ZBQDPDFFileName;
                r["ZBDYFileName"] = zbInfo.ZBDYFileName;

                // A fresh GUID identifies this creation unless the context's open model supplies
                // its own CreateGuid.
                string createGuid = Guid.NewGuid().ToString();
                if (context.OpenModel == TBContext.OCType.AlvorioTB)
                {
                    createGuid = context.CreateGuid;
                }
                r["CreateGuid"] = createGuid;

                r.Insert();

                // 添加标书附件
                // 网上领取标书
                context.FireDoProcess("新建工程", 30);

                // Each tender attachment listed by the package is read from TmpPath\ZB\FileName
                // and stored with catalog "-1" and the tender GUID, through the connection opened
                // above.
                DataView aa = zbInfo.GetZBFileTender();
                byte[] bin = null;
                foreach (DataRowView row in aa)
                {
                    this.InsertFiles(row["FileName"].ToString(),
                        row["RealName"].ToString(),
                        zbInfo.TmpPath + @"/ZB/" + row["FileName"].ToString(),
                        row["FileType"].ToString(),
                        row["FileLX"].ToString(),
                        "-1",
                        DBObj, con,
                        zbInfo.ZBGuid);
                }
                // 把投标文件中的评标主信息发布到标书文件表中
                this.InsertFiles("PBZB.xml", "PBZB.xml",
                    zbInfo.TmpPath + @"/ZB/PBZB.xml",
                    "199",
                    "0",
                    "-1",
                    DBObj,
                    con, zbInfo.ZBGuid);

                // Only for these two areas (case-insensitive) is the economic part taken from the
                // JingJiBiao element, found either under XiangMuInfo or as the root. KBInfo is
                // removed and the document is re-rooted at JingJiBiao. If DataType is "qdz", the
                // element's text is Base64 and is decoded into the bill bytes; otherwise the whole
                // EcoMain.xml file is read from disk.
                if (zbInfo.AreaName.ToLower() == "dqbinzhou"|| zbInfo.AreaName.ToLower() == "dqrizhao")
                { 
                    // 经济标;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(zbInfo.TmpPath + @"\ZB\EcoMain.xml");
                    var jjbbiao = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                    if(jjbbiao==null)
                    {
                        jjbbiao = doc.SelectSingleNode("/JingJiBiao");
                    }
                    var KBlst = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
                    if (KBlst == null)
                    {
                        KBlst = doc.SelectSingleNode("/JingJiBiao/KBInfo");
                    }
                    if (KBlst != null)
                        jjbbiao.RemoveChild(KBlst);
                    // RemoveAll drops the original document element; jjbbiao is still owned by
                    // doc, so it can be appended back as the new root.
                    doc.RemoveAll();
                    if (jjbbiao !=null)
                        doc.AppendChild(jjbbiao);
                    if (jjbbiao.Attributes["DataType"] != null && jjbbiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                    {
                        dqFile = Convert.FromBase64String(jjbbiao.InnerText);

                    }
                    else
                    {
                        dqFile = File.ReadAllBytes(zbInfo.TmpPath + @"/ZB/EcoMain.xml");
                    }
                    // This relative path works only because of the re-rooting above. An empty QdCS
                    // clears the bill, so no 工程量清单.xml is stored or written out later.
                    var qdcsNode = doc.SelectSingleNode("JingJiBiao/QdCS");
                    if (qdcsNode != null)
                    {
                        if (qdcsNode.ChildNodes.Count == 0)
                        {
                            dqFile = null;
                        }
                    } 
                }
                else
                {
                    // Every other area always stores the complete EcoMain.xml as the bill.
                    dqFile = File.ReadAllBytes(zbInfo.TmpPath + @"/ZB/EcoMain.xml");
                }
                // The bill is stored as 工程量清单.xml with type "99" and, at the end of creation, also
                // written as 招标工程量清单.xml in TemplatePath.
                if (dqFile != null)
                {
                    // 经济标;
                    this.InsertFiles("工程量清单.xml"
                   , "工程量清单.xml", dqFile, "99", "0", "-1"
                   , zbInfo.ZBGuid
                   );
                    bin = dqFile;
                }


                // 投标准备资料

                aa = zbInfo.GetTBFileTender();
                if(!Directory.Exists(context.GetTemplatePath() + "\\tmp"))
                {
                    Directory.CreateDirectory(context.GetTemplatePath() + "\\tmp");
                }
                DataView TBFileTenderOther = zbInfo.GetTBFileTenderOther();
                foreach (DataRowView row in aa)
                {
                    bin = null;
                    // A DisplayType "10" form is skipped when the package has no extra files. A
                    // DisplayType "3" form is stored with no content; every other form keeps its
                    // BinFile bytes.
                    if (row["DisplayType"].ToString() == "10" && TBFileTenderOther.Count == 0)
                    {
                        continue;
                    }
                       if (row["DisplayType"].ToString() != "3")
                        {
                            bin = row["BinFile"] as byte[];
                        }
                    this.InsertFiles(
                       row["FileName"].ToString(),
                       row["RealName"].ToString(), bin, "0",
                       row["FileLX"].ToString(),
                       row["FileCatalog"].ToString(),
                       DBObj, con);
                }
                // Extra bid files are always stored with FileLX "0" under their own catalog.
                foreach (DataRowView row in TBFileTenderOther)
                {
                    bin = null;
                    bin = row["BinFile"] as byte[];
                    this.InsertFiles(
                       row["FileName"].ToString(),
                       row["RealName"].ToString(), bin, "0",
                       "0",
                       row["FileCatalog"].ToString(),
                       DBObj, con);
                }
                context.FireDoProcess("新建工程", 40);
                // 标书设定
                aa = zbInfo.GetTBFileTender();

                // The TBFileForm rows use the same skip rule as the files above, so forms and
                // stored materials stay paired.
                foreach (DataRowView row in aa)
                {
                    if (row["DisplayType"].ToString() == "10" && TBFileTenderOther.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        r = this.GetCommonDataRow("TBFileForm", DBObj, con);
                        r["FileName"] = row["RealName"];
                        r["FileLX"] = row["FileLx"];
                        r["FileCatalog"] = row["FileCatalog"];
                        r["DisplayType"] = row["DisplayType"];
                        r["IsNeedQianZhang"] = row["IsNeedQianZhang"];
                        r.Insert();
                    }
                }

                // Stamps the tender GUID on round-0 rows whose FileType is not "0", which covers
                // the tender files stored above but not the bid material rows inserted with type
                // "0". Quotes are doubled so the GUID cannot break the literal.
                this.ExecuteNonQuery("update TBFiles set FileGuid='" + (zbInfo.ZBGuid ?? "").Replace("'", "''") + "' where ZBDYTimes=0 and FileType<>0");
                context.FireDoProcess("新建工程", 50);
                r = this.GetCommonDataRow("ZBRPubKey", DBObj, con);
                // When the encryption level JiaMi is 2 or more, a missing encryption key aborts
                // creation. At lower levels an empty key string decodes to an empty byte array,
                // but a null one makes Convert.FromBase64String throw.
                if (BasicDB.Instance.JiaMi >= 2 && string.IsNullOrEmpty(zbInfo.ZBREncryptPublicKey))
                {
                    throw new Exception("您使用的招标文件加密证书有误，请联系代理！");
                }
                r["ZBREncryptPubKey"] = Convert.FromBase64String(zbInfo.ZBREncryptPublicKey);
                r["ZBRPubKey"] = Convert.FromBase64String(zbInfo.ZBRPublicKey);
                r["ZBRQianMingBase64"] = Convert.FromBase64String(zbInfo.ZBRQianMingBase64);

                r.Insert();
                context.FireDoProcess("新建工程", 60);
                // 转换XML到数据库   cad文件
                XmlNode lst = zbInfo.GetZBFileCAD();
                // CADFile is emptied and refilled as a two-level tree. Each directory row has
                // depth 1 and Realxh = Xh. Each file row has depth 2 and Realxh = parent Xh + "."
                // + NO, e.g. Xh "2" and NO "3" give "2.3". CADFileLx "9" marks a link; bytes are
                // loaded only when TmpPath\ZB\CADTenderName exists, otherwise BinFile is null.
                this.ExecuteNonQuery("delete from CADFile");
                foreach (XmlNode items in lst.ChildNodes)
                {
                    r = GetCommonDataRow("CADFile", "RealName", DBObj, con);
                    r["RealName"] = items.Attributes["MuLuName"].Value;
                    r["NodeDepth"] = "1";
                    r["IsDaoRu"] = "0";
                    r["MotherXh"] = items.Attributes["Xh"].Value;
                    r["Realxh"] = items.Attributes["Xh"].Value;
                    r["ZBDYTimes"] = 0;
                    r.Insert();
                    foreach (XmlNode item in items.ChildNodes)
                    {
                        r = GetCommonDataRow("CADFile", "RealName", DBObj, con);
                        r["RealName"] = item.Attributes["CADTenderName"].Value;
                        r["FileName"] = item.Attributes["CADFileName"].Value;
                        r["NodeDepth"] = "2";
                        r["IsDaoRu"] = "1";
                        r["MotherXh"] = items.Attributes["Xh"].Value;
                        r["Realxh"] = items.Attributes["Xh"].Value + "." + item.Attributes["NO"].Value;
                        r["ZBDYTimes"] = 0;
                        if (item.Attributes["CADFileLx"].Value == "9")
                        {
                            r["IsUrl"] = "1";
                        }
                        else
                        {
                            r["IsUrl"] = "0";
                        }

                        byte[] binCAD = null;
                        if (File.Exists(zbInfo.TmpPath + @"/ZB/" + item.Attributes["CADTenderName"].Value))
                        {
                            binCAD = File.ReadAllBytes(zbInfo.TmpPath + @"/ZB/" + item.Attributes["CADTenderName"].Value);
                        }
                        r["BinFile"] = binCAD;
                        r.Insert();
                    }
                }

                context.FireDoProcess("新建工程", 70);

                // 网上会员资料
                lst = zbInfo.GetNetFile();
                // Online member material is stored in two levels: a category row with depth 1 and
                // NetType, then its children with depth 2 and their Remark in BeiZhu.
                foreach (XmlNode item in lst.ChildNodes)
                {
                    r = GetCommonDataRow("NetZiLiao", "CLMC", DBObj, con);
                    r["CLMC"] = item.Attributes["ZLMC"].Value;
                    r["CLBM"] = item.Attributes["ZLLX"].Value;
                    r["Depth"] = "1";
                    r["NetType"] = item.Attributes["NetType"].Value;
                    r["BeiZhu"] = "";
                    r.Insert();
                    foreach (XmlNode subitem in item.ChildNodes)
                    {
                        r = GetCommonDataRow("NetZiLiao", "CLMC", DBObj, con);
                        r["CLMC"] = subitem.Attributes["ZLMC"].Value;
                        r["CLBM"] = subitem.Attributes["ZLLX"].Value;
                        r["Depth"] = "2";
                        r["BeiZhu"] = subitem.Attributes["Remark"].Value;
                        r.Insert();
                    }

                }
                context.FireDoProcess("新建工程", 80);
                // 技术标编制
                // 根据招标文件创建节点树
                aa = zbInfo.GetTBFileTender();
                // Picks the root name of the technical tree in priority order: 监理大纲 for
                // supervision templates in the listed areas, 技术标书 for RZZFCGGK, otherwise the
                // first technical form (DisplayType 1, 17 or 37), and 施工组织设计 only if none exists.
                aa.RowFilter = "DisplayType ='1' or DisplayType ='17' or DisplayType ='37'" ;
                string nodeName = "施工组织设计";
                if (zbInfo.BiaoDuanType == "2" && zbInfo.ProjectType == "1"
                    && (zbInfo.AreaName == "DQTaiAn" || zbInfo.AreaName == "DQVelraLin" || zbInfo.AreaName == "DQTaiAnNew" || zbInfo.AreaName == "DQRiZhao")
                    && zbInfo.UseZBTempName.Contains("监理"))
                {
                    nodeName = "监理大纲";
                }
                else if (zbInfo.UseZBTempCode == "RZZFCGGK")
                {
                    nodeName = "技术标书";
                }
                else if (aa.Count > 0)
                {
                    nodeName = aa[0]["RealName"].ToString();
                }
                // Builds the technical tree: a root with depth 0 and type 0, 编制说明 (type 1), 正文内容
                // (type 2), one depth-2 node for each technical scoring item, then 其他内容 (type 3)
                // and 附件部分 (type 4, FileType 2). Each node gets a new GUID BookMark; all are
                // flagged IsZBHave so later clean-ups keep them.
                r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);

                r["NodeName"] = nodeName;
                r["NodeType"] = "0";
                r["NodeDepth"] = "0";
                r["BookMark"] = Guid.NewGuid().ToString();
                r["FileType"] = "1";
                r["NodePage"] = "0";
                r["IsZBHave"] = "1";
                r.Insert();
                r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);
                r["NodeName"] = "编制说明";
                r["NodeType"] = "1";
                r["NodeDepth"] = "1";
                r["BookMark"] = Guid.NewGuid().ToString();
                r["FileType"] = "1";
                r["NodePage"] = "0";
                r["IsZBHave"] = "1";
                // 编制说明 is left out for DQZiBo, except for the two ZiBo water templates;
                // OpenProject applies the same rule when it deletes type-1 nodes.
                if (zbInfo.AreaName != "DQZiBo" || zbInfo.UseZBTempCode == "ZBSLJLWFBZB" || zbInfo.UseZBTempCode == "ZBSLSGWFB")
                {
                    r.Insert();
                }
                r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);
                if(zbInfo.BiaoDuanType == "2" && zbInfo.ProjectType == "1" && zbInfo.AreaName == "DQRiZhao" && zbInfo.UseZBTempName.Contains("监理"))
                {
                    r["NodeName"] = "监理大纲评分项";
                }
                else 
                {
                    r["NodeName"] = "正文内容";
                }
                r["NodeType"] = "2";
                r["NodeDepth"] = "1";
                r["BookMark"] = Guid.NewGuid().ToString();
                r["FileType"] = "1";
                r["NodePage"] = "0";
                r["IsZBHave"] = "1";
                r.Insert();
                DataView dvTechPS = zbInfo.GetTechPS();
                // For RZBZEPC, the items come from GetTechPSWFJD, which falls back to
                // price-analysis items when the tender has no technical scoring.
                if (zbInfo.UseZBTempCode == "RZBZEPC")
                {
                    dvTechPS = GetTechPSWFJD(zbInfo);
                }

                foreach (DataRowView row in dvTechPS)
                {
                    r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);

                    r["NodeName"] = ComFunction.ReplaceFileName(row["PSYS"].ToString());
                    r["NodeType"] = "2";
                    r["NodeDepth"] = "2";
                    r["BookMark"] = Guid.NewGuid().ToString();
                    r["FileType"] = "1";
                    r["NodePage"] = "0";
                    r["IsZBHave"] = "1";
                    r.Insert();
                }
                // 其他内容 and 附件部分 are left out for these areas and templates; OpenProject also
                // deletes node types 3 and 4 for DQLiaoCheng, DQZiBo and EvroLixDZ.
                if(zbInfo.AreaName != "DQBinZhou" && zbInfo.AreaName != "DQLiaoCheng" && zbInfo.AreaName != "EvroLixDZ" && zbInfo.UseZBTempCode != "ZZSG" && zbInfo.UseZBTempCode != "ZZJL"
                    && zbInfo.AreaName != "DQZiBo")
                {
                    r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);
                    r["NodeName"] = "其他内容";
                    r["NodeType"] = "3";
                    r["NodeDepth"] = "1";
                    r["BookMark"] = Guid.NewGuid().ToString();
                    r["FileType"] = "1";
                    r["NodePage"] = "0";
                    r["IsZBHave"] = "1";
                    r.Insert();
                    r = GetCommonDataRow("TechTreeList", "BookMark", DBObj, con);
                    r["NodeName"] = "附件部分";
                    r["NodeType"] = "4";
                    r["NodeDepth"] = "1";
                    r["BookMark"] = Guid.NewGuid().ToString();
                    r["FileType"] = "2";
                    r["NodePage"] = "0";
                    r["IsZBHave"] = "1";
                    r.Insert();
                }
                context.FireDoProcess("新建工程", 85);
                // Only DQVelraLin creates the RelateTerm table and copies every GetRelateDv row
                // into it. ID is the primary key and is not set here; PFDMapUrl is left empty.
                // ImportDYFile later clears and rebuilds this table.
                if (zbInfo.AreaName == "DQVelraLin")
                {
                    // 把同PBZB中相同的评分法建表
                    ExecuteNonQuery("CREATE TABLE 'RelateTerm' ('ID' INTEGER,'PFDType' TEXT,'PFDXh' TEXT,'PFDMapUrl' TEXT,'PFDMapDesp' TEXT,'PFDName' TEXT,'NodeDept' TEXT,PRIMARY KEY ('ID'))"
                        );
                    var dv = GetRelateDv(zbInfo);
                    foreach(DataRowView item in dv)
                    {
                        r = GetCommonDataRow("RelateTerm");
                        r["PFDType"] = item["PFDType"];
                        r["PFDXh"] = item["PFDXh"];
                        r["PFDMapDesp"] = item["PFDMapDesp"];
                        r["NodeDept"] = item["NodeDept"];
                        r["PFDName"] = item["PFDName"];
                        r.Insert();
                    }
                }
                // The summary table TBYiLanBiao is rebuilt only when the package has KB info;
                // otherwise the template's rows stay.
                lst = zbInfo.GetKBInfo();
                if (lst != null)
                {
                    this.ExecuteNonQuery("delete from TBYiLanBiao");
                    foreach (XmlNode item in lst.ChildNodes)
                    {
                        r = GetCommonDataRow("TBYiLanBiao", "ID", DBObj, con);
                        r["MC"] = item.Attributes["MC"].Value;
                        r["DW"] = item.Attributes["DW"].Value;
                        r["Type"] = item.Attributes["Type"].Value;
                        r["AttributeBeiZhu"] = item.Attributes["AttributeBeiZhu"].Value;
                        r.Insert();
                    }
                }
                // 开发留用字段
                aa = zbInfo.GetZBExInfo();
                foreach (DataRowView row in aa)
                {
                    this.SaveProjectExInfor(row["KeyName"].ToString(), row["Value"].ToString());
                }
                // The working database is copied, the copy is zipped at level 6 into tmp.zip, and
                // the zip replaces ProjectName. The old target is deleted first because the copy
                // does not overwrite, and the temporary zip and database copy are removed
                // afterwards.
                context.FileOpi.Copy(context.TemplatePath + "\\Project.db3", context.TemplatePath + "\\ZTBProjectDB.db3", false);


               context.ZipFile.MakeZipFile(context.GetTemplatePath() + "\\",
                     new string[] { context.GetTemplatePath() + "\\ZTBProjectDB.db3" },
                     context.GetTemplatePath() + "\\tmp.zip", 6,
                    "AlvorioTB");
                context.FireDoProcess("新建工程", 90);
                FileOpi.Delete(ProjectName);
                context.FileOpi.Copy(context.TemplatePath + "\\tmp.zip", ProjectName, false);
                FileOpi.Delete(context.TemplatePath + "\\tmp.zip");
                FileOpi.Delete(context.TemplatePath + "\\ZTBProjectDB.db3");

                // Reloads ProjectInfor row 1 from the working database, so m_currentProject
                // reflects the stored values, such as the mapped XMType, and not the provisional
                // entity.
                CommonDataRow2<ProjectInfor> r2 = new ProjectDB2<ProjectInfor>(ProjectFile).GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
                r2.Init();
                this.m_currentProject = r2.POCO_Entity;
                context.BasicDB.RecordOpenProjectInfo(this.m_currentProject.GCBH, ProjectName);
                // zbInfo is closed only after every read from the package is finished.
                zbInfo.Close();
                if (dqFile != null && dqFile.Length > 0)
                {
                    File.WriteAllBytes(context.TemplatePath + "\\招标工程量清单.xml", dqFile);
                }

                context.CanExpQD = true;
               
                context.FireDoProcess("就绪", 100);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// 取得技术标评审项，无技术标评审时取报价合理性分析项
        /// </summary>
        public DataView GetTechPSWFJD(ZBFileInfo zbInfo)
        {
            // Returns the technical scoring items of PBZB.xml as a view sorted by numeric Xh, with
            // parent items hidden when numbered sub-items exist. If TechPS is missing or has no
            // children, the first CBPS group with PSType "15" is used instead; if neither exists,
            // the view is empty.
            XmlDocument doc = new XmlDocument();
            if (string.IsNullOrEmpty(zbInfo.PBZBPath))
            {
                doc.Load(zbInfo.TmpPath + @"\ZB\PBZB.xml");
            }
            else
            {
                doc.Load(zbInfo.PBZBPath);
            }
            DataRow dr;
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("PFDMapDesp");
            dtResult.Columns.Add("PSYS");
            dtResult.Columns.Add("XH");
            dtResult.Columns.Add("MaxDF");
            dtResult.Columns.Add("MinDF");
            dtResult.Columns.Add("MapUrl");
            dtResult.Columns.Add("OrdXH", typeof(Double));
            dtResult.Columns.Add("OrdXH2", typeof(Double));
            XmlNode node = doc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS");
            if (node == null || node.ChildNodes.Count == 0)
            {
                XmlNodeList nodes = doc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS");
                foreach (XmlNode item in nodes)
                {
                    if (item.Attributes["PSType"].Value == "15")
                    {
                        node = item;
                        break;
                    }
                }
            }
            if (node != null)
            {
                foreach (XmlNode item in node.ChildNodes)
                {
                    dr = dtResult.NewRow();
                    // TechPS children spell the description attribute Psys, while CBPS children
                    // use PSYS. Every item must also carry Xh, MaxDF, MinDF, PFDMapUrl and
                    // PFDMapDesp.
                    if (node.Name == "TechPS")
                    {
                        dr["PSYS"] = item.Attributes["Psys"].Value;
                    }
                    else
                    {
                        dr["PSYS"] = item.Attributes["PSYS"].Value;
                    }
                    dr["XH"] = item.Attributes["Xh"].Value;
                    dr["MaxDF"] = item.Attributes["MaxDF"].Value;
                    dr["MinDF"] = item.Attributes["MinDF"].Value;
                    dr["MapUrl"] = item.Attributes["PFDMapUrl"].Value;
                    dr["PFDMapDesp"] = item.Attributes["PFDMapDesp"].Value;
                    // Splits Xh into two numeric sort keys: "3.2" gives OrdXH 3 and OrdXH2 2,
                    // while "4" gives 4 and 0. Sorting by these numbers places "10" after "9".
                    // Only the first two parts of a deeper number such as "1.2.3" are used, and
                    // every part must be numeric to fit the Double columns.
                    if (dr["XH"].ToString().Contains("."))
                    {
                        dr["OrdXH"] = item.Attributes["Xh"].Value.Split('.')[0];
                        dr["OrdXH2"] = item.Attributes["Xh"].Value.Split('.')[1];
                    }
                    else
                    {
                        dr["OrdXH"] = item.Attributes["Xh"].Value;
                        dr["OrdXH2"] = 0;
                    }
                    dtResult.Rows.Add(dr);
                }
            }
            DataView dvResult = dtResult.DefaultView;
            dvResult.Sort = "OrdXH asc,OrdXH2 asc";
            string filterStr = "";
            {
                // Collects the prefix of every dotted Xh and hides rows whose XH is one of those
                // prefixes. For XH "1", "1.1", "1.2" and "2", filterStr becomes "1,1,", the
                // trailing comma is removed, and the filter "XH not in (1,1)" leaves 1.1, 1.2 and
                // 2.
                for (int i = 0; i < dtResult.Rows.Count; i++)
                {
                    if (dtResult.Rows[i]["XH"].ToString().Contains("."))
                    {
                        filterStr += dtResult.Rows[i]["XH"].ToString().Split('.')[0] + ",";
                    }
                }
                if (!string.IsNullOrEmpty(filterStr))
                {
                    dvResult.RowFilter = "XH not in (" + filterStr.Remove(filterStr.LastIndexOf(","), 1) + ")";
                }
            }
            return dvResult;
        }
        /// <summary>
        /// 导入答疑文件
        /// </summary>
        public override void ImportDYFile(ZBFileInfo dyFileInfo, int dyNum, DataTable tbFileChgInfo)
        {
            // Applies clarification round dyNum to the open project. Rows are inserted through the
            // context connection, not an explicit one, and each new file and CAD row carries dyNum
            // in ZBDYTimes. Earlier rounds' files are kept, while project info, forms, keys,
            // online material and the summary table are replaced.
            this.ExecuteNonQuery("delete from ZBRPubKey");
            CommonDataRow r = null;
            // Reloads the single ProjectInfor row (ID 1) and overwrites it from the clarification
            // package. Unlike CreateProject, XMType, BiaoDuanType and TechAB are stored exactly as
            // supplied, without mapping.
            r = GetCommonDataRow("ProjectInfor");
            r.R_KeyField.FieldValue = 1;
            r.Init();
            r["XiangMuMC"] = dyFileInfo.XiangMuMC;
            r["GCBH"] = dyFileInfo.BiaoDuanBM;
            r["GCMC"] = dyFileInfo.BiaoDuanMC;
            r["JSDW"] = dyFileInfo.JianSheDW;
            r["ZBDL"] = dyFileInfo.ZhaoBiaoDL;
            r["XMType"] = dyFileInfo.ProjectType;
            r["BiaoDuanType"] = dyFileInfo.BiaoDuanType;
            r["AreaName"] = dyFileInfo.AreaName;
            if (dyFileInfo.UseZBTempName.Contains("资格预审") || dyFileInfo.UseZBTempName.Contains("资格审查"))
            {
                r["IsZGYS"] = "1";
            }
            else
            {
                r["IsZGYS"] = "0";
            }
            r["BanBenHao"] = dyFileInfo.Version;
            r["UseZBFileGuid"] = dyFileInfo.ZBGuid;
            // Uses the invariant culture so the stored date keeps the same digits and separators
            // on every system locale.
            r["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            if (dyFileInfo.TechAB != "")
            {
                r["TechAB"] = dyFileInfo.TechAB;
            }
            if (!string.IsNullOrEmpty(dyFileInfo.IsAllowZGYS))
            {
                r["IsZGHS"] = dyFileInfo.IsAllowZGYS;
            }
            r["TechPFLX"] = dyFileInfo.TechPFLX;
            r["ZBMoBanFileName"] = dyFileInfo.ZBMoBanFileName;
            r["ZBQDFileName"] = dyFileInfo.ZBQDFileName;
            r["ZBQDPDFFileName"] = dyFileInfo.ZBQDPDFFileName;
            r["ZBDYFileName"] = dyFileInfo.ZBDYFileName;
            r.Update();

            DataView aa;
            byte[] dqFile = null;
            // 网上领取标书
            aa = dyFileInfo.GetZBFileTender();
            byte[] bin = null;
            foreach (DataRowView row in aa)
            {
                this.InsertFiles(row["FileName"].ToString(),
                    row["RealName"].ToString(),
                    dyFileInfo.TmpPath + @"/ZB/" + row["FileName"].ToString(),
                    row["FileType"].ToString(),
                    row["FileLX"].ToString(),
                    "-1",
                    dyFileInfo.ZBGuid,
                    dyNum);
            }
            this.InsertFiles("PBZB.xml", "PBZB.xml",
                    dyFileInfo.TmpPath + @"/ZB/PBZB.xml",
                    "199",
                    "0",
                    "-1",
                    dyFileInfo.ZBGuid,
                    dyNum);
            // The same economic-bill extraction as in CreateProject: KBInfo is removed, a qdz
            // payload is Base64-decoded, and an empty QdCS means no bill.
            if (dyFileInfo.AreaName.ToLower() == "dqbinzhou" || dyFileInfo.AreaName.ToLower() == "dqrizhao")
            {
                // 经济标;
                XmlDocument doc = new XmlDocument();
                doc.Load(dyFileInfo.TmpPath + @"\ZB\EcoMain.xml");
                var jjbbiao = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                if (jjbbiao == null)
                {
                    jjbbiao = doc.SelectSingleNode("/JingJiBiao");
                }
                var KBlst = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
                if (KBlst == null)
                {
                    KBlst = doc.SelectSingleNode("/JingJiBiao/KBInfo");
                }
                if (KBlst != null)
                    jjbbiao.RemoveChild(KBlst);
                doc.RemoveAll();
                if (jjbbiao != null)
                    doc.AppendChild(jjbbiao);
                if (jjbbiao.Attributes["DataType"] != null && jjbbiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                {
                    dqFile = Convert.FromBase64String(jjbbiao.InnerText);

                }
                else
                {
                    dqFile = File.ReadAllBytes(dyFileInfo.TmpPath + @"/ZB/EcoMain.xml");
                }
                var qdcsNode = doc.SelectSingleNode("JingJiBiao/QdCS");
                if (qdcsNode != null)
                {
                    if (qdcsNode.ChildNodes.Count == 0)
                    {
                        dqFile = null;
                    }
                }
            }
            else
            {
                dqFile = File.ReadAllBytes(dyFileInfo.TmpPath + @"/ZB/EcoMain.xml");
            }

            if (dqFile != null)
            {
                // 经济标;
                this.InsertFiles("工程量清单.xml"
                   , "工程量清单.xml", dqFile, "99", "0", "-1"
                   , dyFileInfo.ZBGuid, dyNum
                   );
            }
            // The bill is stored twice: once for this round with the clarification GUID, and once
            // as round 0 with an empty GUID.
            if (dqFile != null)
            {
                // 经济标;
                this.InsertFiles("工程量清单.xml"
                   , "工程量清单.xml", dqFile, "99", "0", "-1"
                   , "", 0
                   );
            }
            context.FireDoProcess("更新基本信息", 20);
            // Each changed bid form is deleted first. Its DisplayType then decides what else is
            // reset: 1 clears technical PDFs, non-tender tree nodes, TechTreeList1 and the Tech
            // folder; 3 or 12 delete file types 330, 105 and 108; 4 blanks the bid prices in
            // EconHWQingDanCS; 11 clears that file's "库" folder.
            aa = new DataView(tbFileChgInfo);
            aa.RowFilter = "NeedChange=true";
            foreach (DataRowView row in aa)
            {
                DeleteFiles(row["RealName"].ToString(), row["FileCatalog"].ToString(), "0");
                if (row["DisplayType"].ToString() == "1")
                {
                    ExecuteNonQuery("delete from TechPDFFile");
                    ExecuteNonQuery("update TechTreeList set FileName=null, NodePage=0 ");
                    ExecuteNonQuery("delete from TechTreeList where isZBHave<>1");
                    ExecuteNonQuery("delete from TechTreeList1");
                    DirectoryOpi.TruncateDirPath(context.TemplateSavaPath + "\\Tech",false);
                }
                else if (row["DisplayType"].ToString() == "3" || row["DisplayType"].ToString() == "12")
                {
                    DeleteFilesByFileType("FileType=330");
                    DeleteFilesByFileType("FileType=105");
                    DeleteFilesByFileType("FileType=108");
                }
                else if (row["DisplayType"].ToString() == "4")
                {
                    this.ExecuteNonQuery("update EconHWQingDanCS set DanJia = '',TBTotal='',ZZShName ='',PinPai ='',ChanDi ='',TBCanShu=''");
                }
                else if (row["DisplayType"].ToString() == "11")
                {
                    DirectoryOpi.TruncateDirPath(context.TemplateSavaPath + row["RealName"].ToString() + "库", false);
                }
            }
            // 改变存在的
            DataView aa1 = dyFileInfo.GetTBFileTender();
            // Re-adds every changed form that was not deleted. When the package still has a form
            // with the same RealName and DisplayType, its bytes and catalog are used, with an
            // empty array for DisplayType 3. Otherwise an empty placeholder is stored, using the
            // catalog of the first changed row with that name, and fileType stays "0".
            aa.RowFilter = "NeedChange=true and ChangeDesc<>'删除'";
            for (int i = 0; i < aa.Count; i++)
            {
                aa1.RowFilter = "RealName='" + aa[i]["RealName"] + "' and DisplayType='" + aa[i]["DisplayType"] + "'";
                bin = null;
                string fileType = "0";
                string fileCatalog = "";
                string fileName = "";
                string realName = "";
                if (aa1.Count > 0)
                {
                    if (aa1[0]["DisplayType"].ToString() == "3")
                    {
                        bin = new byte[] { };
                    }
                    else
                    {
                        bin = aa1[0]["BinFile"] as byte[];
                    }
                    fileType = aa1[0]["FileLX"].ToString();
                    fileCatalog = aa1[0]["FileCatalog"].ToString();
                    fileName = aa1[0]["FileName"].ToString();
                    realName = aa1[0]["RealName"].ToString();
                }
                else
                {
                    bin = System.Text.Encoding.Default.GetBytes("");
                    DataView same = new DataView(aa.Table, "NeedChange=true and ChangeDesc<>'删除' and RealName='" + aa[i]["RealName"] + "'", "", DataViewRowState.CurrentRows);
                    fileCatalog = same[0]["FileCatalog"].ToString();
                    fileName = same[0]["RealName"].ToString();
                    realName = same[0]["RealName"].ToString();
                }
                this.InsertFiles(
                    fileName,
                       realName, bin, "0",
                       fileType,
                       fileCatalog
                       );
            }
            context.FireDoProcess("更新投标材料", 40);
            aa = dyFileInfo.GetTBFileTender();
            DataView TBFileTenderOther = dyFileInfo.GetTBFileTenderOther();
            // TBFileForm is rebuilt from the package. A DisplayType 10 form also causes every
            // extra bid file to be stored under that form's catalog as a round-0 row.
            this.ExecuteNonQuery("delete from TBFileForm");
            foreach (DataRowView row in aa)
            {
                if (row["DisplayType"].ToString() == "10")
                {
                    foreach (DataRowView row2 in TBFileTenderOther)
                    {
                        bin = null;
                        bin = row2["BinFile"] as byte[];
                        this.InsertFiles(
                           row2["FileName"].ToString(),
                           row2["RealName"].ToString(), bin, "0",
                           "0",
                           row["FileCatalog"].ToString(),
                           "",
                           0);
                    }
                }
                r = this.GetCommonDataRow("TBFileForm");
                r["FileName"] = row["RealName"];
                r["FileLX"] = row["FileLx"];
                r["FileCatalog"] = row["FileCatalog"];
                r["DisplayType"] = row["DisplayType"];
                r["IsNeedQianZhang"] = row["IsNeedQianZhang"];
                r.Insert();
            }
            string sFileCat = "select RealName from TBFiles where FileCatalog not in (select FileCatalog from TBFileForm) and FileType=0";
            ExecuteDataView(sFileCat);
            // Stamps the clarification GUID on the tender files of this round, which are the rows
            // with catalog "-1".
            this.ExecuteNonQuery("update TBFiles set FileGuid='" + (dyFileInfo.ZBGuid ?? "").Replace("'", "''") + "' where ZBDYTimes=" + dyNum + " and FileCatalog='-1'");
            context.FireDoProcess("更新投标所需材料", 50);
            // The key row is replaced with the keys from the clarification package. No JiaMi check
            // is made here, unlike CreateProject.
            this.ExecuteNonQuery("delete from ZBRPubKey");
            r = this.GetCommonDataRow("ZBRPubKey");
            r["ZBREncryptPubKey"] = Convert.FromBase64String(dyFileInfo.ZBREncryptPublicKey);
            r["ZBRPubKey"] = Convert.FromBase64String(dyFileInfo.ZBRPublicKey);
            r["ZBRQianMingBase64"] = Convert.FromBase64String(dyFileInfo.ZBRQianMingBase64);
            r.Insert();
            context.FireDoProcess("更新招标人公钥", 60);


            // Only this round's CAD rows are deleted before being rebuilt. The numbering matches
            // CreateProject (Realxh "Xh.NO"), and bytes are read only for entries that are not
            // links.
            XmlNode lst = dyFileInfo.GetZBFileCAD();
            context.ProjectFileInfo.ExecuteNonQuery("delete from CADFile where ZBDYTimes=" + dyNum);
            foreach (XmlNode items in lst.ChildNodes)
            {
                r = GetCommonDataRow("CADFile", "RealName");
                r["RealName"] = items.Attributes["MuLuName"].Value;
                r["NodeDepth"] = "1";
                r["IsDaoRu"] = "0";
                r["MotherXh"] = items.Attributes["Xh"].Value;
                r["Realxh"] = items.Attributes["Xh"].Value;
                r["ZBDYTimes"] = dyNum;
                r.Insert();
                foreach (XmlNode item in items.ChildNodes)
                {
                    r = GetCommonDataRow("CADFile", "RealName");
                    r["RealName"] = item.Attributes["CADTenderName"].Value;
                    r["FileName"] = item.Attributes["CADFileName"].Value;
                    r["NodeDepth"] = "2";
                    r["IsDaoRu"] = "1";
                    r["MotherXh"] = items.Attributes["Xh"].Value;
                    r["Realxh"] = items.Attributes["Xh"].Value + "." + item.Attributes["NO"].Value;
                    r["IsUrl"] = (item.Attributes["CADFileLx"].Value == "9" ? "1" : "0");
                    if (r["IsUrl"] == "0")
                    {
                        byte[] binCAD = null;
                        if (File.Exists(dyFileInfo.TmpPath + @"/ZB/" + item.Attributes["CADTenderName"].Value))
                        {
                            binCAD = File.ReadAllBytes(dyFileInfo.TmpPath + @"/ZB/" + item.Attributes["CADTenderName"].Value);
                        }
                        r["BinFile"] = binCAD;
                    }
                    r["ZBDYTimes"] = dyNum;
                    r.Insert();
                }
            }
            context.FireDoProcess("更新CAD", 70);

            // 网上会员资料
            lst = dyFileInfo.GetNetFile();
            // Online member material is fully replaced, not kept per round.
            ExecuteNonQuery("delete from NetZiLiao");
            foreach (XmlNode item in lst.ChildNodes)
            {
                r = GetCommonDataRow("NetZiLiao", "CLMC");
                r["CLMC"] = item.Attributes["ZLMC"].Value;
                r["CLBM"] = item.Attributes["ZLLX"].Value;
                r["Depth"] = "1";
                r["NetType"] = item.Attributes["NetType"].Value;
                r["BeiZhu"] = "";
                r.Insert();
                foreach (XmlNode subitem in item.ChildNodes)
                {
                    r = GetCommonDataRow("NetZiLiao", "CLMC");
                    r["CLMC"] = subitem.Attributes["ZLMC"].Value;
                    r["CLBM"] = subitem.Attributes["ZLLX"].Value;
                    r["Depth"] = "2";
                    r["BeiZhu"] = subitem.Attributes["Remark"].Value;
                    r.Insert();
                }

            }

            context.FireDoProcess("更新网上会员资料", 80);
            // 重建节点树， 修改技术标章节
            if (tbFileChgInfo.Select("DisplayType in (1,17,37) and ChangeDesc in('修改','新增')").Length > 0)
            {
                ExecuteNonQuery("delete from TechTreeList where NodeType=2 and NodeDepth=2");
                aa1 = dyFileInfo.GetTechPS();
                if (context.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZBZEPC")
                {
                    aa1 = GetTechPSWFJD(dyFileInfo);
                }
                foreach (DataRowView row in aa1)
                {
                    r = GetCommonDataRow("TechTreeList");

                    r["NodeName"] = row["Psys"];
                    r["NodeType"] = "2";
                    r["NodeDepth"] = "2";
                    r["BookMark"] = Guid.NewGuid().ToString();
                    r["FileType"] = "1";
                    r["NodePage"] = "0";
                    r["IsZBHave"] = "1";
                    r.Insert();
                }
            }
            // RelateTerm is refreshed for DQVelraLin from the clarification's PBZB. Any failure is
            // logged and does not stop the import.
            if (context.ProjectFileInfo.CurrentProject.AreaName == "DQVelraLin")
            {
                try
                {
                    ExecuteNonQuery("delete from RelateTerm");
                    var dv = GetRelateDv(dyFileInfo);
                    foreach (DataRowView item in dv)
                    {
                        r = GetCommonDataRow("RelateTerm");
                        r["PFDType"] = item["PFDType"];
                        r["PFDXh"] = item["PFDXh"];
                        r["PFDMapDesp"] = item["PFDMapDesp"];
                        r["NodeDept"] = item["NodeDept"];
                        r["PFDName"] = item["PFDName"];
                        r.Insert();
                    }
                }
                catch(Exception ex)
                {
                    Golobal.Log.Info("导入答疑重置RelateTerm表失败:" + ex.Message);
                }
                
            }


            lst = dyFileInfo.GetKBInfo();

            // Old values are read before the table is cleared, so figures the bidder has entered
            // survive. After each new row is inserted, a previous row with the same MC copies its
            // Value, e.g. old "工期" = "180" is kept if the clarification still lists 工期.
            var dvOldTBYiLan = ExecuteDataView("SELECT MC,Value from TBYiLanBiao");
            this.ExecuteNonQuery("delete from TBYiLanBiao");
            if (lst != null)
            {
                foreach (XmlNode item in lst.ChildNodes)
                {
                    r = GetCommonDataRow("TBYiLanBiao");
                    r["MC"] = item.Attributes["MC"].Value;
                    r["DW"] = item.Attributes["DW"].Value;
                    r["Type"] = item.Attributes["Type"].Value;
                    r["AttributeBeiZhu"] = item.Attributes["AttributeBeiZhu"].Value;
                    r.Insert();

     
                    dvOldTBYiLan.RowFilter = "MC ='" + r["MC"] + "'";
                    if (dvOldTBYiLan.Count > 0)
                    {
                        CommonDataRow r2;
                        r2 = GetCommonDataRow("TBYiLanBiao","MC");
                        r2.R_KeyField.FieldValue = r["MC"];
                        r2.Init();
                        r2["Value"] = dvOldTBYiLan[0]["Value"].ToString();
                        r2.Update();
                    }
                }
            }
            dyFileInfo.Close();
        }
        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="FileName">工程路径</param>
        /// <returns>工程是否有效</returns>
        public override bool OpenProject(string FileName)
        {
            // Opens a project archive. It unzips into FileTmpPath, checks area and template
            // support, moves the database into TemplatePath (or keeps a working copy left from the
            // last session), writes stored file blobs out to saveData and applies per-area table
            // fixes. It returns false when the area or template check fails and throws "文件已经损坏!"
            // when the archive cannot be unzipped. The progress bar is ended on every exit.
            DB DBObj = null;
            try
            {
                context.FireInitProcessBar("打开工程", 0, 100, ProcessEventArgs.SowType.ShowBar);
                context.ProjectFilePathName = FileName;
                string tempProjectPath = context.FileTmpPath;

                DirectoryOpi.TruncateDirPath(tempProjectPath, true);
                try
                {
                    context.ZipFile.UnZipFile(FileName, tempProjectPath, "AlvorioTB");
                }
                catch (Exception ex)
                {
                    throw new Exception("文件已经损坏!", ex);
                }

                string szZipDateFile = "";

                var files = Directory.GetFiles(tempProjectPath);
                // An entry containing ".zip" is taken as the saved-data archive, and a .db3 or
                // .accdb file as the project database; if several match, the last one listed wins.
                foreach (string file in files)
                {
                    int i = file.ToLower().IndexOf(".zip");
                    if (i > 0)
                    {
                        szZipDateFile = file;
                    }
                    else if (file.ToLower().EndsWith(".db3"))
                    {
                        ProjectFile = file;
                    }
                    else if (file.ToLower().EndsWith(".accdb"))
                    {
                        ProjectFile = file;
                    }
                }
                // The database is opened from a copy named with a new GUID, and ProjectFile points
                // to that copy from here on.
                if (File.Exists(ProjectFile))
                {
                    string Name = Path.GetFileNameWithoutExtension(ProjectFile);
                    string db32 = ProjectFile.Replace(Name, Guid.NewGuid().ToString());
                    File.Copy(ProjectFile, db32);
                    ProjectFile = db32;
                }

                // Without an inner zip, saved data is expected in a saveData folder next to the
                // database.
                if (string.IsNullOrEmpty(szZipDateFile))
                {
                    szZipDateFile = tempProjectPath + "\\saveData";
                }

                // The project row is read early so the area and template checks below can use its
                // values.
                CommonDataRow2<ProjectInfor> prjRow = new ProjectDB2<ProjectInfor>(ProjectFile).GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
                ((CommonDataRow)prjRow).Init();
                this.m_currentProject = prjRow.POCO_Entity;

                DataView dv1 = BasicDB.GetdvAreaSouse();
                string dq = context.DQInfo;
                string dq1 = BasicDB.GetSoftWareArea(context.Area, dv1);
                string dq2 = BasicDB.GetSoftWareArea(context.BasicDB.AreaAliasName, dv1);
                DataView dv = context.BasicDB.GetSoftWares();
                dv.RowFilter = "SoftWare ='" + dq + "'";
                // The check applies only when some area mapping or matching software entry exists.
                // The file is then refused when DQInfo matches, ignoring case, neither of the two
                // resolved area names and is not itself a listed software.
                if (!string.IsNullOrEmpty(dq1)
                || !string.IsNullOrEmpty(dq2)
                || dv.Count > 0)
                {
                    if (dq.ToUpper() != dq1.ToUpper() && dq.ToUpper() != dq2.ToUpper() && dv.Count <= 0)
                    {
                        Golobal.Log.Error("此投标文件制作软件不能打开此文件，请选择对应的投标文件制作软件!");
                        AlvorioWinLib.Common.MsgBox.ShowInformation("此投标文件制作软件不能打开此文件，请选择对应的投标文件制作软件!");
                        return false;

                    }
                }

                DataView dvOpenFB = BasicDB.Instance.OpenFBList();
                // A non-empty OpenFBList acts as an allow-list of template codes; a project whose
                // UseZBTempCode is not in it is refused.
                if (dvOpenFB.Count != 0)
                {
                    dvOpenFB.RowFilter = "FBCode='" + context.ProjectFileInfo.CurrentProject.UseZBTempCode + "'";
                    if (dvOpenFB.Count == 0)
                    {
                        Golobal.Log.Info("UseZBTempCode：" + context.ProjectFileInfo.CurrentProject.UseZBTempCode);
                        AlvorioWinLib.Common.MsgBox.ShowInformation("该版本不支持接受该招标文件！");
                        this.context.FireDoProcess("", 100);
                        return false;
                    }
                }


                tempProjectPath = context.TemplatePath;
                DirectoryOpi.Exists(context.TemplateSavaPath, true);
                DirectoryOpi.Exists(context.TemplateTmpPath, true);
                string projectFileName = "Project" + Path.GetExtension(ProjectFile);
                context.FireDoProcess("打开工程", 40);

                // If a working database from an earlier session is still in TemplatePath, the user
                // chooses whether to resume it. Resuming keeps the old working copy and its
                // saveData. Otherwise the folder is cleared, the unzipped database is moved in,
                // and saved data is restored from the inner zip or copied from the saveData
                // folder.
                if (!File.Exists(tempProjectPath + "\\" + projectFileName) ||
                    (File.Exists(tempProjectPath + "\\" + projectFileName) && !MsgBox.ShowQuestionYesNo("系统非法关闭，是否打开上次的文件")))
                {
                    DirectoryOpi.TruncateDirPath(tempProjectPath, true);

                    File.Move(ProjectFile, tempProjectPath + "\\" + projectFileName);
                    if (!string.IsNullOrEmpty(szZipDateFile) && szZipDateFile.ToLower().IndexOf(".zip") > 0)
                    {
                        if (FileOpi.Exists(szZipDateFile))
                        {
                            FileOpi.Delete(tempProjectPath + "\\saveDate.zip");
                            File.Move(szZipDateFile, tempProjectPath + "\\saveDate.zip");
                            if (File.Exists(tempProjectPath + "\\saveDate.zip"))
                            {
                                try
                                {
                                    context.ZipFile.UnZipFile(tempProjectPath + "\\saveDate.zip", tempProjectPath + "\\saveData", "");
                                    Application.DoEvents();
                                    File.Delete(tempProjectPath + "\\saveDate.zip");
                                }
                                catch (System.Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                    else if (Directory.Exists(szZipDateFile))
                    {
                        DirectoryOpi.TruncateDirPath(tempProjectPath + "\\saveData",false);
                        DirectoryOpi.Copy(szZipDateFile, tempProjectPath, true);
                    }
                }
                // Removes the GUID copy; after a move it is already gone, and after resuming it is
                // discarded unused.
                FileOpi.Delete(ProjectFile);
                context.FireDoProcess("检查工程文件版本", 60);
                ProjectFile = context.TemplatePath + "\\" + projectFileName;
                // The database version stored in the project row is checked against the working
                // file before it is opened.
                CheckDBVersion(ProjectFile, m_currentProject.DBVersion);
                DBObj = new ProjectDB(ProjectFile).GetProjectDB();
                DirectoryOpi.Exists(tempProjectPath + "\\tmp", true);
                DirectoryOpi.Exists(tempProjectPath + "\\saveData\\Tech", true);

                context.FireDoProcess("打开工程", 80);

                string fileSavaFolder = tempProjectPath + "\\saveData";
                // Rows are processed newest round first. Each file goes to
                // saveData\FileGuid\RealName, or to saveData\RealName when there is no GUID. After
                // writing, BinFile or PDFFile is set to null so each blob is written out only
                // once. A PDF is saved with ".pdf" added to RealName.
                DataView dvBinFile = DBObj.ExecuteDataView("select ID,FileName,RealName,FileGuid,BinFile,PDFFile from TBFiles order by ZBDYTimes desc");
                foreach (DataRowView row in dvBinFile)
                {
                    string fileFolder = String.IsNullOrEmpty(row["FileGuid"].ToString()) ? fileSavaFolder : fileSavaFolder + "\\" + row["FileGuid"].ToString();
                    // Skips any row whose GUID or RealName would resolve outside saveData, e.g.
                    // RealName "..\x.db3".
                    if (!IsInFolder(fileSavaFolder, fileFolder)
                        || !IsInFolder(fileSavaFolder, fileFolder + @"\" + row["RealName"])
                        || !IsInFolder(fileSavaFolder, fileSavaFolder + @"\" + row["RealName"]))
                    {
                        continue;
                    }

                    DirectoryOpi.Exists(fileFolder, true);
                    byte[] bytes = row["BinFile"] as byte[];
                    if (bytes != null && bytes.Length > 0)
                    {
                        string saveFile = fileFolder + @"\" + row["RealName"];
                        File.WriteAllBytes(saveFile, bytes);
                        ExecuteNonQuery("update TBFiles set BinFile=null where ID=" + row["ID"]);
                    }
                    else if (!String.IsNullOrEmpty(row["FileGuid"].ToString()) && !File.Exists(fileFolder + @"\" + row["RealName"]) && File.Exists(fileSavaFolder + @"\" + row["RealName"]))
                    {
                        FileOpi.Move(fileSavaFolder + @"\" + row["RealName"], fileFolder + @"\" + row["RealName"]);
                    }

                    bytes = row["PDFFile"] as byte[];
                    if (bytes != null && bytes.Length > 0)
                    {
                        string saveFile = fileFolder + @"\" + row["RealName"] + ".pdf";
                        File.WriteAllBytes(saveFile, bytes);
                        ExecuteNonQuery("update TBFiles set PDFFile=null where ID=" + row["ID"]);
                    }

                }
                //超级清单版房建文件批量导入   按照子目录导入
                dvBinFile = DBObj.ExecuteDataView("select * from TBFileForm where DisplayType=11");
                foreach (DataRowView row in dvBinFile)
                {
                    string parentFileName = row["FileName"].ToString();
                    string fileCatalog = row["FileCatalog"].ToString();
                    if (DBObj.ExecuteToInt( "select count(*) from TBFiles where RealName='" + parentFileName.Replace("'", "''") + "' and FileCatalog='" + fileCatalog.Replace("'", "''") + "'"
                    )!=0)
                    {
                        string subFileSavaFolder = fileSavaFolder + "\\" + parentFileName + "库";
                        if (!IsInFolder(fileSavaFolder, subFileSavaFolder) || !IsInFolder(fileSavaFolder, fileSavaFolder + "\\" + parentFileName))
                        {
                            continue;
                        }
                        DirectoryOpi.Exists(subFileSavaFolder, true);
                        string subFilesPath = fileSavaFolder + "\\" + fileCatalog + "\\" + parentFileName;
                        if (!File.Exists(subFilesPath) || !IsInFolder(fileSavaFolder, subFilesPath))
                        {
                            subFilesPath = fileSavaFolder + "\\" + parentFileName;
                        }
                        if (File.Exists(subFilesPath))
                        {
                            try
                            {
                                DataTable tables = new DataTable();
                                tables.ReadXml(subFilesPath);
                                if (tables.Columns.Contains("bin"))
                                {
                                    var dtLHTTable = GetLHTTable(subFileSavaFolder, subFilesPath);
                                    MemoryStream myStream = new MemoryStream();
                                    dtLHTTable.WriteXml(myStream, XmlWriteMode.WriteSchema);
                                    myStream.Position = 0;
                                    byte[] lhtBytes = new byte[myStream.Length];
                                    myStream.Read(lhtBytes, 0, lhtBytes.Length);
                                    this.SaveFileBinary(parentFileName, fileCatalog, lhtBytes);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                }
                //超级清单版工程量清单导入
                if (context.ProjectFileInfo.CurrentProject.XMType == "3")
                {                    
                     GetSLZBQDVersion();                    
                }
                // For DQBinZhou, the first PBZB.xml row in newest-round order sets the economic
                // file filter: "QDZ" when its JingJiBiao DataType is qdz, otherwise "gltb", "lstb"
                // or "sdtb" for XMType 2, 3 or anything else.
                if (m_currentProject.AreaName == "DQBinZhou")
                {
                    DataView dvBinFileDY = DBObj.ExecuteDataView("select ID,FileName,RealName,FileGuid,BinFile,PDFFile from TBFiles order by ZBDYTimes desc");
                    string latestPbzbPath = "";
                    foreach (DataRowView row in dvBinFileDY)
                    {
                        if (row["RealName"].ToString() == "PBZB.xml")
                        {
                            latestPbzbPath = context.GetTemplatePath() + "\\saveData\\" + row["FileGuid"].ToString() + "\\PBZB.xml";
                            break;
                        }
                    }
                    if (File.Exists(latestPbzbPath))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(latestPbzbPath);
                        var jjbbiao = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                        if (jjbbiao == null)
                        {
                            jjbbiao = doc.SelectSingleNode("/JingJiBiao");
                        }
                        if (jjbbiao != null && jjbbiao.Attributes["DataType"] != null && jjbbiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                        {
                            context.BasicDB.EconTBFileFilter = "QDZ";
                        }
                        else
                        {
                            if (m_currentProject.XMType == "2")
                            {
                                context.BasicDB.EconTBFileFilter = "gltb";
                            }
                            else if (m_currentProject.XMType == "3")
                            {
                                context.BasicDB.EconTBFileFilter = "lstb";
                            }
                            else
                            {
                                context.BasicDB.EconTBFileFilter = "sdtb";
                            }
                        }
                    }
                }
                if (context.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || context.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                {
                    if (File.Exists(context.GetTemplatePath() + "\\Project.accdb") || File.Exists(context.GetTemplatePath() + "\\Project.db3"))
                    {
                        addColumn();
                    }
                }

                // Removes the node types CreateProject leaves out for these areas, which also
                // covers projects built before that rule.
                if (context.ProjectFileInfo.CurrentProject.AreaName == "DQLiaoCheng" || context.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" || context.ProjectFileInfo.CurrentProject.AreaName == "EvroLixDZ")
                {
                    string sql1 = "delete from TechTreeList where NodeType in (3,4)";
                    ExecuteNonQuery(sql1);
                }
                // Because && binds tighter than ||, EvroLixDZ alone is enough to match, while
                // DQZiBo matches only outside its two water templates.
                if (context.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" && context.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZBSLJLWFBZB" && context.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZBSLSGWFB" || context.ProjectFileInfo.CurrentProject.AreaName == "EvroLixDZ")
                {
                    string sql0 = "delete from TechTreeList where NodeType = 1";
                    ExecuteNonQuery(sql0);
                }
                if (context.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
                {
                    // 临沂政府采购，电子挂网的标书中含有（技术标附件/施工组织设计(专有资料)）,检测到后将smallType字段置为1，这样可以不用该类材料当成异常而不能打开该项目
                    if (ExecuteToInt("select Count(*) from TBFileForm where DisPlayType in (17,37)") > 0)
                    {
                        string strSql = "update TBFileForm set DisPlayType=1 where DisPlayType in (17,37)";
                        ExecuteNonQuery(strSql);
                    }
                }
                // The AnBiaoQB flag is cleared and set again only when PBZB contains a ZBInfoMx
                // whose BookMarkName is anbiaoformat1, so it tracks the current scoring file each
                // time the project is opened.
                if (context.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYFWZBWFB")
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(PbzbPath);
                    this.ExecuteNonQuery("delete from ProjectInforEx  Where KeyName = 'AnBiaoQB'");
                    XmlNode node = xmlDoc.SelectSingleNode("/XiangMuInfo/BiaoShu/ZBInfo/ZBInfoMx[@BookMarkName='anbiaoformat1']");
                    if (node != null)
                    {
                        this.SaveProjectExInfor("AnBiaoQB", "true");
                    }
                }
                // In these areas, any non-empty SignatureType not in the configured
                // allowPDFOpenType list is replaced with the organisation default in TBFiles,
                // TechPDFFile and BIMPDFFile. The setting is inserted as written into the SQL IN
                // clause, so it must be a list of quoted values such as 'A','B'.
                if ((context.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn") || (context.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew") || (context.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo") || context.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao" || context.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" || context.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")//替换电子签章工具打开pdf的方式
                {
                    var allowPDFOpenType = ConfigurationManager.AppSettings["allowPDFOpenType"];
                    var orgPdfOpenType = (BasicDB.Instance.OrgPdfOpenType ?? "").Replace("'", "''");
                    var sql2 = "update TBFiles set SignatureType='" + orgPdfOpenType + "' where SignatureType is not null and SignatureType <>'' and SignatureType not in (" + allowPDFOpenType + ")";
                    ExecuteNonQuery(sql2);
                    var sql3 = "update TechPDFFile set SignatureType='" + orgPdfOpenType + "' where SignatureType is not null and SignatureType <>'' and SignatureType not in (" + allowPDFOpenType + ")";
                    ExecuteNonQuery(sql3);
                    var sql4 = "update BIMPDFFile set SignatureType='" + orgPdfOpenType + "' where SignatureType is not null and SignatureType <>'' and SignatureType not in (" + allowPDFOpenType + ")";
                    ExecuteNonQuery(sql4);
                }

                System.Threading.Thread.Sleep(2000);
                DBObj.CloseConn();
                // The project path is passed to the combined context once, and then the context
                // switches to standalone mode.
                if (context.OpenModel == TBContext.OCType.AlvorioTB)
                {
                    context.AlvorioAllOneContext.PushTBPrjPath(m_currentProject);
                    context.OpenModel = TBContext.OCType.TBAlone;
                }

                context.BasicDB.RecordOpenProjectInfo(this.m_currentProject.GCBH, FileName);
                context.BasicDB.ReloadBasinInfo(context.DQInfo);
                context.IsOpened = true;
                // IsNoZGYS is the inverse of the stored prequalification flag; only the value 1
                // counts as prequalification.
                if (m_currentProject.IsZGYS == 1)
                {
                    context.IsNoZGYS = false;
                }
                else
                {
                    context.IsNoZGYS = true;
                }
                // Bill export is disabled for codes containing DYZB (except DYZBHQD) and for the
                // two LY codes. These are substring checks, so any longer code that contains them
                // also matches.
                if ((context.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("DYZB") && context.ProjectFileInfo.CurrentProject.UseZBTempCode != "DYZBHQD")
                    || context.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("LYFWZB(WQDWFB)") || context.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("LYJLZBWFB"))
                    
                {
                    context.CanExpQD = false;
                }
                else
                {
                    context.CanExpQD = true;
                }
                context.CopyTempCtyle();
                return true;
            }
            catch (Exception ex)
            {
                // The database opened in this method is closed before the exception is rethrown;
                // the finally block ends the progress bar on every path, including the early false
                // returns.
                if (DBObj != null)
                {
                    DBObj.CloseConn();
                }
                throw ex;
            }
            finally
            { context.FireProcessEnd(); }
        }

        /// <summary>
        /// Resolves both paths to full form, ignoring trailing separators and case. The path is
        /// inside when it equals the base or starts with the base plus a separator. For base
        /// C:\p\saveData, C:\p\saveData\g\a.doc is inside, while C:\p\saveData2\a.doc and
        /// C:\p\saveData\..\x are not.
        /// </summary>
        private static bool IsInFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        protected void addColumn()
        {
            string sql = "";
            string tableName = "";
          
            bool columnsExist = false;
            sql = "alter table " + tableName + " add column " + sql + "  varchar(255)";
            string[] tableList = new string[] { "QyPMList", "QyQiTaList", "QyQtTBCLZMList" };
            string[] column = { "sex", "ZhengShuName", "FaZhengDate", "FaZhengOrg",
                                               "ZhengNO", "ZhuanYeJiShuZiGe", "BianHao","AwardName", "AwardTime", "AwardOrganiz"};
            string[] otherColumn = {
                                               "PromulgateDate", "PromulgateDanWei", "MyType"};
            string[] materialColumn = { "StartTime", "BeiYongDate", "BeiYongName", "BeiYongType", "myType", "YPName" };
            try
            {
                // Presence of any one of the otherColumn names in QyQiTaList is taken to mean all
                // the extra columns exist. Only when none is found are the columns added to all
                // three tables, each as varchar(255).
                var dtCombine = ExecuteDataView("select * from QyQiTaList");
                foreach (var a in dtCombine.Table.Columns)
                {
                    foreach (string b in otherColumn)
                    {
                        if (a.ToString() == b)
                        {
                            columnsExist = true;
                            break;
                        }
                    }
                }
                if (!columnsExist)
                {
                    foreach (var s in tableList)
                    {
                        if (s == "QyPMList")
                        {
                            foreach (var t in column)
                            {
                                sql = t;
                                sql = "alter table " + s + " add column " + sql + "  varchar(255)";
                                ExecuteNonQuery(sql);
                            }
                        }
                        if (s == "QyQiTaList")
                        {
                            foreach (var t in otherColumn)
                            {
                                sql = t;
                                sql = "alter table " + s + " add column " + sql + "  varchar(255)";
                                ExecuteNonQuery(sql);
                            }

                        }
                        if (s == "QyQtTBCLZMList")
                        {
                            foreach (var t in materialColumn)
                            {
                                sql = t;
                                sql = "alter table " + s + " add column " + sql + "  varchar(255)";
                                ExecuteNonQuery(sql);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs the last statement built before rethrowing, so the failing ALTER TABLE can
                // be identified.
                Golobal.Log.Error("sql:" + sql, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Records the bill interface version of the newest round's type "911" file as 水利清单接口版本. It
        /// saves "2.0" only when the converted XML's JingJiBiao Version is exactly "2.0", and "1.0"
        /// when the file is absent, the version differs or any step throws. Nothing is saved when
        /// the file exists but GetXmlFromFile yields no existing file.
        /// </summary>
        protected void GetSLZBQDVersion()
        {
            try
            {
                CheckHashQD checkHashQD = new CheckHashQD();
                int maxDYTime = context.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                string RealName = "";
                string filePath = context.ProjectFileInfo.GetFilePathByFileType("911", out RealName, maxDYTime);
                if (File.Exists(filePath))
                {
                    string backFile = checkHashQD.GetXmlFromFile(filePath, 1);
                    if (File.Exists(backFile))
                    {
                        System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                        xdoc.Load(backFile);
                        if (xdoc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("2.0"))
                        {
                            context.ProjectFileInfo.SaveProjectExInfor("水利清单接口版本", "2.0");
                        }
                        else
                        {
                            context.ProjectFileInfo.SaveProjectExInfor("水利清单接口版本", "1.0");
                        }
                    }
                }
                else
                {
                    context.ProjectFileInfo.SaveProjectExInfor("水利清单接口版本", "1.0");
                }
            }
            catch
            {
                context.ProjectFileInfo.SaveProjectExInfor("水利清单接口版本", "1.0");
            }
        }
    }
}
