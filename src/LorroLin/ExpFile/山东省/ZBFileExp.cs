/*
 * Lets the user pick a packed file and a target folder, unpacks the file into a new GUID-named
 * scratch folder under the startup path, and copies its parts into a time-stamped subfolder of the
 * target. Unpacking goes through ZBFileInfo: InitFormFile runs before SeparateZBFile, which fills
 * the scratch folder's ZB subfolder that every later step reads. When BiaoDuanType is 1, the
 * template code is outside a fixed exclusion list and PBZB.xml has no TenderLx 99 entry, the
 * JingJiBiao element of EcoMain.xml is stripped of KBInfo and written out as a list file. Its
 * extension comes from the element's Version, the project type and the area. Tender and CAD files
 * listed by ZBFileInfo are then copied after IsUnderFolder checks, the scratch folder is deleted
 * and Explorer opens the result.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic.Common;
using LorroLin.ExpFile;
using AlvorioWinLib.Common;

namespace LorroLin.ExpFile.山东省
{
    /// <summary>
    /// 类名称：招标文件导出视图类
    /// </summary>
    [TBUIAttribute("M_ExpZBFile", true)]
    public class ZBFileExp : LorroLin.ExpFile.ZBFileExp
    {
        /// <summary>
        /// FileType "ZB" and "DY" each pick a dialog filter, and any other value leaves the filter
        /// unset. Cancelling either dialog returns before anything is created or written.
        /// </summary>
        public override void ExpZBORDYFile(string FileType)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "选择文件";
            if (FileType.Equals("ZB"))
            {
                // Both patterns append a fixed two-letter suffix to the prefix from
                // BasicDB.FileFilter, so the accepted extensions follow the configured prefix; for
                // example, a prefix "ab" gives *abZF;*abZS.
                ofd.Filter = "招标文件、资格审查文件|*" + TBContext.BasicDB.FileFilter + "ZF;*" + TBContext.BasicDB.FileFilter + "ZS";
            }
            else if (FileType.Equals("DY"))
            {
                ofd.Filter = "答疑文件、资审澄清文件|*" + TBContext.BasicDB.FileFilter + "CF;*" + TBContext.BasicDB.FileFilter + "CS";
            }
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择解开后文件存放目录";
            if (fbd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // A new GUID on every call keeps repeated or parallel exports from sharing a scratch
            // folder.
            string pTempPath = System.Windows.Forms.Application.StartupPath + "\\FileTemp\\" +
                               Guid.NewGuid().ToString();
            DirectoryOpi.Exists(pTempPath, true);

            ZBFileInfo zfi =ZBFileInfo.CreateInstance(this.TBContext.Area, pTempPath);
            zfi.InitFormFile(ofd.FileName);
            zfi.SeparateZBFile();
            // The folder name is the time as HHmmss followed by the section name with slashes and
            // backslashes removed, so it stays a single path segment; for example, 14:05:09 and
            // "A/B" give "140509AB". Two exports of the same section within one second land in the
            // same folder, and the copies below overwrite because they pass true.
            string newpath = fbd.SelectedPath + "\\" + DateTime.Now.ToString("HHmmss") + zfi.BiaoDuanMC.Replace("\\", "").Replace("/", "");
            DirectoryOpi.Exists(newpath, true);
            // TrimStart('0') lets "1", "01" and "001" all match.
            if (zfi.BiaoDuanType.TrimStart('0') == "1")
            {
                // GRGCZBWB skips the list export only when FileType is ZB; for DY it still goes on
                // to the exclusion list below.
                if (!(zfi.UseZBTempCode == "GRGCZBWB" && FileType == "ZB"))
                {
                    // Template codes in this list never produce a list file, and any other code
                    // goes on to the PBZB.xml check.
                    if (zfi.UseZBTempCode != "BZZFCGXJ" && zfi.UseZBTempCode != "DYZB" && zfi.UseZBTempCode != "DYJL"
                        && zfi.UseZBTempCode != "BZDESG" && zfi.UseZBTempCode != "BZJLZBWJ" && zfi.UseZBTempCode != "BZZFCGZBFB"
                        && zfi.UseZBTempCode != "HZJT" && zfi.UseZBTempCode != "BZTLSGZBDJ" && zfi.UseZBTempCode != "WFYLXJ" && zfi.UseZBTempCode != "LYFWZB(WQDWFB)"
                        && zfi.UseZBTempCode != "LYJLZBWFB" && zfi.UseZBTempCode != "BZFJSZSGFB" && zfi.UseZBTempCode != "BZGLJL" && zfi.UseZBTempCode != "BZKCZB"
                        && zfi.UseZBTempCode != "BZSLJL" && zfi.UseZBTempCode != "BZDE" && zfi.UseZBTempCode != "BZTLJSXMJLZB" && zfi.UseZBTempCode != "TLSGZB"
                        && zfi.UseZBTempCode != "BZFJSZSGFBDZZB" && zfi.UseZBTempCode != "BZSLSGDE" && zfi.UseZBTempCode != "SLGCJCFB" && zfi.UseZBTempCode != "SLGCSJFB"
                        && zfi.UseZBTempCode != "WFGCGZ" && zfi.UseZBTempCode != "WFSLSG" && zfi.UseZBTempCode != "WFJLFB" && zfi.UseZBTempCode != "HZZDYFB" && zfi.UseZBTempCode != "HZZDYFBJL"
                        && zfi.UseZBTempCode != "TASGKCZB" && zfi.UseZBTempCode != "TASGSJZB" && zfi.UseZBTempCode != "TAZC(FW)" && zfi.UseZBTempCode != "TAZC(HW)" 
                        && zfi.UseZBTempCode != "RZZFCGGK")
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(pTempPath + "\\ZB\\PBZB.xml");
                        // When PBZB.xml already has a ZBFile with TenderLx 99, the whole list
                        // export is skipped; EcoMain.xml is read and rewritten only when that node
                        // is absent.
                        XmlNode zbFile = xmlDoc.SelectSingleNode("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile[@TenderLx='99']");
                        if (zbFile == null)
                        {
                            // The configured extension is the fallback: "jszb" becomes "xml", and
                            // a leading dot is added when missing, so "abc" becomes ".abc". It
                            // stays in use for the qdz branch, or when none of the version or
                            // project-type rules below replaces it.
                            string ext = TBContext.BasicDB.EconZBFileFilter;
                            if (ext == "jszb")
                            {
                                ext = "xml";
                            }
                            if (!ext.StartsWith("."))
                            {
                                ext = "." + ext;
                            }
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.Load(pTempPath + "\\ZB\\EcoMain.xml");
                            // JingJiBiao may sit under XiangMuInfo or be the root element, so both
                            // paths are tried; KBInfo is looked up the same way.
                            XmlNode jjb = xmldoc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                            if (jjb == null)
                            {
                                jjb = xmldoc.SelectSingleNode("/JingJiBiao");
                            }
                            XmlNode kb = xmldoc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
                            if (kb == null)
                            {
                                kb = xmldoc.SelectSingleNode("/JingJiBiao/KBInfo");
                            }
                            if (kb != null)
                            {
                                jjb.RemoveChild(kb);
                            }
                            // RemoveAll empties the document, and the JingJiBiao element, now
                            // without KBInfo, is appended back as the new root, so the saved file
                            // holds only that element.
                            xmldoc.RemoveAll();
                            if (jjb != null)
                            {
                                xmldoc.AppendChild(jjb);
                            }
                            XmlNode QDNode = xmldoc.SelectSingleNode("JingJiBiao/QdCS");
                            if (QDNode != null || jjb != null)
                            {
                                // With DataType "qdz" in any letter case, the element's text is
                                // Base64-decoded and written as-is under the fallback extension,
                                // without compression.
                                if (jjb.Attributes["DataType"] != null && jjb.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                                {
                                    byte[] qdz = Convert.FromBase64String(jjb.InnerText);
                                    File.WriteAllBytes(newpath + "\\工程量清单" + ext, qdz);
                                }
                                else
                                {
                                    XmlDocument xmlmain = new XmlDocument();
                                    xmlmain.Load(pTempPath + "\\ZB\\PBZB.xml");
                                    // A DZSGLSGZB or DYGLGCZB template code is checked first, and
                                    // otherwise Version decides: 1.0 and 2.0 give .sdzb, 3.0 to
                                    // 3.2 give .sdzbx, and 4.0 depends on the area. ProjectType 2
                                    // and 3 then override whatever was chosen. For example,
                                    // Version 4.0 with area DQZiBo and ProjectType 1 gives .zbzb,
                                    // while the same input with ProjectType 3 and code LYSLSG
                                    // gives .sdslzb.
                                    if (zfi.UseZBTempCode == "DZSGLSGZB" || zfi.UseZBTempCode == "DYGLGCZB")
                                    {
                                        ext = ".sdglzb";
                                    }
                                    else if (jjb.Attributes["Version"].Value.Equals("1.0") || jjb.Attributes["Version"].Value.Equals("2.0"))
                                    {
                                        ext = ".sdzb";
                                    }
                                    else if (jjb.Attributes["Version"].Value.Equals("3.0") || jjb.Attributes["Version"].Value.Equals("3.1") || jjb.Attributes["Version"].Value.Equals("3.2"))
                                    {
                                        ext = ".sdzbx";
                                    }
                                    else if (jjb.Attributes["Version"].Value.Equals("4.0"))
                                    {
                                        if (zfi.AreaName == "DQZiBo")
                                        {
                                            ext = ".zbzb";
                                        }
                                        else if (zfi.AreaName == "DQRiZhao")
                                        {
                                            ext = ".rzzb";
                                        }
                                        else
                                        {
                                            ext = ".sdzbqx";
                                        }
                                    }
                                    if (xmlmain.SelectSingleNode("XiangMuInfo").Attributes["ProjectType"].Value == "2")
                                    {
                                        if (zfi.UseZBTempCode == "DZSGLSGZB" || zfi.UseZBTempCode == "DYGLGCZB")
                                        {
                                            ext = ".sdglzb";
                                        }
                                        else
                                        {
                                            ext = ".glzb";
                                        }
                                    }
                                    if (xmlmain.SelectSingleNode("XiangMuInfo").Attributes["ProjectType"].Value == "3")
                                    {
                                        if (zfi.UseZBTempCode == "DZSDGSGZBWJ" || zfi.UseZBTempCode == "DYSLZB" || zfi.UseZBTempCode == "LYSLSG")
                                        {
                                            ext = ".sdslzb";
                                        }
                                        else
                                        {
                                            ext = ".lszb";
                                        }
                                    }
                                    // The trimmed document is serialized to memory and written
                                    // back over the scratch EcoMain.xml, because both output paths
                                    // below read that file rather than the in-memory document.
                                    MemoryStream stream = new MemoryStream();
                                    xmldoc.Save(stream);
                                    stream.Position = 0;
                                    byte[] xmlBytes = new byte[stream.Length];
                                    stream.Read(xmlBytes, 0, xmlBytes.Length);
                                    File.WriteAllBytes(pTempPath + "\\ZB\\EcoMain.xml", xmlBytes);
                                    // .sdzbqx, .zbzb and .rzzb outputs are copied uncompressed,
                                    // and every other extension goes through DotZLib.Compress.
                                    if (!ext.EndsWith("sdzbqx") && !ext.EndsWith("zbzb") && !ext.EndsWith("rzzb"))
                                    {
                                        DelSole.DotZLibCompressor.DotZLib.Compress(pTempPath + "\\ZB\\EcoMain.xml", newpath + "\\工程量清单" + ext);
                                    }
                                    else
                                    {
                                        File.Copy(pTempPath + "\\ZB\\EcoMain.xml", newpath + "\\工程量清单" + ext, true);
                                        if (ext.EndsWith("zbzb"))
                                        {
                                            // For .zbzb, the copied file is zipped into a _tmp
                                            // sibling, the zip is copied over the final name and
                                            // the _tmp file is removed, so the .zbzb name ends up
                                            // holding the zip content.
                                            this.TBContext.ZipFile.MakeZipFile(newpath + "\\", new string[] { newpath + "\\工程量清单" + ext }, newpath + "\\工程量清单" + ext + "_tmp", 5, "", "", true);
                                            File.Copy(newpath + "\\工程量清单" + ext + "_tmp", newpath + "\\工程量清单" + ext, true);
                                            if (File.Exists(newpath + "\\工程量清单" + ext + "_tmp"))
                                            {
                                                File.Delete(newpath + "\\工程量清单" + ext + "_tmp");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each tender file is copied only if its name resolves inside both the scratch ZB
            // folder and the output folder; names that climb out with .. or are rooted elsewhere
            // are skipped silently. No existence check is made here, so a missing source makes
            // File.Copy throw.
            DataView dv_file = zfi.GetZBFileTender();
            foreach (DataRowView drv in dv_file)
            {
                string tenderFileName = Convert.ToString(drv["FileName"]);
                if (!IsUnderFolder(pTempPath + "\\ZB", tenderFileName) || !IsUnderFolder(newpath, tenderFileName))
                {
                    continue;
                }
                File.Copy(pTempPath + "\\ZB\\" + tenderFileName, newpath + "\\" + tenderFileName, true);
            }

            // CAD entries sit two levels below the returned node; each file node's CADTenderName
            // gets the same folder check and is copied only when the source exists.
            XmlNode nodecadfile = zfi.GetZBFileCAD();
            foreach (XmlNode node in nodecadfile.ChildNodes)
            {
                foreach (XmlNode nodefile in node.ChildNodes)
                {
                    string cadFileName = nodefile.Attributes["CADTenderName"].Value;
                    if (!IsUnderFolder(pTempPath + "\\ZB", cadFileName) || !IsUnderFolder(newpath, cadFileName))
                    {
                        continue;
                    }
                    string FilePath = pTempPath + "\\ZB\\" + cadFileName; 
                    if (File.Exists(FilePath))
                    {
                        File.Copy(FilePath, newpath + "\\" + nodefile.Attributes["CADTenderName"].Value, true);
                    }
                }
            }
            
            // The success message is shown before the recursive delete of the scratch folder and
            // the Explorer launch on the output folder.
            MsgBox.ShowInformation("文件解开成功!\r\n请查看" + newpath + "目录");
            if (Directory.Exists(pTempPath))
            {
                Directory.Delete(pTempPath,true);
            }            
            TorveRex.Bizlogic.ComFunction.CallAppExRun("Explorer", newpath);
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks that the combined path starts with the
        /// folder plus a trailing separator, ignoring case. The added separator stops a sibling
        /// such as C:\out2 from matching C:\out, and a rooted relativeName makes Path.Combine
        /// return it unchanged, so it fails unless it lies inside. For example, folder C:\t\ZB with
        /// "..\x.doc" resolves to C:\t\x.doc, which does not start with C:\t\ZB\, so the result is
        /// false.
        /// </summary>
        private static bool IsUnderFolder(string folder, string relativeName)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(folder, relativeName));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
