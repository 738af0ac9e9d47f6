/*
 * Shows a two-level tree of RelateTerm items beside a list of project files and a file viewer, and
 * lets the user link a child item to the page now shown in the viewer, or remove such links.
 * ShowLoad builds the tree (NodeDept 0 rows as parents, NodeDept 1 rows grouped under the parent
 * with the same PFDType) and fills the file list from GetListData, then wires AfterSelect. Picking
 * a node rebuilds the link grid through dgvGLXXRset and opens the first linked file at its page.
 * Links live in RelateTerm.PFDMapUrl as ';'-separated "FileCatalog-Page" entries, which the add,
 * delete-all and per-row delete handlers rewrite with SQL updates before reloading the grid. The
 * shared views dv and dvpdf double as lookups, so each step sets their RowFilter before reading
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.global;
using AlvorioWinLib.Common;

using TorveRex.Bizlogic.Component;


namespace TorveRex.UI.EvroLix.VelraLin
{
    /// <summary>
    /// Every tree node carries a Tag of the form PFDXh★PFDType, and each handler splits that tag to
    /// find the RelateTerm row it works on.
    /// </summary>
    [TBUI("-105")]
    public class frmViewRelatePFD : BaseForm
    {
        public frmViewRelatePFD()
        {
            this.InitializeComponent();
            dataGridView1.SetDefaultStyle();
        }
        /// <summary>
        /// RelateTerm rows. ShowLoad leaves this filtered to parent rows, and each dgvGLXXRset call
        /// replaces it with a view filtered to the selected node, which dgvGLXX_CellContentClick
        /// then reads as dv[0].
        /// </summary>
        DataView dv;
        /// <summary>
        /// File list from GetListData, used to map between FileCatalog and RealName by setting
        /// RowFilter before each read, so after any call its filter is whatever that call last set.
        /// </summary>
        DataView dvpdf;
        public override void ShowLoad()
        {
            try
            {
                dv = TBContext.ProjectFileInfo.ExecuteDataView("select * from RelateTerm");
                dvpdf = GetListData();
                // A separate copy serves the child lookups, because changing dv's RowFilter inside
                // the loop would change the rows the outer loop is indexing.
                DataView dvpdf1 = dv.ToTable().Copy().DefaultView; ;

                dv.RowFilter = "NodeDept=0";
                for (int i = 0; i < dv.Count; i++)
                {
                    DataRowView dr = dv[i];
                    TreeNode tn = new TreeNode();
                    tn.ImageIndex = 0;
                    tn.SelectedImageIndex = 1;
                    tn.Text = dr["PFDName"].ToString();
                    // For example, PFDXh 3 and PFDType 2 give the tag "3★2", which the handlers
                    // split on ★ to build their WHERE clauses.
                    tn.Tag = dr["PFDXh"].ToString()+"★"+dr["PFDType"].ToString();
                    tn.ForeColor=Color.Blue;
                    tvZBFile.Nodes.Add(tn);

                    dvpdf1.RowFilter = "NodeDept=1 and PFDType=" + dr["PFDType"].ToString();
                    for (int j = 0; j < dvpdf1.Count; j++)
                    {
                        DataRowView drtemp = dvpdf1[j];
                        TreeNode tn1 = new TreeNode();
                        tn1.ImageIndex = 0;
                        tn1.SelectedImageIndex = 1;
                        tn1.Text = drtemp["PFDName"].ToString();
                        tn1.Tag = drtemp["PFDXh"].ToString() + "★" + drtemp["PFDType"].ToString();
                        // Red marks a child with no stored link, and the menu handlers switch it
                        // to black or back to red.
                        if (string.IsNullOrEmpty(drtemp["PFDMapUrl"].ToString()))
                        {
                            tn1.ForeColor = Color.Red;
                        }
                        tn.Nodes.Add(tn1);
                    }
                }
                tvZBFile.ExpandAll();
                // The handler is attached only after the tree is built, so the next line's
                // selection of the first node is the first AfterSelect call; Nodes[0] needs at
                // least one NodeDept 0 row.
                this.tvZBFile.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
                this.tvZBFile.SelectedNode = this.tvZBFile.Nodes[0];

                dataGridView1.AutoGenerateColumns = false;
                // Binding a copy keeps the visible list unaffected by the RowFilter changes later
                // made on dvpdf.
                dataGridView1.DataSource = dvpdf.Table.Copy().DefaultView;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the link grid for the selected node and, when it has at least one link, opens
        /// the first link's file and scrolls to its page. The FileCatalog is found by matching the
        /// link's RealName back in dvpdf, and the form type registered for DisplayType resolves the
        /// PDF path.
        /// </summary>
        protected virtual void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvZBFile.SelectedNode.Tag == null)
            {
                return;
            }
            string nodeTag = tvZBFile.SelectedNode.Tag.ToString();
            if (nodeTag.Contains("★"))
            {
                //编号★评分类型
                string xh, pfdtype;
                xh = nodeTag.Split('★')[0];
                pfdtype = nodeTag.Split('★')[1];
                dgvGLXXRset(tvZBFile.SelectedNode.Tag.ToString());
                DataView dvGLXX = dgvGLXX.DataSource as DataView;
                if (dvGLXX == null)
                {
                    return;
                }
                if (dvGLXX.Count > 0)
                {
                    // A missing form type or an empty path leaves the viewer as it is.
                    Type formType =TBContext.FormTypelst[DisplayType];
                    if (formType == null)
                    {
                        return;
                    }
                    BaseForm curForm = Activator.CreateInstance(formType) as BaseForm;
                    curForm.TBContext = TBContext;
                    dvpdf.RowFilter = "RealName = '" + dvGLXX[0]["RealName"].ToString() + "'";
                    string FileCatalog= dvpdf[0]["FileCatalog"].ToString();
                    curForm.OpenNodeName = dvGLXX[0]["RealName"].ToString();
                    curForm.FileCatalog = FileCatalog;
                    curForm.DisplayType = DisplayType;
                    string path1 = curForm.GetPDFPath();
                    if (string.IsNullOrEmpty(path1))
                    {
                        return;
                    }
                    // Lets pending UI messages run before the viewer loads the file.
                    Application.DoEvents();
                    basePdf1.ShowFile(path1, IsCopyNew);
                    // Page comes from the second half of the first "FileCatalog-Page" entry, as
                    // parsed by dgvGLXXRset.
                    basePdf1.GoToPagePos(Convert.ToInt32(dvGLXX[0]["Page"]));
                }
            }

        }

        /// <summary>
        /// Returns the TBFileForm list without DisplayType -1 and 24, ordered by FileCatalog, with
        /// xh numbered from 1 and IsGen set to 1 or 0 by a rule that depends on DisplayType.
        /// isPDFMarked is copied from the matching TBFiles row only on paths that set IsGen to 1.
        /// </summary>
        public virtual DataView GetListData()
        {
            DataView dv = base.TBContext.ProjectFileInfo.ExecuteDataView("select 0 as xh,FileName,FileName as RealName,FileCatalog,DisplayType, 0 as IsGen,0 as isPDFMarked,0 as IsQianZhang,IsNeedQianZhang,FileLX from TBFileForm where DisplayType not in (-1,24) order by FileCatalog");
            DataView dvTBFiles = base.TBContext.ProjectFileInfo.ExecuteDataView("select FileName,RealName,isPDFMarked,IsQianZhang,FileCatalog from TBFiles where FileType=0");
            DataTable dtt = dv.Table;
            dtt.Columns.Add(new DataColumn("IsGenImage", typeof(Image)));
            dtt.Columns.Add(new DataColumn("isPDFMarkedImage", typeof(Image)));
            for (int i = 0; i < dv.Count; i++)
            {
                dv[i]["xh"] = i + 1;
                // Default lookup: the TBFiles row for this exact file, keyed by catalog and by
                // RealName equal to FileName.
                dvTBFiles.RowFilter = "FileCatalog='" + dv[i]["FileCatalog"] + "' and RealName='" + dv[i]["FileName"] + "'";
                // DisplayType is compared as text, so "10" matches whether the column holds a
                // number or a string.
                if (dv[i]["DisplayType"].ToString() == "10")
                {
                    // For type 10 the check covers the other files in the same catalog: if any of
                    // them has isPDFMarked false, the row counts as not generated.
                    dvTBFiles.RowFilter = "FileCatalog='" + dv[i]["FileCatalog"] + "' and isPDFMarked=false and RealName<>'" + dv[i]["FileName"] + "'";
                    
                    if (dvTBFiles.Count > 0)//技术标节点需挨个检查设置isgen都为flase
                    {
                        dv[i]["IsGen"] = 0;
                    }
                    else
                    {
                        dv[i]["IsGen"] = 1;
                        // The filter is switched back to the file itself to read its own
                        // isPDFMarked.
                        dvTBFiles.RowFilter = "FileCatalog='" + dv[i]["FileCatalog"] + "' and RealName='" + dv[i]["FileName"] + "'";
                        if (dvTBFiles.Count > 0)
                        {
                            dv[i]["isPDFMarked"] = dvTBFiles[0]["isPDFMarked"];
                        }
                    }
                }
                else if (dv[i]["DisplayType"].ToString() == "1" || dv[i]["DisplayType"].ToString() == "2" || dv[i]["DisplayType"].ToString() == "17")//菜单树样式
                {
                    // Types 1, 2 and 17 count as generated as soon as techTreeList1 has any row,
                    // and this count query runs once for each such list row.
                    int techTreeCount = base.TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from techTreeList1");
                    if (techTreeCount == 0)
                    {
                        dv[i]["IsGen"] = 0;
                    }
                    else
                    {
                        dv[i]["IsGen"] = 1;
                        if (dvTBFiles.Count > 0)
                        {
                            dv[i]["isPDFMarked"] = dvTBFiles[0]["isPDFMarked"];
                        }
                    }
                }
                else if (dv[i]["DisplayType"].ToString() == "11")//栏红图样式
                {
                    // Type 11 reads a saved XML tree into table LHTXY. A missing file or an XML
                    // read error leaves the table empty, which marks the row as not generated.
                    string path = TBContext.ProjectFileInfo.GetFile(dv[i]["FileName"].ToString(),dv[i]["FileCatalog"].ToString(),"0",true,0);
                    DataTable Tree = new DataTable();
                    Tree.TableName = "LHTXY";
                    Tree.Columns.Add("XH");
                    Tree.Columns.Add("Name");
                    Tree.Columns.Add("Path");
                    Tree.Columns.Add("Hash");
                    if (File.Exists(path))
                    {
                        try
                        {
                            Tree.ReadXml(path);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    if (Tree.Rows.Count == 0)
                    {
                        dv[i]["IsGen"] = 0;
                    }
                    else
                    {
                        dv[i]["IsGen"] = 1;
                        if (dvTBFiles.Count > 0)
                        {
                            dv[i]["isPDFMarked"] = dvTBFiles[0]["isPDFMarked"];
                        }
                    }
                }
                else
                {
                    // Any other type counts as generated only when the default TBFiles lookup
                    // found this file.
                    if (dvTBFiles.Count > 0)//必须是在生成列表中
                    {
                        dv[i]["IsGen"] = 1;
                        dv[i]["isPDFMarked"] = dvTBFiles[0]["isPDFMarked"];
                    }
                    else
                    {
                        dv[i]["IsGen"] = 0;
                    }
                }
            }
            return dv;
        }

        /// <summary>
        /// Opens the selected list row's file in the viewer without moving to a page. The grid uses
        /// full-row selection, so SelectedRows[0] is the clicked row, and its FileName cell holds
        /// RealName because that column is bound to RealName.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
                Type formType = TBContext.FormTypelst[DisplayType];
                if (formType == null)
                {
                    return;
                }
                BaseForm curForm = Activator.CreateInstance(formType) as BaseForm;
                curForm.TBContext = TBContext;
                curForm.OpenNodeName = dataGridView1.SelectedRows[0].Cells["FileName"].Value.ToString();
                curForm.FileCatalog = dataGridView1.SelectedRows[0].Cells["FileCatalog"].Value.ToString();
                curForm.DisplayType = DisplayType;
                string path1 = curForm.GetPDFPath();
                if (string.IsNullOrEmpty(path1))
                {
                    return;
                }
                Application.DoEvents();
                basePdf1.ShowFile(path1, IsCopyNew);
           
        }

        /// <summary>
        /// Passed to FileShowCtl.ShowFile on every open; it starts as true.
        /// </summary>
        public bool IsCopyNew
        {
            get { return m_IsCopyNew; }
            set { m_IsCopyNew = value; }
        }
        private bool m_IsCopyNew = true;

        /// <summary>
        /// Doubles single quotes so a value can sit inside a SQL string literal, e.g. a'b becomes
        /// a''b; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// A right click first selects the node under the pointer, so the menu handlers, which read
        /// SelectedNode, act on the clicked node and not on the one selected before.
        /// </summary>
        private void tvZBFile_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //右键打开菜单 
            Point ClickPoint = new Point(e.X, e.Y);
            TreeNode CurrentNode = tvZBFile.GetNodeAt(ClickPoint);
            if (e.Button == MouseButtons.Right)
            {
                tvZBFile.SelectedNode = CurrentNode;
                this.contextMenuStriptvZBFile.Show(tvZBFile, e.Location);
            }
        }
        /// <summary>
        /// Clears all links of the selected node. It stops when RelateTerm has a row for this
        /// PFDType and PFDXh whose PFDMapUrl is empty or null; otherwise it asks for confirmation,
        /// blanks PFDMapUrl, turns the node red and reloads the link grid.
        /// </summary>
        private void menuItemDelFile_Click(object sender, EventArgs e)
        {
            if (tvZBFile.SelectedNode.Tag == null)
            {
                return;
            }
            string nodeTag = tvZBFile.SelectedNode.Tag.ToString();
            if (nodeTag.Contains("★"))
            {
                //编号★评分类型
                string xh, pfdtype;
                string sKSql;
                xh = nodeTag.Split('★')[0];
                pfdtype = nodeTag.Split('★')[1];
                sKSql = "select count(*) from RelateTerm where PFDType='" + SqlText(pfdtype) + "' and PFDXh='" + SqlText(xh) + "' and (PFDMapUrl = '' or PFDMapUrl is null)";
                int count = base.TBContext.ProjectFileInfo.ExecuteToInt(sKSql);
                if (count != 0)
                {
                    MsgBox.ShowInformation("您尚未关联该项，无需删除关联，请确认!");
                    return;
                }
                if (!MsgBox.ShowQuestionYesNo("确定删除该节点所有关联项?")) return;
                string Sql;
                Sql = "update RelateTerm set PFDMapUrl='' where  PFDType='" + SqlText(pfdtype) + "' and PFDXh='" + SqlText(xh) + "'";
                base.TBContext.ProjectFileInfo.ExecuteNonQuery(Sql);
                tvZBFile.SelectedNode.ForeColor=Color.Red;
                dgvGLXXRset(tvZBFile.SelectedNode.Tag.ToString());
            }
        }

        /// <summary>
        /// Links the selected node to the page now shown in the viewer for the file selected in the
        /// list. A page of 0 or an exception from the viewer means no file is open, and the PDF
        /// must also be generated for that file. The new entry is "FileCatalog-Page", e.g. catalog
        /// 3 and page 5 give "3-5".
        /// </summary>
        private void menuItemAddFile_Click(object sender, EventArgs e)
        {

            if (tvZBFile.SelectedNode.Tag == null)
            {
                return;
            }
            string nodeTag = tvZBFile.SelectedNode.Tag.ToString();
            if (nodeTag.Contains("★"))
            {
                //编号★评分类型
                string xh, pfdtype;
                xh = nodeTag.Split('★')[0];
                pfdtype = nodeTag.Split('★')[1];
                int pageNum = 0;
                try
                {
                    pageNum = basePdf1.GetVScrollLocation();
                    if (pageNum == 0)
                    {
                        MsgBox.ShowWarning("未打开菜单节点，请打开后关联");
                        return;
                    }
                }
                catch (Exception)
                {
                    MsgBox.ShowWarning("未打开菜单节点，请打开后关联");
                    return;
                }

                string fileCatalog = dataGridView1.SelectedRows[0].Cells["FileCatalog"].Value.ToString();
                string filename = dataGridView1.SelectedRows[0].Cells["FileName"].Value.ToString();
                string path = this.TBContext.GetTemplatePath()+@"\tmp";
                string pathfilename = path + "\\" + filename + ".pdf";
           
                if (!TBContext.ProjectFileInfo.PDFIsGen(filename, fileCatalog))
                {
                    MsgBox.ShowWarning("PDF还未生成，请重新生成PDF文件");
                    return;
                }
                string PFDMapUrl = fileCatalog + "-" + pageNum;
                DataView dv = TBContext.ProjectFileInfo.ExecuteDataView("select * from RelateTerm  where pfdtype='" + SqlText(pfdtype) + "' and pfdxh='" + SqlText(xh) + "'");
                // A node that already has a link is rejected, so the append runs only against an
                // empty stored value and yields e.g. "3-5;"; dgvGLXXRset skips the empty piece
                // after the ';' when it splits.
                if (dv.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dv[0]["PFDMapUrl"].ToString()))
                    {
                        MsgBox.ShowError("此评分项已存在关联页面，请删除后重新关联！");
                        return;
                    }
                    PFDMapUrl = PFDMapUrl + ";" + dv[0]["PFDMapUrl"].ToString();

                }
                string Sql;
                Sql = "update RelateTerm set PFDMapUrl='" + SqlText(PFDMapUrl) + "' where pfdtype='" + SqlText(pfdtype) + "' and pfdxh='" + SqlText(xh) + "'  ";
                base.TBContext.ProjectFileInfo.ExecuteNonQuery(Sql);
                dvpdf.RowFilter = "FileCatalog=" + fileCatalog;
                dgvGLXXRset(tvZBFile.SelectedNode.Tag.ToString());
                tvZBFile.SelectedNode.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Handles clicks in the Del link column (index 2) of the link grid by removing that row's
        /// "FileCatalog-Page" entry from the node's PFDMapUrl.
        /// </summary>
        private void dgvGLXX_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex > dgvGLXX.Rows.Count - 1)
            {
                return;
            }
            if (e.ColumnIndex == 2)
            {
                string nodeTag = tvZBFile.SelectedNode.Tag.ToString();
                if (!nodeTag.Contains("★"))
                {
                    return;
                }
                string xh, pfdtype;
                xh = nodeTag.Split('★')[0];
                pfdtype = nodeTag.Split('★')[1];
                DataView dvGLXX = dgvGLXX.DataSource as DataView;
                dvpdf.RowFilter = "RealName = '" + dvGLXX[e.RowIndex]["RealName"].ToString() + "'";
                string FileCatalog = dvpdf[0]["FileCatalog"].ToString();
                // dgvGLXXRset left dv filtered to the selected node, so dv[0] is that node's
                // RelateTerm row.
                string oldPFDMapUrl = dv[0]["PFDMapUrl"].ToString();
                string needDel = FileCatalog + "-" + dvGLXX[e.RowIndex]["Page"].ToString();
                // Example: stored "3-5;4-2" with entry "3-5" becomes ";4-2", then "4-2" once
                // separators at both ends are trimmed.
                string newPFDMapUrl = oldPFDMapUrl.Replace(needDel, "").TrimEnd(';').TrimStart(';');
                string Sql;
                // The update also matches the old PFDMapUrl, so it changes nothing if the stored
                // value differs from the one read into dv.
                Sql = "update RelateTerm set PFDMapUrl='" + SqlText(newPFDMapUrl) + "' where  PFDMapUrl='" + SqlText(oldPFDMapUrl) + "' and PFDType='" + SqlText(pfdtype) + "' and PFDXh='" + SqlText(xh) + "'";
                base.TBContext.ProjectFileInfo.ExecuteNonQuery(Sql);

                string curPFDMapUrl;
                // Re-reads the stored value to decide whether the node has no links left and
                // should turn red.
                curPFDMapUrl=base.TBContext.ProjectFileInfo.ExecuteToString("select PFDMapUrl from RelateTerm where PFDType='" + SqlText(pfdtype) + "' and PFDXh='" + SqlText(xh) + "'");
                if (string.IsNullOrEmpty(curPFDMapUrl))
                {
                    tvZBFile.SelectedNode.ForeColor = Color.Red;
                }
                dgvGLXXRset(tvZBFile.SelectedNode.Tag.ToString());
            }
        }

        /// <summary>
        /// Reloads RelateTerm, filters it to the node selected in the tree, shows a shortened
        /// description, and fills the link grid with one row per non-empty "FileCatalog-Page"
        /// entry.
        /// </summary>
        private void dgvGLXXRset(string SelectedNode)
        {
            // The grid is cleared first so that it is empty whenever a return below is taken; when
            // no row matches, the description label keeps its previous text.
            dgvGLXX.DataSource = null;
            dv = base.TBContext.ProjectFileInfo.ExecuteDataView("select * from RelateTerm");
            string nodeTag = tvZBFile.SelectedNode.Tag.ToString();
            if (!nodeTag.Contains("★"))
            {
                return;
            }
            string xh, pfdtype;
            xh = nodeTag.Split('★')[0];
            pfdtype = nodeTag.Split('★')[1];
            dv.RowFilter = "PFDXh='" + xh + "' and PFDType='" + pfdtype + "'";
            if (dv.Count == 0)
            {
                dgvGLXX.DataSource = null;
                return;
            }
            string PFDMapDesp =dv[0]["PFDMapDesp"].ToString();
            // Line breaks become "...", and if the first one falls within the first 27 characters
            // only the first line plus "..." is kept. Example: "Price\r\nDetail" becomes
            // "Price...Detail", then "Price...".
            if (dv[0]["PFDMapDesp"].ToString().Contains("\r\n"))
            {
                PFDMapDesp = dv[0]["PFDMapDesp"].ToString().Replace("\r\n", "...");
                if (PFDMapDesp.Contains("...") && PFDMapDesp.IndexOf("...") < 27)
                {
                    PFDMapDesp = PFDMapDesp.Substring(0, PFDMapDesp.IndexOf("...") + 3);
                }
            }
            // Text still longer than 30 characters is cut to 30 plus "...", so the label shows at
            // most 33 characters.
            if (PFDMapDesp.Length > 30)
            {
                lblDescription.Text = PFDMapDesp.Substring(0, 30) + "...";
            }
            else
            {
                lblDescription.Text = PFDMapDesp;
            }
            if (string.IsNullOrEmpty(dv[0]["PFDMapUrl"].ToString())) return;
            string PFDMapUrl = dv[0]["PFDMapUrl"].ToString();
            string[] PFDMapUrlcz = PFDMapUrl.Split(';');
            string fileCatalog;
            int pageNum;
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("RealName", typeof(string)));
            dt.Columns.Add(new DataColumn("Page", typeof(int)));
            dt.Columns.Add(new DataColumn("Del", typeof(string)));
            foreach (string s in PFDMapUrlcz)//s的格式为FileCatalog-Page
            {
                if (!string.IsNullOrEmpty(s))
                {
                    fileCatalog = s.Split('-')[0];
                    // The shown name is the RealName of the first dvpdf row in that catalog, so
                    // dvpdf[0] needs a file in the catalog; the filter stays set for later
                    // callers.
                    dvpdf.RowFilter = "FileCatalog='" + fileCatalog + "'";
                    string showname = dvpdf[0]["RealName"].ToString();
                    // Page is the text after the first '-', e.g. "3-5" gives 5, and
                    // Convert.ToInt32 throws on non-numeric text.
                    pageNum = Convert.ToInt32(s.Split('-')[1]);
                    DataRow dr = dt.NewRow();
                    dr["RealName"] = dvpdf[0]["RealName"].ToString();
                    dr["Page"] = pageNum;
                    dr["Del"]= "删除";
                    dt.Rows.Add(dr);
                }
            }
            DataView dv1 = new DataView(dt);
            dgvGLXX.AutoGenerateColumns = false;
            dgvGLXX.DataSource = dv1;
        }
        /// <summary>
        /// Hides every menu item, then shows add and delete only for nodes below the top level, so
        /// a top-level node or no selection leaves no visible item.
        /// </summary>
        protected virtual void contextMenuStriptvZBFile_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem menu in this.contextMenuStriptvZBFile.Items)
            {
                menu.Visible = false;
            }
            if (tvZBFile.SelectedNode == null)
            {
                return;
            }
            //计算节点的层数
            int level = -1;
            // Level counts parent steps: a root gives 0 and its child gives 1.
            TreeNode thisnode;
            thisnode = tvZBFile.SelectedNode;
            while (thisnode != null)
            {
                thisnode = thisnode.Parent;
                level += 1;
            }
            if (level == 0) //一级节点
            {
                return;
            }
            else
            {
                menuItemAddFile.Visible = true;
                menuItemDelFile.Visible = true;
            }
          
        }  

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the container's components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the tree at top left with the description and link grid below it, and
        /// on the right a notice label, the file list and the file viewer. It wires every event
        /// handler except AfterSelect, which ShowLoad attaches.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tvZBFile = new Alvorio.CtlSkin.EpTreeView();
            this.panContent = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlFileShowCtl = new System.Windows.Forms.Panel();
            this.basePdf1 = new TorveRex.Bizlogic.Component.FileShowCtl();
            this.dataGridView1 = new Alvorio.CtlSkin.EpDataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileCatalog = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.dlgTechSave = new System.Windows.Forms.SaveFileDialog();
            this.dlgDYFile = new System.Windows.Forms.OpenFileDialog();
            this.GrpBoxDescription = new System.Windows.Forms.GroupBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.GrpBoxRelate = new System.Windows.Forms.GroupBox();
            this.dgvGLXX = new System.Windows.Forms.DataGridView();
            this.RealName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Page = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Del = new System.Windows.Forms.DataGridViewLinkColumn();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.contextMenuStriptvZBFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAddFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDelFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mainPanel.SuspendLayout();
            this.panContent.SuspendLayout();
            this.pnlFileShowCtl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.GrpBoxDescription.SuspendLayout();
            this.GrpBoxRelate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGLXX)).BeginInit();
            this.pnlLeft.SuspendLayout();
            this.contextMenuStriptvZBFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.tvZBFile);
            this.mainPanel.Controls.Add(this.pnlLeft);
            this.mainPanel.Controls.Add(this.panContent);
            this.mainPanel.Controls.Add(this.splitter1);
            this.mainPanel.Size = new System.Drawing.Size(718, 415);
            // 
            // tvZBFile
            // 
            this.tvZBFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvZBFile.BackColor = System.Drawing.Color.White;
            this.tvZBFile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvZBFile.FullRowSelect = true;
            this.tvZBFile.HideSelection = false;
            this.tvZBFile.Indent = 15;
            this.tvZBFile.ItemHeight = 20;
            this.tvZBFile.Location = new System.Drawing.Point(9, 4);
            this.tvZBFile.Name = "tvZBFile";
            this.tvZBFile.ShowNodeToolTips = true;
            this.tvZBFile.Size = new System.Drawing.Size(252, 235);
            this.tvZBFile.TabIndex = 0;
            this.tvZBFile.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvZBFile_NodeMouseClick);
            // 
            // panContent
            // 
            this.panContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panContent.Controls.Add(this.label1);
            this.panContent.Controls.Add(this.pnlFileShowCtl);
            this.panContent.Controls.Add(this.dataGridView1);
            this.panContent.Location = new System.Drawing.Point(264, 0);
            this.panContent.Name = "panContent";
            this.panContent.Size = new System.Drawing.Size(454, 415);
            this.panContent.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(858, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "为防止评标时专家找不到相关投标文件，请各投标人准确关联评标条款，否则，由此造成的后果由企业自行负责！";
            // 
            // pnlFileShowCtl
            // 
            this.pnlFileShowCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFileShowCtl.Controls.Add(this.basePdf1);
            this.pnlFileShowCtl.Location = new System.Drawing.Point(3, 163);
            this.pnlFileShowCtl.Name = "pnlFileShowCtl";
            this.pnlFileShowCtl.Size = new System.Drawing.Size(448, 249);
            this.pnlFileShowCtl.TabIndex = 10;
            // 
            // basePdf1
            // 
            this.basePdf1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.basePdf1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basePdf1.Location = new System.Drawing.Point(0, 0);
            this.basePdf1.Name = "basePdf1";
            this.basePdf1.Size = new System.Drawing.Size(448, 249);
            this.basePdf1.TabIndex = 5;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(246)))), ((int)(((byte)(239)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.ColumnHeadersHeight = 25;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.FileCatalog,
            this.FileName});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.dataGridView1.Location = new System.Drawing.Point(3, 23);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridView1.RowTemplate.Height = 30;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(448, 134);
            this.dataGridView1.TabIndex = 9;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "xh";
            this.Column1.HeaderText = "序号";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 50;
            // 
            // FileCatalog
            // 
            this.FileCatalog.DataPropertyName = "FileCatalog";
            this.FileCatalog.HeaderText = "FileCatalog";
            this.FileCatalog.Name = "FileCatalog";
            this.FileCatalog.ReadOnly = true;
            this.FileCatalog.Visible = false;
            // 
            // FileName
            // 
            this.FileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FileName.DataPropertyName = "RealName";
            this.FileName.HeaderText = "文件名";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(244)))), ((int)(((byte)(250)))));
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 415);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            // 
            // dlgDYFile
            // 
            this.dlgDYFile.FileName = "openFileDialog1";
            // 
            // GrpBoxDescription
            // 
            this.GrpBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.GrpBoxDescription.BackColor = System.Drawing.Color.White;
            this.GrpBoxDescription.Controls.Add(this.lblDescription);
            this.GrpBoxDescription.ForeColor = System.Drawing.Color.Black;
            this.GrpBoxDescription.Location = new System.Drawing.Point(3, 3);
            this.GrpBoxDescription.Name = "GrpBoxDescription";
            this.GrpBoxDescription.Size = new System.Drawing.Size(255, 62);
            this.GrpBoxDescription.TabIndex = 4;
            this.GrpBoxDescription.TabStop = false;
            this.GrpBoxDescription.Text = "描述（如需查看详细请返回评标办法页面）";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(15, 28);
            this.lblDescription.MaximumSize = new System.Drawing.Size(200, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(0, 12);
            this.lblDescription.TabIndex = 0;
            // 
            // GrpBoxRelate
            // 
            this.GrpBoxRelate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.GrpBoxRelate.BackColor = System.Drawing.Color.White;
            this.GrpBoxRelate.Controls.Add(this.dgvGLXX);
            this.GrpBoxRelate.ForeColor = System.Drawing.Color.Black;
            this.GrpBoxRelate.Location = new System.Drawing.Point(3, 62);
            this.GrpBoxRelate.Name = "GrpBoxRelate";
            this.GrpBoxRelate.Size = new System.Drawing.Size(255, 111);
            this.GrpBoxRelate.TabIndex = 5;
            this.GrpBoxRelate.TabStop = false;
            this.GrpBoxRelate.Text = "关联信息";
            // 
            // dgvGLXX
            // 
            this.dgvGLXX.AllowUserToAddRows = false;
            this.dgvGLXX.AllowUserToDeleteRows = false;
            this.dgvGLXX.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGLXX.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RealName,
            this.Page,
            this.Del});
            this.dgvGLXX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGLXX.Location = new System.Drawing.Point(3, 17);
            this.dgvGLXX.Name = "dgvGLXX";
            this.dgvGLXX.ReadOnly = true;
            this.dgvGLXX.RowHeadersVisible = false;
            this.dgvGLXX.RowTemplate.Height = 23;
            this.dgvGLXX.Size = new System.Drawing.Size(249, 91);
            this.dgvGLXX.TabIndex = 0;
            this.dgvGLXX.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGLXX_CellContentClick);
            // 
            // RealName
            // 
            this.RealName.DataPropertyName = "RealName";
            this.RealName.HeaderText = "菜单名称";
            this.RealName.Name = "RealName";
            this.RealName.ReadOnly = true;
            this.RealName.Width = 119;
            // 
            // Page
            // 
            this.Page.DataPropertyName = "Page";
            this.Page.HeaderText = "页码";
            this.Page.Name = "Page";
            this.Page.ReadOnly = true;
            this.Page.Width = 80;
            // 
            // Del
            // 
            this.Del.DataPropertyName = "Del";
            this.Del.HeaderText = "删除";
            this.Del.Name = "Del";
            this.Del.ReadOnly = true;
            this.Del.Text = "删除";
            this.Del.Width = 50;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlLeft.Controls.Add(this.GrpBoxRelate);
            this.pnlLeft.Controls.Add(this.GrpBoxDescription);
            this.pnlLeft.Location = new System.Drawing.Point(3, 239);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(258, 176);
            this.pnlLeft.TabIndex = 3;
            // 
            // contextMenuStriptvZBFile
            // 
            this.contextMenuStriptvZBFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddFile,
            this.menuItemDelFile});
            this.contextMenuStriptvZBFile.Name = "contextMenuStriptvZBFile";
            this.contextMenuStriptvZBFile.Size = new System.Drawing.Size(149, 48);
            this.contextMenuStriptvZBFile.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStriptvZBFile_Opening);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Name = "menuItemAddFile";
            this.menuItemAddFile.Size = new System.Drawing.Size(148, 22);
            this.menuItemAddFile.Text = "关联条款";
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // menuItemDelFile
            // 
            this.menuItemDelFile.Name = "menuItemDelFile";
            this.menuItemDelFile.Size = new System.Drawing.Size(148, 22);
            this.menuItemDelFile.Text = "删除关联条款";
            this.menuItemDelFile.Click += new System.EventHandler(this.menuItemDelFile_Click);
            // 
            // frmViewRelatePFD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(718, 448);
            this.Name = "frmViewRelatePFD";
            this.ShowInTaskbar = false;
            this.Text = "条款关联";
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.mainPanel.ResumeLayout(false);
            this.panContent.ResumeLayout(false);
            this.panContent.PerformLayout();
            this.pnlFileShowCtl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.GrpBoxDescription.ResumeLayout(false);
            this.GrpBoxDescription.PerformLayout();
            this.GrpBoxRelate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGLXX)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            this.contextMenuStriptvZBFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected System.Windows.Forms.Panel panContent;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        protected System.Windows.Forms.SaveFileDialog dlgTechSave;
        protected System.Windows.Forms.OpenFileDialog dlgDYFile;
        protected Alvorio.CtlSkin.EpTreeView tvZBFile;
        protected System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.GroupBox GrpBoxDescription;
        private System.Windows.Forms.GroupBox GrpBoxRelate;
        protected System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Label lblDescription;
        protected Alvorio.CtlSkin.EpDataGridView dataGridView1;
        protected System.Windows.Forms.Panel pnlFileShowCtl;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileCatalog;
        /// <summary>
        /// This column shows RealName; handlers read its cells by the column name FileName.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStriptvZBFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemDelFile;
        protected TorveRex.Bizlogic.Component.FileShowCtl basePdf1;
        /// <summary>
        /// Link grid, filled by dgvGLXXRset; its third column, Del, is index 2, the one
        /// dgvGLXX_CellContentClick checks.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvGLXX;
        private System.Windows.Forms.DataGridViewTextBoxColumn RealName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Page;
        private System.Windows.Forms.DataGridViewLinkColumn Del;
        private System.Windows.Forms.Label label1;
    }
}
