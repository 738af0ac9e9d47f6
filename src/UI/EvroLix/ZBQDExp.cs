/*
 * Exports a project's bill-of-quantities file to a folder the user picks, choosing among three
 * sources in order: a stored type-911 file on disk, a stored type-12 "工程量清单.zip" blob, or a
 * document rebuilt from the PBZB.xml template and the type-99 file. RunModule holds that whole
 * flow, and each branch leaves the written path in fileRealName for the closing message and
 * Explorer call. The rebuild branch derives the output extension from the template code, the
 * XMType value, the BasicDB filters, the JingJiBiao Version and the area name, and the same values
 * decide whether the written file is zlib-compressed in place. When the template has no JingJiBiao
 * node, InsertQDZBFile offers an import instead of an export.
 */
using System;
using System.IO;
using System.Data;
using TorveRex.Bizlogic.@global;
using LorroLin.ExpFile;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using System.Xml;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.winformUI.util;
using System.Windows.Forms;
namespace TorveRex.UI.EvroLix
{
    /// <summary>
    /// Registers the class as a UI module and derives from the library's ZBQDExp so that RunModule
    /// replaces its export behaviour.
    /// </summary>
    [TBUI("M_ExpQD", true)]
    public class ZBQDExp : LorroLin.ExpFile.ZBQDExp
    {
        /// <summary>
        /// Runs the whole export in one call and returns early, with no success message, on each
        /// refusal path: an excluded template code, a cancelled folder dialog, a template without
        /// JingJiBiao, or a missing or excluded type-99 file.
        /// </summary>
        public  override  void RunModule(params object[] parameters)
        {
            // These six template codes stop the export with the "list file does not exist" warning
            // before any dialog opens.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZJLGKZBWFB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCZB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJZB" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)" ||
                TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZZFCGGK"
                )
            {
                AlvorioWinLib.Common.MsgBox.ShowWarning("清单文件不存在");
                return;
            }
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择您要导出清单文件的位置：";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Reads the ZBDYTimes of the project's current bid file; single quotes in the Guid
                // are doubled and a null Guid becomes an empty string. The value picks which
                // stored type-911 file and file name apply.
                int zbdytimes = TBContext.ProjectFileInfo.ExecuteToInt("select ZBDYTimes from TBFiles where FileGuid='" + (TBContext.ProjectFileInfo.CurrentProject.UseZBFileGuid ?? "").Replace("'", "''") + "'");
                String fileRealName = "";
                String filename = "";

                String fileType12Name = "工程量清单.zip";
                // GetFilePathByFileType also sets filename through its out parameter, but the
                // branch below overwrites it with the name stored in TBFiles.
                string qdzbFilePath = TBContext.ProjectFileInfo.GetFilePathByFileType("911", out filename, zbdytimes);
                if (FileOpi.Exists(qdzbFilePath))
                {
                    // A ZBDYTimes of 0 queries the first type-911 row without a version filter;
                    // any other value selects the matching version's name.
                    if (zbdytimes != 0)
                    {
                        filename = TBContext.ProjectFileInfo.ExecuteToString("select FileName from TBFiles where FileType=911 and ZBDYTimes=" + zbdytimes);
                    }
                    else
                    {
                        filename = TBContext.ProjectFileInfo.ExecuteToString("select FileName from TBFiles where FileType=911");
                    }
                    fileRealName = dialog.SelectedPath + "\\" + filename;
                    // Declining the overwrite keeps the existing file and prefixes a new Guid to
                    // the name, so the copy never collides; accepting lets File.Copy overwrite.
                    if (FileOpi.Exists(fileRealName) && !AlvorioWinLib.Common.MsgBox.ShowQuestionOKCancel("目录下存在同名文件，是否覆盖？"))
                    {
                        fileRealName = dialog.SelectedPath + "\\" + Guid.NewGuid() + filename;
                    }
                    File.Copy(qdzbFilePath, fileRealName, true);
                }
                else
                {
                    // Takes the type-12 row with the highest ZBDYTimes, because the result is
                    // sorted descending and only row 0 is read.
                    DataView dv12 = TBContext.ProjectFileInfo.ExecuteDataView("select BinFile,FileName from TBFiles where FileType=12 and FileName ='" + fileType12Name + "' order by ZBDYTimes desc");
                    // With no rows or an empty BinFile, the file is rebuilt from the template;
                    // otherwise the stored blob in the else branch is written out.
                    if(dv12.Count==0 ||dv12[0]["BinFile"]==null || dv12[0]["BinFile"] is DBNull)
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");
                        XmlNode jingjibiao = xmlDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
                        // The JingJiBiao node is looked up under XiangMuInfo first and then at the
                        // root, so both template layouts work.
                        if (jingjibiao == null)//说明是导入的清单文件
                        {
                            jingjibiao = xmlDoc.SelectSingleNode("/JingJiBiao");
                        }

                        // A template without JingJiBiao has nothing to export, so the user is
                        // offered the import form and the method returns.
                        if (jingjibiao == null)
                        {
                            
                            InsertQDZBFile();
                            return;
                        }
                        XmlNode kbInfoNode = xmlDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
                        if (kbInfoNode == null)
                        {
                            kbInfoNode = xmlDoc.SelectSingleNode("/JingJiBiao/KBInfo");
                        }
                        if (kbInfoNode != null)
                        {
                            // KBInfo is removed from the template document; the type-99 document
                            // loaded later gets the same removal.
                            jingjibiao.RemoveChild(kbInfoNode);
                        }

                        // The type-99 file supplies the bytes to export and, through the out
                        // parameter, the base file name that the extension rules below rewrite.
                        byte[] filebin = TBContext.ProjectFileInfo.GetFileByFileType("99", out filename,0);
                        // A missing type-99 file, or any of these template codes, ends the export
                        // with the same warning as above.
                        if (filebin == null || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZZFCGXJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJL" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZDESG" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZJLZBWJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZZFCGZBFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "HZJT" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZTLSGZBDJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFYLXJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYFWZB(WQDWFB)" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYJLZBWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSZSGFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZGLJL" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZKCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZSLJL" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZDE" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZTLJSXMJLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSZSGFBDZZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCSJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCJCFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFGCGZ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFSLSG" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFJLFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "HZZDYFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "HZZDYFBJL")
                        {
                            AlvorioWinLib.Common.MsgBox.ShowWarning("清单文件不存在");
                            return;
                        }
                        // For GRGCZBWB the QdCS child is dropped, and a first-round file
                        // (ZBDYTimes below 1) that is left with no children counts as missing. The
                        // name keeps its original extension here.
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GRGCZBWB")
                        {
                            if (jingjibiao.SelectSingleNode("QdCS") != null)
                            {
                                jingjibiao.RemoveChild(jingjibiao.SelectSingleNode("QdCS"));
                            }
                            if (zbdytimes < 1)
                            {
                                if (jingjibiao.ChildNodes.Count == 0)
                                {
                                    AlvorioWinLib.Common.MsgBox.ShowWarning("清单文件不存在");
                                    return;
                                }
                            }
                        }
                        else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
                        {
                            filename = filename.Replace(".xml", ".bztdzlzb");
                        }
                        else
                        {
                            // The extension comes from the two BasicDB filters. For example, with
                            // EconZBFileFilter "abc" and EconTBFileFilter "sdtb", "x.xml" becomes
                            // "x.abc" and then "x.sdzb". With "jszb" the first step is skipped, so
                            // the later replacements look for ".jszb".
                            if (TBContext.BasicDB.EconZBFileFilter != "jszb")
                            {
                                filename = filename.Replace(".xml", "." + TBContext.BasicDB.EconZBFileFilter);
                            }
                            if (TBContext.BasicDB.EconTBFileFilter == "sdtb")
                            {
                                filename = filename.Replace("." + TBContext.BasicDB.EconZBFileFilter, ".sdzb");
                            }
                            if (TBContext.BasicDB.EconTBFileFilter == "gltb")
                            {
                                filename = filename.Replace("." + TBContext.BasicDB.EconZBFileFilter, ".glzb");
                            }
                            if (TBContext.BasicDB.EconTBFileFilter == "lstb")
                            {
                                filename = filename.Replace("." + TBContext.BasicDB.EconZBFileFilter, ".lszb");
                            }
                        }

                        // The project name is prefixed here, but each version branch below
                        // replaces the whole name with the project name plus a fixed extension.
                        filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + filename;

                        //DataNode元素直接导出，不需要处理
                        if (jingjibiao.Attributes["DataType"] == null || jingjibiao.Attributes["DataType"].Value.ToString().ToLower() != "qdz")
                        {
                            // Names ending in "glzb" skip the whole block, so the raw type-99
                            // bytes are written unchanged.
                            if (!filename.EndsWith("glzb"))
                            {
                                // The version is read from the template's JingJiBiao node, at the
                                // root or under XiangMuInfo; "2.1" is the XiangMuInfo version.
                                if ((TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB") && xmlDoc.SelectSingleNode("/XiangMuInfo[@Version='2.1']") != null)
                                {
                                    filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".sdglzb";
                                }
                                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
                                {
                                    filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".sdslzb";
                                }
                                else if (jingjibiao.Attributes["Version"].Value.Equals("1.0") || jingjibiao.Attributes["Version"].Value.Equals("2.0"))
                                {
                                    filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".sdzb";
                                }
                                else if (jingjibiao.Attributes["Version"].Value.Equals("3.0") || jingjibiao.Attributes["Version"].Value.Equals("3.1") || jingjibiao.Attributes["Version"].Value.Equals("3.2"))
                                {
                                    filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".sdzbx";
                                }
                                else if (jingjibiao.Attributes["Version"].Value.Equals("4.0"))
                                {
                                    // Version 4.0 picks the extension by area: ".zbzb" for DQZiBo,
                                    // ".rzzb" for DQRiZhao, ".sdzbqx" otherwise.
                                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
                                    {
                                        filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".zbzb";
                                    }
                                    else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao")
                                    {
                                        filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".rzzb";
                                    }
                                    else
                                    {
                                        filename = TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".sdzbqx";
                                    }
                                }
                                MemoryStream ms = new MemoryStream(filebin);
                                xmlDoc.Load(ms);
                                // The type-99 bytes are parsed here and replace the template
                                // document, so from this point jingjibiao refers to that file's
                                // JingJiBiao node, at the root or under XiangMuInfo.
                                jingjibiao = xmlDoc.SelectSingleNode("/JingJiBiao|/XiangMuInfo/JingJiBiao");
                                XmlNode kbinfoNode = xmlDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
                                if (kbinfoNode == null)
                                {
                                    kbinfoNode = xmlDoc.SelectSingleNode("/JingJiBiao/KBInfo");
                                }
                                if (kbinfoNode != null)
                                {
                                    jingjibiao.RemoveChild(kbinfoNode);
                                }
                                // Clearing the document and re-appending the JingJiBiao node makes
                                // that node the document root, so the bytes saved below contain no
                                // XiangMuInfo wrapper.
                                xmlDoc.RemoveAll();
                                xmlDoc.AppendChild(jingjibiao);
                                ms = new MemoryStream();
                                xmlDoc.Save(ms);
                                // The stream is rewound before reading so that filebin receives
                                // the serialized document from its first byte.
                                ms.Position = 0;
                                filebin = new byte[ms.Length];
                                ms.Read(filebin, 0, filebin.Length);
                            }
                        }

                        // fileRealName is set before the existence check so that the final message
                        // shows the path when no conflict occurs.
                        fileRealName = dialog.SelectedPath + "\\" + filename;

                        if ((File.Exists(dialog.SelectedPath + "\\" + filename)))
                        {
                            if (AlvorioWinLib.Common.MsgBox.ShowQuestionOKCancel("目录下存在同名文件，是否覆盖？"))
                            {
                                if (jingjibiao.Attributes["DataType"] != null && jingjibiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                                {
                                    // A qdz node is written as its decoded Base64 text without
                                    // compression, in all three write paths.
                                    filebin = Convert.FromBase64String(jingjibiao.InnerText);
                                    File.WriteAllBytes(fileRealName, filebin);
                                }
                                else {
                                    File.WriteAllBytes(fileRealName, filebin);
                                    // XMType "5", ".sdzbqx", ".zbzb" and ".rzzb" outputs stay
                                    // uncompressed. The zbzb file gets zipped later instead.
                                    if (TBContext.ProjectFileInfo.CurrentProject.XMType != "5" && !filename.EndsWith("sdzbqx") && !filename.EndsWith("zbzb") && !filename.EndsWith("rzzb"))
                                    {
                                        // The file is compressed onto its own path, so the plain
                                        // bytes written just above are replaced by the compressed
                                        // form.
                                        DelSole.DotZLibCompressor.DotZLib.Compress(fileRealName, fileRealName);
                                    }
                                }
                            }
                            else
                            {
                                // Declining the overwrite writes to a Guid-prefixed name instead,
                                // and the same qdz and compression rules apply.
                                fileRealName = dialog.SelectedPath + "\\" + Guid.NewGuid() + filename;
                                if (jingjibiao.Attributes["DataType"] != null && jingjibiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                                {
                                    filebin = Convert.FromBase64String(jingjibiao.InnerText);
                                    File.WriteAllBytes(fileRealName, filebin);
                                }
                                else
                                {
                                    File.WriteAllBytes(fileRealName, filebin);
                                    if (TBContext.ProjectFileInfo.CurrentProject.XMType != "5" && !filename.EndsWith("sdzbqx") && !filename.EndsWith("zbzb") && !filename.EndsWith("rzzb"))
                                    {
                                        DelSole.DotZLibCompressor.DotZLib.Compress(fileRealName, fileRealName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (jingjibiao.Attributes["DataType"] != null && jingjibiao.Attributes["DataType"].Value.ToString().ToLower() == "qdz")
                            {
                                filebin = Convert.FromBase64String(jingjibiao.InnerText);
                                File.WriteAllBytes(dialog.SelectedPath + "\\" + filename, filebin);
                            }
                            else
                            {
                                File.WriteAllBytes(dialog.SelectedPath + "\\" + filename, filebin);
                                // Same rule as the overwrite and rename paths above.
                                if (TBContext.ProjectFileInfo.CurrentProject.XMType != "5" && !filename.EndsWith("sdzbqx") && !filename.EndsWith("zbzb") && !filename.EndsWith("rzzb"))
                                {
                                    // This path writes to the same location that fileRealName
                                    // already holds, so the zbzb step and the final message see
                                    // the right file.
                                    DelSole.DotZLibCompressor.DotZLib.Compress(dialog.SelectedPath + "\\" + filename, dialog.SelectedPath + "\\" + filename);
                                }
                            }
                        }
                    }else{
                        // The stored type-12 blob is written under its stored FileName and always
                        // compressed in place, whatever the template or extension.
                        byte[]  filebin12= dv12[0]["BinFile"] as byte[];
                        fileRealName = dialog.SelectedPath + "\\" + dv12[0]["FileName"];
                        if ((File.Exists(fileRealName)))
                        {
                            if (AlvorioWinLib.Common.MsgBox.ShowQuestionOKCancel("目录下存在同名文件，是否覆盖？"))
                            {
                                
                                File.WriteAllBytes(fileRealName, filebin12);
                                DelSole.DotZLibCompressor.DotZLib.Compress(fileRealName, fileRealName);
                            }
                            else
                            {
                                // A new Guid prefix avoids overwriting when the user declines, as
                                // in the other branches.
                                fileRealName = dialog.SelectedPath + "\\" + Guid.NewGuid() + dv12[0]["FileName"];
                                    File.WriteAllBytes(fileRealName, filebin12);
                                    DelSole.DotZLibCompressor.DotZLib.Compress(fileRealName, fileRealName);
                               
                            }
                        }
                        else
                        {
                            File.WriteAllBytes(fileRealName, filebin12);
                            DelSole.DotZLibCompressor.DotZLib.Compress(fileRealName, fileRealName);
                        }
                    }

                    //zbzb添加清单招标信息
                    if (filename.EndsWith("zbzb"))
                    {
                        // The exported file is renamed to the project name with ".xml", zipped
                        // into a "_tmp" file, and that zip is copied back over the original path.
                        // The temporary zip and the xml are then deleted, so only the zipped .zbzb
                        // file remains.
                        File.Copy(fileRealName, dialog.SelectedPath + "\\" + TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".xml", true);
                        File.Delete(fileRealName);
                        TBContext.ZipFile.MakeZipFile(dialog.SelectedPath + "\\", new String[] { dialog.SelectedPath + "\\" + TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".xml" }, dialog.SelectedPath + "\\" + filename + "_tmp", 5, "", "", true);
                        File.Copy(dialog.SelectedPath + "\\" + filename + "_tmp", fileRealName, true);
                        if (File.Exists(dialog.SelectedPath + "\\" + filename + "_tmp"))
                        {
                            File.Delete(dialog.SelectedPath + "\\" + filename + "_tmp");
                        }
                        if (File.Exists(dialog.SelectedPath + "\\" + TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".xml"))
                        {
                            File.Delete(dialog.SelectedPath + "\\" + TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + ".xml");
                        }
                    }
                }
                // Reports fileRealName and asks Explorer to select it. A cancelled folder dialog
                // skips both.
                AlvorioWinLib.Common.MsgBox.ShowInformation("清单文件导出成功，保存在：" + fileRealName);
                ComFunction.CallAppExRun("Explorer", "/select," + fileRealName);
            }
        }
        /// <summary>
        /// Opens the bill import form modally, but only when BasicDB defines a QDZBFileExt, the
        /// project's template passes FilterByTemplate4InsertQDZBFile and the user agrees. It is
        /// virtual, so subclasses can change what RunModule does when the template lacks
        /// JingJiBiao.
        /// </summary>
        public virtual void InsertQDZBFile()
        {
            if (!string.IsNullOrEmpty(BasicDB.Instance.QDZBFileExt) && TBContext.ProjectFileInfo.FilterByTemplate4InsertQDZBFile() && MsgBox.ShowQuestion("需要导入清单招标文件，是否导入？"))
            {
                LorroLin.frmQDNew frmQD = new LorroLin.frmQDNew();
                // The form gets this module's TBContext so that it works on the same project.
                frmQD.TBContext = TBContext;
                frmQD.StartPosition = FormStartPosition.CenterParent;
                frmQD.ShowDialog();
            }
        }

    }
}
