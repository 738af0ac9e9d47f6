/*
 * Shows the project's tender documents as a tree grouped by ZBDYTimes round, and loads a matching
 * viewer into panContent when a node is selected. ShowLoad builds one top node per round, from the
 * highest round down to 0. Each round holds a basic-info node, an optional evaluation node, one
 * node per non-XML file and a drawings branch. Leaf tags have the form "table★name★round", which
 * treeView1_AfterSelect splits to pick a file source and a display control. toolbtnImportDY_Click
 * imports a DY file into the project database, backs the database up first and restores it if the
 * import throws, then closes and reopens the project.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TorveRex.UI;
using Alvorio.ZTB.Core.TBCommon;
using TorveRex.Bizlogic;
using AlvorioWinLib.Common;
using System.IO;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.EvroLix
{
    [TBUIAttribute("-104",true)]
    public class frmViewZBFile : LorroLin.frmViewZBFile
    {
        public frmViewZBFile()
        {
        }

        /// <summary>
        /// Builds a ZBInfor control that fills panContent and shares this form's TBContext; it is
        /// called after the selection handler has already cleared the panel.
        /// </summary>
        protected void InitZBInfor()
        {
            infor = new ZBInfor();
            infor.Dock = DockStyle.Fill;
            infor.Location = new System.Drawing.Point(0, 0);
            infor.Name = "infor";
            infor.TBContext = TBContext;
            this.panContent.Controls.Add(infor);
        }

        /// <summary>
        /// Every selection first closes any open file and clears panContent, so a node that ends up
        /// showing nothing leaves the panel empty.
        /// </summary>
        protected override void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The "设计图纸" group node is created without a Tag, so selecting it does nothing.
            if (this.tvZBFile.SelectedNode.Tag == null)
            {
                return;
            }
            if (fileShowCtl != null)
            {
                fileShowCtl.CloseFile();
            }
            this.panContent.Controls.Clear();
            string tag = tvZBFile.SelectedNode.Tag.ToString();
            // Round nodes carry an int tag with no separator, so selecting one leaves the cleared
            // panel empty and stops here.
            if (!tag.Contains("★"))
            {
                return;
            }
            // For example, "TbFiles★plan.doc★2" gives TableName "TbFiles", RealName "plan.doc" and
            // round "2"; "ProjectInfor★★0" gives an empty RealName.
            string TableName = tag.Split('★')[0];
            string RealName = tag.Split('★')[1];
            string zbdyTimes = tag.Split('★')[2];
            double dbmaxzbdy = TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
            string filePath;
            // The path is resolved before the branch below. A non-numeric round makes int.Parse
            // throw FormatException.
            if (TableName.Equals("PBBF"))
            {
                filePath = this.TBContext.ProjectFileInfo.GetPBZBFile(int.Parse(zbdyTimes));
            }
            else
            {
                 filePath = this.TBContext.ProjectFileInfo.GetFile(RealName, "-1", true, int.Parse(zbdyTimes));
            }

            if (TableName == "ProjectInfor")
            {
                InitZBInfor();
            }
            else if (TableName == "PBBF")
            {
                this.InitPBBFPanel();
                this.pbbf.InitData(filePath);
            }
            else if (TableName == "TbFiles")
            {
                if (filePath.EndsWith("工程量清单.zip"))
                {
                    // A path ending in "工程量清单.zip" is fetched again through the overload that
                    // takes "102".
                    filePath = this.TBContext.ProjectFileInfo.GetFile(RealName, "-1", "102", true, int.Parse(zbdyTimes));
                }
                string filetype = ComFunction.GetFileTypeByFileName(filePath);
                // File types "4" and "7" get the download panel, and the path is only handed to
                // it; other types are opened in place.
                if (filetype.Equals("4") || filetype.Equals("7"))
                {
                    this.InitDownLoadFile();
                    downLoadFile.downFilePath = filePath;
                }
                else
                {
                    this.InitFileShowCtl(filetype, "");
                    fileShowCtl.ShowFile(filePath, true);
                }
            }
            else if (TableName == "CADFileUrl")
            {
                // The match is case-insensitive because RealName is upper-cased. Either way
                // RealName goes to the control and no ShowFile call is made.
                if (RealName.ToUpper().Contains("UPLOADBIM_SHOW"))
                {
                    this.InitFileShowCtl("8", RealName);
                }
                else
                {
                    this.InitFileShowCtl("6", RealName);
                }
            }
            else if (TableName == "CADFile")
            {
                // Single quotes in RealName are doubled to keep the SQL string literal intact.
                DataView dv = this.TBContext.ProjectFileInfo.ExecuteDataView(" select BinFile from CADFile where RealName='" + RealName.Replace("'", "''") + "' and ZBDYTimes=" + int.Parse(zbdyTimes));
                string cadFilePath = "";

                if (dv.Count == 0)
                {
                    return;
                }
                byte[] bindata = dv[0]["BinFile"] as byte[];

                // The stored bytes are written to TemplatePath\RealName so the viewer can open
                // them from disk.
                cadFilePath = this.TBContext.TemplatePath + "\\" + RealName;
                // A RealName such as "..\x.dwg" would resolve outside TemplatePath, so nothing is
                // written or shown.
                if (!IsInsideFolder(this.TBContext.TemplatePath, cadFilePath))
                {
                    return;
                }
                // An existing file with the same name is reused as it is, not overwritten with the
                // stored bytes.
                if (!File.Exists(cadFilePath))
                {
                    File.WriteAllBytes(cadFilePath, bindata);
                }
                string filetype = ComFunction.GetFileTypeByFileName(RealName);
                this.InitFileShowCtl(filetype, "");
                fileShowCtl.ShowFile(cadFilePath, true);
            }
        }


        /// <summary>
        /// Returns true only when path resolves to a location under folder. GetFullPath collapses
        /// ".." segments. The trailing backslash stops "C:\T" from matching "C:\T2\a.dwg", and the
        /// comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder + "\\");
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Disables mainPanel for the whole import. Each early return and the final step enable it
        /// again.
        /// </summary>
        protected override void toolbtnImportDY_Click(object sender, EventArgs e)
        {
            this.mainPanel.Enabled = false;
            dlgDYFile.Title = "导入答疑文件";
            // The filter accepts BasicDB.FileFilter followed by the suffix CQ, CF or CS.
            dlgDYFile.Filter = "答疑文件，资审澄清文件|*" + this.TBContext.BasicDB.FileFilter + "CQ;*" + this.TBContext.BasicDB.FileFilter + "CF;*" + this.TBContext.BasicDB.FileFilter + "CS";
            dlgDYFile.FileName = "";
            if (dlgDYFile.ShowDialog() != DialogResult.OK)
            {
                this.mainPanel.Enabled = true;
                return;
            }
            var dyFileInfo = ZBFileInfo.CreateInstance(this.TBContext.Area, "");
            dyFileInfo.InitFormFile(dlgDYFile.FileName);
            // When the file covers several sections, BiaoDuanBM only has to contain the project's
            // GCBH as a substring. Otherwise the two must be equal.
            if (dyFileInfo.MultBiaoDuanNo != null && dyFileInfo.MultBiaoDuanNo.Length > 1)
            {
                if (!dyFileInfo.BiaoDuanBM.Contains(this.TBContext.ProjectFileInfo.CurrentProject.GCBH))
                {
                    MsgBox.ShowWarning("导入的答疑文件不是本项目的，请确认后导入");
                    this.mainPanel.Enabled = true;
                    return;
                }
            }
            else if (dyFileInfo.BiaoDuanBM != this.TBContext.ProjectFileInfo.CurrentProject.GCBH)
            {
                MsgBox.ShowWarning("导入的答疑文件不是本项目的，请确认后导入");
                this.mainPanel.Enabled = true;
                return;
            }
            // A null ZBGuid is treated as empty, and quotes are doubled for the SQL literal.
            string zbGuid = (dyFileInfo.ZBGuid ?? "").Replace("'", "''");
            string sql = "select count(*) from TBFiles where FileGuid='" + zbGuid + "'";
            int zbdytimes = this.TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
            // A GUID already in TBFiles reuses its stored round once the user confirms. A new file
            // takes max+1, so with rounds 0 to 2 it becomes round 3.
            if (this.TBContext.ProjectFileInfo.ExecuteToInt(sql) > 0)
            {
                zbdytimes = this.TBContext.ProjectFileInfo.ExecuteToInt("select ZBDYTimes from TBFiles where FileGuid='" + zbGuid + "'");
                if (!MsgBox.ShowQuestionOKCancel("该答疑文件已经导入过，是否重新导入？"))
                {
                    this.mainPanel.Enabled = true;
                    return;
                }
            }
            else
            {
                zbdytimes++;
            }
            // The comparison dialog supplies tbfilelst, the list passed to ImportDYFile, and
            // cancelling it aborts before anything is written.
            DYFileCompare dyComp = new DYFileCompare();
            dyComp.TBContext = this.TBContext;
            dyComp.dyFileInfo = dyFileInfo;

            if (dyComp.ShowDialog() != DialogResult.OK)
            {
                this.mainPanel.Enabled = true;
                return;
            }
            this.TBContext.FireInitProcessBar("导入答疑文件", 0, 100, ProcessEventArgs.SowType.Number, false);

            try
            {
                // Pooled SQLite connections are cleared so the database file can be copied.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                //先备份工程数据库
                if (File.Exists(this.TBContext.GetTemplatePath() + "\\Project.accdb"))
                {
                    // An .accdb database takes priority; otherwise Project.db3 is backed up. Both
                    // copies go to the tmp subfolder and overwrite an earlier backup.
                    File.Copy(this.TBContext.GetTemplatePath() + "\\Project.accdb", this.TBContext.GetTemplatePath() + "\\tmp\\copy.accdb", true);

                }
                else
                {
                    File.Copy(this.TBContext.GetTemplatePath() + "\\Project.db3", this.TBContext.GetTemplatePath() + "\\tmp\\copy.db3", true);

                }
                this.TBContext.ProjectFileInfo.ImportDYFile(dyFileInfo, zbdytimes, dyComp.tbfilelst);
            }
            catch (Exception ex)
            {
                // Pools are cleared again before the backup is copied back over the project
                // database and then deleted.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                if (File.Exists(this.TBContext.GetTemplatePath() + "\\tmp\\copy.accdb"))
                {
                    File.Copy(this.TBContext.GetTemplatePath() + "\\tmp\\copy.accdb", this.TBContext.GetTemplatePath() + "\\Project.accdb", true);
                    File.Delete(this.TBContext.GetTemplatePath() + "\\tmp\\copy.accdb");
                }
                else
                {
                    File.Copy(this.TBContext.GetTemplatePath() + "\\tmp\\copy.db3", this.TBContext.GetTemplatePath() + "\\Project.db3", true);
                    File.Delete(this.TBContext.GetTemplatePath() + "\\tmp\\copy.db3");
                }

                this.TBContext.FireProcessEnd();
                this.mainPanel.Enabled = true;
                Golobal.Log.Error("导入答疑文件失败！", ex);
                MsgBox.ShowError("导入答疑文件失败！");
                return;
            }
            // PushDYFilePath records the imported file's path against the project's CreateGuid.
            this.TBContext.FireDoProcess("导入成功", 100);
            MsgBox.ShowInformation("导入成功!");
            this.TBContext.AlvorioAllOneContext.PushDYFilePath(this.TBContext.ProjectFileInfo.CurrentProject.CreateGuid, dlgDYFile.FileName);
            this.TBContext.FireProcessEnd();

            // The path is read before M_CloseProj runs. The close is followed by M_OpenFile so the
            // project reloads with the new round.
            var projectFilePath = this.TBContext.ProjectFilePathName;
            base.frmHomeBase.OpenFormByModuleCode("M_CloseProj", projectFilePath);
            base.frmHomeBase.OpenFormByModuleCode("M_OpenFile", projectFilePath);
            this.mainPanel.Enabled = true;
        }

        public override void ShowLoad()
        {
            // The export button is hidden for DYZB templates other than DYZBHQD and for the two LY
            // template codes.
            if ((this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("DYZB") && this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "DYZBHQD") || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("LYFWZB(WQDWFB)") || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode.Contains("LYJLZBWFB"))
            {
                this.toolbtnExpQD.Visible = false;
                this.toolStripSeparator2.Visible = false;
            }
            if (!this.TBContext.CanExpQD || this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1)
            {
                this.toolbtnExpQD.Visible = false;
                this.toolStripSeparator1.Visible = false;
                this.toolStripSeparator2.Visible = false;
                // With the export button and separators hidden, the import link shifts 96 pixels
                // left to close the gap.
                this.linkImportDY.Location = new System.Drawing.Point(this.linkImportDY.Location.X - 96, this.linkImportDY.Location.Y);
            }
            this.tvZBFile.Nodes.Clear();
            int maxzbdytimes = this.TBContext.ProjectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
            bool IsTianbiao = this.TBContext.ProjectFileInfo.ExecuteToInt("SELECT count(*) from tbfiles where filetype=107 and zbdytimes=0") > 0;
            // Rounds are added newest first, so with max 2 the top nodes are round 2, round 1 and
            // round 0.
            for (int i = maxzbdytimes; i >= 0; i--)
            {
                string name = "";
                if (i == 0)
                {
                    if (this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1)
                    {
                        name = "资格审查文件";
                    }
                    else
                    {
                        name = "招标文件";
                    }
                    // When round 0 holds a filetype-107 file, round 0 takes the "答疑文件" label
                    // instead of the tender or qualification label.
                    if (IsTianbiao)
                    {
                        name = "答疑文件";
                    }
                }
                else
                {
                    name = "答疑文件（第" + i + "次）";
                }

                if (this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1)
                {
                    // For qualification projects, "答疑" in every label is replaced by "资审澄清".
                    name = name.Replace("答疑", "资审澄清");
                }
                TreeNode tnMain = this.tvZBFile.Nodes.Add(name);
                tnMain.ImageIndex = 0;
                // The int tag has no separator, which the selection handler treats as nothing to
                // show.
                tnMain.Tag = i;

                TreeNode tnInfor = new TreeNode();
                if (this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1)
                {
                    tnInfor.Text = "项目基本信息";
                }
                else
                {
                    tnInfor.Text = "招标基本信息";
                }
                tnInfor.Tag = "ProjectInfor★★" + i;
                tnInfor.ImageIndex = 1;
                tnInfor.SelectedImageIndex = 1;
                tnMain.Nodes.Add(tnInfor);

                // The evaluation-method node is added unless IsShowPBBF is "1".
                if (BasicDB.Instance.IsShowPBBF != "1")
                {
                    TreeNode tnpbbf = new TreeNode();
                    tnpbbf.Text = "评标办法";
                    tnpbbf.ImageIndex = 1;
                    tnpbbf.SelectedImageIndex = 1;
                    tnpbbf.Tag = "PBBF★PBZB.xml★" + i;
                    tnMain.Nodes.Add(tnpbbf);
                }


                DataView dv1 = this.TBContext.ProjectFileInfo.GetZBFileForm(i);
                foreach (DataRowView dr in dv1)
                {
                    TreeNode tn = new TreeNode();
                    string filename = dr["FileName"].ToString();
                    // XML files are left out of the list. For other files only the last extension
                    // is removed from the text, so "report.v2.doc" shows as "report.v2", while the
                    // tag keeps RealName.
                    if (!filename.ToLower().EndsWith(".xml"))
                    {
                        if (filename.Contains("."))
                        {
                            filename = filename.Substring(0, filename.LastIndexOf("."));
                        }
                        tn.Text = filename;
                        tn.Tag = "TbFiles★" + dr["RealName"].ToString() + "★" + i;
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = 1;
                        tnMain.Nodes.Add(tn);
                    }
                }
                DataView dVCAD = this.TBContext.ProjectFileInfo.ExecuteDataView("select * from CADFile");
                // Each round re-reads CADFile, and the drawings node is added only when a row at
                // NodeDepth 2 exists for that round.
                dVCAD.RowFilter = "NodeDepth=2 and ZBDYTimes='" + i + "'";
                if (dVCAD.Count > 0)
                {
                    TreeNode tnTuZhi = tnMain.Nodes.Add("设计图纸");
                    tnTuZhi.ImageIndex = 1;
                    tnTuZhi.SelectedImageIndex = 1;
                    // The filter is cleared so BindTuZhiTree receives all CADFile rows together
                    // with the round.
                    dVCAD.RowFilter = "";
                    this.BindTuZhiTree(dVCAD, tnTuZhi, i);
                }
            }
            this.tvZBFile.ExpandAll();
            this.FileChanged = false;
            // The handler is attached after the tree is built, so building it raises no selection
            // events. Setting SelectedNode next raises one and shows the newest round's first
            // child.
            this.tvZBFile.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.tvZBFile.SelectedNode = this.tvZBFile.Nodes[0].Nodes[0];
            if (BasicDB.Instance.T_SHOW_QUrl == "1")
            {
                this.linkImportDY.Visible = false;
            }
            // The mode is reset before the import runs, so a later ShowLoad, such as after the
            // reopen that a successful import performs, does not start another import.
            if (TBContext.OpenModel == TBContext.OCType.OpenAndYFB)
            {
                TBContext.OpenModel = TBContext.OCType.Open;
                toolbtnImportDY_Click(null, null);
            }
        }
    }
}
