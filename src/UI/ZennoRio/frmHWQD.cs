/*
 * On first open, fills the empty EconHWQingDanCS table from the project's stored file of type 199,
 * then runs the base preparation. Each QdCSData node becomes one row, and all rows are written in
 * one batch insert. Failures are logged and shown to the user, but opening still goes ahead.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using Alvorio.Data;


namespace TorveRex.UI.ZennoRio
{
    [TBUIAttribute("4", true)]
    public class frmHWQD : TorveRex.UI.FormDraw.frmHWQD
    {
        public override bool OnPrepareOpen()
        {
            // A non-zero count skips the import, so a table that already has rows is never
            // reloaded.
            int count = this.TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from EconHWQingDanCS");
            if ( count == 0)
            {
                Alvorio.Data.DB db = this.TBContext.ProjectFileInfo.GetProjectDB();
                try
                {
                    string fileName = "";
                    byte[] buffer = this.TBContext.ProjectFileInfo.GetFileByFileType("199", out fileName, 0);

                    MemoryStream ms = new MemoryStream(buffer);
                    XmlDocument doc = new XmlDocument();
                    // With a null resolver, Load does not fetch external entities or DTDs that the
                    // stored file refers to.
                    doc.XmlResolver = null;
                    doc.Load(ms);


                    // The condition 1<>1 matches no rows, so this yields an empty table with the
                    // target schema for NewRow.
                    DataTable dtHWQD = db.ExecuteDataView("select * from EconHWQingDanCS where 1<>1 ").Table;

                    foreach (XmlNode node in doc.SelectNodes("/XiangMuInfo/JingJiBiao/QdCS/QdCSData"))
                    {
                        DataRow row = dtHWQD.NewRow();
                        // A missing attribute makes the indexer return null and Value throw, which
                        // sends the whole import to the catch before anything is inserted.
                        row["BookMarkName"] = node.Attributes["BookMarkName"].Value;
                        row["QDNO"] = node.Attributes["QDNO"].Value;
                        row["DanWeiGcNo"] = node.Attributes["DanWeiGcNo"].Value;
                        row["DanWeiGcName"] = node.Attributes["DanWeiGcName"].Value;
                        row["danwei"] = node.Attributes["DanWei"].Value;
                        row["Count"] = node.Attributes["Count"].Value;
                        row["GuiGe"] = node.Attributes["GuiGe"].Value;
                        row["ZBReMark"] = node.Attributes["BeiZhu"].Value;
                        row["realxh"] = node.Attributes["ID"].Value;
                        row["ChanDi"] = node.Attributes["ChanDi"].Value;

                        dtHWQD.Rows.Add(row);

                    }
                    db.InsertBatch("EconHWQingDanCS", dtHWQD);
                }
                catch(Exception ex)
                {
                    Golobal.Log.Error("解析货物清单出错", ex);
                    MsgBox.ShowError("解析货物清单出错!");
                }
                finally
                {
                    db.CloseConn();
                }

            }
            // The base result is returned even after a failed import.
            return base.OnPrepareOpen();
        }


    }
}
