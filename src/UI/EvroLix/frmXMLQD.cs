/*
 * Overrides a base upload form to import a bid bill-of-quantities file, validate it, preview its
 * top-level entries in a grid, render it to PDF and delete it again, with branches per region
 * value (DQInfo/AreaName), project type (XMType) and template code (UseZBTempCode). toolAdd_Click
 * chooses the file filter from the stored tender list, then unpacks or decompresses the picked
 * file into a working path in filePath. It runs region checks, fills the grid through InitDataGrid
 * and saves the working and original files into the project store. toolBtnSCQD_Click later reads
 * that saved state, runs XSDCheckQD and converts through QDPDFWriterDlg.dll, loaded by reflection
 * in ConvertXML2PDF or ConvertXML2PDF_DZ. ShowLoad must run first: it restores filePath and the
 * cover and description PDF paths, and it creates the DZexcelQDImportPanel through
 * InitExcelQDPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.qqd;
using System.Data;
using System.Xml;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.Offer.QingDan;
using AlvorioWinLib.Common;
using DelSole.DotZLibCompressor;
using Alvorio.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorveRex.UI.EvroLix
{
    /// <summary> 山东清单上传页面类，用于投标清单的上传、PDF转换、清单文件XML校验等操作 </summary>
    [TBUIAttribute("3", true)]
    public class frmXMLQD : TorveRex_UI.QDManage.frmXMLQD
    {
        /// <summary>
        /// Tab page that hosts an embedded CheckBSForm for DQBinZhou. ShowLoad creates it, and
        /// every DQBinZhou import in toolAdd_Click removes, disposes and recreates it.
        /// </summary>
        protected TabPage tabCheck;
        /// <summary>
        /// Native function from StringCal.Dll. Its return value is a pointer that toolAdd_Click
        /// reads as an ANSI string with Marshal.PtrToStringAnsi during the DQZiBo authorisation
        /// check.
        /// </summary>
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(string content);

        /// <summary>

        /// 不支持在此转换PDF，提示到清单页面进行转换

        /// </summary> 
        public override void ConvertToPDF()
        {
            // Every call throws, so any caller of ConvertToPDF on this form must be ready to catch
            // the exception and show its message.
            throw new Exception("请您到清单页面进行转换！");
        }

        /// <summary> tbQDZpath 【字符串型】 招标清单 </summary>
        protected string tbQDZpath;

        /// <summary> DZSLQDPath 【字符串型】 电子水利 </summary>
        protected string DZSLQDPath;

        /// <summary>
        /// Created only by InitExcelQDPanel for template codes DZSDGSGZBWJ, DYSLZB and LYSLSG, and
        /// null for every other project. The DZ handlers and toolBtnSCQD_Click read it only under
        /// those same codes.
        /// </summary>
        private ExcelQDImportPanel DZexcelQDImportPanel;

        /// <summary>

        /// 导入清单

        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        protected override void toolAdd_Click(object sender, EventArgs e)
        {
            // Keeps the path the user picked, even after filePath is switched to an unpacked copy.
            // It is stored as the 投标原始加密清单 record (type 990) and passed to CheckBS for DQBinZhou
            // projects whose XMType is not 2.
            String tbQDFile = "";
            // Set only on the DQBinZhou qdz route, to the tender bytes written at zbTmpPath. On
            // every other route it stays empty.
            String zbQDZFile = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "打开";
            // The default extension comes from BasicDB.EconTBFileFilter. XMType 3, 2 and 5 replace
            // it with xml, gltb and bztdzltb, and these values exclude each other, so at most one
            // override applies.
            String fileExt = TBContext.BasicDB.EconTBFileFilter;

            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "3")
            {
                fileExt = "xml";
            }
            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                fileExt = "gltb";
            }
            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
            {
                fileExt = "bztdzltb";
            }
            // For example, XMType "2" yields the filter "清单文件(*.gltb)|*.gltb". For the regions
            // listed below, the tender-based block can still replace this filter before the dialog
            // opens.
            dlg.Filter = "清单文件(*."+fileExt+")|*." + fileExt;
            dlg.Multiselect = false;
            // Base path with no extension. The DQBinZhou qdz route appends ".qdz" before writing
            // the tender bytes here, and later points it at the tender's unpacked .mdb.
            String zbTmpPath = TBContext.GetTemplatePath() + "\\tmp\\招标工程量清单";
            // Stays empty unless the filter block below loads the tender XML into it. The
            // DQWeiFang GuiZ check further down tests whether it has a root.
            XmlDocument doc = new XmlDocument();
            // Only these region values derive the filter from the stored tender list. All other
            // regions open the dialog with the filter set above.
            if (TBContext.DQInfo == "DQGuangRao" || TBContext.DQInfo == "DQSDGGZY" || TBContext.DQInfo == "DQLiaoCheng" || TBContext.DQInfo == "DQZiBo" || TBContext.DQInfo == "DQLinZi" || TBContext.DQInfo == "DQWeiFang"
                || TBContext.DQInfo == "EvroLixDZ" || TBContext.DQInfo == "DQTaiAn"
                || TBContext.DQInfo == "DQDongYing"
                || TBContext.DQInfo == "DQLinYi" || TBContext.DQInfo == "DQZaoZhuang"
                  || TBContext.DQInfo == "DQTaiAnNew"|| TBContext.DQInfo == "DQRiZhao")
            {
                int num;
                // num is the highest ZBDYTimes in TBFiles. It selects the newest type-911 record
                // both for the path lookup and for the FileName query built next.
                num = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                String ZBDYTimes;
                String zbPath = "";
                // zbPath is the stored path of the file of type 911 for round num. Whether that
                // file exists on disk decides between the tender file and the PBZB.xml fallback
                // below.
                zbPath = TBContext.ProjectFileInfo.GetFilePathByFileType("911", out ZBDYTimes, num);
                string strSql1 = "select FileName from TBFiles where FileType=911 ";
                // When num is 0, rows whose ZBDYTimes is null count as round 0 as well. The query
                // then reads "... FileType=911  and (ZBDYTimes=0 or ZBDYTimes is null)  order by
                // ZBDYTimes desc".
                if (num == 0)
                {
                    strSql1 = strSql1 + " and (ZBDYTimes=" + num + " or ZBDYTimes is null) ";
                }
                else
                {
                    strSql1 = strSql1 + " and ZBDYTimes=" + num + " ";

                }
                strSql1 = strSql1 + " order by ZBDYTimes desc";
                // The suffix of the stored tender's FileName picks a zip-style bid format per
                // area: zbzb gives zbtb for DQZiBo, wfzb gives wftb for DQWeiFang, and rzzb gives
                // rztb for DQRiZhao. These three routes leave doc empty.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" && File.Exists(zbPath) && TBContext.ProjectFileInfo.ExecuteToString(strSql1).ToLower().EndsWith("zbzb"))
                {
                    dlg.Filter = "清单文件(*.zbtb)|*.zbtb";
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" && File.Exists(zbPath) && TBContext.ProjectFileInfo.ExecuteToString(strSql1).ToLower().EndsWith("wfzb"))
                {
                    dlg.Filter = "清单文件(*.wftb)|*.wftb";
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao" && File.Exists(zbPath) && TBContext.ProjectFileInfo.ExecuteToString(strSql1).ToLower().EndsWith("rzzb"))
                {
                    dlg.Filter = "清单文件(*.rztb)|*.rztb";
                }
                else
                {
                    // The stored tender is decompressed with DotZLib into 解密清单.xml. If that
                    // throws, the empty catch keeps zbPath on the stored file and doc loads it
                    // unchanged, so a tender stored as plain XML is read directly.
                    if (File.Exists(zbPath))
                    {
                        String tmpPath = "";
                        tmpPath = TBContext.TemplateTmpPath + "解密清单.xml";
                        try
                        {
                            DelSole.DotZLibCompressor.DotZLib.Decompress(zbPath, tmpPath);
                            zbPath = tmpPath;
                        }
                        catch
                        {

                        }
                        doc.Load(zbPath);
                    }
                    else
                    {
                        // With no stored tender on disk, the template PBZB.xml is used. Its
                        // /XiangMuInfo/JingJiBiao element is taken before RemoveAll clears the
                        // document and is then appended back as the new root. This gives doc the
                        // same /JingJiBiao root shape as a decompressed tender.
                        doc.Load(TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");

                        XmlNode node = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                        doc.RemoveAll();
                        doc.AppendChild(node);
                    }
                    // Template codes are checked before the tender version. A matching code
                    // decides the filter whatever Version the tender root carries.
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB"
                        || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                    {
                        dlg.Filter = "清单文件(*.sdgltb)|*.sdgltb";
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ"|| TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                    {
                        // The project setting 水利清单接口版本 equal to "2.0" selects gbtb. Any other
                        // value selects sdsltb.
                        if (TBContext.ProjectFileInfo.GetProjectInforEx("水利清单接口版本").Equals("2.0"))
                        {
                            dlg.Filter = "清单文件(*.gbtb)|*.gbtb";
                        }
                        else
                        {
                            dlg.Filter = "清单文件(*.sdsltb)|*.sdsltb";
                        }
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYGLJYGCS")
                    {
                        dlg.Filter = "清单文件(*.sdgltb)|*.sdgltb";
                    }
                    else if (TBContext.DQInfo == "DQGuangRao")
                    {
                        // For DQGuangRao a missing Version attribute only shows an advice message
                        // and keeps the earlier filter. Versions 1.0/2.0 map to sdtb, 3.0/3.1 to
                        // sdtbx and 4.0 to sdtbqx; any other value also keeps the earlier filter.
                        if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"] != null)
                        {
                            if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("1.0")
                    || doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("2.0"))
                            {
                                dlg.Filter = "清单文件(*.sdtb)|*.sdtb";
                            }
                            else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.0")
                            || doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.1"))
                            {
                                dlg.Filter = "清单文件(*.sdtbx)|*.sdtbx";
                            }
                            else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.0"))
                            {
                                dlg.Filter = "清单文件(*.sdtbqx)|*.sdtbqx";
                            }
                        }
                        else
                        {
                            MsgBox.ShowInformation("未找到招标清单，无法判断清单版本，建议您使用答疑文件新建工程");
                        }

                    }
                    else
                    {
                        // For the other listed regions, Version 1.0 or 2.0 maps to sdtb and 3.0,
                        // 3.1 or 3.2 maps to sdtbx. Versions 4.0 and 4.1 choose by area below. For
                        // example, a 4.1 tender in DQWeiFang gives wftb, and in an area not named
                        // there gives sdtbqx.
                        if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("1.0")
                            || doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("2.0"))
                        {
                            dlg.Filter = "清单文件(*.sdtb)|*.sdtb";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.0")
                            || doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.1")
                            || doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.2"))
                        {
                            dlg.Filter = "清单文件(*.sdtbx)|*.sdtbx";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.0"))
                        {
                            // Same area mapping as for 4.1 below: DQZiBo gives zbtb, DQRiZhao
                            // rztb, DQWeiFang wftb, and any other area sdtbqx.
                            if(TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
                            {
                                dlg.Filter = "清单文件(*.zbtb)|*.zbtb";
                            }
                            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao")
                            {
                                dlg.Filter = "清单文件(*.rztb)|*.rztb";
                            }
                            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
                            {
                                dlg.Filter = "清单文件(*.wftb)|*.wftb";
                            }
                            else
                            {
                                dlg.Filter = "清单文件(*.sdtbqx)|*.sdtbqx";
                            }
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.1"))
                        {
                            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
                            {
                                dlg.Filter = "清单文件(*.zbtb)|*.zbtb";
                            }
                            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao")
                            {
                                dlg.Filter = "清单文件(*.rztb)|*.rztb";
                            }
                            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
                            {
                                dlg.Filter = "清单文件(*.wftb)|*.wftb";
                            }
                            else
                            {
                                dlg.Filter = "清单文件(*.sdtbqx)|*.sdtbqx";
                            }
                        }
                    }
                }
            }
            // All import work happens only after the user confirms a file. Cancelling leaves
            // filePath, the grid and the stored files untouched.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Holds the text returned by CheckHashQD. It is used only to decide whether the
                // import may go on.
                string strXmlQDB = "";
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ"
                    || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                {
                    CheckHashQD QdCkSl = new CheckHashQD();
                    // For the three codes DZSDGSGZBWJ, DYSLZB and LYSLSG, GetXmlFromFile with mode
                    // 2 must return non-empty text. Otherwise the import ends with no message from
                    // this method.
                    strXmlQDB = QdCkSl.GetXmlFromFile(dlg.FileName, 2);
                     if(string.IsNullOrEmpty(strXmlQDB))
                    {
                        return;
                    }
                     // DYSLZB and LYSLSG save the picked file as type 990 straight away. The
                     // common tail at the end of the method saves tbQDFile under the same name and
                     // type again.
                     if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                    {
                        //保存加密清单原始清单xml，用于答疑对标使用
                        TBContext.ProjectFileInfo.SaveFile("投标原始加密清单", this.FileCatalog, dlg.FileName, "990", "");
                    }
                    
                    
                }
                // tbQDFile and tbQDZpath keep the picked path. filePath is the working path that
                // later branches replace with an unpacked file, and it is what the grid shows and
                // what gets saved. tbQDZpath outlives this call and is read by toolBtnSCQD_Click
                // for DQBinZhou.
                tbQDFile = dlg.FileName;
                tbQDZpath = dlg.FileName;
                filePath = dlg.FileName;
                // The qdz route applies only to DQBinZhou and a file ending in QDZ, compared in
                // upper case.
                if (TBContext.DQInfo == "DQBinZhou" && filePath.ToUpper().EndsWith("QDZ"))
                {
                    zbTmpPath += ".qdz";

                    // The bid version comes from the external QDVersion.Version. GetQDVersion
                    // returns "0" when the DLL is missing, which fails the 0020/0026/0028 test and
                    // shows the warning.
                    string tbVer = GetQDVersion(TBContext, filePath, "Version");
                    if (TBContext.DQInfo == "DQBinZhou")
                    {
                        if (tbVer != "0020" && tbVer != "0026" && tbVer != "0028")
                        {
                            MsgBox.ShowWarning("清单版本号不符合，请联系您使用的造价软件公司！");
                            return;
                        }
                    }
                    if (TBContext.DQInfo == "DQRiZhao")
                    {
                        // GCLX must be "03". For "01" and "02" the warning names the list type;
                        // any other code leaves the name empty in the message.
                        string typeStr = GetQDVersion(TBContext, filePath, "GCLX");
                        if (typeStr != "03")
                        {
                            string typeStrName = "";
                            
                            switch (typeStr)
                            {
                                case "01":
                                    typeStrName = "招标清单";
                                    break;
                                case "02":
                                    typeStrName = "投标清单";
                                    break;
                                default:
                                    typeStrName = "";
                                    break;

                            }
                            MsgBox.ShowWarning("当前上传的清单类型为：" + typeStrName + "，请上传正确的投标清单！");
                            return;
                        }
                    }
                    
                    
                    byte[] zbBytes = null;
                    // The tender bytes come from the newest type-99 row. A database null passes
                    // the != null test but becomes null through the 'as byte[]' cast, which sends
                    // control to the PBZB.xml fallback.
                    System.Data.DataView dv = TBContext.ProjectFileInfo.ExecuteDataView("select BinFile,RealName from TBFiles  where FileType=99 order by ZBDYTimes desc");
                    if (dv.Count != 0 && dv[0]["BinFile"] != null)
                    {
                        zbBytes = dv[0]["BinFile"] as byte[];
                    }
                    if (zbBytes == null)
                    {//另取投标数据
                        // Fallback source: PBZB.xml in the saved-template folder named by
                        // UseZBFileGuid. The JingJiBiao node is looked up under XiangMuInfo first
                        // and then at the root, and its inner text is Base64-decoded into the
                        // tender bytes.
                        XmlDocument zbDoc = new XmlDocument();
                        zbDoc.Load(TBContext.TemplateSavaPath + TBContext.ProjectFileInfo.CurrentProject.UseZBFileGuid + "\\PBZB.xml");
                        XmlNode zbNode = zbDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                        if (zbNode == null)
                        {
                            zbNode = zbDoc.SelectSingleNode("/JingJiBiao");
                        }
                        if (zbNode != null)
                            zbBytes = System.Convert.FromBase64String(zbNode.InnerText);
                    }


                    // Any old tender copy is removed before the null check. A failed lookup
                    // therefore leaves no stale tender at zbTmpPath.
                    if (File.Exists(zbTmpPath))
                    {
                        File.Delete(zbTmpPath);
                    }
                    // Writes the tender bytes to a fixed temporary path so the external reader can
                    // take a file path. If neither the database nor PBZB.xml yielded bytes, the
                    // import stops.
                    if (zbBytes == null)
                    {
                        MsgBox.ShowError("招标清单不正确");
                        return;
                    }
                    File.WriteAllBytes(zbTmpPath, zbBytes);
                    zbQDZFile = zbTmpPath;
                    //检查投标清单版本与招标一致
                    string zbVer = GetQDVersion(TBContext, zbQDZFile, "Version");
                    if (zbVer != tbVer)
                    {
                        MsgBox.ShowError("清单不正确！\n原因：清单版本号与招标清单不一致");
                        return;
                    }
                    
                    
                    try
                    {
                        // The bid qdz is repacked by QDqdz.OutZip into 投标清单.zip. The files in
                        // 投标MDB清单 are deleted and the zip is extracted there. filePath then ends
                        // on the last .mdb that GetFiles returns; if none is found, it keeps the
                        // picked qdz path.
                        string qdzPath = TBContext.GetTemplatePath() + "\\tmp\\投标清单.zip";
                        QDqdz.OutZip(filePath, qdzPath);
                        string MdbPath = TBContext.GetTemplatePath() + "\\tmp\\投标MDB清单";
                        if (Directory.Exists(MdbPath))
                        {
                            DirectoryInfo MdbDir = new DirectoryInfo(MdbPath);
                            foreach (FileInfo oldFile in MdbDir.GetFiles())
                            {
                                System.IO.File.Delete(oldFile.FullName);
                            }
                        }
                        TBContext.ZipFile.UnZipFile(qdzPath, MdbPath, "");
                        DirectoryInfo dir = new DirectoryInfo(MdbPath);
                        foreach (FileInfo mdbFile in dir.GetFiles("*.mdb"))
                        {
                            filePath = mdbFile.FullName;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure while unpacking the bid stops the import before anything is
                        // saved, showing the exception message after the prefix.
                        MsgBox.ShowError("投标清单不正确"+ex.Message);
                        return;
                    }
                    try
                    {
                        // The old files in 招标MDB清单 are deleted first, so the .mdb found after
                        // extraction comes from this tender.
                        string qdzPath = TBContext.GetTemplatePath() + "\\tmp\\招标清单.zip";
                        string MdbPath = TBContext.GetTemplatePath() + "\\tmp\\招标MDB清单";
                        if (Directory.Exists(MdbPath))
                        {
                            DirectoryInfo MdbDir = new DirectoryInfo(MdbPath);
                            foreach (FileInfo oldFile in MdbDir.GetFiles())
                            {
                                System.IO.File.Delete(oldFile.FullName);
                            }
                        }
                        // The tender is unpacked the same way into a separate folder. zbTmpPath then
                        // points at its .mdb, which CheckBS receives for XMType 2.
                        QDqdz.OutZip(zbTmpPath, qdzPath);
                        TBContext.ZipFile.UnZipFile(qdzPath, MdbPath, "");
                        DirectoryInfo dir = new DirectoryInfo(MdbPath);
                        foreach (FileInfo mdbFile in dir.GetFiles("*.mdb"))
                        {
                            // As with the bid, the last .mdb found wins. If none is found,
                            // zbTmpPath stays on the written .qdz file.
                            zbTmpPath = mdbFile.FullName;
                        }
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError("招标清单不正确" + ex.Message);
                        return;
                    }
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.XMType != "5" && !filePath.ToLower().EndsWith("sdtbqx") && !filePath.ToLower().EndsWith("zbtb")
                    && !filePath.ToLower().EndsWith("rztb") && !filePath.ToLower().EndsWith("wftb"))
                {
                    // Covers every file except XMType 5 and the zip-packed sdtbqx, zbtb, rztb and
                    // wftb types. The file is DotZLib-decompressed into 清单.xml and becomes the
                    // working path. Unlike the tender decompression above, a failure here ends the
                    // import and is logged.
                    try
                    {
                        string tmpXmlPath = TBContext.GetTemplatePath() + "\\tmp\\清单.xml";
                        DelSole.DotZLibCompressor.DotZLib.Decompress(filePath, tmpXmlPath);
                        filePath = tmpXmlPath;
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError("清单不正确，请重新确认！");
                        Golobal.Log.Error("清单不正确:" + ex.Message);
                        return;
                    }
                }
                else if (filePath.ToLower().EndsWith("zbtb") || filePath.ToLower().EndsWith("wftb"))
                {
                    // zbtb and wftb files are zip archives. The folder tmpTBXml is emptied first,
                    // so the *.xml search after extraction only sees this file's contents.
                    string tbXmlDir = TBContext.GetTemplatePath() + "\\tmp\\tmpTBXml";
                    DirectoryOpi.TruncateDirPath(tbXmlDir, false);
                    FileStream fs = File.OpenRead(filePath);
                    Byte[] bytes = new byte[2];
                    fs.Read(bytes, 0, 2);
                    fs.Close();
                    // The first two bytes must equal 80 and 75 before the file is extracted. A
                    // file shorter than two bytes leaves zeros in the buffer and fails this test.
                    if (bytes[0] != 80 || bytes[1] != 75)
                    {
                        MsgBox.ShowError("清单不正确，请重新确认！");
                        return;
                    }
                    TBContext.ZipFile.UnZipFile(filePath, tbXmlDir, "");
                    DirectoryInfo dir = new DirectoryInfo(tbXmlDir);
                    // filePath becomes the last .xml found. If the archive holds none, filePath
                    // stays on the picked archive.
                    foreach (FileInfo xmlFile in dir.GetFiles("*.xml"))
                    {
                        filePath = xmlFile.FullName;
                    }
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
                    {
                        // DQZiBo only: SoftNum is read from the first /JingJiBiao/Dxgcxx/Dwgcxx
                        // node. When that node is absent, an empty string is still passed through
                        // StringSet.
                        XmlDocument docqd = new XmlDocument();
                        docqd.Load(filePath);
                        string softnum = "";
                        XmlNode gcsfxx = docqd.SelectSingleNode("/JingJiBiao/Dxgcxx/Dwgcxx");
                        if (gcsfxx != null)
                        {
                            softnum = gcsfxx.Attributes["SoftNum"].Value;
                        }
                        softnum = Marshal.PtrToStringAnsi(StringSet(softnum));
                        // The converted value must contain at least one of these entries as a
                        // substring, so extra text around an entry still passes.
                        string[] soft = new string[] {
                        "AlvorioSoft+888",
                        "FLYTSoft18142ZB",
                        "GlodonSoft18253ZB",
                        "HLSoft18475ZB",
                        "YTSoft18586ZB"
                    };
                        bool IsOk = false;
                        // The loop does not stop at the first match. It only ever sets IsOk to
                        // true, so one matching entry is enough.
                        foreach (string s in soft)
                        {
                            if (softnum.Contains(s))
                            {
                                IsOk = true;
                            }
                        }
                        // When no entry matches, the returned value is logged and the import stops
                        // before any save.
                        if (!IsOk)
                        {
                            MsgBox.ShowError("该清单文件未被授权导入，请联系您所使用的造价软件公司！");
                            Golobal.Log.Error("该清单文件未被授权导入:" + softnum);
                            return;
                        }
                    }
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang")
                    {
                        // DQWeiFang only: the GuiZ attribute of the tender root and the GuiZ
                        // attribute of the bid root must be equal.
                        string zbGuiZ = "";
                        string tbGuiZ = "";
                        string zbVersion = "";
                        // doc holds the tender only when the earlier filter block loaded it, and
                        // its version is then read from it. For the zbzb/wfzb route it stays
                        // empty, so the tender is unpacked again here.
                        XmlNode nodeJJB = doc.SelectSingleNode("/JingJiBiao");
                        if (nodeJJB == null)
                        {
                            // These steps repeat the tender lookup from the filter block. The
                            // stored 911 file is expected to be a zip, checked with the same
                            // two-byte test and extracted into tmpZBXml.
                            int num;
                            num = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                            String ZBDYTimes;
                            String zbPath = "";
                            zbPath = TBContext.ProjectFileInfo.GetFilePathByFileType("911", out ZBDYTimes, num);
                            string tmpPath = TBContext.GetTemplatePath() + "\\tmp\\tmpZBXml";
                            DirectoryOpi.TruncateDirPath(tmpPath, false);
                            FileStream zbFs = File.OpenRead(zbPath);
                            Byte[] zbBs = new byte[2];
                            zbFs.Read(zbBs, 0, 2);
                            zbFs.Close();
                            if (zbBs[0] != 80 || zbBs[1] != 75)
                            {
                                MsgBox.ShowError("清单不正确，请重新确认！");
                                return;
                            }
                            TBContext.ZipFile.UnZipFile(zbPath, tmpPath, "");
                            DirectoryInfo zbDir = new DirectoryInfo(tmpPath);
                            foreach (FileInfo xmlFile in zbDir.GetFiles("*.xml"))
                            {
                                zbPath = xmlFile.FullName;
                            }
                            // For this one GCBH value, XmlReader streams up to the first
                            // JingJiBiao element and reads GuiZ and Version from it without
                            // loading the whole file. A read error is logged and shown but does
                            // not stop the import. zbVersion then stays empty and the GuiZ
                            // comparison below is skipped.
                            if (TBContext.ProjectFileInfo.CurrentProject.GCBH== "JSGC-2019-LQ241-1")
                            {
                                XmlReader reader = XmlReader.Create(zbPath);
                                try
                                {
                                    while (reader.Read())
                                    {
                                        if (reader.NodeType == XmlNodeType.Element)
                                        {
                                            if (reader.Name == "JingJiBiao")
                                            {
                                                zbGuiZ = reader.GetAttribute("GuiZ");
                                                zbVersion = reader.GetAttribute("Version");
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Golobal.Log.Error("信息读取失败", ex);
                                    MsgBox.ShowError("信息读取失败");
                                }
                                finally
                                {
                                    reader.Close();
                                }
                            }
                            else
                            {
                                // Other projects load the tender fully into doc, so nodeJJB is no
                                // longer null when the GuiZ test below runs.
                                doc.Load(zbPath);
                                nodeJJB = doc.SelectSingleNode("/JingJiBiao");
                                zbVersion = nodeJJB.Attributes["Version"].Value;
                            }   
                        }
                        else
                        {
                            // doc already holds the tender from the filter block. GetAttribute
                            // returns an empty string when Version is missing, which skips the
                            // comparison.
                            zbVersion = ((XmlElement)nodeJJB).GetAttribute("Version");
                        }
                        XmlDocument tbDoc = new XmlDocument();
                        // The GuiZ rule is compared only for tender versions 4.0 and 4.1. Here
                        // zbGuiZ is read from the tender and tbGuiZ from the bid file.
                        if ((nodeJJB != null || !String.IsNullOrEmpty(zbGuiZ)) && (zbVersion == "4.0" || zbVersion == "4.1"))
                        {
                            // A GuiZ value read by the streaming reader takes priority. Otherwise
                            // it comes from the root node of the loaded tender.
                            zbGuiZ = !String.IsNullOrEmpty(zbGuiZ)? zbGuiZ : nodeJJB.Attributes["GuiZ"].Value;
                            if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
                            {
                                // Same streaming read as for the tender, applied to the extracted
                                // bid XML. Errors are again only logged and shown, which leaves
                                // tbGuiZ empty.
                                XmlReader reader = XmlReader.Create(filePath);
                                try
                                {
                                    while (reader.Read())
                                    {
                                        if (reader.NodeType == XmlNodeType.Element)
                                        {
                                            if (reader.Name == "JingJiBiao")
                                            {
                                                tbGuiZ = reader.GetAttribute("GuiZ");
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Golobal.Log.Error("信息读取失败", ex);
                                    MsgBox.ShowError("信息读取失败");
                                }
                                finally
                                {
                                    reader.Close();
                                }
                            }
                            else
                            {
                                // A bid file without a /JingJiBiao root leaves tbGuiZ empty. That
                                // fails the comparison unless zbGuiZ is empty too.
                                tbDoc.Load(filePath);

                                XmlNode tbNode = tbDoc.SelectSingleNode("/JingJiBiao");
                                if(tbNode!=null)
                                {
                                    tbGuiZ = tbNode.Attributes["GuiZ"].Value;
                                }
                            }
                            
                            // Ordinal, case-sensitive comparison. On a mismatch both values are
                            // logged and the import stops before saving.
                            if (zbGuiZ!=tbGuiZ)
                            {
                                MsgBox.ShowError("您导入的清单规范与招标（答疑）不一致，请核对后上传");
                                Golobal.Log.Info("招标计价规则值："+ zbGuiZ + "投标计价规则值：" + tbGuiZ);
                                return;
                            }
                        }
                    }                  
                }
                else if (filePath.ToLower().EndsWith("rztb"))
                {
                    try
                    {
                        // The picked rztb file is copied to tmp\<OpenNodeName>.xml. The copy is
                        // shown in the grid and saved as type 0, the original as type 330, and the
                        // generated PDF is cleared. Execution then continues into the common steps
                        // below, which run InitDataGrid and SaveFile again with filePath, still
                        // the picked rztb file.
                        string tmpQDPath = TBContext.GetTemplatePath() + "\\tmp\\" + OpenNodeName + ".xml";
                        if (File.Exists(filePath))
                        {
                            File.Copy(filePath, tmpQDPath, true);
                        }

                        InitDataGrid(tmpQDPath);
                        TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, tmpQDPath, "0", "");
                        TBContext.ProjectFileInfo.SaveFile("投标原始清单", FileCatalog, filePath, "330", "");
                        ClearGenPDF();
                    }
                    catch (Exception ex)
                    {
                        // filePath is cleared and the import stops here, so the common save
                        // below does not store an empty path.
                        filePath = "";
                        Golobal.Log.Error("接受清单出错", ex);
                        MsgBox.ShowError("请导入正确清单:" + ex.Message);
                        return;
                    }
                }
                // Passed to CheckBS as its third argument, always false here.
                bool isCheck = false;
                if (TBContext.DQInfo == "DQBinZhou")
                {
                    bool bCheckOK = true;
                    // XMType 2 checks the unpacked bid .mdb against the unpacked tender .mdb.
                    // Other types pass the picked file and zbQDZFile, which is empty unless the
                    // qdz route ran.
                    if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
                    {
                        bCheckOK = CheckBS(filePath, true, isCheck, zbTmpPath);
                    }
                    else
                    {
                        bCheckOK = CheckBS(tbQDFile, true, isCheck, zbQDZFile);
                    }
                    // The previous result tab is removed and disposed, and a fresh CheckBSForm is
                    // embedded. TopLevel must be false before a Form can be added as a child
                    // control. tabGenerateQD is removed and added again so it stays the last tab.
                    tabUploadQD.TabPages.Remove(tabCheck);
                    if (tabCheck != null)
                    {
                        tabCheck.Dispose();
                    }
                    CheckBSForm check = new CheckBSForm();
                    check.ShowInTaskbar = false;
                    check.TBContext = TBContext;
                    check.FormBorderStyle = FormBorderStyle.None;
                    check.Dock = System.Windows.Forms.DockStyle.Fill;
                    check.Visible = true;
                    check.TopLevel = false;
                    tabCheck = new TabPage();
                    check.Parent = tabCheck;
                    tabCheck.TabIndex = 3;
                    tabCheck.Text = "清标结果显示";
                    tabCheck.Controls.Add(check);
                    tabUploadQD.TabPages.Add(tabCheck);
                    tabUploadQD.TabPages.Remove(tabGenerateQD);
                    tabUploadQD.TabPages.Add(tabGenerateQD);
                    // A failed check rolls back this page: stored files under OpenNodeName and the
                    // PDF are deleted, the viewer is closed, and filePath and the grid are
                    // cleared. The method then returns before the common save, so nothing from
                    // this import is kept.
                    if (!bCheckOK)
                    {
                        TBContext.ProjectFileInfo.DeleteFiles(OpenNodeName, FileCatalog, "");
                        basePdf2.CloseFile();
                        //删除原始PDF
                        TBContext.ProjectFileInfo.DeletePDF(OpenNodeName, FileCatalog);
                        filePath = "";
                        InitDataGrid("");
                        if (TBContext.DQInfo == "DQBinZhou")
                        {
                            //有清单不符合规范时获取造价人员联系电话
                            Object reVal = "";
                            try
                            {
                                // The phone number comes from the GetTel web service. If the call
                                // throws, the error is logged and reVal stays empty, so the plain
                                // message without a number is shown.
                                reVal = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetTel", null);
                            }
                            catch (Exception ex)
                            {
                                Golobal.Log.Error("获取造价人员联系电话!出错信息", ex);
                            }
                            if (!string.IsNullOrEmpty(reVal.ToString()))
                            {
                                MsgBox.ShowError("对投标清单进行检查，发现错误，请导入正确的清单！" + "\r\n如有疑问，请咨询" + reVal.ToString());
                                return;
                            }
                            else
                            {
                                MsgBox.ShowError("对投标清单进行检查，发现错误，请导入正确的清单！");
                                return;
                            }
                            
                        }
                        else
                        {
                            MsgBox.ShowError("对投标清单进行检查，发现错误，请导入正确的清单！");
                            return;
                        }
                    }
                }
                else if (TBContext.DQInfo == "DQLaiWu")
                {
                    // DQLaiWu: a root Version of "1.0" sets BasicDB.XSDCheckArea to "15", which
                    // XSDCheckQD later uses as its default schema code. Other versions leave the
                    // setting as it was.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);
                    XmlNode xmlJingJB = xmlDoc.SelectSingleNode(@"JingJiBiao");
                    if (xmlJingJB.Attributes["Version"].Value.ToString() == "1.0")
                    {
                        TBContext.BasicDB.XSDCheckArea = "15";
                    }
                }
                // Common tail for every route that gets here. The working file is shown and saved
                // as type 0 and also as 投标原始清单 (type 330), and the picked file is saved as type
                // 990. ClearGenPDF then drops the previous PDF, so a new conversion is needed.
                InitDataGrid(filePath);
                TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, filePath, "0", "");
                TBContext.ProjectFileInfo.SaveFile("投标原始清单", FileCatalog, filePath, "330", "");
                TBContext.ProjectFileInfo.SaveFile("投标原始加密清单", FileCatalog, tbQDFile, "990", "");
                ClearGenPDF();
            }
        }

        /// <summary>

        /// XML校验通过标段XSD校验

        /// </summary>
        /// <param name="XMLPath">参数1</param>
        /// <returns>返回值</returns>
        protected override bool XSDCheckQD(string XMLPath)
        {
            // An empty XSDCheckArea skips validation entirely and returns true. Otherwise its
            // value is the default schema code, which the regions listed below may replace based
            // on the tender.
            if (!String.IsNullOrEmpty(TBContext.BasicDB.XSDCheckArea))
            {
                string xsdCode = TBContext.BasicDB.XSDCheckArea;
                if (TBContext.DQInfo == "DQGuangRao" || TBContext.DQInfo == "DQSDGGZY"
                    || TBContext.DQInfo == "DQLiaoCheng" || TBContext.DQInfo == "DQWeiFang"
                    || TBContext.DQInfo == "DQLinZi"
                    || TBContext.DQInfo == "DQZiBo" || TBContext.DQInfo == "DQTaiAn"
                    || TBContext.DQInfo == "EvroLixDZ" || TBContext.DQInfo == "DQDongYing"
                    || TBContext.DQInfo == "DQLinYi" || TBContext.DQInfo == "DQZaoZhuang"
                    || TBContext.DQInfo == "DQTaiAnNew" || TBContext.DQInfo == "DQRiZhao")
                {
                    // Same tender lookup as in toolAdd_Click: the newest ZBDYTimes, the type-911
                    // path, and the FileName query that also accepts null rounds when num is 0.
                    int num;
                    num = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                    String ZBDYTimes;
                    String zbPath = "";
                    zbPath = TBContext.ProjectFileInfo.GetFilePathByFileType("911", out ZBDYTimes, num);
                    string strSql1 = "select FileName from TBFiles where FileType=911 ";
                    if (num == 0)
                    {
                        strSql1 = strSql1 + " and (ZBDYTimes=" + num + " or ZBDYTimes is null) ";
                    }
                    else
                    {
                        strSql1 = strSql1 + " and ZBDYTimes=" + num + " ";

                    }
                    strSql1 = strSql1 + " order by ZBDYTimes desc";
                    XmlDocument doc = new XmlDocument();
                    // The zbzb and wfzb routes extract the tender zip into tmpZBXml after the
                    // two-byte check. A tender Version of 4.1 selects "197" and 4.0 selects "122";
                    // any other version keeps the default code.
                    if ((TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" && File.Exists(zbPath) && TBContext.ProjectFileInfo.ExecuteToString(strSql1).ToLower().EndsWith("wfzb")) ||
                        (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" && File.Exists(zbPath) && TBContext.ProjectFileInfo.ExecuteToString(strSql1).ToLower().EndsWith("zbzb")))
                    {
                        string tmpPath = TBContext.GetTemplatePath() + "\\tmp\\tmpZBXml";
                        DirectoryOpi.TruncateDirPath(tmpPath, false);
                        FileStream fs = File.OpenRead(zbPath);
                        Byte[] bytes = new byte[2];
                        fs.Read(bytes, 0, 2);
                        fs.Close();
                        // A tender that fails the two-byte test stops validation with false, so
                        // conversion is not attempted.
                        if (bytes[0] != 80 || bytes[1] != 75)
                        {
                            MsgBox.ShowError("清单不正确，请重新确认！");
                            return false;
                        }
                        TBContext.ZipFile.UnZipFile(zbPath, tmpPath, "");
                        DirectoryInfo dir = new DirectoryInfo(tmpPath);
                        foreach (FileInfo xmlFile in dir.GetFiles("*.xml"))
                        {
                            zbPath = xmlFile.FullName;
                        }
                        doc.Load(zbPath);
                        if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.1"))
                        {
                            xsdCode = "197";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.0"))
                        {
                            xsdCode = "122";
                        }
                    }
                    else
                    {
                        // The tender is loaded as in toolAdd_Click: decompressed if possible, or
                        // PBZB.xml reduced to its JingJiBiao root. Template codes are tested
                        // before the tender version.
                        if (File.Exists(zbPath))
                        {
                            String tmpPath = "";
                            tmpPath = TBContext.TemplateTmpPath + "解密清单.xml";
                            try
                            {
                                DelSole.DotZLibCompressor.DotZLib.Decompress(zbPath, tmpPath);
                                zbPath = tmpPath;
                            }
                            catch
                            {

                            }
                            doc.Load(zbPath);
                        }
                        else
                        {
                            doc.Load(TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");

                            XmlNode node = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                            doc.RemoveAll();
                            doc.AppendChild(node);
                        }
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB"
                        || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                        {
                            xsdCode = "15";
                        }
                        else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ"
                            || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                        {
                            if (TBContext.ProjectFileInfo.GetProjectInforEx("水利清单接口版本").Equals("2.0"))
                            {
                                xsdCode = "193";
                            }
                            else
                            {
                                xsdCode = "134";
                            }
                        }
                        else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYGLJYGCS")
                        {
                            xsdCode = "134";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("1.0"))
                        {
                            xsdCode = "15";

                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("2.0"))
                        {
                            xsdCode = "69";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.0"))
                        {
                            xsdCode = "109";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.1"))
                        {
                            xsdCode = "134";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("3.2"))
                        {
                            xsdCode = "223";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.0"))
                        {
                            xsdCode = "122";
                        }
                        else if (doc.SelectSingleNode("/JingJiBiao").Attributes["Version"].Value.Equals("4.1"))
                        {
                            xsdCode = "197";
                        }
                    }
                }
                // CheckQDXML returns error text, and an empty result means the file passed. The
                // XMType, BiaoDuanType and UseZBTempCode of the project are passed along with the
                // chosen code.
                string error = new ComFunction().CheckQDXML(TBContext, XMLPath, xsdCode, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode);
                if (!String.IsNullOrEmpty(error))
                {
                    Golobal.Log.Error("工程量清单转换失败，清单校验不通过" + error);
                    // The full error is logged first and only the message box text is shortened.
                    // For example, a 450-character error is shown as its first 300 characters
                    // followed by "...".
                    if (error.Length > 300)
                    {
                        error = error.Substring(0, 300) + "...";
                    }
                    MsgBox.ShowError("转换失败:清单XML文件存在问题:\r\n" + error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>

        /// 初始化清单导入表格

        /// </summary>
        /// <param name="filePath">参数1</param>
        protected override void InitDataGrid(String filePath)
        {

            // Callers pass "" to reset the grid. Any path that does not exist clears the data
            // source and returns before any parsing.
            if (!System.IO.File.Exists(filePath))
            {
                dgvList.DataSource = null;
                dgvList.ClearSelection();
                return;
            }
            // Every branch builds a table with XH, BH and Name columns. Binding happens with
            // AutoGenerateColumns off, so only the grid's own columns show, and headers Column3
            // and Column4 are renamed per branch. In this branch only XMType 1 adds rows; other
            // types bind an empty table.
            if (TBContext.DQInfo.ToString().ToLower() == "dqliaocheng")
            {
                #region 聊城 代码
                DataTable dt = new DataTable("List");
                dt.Columns.Add(new DataColumn("XH"));
                dt.Columns.Add(new DataColumn("BH"));
                dt.Columns.Add(new DataColumn("Name"));
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);

                    if (TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
                    {
                        // When the AlvorioAllOne device is installed, the Tbr attribute under
                        // JingJiBiao/TouBiaoXx must equal the registered company name. A mismatch
                        // is rethrown with only its message and caught by the outer catch, which
                        // logs it. The grid then keeps whatever it showed before.
                        if (TBContext.AlvorioAllOneContext.IsInstallAlvorioAllOne())
                        {
                            try
                            {
                                string Tbrtmp = xmlDoc.SelectSingleNode(@"JingJiBiao/TouBiaoXx").Attributes["Tbr"].Value;
                                string Gs = TBContext.AlvorioAllOneContext.GetCompanyName();
                                if (!Gs.Equals(Tbrtmp))
                                {
                                    throw new Exception("当前清单中投标单位非投标一体机注册单位，无法导入清单文件！" + "\r\n一体机单位名称为：" + Gs + "\r\n当前清单文件单位名称为：" + Tbrtmp);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                        dgvList.Columns["Column3"].HeaderText = "单位项目编号";
                        dgvList.Columns["Column4"].HeaderText = "单位项目名称";
                        //获取节点
                        int m = 1;
                        // One row per Dxgcxx element, with XH and BH both set to the 1-based
                        // counter. For example, three elements give rows numbered 1, 2 and 3 with
                        // their Dxgcmc names.
                        foreach (XmlNode node in xmlDoc.SelectNodes("/JingJiBiao/Dxgcxx"))
                        {
                            DataRow dr = dt.NewRow();
                            dr["XH"] = m.ToString();
                            dr["BH"] = m.ToString();
                            dr["Name"] = node.Attributes["Dxgcmc"].Value;
                            dt.Rows.Add(dr);
                            m++;
                        }
                    }
                    dgvList.AutoGenerateColumns = false;
                    dgvList.DataSource = dt;
                    dgvList.ClearSelection();
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error(ex.Message, ex);
                }
                #endregion
            }
            else if (TBContext.DQInfo.ToString().ToLower() == "dqzibo" || TBContext.DQInfo == "DQWeiFang")
            {
                #region 淄博 魏坊 代码
                // For this one GCBH value the table comes from QDXSDExt.GenDQTable(XMType,
                // filePath) in the external DLL. Its convertProcess event is bound to this form's
                // QDConvertProcess, found by name through GetType().GetMethod, so that method must
                // stay public. startPos 5 and Percent 95 are set before the call.
                if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
                {
                    #region 使用pdf封装类 用于悬赏模式验证
                    try
                    {
                        System.Reflection.Assembly asm3 = System.Reflection.Assembly.LoadFile(Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll");
                        Type type3 = asm3.GetType("QDPDFWriterDlg.QDXSDExt");

                        object o3 = Activator.CreateInstance(type3);
                        MethodInfo method3 = type3.GetMethod("GenDQTable", new[] { typeof(string), typeof(string) });

                        #region 绑定事件添加进度条
                        Golobal.Log.Info("开始调用GenDQTable方法");
                        EventInfo eInfo3 = type3.GetEvent("convertProcess");
                        MethodInfo mInfo3 = GetType().GetMethod("QDConvertProcess");
                        Delegate d3 = Delegate.CreateDelegate(eInfo3.EventHandlerType, this, mInfo3);
                        eInfo3.AddEventHandler(o3, d3);
                        TBContext.FireInitProcessBar("准备读取清单信息", 0, 100, ProcessEventArgs.SowType.Thread, false);
                        startPos = 5;
                        Percent = 95;
                        #endregion

                        // The result is cast with 'as'. A return value that is not a DataTable
                        // therefore binds null to the grid instead of throwing.
                        object outdt = method3.Invoke(o3, new object[] { TBContext.ProjectFileInfo.CurrentProject.XMType, filePath });
                        dt = outdt as System.Data.DataTable;

                        MsgBox.ShowInformation("读取清单单项工程信息成功");
                        TBContext.FireProcessEnd();

                        dgvList.AutoGenerateColumns = false;
                        dgvList.DataSource = dt;
                        dgvList.Columns["Column3"].HeaderText = "单项工程编号";
                        dgvList.Columns["Column4"].HeaderText = "单项工程名称";

                        dgvList.ClearSelection();

                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a missing DLL or type, is only logged. The
                        // success message and FireProcessEnd are skipped in that case.
                        Golobal.Log.Error(ex.Message, ex);
                    }
                    #endregion
                }
                else
                {
                    // Same parsing as the DQLiaoCheng branch, including the device company check,
                    // with different header texts.
                    DataTable dt = new DataTable("List");
                    dt.Columns.Add(new DataColumn("XH"));
                    dt.Columns.Add(new DataColumn("BH"));
                    dt.Columns.Add(new DataColumn("Name"));
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(filePath);
                        if (TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
                        {
                            if (TBContext.AlvorioAllOneContext.IsInstallAlvorioAllOne())
                            {
                                try
                                {
                                    string Tbrtmp = xmlDoc.SelectSingleNode(@"JingJiBiao/TouBiaoXx").Attributes["Tbr"].Value;
                                    string Gs = TBContext.AlvorioAllOneContext.GetCompanyName();
                                    if (!Gs.Equals(Tbrtmp))
                                    {
                                        throw new Exception("当前清单中投标单位非投标一体机注册单位，无法导入清单文件！" + "\r\n一体机单位名称为：" + Gs + "\r\n当前清单文件单位名称为：" + Tbrtmp);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(ex.Message);
                                }
                            }
                            dgvList.Columns["Column3"].HeaderText = "单项工程编号";
                            dgvList.Columns["Column4"].HeaderText = "单项工程名称";
                            //获取节点
                            int m = 1;
                            foreach (XmlNode node in xmlDoc.SelectNodes("/JingJiBiao/Dxgcxx"))
                            {
                                DataRow dr = dt.NewRow();
                                dr["XH"] = m.ToString();
                                dr["BH"] = m.ToString();
                                dr["Name"] = node.Attributes["Dxgcmc"].Value;
                                dt.Rows.Add(dr);
                                m++;
                            }
                        }
                        dgvList.AutoGenerateColumns = false;
                        dgvList.DataSource = dt;
                        dgvList.ClearSelection();
                    }
                    catch (Exception ex)
                    {
                        Golobal.Log.Error(ex.Message, ex);
                    }
                }
                #endregion
            }
            else if (TBContext.DQInfo.ToString().ToLower() == "dqbinzhou" && TBContext.BasicDB.EconTBFileFilter.ToUpper() == "QDZ")
            {
                #region 滨州 代码 14new 接口版本
                DataTable dt = new DataTable("List");
                dt.Columns.Add(new DataColumn("XH"));
                dt.Columns.Add(new DataColumn("BH"));
                dt.Columns.Add(new DataColumn("Name"));
                try
                {
                    // Here filePath is the Access .mdb unpacked during import, opened through
                    // OleDB. Rows of h_ProjectOrg with bStatus=1 each become one grid row, with
                    // Title as Name and XH and BH as the 1-based index.
                    DB db = new DB(Alvorio.Data.Connection.GetConnectionString_Access2007(filePath, ""), ProviderType.OleDB);
                    DataTable table = db.ExecuteDataView("select * from h_ProjectOrg").Table;
                    dgvList.Columns["Column3"].HeaderText = "项目编号";
                    dgvList.Columns["Column4"].HeaderText = "项目名称";
                    table.DefaultView.RowFilter = "bStatus=1";
                    for (int i = 0; i < table.DefaultView.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr["Name"] = table.DefaultView[i]["Title"].ToString();
                        int m = i + 1;

                        dr["XH"] = m.ToString();
                        dr["BH"] = m.ToString();
                        dt.Rows.Add(dr);
                    }
                    dgvList.AutoGenerateColumns = false;
                    dgvList.DataSource = dt;
                    dgvList.ClearSelection();
                    db.CloseConn();

                }
                catch (Exception ex)
                { }
                #endregion
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "EvroLixDZ" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
            {
                #region 山东电子代码
                // For DZSDGSGZBWJ and LYSLSG the grid shows a single row built from the root
                // attributes Gcbh and Gcmc. The device company check applies here whatever the
                // XMType.
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ"
                    || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                {
                    try
                    {
                        DataTable dt = new DataTable("List");
                        dt.Columns.Add(new DataColumn("XH"));
                        dt.Columns.Add(new DataColumn("BH"));
                        dt.Columns.Add(new DataColumn("Name"));
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(filePath);
                        if (TBContext.AlvorioAllOneContext.IsInstallAlvorioAllOne())
                        {
                            try
                            {
                                string Tbrtmp = xmlDoc.SelectSingleNode(@"JingJiBiao/TouBiaoXx").Attributes["Tbr"].Value;
                                string Gs = TBContext.AlvorioAllOneContext.GetCompanyName();
                                if (!Gs.Equals(Tbrtmp))
                                {
                                    throw new Exception("当前清单中投标单位非投标一体机注册单位，无法导入清单文件！" + "\r\n一体机单位名称为：" + Gs + "\r\n当前清单文件单位名称为：" + Tbrtmp);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                        dgvList.Columns["Column3"].HeaderText = "项目编号";
                        dgvList.Columns["Column4"].HeaderText = "项目名称";
                        //获取节点
                        int m = 1;
                        XmlNode node = xmlDoc.SelectSingleNode("/JingJiBiao");
                        DataRow dr = dt.NewRow();
                        dr["XH"] = m.ToString();
                        dr["BH"] = node.Attributes["Gcbh"].Value;
                        dr["Name"] = node.Attributes["Gcmc"].Value;
                        dt.Rows.Add(dr);
                        dgvList.AutoGenerateColumns = false;
                        dgvList.DataSource = dt;
                        dgvList.ClearSelection();
                    }
                    catch (Exception ex)
                    {
                        Golobal.Log.Error(ex.Message, ex);
                    }
                }
                else
                {
                    try
                    {
                        // Other template codes in these areas read the table through GenDQTable as
                        // in the DQZiBo branch, but leave the column headers as they are.
                        System.Reflection.Assembly asm3 = System.Reflection.Assembly.LoadFile(Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll");
                        Type type3 = asm3.GetType("QDPDFWriterDlg.QDXSDExt");

                        object o3 = Activator.CreateInstance(type3);
                        MethodInfo method3 = type3.GetMethod("GenDQTable", new[] { typeof(string), typeof(string) });

                        #region 绑定事件添加进度条
                        Golobal.Log.Info("开始调用GenDQTable方法");
                        EventInfo eInfo3 = type3.GetEvent("convertProcess");
                        MethodInfo mInfo3 = GetType().GetMethod("QDConvertProcess");
                        Delegate d3 = Delegate.CreateDelegate(eInfo3.EventHandlerType, this, mInfo3);
                        eInfo3.AddEventHandler(o3, d3);
                        TBContext.FireInitProcessBar("准备读取清单信息", 0, 100, ProcessEventArgs.SowType.Thread, false);
                        startPos = 5;
                        Percent = 95;
                        #endregion

                        object outdt = method3.Invoke(o3, new object[] { TBContext.ProjectFileInfo.CurrentProject.XMType, filePath });
                        dt = outdt as System.Data.DataTable;

                        MsgBox.ShowInformation("读取清单单项工程信息成功");
                        TBContext.FireProcessEnd();

                        dgvList.AutoGenerateColumns = false;
                        dgvList.DataSource = dt;

                        dgvList.ClearSelection();
                    }
                    catch (Exception ex)
                    {
                        Golobal.Log.Error(ex.Message, ex);
                    }
                }
                #endregion
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB")
            {
                #region 德州代码
                // DYSLZB projects outside those areas also show one row from the root Gcbh and
                // Gcmc attributes, with no device company check.
                try
                {
                    DataTable dt = new DataTable("List");
                    dt.Columns.Add(new DataColumn("XH"));
                    dt.Columns.Add(new DataColumn("BH"));
                    dt.Columns.Add(new DataColumn("Name"));
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);

                    dgvList.Columns["Column3"].HeaderText = "项目编号";
                    dgvList.Columns["Column4"].HeaderText = "项目名称";
                    //获取节点
                    int m = 1;
                    XmlNode node = xmlDoc.SelectSingleNode("/JingJiBiao");
                    DataRow dr = dt.NewRow();
                    dr["XH"] = m.ToString();
                    dr["BH"] = node.Attributes["Gcbh"].Value;
                    dr["Name"] = node.Attributes["Gcmc"].Value;
                    dt.Rows.Add(dr);
                    dgvList.AutoGenerateColumns = false;
                    dgvList.DataSource = dt;
                    dgvList.ClearSelection();
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error(ex.Message, ex);
                }
                #endregion

            }
            else
            {
                #region 通用清单代码
                try
                {
                    DataTable dt = new DataTable("List");
                    dt.Columns.Add(new DataColumn("XH"));
                    dt.Columns.Add(new DataColumn("BH"));
                    dt.Columns.Add(new DataColumn("Name"));
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(filePath);
                    // XMType 1 uses the counter as BH and runs the device company check. XMType 2
                    // takes BH from each Dxgcxx's Dxgcbh. XMType 5 reads Gczj/Qdbt nodes with Xmbh
                    // and Xmmc. Any other XMType binds an empty table.
                    if (TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
                    {
                        if (TBContext.AlvorioAllOneContext.IsInstallAlvorioAllOne())
                        {
                            try
                            {
                                string Tbrtmp = xmlDoc.SelectSingleNode(@"JingJiBiao/TouBiaoXx").Attributes["Tbr"].Value;
                                string Gs = TBContext.AlvorioAllOneContext.GetCompanyName();
                                if (!Gs.Equals(Tbrtmp))
                                {
                                    throw new Exception("当前清单中投标单位非投标一体机注册单位，无法导入清单文件！" + "\r\n一体机单位名称为：" + Gs + "\r\n当前清单文件单位名称为：" + Tbrtmp);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                        dgvList.Columns["Column3"].HeaderText = "项目编号";
                        dgvList.Columns["Column4"].HeaderText = "项目名称";
                        //获取节点
                        int m = 1;
                        foreach (XmlNode node in xmlDoc.SelectNodes("/JingJiBiao/Dxgcxx"))
                        {
                            DataRow dr = dt.NewRow();
                            dr["XH"] = m.ToString();
                            dr["BH"] = m.ToString();
                            dr["Name"] = node.Attributes["Dxgcmc"].Value;
                            dt.Rows.Add(dr);
                            m++;
                        }
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
                    {
                        dgvList.Columns["Column3"].HeaderText = "项目编号";
                        dgvList.Columns["Column4"].HeaderText = "项目名称";
                        //获取节点
                        int m = 1;
                        foreach (XmlNode node in xmlDoc.SelectNodes("/JingJiBiao/Dxgcxx"))
                        {
                            DataRow dr = dt.NewRow();
                            dr["XH"] = m.ToString();
                            dr["BH"] = node.Attributes["Dxgcbh"].Value;
                            dr["Name"] = node.Attributes["Dxgcmc"].Value;
                            dt.Rows.Add(dr);
                            m++;
                        }
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
                    {
                        dgvList.Columns["Column3"].HeaderText = "项目编号";
                        dgvList.Columns["Column4"].HeaderText = "项目名称";
                        //获取节点
                        int m = 1;
                        foreach (XmlNode node in xmlDoc.SelectNodes("/JingJiBiao/Gczj/Qdbt"))
                        {
                            DataRow dr = dt.NewRow();
                            dr["XH"] = m.ToString();
                            dr["BH"] = node.Attributes["Xmbh"].Value;
                            dr["Name"] = node.Attributes["Xmmc"].Value;
                            dt.Rows.Add(dr);
                            m++;
                        }
                    }
                    dgvList.AutoGenerateColumns = false;
                    dgvList.DataSource = dt;
                    dgvList.ClearSelection();
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error(ex.Message, ex);
                }
                #endregion
            }
        }

        /// <summary>

        /// 通过清单处理程序读取清单版本等信息

        /// </summary>
        /// <param name="path">参数1</param>
        /// <param name="methodName">参数2</param>
        /// <returns>返回值</returns>
        private string GetQDVersion(TorveRex.Bizlogic.@global.TBContext TBContext, string path, string methodName)
        {

            // The DLL is looked up first under the area's 清单 folder and then in the area folder
            // itself. Doubled backslashes are then collapsed: with an empty Area the path
            // "...\\\\清单" becomes "...\\清单".
            string strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
            if (!File.Exists(strFileName))
            {
                strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\QDPDFWriterDlg.dll";
            }
            strFileName = strFileName.Replace("\\\\", "\\");
            // The three failure results differ: a missing DLL shows an error and returns "0", a
            // missing method returns "", and a null result from the method returns "0".
            if (!File.Exists(strFileName))
            {
                MsgBox.ShowError("转换PDF处理程序不存在!");
                return "0";
            }
            Assembly asm3 = Assembly.LoadFile(strFileName);
            Type type3 = asm3.GetType("QDPDFWriterDlg.QDVersion");

            object o3 = Activator.CreateInstance(type3);
            // methodName is the name of a single-string method on QDVersion, such as "Version" or
            // "GCLX" as used above.
            MethodInfo method3 = type3.GetMethod(methodName, new[] { typeof(string) });
            if (method3 == null)
            {
                return "";
            }

            var result = method3.Invoke(o3, new object[] { path });
            if (result == null)
            {
                return "0";
            }
            return result.ToString();
        }

        /// <summary>

        /// 生成清单PDF

        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        protected override void toolBtnSCQD_Click(object sender, EventArgs e)
        {
            // Three routes: files filtered as QDZ use the QDPDFCreate conversion, the three
            // template codes use the stream-based conversion, and every other project uses the
            // base implementation.
            if (TBContext.BasicDB.EconTBFileFilter.ToUpper() == "QDZ")
            {
                string strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
                if (!File.Exists(strFileName))
                {
                    MsgBox.ShowError("转换PDF处理程序不存在!");
                    return;
                }

                // When the inherited Excel import panel is in use, its generated XML replaces
                // filePath and is saved as type 0 before the existence check.
                if (excelQDImportPanel != null && excelQDImportPanel.IsUsed)
                {
                    filePath = excelQDImportPanel.ConvertToXML();
                    TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, filePath, "0", "");
                }
                if (!File.Exists(filePath))
                {
                    MsgBox.ShowWarning("未传入清单文件，无法生成!");
                    return;
                }
                // The progress bar is started before the try block, and FireProcessEnd runs in
                // finally. Every return inside the try therefore still closes the bar.
                TBContext.FireInitProcessBar("转换工程量清单", 0, 100, ProcessEventArgs.SowType.Thread, false);
                try
                {

                    string XMLPath = TBContext.GetTemplatePath();
                    string OutPDF = TBContext.GetTemplatePath() + "\\tmp\\" + OpenNodeName + ".pdf";

                    String tmpTimeString = "";
                    long t1 = ComFunction.GetStartTick();
                    TBContext.FireDoProcess("清单校验", 20);
                    if (TBContext.BasicDB.EconTBFileFilter.ToUpper() != "QDZ")
                    {
                        if (!XSDCheckQD(filePath))
                        {
                            return;
                        }
                        tmpTimeString += "XSDCheck用时:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                        t1 = ComFunction.GetStartTick();
                    }
                    TBContext.FireDoProcess("开始转PDF", 30);
                    // DQBinZhou converts from the originally picked qdz file rather than the
                    // unpacked .mdb. tbQDZpath is set only by toolAdd_Click, so after the page is
                    // reopened the user is asked to import again.
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
                    {
                        if (string.IsNullOrEmpty(tbQDZpath))
                        {
                            MsgBox.ShowError("请重新导入清单后转换!");
                            return;
                        }
                        ConvertXML2PDF(tbQDZpath, OutPDF);
                    }
                    else
                    {
                        ConvertXML2PDF(filePath, OutPDF);
                    }
                    tmpTimeString += "转PDF用时:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                    t1 = ComFunction.GetStartTick();

                    // The XML and PDF are stored before the DQBinZhou check below, so the PDF
                    // stays saved even when that check fails.
                    SaveXMLPDFFile(filePath, OutPDF, ref tmpTimeString, ref t1);

                    // DQBinZhou projects with XMType 3 are checked again without a tender file. A
                    // failure shows the results modally and returns before the PDF is opened.
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TBContext.ProjectFileInfo.CurrentProject.XMType == "3"
                        && !CheckBS(filePath, false, false, ""))
                    {
                        CheckBSForm check = new CheckBSForm();
                        check.TBContext = TBContext;
                        check.ShowDialog();
                        return;
                    }
                    // Removing this temporary .mdb is best effort, and any error while deleting it
                    // is ignored.
                    string TmpMdb = TBContext.GetTemplatePath() + "\\tmp\\123.mdb";
                    try
                    {
                        if (File.Exists(TmpMdb))
                        {
                            File.Delete(TmpMdb);
                        }
                    }
                    catch { }

                    TBContext.FireDoProcess("打开PDF", 95);
                    t1 = ComFunction.GetStartTick();
                    basePdf2.OpenFile(OutPDF, true);
                    tmpTimeString += "打开PDF:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                    t1 = ComFunction.GetStartTick();
                    MsgBox.ShowInformation("转换成功!");
                    Golobal.Log.Debug("转换清单完成，用时情况如下：" + tmpTimeString);
                }
                catch (Exception ex)
                {
                    // On failure the progress is set to 100, the exception is logged, and its
                    // message is shown. The finally block still ends the bar.
                    TBContext.FireDoProcess("", 100);
                    Golobal.Log.Error("工程量清单转换失败:", ex);
                    MsgBox.ShowError("转换失败:" + ex.Message);
                }
                finally
                {
                    TBContext.FireProcessEnd();
                }
            }
            //电子水利
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ"
                   || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                string strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
                if (!File.Exists(strFileName))
                {
                    MsgBox.ShowError("转换PDF处理程序不存在!");
                    return;
                }

                // When the DZ panel is in use, its output is saved as type 990 and then
                // decompressed into 临时清单.xml. If decompression throws, the inner catch keeps
                // filePath on the panel output. The outer catch only handles a failure of
                // FileOpi.Delete.
                if (DZexcelQDImportPanel != null && DZexcelQDImportPanel.IsUsed)
                {
                    filePath = DZexcelQDImportPanel.ConvertToXML();
                    if (!File.Exists(filePath))
                    {
                        return;
                    }
                    TBContext.ProjectFileInfo.SaveFile("投标原始加密清单", FileCatalog, filePath, "990", "");
                    string TmpPath = TBContext.GetTemplatePath() + "\\tmp\\临时清单.xml";
                    try
                    {
                        FileOpi.Delete(TmpPath);
                        try
                        {
                            DotZLib.Decompress(filePath, TmpPath);
                            filePath = TmpPath;
                        }
                        catch { }
                    }
                    catch (Exception ex)
                    {
                        MsgBox.ShowError("清单不正确，请重新确认！");
                        return;
                    }
                    if (!File.Exists(filePath))
                    {
                        MsgBox.ShowWarning("未传入清单文件，无法生成!");
                        return;
                    }
                    // The decompressed file, or the panel output when decompression failed, is
                    // saved both as the working file (type 0) and as 投标原始清单 (type 330).
                    TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, filePath, "0", "");
                    TBContext.ProjectFileInfo.SaveFile("投标原始清单", FileCatalog, filePath, "330", "");
                }
                XmlDocument doc = new XmlDocument();
                if (!File.Exists(filePath))
                {
                    MsgBox.ShowError("请导入清单后再试!");
                    return;
                }
                // The whole document is written as text into a MemoryStream. After the flush the
                // position is reset to 0 so the converter reads from the start.
                doc.Load(filePath);
                string s = doc.InnerXml;
                MemoryStream stm = new MemoryStream();
                StreamWriter writer = new StreamWriter(stm);
                writer.Write(s);
                writer.Flush(); stm.Position = 0;


                TBContext.FireInitProcessBar("转换工程量清单", 0, 100, ProcessEventArgs.SowType.Thread, false);
                try
                {

                    string XMLPath = TBContext.GetTemplatePath();
                    string OutPDF = TBContext.GetTemplatePath() + "\\tmp\\" + OpenNodeName + ".pdf";

                    String tmpTimeString = "";
                    long t1 = ComFunction.GetStartTick();
                    TBContext.FireDoProcess("清单校验", 20);
                    // On this route XSDCheckQD always runs, and a failed check returns before any
                    // conversion. The finally block then ends the progress bar.
                    if (!XSDCheckQD(filePath))
                    {
                        return;
                    }
                    tmpTimeString += "XSDCheck用时:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                    t1 = ComFunction.GetStartTick();
                    TBContext.FireDoProcess("开始转PDF", 30);
                    ConvertXML2PDF_DZ(filePath, OutPDF, stm);
                    tmpTimeString += "转PDF用时:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                    t1 = ComFunction.GetStartTick();

                    SaveXMLPDFFile(filePath, OutPDF, ref tmpTimeString, ref t1);

                    string TmpMdb = TBContext.GetTemplatePath() + "\\tmp\\123.mdb";
                    try
                    {
                        if (File.Exists(TmpMdb))
                        {
                            File.Delete(TmpMdb);
                        }
                    }
                    catch { }

                    TBContext.FireDoProcess("打开PDF", 95);
                    t1 = ComFunction.GetStartTick();
                    basePdf2.OpenFile(OutPDF, true);
                    tmpTimeString += "打开PDF:" + ComFunction.GetSpanSecond(t1) + "\r\n";
                    t1 = ComFunction.GetStartTick();
                    MsgBox.ShowInformation("转换成功!");
                    Golobal.Log.Debug("转换清单完成，用时情况如下：" + tmpTimeString);
                }
                catch (Exception ex)
                {
                    TBContext.FireDoProcess("", 100);
                    Golobal.Log.Error("工程量清单转换失败:", ex);
                    MsgBox.ShowError("转换失败:" + ex.Message);
                }
                finally
                {
                    TBContext.FireProcessEnd();
                }
            }
            else
            {
                base.toolBtnSCQD_Click(sender, e);
            }
        }


        /// <summary>

        /// XML转PDF

        /// </summary>
        /// <param name="XMLPath">参数1</param>
        /// <param name="OutPDF">参数2</param>
        protected override void ConvertXML2PDF(String XMLPath, String OutPDF)
        {
            // The DLL path is not checked here. Callers check that the file exists, and otherwise
            // LoadFile throws into the caller's catch.
            string strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
            Assembly asm3 = Assembly.LoadFile(strFileName);
            Type type3 = asm3.GetType("QDPDFWriterDlg.QDPDFCreate");

            object o3 = Activator.CreateInstance(type3);
            // The convertProcess event is bound to the public QDConvertProcess before conversion.
            // startPos and Percent are set to 20 and 80 before ConvertQDPDF is invoked.
            EventInfo eInfo3 = type3.GetEvent("convertProcess");
            MethodInfo mInfo3 = GetType().GetMethod("QDConvertProcess");
            Delegate d3 = Delegate.CreateDelegate(eInfo3.EventHandlerType, this, mInfo3);
            eInfo3.AddEventHandler(o3, d3);

            TBContext.FireDoProcess("准备转PDF", 10);

            startPos = 20;
            Percent = 80;

            // The eight-string overload is preferred. Its last argument is "" for DQWeiFang with
            // an sdtb filter, "DQTaiAn2" for both TaiAn areas, and AreaName for any other area.
            MethodInfo method3 = type3.GetMethod("ConvertQDPDF",
                new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (method3 != null)
            {
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" &&
                    TBContext.BasicDB.EconTBFileFilter.ToLower() == "sdtb")
                {
                    method3.Invoke(o3, new object[] { "TB", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, "" });
                }
                else
                {
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn"
                        || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                    {
                        method3.Invoke(o3, new object[] { "TB", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, "DQTaiAn2" });
                    }
                    else
                    {
                        method3.Invoke(o3, new object[] { "TB", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, TBContext.ProjectFileInfo.CurrentProject.AreaName });
                    }
                }
            }
            else
            {
                // Without the eight-string overload, the five-argument call is used. If no
                // ConvertQDPDF method is found at all, Invoke on null throws into the caller's
                // catch.
                method3 = type3.GetMethod("ConvertQDPDF");
                method3.Invoke(o3, new object[] { "TB", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
            }

        }

        /// <summary>

        /// 页面显示


        /// </summary>
        public override void ShowLoad()
        {
            // XMType 3 enables Excel list import and copies the tender to 招标工程量清单.xml. It is
            // decompressed first when possible; otherwise the stored file is copied as is. With no
            // stored tender, the PBZB.xml JingJiBiao root is written to that path instead.
            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "3")
            {
                AllowExcelQDImport = true;
                int num;
                num = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                String ZBDYTimes;
                String zbPath = "";
                zbPath = TBContext.ProjectFileInfo.GetFilePathByFileType("911", out ZBDYTimes, num);
                string zbQDXmlPath = TBContext.TemplateTmpPath + "招标工程量清单.xml";
                XmlDocument doc = new XmlDocument();
                if (File.Exists(zbPath))
                {
                    String tmpPath = "";
                    tmpPath = TBContext.TemplateTmpPath + "解密清单.xml";
                    try
                    {
                        DelSole.DotZLibCompressor.DotZLib.Decompress(zbPath, tmpPath);
                        zbPath = tmpPath;
                    }
                    catch
                    {

                    }
                    TBContext.FileOpi.Copy(zbPath, zbQDXmlPath, true);
                }
                else
                {
                    doc.Load(TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");

                    XmlNode node = doc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                    doc.RemoveAll();
                    doc.AppendChild(node);
                    // The reduced document is saved to memory and the stream is rewound. Its bytes
                    // are then written out, replacing any existing file at that path.
                    MemoryStream stm1 = new MemoryStream();
                    doc.Save(stm1);
                    stm1.Position = 0;
                    byte[] xmlBytes = new byte[stm1.Length];
                    stm1.Read(xmlBytes, 0, xmlBytes.Length);
                    if (File.Exists(zbQDXmlPath))
                    {
                        File.Delete(zbQDXmlPath);
                    }

                    File.WriteAllBytes(zbQDXmlPath, xmlBytes);
                }
            }
            // If a PDF is already stored, the last tab is selected and the PDF is shown.
            string pdfFile = TBContext.ProjectFileInfo.GetPDFFile(OpenNodeName, FileCatalog);
            if (!String.IsNullOrEmpty(pdfFile))
            {
                tabUploadQD.SelectedIndex = tabUploadQD.TabPages.Count - 1;
                basePdf2.ShowFile(pdfFile, true);
            }
            // The cover (type 103) and description (type 104) PDF paths are kept in members that
            // ConvertXML2PDF and ConvertXML2PDF_DZ pass to the converter, so they must be loaded
            // before any conversion.
            CoverPDFFile = TBContext.ProjectFileInfo.GetPDFFile("清单封面", FileCatalog, "103");
            if (File.Exists(CoverPDFFile))

                basePdfCover.ShowFile(CoverPDFFile, false);

            SMPDFFile = TBContext.ProjectFileInfo.GetPDFFile("清单总说明", FileCatalog, "104");
            if (File.Exists(SMPDFFile))
                basePdf1.ShowFile(SMPDFFile, false);

            // Restores the saved working file (type 0) into filePath. This must happen before
            // InitExcelQDPanel, which tests the same stored file.
            string tmpFile = TBContext.ProjectFileInfo.GetFile(OpenNodeName, FileCatalog, "0");
            if (System.IO.File.Exists(tmpFile))
            {
                filePath = tmpFile;
                InitDataGrid(filePath);
            }
            InitExcelQDPanel();

            // DQBinZhou replaces the cover tab with a check-result tab and moves tabGenerateQD to
            // the end, the same layout that toolAdd_Click rebuilds after each import.
            if (TBContext.DQInfo == "DQBinZhou")
            {
                tabUploadQD.TabPages.Remove(tabPageCover);
                CheckBSForm check = new CheckBSForm();
                check.ShowInTaskbar = false;
                check.TBContext = TBContext;
                check.FormBorderStyle = FormBorderStyle.None;
                check.Dock = System.Windows.Forms.DockStyle.Fill;
                check.Visible = true;
                check.TopLevel = false;
                tabCheck = new TabPage();
                check.Parent = tabCheck;
                tabCheck.TabIndex = 3;
                tabCheck.Text = "清标结果显示";
                tabCheck.Controls.Add(check);
                tabUploadQD.TabPages.Add(tabCheck);
                tabUploadQD.TabPages.Remove(tabGenerateQD);
                tabUploadQD.TabPages.Add(tabGenerateQD);
            }
        }

        /// <summary>

        /// 选择前置清单初始化

        /// </summary>
        protected override void InitExcelQDPanel()
        {
            // For the three template codes a separate panel is built. Its name and DQInfo value
            // depend on the interface version: "2.0" gives 山东水利国标版 with "193", and any other value
            // gives 山东水利 with "134".
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ" || 
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                string name = "山东水利";
                if (TBContext.ProjectFileInfo.GetProjectInforEx("水利清单接口版本").Equals("2.0"))
                {
                    name = "山东水利国标版";
                }
                    DZexcelQDImportPanel = new ExcelQDImportPanel(name);
                DZexcelQDImportPanel.Dock = DockStyle.Fill;
                if (TBContext.ProjectFileInfo.GetProjectInforEx("水利清单接口版本").Equals("2.0"))
                {
                    DZexcelQDImportPanel.DQInfo = "193";
                }
                else
                {
                    DZexcelQDImportPanel.DQInfo = "134";
                }

                DZexcelQDImportPanel.Visible = false;
                DZexcelQDImportPanel.TBContext = TBContext;
                DZexcelQDImportPanel.useQDFileclick += new EventHandler(DZexcelQDImportPanel_useQDFileclick);
                DZexcelQDImportPanel.RemoveAllQD += new EventHandler(DZexcelQDImportPanel_RemoveAllQD);
                DZexcelQDImportPanel.FileCatalog = FileCatalog;
                DZexcelQDImportPanel.OpenNodeName = OpenNodeName;
                this.tabSelectQD.Controls.Add(DZexcelQDImportPanel);
                tabUploadQD.SelectedIndexChanged += new EventHandler(DZtabUploadQD_SelectedIndexChanged);
                // Panel visibility: an Excel project record (type 108) shows the panel and
                // initialises it. Otherwise a stored working file hides the panel, and with
                // neither the panel is shown.
                if (AllowExcelQDImport)
                {
                    bool bExcelQD = false;
                    bool bExcelQDCE = TBContext.ProjectFileInfo.ContainsFile("Excel清单工程", FileCatalog, "108");
                    string QDFile = TBContext.ProjectFileInfo.GetFile(OpenNodeName, FileCatalog, "0");
                    if (System.IO.File.Exists(QDFile))
                    {
                        bExcelQD = true;
                    }
                    if (bExcelQDCE)
                    {
                        DZShowExcelQDPanel(true);
                        DZexcelQDImportPanel.Init();
                    }
                    else if (bExcelQD)
                    {
                        DZShowExcelQDPanel(false);
                    }
                    else
                    {
                        DZShowExcelQDPanel(true);
                    }
                }
            }
            else
            {
                base.InitExcelQDPanel();
            }
        }
        /// <summary>
        /// On any tab switch, a panel that is in use saves its project path, so edits are kept when
        /// the user moves to another tab.
        /// </summary>
        public void DZtabUploadQD_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DZexcelQDImportPanel.IsUsed)
            {
                DZexcelQDImportPanel.SaveProjectPath();

            }
        }
        /// <summary>
        /// Resets only the display and the generated PDF. Stored list files are not deleted here.
        /// </summary>
        protected void DZexcelQDImportPanel_RemoveAllQD(object sender, EventArgs e)
        {
            InitDataGrid("");
            ClearGenPDF();
        }

        /// <summary>
        /// Runs the full import flow. Afterwards, if ContainsFile with an empty type reports a
        /// stored file under OpenNodeName, the panel is hidden.
        /// </summary>
        protected void DZexcelQDImportPanel_useQDFileclick(object sender, EventArgs e)
        {
            toolAdd_Click(this, e);

            bool bExcelExist = TBContext.ProjectFileInfo.ContainsFile(OpenNodeName, FileCatalog, "");
            if (bExcelExist)
            {
                DZShowExcelQDPanel(false);
            }
        }
        /// <summary>

        /// 生成清单显示Excel清单导入界面


        /// </summary>
        /// <param name="show">参数1</param>
        protected void DZShowExcelQDPanel(bool show)
        {
            // Showing hides every control in tabSelectQD and then makes the panel visible again.
            // Hiding does the reverse and also clears IsUsed, so toolBtnSCQD_Click stops taking
            // its input from the panel.
            if (show)
            {
                foreach (Control ctrl in tabSelectQD.Controls)
                {
                    ctrl.Visible = false;
                }
                DZexcelQDImportPanel.Visible = true;
            }
            else
            {
                foreach (Control ctrl in tabSelectQD.Controls)
                {
                    ctrl.Visible = true;
                }
                DZexcelQDImportPanel.Visible = false;
                DZexcelQDImportPanel.IsUsed = false;
            }
        }


        /// <summary>
        /// Acts only for DZSDGSGZBWJ, DYSLZB and LYSLSG; for any other code no PDF is produced. The
        /// XML path slot receives null and the content is passed as the trailing Stream argument.
        /// If the nine-argument overload is not found, no conversion happens.
        /// </summary>
        protected void ConvertXML2PDF_DZ(String XMLPath, String OutPDF, Stream xmlStream)
        {
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ" 
                || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                string strFileName = Application.StartupPath + "\\" + TBContext.Area + "\\清单\\QDPDFWriterDlg.dll";
                Assembly asm3 = Assembly.LoadFile(strFileName);
                Type type3 = asm3.GetType("QDPDFWriterDlg.QDPDFCreate");

                object o3 = Activator.CreateInstance(type3);
                EventInfo eInfo3 = type3.GetEvent("convertProcess");
                MethodInfo mInfo3 = GetType().GetMethod("QDConvertProcess");
                Delegate d3 = Delegate.CreateDelegate(eInfo3.EventHandlerType, this, mInfo3);
                eInfo3.AddEventHandler(o3, d3);

                TBContext.FireDoProcess("准备转PDF", 10);

                startPos = 20;
                Percent = 80;

                MethodInfo method3 = type3.GetMethod("ConvertQDPDF",
                    new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(Stream) });
                if (method3 != null)
                {
                    method3.Invoke(o3, new object[] { "TB", null, SMPDFFile, CoverPDFFile, OutPDF, TBContext.ProjectFileInfo.CurrentProject.XMType, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, TBContext.ProjectFileInfo.CurrentProject.AreaName, xmlStream });
                }
            }
        }
        public override void toolBtnDelQD_Click(object sender, EventArgs e)
        {
            //电子水利
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ" 
                || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                // With no stored working file the user is told to import first and nothing is
                // deleted.
                Byte[] dataArray = TBContext.ProjectFileInfo.GetFileBinary(OpenNodeName, FileCatalog, 0, "0");
                if (dataArray == null || dataArray.Length == 0)
                {
                    MsgBox.ShowInformation("清单文件不存在,请先导入！");
                    return;
                }
                if (MsgBox.ShowQuestionYesNo("确认要删除清单文件吗？"))
                {
                    // After confirmation, the working file, 投标原始清单 (type 330) and 投标原始加密清单 (type
                    // 990) are deleted, and the PDF, filePath and grid are cleared. If Excel
                    // import is allowed and nothing remains under OpenNodeName, the panel is shown
                    // again.
                    TBContext.ProjectFileInfo.DeleteFiles(OpenNodeName, FileCatalog, "");
                    TBContext.ProjectFileInfo.DeleteFiles("投标原始清单", FileCatalog, "330");
                    TBContext.ProjectFileInfo.DeleteFiles("投标原始加密清单", FileCatalog, "990");
                    ClearGenPDF();
                    filePath = "";
                    InitDataGrid("");
                    if (AllowExcelQDImport)
                    {
                        bool bExcelExist = TBContext.ProjectFileInfo.ContainsFile(OpenNodeName, FileCatalog, "");
                        if (!bExcelExist)
                        {
                            DZShowExcelQDPanel(true);
                        }
                    }

                }
            }
            else
            {
                base.toolBtnDelQD_Click(sender, e);
            }
        }
    }

}
