/*
 * Fills a web-browser page with editable rows from the TBYiLanBiao table and with project values
 * once the document has loaded, then records every element's value as a baseline. The completion
 * handler sets dv and values, and OnPrepareClose reads both, so closing relies on the page having
 * loaded first. On close it writes back edited rows and detects other changes against the
 * baseline. It saves every sys_ field under its key without the prefix, ensures a TBFiles record
 * exists, deletes the PDF when anything changed, and copies the page's sys_TBDW back into the
 * context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TorveRex.Bizlogic;

namespace TorveRex.UI.EvroLix
{
    [TBUIAttribute("9", true)]
    [TBUIAttribute("19", true)]
    public class TBYLBFrm : WordShow.TBYLBFrm
    {
        protected override void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Ignores completion events for other URLs, such as inner frames, and events before
            // ReadyState reaches Complete, so the fill runs once the full page is ready.
            if (e.Url.ToString() != this.webBrowser1.Url.ToString()) return;
            if (this.webBrowser1.ReadyState != WebBrowserReadyState.Complete) return;

            // dv is kept in a field because OnPrepareClose walks the same rows to compare page
            // values with stored ones.
            dv = this.TBContext.ProjectFileInfo.ExecuteDataView("select * from TBYiLanBiao");
            foreach (DataRowView m in dv)
            {
                // The page's InsertRow script builds one row per record; the last argument is true
                // only when Type is "0".
                webBrowser1.Document.InvokeScript("InsertRow", new object[] { 
                    Convertstr(m["MC"]), 
                    Convertstr(m["ID"]), 
                    Convertstr(m["DW"]), 
                    m["Type"].ToString()== "0" });

                // The input id is "text" plus the row ID, so ID 5 gives "text5", the same id read
                // back on close.
                ComFunction.SetHtmlValue(webBrowser1.Document, "text" + m["ID"].ToString(), m["Value"].ToString());


            }
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ProjectName", this.TBContext.ProjectFileInfo.CurrentProject.XiangMuMC, false);
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ProjectNo", this.TBContext.ProjectFileInfo.CurrentProject.GCBH, false);
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ZBRName", this.TBContext.ProjectFileInfo.CurrentProject.ZBDL, true);
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_JSDW", this.TBContext.ProjectFileInfo.CurrentProject.JSDW, false);
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_BiaoDuanName", this.TBContext.ProjectFileInfo.CurrentProject.GCMC, false);

            // Here TBDW is only looked up when empty. An empty result is stored as "none", which
            // is not empty, so later loads skip the lookup. An exception leaves TBDW empty, so the
            // lookup is tried again on the next load.
            if (string.IsNullOrEmpty(TBContext.TBDW))
            {
                try
                {
                    this.TBContext.TBDW =
                        new TorveRex.Bizlogic.Common.ZtbCaExternalProxy().GetCertInfo(TBContext.BasicDB.Bid_CAType, TBContext.BasicDB.Bid_KeyType, "GetCertUnitName", (Dictionary<string, string>)null).CertUnitName;
                    if (string.IsNullOrEmpty(this.TBContext.TBDW)) this.TBContext.TBDW = "none";
                }
                catch
                {
                }
            }
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_TBDW", this.TBContext.TBDW, false);
            ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_BiaoDuanNo", this.TBContext.ProjectFileInfo.CurrentProject.GCBH, false);

            // These run after the fixed fields, so a stored key with the same name, such as
            // ProjectName, replaces the value set above.
            DataView dvInforEx = this.TBContext.ProjectFileInfo.GetProjectInforEx();
            foreach (DataRowView row in dvInforEx)
            {
                ComFunction.SetHtmlValueMult(
                    webBrowser1.Document,
                    "sys_" + row["KeyName"].ToString(),
                    row["KeyValue"].ToString(),
                    false);
            }
            // The page scripts run only after all values are set; AddHeightList is skipped while
            // printing.
            webBrowser1.Document.InvokeScript("InitPage");
            if (!isOnPrint) webBrowser1.Document.InvokeScript("AddHeightList");

            // The baseline is taken after the scripts, so values they insert are not counted as
            // edits; for a duplicate ID the first value wins.
            values = new Dictionary<string, string>();
            ArrayList htmlIDs = ComFunction.GetHtmlAllElemnts(webBrowser1.Document);
            foreach (string htmlElemntID in htmlIDs)
            {
                string value = ComFunction.GetHtmlValue(webBrowser1.Document, htmlElemntID);
                if (!values.ContainsKey(htmlElemntID))
                    values.Add(htmlElemntID, value);
            }
            isLoadComplete = true;
        }
        public override bool OnPrepareClose()
        {
            // First pass: each row whose page value differs from its stored value is written back
            // at once.
            bool isChange = false;
            foreach (DataRowView m in dv)
            {
                string value = ComFunction.GetHtmlValue(webBrowser1.Document, "text" + m["ID"].ToString());
                string savedValue = m["value"].ToString();

                if (value != savedValue)
                {
                    isChange = true;
                    this.TBContext.ProjectFileInfo.UpdateTBYiLanBiao(Convert.ToInt32(m["ID"]), value);
                }
            }
            //如果没有变化，则再比较是否与页面刚添加的值相同
            if (!isChange)
            {
                // Runs only if no row changed, rebuilding the element snapshot the same way as on
                // load for comparison.
                Dictionary<string, string> newvalues = new Dictionary<string, string>();
                ArrayList htmlIDs = ComFunction.GetHtmlAllElemnts(webBrowser1.Document);
                foreach (string htmlElemntID in htmlIDs)
                {
                    string value = ComFunction.GetHtmlValue(webBrowser1.Document, htmlElemntID);
                    if (!newvalues.ContainsKey(htmlElemntID))
                        newvalues.Add(htmlElemntID, value);
                }
                if (values != null)
                {
                    foreach (string htmlElemntID in values.Keys)
                    {
                        // Looks up every snapshot ID in newvalues; an ID present at load but gone
                        // at close counts as a change.
                        string newvalue;
                        if (!newvalues.TryGetValue(htmlElemntID, out newvalue) || !values[htmlElemntID].Equals(newvalue))
                        {
                            isChange = true;
                            break;
                        }
                    }
                }
            }

            foreach (HtmlElement e in webBrowser1.Document.All)
            {
                if (!string.IsNullOrEmpty(e.Id) && e.Id.Contains("sys_"))
                {
                    // The text after "sys_" is kept, so "sys_ProjectName" saves under
                    // "ProjectName", the key it is filled from on load. Every sys_ field is saved
                    // whether or not it changed.
                    string id = e.Id.Substring(e.Id.IndexOf("sys_") + 4);
                    string value = ComFunction.GetHtmlValue(webBrowser1.Document, e.Id);
                    this.TBContext.ProjectFileInfo.SaveProjectExInfor(id, value);
                }
            }

            // Counts TBFiles rows for this node and catalog, with single quotes doubled inside the
            // literals; when there are none, an empty record is created.
            int n = this.TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where RealName='" + (OpenNodeName ?? "").Replace("'", "''") + "' and FileCatalog='" + (FileCatalog ?? "").Replace("'", "''") + "'");
            if (n == 0)
            {
                this.TBContext.ProjectFileInfo.SaveFileBinary(OpenNodeName, FileCatalog, null, "", "0");
            }
            // The PDF is removed only when some change was found, so an unchanged page keeps its
            // existing PDF.
            if (isChange)
                TBContext.ProjectFileInfo.DeletePDF(OpenNodeName, FileCatalog);
            // A non-empty sys_TBDW from the page becomes the context's TBDW for later loads.
            string dw = ComFunction.GetHtmlValue(webBrowser1.Document, "sys_TBDW");
            if (!string.IsNullOrEmpty(dw))
            {
                TBContext.TBDW = dw;
            }
            return true;
        }
    }
}
