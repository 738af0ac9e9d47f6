/*
 * Manages the TBFiles table of saved project files. Each record holds content bytes, a real name,
 * a catalog, a type, a round (ZBDYTimes) and an optional FileGuid subfolder. Disk copies live
 * under context.TemplateSavaPath, and generated PDFs under TemplateTmpPath. Writers insert or
 * replace records and refresh the disk copy. Readers take the newest match through FindFile and
 * write it out through FilePath, returning a path or "". ExcelQDImportPanel and BiaoShuManage
 * reach the store through GetFile, SaveFile, DeleteFiles and GetPDFFile.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 工程中保存的文件（TBFiles）
    /// </summary>
    public abstract partial class ProjectFileInfo
    {
        #region 写入
        protected void InsertFiles(string FileName, string RealName, string filePath, string FileType, string FileLX, string FileCatalog, Database db, DbConnection con, string fileGuid)
        {
            // When the file is missing, null content is stored; the connection is passed through.
            InsertFiles(FileName, RealName, File.Exists(filePath) ? File.ReadAllBytes(filePath) : null, FileType, FileLX, FileCatalog, fileGuid, 0, con);
        }

        protected void InsertFiles(string FileName, string RealName, byte[] bin, string FileType, string FileLX, string FileCatalog, Database db, DbConnection con)
        {
            InsertFiles(FileName, RealName, bin, FileType, FileLX, FileCatalog, "", 0, con);
        }

        protected void InsertFiles(string FileName, string RealName, string filePath, string FileType, string FileLX, string FileCatalog, string fileGuid, int zbdyTimes)
        {
            InsertFiles(FileName, RealName, File.Exists(filePath) ? File.ReadAllBytes(filePath) : null, FileType, FileLX, FileCatalog, fileGuid, zbdyTimes);
        }

        protected void InsertFiles(string FileName, string RealName, byte[] bin, string FileType, string FileLX, string FileCatalog, string fileGuid = "", int zbdyTimes = 0)
        {
            InsertFiles(FileName, RealName, bin, FileType, FileLX, FileCatalog, fileGuid, zbdyTimes, null);
        }

        /// <summary>
        /// Every insert overload ends here, and a null fileGuid is stored as "".
        /// </summary>
        private void InsertFiles(string FileName, string RealName, byte[] bin, string FileType, string FileLX, string FileCatalog, string fileGuid, int zbdyTimes, DbConnection con)
        {
            CommonDataRow r = GetCommonDataRow("TBFiles", GetDataBase(), con);
            r["FileName"] = FileName;
            r["RealName"] = RealName;
            r["BinFile"] = bin;
            r["FileType"] = FileType;
            r["FileLX"] = FileLX;
            r["FileCatalog"] = FileCatalog;
            r["FileGuid"] = fileGuid ?? "";
            r["ZBDYTimes"] = zbdyTimes;
            r.Insert();
        }

        /// <summary>
        /// 保存文件（替换同名同目录同类型的记录），并在 saveData 下保留工作副本
        /// </summary>
        public void SaveFile(string realName, string fileCatalog, string sourcePath, string fileType, string extra)
        {
            // The source is read first, so a missing file throws before the old record is deleted.
            byte[] bin = File.ReadAllBytes(sourcePath);
            // Replacing means delete then insert. The new record gets FileLX "0" and the source's
            // file name as FileName.
            Execute("delete from TBFiles where RealName=@p0 and FileCatalog=@p1 and FileType=@p2", realName, fileCatalog, fileType);
            InsertFiles(Path.GetFileName(sourcePath), realName, bin, fileType, "0", fileCatalog);
            Directory.CreateDirectory(context.TemplateSavaPath);
            // The copy is written at the saveData root under realName, without a FileGuid folder.
            File.WriteAllBytes(context.TemplateSavaPath + realName, bin);
        }

        /// <summary>
        /// 替换保存的内容；没有记录时建立一条
        /// </summary>
        public void SaveFileBinary(string realName, string fileCatalog, byte[] data, string s4 = "", string fileType = "0")
        {
            // The update changes every matching record, and an insert happens only when none
            // matched.
            if (Execute("update TBFiles set BinFile=@p2 where RealName=@p0 and FileCatalog=@p1 and FileType=@p3", realName, fileCatalog, data, fileType) == 0)
            {
                InsertFiles(realName, realName, data, fileType, "0", fileCatalog);
            }
            string path = context.TemplateSavaPath + realName;
            // Null data keeps or creates a record with null content and removes the disk copy.
            if (data == null)
            {
                FileOpi.Delete(path);
            }
            else
            {
                Directory.CreateDirectory(context.TemplateSavaPath);
                File.WriteAllBytes(path, data);
            }
        }
        #endregion

        #region 读取
        private DataRowView FindFile(string where, params object[] args)
        {
            // The where text is placed into the SQL text as given, and the newest round, then the
            // latest ID, comes first.
            DataView dv = Query("select * from TBFiles where " + where + " order by ZBDYTimes desc, ID desc", args);
            return dv.Count > 0 ? dv[0] : null;
        }

        /// <summary>
        /// 记录对应的磁盘文件；库中仍有内容时先写出
        /// </summary>
        private string FilePath(DataRowView row)
        {
            // A FileGuid adds a subfolder; FileGuid "g1" with RealName "a.doc" gives
            // TemplateSavaPath + "g1\a.doc".
            string folder = context.TemplateSavaPath + (string.IsNullOrEmpty(row["FileGuid"].ToString()) ? "" : row["FileGuid"] + "\\");
            string path = folder + row["RealName"];
            byte[] bin = row["BinFile"] as byte[];
            // An existing disk file is left as it is, and stored bytes are written only when the
            // file is absent.
            if (bin != null && bin.Length > 0 && !File.Exists(path))
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(path, bin);
            }
            return path;
        }

        public string GetFile(string realName, string fileCatalog, bool flag, int zbdyTimes = 0)
        {
            // ifnull makes a null round count as round 0.
            DataRowView row = FindFile("RealName=@p0 and FileCatalog=@p1 and ifnull(ZBDYTimes,0)=@p2", realName, fileCatalog, zbdyTimes);
            return row == null ? "" : FilePath(row);
        }

        public string GetFile(string realName, string fileCatalog, string fileType, bool flag = true, int zbdyTimes = 0)
        {
            DataRowView row = FindFile("RealName=@p0 and FileCatalog=@p1 and FileType=@p2 and ifnull(ZBDYTimes,0)=@p3", realName, fileCatalog, fileType, zbdyTimes);
            return row == null ? "" : FilePath(row);
        }

        public string GetFilePathByFileType(string fileType, out string fileName, int zbdyTimes = 0)
        {
            DataRowView row = FindFile("FileType=@p0 and ifnull(ZBDYTimes,0)=@p1", fileType, zbdyTimes);
            // fileName receives the RealName, or "" when nothing matches.
            fileName = row == null ? "" : row["RealName"].ToString();
            return row == null ? "" : FilePath(row);
        }

        public byte[] GetFileByFileType(string fileType, out string fileName, int zbdyTimes = 0)
        {
            string path = GetFilePathByFileType(fileType, out fileName, zbdyTimes);
            // Returns null when no record or file exists.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public byte[] GetFileBinary(string realName, string fileCatalog, int zbdyTimes, string fileType)
        {
            string path = GetFile(realName, fileCatalog, fileType, true, zbdyTimes);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public bool ContainsFile(string realName, string fileCatalog, string fileType)
        {
            // An empty fileType matches any type, and rounds are ignored in both branches.
            return fileType == ""
                ? FindFile("RealName=@p0 and FileCatalog=@p1", realName, fileCatalog) != null
                : FindFile("RealName=@p0 and FileCatalog=@p1 and FileType=@p2", realName, fileCatalog, fileType) != null;
        }

        /// <summary>
        /// 页面生成的 PDF（工作目录 tmp\名称.pdf）；重新打开的工程从 saveData 中取回
        /// </summary>
        public string GetPDFFile(string realName, string fileCatalog, string fileType = "")
        {
            // The tmp copy is preferred, and a saved copy is copied back into tmp when only that
            // one exists.
            string path = context.TemplateTmpPath + realName + ".pdf";
            string saved = context.TemplateSavaPath + realName + ".pdf";
            if (!File.Exists(path) && File.Exists(saved))
            {
                Directory.CreateDirectory(context.TemplateTmpPath);
                File.Copy(saved, path);
            }
            return File.Exists(path) ? path : "";
        }

        public bool PDFIsGen(string realName, string fileCatalog)
        {
            return GetPDFFile(realName, fileCatalog) != "";
        }

        public void DeletePDF(string realName, string fileCatalog)
        {
            FileOpi.Delete(context.TemplateTmpPath + realName + ".pdf");
            FileOpi.Delete(context.TemplateSavaPath + realName + ".pdf");
            // Clearing the stored PDF bytes keeps BiaoShuManage.CreatXMLElt from using an old PDF.
            Execute("update TBFiles set PDFFile=null where RealName=@p0 and FileCatalog=@p1", realName, fileCatalog);
        }

        public void DeleteFiles(string realName, string fileCatalog, string fileType)
        {
            // An empty fileType matches every type. Disk copies are deleted before the records,
            // because FilePath needs each record's data.
            foreach (DataRowView row in Query("select * from TBFiles where RealName=@p0 and FileCatalog=@p1 and (@p2='' or FileType=@p2)", realName, fileCatalog, fileType))
            {
                FileOpi.Delete(FilePath(row));
            }
            Execute("delete from TBFiles where RealName=@p0 and FileCatalog=@p1 and (@p2='' or FileType=@p2)", realName, fileCatalog, fileType);
        }

        protected void DeleteFilesByFileType(string whereCondition)
        {
            // whereCondition is placed into both queries as given.
            foreach (DataRowView row in Query("select * from TBFiles where " + whereCondition))
            {
                FileOpi.Delete(FilePath(row));
            }
            Execute("delete from TBFiles where " + whereCondition);
        }

        /// <summary>
        /// 该轮次的评标办法 PBZB.xml
        /// </summary>
        public string GetPBZBFile(int zbdyTimes)
        {
            // A fixed record: name PBZB.xml, catalog "-1", type 199.
            return GetFile("PBZB.xml", "-1", "199", true, zbdyTimes);
        }

        /// <summary>
        /// 最新一轮的 PBZB.xml，复制为工作目录 tmp\PBZB.xml
        /// </summary>
        public string PbzbPath
        {
            get
            {
                // The round is the highest ZBDYTimes in the whole table.
                string source = GetPBZBFile(ExecuteToInt("select max(ZBDYTimes) from TBFiles"));
                string path = context.TemplateTmpPath + "PBZB.xml";
                if (File.Exists(source))
                {
                    Directory.CreateDirectory(context.TemplateTmpPath);
                    // The tmp copy is overwritten each time, and the path is returned even when
                    // there is no source.
                    File.Copy(source, path, true);
                }
                return path;
            }
        }

        /// <summary>
        /// 该轮次的招标文件（不含评标办法）；重新导入的答疑文件留下的同名记录只列最新的一条
        /// </summary>
        public DataView GetZBFileForm(int zbdyTimes)
        {
            // For each RealName only the record with the highest ID is kept; type 199 (PBZB) is
            // excluded.
            return Query("select FileName,RealName,FileType from TBFiles where ID in (select max(ID) from TBFiles where FileCatalog='-1' and FileType<>199 and ifnull(ZBDYTimes,0)=@p0 group by RealName) order by ID", zbdyTimes);
        }
        #endregion
    }
}
