/*
 * Handles project file work around opening and closing: it unpacks a batch XML into files with
 * SHA-1 hashes, fills the main toolbar, and packs the working directory back into the project file
 * on close. CloseProject reads paths and flags from the shared context and then resets them, so
 * the toolbar and database helpers see no open project afterwards. On close, page PDFs are stored
 * into the database first. The database copy and a zip of saveData are then staged in a folder,
 * the existing project file is backed up, and a new archive replaces it.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.Entities;

namespace TorveRex.Bizlogic.@global
{
    public abstract partial class ProjectFileInfo
    {
        /// <summary>
        /// 超级清单批量文件：把 bin 列的内容存到 folder 下，返回不含 bin 列的表
        /// </summary>
        protected DataTable GetLHTTable(string folder, string xmlFile)
        {
            DataTable source = new DataTable();
            source.ReadXml(xmlFile);
            DataTable table = new DataTable("LHTXY");
            table.Columns.Add("XH");
            table.Columns.Add("Name");
            table.Columns.Add("Path");
            table.Columns.Add("Hash");
            foreach (DataRow row in source.Rows)
            {
                // bin is used directly when it is already a byte array; otherwise its text is
                // decoded from Base64.
                byte[] bin = row["bin"] as byte[] ?? Convert.FromBase64String(row["bin"].ToString());
                // The stored name passes through ComFunction.ReplaceFileName before it is joined
                // to folder. WriteAllBytes overwrites any same-named file already there.
                string path = Path.Combine(folder, ComFunction.ReplaceFileName(row["Name"].ToString()));
                File.WriteAllBytes(path, bin);
                using (SHA1 sha = SHA1.Create())
                {
                    // Hash is the SHA-1 of the bytes just written, as upper-case hex with the
                    // dashes removed, which gives 40 characters per file.
                    table.Rows.Add(row["XH"], row["Name"], path, BitConverter.ToString(sha.ComputeHash(bin)).Replace("-", ""));
                }
            }
            return table;
        }

        /// <summary>
        /// 本省在“生成投标文件”下追加的检查项
        /// </summary>
        public void AddBSCheckMenuItem(EpNavListBox list)
        {
        }

        /// <summary>
        /// 本省在左侧导航追加的面板
        /// </summary>
        public void AddExternLeftMenuItem(BSE.Windows.Forms.XPanderPanelList list, EventHandler<EventArgs> onExpandClick, ImageList images, MouseEventHandler onItemClick)
        {
        }

        /// <summary>
        /// 打开工程后刷新主窗口的工具栏和菜单
        /// </summary>
        public void InitalTopMemuToolBar(ToolStrip navToolLeft, MenuStrip ucMainMenu)
        {
            // The items are cleared first so that repeated opens don't stack buttons. The export
            // button is added only when the context allows exporting the tender list.
            navToolLeft.Items.Clear();
            AddTool(navToolLeft, "关闭工程", "M_CloseProj");
            if (context.CanExpQD)
            {
                AddTool(navToolLeft, "导出招标清单", "M_ExpQD");
            }
        }

        private static void AddTool(ToolStrip bar, string text, string moduleCode)
        {
            ToolStripButton button = new ToolStripButton(text);
            // The form is looked up when the button is clicked, so by then the bar must sit on a
            // frmHomeBase for the cast to succeed.
            button.Click += delegate { ((TorveRex.UI.frmHomeBase)bar.FindForm()).OpenFormByModuleCode(moduleCode); };
            bar.Items.Add(button);
        }

        /// <summary>
        /// 关闭工程：工作库和 saveData 写回工程文件（原文件留作备份），清空工作目录。
        /// 既没有打开也没有新建工程时工作目录不动：那里的工程库是非法关闭留下的，打开工程时询问是否沿用。
        /// </summary>
        public void CloseProject()
        {
            if (!context.IsOpened && string.IsNullOrEmpty(context.ProjectFilePathName))
            {
                return;
            }
            string fileName = context.ProjectFilePathName;
            // The SQLite file is preferred and the .accdb file is the fallback. Packing runs only
            // when one of them exists and a target file name is known.
            string db = File.Exists(context.TemplatePath + "\\Project.db3") ? context.TemplatePath + "\\Project.db3" : context.TemplatePath + "\\Project.accdb";
            if (!string.IsNullOrEmpty(fileName) && File.Exists(db))
            {
                // 页面生成的 PDF 存入工程库，打开时展开到 saveData
                foreach (string pdf in Directory.Exists(context.TemplateTmpPath) ? Directory.GetFiles(context.TemplateTmpPath, "*.pdf") : new string[0])
                {
                    // Each PDF in the tmp folder is matched by its name without extension to the
                    // RealName of a top-level TBFiles record (FileType 0, no FileGuid). A PDF with
                    // no matching record changes nothing.
                    Execute("update TBFiles set PDFFile=@p1 where RealName=@p0 and FileType=0 and ifnull(FileGuid,'')=''", Path.GetFileNameWithoutExtension(pdf), File.ReadAllBytes(pdf));
                }
                string pack = Path.Combine(context.FileTmpPath, "close");
                // The staging folder under FileTmpPath is reset through TruncateDirPath before
                // use, so the archive is built only from what is placed there now.
                DirectoryOpi.TruncateDirPath(pack, true);
                // The database copy keeps the source extension, for example ZTBProjectDB.db3.
                string packDB = Path.Combine(pack, "ZTBProjectDB" + Path.GetExtension(db));
                File.Copy(db, packDB);
                string saveData = context.TemplatePath + "\\saveData";
                DirectoryOpi.Exists(saveData, true);
                context.ZipFile.MakeZipFile(saveData + "\\", Directory.GetFiles(saveData, "*", SearchOption.AllDirectories), Path.Combine(pack, "saveData.zip"), 6);
                if (File.Exists(fileName))
                {
                    DirectoryOpi.Exists(context.BackupPath, true);
                    // The backup name inserts "_" plus a yyyyMMddHHmmssfff stamp before the
                    // extension, so repeated closes produce separate backups.
                    File.Copy(fileName, Path.Combine(context.BackupPath, Path.GetFileNameWithoutExtension(fileName) + DateTime.Now.ToString("_yyyyMMddHHmmssfff") + Path.GetExtension(fileName)), true);
                }
                // The final archive holds only the database copy and saveData.zip, with paths
                // relative to the staging folder, and it is written over fileName.
                context.ZipFile.MakeZipFile(pack + "\\", new string[] { packDB, Path.Combine(pack, "saveData.zip") }, fileName, 6, "AlvorioTB");
                Directory.Delete(pack, true);
            }
            // This also runs when nothing was packed, for example when a file name is set but no
            // database exists, so the context state is still reset.
            DirectoryOpi.TruncateDirPath(context.TemplatePath, true);
            context.ProjectFilePathName = "";
            context.IsOpened = false;
            context.CanExpQD = false;
            // A fresh empty ProjectInfor keeps CurrentProject non-null after the project is
            // closed.
            m_currentProject = new ProjectInfor();
        }
    }
}
