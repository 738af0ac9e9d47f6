/*
 * Builds the bid package for this province. CreatXMLFilesV30 prepares a temp_TB working tree and
 * writes TB.xml, whose XiangMuInfo root holds the economic-bid node, a BiaoShu list of file
 * entries, TBInfo price rows and TBExtInfo extras. It then zips TB.xml and the working folders to
 * xmlPath. The price comes from the ComBineJingJiBiao30 override, which reads it through the
 * GetTBZJ override; it feeds the JiaoYanNumber hash, which is stored encrypted as CheckNo and
 * returned. Per-row helpers build the file entries and write payload files into the BiaoShu
 * folder. Region and template codes pick local branches, and other cases fall back to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TorveRex.Bizlogic.Common;
using System.IO;
using System.Xml;
using TorveRex.Bizlogic.Entities;
using System.Data;
using Alvorio.Data;
using TorveRex.Bizlogic.Startup;
using TorveRex.Bizlogic.z7.diff_match_patch;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections;
using System.Data.OleDb;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.Serialization;
using Alvorio.ZTB.Core.Document.API;
using AlvorioCaDotNet;
using DelSole.DotZLibCompressor;
using Alvorio.ZTB.Core.CommonData;
using Alvorio.ZTB.Core.Document;
using Alvorio.ZTB.Core.CommonData.Sign;
using Alvorio.ZTB.Core.CommonData.Sql;
using Alvorio.ZTB.Core.Serializer;
using Alvorio.ZTB.Core.Sign;
using Alvorio.ZTB.Core.Signer;
using Alvorio.ZTB.Core.Signer.ZBB;
using Alvorio.ZTB.Core.CommonData.File;
using Alvorio.ZTB.Core.CommonData.JH;
using Alvorio.ZTB.Core.Signer.JH;
using Alvorio.ZTB.Core.Signer.Common;
using System.Windows.Forms.VisualStyles;
using Alvorio.ZTB.Core.Document.API.SDKData;
using AlvorioWinLib.Common;

namespace TorveRex.Bizlogic.山东省
{
     /// <summary>
     /// Specialisation of the global BiaoShuManage. Each override here first checks the project's
     /// area, template code or project type, and delegates to the base implementation when no local
     /// case applies.
     /// </summary>
     public class BiaoShuManage:TorveRex.Bizlogic.@global.BiaoShuManage
     {
        /// <summary>
        /// Only forwards the context to the base constructor. Every member here reads project data,
        /// paths and CA state through that TBContext.
        /// </summary>
        public BiaoShuManage(TorveRex.Bizlogic.@global.TBContext TBContext)
             : base(TBContext)
        {      
        }
        /// <summary>
        /// Returns the verification number and, as a side effect, writes the zip to xmlPath. KBYLB
        /// may be null; then no TBInfo rows are written and the price fallback is skipped. genType
        /// decides which file groups are packed. Throws when the XSD check fails, when required
        /// folders are missing, or when the TechDoc folder is absent in the LYFWZBWFB case.
        /// </summary>
        public override string CreatXMLFilesV30(string xmlPath, DataTable KBYLB)
        {
            // TempPath is a shared member that CreatXMLTech, CreatTechOtherXMLElt1 and
            // ComBineJingJiBiao30 also read, so it must be set here before any of them run.
            TempPath = TBContext.GetTemplatePath() + "\\temp_TB";
            // Repeats the create call until the directory is seen to exist.
            while (!Directory.Exists(TempPath)) { Directory.CreateDirectory(TempPath); }
            string BiaoShuPath = TempPath + "\\TB.xml";
            string JingJiShuPath = TempPath + "\\JingJibiao";
            // The economic-bid folder is kept for normal and full generation, because
            // ComBineJingJiBiao30 writes list files there that are zipped later. For the 其他样式
            // style it is removed along with anything left from an earlier run, and the later
            // existence check skips it.
            if (genType != GenType.其他样式 && !Directory.Exists(JingJiShuPath)) { Directory.CreateDirectory(JingJiShuPath); }
            if (genType == GenType.其他样式 && Directory.Exists(JingJiShuPath)) Directory.Delete(JingJiShuPath, true);
            string FilePath = TempPath + "\\BiaoShu";
            if (!Directory.Exists(FilePath)) { Directory.CreateDirectory(FilePath); }
            //由于文件列表很大，且每次都要生成，这里直接存到一个目录下
            string ScanFilePath = TempPath + "\\ScanFileList";
            // The BiaoShu, ScanFileList and YingJiFile folders persist between runs and are only
            // created when missing, so files left from a previous run stay there and are zipped
            // again.
            if (!Directory.Exists(ScanFilePath)) { Directory.CreateDirectory(ScanFilePath); }
            string YingjIFilePath = TempPath + "\\YingJiFile";
            if (!Directory.Exists(YingjIFilePath)) { Directory.CreateDirectory(YingjIFilePath); }
            string TechDocPath = TempPath + "\\TechDoc";
            // TechDoc, by contrast, is wiped and recreated on every run, so only documents copied
            // in during this run reach the package.
            if (Directory.Exists(TechDocPath)) { Directory.Delete(TechDocPath, true); }
            Directory.CreateDirectory(TechDocPath);
            XmlDocument MainXML = new XmlDocument();
            XmlNode ChildXML = null;
            // Puts the UTF-8 declaration ahead of all content, so the saved TB.xml starts with it.
            XmlNode tXmlNode = MainXML.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            tXmlNode = MainXML.InsertBefore(tXmlNode, MainXML.ChildNodes[0]);
            // A failed CA initialisation only shows an error and generation continues. Later steps
            // that need the certificate check EpCertInit and IsHaveCAZhengShu themselves.
            int initflag = AlvoRioCA.CAInit(TBContext.BasicDB.Bid_CAType);
            if (initflag != 1)
            {
                MsgBox.ShowError("CA驱动组件初使化失败，请检查CA驱动，或重新安装！");
            }
            // When a certificate is available, the bidder name is taken from it and written back
            // into the context, overriding any earlier value.
            if (AlvoRioCA.EpCertInit(0, "", "") != 0)
            {
                TBContext.TBDW = AlvoRioCA.GetCertUnitName();
            }
            string tbdw= this.TBContext.TBDW;
            // Without a name from the certificate, falls back to the DWName query on
            // QyXinYongList. The literal "none" counts as missing, just like null or empty.
            if (this.TBContext.TBDW == "none" || this.TBContext.TBDW == "" || this.TBContext.TBDW == null)
            {
                tbdw = this.TBContext.ProjectFileInfo.ExecuteToString("select DWName from QyXinYongList");
                if (string.IsNullOrEmpty(tbdw) || tbdw == "none")
                {
                    // A single space is used when nothing is found, so the TBDW attribute is never
                    // written empty.
                    tbdw = " ";
                }
            }


            XmlNode fistXmlNode = MainXML.CreateElement("XiangMuInfo");
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance"));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "XiangMuMC", TBContext.ProjectFileInfo.CurrentProject.XiangMuMC));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "BiaoDuanBM", TBContext.ProjectFileInfo.CurrentProject.GCBH));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "BiaoDuanMC", TBContext.ProjectFileInfo.CurrentProject.GCMC));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "ZhaoBiaoDL", TBContext.ProjectFileInfo.CurrentProject.ZBDL));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "JianSheDW", TBContext.ProjectFileInfo.CurrentProject.JSDW));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "TBDW", tbdw));
            // The root-level machine key uses the NewStd hash mode, while the TBExtInfo entry
            // later uses GetCurrentMachineKey2, so the two values come from different calls.
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "MachineKey", AlvoRioCA.GetCurrentMachineKey(AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode.EpCreateTBFileHashModeNewStd)));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "SoftWare", "示例软件"));
            // Empty placeholder, replaced near the end once the encrypted verification number is
            // known.
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "CheckNo", ""));
            // Every "V" is stripped from the data file version and the remaining characters are
            // written.
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "Version", TBContext.BasicDB.DataFileVersion.Replace("V", "")));
            fistXmlNode.Attributes.Append(CreateAttrib(MainXML, "ZipContent", "1"));
            string alvorioZBDWJBJGID = "";
            //获取Echo文件 签名要用
            string FilePath1 = "";
            byte[] ybts =null;
            // The DYSLZB and LYSLSG templates keep their list under file type 990, all others
            // under 330. The chosen bytes are what ComBineJingJiBiao30 writes or inspects.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                ybts = TBContext.ProjectFileInfo.GetFileByFileType("990", out FilePath1, 0);
            }
            else
            {
                ybts = TBContext.ProjectFileInfo.GetFileByFileType("330", out FilePath1, 0);
            }
            // Must run before the root is appended and before the BiaoShu node is built. It adds
            // the JingJiBiao child under the root first and fills the JingJibiao folder, and its
            // return value is the bid price used in the hash.
            alvorioZBDWJBJGID = ComBineJingJiBiao30(MainXML, fistXmlNode, ybts, KBYLB);
            MainXML.AppendChild(fistXmlNode);
            ChildXML = MainXML.CreateElement("BiaoShu");
            DateTime Kssj = DateTime.Now;
            // If CreateDate cannot be parsed, TryParse sets Kssj to DateTime.MinValue. That fails
            // the range check below and yields the fixed 1999 string; a parsed date outside the
            // 1999 to 2999 window is replaced the same way.
            DateTime.TryParse(TBContext.ProjectFileInfo.CurrentProject.CreateDate,out Kssj);
            string KssjStr = Kssj.ToString("yyyy-MM-ddTHH:mm:ss");
            if (Kssj < new DateTime(1999, 1, 1) || Kssj > new DateTime(2999, 1, 1))
            {
                KssjStr = "1999-01-01T00:00:00";
            }
            ChildXML.Attributes.Append(CreateAttrib(MainXML, "CreatBiaoShuDate", KssjStr));
            DateTime Jssj = DateTime.Now;
            // The end time is the current moment. The same string goes into EndBiaoShuDate and
            // into the hash, so both must use this one value.
            string JssjStr = Jssj.ToString("yyyy-MM-ddTHH:mm:ss");
            ChildXML.Attributes.Append(CreateAttrib(MainXML, "EndBiaoShuDate", JssjStr));
            // When TBContext.DogNum is empty, the NewStd machine key is written as DogNum, and
            // that same value enters the hash.
            string dogNum =TBContext.DogNum;
            if (string.IsNullOrEmpty(TBContext.DogNum))
            {
                dogNum = AlvoRioCA.GetCurrentMachineKey(AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode.EpCreateTBFileHashModeNewStd);
            }
            ChildXML.Attributes.Append(CreateAttrib(MainXML, "DogNum",dogNum));
            // Price fallback for when the economic-bid step returned nothing: first the 投标总价 key,
            // then 投标报价, then any row whose AttributeBeiZhu is tbzj.
            if (string.IsNullOrEmpty(alvorioZBDWJBJGID) && KBYLB != null)
            {
                //这个判断清单中是否有投标总价
                alvorioZBDWJBJGID = GetExtValue(KBYLB, "投标总价");
                if (string.IsNullOrEmpty(alvorioZBDWJBJGID))
                {
                    alvorioZBDWJBJGID = GetExtValue(KBYLB, "投标报价");
                }
                if (string.IsNullOrEmpty(alvorioZBDWJBJGID))
                {
                    // Clearing RowFilter ensures no filter left on the shared DefaultView hides
                    // rows from the scan below.
                    KBYLB.DefaultView.RowFilter = "";
                    DataView dvwTBYL = KBYLB.DefaultView;
                    if (dvwTBYL.Count > 0)
                    {
                        // The loop does not stop at a match, so when several rows carry tbzj
                        // (compared case-insensitively) the last one wins.
                        for (int i = 0; i <= dvwTBYL.Count - 1; i++)
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(dvwTBYL[i]["AttributeBeiZhu"])) && Convert.ToString(dvwTBYL[i]["AttributeBeiZhu"]).ToLower() == "tbzj")
                            {
                                alvorioZBDWJBJGID = dvwTBYL[i]["Value"].ToString();
                            }
                        }
                    }
                }
            }
            // The 其他样式 style always hashes an empty price, whatever the steps above found.
            if (genType == GenType.其他样式)
            {
                alvorioZBDWJBJGID = "";
            }

            // JiaoYanNumber is HashString(HashString(price) + DogNum + JssjStr). With an empty
            // price the inner hash is still computed and joined with DogNum and the end time
            // before the outer hash. TB.xml gets the lowercase form, while the method returns the
            // value as HashString produced it.
            string JiaoYanNumber = AlvorioCaDotNet.ComFunction.HashString(AlvorioCaDotNet.ComFunction.HashString(alvorioZBDWJBJGID) + dogNum + JssjStr);
            ChildXML.Attributes.Append(CreateAttrib(MainXML, "JiaoYanNumber", JiaoYanNumber.ToLower()));
            // CreateGuid is created only once and saved to ProjectInfor, so later generations of
            // the same project reuse the same value.
            if (string.IsNullOrEmpty(TBContext.ProjectFileInfo.CurrentProject.CreateGuid))
            {
                TBContext.ProjectFileInfo.CurrentProject.CreateGuid = System.Guid.NewGuid().ToString();
                TBContext.ProjectFileInfo.ExecuteNonQuery("update ProjectInfor set CreateGuid='" + TBContext.ProjectFileInfo.CurrentProject.CreateGuid + "'");
            }
            ChildXML.Attributes.Append(CreateAttrib(MainXML, "CreateGuid", TBContext.ProjectFileInfo.CurrentProject.CreateGuid));
            // Progress is reported at 40 before the net-file node and at 70 before the file
            // entries; ComBineJingJiBiao30 reported 30 earlier.
            TBContext.FireDoProcess("网上资料", 40M);

            // A null result means there is no net-file section, and nothing is appended.
            XmlElement netFieldNode = CreatXMLNetFileInfo(MainXML);
            if (netFieldNode != null) ChildXML.AppendChild(netFieldNode);
            TBContext.FireDoProcess("文件结点", 70M);

            // Ordering by FileCatalog fixes the order of the entries under BiaoShu.
            DataView dvwTBFileForm = TBContext.ProjectFileInfo.ExecuteDataView("select * from tbfileform order by FileCatalog");
            foreach (DataRowView drvTBFileForm in dvwTBFileForm)
            {
                // DisplayType 24 rows produce nothing, not even the CreatExternXMLElt call at the
                // end of the loop.
                if (drvTBFileForm["DisplayType"].ToString() == "24") continue; //插件英文 窗体
                // Style filter on FileLX: 其他样式 keeps only types 9 and 7, 正常生成 keeps everything
                // except 9 and 7, and 全部生成 passes both checks and keeps every row.
                if (genType == GenType.其他样式 && drvTBFileForm["FileLX"].ToString() != "9" && drvTBFileForm["FileLX"].ToString() != "7") continue;
                if (genType == GenType.正常生成 && (drvTBFileForm["FileLX"].ToString() == "9" || drvTBFileForm["FileLX"].ToString() == "7")) continue;
                // DisplayType -1 gets one placeholder TBFiles entry with Xh 1 and FileType 1. Its
                // signature, key, payload, hash and name values are single spaces, and no file is
                // written for it.
                if (drvTBFileForm["DisplayType"].ToString()=="-1")//扫描件多项 不同的 文件 可以合并
                {
                   
                        XmlElement childNode = MainXML.CreateElement("TBFiles");
                        childNode.Attributes.Append(CreateAttrib(MainXML, "Xh", "1"));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "FileName", drvTBFileForm["FileName"]));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "TBFileLx", drvTBFileForm["FileLX"]));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "FileType", "1"));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "FileCatalog", drvTBFileForm["FileCatalog"]));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "FileSignature", " "));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", " "));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "BinFile", " "));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "Ehash", " "));
                        childNode.Attributes.Append(CreateAttrib(MainXML, "TenderName", " "));
                        ChildXML.AppendChild(childNode);
                    
                }
                else if (drvTBFileForm["DisplayType"].ToString() == "10")
                {
                    // DisplayType 10 adds one entry per TBFiles row matching both catalog and real
                    // name, with quotes doubled in both values. No matching row means no entry.
                    DataView dvwTBFiles = TBContext.ProjectFileInfo.ExecuteDataView("select * from TBFiles where FileCatalog='" + drvTBFileForm["FileCatalog"].ToString().Replace("'", "''") + "' and RealName='" + drvTBFileForm["FileName"].ToString().Replace("'", "''") + "'");					
                    for (int i = 0; i < dvwTBFiles.Count; i++)
                    {
                        //扫描件多行 每行是一个扫描件文件
                        XmlNode childNode = CreatXMLElt(MainXML, dvwTBFiles[i]["RealName"].ToString(), dvwTBFiles[i]["FileLX"].ToString(), drvTBFileForm["DisplayType"].ToString(), dvwTBFiles[i]["FileCatalog"].ToString(), FilePath);
						
                        if (childNode != null)
                        {
                            ChildXML.AppendChild(childNode);
                        }
                    }
                }
                else if (drvTBFileForm["DisplayType"].ToString() == "37" || drvTBFileForm["DisplayType"].ToString() == "2" || drvTBFileForm["DisplayType"].ToString() == "17")
                {
                    //2是清标临时文件 ，17是施工方案的
                    //清标标记 2
                    //施工方案 17
                    //37是投标文件中的技术设计 单独处理
                    XmlNode childNode = CreatXMLElt(MainXML, drvTBFileForm["FileName"].ToString(), drvTBFileForm["FileLX"].ToString(), drvTBFileForm["DisplayType"].ToString(), drvTBFileForm["FileCatalog"].ToString(), FilePath);
                    // DisplayType 37, 2 and 17 first add the form's own entry. They then add one
                    // entry per depth-2 technical node of NodeType 4 and one per chart row of
                    // TechTreeList1, all built by the base CreatTechOtherXMLElt.
                    if (childNode != null)
                    {
                        ChildXML.AppendChild(childNode);
                    }
                    //技术标
                    DataView dvwTytePDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechTreeList where NodeType=4 and NodeDepth=2");
                    for (int i = 0; i < dvwTytePDF.Count; i++)
                    {
                        // Sub-entries get catalog numbers derived from the form row: FileCatalog
                        // "3" with two rows gives "3.1" and "3.2". The chart loop starts again at
                        // ".1".
                        string TechFileCatelog = drvTBFileForm["FileCatalog"].ToString() + "." + (i + 1);
                        XmlNode childTechNode = CreatTechOtherXMLElt(MainXML, dvwTytePDF[i]["NodeName"].ToString(), dvwTytePDF[i]["FileName"].ToString(), TechFileCatelog, drvTBFileForm["FileLX"].ToString(), FilePath);
                        if (childTechNode != null)
                        {
                            ChildXML.AppendChild(childTechNode);
                        }
                    }
                    //图表
                    dvwTytePDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechTreeList1 where NodeType=2");
                    for (int i = 0; i < dvwTytePDF.Count; i++)
                    {
                        string TechFileCatelog = drvTBFileForm["FileCatalog"].ToString() + "." + (i + 1);
                        XmlNode childTechNode = CreatTechOtherXMLElt(MainXML, dvwTytePDF[i]["TreeName"].ToString(), dvwTytePDF[i]["FileName"].ToString(), TechFileCatelog, drvTBFileForm["FileLX"].ToString(), FilePath);
                        if (childTechNode != null)
                        {
                            ChildXML.AppendChild(childTechNode);
                        }
                    }
                }
                else if (drvTBFileForm["DisplayType"].ToString() == "1" )
                {
                    //非扫描件一行存储；
                    if (TBContext.DQInfo == "DQLiaoCheng" || TBContext.DQInfo=="DQDongYing" ||  TBContext.DQInfo == "DQBinZhou" || TBContext.DQInfo == "DQSDGGZY" || TBContext.DQInfo=="EvroLixDZ" || (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZBSLJLWFBZB" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZBSLSGWFB"))
                    {
                        // For these DQInfo regions, and for DQZiBo unless one of its two listed
                        // templates is used, the single form entry is replaced. Instead there is
                        // one CreatXMLTech entry per depth-2 node of NodeType 2 or 3, all under
                        // the form's own catalog, and a node without a TechPDFFile row is skipped.
                        DataView dvw_DaGang = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechTreeList where NodeType in (2,3) and NodeDepth=2 ");
                        for (int j = 0; j < dvw_DaGang.Count; j++)
                        {
                            XmlNode childNode = CreatXMLTech(MainXML, dvw_DaGang[j]["NodeName"].ToString(), dvw_DaGang[j]["FileName"].ToString(), drvTBFileForm["FileCatalog"].ToString(), drvTBFileForm["FileLX"].ToString(), FilePath);
                            if (childNode != null)
                            {
                                ChildXML.AppendChild(childNode);
                            }
                        }
                    }
                    else
                    {
                        XmlNode childNode = CreatXMLElt(MainXML, drvTBFileForm["FileName"].ToString(), drvTBFileForm["FileLX"].ToString(), drvTBFileForm["DisplayType"].ToString(), drvTBFileForm["FileCatalog"].ToString(), FilePath);
                        if (childNode != null)
                        {
                            ChildXML.AppendChild(childNode);
                        }
                    }
                    
                    //技术标
                    DataView dvwTytePDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechTreeList where NodeType=4 and NodeDepth=2");
                    // NodeType 4 nodes here go through the local CreatTechOtherXMLElt1, which
                    // tries extra fallback paths and throws if no file is found. The chart rows
                    // below still use the base CreatTechOtherXMLElt.
                    for (int i = 0; i < dvwTytePDF.Count; i++)
                    {
                        string TechFileCatelog = drvTBFileForm["FileCatalog"].ToString() + "." + (i + 1);
                        XmlNode childTechNode = CreatTechOtherXMLElt1(MainXML, dvwTytePDF[i]["NodeName"].ToString(), dvwTytePDF[i]["FileName"].ToString(), TechFileCatelog, drvTBFileForm["FileLX"].ToString(), FilePath);
                        if (childTechNode != null)
                        {
                            ChildXML.AppendChild(childTechNode);
                        }
                    }
                    //图表
                    dvwTytePDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechTreeList1 where NodeType=2");
                    for (int i = 0; i < dvwTytePDF.Count; i++)
                    {
                        string TechFileCatelog = drvTBFileForm["FileCatalog"].ToString() + "." + (i + 1);
                        XmlNode childTechNode = CreatTechOtherXMLElt(MainXML, dvwTytePDF[i]["TreeName"].ToString(), dvwTytePDF[i]["FileName"].ToString(), TechFileCatelog, drvTBFileForm["FileLX"].ToString(), FilePath);
                        if (childTechNode != null)
                        {
                            ChildXML.AppendChild(childTechNode);
                        }
                    }

                    
                    //解决施工组织设计和监理大纲生成的时候，文件名无效的问题，做了特殊处理
                    if (!string.IsNullOrEmpty(TBContext.ProjectFileInfo.GetProjectInforEx("AnBiaoQB")) && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYFWZBWFB")
                    {
                        // Runs only when AnBiaoQB is set and the template is LYFWZBWFB. The saved
                        // TechDoc folder is then copied to TempPath by DirectoryOpi.Copy, and if
                        // it is absent, generation stops with an exception.
                        if (Directory.Exists(TBContext.TemplateSavaPath + "TechDoc"))
                        {
                            DirectoryOpi.Copy(TBContext.TemplateSavaPath + "TechDoc", TempPath, true);
                        }
                        else
                        {
                            throw new Exception("施工组织设计或监理大纲部分可能存在问题，请返回重新制作！");
                        }
                    }
                }
                else
                {
                       // Every other DisplayType becomes one entry built by CreatXMLElt; a null
                       // result adds nothing.
                       XmlNode childNode = CreatXMLElt(MainXML, drvTBFileForm["FileName"].ToString(), drvTBFileForm["FileLX"].ToString(), drvTBFileForm["DisplayType"].ToString(), drvTBFileForm["FileCatalog"].ToString(), FilePath);
                        if (childNode != null)
                        {
                            ChildXML.AppendChild(childNode);
                        }
                }
                // Runs for each row that passed the filters, after that row's main entries, with
                // an empty path argument. It is handed ChildXML directly rather than returning a
                // node.
                CreatExternXMLElt(MainXML, ChildXML, drvTBFileForm["FileName"].ToString(), drvTBFileForm["FileLX"].ToString(), drvTBFileForm["DisplayType"].ToString(), drvTBFileForm["FileCatalog"].ToString(), "");
            }
            // The BiaoShu node is attached only after all entries are in, so it sits after the
            // JingJiBiao node added earlier under the root.
            fistXmlNode.AppendChild(ChildXML);

            // One TBInfo element per price-table row, numbered from 1 in table row order rather
            // than DefaultView order. KeyType is added only when the table has an AttributeBeiZhu
            // column.
            if (KBYLB != null)
            {
                for (int m = 0; m <= KBYLB.Rows.Count - 1; m++)
                {
                    ChildXML = MainXML.CreateElement("TBInfo");
                    ChildXML.Attributes.Append(CreateAttrib(MainXML, "Xh", (m + 1).ToString()));
                    ChildXML.Attributes.Append(CreateAttrib(MainXML, "Key", KBYLB.Rows[m]["Key"].ToString()));
                    ChildXML.Attributes.Append(CreateAttrib(MainXML, "Value", KBYLB.Rows[m]["Value"].ToString()));
                    ChildXML.Attributes.Append(CreateAttrib(MainXML, "KeyExt", KBYLB.Rows[m]["KeyExt"].ToString()));
                    if (KBYLB.DefaultView.Table.Columns.Contains("AttributeBeiZhu"))
                    {   
                        ChildXML.Attributes.Append(CreateAttrib(MainXML, "KeyType", KBYLB.Rows[m]["AttributeBeiZhu"].ToString()));
                    }
                    fistXmlNode.AppendChild(ChildXML);
                }
            }
            // kzxXh counts TBExtInfoMX entries so the MachineKey entry gets the next number. With
            // three ProjectInforEx rows it is Xh 4; with an XMType other than "1" it is Xh 1.
            int kzxXh = 0;
            {
                XmlNode TBExtInfoChildNode = MainXML.CreateElement("TBExtInfo");
                {
                    // Only XMType "1" copies every ProjectInforEx key/value pair into TBExtInfo,
                    // each with an empty KeyExt.
                    if (TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
                    {
                        //开标辅助的项目类型
                        DataView dvwProjectInforEx = TBContext.ProjectFileInfo.ExecuteDataView("Select * From ProjectInforEx");
                        foreach (DataRowView drvProjectInforEx in dvwProjectInforEx)
                        {
                            XmlNode KZXChildNode = MainXML.CreateElement("TBExtInfoMX");
                            KZXChildNode.Attributes.Append(CreateAttrib(MainXML, "Xh", (kzxXh + 1).ToString()));
                            KZXChildNode.Attributes.Append(CreateAttrib(MainXML, "Key", drvProjectInforEx["KeyName"].ToString()));
                            KZXChildNode.Attributes.Append(CreateAttrib(MainXML, "Value", drvProjectInforEx["KeyValue"].ToString()));
                            KZXChildNode.Attributes.Append(CreateAttrib(MainXML, "KeyExt", ""));
                            TBExtInfoChildNode.AppendChild(KZXChildNode);
                            kzxXh++; //所有的都增加一个序号
                        }
                    }
                    // TBExtInfo is attached here, before its MachineKey child is added below. The
                    // child still ends up inside, because the node object already in the tree is
                    // the one modified.
                    fistXmlNode.AppendChild(TBExtInfoChildNode);
                }

                XmlNode KZXChildNode_MachineKey = MainXML.CreateElement("TBExtInfoMX");
                KZXChildNode_MachineKey.Attributes.Append(CreateAttrib(MainXML, "Xh", (kzxXh + 1).ToString()));
                KZXChildNode_MachineKey.Attributes.Append(CreateAttrib(MainXML, "Key", "MachineKey"));
                KZXChildNode_MachineKey.Attributes.Append(CreateAttrib(MainXML, "Value", AlvoRioCA.GetCurrentMachineKey2()));
                KZXChildNode_MachineKey.Attributes.Append(CreateAttrib(MainXML, "KeyExt", ""));
                TBExtInfoChildNode.AppendChild(KZXChildNode_MachineKey);

                // fistXmlNode is already the document element. XmlNode.AppendChild removes a node
                // that is already in the tree before adding it, so the document keeps that single
                // root.
                MainXML.AppendChild(fistXmlNode);

                // The encrypted verification number replaces the empty CheckNo set on the root at
                // the start, because appending an attribute with an existing name removes the old
                // one.
                string EncryptCheckNo = AlvoRioCA.EncryptStr("CHECKNO_ENCRYPT_KEY", JiaoYanNumber);
                ChildXML = MainXML.SelectSingleNode("XiangMuInfo");
                ChildXML.Attributes.Append(CreateAttrib(MainXML, "CheckNo", EncryptCheckNo));
                // TB.xml is saved before the XSD check, so the check reads the file exactly as
                // written.
                MainXML.Save(BiaoShuPath);
                
                //xsd复查

                if (!string.IsNullOrEmpty(TBContext.BasicDB.XSDCheckArea))
                {
                    // The check runs only when an XSD area is configured, and any non-empty result
                    // is treated as failure.
                    ComFunction _ComFunction = new ComFunction();
                    string checkxmlStr = _ComFunction.CheckXML(TBContext, BiaoShuPath.ToString(), TBContext.BasicDB.XSDCheckArea, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, "");
                    if (!string.IsNullOrEmpty(checkxmlStr))
                    {
                        // Long messages are cut for display: a 450-character result becomes its
                        // first 300 characters plus "...".
                        if (checkxmlStr.Length > 300)
                        {
                            checkxmlStr = checkxmlStr.Substring(0, 300)+"...";
                        }
                        throw new Exception("生成的投标文件存在问题:\r\n" + checkxmlStr);
                    }
                }
                if (genType != GenType.其他样式)
                {
                    // For every style except 其他样式, both the economic-bid and BiaoShu folders must
                    // exist at this point, otherwise generation is aborted.
                    if ((!Directory.Exists(JingJiShuPath)) || (!Directory.Exists(FilePath)))
                    {
                        throw new Exception("您的标书生成有误，请您重新尝试生成标书！");
                    }
                }
                {
                    // TB.xml comes first, then the folder contents. JingJibiao is only added for
                    // 正常生成 and 全部生成, so for 其他样式 it is left out even if files are present.
                    ArrayList listFile = new ArrayList();
                    listFile.Add(BiaoShuPath);
                    if (genType == GenType.正常生成 || genType == GenType.全部生成)
                        listFile.AddRange(Directory.GetFiles(JingJiShuPath));
                    listFile.AddRange(Directory.GetFiles(FilePath));
                    listFile.AddRange(Directory.GetFiles(ScanFilePath));
                    listFile.AddRange(Directory.GetFiles(YingjIFilePath));
                    listFile.AddRange(Directory.GetFiles(TechDocPath));
                    // The list is passed to GenExternFile before zipping, and the same list object
                    // is then converted to a string array for MakeZipFile.
                    GenExternFile(TempPath, listFile);
                    // TempPath with a trailing backslash is passed as the base folder, and the
                    // archive is written to xmlPath at level 5.
                    TBContext.ZipFile.MakeZipFile(TempPath + "\\", (object[])listFile.ToArray(typeof(string)) as string[], xmlPath, 5, "", "", true);
                }

                // The caller gets the hash in its original case, while TB.xml holds the lowercase
                // form.
                return JiaoYanNumber;
            }
        }
        /// <summary>
        /// Builds one TBFiles entry for a technical node whose content is found in TechPDFFile by
        /// FileName. With an empty BiaoShuPath the file is signed if possible, zipped and embedded
        /// as base64 in BinFile. With a path, the file is written there, hashed, and referenced
        /// through Ehash and TenderName. Returns null when no TechPDFFile row exists.
        /// </summary>
        protected virtual XmlElement CreatXMLTech(XmlDocument MainXML, string NodeName, string FileName, string nFileCatalog, string TBFileLx, string BiaoShuPath = "")
        {
            string fileName = "";
            string filesign = "";
            string bin = "";
            string xmlnodetype = "TBFiles";

            // A null FileName is queried as empty, and single quotes are doubled before the value
            // is placed in the SQL text.
            DataView dvwPDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechPDFFile where FileName = '" + (FileName ?? "").Replace("'", "''") + "'");
            if (dvwPDF.Count == 0) return null;
            // The output name is the cleaned node name plus an extension chosen by FileType: 2
            // dwg, 3 dwf, 9 blw, 10 mp4, 11 ztb, anything else pdf.
            string TechFileName = ComFunction.ReplaceFileName(NodeName) + ".pdf";
            if (dvwPDF[0]["FileType"].ToString() == "2")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".dwg";
            }
            else if (dvwPDF[0]["FileType"].ToString() == "3")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".dwf";
            }
            else if (dvwPDF[0]["FileType"].ToString() == "9")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".blw";
            }
            else if (dvwPDF[0]["FileType"].ToString() == "10")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".mp4";
            }
            else if (dvwPDF[0]["FileType"].ToString() == "11")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".ztb";
            }
            string hashFile = "";
            
            // Stored bytes are used first; an empty or missing PDFFile value means the file is
            // read from disk instead.
            byte[] btsZipPDF = dvwPDF[0]["PDFFile"] as byte[];
            if (btsZipPDF == null || btsZipPDF.Length==0)
            {
                //兼容新旧模式下 Techtemplate存储的内容
                string fpath = TBContext.TemplateSavaPath + "Tech\\" + NodeName;
                   // The Tech subfolder path named by NodeName is tried first, then the built file
                   // name directly under TemplateSavaPath. If neither exists, OpenRead throws.
                   if (!File.Exists(fpath))
                   {
                    //新模式应该存储在Tech文件夹下
                    //是在为兼容老版本的模式，老版本存储在外面
                       fpath = TBContext.TemplateSavaPath + TechFileName;
                   }
                   FileStream fsTech = new FileInfo(fpath).OpenRead();
                    btsZipPDF = new byte[fsTech.Length];
                    fsTech.Read(btsZipPDF, 0, Convert.ToInt32(fsTech.Length));
                    fsTech.Close();
            }
            if (btsZipPDF != null)
                
            {
                // An empty BiaoShuPath selects the embedded mode.
                if (string.IsNullOrEmpty(BiaoShuPath))
                {
                    fileName = FileOpi.GetAvailableFileName(TempPath + "\\" + TechFileName);
                    File.WriteAllBytes(fileName, btsZipPDF);
                    // Signing happens only when the context reports a certificate and EpCertInit
                    // returns non-zero; otherwise filesign stays empty.
                    if (TBContext.IsHaveCAZhengShu && AlvoRioCA.EpCertInit(0, "", "") != 0)
                    {
                        filesign = AlvoRioCA.SignFile(fileName, AlvorioCAType.EpCreateTBFileHashMode.EpCreateTBFileHashModeStd);
                    }
                    // The written file is zipped into the cleaned NodeName plus .Zip under
                    // TempPath at level 6. The base64 of that zip, not of the raw file, becomes
                    // BinFile.
                    string tmpPath = TempPath + "\\" + ComFunction.ReplaceFileName(NodeName) + ".Zip";
                    TBContext.ZipFile.MakeZipFile(TempPath + "\\", new string[] { fileName }, tmpPath, 6, "", "", true);
                    fileName = tmpPath;
                    btsZipPDF = File.ReadAllBytes(fileName);
                    if (btsZipPDF != null)
                    {
                        bin = Convert.ToBase64String(btsZipPDF);                        
                    }
                }
                else
                {
                    // In file mode the raw bytes are written into the package folder under the
                    // name FileOpi.GetAvailableFileName returns, and BinFile stays empty.
                    fileName = FileOpi.GetAvailableFileName(BiaoShuPath + "\\" + TechFileName);
                    File.WriteAllBytes(fileName, btsZipPDF);
                    bin = "";                    
                    hashFile = AlvoRioCA.HashFile(fileName);
                    string storedEhash = dvwPDF[0]["Ehash"].ToString();
                    // A mismatch with the stored Ehash only shows an error; the entry is still
                    // built with the newly computed hash.
                    if (!string.IsNullOrEmpty(storedEhash) && storedEhash != hashFile)
                    {
                        MsgBox.ShowError("请重新导入技术标文件，检查出文件有问题！");
                    }

                }

               
            }
            XmlElement childNode = MainXML.CreateElement(xmlnodetype);

            childNode.Attributes.Append(CreateAttrib(MainXML, "Xh", "1"));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileName", NodeName));
            childNode.Attributes.Append(CreateAttrib(MainXML, "TBFileLx", TBFileLx));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileType", dvwPDF[0]["FileType"]));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileCatalog", nFileCatalog));
            // FileSignature holds filesign only when a certificate is present. File mode never
            // signs, so there it is empty.
            if (TBContext.IsHaveCAZhengShu)
            {
                childNode.Attributes.Append(CreateAttrib(MainXML, "FileSignature", filesign));
                childNode.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", AlvoRioCA.GetCertConext()));

            }
            else
            {
                childNode.Attributes.Append(CreateAttrib(MainXML, "FileSignature", ""));
                childNode.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", ""));
            }
            childNode.Attributes.Append(CreateAttrib(MainXML, "BinFile", bin));
            // Ehash and TenderName are written only in file mode. TenderName is the name actually
            // written, which may differ from TechFileName.
            if (!string.IsNullOrEmpty(BiaoShuPath))
            {
                childNode.Attributes.Append(CreateAttrib(MainXML, "Ehash", hashFile));
                childNode.Attributes.Append(CreateAttrib(MainXML, "TenderName", Path.GetFileName(fileName)));
            }
            return childNode;
        }


        /// <summary>
        /// Variant of CreatXMLTech used for NodeType 4 nodes in the DisplayType 1 branch. It
        /// supports only the pdf, dwg and dwf extensions and uses a three-step disk fallback that
        /// throws when all steps fail. It never signs, writes placeholder signature values when
        /// there is no certificate, and adds a SignatureType attribute.
        /// </summary>
        protected virtual XmlElement CreatTechOtherXMLElt1(XmlDocument MainXML, string NodeName, string FileName, string nFileCatalog, string TBFileLx, string BiaoShuPath = "")
        {
            string fileName = "";
            string filesign = "";
            string bin = "";
            string xmlnodetype = "TBFiles";

            DataView dvwPDF = TBContext.ProjectFileInfo.ExecuteDataView("select * from TechPDFFile where FileName = '" + (FileName ?? "").Replace("'", "''") + "'");
            if (dvwPDF.Count == 0) return null;
            string TechFileName = ComFunction.ReplaceFileName(NodeName) + ".pdf";
            if (dvwPDF[0]["FileType"].ToString() == "2")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".dwg";
            }
            else if (dvwPDF[0]["FileType"].ToString() == "3")
            {
                TechFileName = ComFunction.ReplaceFileName(NodeName) + ".dwf";
            }
            string hashFile = "";

            byte[] btsZipPDF = dvwPDF[0]["PDFFile"] as byte[];
            if (btsZipPDF == null || btsZipPDF.Length == 0)
            {
                //兼容新旧模式下 Techtemplate存储的内容
                string fpath = TBContext.TemplateSavaPath + "Tech\\" + NodeName;
				   // The first disk fallback is the Tech subfolder path named by NodeName under
				   // TemplateSavaPath; the later ones look under saveData in the template path.
				   if (!File.Exists(fpath))
				   {
					   // The second fallback uses the stored file name with the extension of the
					   // built name.
					   fpath = TBContext.GetTemplatePath() + @"\saveData\Tech\" + FileName + Path.GetExtension(TechFileName);
					   if (!File.Exists(fpath))
					   {
						   fpath = TBContext.GetTemplatePath() + @"\saveData\" + TechFileName;
						   if (!File.Exists(fpath))
						   {
							   throw new Exception("技术标文件【" + TechFileName + "】存在问题，请重新导入");
						   }
					   }
				   }
                FileStream fsTech = new FileInfo(fpath).OpenRead();
                btsZipPDF = new byte[fsTech.Length];
                fsTech.Read(btsZipPDF, 0, Convert.ToInt32(fsTech.Length));
                fsTech.Close();
            }
            if (btsZipPDF != null)
            {
                // Same two modes as CreatXMLTech, except that nothing is signed before zipping, so
                // filesign is never set in this method.
                if (string.IsNullOrEmpty(BiaoShuPath))
                {
                    fileName = FileOpi.GetAvailableFileName(TempPath + "\\" + TechFileName);
                    File.WriteAllBytes(fileName, btsZipPDF);

                    string tmpPath = TempPath + "\\" + ComFunction.ReplaceFileName(NodeName) + ".Zip";
                    TBContext.ZipFile.MakeZipFile(TempPath + "\\", new string[] { fileName }, tmpPath, 6, "", "", true);
                    fileName = tmpPath;
                    btsZipPDF = File.ReadAllBytes(fileName);
                    if (btsZipPDF != null)
                    {
                        bin = Convert.ToBase64String(btsZipPDF);
                    }
                }
                else
                {
                    fileName = FileOpi.GetAvailableFileName(BiaoShuPath + "\\" + TechFileName);
                    File.WriteAllBytes(fileName, btsZipPDF);
                    bin = "";
                    hashFile = AlvoRioCA.HashFile(fileName);
                    string storedEhash = dvwPDF[0]["Ehash"].ToString();
                    if (!string.IsNullOrEmpty(storedEhash) && storedEhash != hashFile)
                    {
                        MsgBox.ShowError("请重新导入技术标文件，检查出文件有问题！");
                    }

                }
            }
            XmlElement childNode = MainXML.CreateElement(xmlnodetype);

            childNode.Attributes.Append(CreateAttrib(MainXML, "Xh", "1"));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileName", NodeName));
            childNode.Attributes.Append(CreateAttrib(MainXML, "TBFileLx", TBFileLx));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileType", dvwPDF[0]["FileType"]));
            childNode.Attributes.Append(CreateAttrib(MainXML, "FileCatalog", nFileCatalog));
            if (TBContext.IsHaveCAZhengShu)
            {
                childNode.Attributes.Append(CreateAttrib(MainXML, "FileSignature", filesign));
                childNode.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", AlvoRioCA.GetCertConext()));

            }
            else
            {
                // Without a certificate, both signature attributes get the base64 of fixed literal
                // text instead of the empty values CreatXMLTech writes.
                childNode.Attributes.Append(CreateAttrib(MainXML, "FileSignature", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("AlvorioFileSignature"))));
                childNode.Attributes.Append(CreateAttrib(MainXML, "PbSignatureKey", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("AlvorioSignatureKey"))));
            }
            childNode.Attributes.Append(CreateAttrib(MainXML, "BinFile", bin));
            if (!string.IsNullOrEmpty(BiaoShuPath))
            {
                childNode.Attributes.Append(CreateAttrib(MainXML, "Ehash", hashFile));
                childNode.Attributes.Append(CreateAttrib(MainXML, "TenderName", Path.GetFileName(fileName)));
            }
            // SignatureType is copied from the TechPDFFile row as text.
            childNode.Attributes.Append(CreateAttrib(MainXML, "SignatureType", dvwPDF[0]["SignatureType"].ToString()));
            return childNode;
        }

        /// <summary>
        /// Writes the qdz form of the economic bid. It adds a JingJiBiao element with DataType qdz
        /// under the root, deletes any earlier 投标清单.qdz in JingJibiao, and returns the bid price.
        /// KBYLB must not be null on the fallback path, because its DefaultView is enumerated.
        /// </summary>
        protected string ComBineJingJiBiao30_BZ(XmlDocument MainXML, XmlNode rootXML, byte[] bts, DataTable KBYLB)
        {
            TBContext.FireDoProcess("整合经济标", 30M);
            XmlNode childNode = MainXML.CreateElement("JingJiBiao");           
            XmlElement tempNode = MainXML.CreateElement("JingJiBiao");
            tempNode.Attributes.Append(CreateAttrib(MainXML, "DataType", "qdz"));
            rootXML.AppendChild(tempNode);
            string outPath = TempPath + "\\JingJibiao";
            if (!Directory.Exists(outPath))
            {
                Directory.CreateDirectory(outPath);
            }
            string tbqdPath = TempPath + "\\JingJibiao\\投标清单.qdz";
            if (File.Exists(tbqdPath))
            {
                File.Delete(tbqdPath);
            }
            // When the saved original list exists, the encrypted list is copied into the package
            // and the price is read from the original list through GetTBZJ.
            if (File.Exists(TBContext.GetTemplatePath() + "\\saveData\\投标原始清单"))
            {
                File.Copy(TBContext.GetTemplatePath() + "\\saveData\\投标原始加密清单", tbqdPath, true);
                return GetTBZJ(TBContext.GetTemplatePath() + "\\saveData\\投标原始清单");
            }
            string zj = "";
            // Otherwise the price is the value of the last 投标总价 row in KBYLB, or empty if there is
            // none.
            foreach (DataRowView drv in KBYLB.DefaultView)
            {
                if (drv["key"].ToString() == "投标总价")
                {
                    zj = drv["value"].ToString();
                }
            }
            return zj;
        }
        /// <summary>
        /// Chooses how the economic bid enters the package. DQBinZhou qdz projects with XMType
        /// other than 2 copy a list file into JingJibiao, DYSLZB templates write the given bytes as
        /// Echo.xml, and everything else uses the base method. The return value is the price that
        /// CreatXMLFilesV30 hashes.
        /// </summary>
        protected override string ComBineJingJiBiao30(XmlDocument MainXML, XmlNode rootXML, byte[] bts, DataTable KBYLB)
        {
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TBContext.BasicDB.EconTBFileFilter.ToLower() == "qdz" && TBContext.ProjectFileInfo.CurrentProject.XMType != "2")
            {
                TBContext.FireDoProcess("整合经济标", 30M);
                XmlNode childNode = MainXML.CreateElement("JingJiBiao");
                XmlElement tempNode = MainXML.CreateElement("JingJiBiao");
                tempNode.Attributes.Append(CreateAttrib(MainXML, "DataType", "qdz"));
                rootXML.AppendChild(tempNode);
                string outPath = TempPath + "\\JingJibiao";
                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);
                }
                string tbqdPath = TempPath + "\\JingJibiao\\投标清单.qdz";
                if (File.Exists(tbqdPath))
                {
                    File.Delete(tbqdPath);
                }
                // Prefers the saved encrypted list, otherwise copies the file registered under
                // type 990. The delete above lets File.Copy run without the overwrite flag.
                if (File.Exists(TBContext.GetTemplatePath() + "\\saveData\\投标原始加密清单"))
                {
                    File.Copy(TBContext.GetTemplatePath() + "\\saveData\\投标原始加密清单", tbqdPath);                    
                }
                else
                {
                    string FilePath1 = "";
                    FilePath1 = TBContext.ProjectFileInfo.GetFilePathByFileType("990", out FilePath1, 0);
                    File.Copy(FilePath1, tbqdPath);
                }
                // With list bytes present, the price is read from the type 330 file via GetTBZJ,
                // which opens it as an Access database for these projects. Without bytes, the last
                // 投标总价 row of KBYLB is used.
                if (bts != null)
                {
                    string FilePath = "";
                    FilePath = TBContext.ProjectFileInfo.GetFilePathByFileType("330", out FilePath, 0);
                    return GetTBZJ(FilePath);
                }
                else
                {
                    string zj = "";
                    foreach (DataRowView drv in KBYLB.DefaultView)
                    {
                        if (drv["key"].ToString() == "投标总价")
                        {
                            zj = drv["value"].ToString();
                        }
                    }
                    return zj;
                }                
            }
            else
            {
                // DYSLZB adds a JingJiBiao element without a DataType attribute and needs
                // non-empty bytes, which CreatXMLFilesV30 fetched under type 990.
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB")
                {
                    XmlElement tempNode = MainXML.CreateElement("JingJiBiao");
                    rootXML.AppendChild(tempNode);

                    if (bts == null || bts.Length == 0)
                    {
                        throw new Exception("您的清单可能有误，请您尝试重新导入！");
                        
                    }
                   
                    string outPath = TempPath + "\\JingJibiao";
                    if (!Directory.Exists(outPath))
                    {
                        Directory.CreateDirectory(outPath);
                    }
                    string fileEchoD = TempPath + "\\JingJibiao\\Echo.xml";
                    if (File.Exists(fileEchoD))
                    {
                        File.Delete(fileEchoD);
                    }
                    // Echo.xml is rewritten on each run and then passed to GetTBZJ, which for
                    // DYSLZB decompresses it before reading the price.
                    File.WriteAllBytes(fileEchoD, bts);
                    return GetTBZJ(fileEchoD);
                }
                // Other areas and templates keep the base behaviour.
                return base.ComBineJingJiBiao30(MainXML, rootXML, bts, KBYLB);
            }
        }

        /// <summary>
        /// Reads the bid price from a list file whose format depends on the project. The branches
        /// are tested in order, so a DQBinZhou project may match one of the first two before the
        /// template-code check is reached.
        /// </summary>
        public override string GetTBZJ(string strFilePath)
        {
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TBContext.BasicDB.EconTBFileFilter.ToLower() == "qdz" && TBContext.ProjectFileInfo.CurrentProject.XMType!="2")
            {
                string TBZJ = "";
                // For qdz projects the file is opened as an Access 2007 database. The connection
                // is closed right after h_ProjectOrg is loaded, and the filtering runs on the
                // in-memory table.
                DB DBObj = new DB(Connection.GetConnectionString_Access2007(strFilePath), ProviderType.Access);
                DataTable dtProjectOrg = DBObj.ExecuteDataView("select * from h_ProjectOrg").Table;
                DBObj.CloseConn();
                // Takes Sum_ZJ from the first row with bStatus '0'; if there is no such row, the
                // price is empty.
                DataRow[] drsProjectOrg = dtProjectOrg.Select("bStatus='0'");
                if (drsProjectOrg.Length > 0)
                {
                    TBZJ = drsProjectOrg[0]["Sum_ZJ"].ToString();
                }
                return TBZJ;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                string TBZJ = "";
                XmlDocument xDoc = new XmlDocument();
                // With XmlResolver set to null, Load does not resolve external resources. The
                // price is the Tbzj attribute of the root JingJiBiao element.
                xDoc.XmlResolver = null;
                xDoc.Load(strFilePath);
                XmlNode node = xDoc.SelectSingleNode("JingJiBiao");
                TBZJ = node.Attributes["Tbzj"].Value.ToString();
                return TBZJ;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                string TBZJ = "";
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                string decFulltmpPath = TBContext.TemplateTmpPath + "解密清单.xml";               
               
                try
                {
                    // The file is decompressed with DotZLib to a fixed file under TemplateTmpPath,
                    // and Tbzj is read from /JingJiBiao/TouBiaoXx in the result.
                    DelSole.DotZLibCompressor.DotZLib.Decompress(strFilePath, decFulltmpPath);
                    xDoc.Load(decFulltmpPath);
                    
                    TBZJ = xDoc.SelectSingleNode("/JingJiBiao/TouBiaoXx").Attributes["Tbzj"].Value;                    
                }
                catch
                {
                    // Any failure, including a missing node or attribute, is logged and yields an
                    // empty price.
                    Golobal.Log.Info("清单报价获取出错！");
                    TBZJ = "";
                }
                return TBZJ;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
            {
                // This branch applies to a single project code and reads the list from the tmp
                // folder under the template path, ignoring strFilePath.
                XmlReader reader = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                // Fragment conformance lets the reader accept content without a single root, and
                // whitespace and comments are skipped.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;                
                string TBZJ = "";
                try
                {
                    
                    reader = XmlReader.Create(TBContext.GetTemplatePath() + "\\tmp\\" + "投标原始清单", settings); ;
                    // If no TouBiaoXx element exists, the reader ends past the content, no
                    // attribute is found and the price stays empty.
                    reader.ReadToFollowing("TouBiaoXx");
                    
                    NameValueCollection myAttribCollection = new NameValueCollection();

                    // Walks the attributes of TouBiaoXx and stops at Tbzj.
                    while (reader.MoveToNextAttribute())
                    {
                        if (reader.Name == "Tbzj")
                        {
                            TBZJ = reader.Value == null ? "" : reader.Value;
                            break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Read errors are logged, and the price found so far (or empty) is returned;
                    // the finally block always closes the reader.
                    Golobal.Log.Error("报价读取失败", ex);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
                return TBZJ;
            }
            else
            {
                return base.GetTBZJ(strFilePath);
            }
        }


        /// <summary>
        /// For DQBinZhou, builds a TBNetFileInfo element with one TBDWInfo child per QyXinYongList
        /// row that has Isnode 0, ordered by Id. Each child is filled from related tables using
        /// that row's Guid; other areas use the base method. With no rows the element is returned
        /// empty, not null.
        /// </summary>
        protected override XmlElement CreatXMLNetFileInfo(XmlDocument MainXML)
        {
           if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                XmlElement TBNetFileInfo = MainXML.CreateElement("TBNetFileInfo");
                //投标单位
                DataView dvw_QyXinYongList = null;
                XmlNode TBDwInfoNode = null;
                string DwGuid = "";
                dvw_QyXinYongList = TBContext.ProjectFileInfo.ExecuteDataView("select * from QyXinYongList where Isnode=0 order by Id ");
                for (int i = 0; i < dvw_QyXinYongList.Count; i++)
                {
                    TBDwInfoNode = MainXML.CreateElement("TBDWInfo");
                    TBDwInfoNode.Attributes.Append(CreateAttrib(MainXML, "DWName", dvw_QyXinYongList[i]["DwName"].ToString()));
                    TBDwInfoNode.Attributes.Append(CreateAttrib(MainXML, "DWGuid", dvw_QyXinYongList[i]["Guid"].ToString()));

                    DwGuid = dvw_QyXinYongList[i]["Guid"].ToString();

                    XmlElement XMLeleTBDwInfoNode = (XmlElement)TBDwInfoNode;
                    // Each call gets the same company Guid together with a table name and a column
                    // name.
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyAQSCList", "RYName");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyCaiWuList", "Year");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyPMList", "PMName");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyQiTaList", "ZhengName");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyQtTBCLZMList", "remark");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QySuSongList", "remark");
                    // QyXinYongList itself goes through GenNetFileInfo7 instead of GenNetFileInfo.
                    GenNetFileInfo7(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyXinYongList", "DWName");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyXinYuList", "huojiangmc");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyXMManageList", "Name");
                    // QyYeJiList is processed twice, with the extra argument "0" and then "1".
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyYeJiList", "XMname","0");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyYeJiList", "XMname", "1");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyZaiJianXMList", "XMMC");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyZCZJSList", "Name");
                    GenNetFileInfo(MainXML, XMLeleTBDwInfoNode, DwGuid, "QyZJLGCSList", "Name");
                    TBNetFileInfo.AppendChild(TBDwInfoNode);                    
                }
                return TBNetFileInfo;
            }
           else
           {
               return base.CreatXMLNetFileInfo(MainXML);
           }
        }

     }
}
