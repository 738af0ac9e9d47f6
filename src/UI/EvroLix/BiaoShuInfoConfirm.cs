/*
 * Builds, shows and checks the grid of opening items that a bidder confirms before the bid file is
 * generated. On load, rows come either from the saved TBYiLanBiao table or from a template
 * returned by GetKaiBiaoInfo. Each template value is read from the bid-letter page loaded into
 * webBrowser1 or from the file-type-330 XML that is written to the template tmp folder. Every
 * later step works on the shared KBYLB table: btnOK_Click checks the grid, then calls CompareTBBJ,
 * CompareTBXX or CompareXMJL, which read those sources again and report differences. GetDictionary
 * and GetQDHashTable decide, per area and template code, which HTML attribute or XML node backs
 * each item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Alvorio.Data;
using TorveRex.Bizlogic;


namespace TorveRex.UI.EvroLix
{
    /// <summary>
    /// Elmerix variant of the bid-info confirmation dialog. It overrides loading, OK handling and
    /// the cross-checks so that each region and template can choose its own opening-item source,
    /// its own fields to compare and its own messages.
    /// </summary>
    public class BiaoShuInfoConfirm : TorveRex.UI.GenBiaoShu.BiaoShuInfoConfirm
    {
        /// <summary>
        /// Fills KBYLB, binds it to dataGridView1 and decides which value cells the user must type
        /// in. There are two near-identical paths. The DQZiBo path, for any template code except
        /// ZBJLWFB, ends with its own return, and every other project takes the general path below
        /// it. Several exits set DialogResult to OK before the grid is shown, so the dialog closes
        /// as accepted with nothing for the user to confirm.
        /// </summary>
        protected override void BiaoShuInfoConfirm_Load(object sender, EventArgs e)
        {
            // The designer also raises Load, and returning here keeps the database and file
            // lookups out of design time.
            if (DesignMode)
                return;

            // DQZiBo path. It differs from the general path in three ways: the template always
            // comes from the project's own BiaoDuanType and XMType, the bid letter is always found
            // the same way, and a DisplayType count of exactly one makes empty cells read-only.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZBJLWFB")
            {
                if (DesignMode)
                    return;
                // Template rows supply KeyName, keyExt, Attribute and AtrrPath, and optionally
                // KeyType. The loop below reads those columns, so a template without them fails
                // here.
                DataView dataView = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, TBContext.DQInfo, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, TBContext.ProjectFileInfo.CurrentProject.XMType);
                // Items saved earlier in the project file. The query aliases the stored columns to
                // key, Type, value, AttributeBeiZhu and keyExt, the names that the grid and the
                // checks use, and it skips rows with an empty name.
                KBYLB = TBContext.ProjectFileInfo.ExecuteDataView(@"select  mc as [key],[Type],[value],AttributeBeiZhu,dw as keyExt from TBYiLanBiao where mc is not null and mc<>''").Table;
                // Attribute is not stored in TBYiLanBiao, so saved rows leave it empty. Only rows
                // built from the template fill it, and btnOK_Click then treats saved rows as items
                // to be fixed in this grid.
                KBYLB.Columns.Add("Attribute");
                // When saved items exist, the template rows are dropped, so the loop adds nothing
                // and the saved values are shown as they were stored.
                if (KBYLB.Rows.Count > 0)
                    dataView.Table.Rows.Clear();
                // For IsZGYS projects the template becomes a single row: the 投标人名称 item with
                // Attribute sys_TBDW and KeyType Tbr, whose value is read from the bid letter.
                // This runs after the check above, so the row is also read and appended when saved
                // items exist.
                if (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1)
                {
                    dataView.Table.Rows.Clear();
                    DataRow addrow = dataView.Table.NewRow();
                    addrow["KeyName"] = "投标人名称";
                    addrow["Attribute"] = "sys_TBDW";
                    addrow["KeyType"] = "Tbr";
                    dataView.Table.Rows.Add(addrow);
                }

                // Both start null and are set the first time an XPath item or an HTML item needs
                // them, so the bill is parsed once and the bid letter is loaded once, not per row.
                XmlDocument xmldoc = null;
                WebBrowser webbrowser = null;
                //有需要缺项的，记录行xulie
                if (KBYLB.Rows.Count == 1 && string.IsNullOrEmpty(KBYLB.Rows[0][0].ToString()))
                    KBYLB.Rows.Clear();
                // One KBYLB row is added per template row. The value source is chosen per row. No
                // XPath and no attribute gives the literal "r". An attribute alone reads the
                // bid-letter page. An XPath reads the bill XML, taking the node's text, or the
                // named attribute when one is given.
                foreach (DataRowView drv in dataView)
                {
                    string key = drv["KeyName"].ToString();
                    string keyExt = drv["keyExt"].ToString();
                    string AttributeBeiZhu = drv["Attribute"].ToString();
                    string atrPath = drv["AtrrPath"].ToString();
                    // KeyType is optional in the template. When present it is stored in KBYLB's
                    // AttributeBeiZhu column, where CompareTBBJ and the region checks look for
                    // values such as Tbzj and Zlcn.
                    string keyType = "";
                    if (drv.Row.Table.Columns.Contains("KeyType"))
                        keyType = drv["KeyType"].ToString();
                    string value = "";
                    if (string.IsNullOrEmpty(atrPath))
                    {
                        if (string.IsNullOrEmpty(AttributeBeiZhu))
                        {
                            value = "r";

                        }
                        else
                        {
                            // Bid-letter lookup: first the TBFileForm entry with FileLX = 1, then
                            // any TBFiles entry whose real name contains "投标函". With neither, a
                            // message is shown and Load returns before the grid is bound or
                            // positioned.
                            if (webbrowser == null)
                            {
                                //找投标函
                            
                                DataView findTBH = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog From TBFileForm Where FileLX = 1");
                                if (findTBH.Count == 0)
                                    findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName,FileCatalog From TBFiles Where RealName like '%投标函%'");
                                if (findTBH.Count == 0)

                                {
                                    MessageBox.Show("未找到投标函");
                                    return;
                                }

                                // GetFile turns the name and catalog into a local path. An empty
                                // path leaves webbrowser null, so the lookup runs again on the
                                // next attribute row, and the value stays empty while webBrowser1
                                // has no document.
                                string path = TBContext.ProjectFileInfo.GetFile(findTBH[0][0].ToString(), findTBH[0][1].ToString(), true);
                                if (!string.IsNullOrEmpty(path))
                                {
                                    TBContext.CopyTempCtyle();
                                    // The page goes into the form's webBrowser1 control. This new
                                    // WebBrowser is never navigated or shown and only records that
                                    // the load has happened.
                                    webbrowser = new WebBrowser();
                                    webBrowser1.Url = new Uri(path);
                                    // Navigation completes only while Windows messages are
                                    // processed on this thread, so the loop sleeps 100 ms and
                                    // calls DoEvents until ReadyState reaches Complete.
                                    while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                                    {
                                        Thread.Sleep(100);
                                        Application.DoEvents();
                                    }
                                }
                            }
                            // With no loaded document the value stays empty, and the row is still
                            // added to KBYLB.
                            if (webBrowser1.Document != null)
                            {
                                value = ComFunction.GetHtmlValue(webBrowser1.Document, AttributeBeiZhu);
                            }
                        }
                    }
                    else
                    {
                        // The bill arrives as bytes plus a file name. It is written under the
                        // template tmp folder, after any older copy is deleted, and parsed once
                        // for all XPath rows. A missing bill sets DialogResult to OK and returns,
                        // so the dialog closes as accepted even if some rows were already built.
                        if (xmldoc == null)
                        {
                            string xmlPath = "";
                            byte[] buffer = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath);
                            if (buffer == null)
                            {
                                this.DialogResult = DialogResult.OK;
                                return;
                            }
                            string tmppath = TBContext.GetTemplatePath() + @"\tmp";
                            if (File.Exists(tmppath + @"\" + xmlPath))
                            {
                                File.Delete(tmppath + @"\" + xmlPath);
                            }
                            File.WriteAllBytes(tmppath + @"\" + xmlPath, buffer);

                            xmldoc = new XmlDocument();
                            // A null XmlResolver stops the parser from fetching external DTDs or
                            // entities named in the file.
                            xmldoc.XmlResolver = null;
                            xmldoc.Load(tmppath + @"\" + xmlPath);
                        }
                        // atrPath is an XPath into the bill. When it matches no node, the value is
                        // an empty string.
                        XmlNode node = xmldoc.SelectSingleNode(atrPath);
                        if (string.IsNullOrEmpty(AttributeBeiZhu))
                        {
                            value = node == null ? "" : node.InnerText;
                        }
                        else
                        {
                            // When AttributeBeiZhu is set, the attribute of that name is read
                            // instead of the node text, and a missing attribute also gives an
                            // empty string rather than an exception.
                            value = node == null || node.Attributes[AttributeBeiZhu] == null ? "" : node.Attributes[AttributeBeiZhu].Value;
                        }
                    }
                    DataRow dr = KBYLB.NewRow();
                    dr["key"] = key;
                    dr["Attribute"] = AttributeBeiZhu;
                    dr["value"] = value;
                    dr["keyExt"] = keyExt;
                    // Type is 0 for items with a non-empty keyExt and 1 otherwise. btnOK_Click
                    // runs NumVer only on Type 0 rows, so this line decides which items get the
                    // number check.
                    dr["Type"] = (string.IsNullOrEmpty(keyExt)) ? 1 : 0;
                    // The AttributeBeiZhu column carries the template's KeyType for new rows.
                    // Selections such as AttributeBeiZhu='Tbzj' in CompareTBBJ rely on this.
                    if (dr.Table.Columns.Contains("AttributeBeiZhu"))
                        dr["AttributeBeiZhu"] = keyType;
                    KBYLB.Rows.Add(dr);
                }

                // No items means nothing to confirm, and the dialog is accepted without being
                // shown.
                if (KBYLB.Rows.Count == 0)
                {
                    this.DialogResult = DialogResult.OK;
                    return;
                }
                this.Visible = true;
                //定位窗口位置
                Rectangle scrnRectangle = default(Rectangle);
                scrnRectangle = Screen.GetWorkingArea(this);
                // The top-left corner is placed 175 px left of and 150 px above the centre of the
                // working area's size. For a 1920 by 1040 area that gives (785, 370).
                this.Location = new Point(scrnRectangle.Width / 2 - 175, scrnRectangle.Height / 2 - 150);
                // Turning off automatic columns keeps the grid to its predefined columns instead
                // of adding one for each KBYLB field.
                dataGridView1.AutoGenerateColumns = false;
                dataGridView1.DataSource = KBYLB;
                // tbpipei counts TBFileForm entries with DisplayType 19 or 9. Exactly one such
                // entry makes the empty cells below read-only, and any other count makes them
                // editable.
                int tbpipei = TBContext.ProjectFileInfo.ExecuteToInt(@"select count(*) from TBFileForm where DisplayType in (19,9)");
                // Column 0 holds the item name and column 1 its value. A value cell is opened for
                // typing only when it is empty and the item's Attribute starts with neither EP_
                // nor sys_TBDW. btnOK_Click tells the user to fill those two kinds in the bid
                // letter.
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    DataRowView drv = dataGridView1.Rows[i].DataBoundItem as DataRowView;
                    if (!drv["Attribute"].ToString().StartsWith("EP_") && !drv["Attribute"].ToString().StartsWith("sys_TBDW") && string.IsNullOrEmpty(dataGridView1[1, i].Value.ToString()))
                    {
                        // A fresh text-box cell replaces the column's cell so that it can be
                        // styled per row. The pale yellow background (255, 251, 166) marks cells
                        // the user must fill.
                        dataGridView1.Rows[i].Cells[1] = new DataGridViewTextBoxCell();
                        if (tbpipei == 1)
                        {
                            dataGridView1.Rows[i].Cells[1].ReadOnly = true;
                        }
                        else
                        {
                            dataGridView1.Rows[i].Cells[1].ReadOnly = false;
                            dataGridView1.Rows[i].Cells[1].Style.BackColor = Color.FromArgb(255, 251, 166);
                        }
                        // This override runs after the tbpipei choice, so the ZBSJWFB 工程质量 cell
                        // stays editable even when tbpipei is 1.
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSJWFB" && dataGridView1.Rows[i].Cells[0].Value.Equals("工程质量"))//部分工程质量标准备注缺项，D
                        {
                            dataGridView1.Rows[i].Cells[1].ReadOnly = false;
                            dataGridView1.Rows[i].Cells[1].Style.BackColor = Color.FromArgb(255, 251, 166);
                        }
                    }
                }
                // DQWeiFang keeps label1's existing text. All other areas get the warning, and
                // DYZBHQD gets a variant that stresses the filled-in content.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQWeiFang")
                {
                    label1.Text = "重要提醒：标书确认信息为开标信息，请确保内容一致，否则可能会有废标风险！";
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYZBHQD")
                    {
                        label1.Text = "重要提醒：标书确认信息为开标信息，请确保填写内容一致，否则可能会有废标风险！";
                    }
                }
                // Ends the DQZiBo path so that the general path below does not run a second time.
                return;
            }

            // General path. The default template is keyed by the project's BiaoDuanType and
            // XMType, and the branches below replace it with a template keyed by fixed values,
            // another area or the template code itself.
            DataView dataView1 = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, TBContext.DQInfo, TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType, TBContext.ProjectFileInfo.CurrentProject.XMType);

            // The branches are tested in order and only the first match applies. For example, a
            // DQSDGGZY project whose code is ZZJL gets the ("9", "9") template.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZZJL")
            {

                dataView1 = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, TBContext.DQInfo, "9", "9");

            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSZSGDZ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZFJSGDZZB")
            {
                dataView1 = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, "DQBinZhou", "1", "1");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQSDGGZY")
            {
                dataView1 = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, "DQSDGGZY", "1", "1");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJWJ2017" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCWJ2017" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASBZJL2017" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFSGWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZZFCGGCWFB")
            {

                // For these codes the template code itself takes the place of BiaoDuanType in the
                // lookup.
                dataView1 = TBContext.BasicDB.GetKaiBiaoInfo(TBContext.Area, TBContext.DQInfo, TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode, TBContext.ProjectFileInfo.CurrentProject.XMType);
            }


            // Same saved-item query as the DQZiBo path, and the same rules apply for adding
            // Attribute and dropping the template when saved rows exist.
            KBYLB = TBContext.ProjectFileInfo.ExecuteDataView(@"select  mc as [key],[Type],[value],AttributeBeiZhu,dw as keyExt from TBYiLanBiao where mc is not null and mc<>''").Table;
            KBYLB.Columns.Add("Attribute");
            if (KBYLB.Rows.Count > 0)
                dataView1.Table.Rows.Clear();
            // Unlike the DQZiBo path, the ZFCGZGYSWJ（FW） template code keeps its full template
            // even for IsZGYS projects.
            if (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1 && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "ZFCGZGYSWJ（FW）")
            {
                dataView1.Table.Rows.Clear();
                DataRow addrow = dataView1.Table.NewRow();
                addrow["KeyName"] = "投标人名称";
                addrow["Attribute"] = "sys_TBDW";
                addrow["KeyType"] = "Tbr";
                dataView1.Table.Rows.Add(addrow);
            }

            // Shared by the item loop and the DZSDGSGZBWJ pass below. Once webbrowserTBH is set,
            // that pass reuses the page already in webBrowser1 instead of loading the bid letter
            // again.
            XmlDocument xmldoc1 = null;
            WebBrowser webbrowserTBH = null;
            //有需要缺项的，记录行xulie
            if (KBYLB.Rows.Count == 1 && string.IsNullOrEmpty(KBYLB.Rows[0][0].ToString()))
                KBYLB.Rows.Clear();
            // Same per-row value rules as the DQZiBo loop, with two differences: the bid letter
            // can come from a different form depending on the template code, and one GCBH project
            // reads bill attributes from a streamed file instead of evaluating the XPath.
            foreach (DataRowView drv in dataView1)
            {
                //设置时最好将key填上
                string key = drv["KeyName"].ToString();
                string keyExt = drv["keyExt"].ToString();
                string AttributeBeiZhu = drv["Attribute"].ToString();
                string atrPath = drv["AtrrPath"].ToString();
                string keyType = "";
                if (drv.Row.Table.Columns.Contains("KeyType"))
                    keyType = drv["KeyType"].ToString();//用于判断招标文件中的属性
                string value = "";
                if (string.IsNullOrEmpty(atrPath))
                {
                    if (string.IsNullOrEmpty(AttributeBeiZhu))
                    {
                        value = "r";

                    }
                    else
                    {
                        // The page is loaded once, except that DYJTSXF rows whose KeyType is Tbzj
                        // reload it each time, and that reload takes the FileLX = 1 branch. Other
                        // DYJTSXF rows use catalog 1.02 only when nothing is loaded yet. Later
                        // rows reuse whatever page webBrowser1 holds, so row order decides which
                        // form a DYJTSXF item is read from.
                        if (webbrowserTBH == null || (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF" && drv["KeyType"].ToString() == "Tbzj"))
                        {
                            //找投标函
                            DataView findTBH = null;
                            // ZFCGZGYSWJ（FW） reads the form in catalog 1.01 instead of the FileLX
                            // = 1 entry. When the chosen query finds nothing, the TBFiles name
                            // search is the fallback, as in the DQZiBo path.
                            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGZGYSWJ（FW）")
                            {
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog From TBFileForm Where FileCatalog = '1.01'");
                            }
                            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF" && drv["KeyType"].ToString() != "Tbzj")
                            {
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog From TBFileForm Where FileCatalog = '1.02'");
                            }
                            else
                            {
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog From TBFileForm Where FileLX = 1");
                            }
                            if (findTBH.Count == 0)
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName,FileCatalog From TBFiles Where RealName like '%投标函%'");
                            if (findTBH.Count == 0)
                            {
                                MessageBox.Show("未找到投标函");
                                return;
                            }
                            string path = TBContext.ProjectFileInfo.GetFile(findTBH[0][0].ToString(), findTBH[0][1].ToString(), true);
                            if (!string.IsNullOrEmpty(path))
                            {
                                TBContext.CopyTempCtyle();
                                webbrowserTBH = new WebBrowser();
                                webBrowser1.Url = new Uri(path);
                                while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                                {
                                    Thread.Sleep(100);
                                    Application.DoEvents();
                                }
                            }
                        }
                        if (webBrowser1.Document != null)
                        {
                            value = ComFunction.GetHtmlValue(webBrowser1.Document, AttributeBeiZhu);
                        }
                    }
                }
                else//用于获取5.9清单属性,新增加6.xml(原始清单xml)的读译
                {
                    // For this one GCBH project, the attribute named by AttributeBeiZhu is read
                    // from the first TouBiaoXx element of tmp\投标原始清单, and atrPath is not
                    // evaluated. The file is read as it already stands in the tmp folder, because
                    // this branch does not write it.
                    if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "17GCXMSZ0018001001")
                    {
                        XmlReader reader = null;
                        XmlReaderSettings xmlsettings = new XmlReaderSettings();
                        // Fragment conformance lets the reader accept content without a single
                        // root element, and skipping whitespace and comments leaves only the nodes
                        // that ReadToFollowing needs.
                        xmlsettings.ConformanceLevel = ConformanceLevel.Fragment;
                        xmlsettings.IgnoreWhitespace = true;
                        xmlsettings.IgnoreComments = true;
                        try
                        {
                            reader = XmlReader.Create(TBContext.GetTemplatePath() + @"\tmp\" + "投标原始清单", xmlsettings);
                            // 找到我们需要的根节点TouBiaoXx
                            reader.ReadToFollowing("TouBiaoXx");

                            // MoveToNextAttribute walks the attributes of the element found by
                            // ReadToFollowing. If no TouBiaoXx exists, the reader is at end of
                            // file, the loop does not run, and the value stays empty.
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == AttributeBeiZhu)
                                {

                                    value = reader.Value == null ? "" : reader.Value;
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A read failure is logged and the row keeps an empty value, so
                            // loading goes on with the next row.
                            Golobal.Log.Error("报价读取失败", ex);
                        }
                        finally
                        {
                            if (reader != null)
                                reader.Close();
                        }
                    }
                    else
                    {
                        // Same once-per-load bill parsing as the DQZiBo path, including accepting
                        // the dialog at once when no bill exists.
                        if (xmldoc1 == null)
                        {
                            string xmlPath = "";
                            byte[] buffer = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath);
                            if (buffer == null)
                            {
                                this.DialogResult = DialogResult.OK;
                                return;
                            }
                            string tmppath = TBContext.GetTemplatePath() + @"\tmp";
                            if (File.Exists(tmppath + @"\" + xmlPath))
                            {
                                File.Delete(tmppath + @"\" + xmlPath);
                            }
                            File.WriteAllBytes(tmppath + @"\" + xmlPath, buffer);

                            xmldoc1 = new XmlDocument();
                            xmldoc1.XmlResolver = null;
                            xmldoc1.Load(tmppath + @"\" + xmlPath);
                        }
                        XmlNode node = xmldoc1.SelectSingleNode(atrPath);
                        if (string.IsNullOrEmpty(AttributeBeiZhu))
                        {
                            value = node == null ? "" : node.InnerText;
                        }
                        else
                        {
                            value = node == null || node.Attributes[AttributeBeiZhu] == null ? "" : node.Attributes[AttributeBeiZhu].Value;
                        }
                    }
                }
                DataRow dr = KBYLB.NewRow();
                dr["key"] = key;
                dr["Attribute"] = AttributeBeiZhu;
                dr["value"] = value;
                dr["keyExt"] = keyExt;
                dr["Type"] = (string.IsNullOrEmpty(keyExt)) ? 1 : 0;
                if (dr.Table.Columns.Contains("AttributeBeiZhu"))
                    dr["AttributeBeiZhu"] = keyType;
                KBYLB.Rows.Add(dr);

            }

            // DZSDGSGZBWJ pass: every item whose key yields an HTML attribute from
            // GetHtmlAttribute is read again from the bid letter, and that value replaces the one
            // set by the loop. KBYLB is emptied first and rebuilt from saveKBYLB only when some
            // key matches. If none does, KBYLB stays empty and the check below accepts the dialog
            // without showing it.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ")
            {
                string value1 = "";
                DataView findTBH1 = null;

                DataTable saveKBYLB = new DataTable();
                // The copy keeps the schema and the rows, so the loop can edit saveKBYLB rows
                // while KBYLB itself is cleared.
                saveKBYLB = KBYLB.Copy();
                KBYLB.Rows.Clear();
                KBYLB.Clear();
                foreach (DataRow drow in saveKBYLB.Rows)
                {
                    // A key for which GetHtmlAttribute returns an empty string is skipped, and its
                    // row keeps the value from the item loop.
                    string AttributeBeiZhuKB = GetHtmlAttribute(drow["key"].ToString());
                    if (!string.IsNullOrEmpty(AttributeBeiZhuKB))
                    {
                        //找投标函
                        if (webbrowserTBH == null)
                        {
                            // Loads the bid letter only if the item loop did not. This lookup uses
                            // FileLX = 1 and the TBFiles fallback, without the per-code catalogs
                            // used above.
                            findTBH1 = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog From TBFileForm Where FileLX = 1");
                            if (findTBH1.Count == 0)
                                findTBH1 = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName,FileCatalog From TBFiles Where RealName like '%投标函%'");
                            if (findTBH1.Count == 0)
                            {
                                MessageBox.Show("未找到投标函");
                                return;
                            }
                            string path = TBContext.ProjectFileInfo.GetFile(findTBH1[0][0].ToString(), findTBH1[0][1].ToString(), true);
                            if (!string.IsNullOrEmpty(path))
                            {
                                TBContext.CopyTempCtyle();
                                webbrowserTBH = new WebBrowser();
                                webBrowser1.Url = new Uri(path);
                                while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                                {
                                    Thread.Sleep(100);
                                    Application.DoEvents();
                                }
                            }
                        }
                        if (webBrowser1.Document != null)
                        {
                            value1 = ComFunction.GetHtmlValue(webBrowser1.Document, AttributeBeiZhuKB);
                        }
                        // The column is named "value", and DataRow name lookup falls back to a
                        // case-insensitive match, so "Value" reaches it.
                        drow["Value"] = value1;
                        // KBYLB is replaced by a fresh copy after each matched row, so the final
                        // copy holds every update made up to the last matched row.
                        KBYLB = saveKBYLB.Copy();
                    }
                }

            }
            // An empty KBYLB, for example from an empty template with no saved rows, accepts the
            // dialog without showing it.
            if (KBYLB.Rows.Count == 0)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            this.Visible = true;
            //定位窗口位置
            Rectangle scrnRectangle1 = default(Rectangle);
            scrnRectangle1 = Screen.GetWorkingArea(this);
            this.Location = new Point(scrnRectangle1.Width / 2 - 175, scrnRectangle1.Height / 2 - 150);
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = KBYLB;
            // Same rule as the DQZiBo path for opening empty cells. The one difference is that a
            // single DisplayType 19 or 9 entry only skips the editable styling and does not set
            // ReadOnly itself.
            int tbpipei1 = TBContext.ProjectFileInfo.ExecuteToInt(@"select count(*) from TBFileForm where DisplayType in (19,9)");
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                DataRowView drv = dataGridView1.Rows[i].DataBoundItem as DataRowView;
                if (!drv["Attribute"].ToString().StartsWith("EP_") && !drv["Attribute"].ToString().StartsWith("sys_TBDW") && string.IsNullOrEmpty(dataGridView1[1, i].Value.ToString()))
                {
                    dataGridView1.Rows[i].Cells[1] = new DataGridViewTextBoxCell();
                    if (tbpipei1 != 1)
                    {
                        dataGridView1.Rows[i].Cells[1].ReadOnly = false;
                        dataGridView1.Rows[i].Cells[1].Style.BackColor = Color.FromArgb(255, 251, 166);
                    }
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSJWFB" && dataGridView1.Rows[i].Cells[0].Value.Equals("工程质量"))//部分工程质量标准备注缺项，D
                    {
                        dataGridView1.Rows[i].Cells[1].ReadOnly = false;
                        dataGridView1.Rows[i].Cells[1].Style.BackColor = Color.FromArgb(255, 251, 166);
                    }
                }
            }
            // Same label rule as the DQZiBo path.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQWeiFang")
            {
                label1.Text = "重要提醒：标书确认信息为开标信息，请确保内容一致，否则可能会有废标风险！";
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYZBHQD")
                {
                    label1.Text = "重要提醒：标书确认信息为开标信息，请确保填写内容一致，否则可能会有废标风险！";
                }
            }
        }




        /// <summary>
        /// Checks the grid when OK is pressed and sets DialogResult to OK only when every check in
        /// the chosen branch passes. A failure shows a message and leaves the dialog open for
        /// correction. Four branches are tested in order on area and template code, and projects
        /// that match none use the base handler.
        /// </summary>
        protected override void btnOK_Click(object sender, EventArgs e)
        {
            // DQBinZhou: every empty value is an error, except rows whose name contains "备注",
            // which get a single space so they count as filled. Type 0 rows then go through
            // NumVer, whose message is appended and whose text is written back to the cell.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
            {
                string strerr = "";
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    DataRowView drv = dataGridView1.Rows[i].DataBoundItem as DataRowView;
                    // Trim makes a value of only spaces count as empty. On a later press, the " "
                    // written for 备注 rows is caught here again and takes the same 备注 path.
                    if (dataGridView1[1, i].Value.ToString().Trim() == "")
                    {
                        if (dataGridView1[0, i].Value.ToString().Contains("备注"))
                        {
                            // Writing to both the grid cell and the bound DataRowView keeps KBYLB
                            // in step, because CompareTBBJ reads KBYLB and not the grid.
                            dataGridView1[1, i].Value = " ";
                            ((DataRowView)dataGridView1.Rows[i].DataBoundItem)["value"] = " ";
                            continue;
                        }
                        // The message tells the user where to fix the item: EP_ and sys_TBDW items
                        // in the bid letter, all others in this grid, including saved rows whose
                        // Attribute is empty.
                        string attribute = drv["Attribute"].ToString();
                        if (!string.IsNullOrEmpty(attribute))
                        {
                            if (attribute.StartsWith("EP_") || attribute.StartsWith("sys_TBDW"))
                            {
                                strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先到投标函中填写完毕！\r\n";
                            }
                            else
                                strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                        }
                        else
                            strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                    }

                    // The number check also runs for rows already reported as empty, so one row
                    // can add two messages.
                    string type = drv["Type"].ToString();
                    if (type == "0")
                    {
                        string text = dataGridView1[1, i].Value.ToString();
                        // NumVer can change the text through ref, and the result is written back
                        // to the cell; its return value is the message text, empty when the number
                        // passes.
                        strerr += NumVer(ref text, dataGridView1[0, i].Value.ToString());
                        dataGridView1[1, i].Value = text;
                    }
                }

                // All messages from the loop are shown together, and no cross-check runs until
                // they are resolved.
                if (!string.IsNullOrEmpty(strerr))
                {
                    AlvorioWinLib.Common.MsgBox.ShowInformation(strerr);
                    return;
                }
                // CompareTBBJ shows its own message before returning false, so this handler just
                // returns and leaves the dialog open.
                if (!CompareTBBJ())
                    return;
                this.DialogResult = DialogResult.OK;
                return;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinZi" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZaoZhuang" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQSDGGZY" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "EvroLixDZ" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQVelraLin" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFCGGC")
            {
                // Same grid checks for this list of areas and the WFCGGC template code, with
                // different wording for TAJLZBWJ(WFB) that points to the 监理工程唱标单 document. After
                // CompareTBBJ passes, CompareXMJL also checks the chosen project manager, except
                // in DQTaiAn and DQTaiAnNew.
                string strerr = "";
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    DataRowView drv = dataGridView1.Rows[i].DataBoundItem as DataRowView;
                    if (dataGridView1[1, i].Value.ToString().Trim() == "")
                    {
                        if (dataGridView1[0, i].Value.ToString().Contains("备注"))
                        {
                            dataGridView1[1, i].Value = " ";
                            ((DataRowView)dataGridView1.Rows[i].DataBoundItem)["value"] = " ";
                            continue;
                        }
                        string attribute = drv["Attribute"].ToString();
                        if (!string.IsNullOrEmpty(attribute))
                        {
                            if (attribute.StartsWith("EP_") || attribute.StartsWith("sys_TBDW"))
                            {
                                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAJLZBWJ(WFB)")
                                    strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先到监理工程唱标单中填写完毕！\r\n";
                                else
                                    strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先到投标函中填写完毕！\r\n";
                            }
                            else
                                strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                        }
                        else
                            strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                    }

                    string type = drv["Type"].ToString();
                    if (type == "0")
                    {
                        string text = dataGridView1[1, i].Value.ToString();
                        strerr += NumVer(ref text, dataGridView1[0, i].Value.ToString());
                        dataGridView1[1, i].Value = text;
                    }
                }

                if (!string.IsNullOrEmpty(strerr))
                {
                    AlvorioWinLib.Common.MsgBox.ShowInformation(strerr);
                    return;
                }
                if (!CompareTBBJ())
                    return;
                if ((TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAn") && (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAnNew"))
                    if (!CompareXMJL())
                        return;
                this.DialogResult = DialogResult.OK;
                return;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQGuangRao" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYZBHQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)")
            {
                // DQGuangRao, DYZBHQD and TAZC(HW): empty values are not checked here. Only the
                // GRCGFW and GRCGHW codes pass the "投标总价" row through NumVer, and CompareTBXX
                // takes the place of CompareTBBJ as the cross-check.
                string strerr = "";
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GRCGFW" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GRCGHW")
                {
                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                    {
                        if (dataGridView1[0, i].Value.ToString() == "投标总价")
                        {
                            string text = dataGridView1[1, i].Value.ToString();
                            strerr += NumVer(ref text, dataGridView1[0, i].Value.ToString());
                            dataGridView1[1, i].Value = text;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strerr))
                {
                    AlvorioWinLib.Common.MsgBox.ShowInformation(strerr);
                    return;
                }
                if (!CompareTBXX())
                    return;
                this.DialogResult = DialogResult.OK;
                return;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLiaoCheng" && TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "2" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
            {
                // && binds tighter than ||, so this branch takes DQLiaoCheng only when
                // BiaoDuanType is "2", and DQLinYi for any type. The grid checks match the
                // DQBinZhou branch above.
                string strerr = "";
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    DataRowView drv = dataGridView1.Rows[i].DataBoundItem as DataRowView;
                    if (dataGridView1[1, i].Value.ToString().Trim() == "")
                    {
                        if (dataGridView1[0, i].Value.ToString().Contains("备注"))
                        {
                            dataGridView1[1, i].Value = " ";
                            ((DataRowView)dataGridView1.Rows[i].DataBoundItem)["value"] = " ";
                            continue;
                        }
                        string attribute = drv["Attribute"].ToString();
                        if (!string.IsNullOrEmpty(attribute))
                        {
                            if (attribute.StartsWith("EP_") || attribute.StartsWith("sys_TBDW"))
                            {
                                strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先到投标函中填写完毕！\r\n";
                            }
                            else
                                strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                        }
                        else
                            strerr += "还有未填项:" + dataGridView1[0, i].Value.ToString() + ",请先填写完毕！\r\n";
                    }

                    string type = drv["Type"].ToString();
                    if (type == "0")
                    {
                        string text = dataGridView1[1, i].Value.ToString();
                        strerr += NumVer(ref text, dataGridView1[0, i].Value.ToString());
                        dataGridView1[1, i].Value = text;
                    }
                }

                if (!string.IsNullOrEmpty(strerr))
                {
                    AlvorioWinLib.Common.MsgBox.ShowInformation(strerr);
                    return;
                }
                if (!CompareTBBJ())
                    return;
                this.DialogResult = DialogResult.OK;
                return;
            }
            // Any other area or code uses the base class's OK handling.
            base.btnOK_Click(sender, e);
        }

        /// <summary>
        /// 判断投标信息与开标 一览表中是否有不一致
        /// </summary>
        /// <returns></returns>
        public bool CompareTBXX()
        {
            //判断为专业承包型
            if (TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "2" || TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "3")
            {
                return true;
            }
            // The bill values start as 0 and are replaced by GetTBXX strings. GetTBXX returns an
            // empty string for projects outside its cases, and an empty bill value then differs
            // from any non-empty confirmed value.
            object bzjQD = 0;
            object gqQD = 0;
            object xmjlQD = 0;
            object zlcnQD = 0;
            object tbzjQD = 0;

            string xmlPath1 = "";
            // The bill is written to the tmp folder because GetTBXX loads from a path. When there
            // is no bill, CompareTBXX passes.
            byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
            if (bufferxml1 == null)
            {
                return true;
            }

            string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
            if (File.Exists(tmppath1 + @"\" + xmlPath1))
            {
                File.Delete(tmppath1 + @"\" + xmlPath1);
            }
            File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);

            // Each GetTBXX call loads and parses the whole file again for a single attribute.
            bzjQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Bzj");
            gqQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Gq");
            xmjlQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Xmjl");
            zlcnQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Zlcn");
            tbzjQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbzj");
            string checkResulte = "";
            // Each item is looked up under its usual name and then under an alternate, and only
            // the first matching KBYLB row is compared. An item missing from KBYLB is skipped
            // without a message.
            DataRow[] drbzj = KBYLB.Select("key='投标保证金'");
            if (drbzj.Length == 0)
                drbzj = KBYLB.Select("key='保证金'");
            object bzjTBXX = 0;
            if (drbzj.Length > 0)
            {
                bzjTBXX = drbzj[0]["value"];
                string strbzj = drbzj[0]["keyExt"].ToString();
                // Bond, period, manager and quality are compared as exact text, so "180" and "180
                // " count as different.
                if (bzjTBXX.ToString() != bzjQD.ToString())
                {
                     checkResulte += checkResult("投标保证金", "标书信息确认", "清单", bzjTBXX.ToString(), bzjQD.ToString());
                }
            }
            DataRow[] drgq = KBYLB.Select("key='工期'");
            if (drgq.Length == 0)
                drgq = KBYLB.Select("key='总日历天数'");
            object gqTBXX = 0;
            if (drgq.Length > 0)
            {
                gqTBXX = drgq[0]["value"];
                string strgq = drgq[0]["keyExt"].ToString();
                if (gqTBXX.ToString() != gqQD.ToString())
                {
                    
                    checkResulte += checkResult("工期", "标书信息确认", "清单", gqTBXX.ToString(), gqQD.ToString());
                }
            }
            DataRow[] drjld = KBYLB.Select("key='项目经理'");
            if (drjld.Length == 0)
                drjld = KBYLB.Select("key='建造师'");
            object xmjlTBXX = 0;
            if (drjld.Length > 0)
            {
                xmjlTBXX = drjld[0]["value"];
                string strjld = drjld[0]["keyExt"].ToString();
                if (xmjlTBXX.ToString() != xmjlQD.ToString())
                {
                    
                    checkResulte += checkResult("项目经理", "标书信息确认", "清单", xmjlTBXX.ToString(), xmjlQD.ToString());
                }
            }
            DataRow[] drtbzj = KBYLB.Select("key='投标总价'");
            object tbzjTBXX = 0;
            if (drtbzj.Length == 0)
                drtbzj = KBYLB.Select("key='投标报价'");
            if (drtbzj.Length > 0)
            {
                tbzjTBXX = drtbzj[0]["value"];
                string strtbzj = drtbzj[0]["keyExt"].ToString();

                
                // The total is compared as numbers within 0.01, and a value that does not parse
                // counts as 0. For example, "1234.5" against "1234.50" passes, while "1234.50"
                // against "1234.52" differs by 0.02 and is reported with both numbers.
                double d1 = 0;
                double.TryParse(tbzjTBXX.ToString(), out d1);

                double d2 = 0;
                double.TryParse(tbzjQD.ToString(), out d2);

                if (!(Math.Abs(d1 - d2) < 0.01))
                {
                    checkResulte += checkResult("投标总价", "标书信息确认", "清单", d1.ToString(), d2.ToString());
                }
            }
            // Quality is looked up under three names in turn, and the first name with a row wins.
            DataRow[] drzlcn = KBYLB.Select("key='质量承诺'");
            if (drzlcn.Length == 0)
                drzlcn = KBYLB.Select("key='质量等级'");
            if (drzlcn.Length == 0)
                drzlcn = KBYLB.Select("key='质量要求'");
            object zlcnTBXX = 0;
            if (drzlcn.Length > 0)
            {
                zlcnTBXX = drzlcn[0]["value"];
                string strzlcn = drzlcn[0]["keyExt"].ToString();
                if (zlcnTBXX.ToString() != zlcnQD.ToString())
                {
                    
                    checkResulte += checkResult("质量承诺", "标书信息确认", "清单", zlcnTBXX.ToString(), zlcnQD.ToString());
                }
            }

            // All differences are shown in one warning, and the false result keeps the caller's
            // dialog open.
            if (!string.IsNullOrEmpty(checkResulte))
            {
                AlvorioWinLib.Common.MsgBox.ShowWarning("填写有以下问题：" + checkResulte + "\n请修改后再生成!");
                return false;
            }
            return true;
        }


        /// <summary>
        /// 返回挑选的项目经理与唱标项中的项目经理是否一致
        /// </summary>
        /// <returns></returns>
        public override bool CompareXMJL()
        {
            // WFGCGZ skips the check. Otherwise it runs only when the project has NetZiLiao
            // entries with CLBM 'A1' and NetType 0, 1 or 2, and also TBFileForm entries of
            // DisPlayType 23, 5, 6, 7 or 14. Both counts are taken once, before the loop.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "WFGCGZ")
            {
                int pmZiLiaoCount = TBContext.ProjectFileInfo.ExecuteToInt(@"select count(*) from NetZiLiao where CLBM='A1' and NetType in (0,1,2)");
                int ziLiaoFormCount = TBContext.ProjectFileInfo.ExecuteToInt(@"select count(*) from TBFileForm where DisPlayType in (23,5,6,7,14)");
                string CompareResult = "";
                // Names the document the manager was typed into, for the message: "开标一览表" by
                // default, and "投标函" when the FileLX = 1 form exists with a DisPlayType other than
                // 25.
                DataView dvKBYLB = TBContext.ProjectFileInfo.ExecuteDataView(@"Select FileName,FileCatalog,DisPlayType From TBFileForm Where FileLX = 1");
                string KBYLBFileName = "开标一览表";
                if (dvKBYLB.Count > 0 && dvKBYLB[0]["DisPlayType"].ToString() != "25")
                    KBYLBFileName = "投标函";
                // Every KBYLB row named 项目经理, 项目负责人 or 项目总监 is checked against the chosen managers
                // in QyPMList, and that list is queried again for each such row.
                for (int i = 0; i < KBYLB.Rows.Count; i++)
                {
                    if (KBYLB.Rows[i]["Key"].ToString() == "项目经理" || KBYLB.Rows[i]["Key"].ToString() == "项目负责人" || KBYLB.Rows[i]["Key"].ToString() == "项目总监")//项目经理
                    {
                        if (pmZiLiaoCount > 0 && ziLiaoFormCount > 0)
                        {
                            string PMName = "";
                            DataView dvPMList = TBContext.ProjectFileInfo.ExecuteDataView(@"select Pmname from QyPMList where IsNode=0 and IsChoose=true");

                            bool bNotMatch = true;
                            // PMName joins all the chosen names together with no separator, and it
                            // is used only for display. bNotMatch becomes false as soon as any
                            // chosen name matches the item after trimming.
                            for (int j = 0; j < dvPMList.Count; j++)
                            {
                                PMName += dvPMList[j]["Pmname"].ToString();
                                if (dvPMList[j]["Pmname"].ToString().Trim().Equals(KBYLB.Rows[i]["value"].ToString().Trim()))
                                {
                                    bNotMatch = false;
                                }
                            }

                            // A blank joined name means no manager was chosen. The message is
                            // added once and the loop stops, so later manager rows are not
                            // checked.
                            if ((dvPMList != null) && (string.IsNullOrEmpty(PMName.ToString().Trim())))
                            {
                                CompareResult += "\n您还未挑选项目经理(总监)!";
                                break;
                            }
                            // DZSGLSGZB reports the difference against the bill instead of the
                            // named document. Both cases also log the confirmed value and the
                            // chosen names.
                            if (bNotMatch)
                            {
                                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "DZSGLSGZB")
                                {
                                    CompareResult += "\n您挑选的项目经理与" + KBYLBFileName + "中填写不一致";
                                    CompareResult += "\n您挑选的项目经理为：" + PMName;
                                    CompareResult += "\n" + KBYLBFileName + "中项目经理为：" + KBYLB.Rows[i]["value"].ToString();
                                }
                                else
                                {
                                    CompareResult += "\n您挑选的项目经理与清单不一致";
                                    CompareResult += "\n您挑选的项目经理为：" + PMName;
                                    CompareResult += "\n" + "清单" + "中项目经理为：" + KBYLB.Rows[i]["value"].ToString();
                                }

                                Golobal.Log.Info("唱标项：" + KBYLB.Rows[i]["value"].ToString() + "挑选项：" + PMName);
                            }
                        }
                    }
                }
                // This check uses an error box rather than a warning, and a false result keeps the
                // dialog open.
                if (!string.IsNullOrEmpty(CompareResult))
                {
                    AlvorioWinLib.Common.MsgBox.ShowError(CompareResult);
                    return false;
                }
                return true;
            }
            return true;

        }

        /// <summary>
        /// Compares the confirmed values with the bid-letter page or the bill, with one branch per
        /// area or template code, tested in order. The codes in the first test skip the check, and
        /// areas that no branch takes use the base check. Each false returned by this method's own
        /// code follows a message to the user.
        /// </summary>
        public override bool CompareTBBJ()
        {
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LZSJWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LZGGZBWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFZFCG"|| TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFZCHW" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFZFCGJZX" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFZFCGFW")
                return true;
            // DQBinZhou, DQRiZhao, DQSDGGZY and DQLinZi: rows whose Attribute contains Ept_, EP_
            // or sys_ are compared with the bill. All other rows, including saved rows with an
            // empty Attribute, are compared with the bid-letter page. Differences are collected
            // and shown together at the end.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQSDGGZY" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinZi")
            {
                WebBrowser myWebbrowserTBBJ = null;
                XmlDocument myXmlDoc = null;
                string tbzjTBBJ = "";
                string checkResulte = "";
                string noCompareItems = "";
                // dic maps item names to bill node paths. An item with an EP_ or Ept_ attribute
                // that reaches the XML comparison is compared only when it appears in this map.
                Dictionary<string, string[]> dic = GetQDHashTable();
                foreach (System.Data.DataRowView drv in KBYLB.DefaultView)
                {
                    string Attribute = drv["Attribute"].ToString();
                    string AttributeBeiZhu = drv["AttributeBeiZhu"].ToString();
                    string value = drv["value"].ToString();
                    string keyName = drv["Key"].ToString();
                    //0416新增项目经理与投标函内容不一致时不唱标
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && TBContext.ProjectFileInfo.CurrentProject.XMType == "2" && keyName == "项目经理")
                        continue;
                    //点击后状态不取标书确认信息。含Ept_为从投标函、开标一览表中取值，含EP_为从唱标项中
                    if (!string.IsNullOrEmpty(Attribute) && (Attribute.Contains("Ept_") || Attribute.Contains("EP_") || Attribute.Contains("sys_")))
                    {
                        // In DQLinZi, 工期 and 项目经理 rows with these prefixes are not compared at
                        // all.
                        if (!(TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinZi" && (keyName == "工期" || keyName == "项目经理")))
                        {

                            // When EconTBFileFilter is QDZ in any letter case, only the Tbzj row
                            // is compared, against the Sum_ZJ total that GetTBZJ reads from an
                            // Access file.
                            if (TBContext.BasicDB.EconTBFileFilter.ToUpper() == "QDZ")
                            {
                                try
                                {
                                    string xmlPath1 = "";
                                    // A missing bill ends the whole check with success and also
                                    // sets DialogResult to OK directly.
                                    byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                                    if (bufferxml1 == null)
                                    {
                                        this.DialogResult = DialogResult.OK;
                                        return true;
                                    }
                                    string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
                                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                                    {
                                        File.Delete(tmppath1 + @"\" + xmlPath1);
                                    }
                                    // The bytes are saved under the fetched name with .mdb
                                    // appended, while GetTBZJ opens tmp\投标原始清单.mdb. The two paths
                                    // are the same only when the fetched name is 投标原始清单.
                                    File.WriteAllBytes(tmppath1 + @"\" + xmlPath1 + ".mdb", bufferxml1);

                                    // AttributeBeiZhu holds the template's KeyType here, so only
                                    // rows typed Tbzj are compared. The bill file is still written
                                    // for every prefixed row that reaches this block.
                                    if (AttributeBeiZhu.Equals("Tbzj"))
                                    {
                                        tbzjTBBJ = GetTBZJ(TBContext.GetTemplatePath() + @"\tmp\投标原始清单.mdb");
                                        // The totals are compared as text, so "100" and "100.00"
                                        // count as different.
                                        if (tbzjTBBJ != value)
                                        {
                                            checkResulte += checkResult(keyName, "标书信息确认", "清单", value, tbzjTBBJ);
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any exception is logged as an oversized bill. For the Tbzj
                                    // row the copy under saveDate\投标原始清单 is then used, and when
                                    // that file is absent the row is skipped without a message.
                                    Golobal.Log.Info("清单过大，内存溢出");
                                    string saveQDPath = TBContext.GetTemplatePath() + @"\saveDate\投标原始清单";
                                    if (System.IO.File.Exists(saveQDPath) && AttributeBeiZhu.Equals("Tbzj"))
                                    {
                                        tbzjTBBJ = GetTBZJ(saveQDPath);
                                        if (tbzjTBBJ != value)
                                        {
                                            checkResulte += checkResult(keyName, "标书信息确认", "清单", value, tbzjTBBJ);
                                        }
                                    }
                                    continue;
                                }
                            }
                            else//用于获取5.9的清单属性,全部设定为从投标函、开标一览表、7.4开标一览表都存在keyBeiZhu属性，在读属性值时先从投标函读取，再从一览表读取
                            {
                                // Otherwise the bill is parsed once as XML, and rows are compared
                                // through the GetQDHashTable map and GetQDAttributeValue.
                                if (myXmlDoc == null)
                                {
                                    string xmlPath = "";
                                    byte[] buffer = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath);
                                    if (buffer == null)
                                    {
                                        this.DialogResult = DialogResult.OK;
                                        return true;
                                    }
                                    string tmppath = TBContext.GetTemplatePath() + @"\tmp";
                                    if (File.Exists(tmppath + @"\" + xmlPath))
                                    {
                                        File.Delete(tmppath + @"\" + xmlPath);
                                    }
                                    File.WriteAllBytes(tmppath + @"\" + xmlPath, buffer);

                                    myXmlDoc = new XmlDocument();
                                    myXmlDoc.XmlResolver = null;
                                    myXmlDoc.Load(tmppath + @"\" + xmlPath);
                                }

                                // sys_ items, such as the bidder name, and items missing from the
                                // map have no bill counterpart and are not compared.
                                if (!Attribute.Contains("sys_") && dic.ContainsKey(keyName))
                                {
                                    string qdValue = GetQDAttributeValue(keyName, myXmlDoc, dic[keyName]);
                                    // Text comparison. The message lists the confirmed value first
                                    // and the bill value second.
                                    if (qdValue != value)
                                    {
                                        checkResulte += checkResult(keyName, "标书信息确认", "清单", value, qdValue);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Bid-letter comparison. The page is found and loaded once, on the first
                        // row that needs it.
                        if (myWebbrowserTBBJ == null)
                        {
                            //找投标函
                            DataView findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select FileName,FileCatalog,DisplayType From TBFileForm Where FileLX = 1");
                            // This fallback searches TBFileForm by file name rather than TBFiles,
                            // and both queries select DisplayType so that form type 25 can be
                            // recognised below.
                            if (findTBH.Count == 0)
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select FileName,FileCatalog,DisplayType From TBFileForm Where FileName like '%投标函%'");

                            // A single bid-letter form of DisplayType 25 ends the whole check with
                            // success at this point, so differences already collected for earlier
                            // rows are not shown.
                            if (findTBH.Count == 1 && findTBH[0][2].ToString() == "25")
                            {
                                return true;
                            }
                            // When the first form is of type 25, or none was found, the TBFiles
                            // real-name search is used. For ZFCGDYLY, ZFCGDYLYFW and ZFCGDYGC, a
                            // search for "报价一览表" replaces whatever was found. If nothing remains,
                            // the check passes.
                            if (findTBH.Count == 0 || findTBH[0][2].ToString() == "25")
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName,FileCatalog From TBFiles Where RealName like '%投标函%'");
                            if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYLY" || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYLYFW" || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYGC")
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName,FileCatalog From TBFiles Where RealName like '%报价一览表%'");
                            if (findTBH.Count == 0)
                            {
                                return true;
                            }
                            // Loaded into webBrowser1 the same way as in the load handler, with
                            // the local object only marking that loading has been done.
                            string path = TBContext.ProjectFileInfo.GetFile(findTBH[0][0].ToString(), findTBH[0][1].ToString(), true);
                            if (!string.IsNullOrEmpty(path))
                            {
                                TBContext.CopyTempCtyle();

                                myWebbrowserTBBJ = new WebBrowser();
                                webBrowser1.Url = new Uri(path);

                                while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                                {
                                    Thread.Sleep(100);
                                    Application.DoEvents();
                                }
                            }
                        }

                        // TBHTitle names the compared document in the messages. It is the FileLX =
                        // 1 form's name, or the first 报价一览表 file for the three ZFCGDYLY-style
                        // codes, and "投标函" when the query finds nothing.
                        if (webBrowser1.Document != null)
                        {
                            DataView findTBH = TBContext.ProjectFileInfo.ExecuteDataView("Select FileName,FileCatalog,DisplayType From TBFileForm Where FileLX = 1");
                            string TBHTitle = "投标函";
                            if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYLY" || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYLYFW" || this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZFCGDYGC")
                            {
                                findTBH = TBContext.ProjectFileInfo.ExecuteDataView(@"Select RealName as FileName,FileCatalog From TBFiles Where RealName like '%报价一览表%'");
                            }
                            if (findTBH.Count != 0)
                                TBHTitle = findTBH[0]["FileName"].ToString();
                            string htmlAttribute = "";
                            // BZTYB looks the HTML attribute up by the row's KeyType, held in
                            // AttributeBeiZhu. GetDictionary's BZTYB entry is likewise keyed by
                            // Tbzj and not by an item name. Every other code looks it up by item
                            // name.
                            if (this.TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZTYB")
                            {
                                htmlAttribute = GetHtmlAttribute(AttributeBeiZhu);
                            }
                            else
                                htmlAttribute = GetHtmlAttribute(keyName);
                            // Items with no HTML attribute go on a not-compared list. That list is
                            // shown but does not fail the check.
                            if (string.IsNullOrEmpty(htmlAttribute))
                            {
                                noCompareItems += keyName + "不做比较\n";
                                continue;
                            }

                            string htmlValue = ComFunction.GetHtmlValue(webBrowser1.Document, htmlAttribute);
                            // Only the exact attribute "Ept_tbzj" gets the numeric comparison, so
                            // "Ept_Tbzj" falls through to text comparison. Both sides are
                            // formatted to two decimals: a page value of "1000" and a confirmed
                            // "1000.00" both give "1000.00" and match. A page value that is not a
                            // number is reported as a general mismatch, while an unparsable
                            // confirmed value counts as 0.
                            if (htmlAttribute == "Ept_tbzj")
                            {
                                double result1 = 0;
                                if (double.TryParse(htmlValue.ToString(), out result1))
                                {
                                    double result2 = 0;
                                    double.TryParse(value.ToString(), out result2);
                                    if (result1.ToString("0.00") != result2.ToString("0.00"))
                                    {
                                        checkResulte += checkResult(keyName, "标书信息确认", TBHTitle, result2.ToString("0.00"), result1.ToString("0.00"));
                                    }
                                }
                                else
                                {
                                    checkResulte += "\n" + keyName + "与" + TBHTitle + "中的不一致，请检查唱标项是否存在问题";
                                }
                            }
                            else if (htmlValue != value)
                            {
                                checkResulte += checkResult(keyName, "标书信息确认", TBHTitle, value, htmlValue);
                            }
                        }
                    }
                }
                // The not-compared list is shown in every area of this branch except DQRiZhao and
                // DQLinZi.
                if (!string.IsNullOrEmpty(noCompareItems) && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQRiZhao" && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQLinZi")
                {
                    MessageBox.Show(noCompareItems);
                }
                if (!string.IsNullOrEmpty(checkResulte))
                {
                    MessageBox.Show(checkResulte);
                    return false;
                }
                return true;
            }
            // WFCGGC compares "投标总价（小写）" with the bill's Tbzj and "交货时间" with Gq, both as text,
            // and then also runs the base check. Without a bill, only the base check runs.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFCGGC")
            {
                string gqqd = "";
                string tbzjqd = "";

                string xmlPath1 = "";
                byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                if (bufferxml1 != null)
                {
                    string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                    {
                        File.Delete(tmppath1 + @"\" + xmlPath1);
                    }
                    File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);

                    gqqd = GetTBXX(tmppath1 + @"\" + xmlPath1, "Gq");
                    tbzjqd = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbzj");
                    string checkResulte = "";
                    foreach (System.Data.DataRowView drv in KBYLB.DefaultView)
                    {
                        string keyName = drv["Key"].ToString();
                        string value = drv["value"].ToString();
                        if (keyName == "投标总价（小写）")
                        {
                            if (value != tbzjqd)
                            {
                                checkResulte += checkResult("投标总价", "标书信息确认", "清单", value, tbzjqd);
                            }
                        }
                        else if (keyName == "交货时间" && value != gqqd)
                        {
                            checkResulte += checkResult("交货时间", "标书信息确认", "清单", value, gqqd);
                        }
                    }
                    if (!string.IsNullOrEmpty(checkResulte))
                    {
                        AlvorioWinLib.Common.MsgBox.ShowWarning("有以下问题：" + checkResulte + "\n请修改后再生成!");
                        return false;
                    }
                }

                return base.CompareTBBJ();
            }
            // DQTaiAn, DQLaiWu, DQZaoZhuang, DQWeiFang and DQTaiAnNew: ZZGKWFB and TAZC(FW) skip
            // the check. The listed codes and the one GCBH project first compare each KBYLB row
            // through GetQDValue. The GCBH project stops after that step, and all the others go on
            // to the base check.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLaiWu" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZaoZhuang" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
            {
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZZGKWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)")
                {
                    return true;
                }
             
                
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "CSYQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "JZXTPYQD"  || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GKZBYQD" || TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
                {
                    string xmlPath1 = "";

                    // Without a bill the row comparison is skipped. The base check still runs,
                    // except for the GCBH project, which then passes.
                    byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                    if (bufferxml1 != null)
                    {
                        string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
                        if (File.Exists(tmppath1 + @"\" + xmlPath1))
                        {
                            File.Delete(tmppath1 + @"\" + xmlPath1);
                        }
                        File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);
                        string checkResulte = "";
                        string qdValue = "";
                        foreach (System.Data.DataRowView drv in KBYLB.DefaultView)
                        {
                            string AttributeBeiZhu = drv["Attribute"].ToString();
                            string keyType = drv["AttributeBeiZhu"].ToString();
                            string value = drv["value"].ToString();
                            string keyName = drv["Key"].ToString();
                            // GetQDValue loads the bill again for every row. A row whose name it
                            // cannot map gets the "不存在该属性" marker and is not compared.
                            qdValue = GetQDValue(keyName, tmppath1 + @"\" + xmlPath1);
                            if (value != qdValue && qdValue != "不存在该属性")
                            {
                                checkResulte += checkResult(keyName, "标书信息确认", "清单", value, qdValue);
                            }
                        }

                        if (!string.IsNullOrEmpty(checkResulte))
                        {
                            AlvorioWinLib.Common.MsgBox.ShowWarning("有以下问题：" + checkResulte);

                            return false;
                        }
                    }
                }

                if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
                {
                    return true;
                }
                return base.CompareTBBJ();
            }
            // EvroLixDZ and DQDongYing: BiaoDuanType 2 or 3 skips the check. Each confirmed value
            // comes from the first KBYLB row with the expected name, or for DYJTSXF from the row
            // whose KeyType is Tbzj or Zlcn. An item with no row keeps 0 and is compared as "0".
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "EvroLixDZ"|| TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQDongYing")
            {
                if (TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "2" || TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "3")              
                    return true;
                DataRow[] drtbzj = KBYLB.Select("key='投标总价'");
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                {
                    drtbzj = KBYLB.Select("AttributeBeiZhu='Tbzj'");
                }
                object tbzjTBXX = 0;
                if (drtbzj.Length > 0)
                {
                    tbzjTBXX = drtbzj[0]["value"];
                    string strtbzj = drtbzj[0]["keyExt"].ToString();

                }
                DataRow[] drgq = KBYLB.Select("key='工期'");
                object gqTBXX = 0;
                if (drgq.Length > 0)
                {
                    gqTBXX = drgq[0]["value"];
                    string strgq = drgq[0]["keyExt"].ToString();

                }
                DataRow[] drzlcn = KBYLB.Select("key='质量承诺'");
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                {
                    drzlcn = KBYLB.Select("AttributeBeiZhu='Zlcn'");
                }
                object zlcnTBXX = 0;
                if (drzlcn.Length > 0)
                {
                    zlcnTBXX = drzlcn[0]["value"];
                    string strzlcn = drzlcn[0]["keyExt"].ToString();

                }

                DataRow[] drbzj = KBYLB.Select("key='投标保证金'");
                object bzjTBXX = 0;
                if (drbzj.Length > 0)
                {
                    bzjTBXX = drbzj[0]["value"];
                    string strbzj = drbzj[0]["keyExt"].ToString();

                }
                // The manager item is named 建造师 in DQDongYing, except for DYGLGCZB and DYJTSXF,
                // and 项目负责人 for DYSLZB. The DYSLZB test comes last, so it wins.
                DataRow[] drxmjl = KBYLB.Select("key='项目经理'");
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQDongYing" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "DYGLGCZB" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "DYJTSXF")
                    drxmjl = KBYLB.Select("key='建造师'");
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB")
                    drxmjl = KBYLB.Select("key='项目负责人'");
                object xmjlTBXX = 0;
                if (drxmjl.Length > 0)
                {
                    xmjlTBXX = drxmjl[0]["value"];
                    string strxmjl = drxmjl[0]["keyExt"].ToString();

                }
                //比较部分
                //得到清单中指标信息
                object tbzjQD = 0;
                object gqQD = 0;
                object zlcnQD = 0;
                object bzjQD = 0;
                object xmjlQD = 0;

                string xmlPath1 = "";
                string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";

                // DZFJSZSG copies the bill from its stored path and reads all five attributes in
                // one streamed pass with GetQDTBXX. If that fails, GetQDTBXX has already shown an
                // error and every bill value stays 0.
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZFJSZSG")
                {
                    string wj = TBContext.ProjectFileInfo.GetFilePathByFileType("330", out xmlPath1);
                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                    {
                        File.Delete(tmppath1 + @"\" + xmlPath1);
                    }
                    TBContext.FileOpi.Copy(wj, tmppath1 + @"\" + xmlPath1, false);
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("Bzj", "");
                    dic.Add("Gq", "");
                    dic.Add("Tbzj", "");
                    dic.Add("Zlcn", "");
                    dic.Add("Xmjl", "");
                    dic = GetQDTBXX(tmppath1 + @"\" + xmlPath1, dic);
                    if (dic != null)
                    {
                        bzjQD = dic["Bzj"];
                        gqQD = dic["Gq"];
                        tbzjQD = dic["Tbzj"];
                        zlcnQD = dic["Zlcn"];
                        xmjlQD = dic["Xmjl"];
                    }
                }
                else
                {
                    byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                    if (bufferxml1 == null)
                    {
                        return true;
                    }
                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                    {
                        File.Delete(tmppath1 + @"\" + xmlPath1);
                    }
                    File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);
                    // These three codes keep the bond under the Tbbzj attribute, and all others
                    // use Bzj. GetTBXX decides per project whether to read TouBiaoXx or the root
                    // JingJiBiao element.
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                    {
                        bzjQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbbzj");
                    }
                    else
                    {
                        bzjQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Bzj");
                    }

                    gqQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Gq");
                    tbzjQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbzj");
                    zlcnQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Zlcn");
                    xmjlQD = GetTBXX(tmppath1 + @"\" + xmlPath1, "Xmjl");
                }


                //比较标书信息确认信息与清单中信息不一致
                string checkResulte = "";
                // DQDongYing compares only the period, the total and the manager, plus quality for
                // DYSLZB, and never the bond. The item labels in the messages follow the template
                // code.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQDongYing")
                {


                    if (gqTBXX.ToString() != gqQD.ToString())
                    {
                        checkResulte += checkResult("工期", "标书信息确认", "清单", gqTBXX.ToString(), gqQD.ToString());
                    }
                    if (tbzjTBXX.ToString() != tbzjQD.ToString())
                    {
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                        {
                            checkResulte += checkResult("投标报价", "标书信息确认", "清单", tbzjTBXX.ToString(), tbzjQD.ToString());
                        }
                        else
                        {
                            checkResulte += checkResult("投标总价", "标书信息确认", "清单", tbzjTBXX.ToString(), tbzjQD.ToString());
                        }
                    }
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF")
                    {
                        if (xmjlTBXX.ToString() != xmjlQD.ToString())
                        {
                            checkResulte += checkResult("项目经理", "标书信息确认", "清单", xmjlTBXX.ToString(), xmjlQD.ToString());
                        }
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB")
                    {
                        if (xmjlTBXX.ToString() != xmjlQD.ToString())
                        {
                            checkResulte += checkResult("项目负责人", "标书信息确认", "清单", xmjlTBXX.ToString(), xmjlQD.ToString());
                        }
                        if (zlcnTBXX.ToString() != zlcnQD.ToString())
                        {
                            checkResulte += checkResult("质量承诺", "标书信息确认", "清单", zlcnTBXX.ToString(), zlcnQD.ToString());
                        }
                    }
                    else
                    {
                        if (xmjlTBXX.ToString() != xmjlQD.ToString())
                        {
                            checkResulte += checkResult("建造师", "标书信息确认", "清单", xmjlTBXX.ToString(), xmjlQD.ToString());
                        }
                    }

                }
                else
                {
                    // Other areas compare all five items as text, and Convert.ToString supplies
                    // the text shown in the messages.
                    if (bzjTBXX.ToString() != bzjQD.ToString())
                    {
                        checkResulte += checkResult("投标保证金", "标书信息确认", "清单", Convert.ToString(bzjTBXX), Convert.ToString(bzjQD));
                    }


                    if (gqTBXX.ToString() != gqQD.ToString())
                    {
                        checkResulte += checkResult("工期", "标书信息确认", "清单", Convert.ToString(gqTBXX), Convert.ToString(gqQD));
                    }
                    if (tbzjTBXX.ToString() != tbzjQD.ToString())
                    {
                        checkResulte += checkResult("投标总价", "标书信息确认", "清单", Convert.ToString(tbzjTBXX), Convert.ToString(tbzjQD));
                    }
                    if (zlcnTBXX.ToString() != zlcnQD.ToString())
                    {
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" && zlcnQD == (object)"")
                        {
                            checkResulte = checkResulte ?? "";
                        }
                        else
                            checkResulte += checkResult("质量承诺", "标书信息确认", "清单", Convert.ToString(zlcnTBXX), Convert.ToString(zlcnQD));
                    }
                    if (xmjlTBXX.ToString() != xmjlQD.ToString())
                    {
                        checkResulte += checkResult("项目经理", "标书信息确认", "清单", Convert.ToString(xmjlTBXX), Convert.ToString(xmjlQD));
                    }
                }
                if (!string.IsNullOrEmpty(checkResulte))
                {
                    AlvorioWinLib.Common.MsgBox.ShowWarning("存在以下问题：" + checkResulte + "\n请修改后再生成!");
                    return false;
                }
                // After a clean comparison, only DYSLZB goes on to the base check.
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "DYSLZB")
                    return true;
                else
                {
                    
                    return base.CompareTBBJ();
                }
            }

            // DQZiBo: ZBSGWFB and ZBCGSGWFB compare the listed item names with the attributes that
            // GetTBXX reads. Every DQZiBo project that passes then also runs the base check.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
            {


                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSGWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBCGSGWFB")
                {
                    string checkResulte = "";
                    string xmlPath = "";
                    // Without a bill there is nothing to compare, and the check passes.
                    byte[] buffer = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath);
                    if (buffer == null)
                    {
                        return true;
                    }
                    string tmppath = TBContext.GetTemplatePath() + @"\tmp";
                    if (File.Exists(tmppath + @"\" + xmlPath))
                    {
                        File.Delete(tmppath + @"\" + xmlPath);
                    }
                    File.WriteAllBytes(tmppath + @"\" + xmlPath, buffer);
                    foreach (System.Data.DataRowView drv in KBYLB.DefaultView)
                    {
                        // Two total names both map to Tbzj, and two quality names both map to
                        // Zlcn. Names not listed are not compared. Each lookup reloads the file
                        // through GetTBXX, and a mismatch reloads it once more to build the
                        // message.
                        switch (drv["Key"].ToString())
                        {
                            case "投标报价":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Tbzj").ToString())
                                {
                                    checkResulte += checkResult("投标报价", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Tbzj").ToString());
                                }
                                break;
                            case "投标总价":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Tbzj").ToString())
                                {
                                    checkResulte += checkResult("投标总价", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Tbzj").ToString());
                                }
                                break;
                            case "项目经理":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Xmjl").ToString())
                                {
                                    checkResulte += checkResult("项目经理", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Xmjl").ToString());
                                }
                                break;
                            case "工程质量":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Zlcn").ToString())
                                {
                                    checkResulte += checkResult("工程质量", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Zlcn").ToString());
                                }
                                break;
                            case "质量承诺":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Zlcn").ToString())
                                {
                                    checkResulte += checkResult("质量承诺", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Zlcn").ToString());
                                }
                                break;
                            case "工期":
                                if (drv["Value"].ToString() != GetTBXX(tmppath + @"\" + xmlPath, "Gq").ToString())
                                {
                                    checkResulte += checkResult("工期", "标书信息确认", "清单", drv["Value"].ToString(), GetTBXX(tmppath + @"\" + xmlPath, "Gq").ToString());
                                }
                                break;

                        }
                    }
                    if (!string.IsNullOrEmpty(checkResulte))
                    {
                        AlvorioWinLib.Common.MsgBox.ShowWarning("有以下问题：" + checkResulte + "\n请修改后再生成!");
                        return false;
                    }
                }
                return base.CompareTBBJ();
            }

            // LYSLSG and LYGLJYGCS compare only the row whose KeyType is Tbzj, and that row's own
            // key is used in the message. Without such a row, or without a bill, the check passes
            // and the base check is not run. GetTBXX reads TouBiaoXx for LYSLSG and the root
            // JingJiBiao element for LYGLJYGCS.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG")
            {
                DataRow[] drtbzjXL = KBYLB.Select("AttributeBeiZhu='Tbzj'");
                object tbzjTBXX = 0;
                string tbzjkey = "";
                if (drtbzjXL.Length > 0)
                {
                    tbzjkey = drtbzjXL[0]["key"].ToString();
                    tbzjTBXX = drtbzjXL[0]["value"];

                    //比较部分
                    //得到清单中指标信息

                    object tbzjQDSL = 0;

                    string xmlPath1 = "";
                    byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                    if (bufferxml1 == null)
                    {
                        return true;
                    }
                    string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                    {
                        File.Delete(tmppath1 + @"\" + xmlPath1);
                    }
                    File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);


                    tbzjQDSL = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbzj");
                    //比较标书信息确认信息与清单中信息不一致
                    string checkResulte = "";
                    if (tbzjTBXX.ToString() != tbzjQDSL.ToString())
                    {
                        checkResulte += checkResult(tbzjkey, "标书信息确认", "清单", tbzjTBXX.ToString(), tbzjQDSL.ToString());
                    }
                    if (!string.IsNullOrEmpty(checkResulte))
                    {
                        AlvorioWinLib.Common.MsgBox.ShowWarning("有以下问题：" + checkResulte + "\n请修改后再生成!");
                        return false;
                    }
                    return true;
                }
                return true;
            }
            // Same as LYSLSG above; only the element that GetTBXX reads differs.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYGLJYGCS")
            {
                DataRow[] drtbzjXL = KBYLB.Select("AttributeBeiZhu='Tbzj'");
                object tbzjTBXX = 0;
                string tbzjkey = "";
                if (drtbzjXL.Length > 0)
                {
                    tbzjkey = drtbzjXL[0]["key"].ToString();
                    tbzjTBXX = drtbzjXL[0]["value"];


                    //比较部分
                    //得到清单中指标信息

                    object tbzjQDSL = 0;
                    string xmlPath1 = "";
                    byte[] bufferxml1 = TBContext.ProjectFileInfo.GetFileByFileType("330", out xmlPath1);
                    if (bufferxml1 == null)
                    {
                        return true;
                    }
                    string tmppath1 = TBContext.GetTemplatePath() + @"\tmp";
                    if (File.Exists(tmppath1 + @"\" + xmlPath1))
                    {
                        File.Delete(tmppath1 + @"\" + xmlPath1);
                    }
                    File.WriteAllBytes(tmppath1 + @"\" + xmlPath1, bufferxml1);
                   
                    tbzjQDSL = GetTBXX(tmppath1 + @"\" + xmlPath1, "Tbzj");
                    //比较标书信息确认信息与清单中信息不一致
                    string checkResulte = "";
                    if (tbzjTBXX.ToString() != tbzjQDSL.ToString())
                    {
                        checkResulte += checkResult(tbzjkey, "标书信息确认", "清单", tbzjTBXX.ToString(), tbzjQDSL.ToString());
                    }
                    if (!string.IsNullOrEmpty(checkResulte))
                    {
                        AlvorioWinLib.Common.MsgBox.ShowWarning("有以下问题：" + checkResulte + "\n请修改后再生成!");
                        return false;
                    }
                    return true;

                }
                return true;
            }
            // Every other area and code uses the base check.
            return base.CompareTBBJ();
        }

        /// <summary>
        /// Builds one mismatch paragraph. For example, checkResult("工期", "标书信息确认", "清单", "180",
        /// "150") gives "\n标书信息确认中工期与清单中不一致\n标书信息确认中工期为：180\n清单中工期为：150". The leading newline lets
        /// callers append paragraphs one after another.
        /// </summary>
        private string checkResult(string keyName = "投标总价", string position1 = "投标函", string position2 = "开标一览表", string para1 = "1", string para2 = "2")
        {
            StringBuilder strErr = new StringBuilder();
            strErr.Append("\n");
            strErr.Append(position1 + "中" + keyName + "与" + position2 + "中不一致");
            strErr.Append("\n" + position1 + "中" + keyName + "为：" + para1);
            strErr.Append("\n" + position2 + "中" + keyName + "为：" + para2);
            return strErr.ToString();
        }


        /// <summary>
        /// 获取投标原始清单中投标总价
        /// </summary>
        /// <param name="strFilePath">路径</param>
        /// <returns></returns>
        public string GetTBZJ(string strFilePath)
        {
            string qdzj = "";
            // Opens the file as an Access 2007 database, reads all of h_ProjectOrg and closes the
            // connection before filtering the rows in memory.
            DB db = new DB(Connection.GetConnectionString_Access2007(strFilePath, ""), ProviderType.ACCESS2007);
            DataTable dt = db.ExecuteDataView("select * from h_ProjectOrg").Table;
            db.CloseConn();
            // The first row whose bStatus is '0' supplies Sum_ZJ. With no such row the result is
            // an empty string, which then differs from any non-empty confirmed total.
            DataRow[] dr = dt.Select("bStatus='0'");
            if (dr.Length > 0)
            {
                qdzj = dr[0]["Sum_ZJ"].ToString();
            }
            return qdzj;
        }

        /// <summary>
        /// 读取投标信息
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetQDTBXX(string strFilePath, Dictionary<string, string> dic)
        {
            // Streams the file instead of loading it as a document, and stops at the first
            // TouBiaoXx element.
            XmlReader reader = XmlReader.Create(strFilePath);
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "TouBiaoXx")
                    {
                        // The keys are copied to an array first, because changing dic while
                        // enumerating dic.Keys can throw InvalidOperationException. Each key
                        // receives the attribute of that name, or null when the element lacks it.
                        string[] keys = new string[dic.Keys.Count];
                        dic.Keys.CopyTo(keys, 0);
                        foreach (string k in keys)
                        {
                            dic[k] = reader.GetAttribute(k);
                        }
                        // Only the first TouBiaoXx is read. If none exists, dic comes back holding
                        // the values the caller put in.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A read error is logged and shown, and the method returns null. The reader is
                // closed on both paths.
                Golobal.Log.Error("信息读取失败", ex);
                AlvorioWinLib.Common.MsgBox.ShowError("信息读取失败");
                return null;
            }
            finally
            {
                reader.Close();
            }
            return dic;
        }
        /// <summary>
        /// 获取投标原始清单中信息
        /// </summary>
        /// <param name="strFilePath">路径</param>
        /// <param name="XX">节点属性</param>
        /// <returns></returns>
        public string GetTBXX(string strFilePath, string XX)
        {
            try
            {
                // Loads the whole file on every call. XMType "1" and the codes DZSDGSGZBWJ, DYSLZB
                // and LYSLSG read from /JingJiBiao/TouBiaoXx, while DZSGLSGZB, DYGLGCZB, DYJTSXF
                // and LYGLJYGCS read from the root JingJiBiao. The first test wins, so a DYJTSXF
                // project with XMType "1" reads TouBiaoXx. Any other project, or a missing node or
                // attribute, gives an empty string.
                XmlDocument myXmlDoc = new XmlDocument();
                myXmlDoc.XmlResolver = null;
                myXmlDoc.Load(strFilePath);
                if ((TBContext.ProjectFileInfo.CurrentProject.XMType == "1" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB"||TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYSLSG"))
                {
                    XmlNode nodeTouBiaoXx = myXmlDoc.SelectSingleNode(@"/JingJiBiao/TouBiaoXx");
                    if (nodeTouBiaoXx == null)
                    {
                        return "";
                    }
                    if (nodeTouBiaoXx.Attributes[XX] == null)
                        return "";
                    return nodeTouBiaoXx.Attributes[XX].Value;
                }
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSGLSGZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYGLGCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYJTSXF" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYGLJYGCS")
                {
                    XmlNode nodeJingJiBiao = myXmlDoc.SelectSingleNode(@"/JingJiBiao");
                    if (nodeJingJiBiao == null)
                    {
                        return "";
                    }
                    if (nodeJingJiBiao.Attributes[XX] == null)
                        return "";
                    return nodeJingJiBiao.Attributes[XX].Value;
                }
                return "";
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into an empty string, which callers then compare
                // like any other value.
                Golobal.Log.Error("信息读取失败", ex);
                return "";
            }

        }

        /// <summary>
        /// 返回 key为“开标一览表”、“ 投标函”(正文) 中Value（定位元素名称） 的关系HashTable
        /// </summary>
        /// <returns></returns>
        protected override Dictionary<string, string> GetDictionary()
        {
            // Tests run in order and the first match decides. DQZiBo is split by template code,
            // and then a series of codes and DQRiZhao each return their own map. Areas other than
            // DQBinZhou and DQSDGGZY, with a code other than LZCLWFB, then get the base map. The
            // rest go to a second series, whose unmatched codes also get the base map. An empty
            // map, as for ZBJLWFB or TAZC(HW), is returned as it is.
            Dictionary<string, string> hashtable = new Dictionary<string, string>();
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZiBo")
            {
                // DQZiBo codes other than the four listed and ZBJLWFB get a single 投标总价 entry.
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSGWFB")
                {
                    hashtable.Add("投标报价", "Ept_Tbzj");
                    hashtable.Add("工期", "Ept_Gq");
                    hashtable.Add("质量承诺", "Ept_Zlcn");
                    hashtable.Add("项目经理", "EP_项目经理");
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSJWFB")
                {
                    hashtable.Add("投标报价", "EP_投标报价");
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBCGSGWFB")
                {
                    hashtable.Add("投标总价", "Ept_Tbzj");
                    hashtable.Add("工期", "Ept_Gq");
                    hashtable.Add("工程质量", "Ept_Zlcn");
                    hashtable.Add("项目经理", "Ept_Xmjl");
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBSGWQDFB")
                {
                    hashtable.Add("投标报价", "Ept_Tbzj");
                    hashtable.Add("项目经理", "EP_项目经理");
                    hashtable.Add("质量承诺", "Ept_Zlcn");
                    hashtable.Add("工期", "Ept_Gq");
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZBJLWFB")
                {
                }
                else
                    hashtable.Add("投标总价", "EP_投标报价");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)")
            {
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LCKCZB")
            {
                hashtable.Add("投标报价", "Ept_Tbzj");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFCGGC")
            {
                hashtable.Add("投标总价（小写）", "Ept_Tbzj");
                hashtable.Add("交货时间", "Ept_Gq");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCSJFB")
            {
                hashtable.Add("项目经理", "EP_项目经理");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFGCGZ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCJCFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFSLJL")
            {
                hashtable.Add("投标总价", "EP_投标报价");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSDGSGZBWJ")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("投标保证金", "Ept_Bzj");
                hashtable.Add("项目经理", "Ept_Xmjl");
                hashtable.Add("质量承诺", "Ept_Zlcn");
                hashtable.Add("工期", "Ept_Gq");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQRiZhao")
            {
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZFJJLFB")
                {
                    hashtable.Add("投标报价", "Ept_Tbzj");
                    // For RZFJJLFB, three items are mapped to an empty element name next to the
                    // total.
                    hashtable.Add("投标保证金", "");
                    hashtable.Add("项目总监", "");
                    hashtable.Add("密封情况", "");
                    return hashtable;
                }
                else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZFJFB")
                {
                    hashtable.Add("投标报价", "EP_投标报价");
                    hashtable.Add("投标保证金", "EP_保证金");
                    hashtable.Add("项目负责人", "EP_项目经理");
                    hashtable.Add("工期", "EP_工期");
                    return hashtable;
                }else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "RZBZEPC"){
                    hashtable.Add("投标报价", "EP_投标报价");
                    hashtable.Add("投标保证金", "EP_保证金");
                    hashtable.Add("工期", "EP_工期");
                    return hashtable;
                }
                else
                {
                    hashtable.Add("投标报价", "Ept_tbzj");
                    hashtable.Add("投标保证金", "Ept_Bzj");
                    return hashtable;
                }
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LYJLZBWFB")
            {
                hashtable.Add("投标总价", "Ept_Qf");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DYSLZB")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("项目负责人", "Ept_Xmjl");
                hashtable.Add("质量承诺", "Ept_Zlcn");
                hashtable.Add("工期", "Ept_Gq");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFSGWFB")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("投标保证金", "Ept_Bzj");
                hashtable.Add("质量承诺", "Ept_Zlcn");
                hashtable.Add("工期", "Ept_Gq");
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQBinZhou" && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQSDGGZY" && TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode != "LZCLWFB")
                return base.GetDictionary();
            // Reached only for DQBinZhou, DQSDGGZY or the LZCLWFB code. Template codes are tested
            // before the DQBinZhou XMType "4" rule, so a DQBinZhou project with code BZDESG gets
            // the five-item map even when XMType is "4".
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZDESG")
            {
                hashtable.Add("投标总价", "Ept_tbzj");
                hashtable.Add("投标保证金", "Ept_Bzj");
                hashtable.Add("工期", "Ept_Gq");
                hashtable.Add("质量承诺", "Ept_Zlcn");
                hashtable.Add("项目经理", "Ept_Xmjl");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)")
            {
                return hashtable;
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZXJTZS（WFB）")
            {
                hashtable.Add("投标总价", "Ept_tbzj");
                hashtable.Add("交货日期", "Ept_Gq");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SDSSG" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SDGGZYSG" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SDSGGZY")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("工期", "Ept_Gq");
                hashtable.Add("项目经理", "Ept_Xmjl");
                hashtable.Add("质量标准", "Ept_Zlcn");
                hashtable.Add("保证金", "Ept_Bzj");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SDJLZB")
            {
                hashtable.Add("报价", "Ept_Tbzj");
                hashtable.Add("工期", "Ept_Gq");
                hashtable.Add("质量承诺", "Ept_Zlcn");
                hashtable.Add("保证金", "Ept_Bzj");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZJLZBWJ")
            {
                hashtable.Add("投标总价", "Ept_tbzj");
                hashtable.Add("投标保证金", "BZJ");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZSYSGDZ")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("工期", "Ept_Gq");
                hashtable.Add("质量目标", "Ept_Zlcn");
                hashtable.Add("投标保证金", "Ept_Bzj");
                hashtable.Add("项目总监", "Ept_Xmjl");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZSYJLZB")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
                hashtable.Add("工期", "Ept_Gq");
                hashtable.Add("投标保证金", "Ept_Bzj");
                hashtable.Add("项目负责人", "Ept_Xmjl");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZSLJL" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZCLCGZBWJ" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZSBCGDZFB")
            {
                hashtable.Add("投标总价", "Ept_Tbzj");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZZDFW")
            {
                hashtable.Add("投标报价", "Ept_Tbzj");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZYQZD")
            {
                hashtable.Add("投标报价", "EP_投标报价");

            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "LZCLWFB" || (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou" && (TBContext.ProjectFileInfo.CurrentProject.XMType =="4"||TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZXJWFB")))
            {
                hashtable.Add("投标报价", "Ept_tbzj");
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "BZTYB")
            {
                // BZTYB is keyed by the KeyType Tbzj instead of an item name, and CompareTBBJ
                // looks BZTYB rows up by KeyType.
                hashtable.Add("Tbzj", "Ept_Tbzj");
            }
            else
            {
                return base.GetDictionary();
            }
            return hashtable;
        }

        /// <summary>
        /// 返回 key为清单属性值、Value为XML文件中一个字符串数组，数组有两个分量，依次是：用于定位指标所在节点、指标名称 的关系HashTable
        /// </summary>
        /// <returns></returns>
        protected override Dictionary<string, string[]> GetQDHashTable()
        {
            // XMType "2" and "5" are tested before any area, then four area groups with XMType
            // "1", then a three-entry default. Each entry maps an item name to {node path,
            // attribute name}. The paths have no leading slash and are evaluated from the document
            // node, so "JingJiBiao/TouBiaoXx" names the TouBiaoXx child of the root JingJiBiao.
            Dictionary<string, string[]> hashtable = new Dictionary<string, string[]>();

            //当招标形式为货物的时，工程量清单文件中的xml文件将会只有JiaGeXX，投标总价的位置发生变化
            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "2")
            {
                // For XMType "2" the values sit on the root element, and the bond is under Tbbzj
                // rather than Bzj.
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao",
                    "Tbzj"
                });
                hashtable.Add("工期", new string[2] {
                    "JingJiBiao",
                    "Gq"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao",
                    "Tbbzj"
                });
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.XMType == "5")
            {
                //投标总价的位置发生变化,质量目标在技术标中的位置发生变化
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/Gczj",
                    "Tbzj"
                });
                hashtable.Add("质量承诺", new string[2] {
                    " JingJiBiao",
                    "Zlyq"
                });
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLiaoCheng" && TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
            {
                // The four area groups differ only in the quality item's name: 质量标准 here, in
                // DQZaoZhuang and in DQLinZi/DQWeiFang, and 质量承诺 in DQTaiAn.
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Tbzj"
                });
                hashtable.Add("工期", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Gq"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Bzj"
                });
                hashtable.Add("质量标准", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Zlcn"
                });
                hashtable.Add("项目经理", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Xmjl"
                });
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQZaoZhuang" && TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
            {
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Tbzj"
                });
                hashtable.Add("工期", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Gq"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Bzj"
                });
                hashtable.Add("质量标准", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Zlcn"
                });
                hashtable.Add("项目经理", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Xmjl"
                });
            }
            else if ((TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew") && TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
            {
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Tbzj"
                });
                hashtable.Add("工期", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Gq"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Bzj"
                });
                hashtable.Add("质量承诺", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Zlcn"
                });
                hashtable.Add("项目经理", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Xmjl"
                });
            }
            else if ((TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinZi" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang"  ) && TBContext.ProjectFileInfo.CurrentProject.XMType == "1")
            {
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Tbzj"
                });
                hashtable.Add("工期", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Gq"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Bzj"
                });
                hashtable.Add("质量标准", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Zlcn"
                });
                hashtable.Add("项目经理", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Xmjl"
                });
            }
            else
            {
                // The default maps only the total, the bond and the quality, so 工期 and 项目经理 find
                // no entry in it.
                hashtable.Add("投标总价", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Tbzj"
                });
                hashtable.Add("投标保证金", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Bzj"
                });
                hashtable.Add("质量标准", new string[2] {
                    "JingJiBiao/TouBiaoXx",
                    "Zlcn"
                });
            }
            return hashtable;
        }

        /// <summary>
        /// Returns the bill value for one item name, or the "不存在该属性" marker when the name is not a
        /// known alias or the map has no entry for its attribute. The map comes from
        /// GetQDHashTable, so the result depends on the project's area and XMType.
        /// </summary>
        protected string GetQDValue(string keyname, string xmlpath)
        {
            string key = "";
            string value = "";
            Dictionary<string, string[]> hash = GetQDHashTable();
            // Several item names share one attribute. For example, "投标报价" and "报价（金额）" both read
            // Tbzj, and "项目负责人" reads Xmjl. Any other name leaves key empty.
            if (keyname == "投标总价" || keyname == "投标报价" || keyname == "报价（金额）")
            {
                key = "Tbzj";
            }
            else if (keyname == "投标保证金" || keyname == "保证金")
            {
                key = "Bzj";

            }
            else if (keyname == "工期")
            {
                key = "Gq";

            }
            else if (keyname == "质量目标" || keyname == "质量标准" || keyname == "质量承诺")
            {
                key = "Zlcn";

            }
            else if (keyname == "项目经理" || keyname == "项目负责人")
            {
                key = "Xmjl";
            }
            // For this GCBH project xmlpath is ignored. The bill is copied from its stored path
            // into the tmp folder, and the first TouBiaoXx element is scanned for an attribute
            // named key. A failure or a missing attribute returns an empty string rather than the
            // marker, so the caller still compares it.
            if (TBContext.ProjectFileInfo.CurrentProject.GCBH == "JSGC-2019-LQ241-1")
            {
                XmlReader reader = null;
                XmlReaderSettings xmlsettings = new XmlReaderSettings();
                xmlsettings.ConformanceLevel = ConformanceLevel.Fragment;
                xmlsettings.IgnoreWhitespace = true;
                xmlsettings.IgnoreComments = true;
                string qdValue = "";
                try
                {
                    string xxBJPathYS = "";
                    string qdFilePath = TBContext.ProjectFileInfo.GetFilePathByFileType("330", out xxBJPathYS);
                    string tmppath = TBContext.GetTemplatePath() + @"\tmp";
                    if (File.Exists(tmppath + @"\" + xxBJPathYS))
                    {
                        File.Delete(tmppath + @"\" + xxBJPathYS);
                    }
                    System.IO.File.Copy(qdFilePath, tmppath + @"\" + xxBJPathYS);

                    reader = XmlReader.Create(tmppath + @"\" + xxBJPathYS, xmlsettings);

                    // 找到我们需要的根节点TouBiaoXx
                    reader.ReadToFollowing("TouBiaoXx");

                    while (reader.MoveToNextAttribute())
                    {
                        if (reader.Name == key)
                        {
                            qdValue = reader.Value == null ? "" : reader.Value;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("报价读取失败", ex);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
                return qdValue;
            }


            // The file is loaded even when key is empty and only the marker is returned.
            XmlDocument myXmlDoc = new XmlDocument();
            myXmlDoc.XmlResolver = null;
            myXmlDoc.Load(xmlpath);
            if (key != "")
            {
                // Every map entry with this attribute is visited, and the last one found decides
                // the value. An attribute with no entry in the map gives the "not present" marker.
                value = "不存在该属性";
                foreach (KeyValuePair<string, string[]> kv in hash)
                {
                    // Entries are matched by attribute, not by item name. With DQTaiAn and XMType
                    // "1", "保证金" maps to Bzj, the 投标保证金 entry holds {JingJiBiao/TouBiaoXx, Bzj},
                    // and that attribute's value is returned. With XMType "2" no entry uses Bzj,
                    // so the marker comes back.
                    string[] v = kv.Value;
                    if (v[1] == key)
                    {
                        XmlNode node = myXmlDoc.SelectSingleNode(v[0]);
                        if (node != null && node.Attributes[key] != null)
                        {
                            value = node.Attributes[key].Value.ToString();
                        }
                        else
                        {
                            value = "不存在该属性";
                        }
                    }
                }

                return value;
            }
            else
                return value = "不存在该属性";
        }
    }

}
