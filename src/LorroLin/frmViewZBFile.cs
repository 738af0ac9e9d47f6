/*
 * Supplies an abstract page for browsing tender files, together with the content panels it can
 * show. The constructor builds a left tree, a splitter, a content area and a top strip inside
 * mainPanel. Subclasses fill the tree, attach treeView1_AfterSelect and place one viewer in
 * panContent through the Init methods. BindTuZhiTree adds the drawing folders and drawings of one
 * round to a given parent node. The panels in LorroLin.ViewZBFile show evaluation items read from
 * XML, copy a file that cannot be viewed to a chosen location, and list the project's basic tender
 * data.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic.Component;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 浏览招标文件（各轮次的招标文件、答疑文件）
    /// </summary>
    public abstract class frmViewZBFile : BaseForm
    {
        /// <summary>
        /// The constructor does not create infor, pbbf, downLoadFile or fileShowCtl; each stays
        /// null until a subclass assigns it or calls the matching Init method.
        /// </summary>
        protected LorroLin.ViewZBFile.ZBInfor infor;
        protected Panel panContent;
        protected TreeView tvZBFile;
        protected FileShowCtl fileShowCtl;
        protected OpenFileDialog dlgDYFile;
        protected ToolStripButton toolbtnExpQD;
        protected ToolStripSeparator toolStripSeparator1;
        protected ToolStripSeparator toolStripSeparator2;
        protected LinkLabel linkImportDY;
        protected ViewZBFile.PBBFPanel pbbf;
        protected ViewZBFile.DownLoadFilePanel downLoadFile;

        public frmViewZBFile()
        {
            panContent = new Panel { Dock = DockStyle.Fill };
            // Two images are added so that index 1, which BindTuZhiTree uses for drawing nodes,
            // exists; nodes without an explicit index use index 0.
            tvZBFile = new TreeView { Dock = DockStyle.Left, Width = 260, HideSelection = false, ImageList = new ImageList() };
            tvZBFile.ImageList.Images.Add(new Bitmap(16, 16));
            tvZBFile.ImageList.Images.Add(new Bitmap(16, 16));
            dlgDYFile = new OpenFileDialog();
            toolbtnExpQD = new ToolStripButton("导出招标清单");
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripSeparator2 = new ToolStripSeparator();
            linkImportDY = new LinkLabel { Text = "导入答疑文件", AutoSize = true, Location = new Point(110, 6) };
            // The export button hands off to the module code "M_ExpQD" through frmHomeBase, so
            // frmHomeBase must be set before it is clicked.
            toolbtnExpQD.Click += delegate { frmHomeBase.OpenFormByModuleCode("M_ExpQD"); };
            // The link calls the abstract import handler directly, so each subclass implements the
            // import in one place.
            linkImportDY.LinkClicked += delegate { toolbtnImportDY_Click(linkImportDY, EventArgs.Empty); };
            ToolStrip bar = new ToolStrip { Dock = DockStyle.None, Location = new Point(0, 0), GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false };
            bar.Items.AddRange(new ToolStripItem[] { toolStripSeparator1, toolbtnExpQD, toolStripSeparator2 });
            Panel top = new Panel { Dock = DockStyle.Top, Height = 26 };
            top.Controls.Add(linkImportDY);
            top.Controls.Add(bar);
            // The Fill panel is added first and the Top panel last because docking is laid out
            // from the last-added control backwards. The top strip takes the full width, the tree
            // takes the left edge below it, the splitter sits against the tree and panContent
            // fills the rest.
            mainPanel.Controls.Add(panContent);
            mainPanel.Controls.Add(new Splitter { Dock = DockStyle.Left });
            mainPanel.Controls.Add(tvZBFile);
            mainPanel.Controls.Add(top);
        }

        /// <summary>
        /// 显示选中节点的内容（子类在建好树后挂到 tvZBFile.AfterSelect）
        /// </summary>
        protected abstract void treeView1_AfterSelect(object sender, TreeViewEventArgs e);

        /// <summary>
        /// 导入答疑文件
        /// </summary>
        protected abstract void toolbtnImportDY_Click(object sender, EventArgs e);

        /// <summary>
        /// 在内容区建立文件查看控件；url 不为空时显示该网址（图纸、BIM 链接）
        /// </summary>
        protected void InitFileShowCtl(string fileType, string url)
        {
            // Each call creates a new viewer and adds it to panContent; nothing here removes
            // controls that are already there.
            fileShowCtl = new FileShowCtl { Dock = DockStyle.Fill };
            panContent.Controls.Add(fileShowCtl);
            // With an empty url the viewer starts blank, and the subclass can show a file later
            // through fileShowCtl.
            if (url != "")
            {
                fileShowCtl.ShowFile(url, false);
            }
        }

        protected void InitPBBFPanel()
        {
            pbbf = new ViewZBFile.PBBFPanel { Dock = DockStyle.Fill };
            panContent.Controls.Add(pbbf);
        }

        protected void InitDownLoadFile()
        {
            downLoadFile = new ViewZBFile.DownLoadFilePanel { Dock = DockStyle.Fill };
            panContent.Controls.Add(downLoadFile);
        }

        /// <summary>
        /// 该轮次的图纸目录（NodeDepth 1）及其下的图纸（NodeDepth 2，按 MotherXh 归入目录）
        /// </summary>
        protected void BindTuZhiTree(DataView cadRows, TreeNode parent, int zbdyTimes)
        {
            // This filter is left on the caller's view after the method returns, so cadRows still
            // shows only this round's folders.
            cadRows.RowFilter = "NodeDepth=1 and ZBDYTimes=" + zbdyTimes;
            // A second view on the same table lets the drawing filter change inside the loop
            // without disturbing the folder enumeration of cadRows.
            DataView drawings = new DataView(cadRows.Table);
            foreach (DataRowView folder in cadRows)
            {
                TreeNode folderNode = parent.Nodes.Add(folder["RealName"].ToString());
                // Apostrophes are doubled for the RowFilter literal, so a MotherXh of A'1 is
                // matched as 'A''1'. zbdyTimes is an int and needs no quoting.
                drawings.RowFilter = "NodeDepth=2 and ZBDYTimes=" + zbdyTimes + " and MotherXh='" + folder["MotherXh"].ToString().Replace("'", "''") + "'";
                foreach (DataRowView drawing in drawings)
                {
                    // The node text is FileName when it is non-empty and RealName otherwise.
                    string name = drawing["FileName"].ToString() == "" ? drawing["RealName"].ToString() : drawing["FileName"].ToString();
                    TreeNode node = folderNode.Nodes.Add(name);
                    node.ImageIndex = 1;
                    node.SelectedImageIndex = 1;
                    // For example, RealName d1.dwg in round 2 with IsUrl "0" gives the tag
                    // "CADFile★d1.dwg★2". With IsUrl "1" the prefix is "CADFileUrl★" instead.
                    node.Tag = (drawing["IsUrl"].ToString() == "1" ? "CADFileUrl★" : "CADFile★") + drawing["RealName"] + "★" + zbdyTimes;
                }
            }
        }
    }
}
namespace LorroLin.ViewZBFile
{
    /// <summary>
    /// 评标办法：PBZB.xml 中初步评审（CBPS）和详细评审（XXPS）的各评审项
    /// </summary>
    public class PBBFPanel : UserControl
    {
        private readonly DataGridView dgvPBBF = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White
        };

        public PBBFPanel()
        {
            Controls.Add(dgvPBBF);
        }

        /// <summary>
        /// Builds a fresh four-column table on every call and binds it, so calling again reloads
        /// the grid. A missing file leaves the grid with headers and no rows.
        /// </summary>
        public void InitData(string pbzbXmlPath)
        {
            DataTable table = new DataTable();
            table.Columns.Add("评审类别");
            table.Columns.Add("序号");
            table.Columns.Add("评审因素");
            table.Columns.Add("评审标准");
            if (File.Exists(pbzbXmlPath))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(pbzbXmlPath);
                // The union selects the CBPS element itself and each child of XXPS. Each selected
                // element is one group, and its child elements are the rows.
                foreach (XmlElement group in doc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS | /XiangMuInfo/BiaoShu/PFMethod/XXPS/*"))
                {
                    // Initial-review groups are labelled with their PSType attribute;
                    // detailed-review groups are labelled with their element name.
                    string name = group.Name == "CBPS" ? "初步评审（" + group.GetAttribute("PSType") + "）" : "详细评审（" + group.Name + "）";
                    foreach (XmlElement item in group.ChildNodes)
                    {
                        // GetAttribute returns an empty string for an absent attribute, so joining
                        // PSYS and Psys yields whichever spelling the file uses. If both are
                        // present, the two values are joined.
                        table.Rows.Add(name, item.GetAttribute("Xh"), item.GetAttribute("PSYS") + item.GetAttribute("Psys"), item.GetAttribute("PSBZ") + item.GetAttribute("Psbz"));
                    }
                }
            }
            dgvPBBF.DataSource = table;
        }
    }

    /// <summary>
    /// 文件下载：不能在本页查看的文件另存到用户选择的位置
    /// </summary>
    public class DownLoadFilePanel : UserControl
    {
        private readonly Label lblFile = new Label { AutoSize = true, Location = new Point(20, 20) };

        public DownLoadFilePanel()
        {
            Button btnDown = new Button { Text = "下载", Location = new Point(20, 50) };
            btnDown.Click += btnDown_Click;
            Controls.Add(lblFile);
            Controls.Add(btnDown);
        }

        public string downFilePath
        {
            get { return m_downFilePath; }
            set
            {
                m_downFilePath = value;
                // Setting the path also rewrites the label, which shows only the file name part.
                lblFile.Text = "该文件不能在此查看，请下载后查看：" + Path.GetFileName(value);
            }
        }
        private string m_downFilePath = "";

        private void btnDown_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The save dialog starts with the source file's own name.
                dialog.FileName = Path.GetFileName(downFilePath);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Overwrite is allowed because SaveFileDialog asks before the user picks an
                    // existing file by default.
                    File.Copy(downFilePath, dialog.FileName, true);
                }
            }
        }
    }

    /// <summary>
    /// 招标基本信息
    /// </summary>
    public class ZBInfor : UserControl
    {
        protected DataGridView dgvList;

        public ZBInfor()
        {
            dgvList = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                ColumnHeadersVisible = false, BackgroundColor = Color.White
            };
            // AutoGenerateColumns is turned off in ZBInfor_Load, so only these two columns appear,
            // bound by the DataTable column names Name and Content.
            dgvList.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", Name = "Name", Width = 120 });
            dgvList.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Content", Name = "Content", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            Controls.Add(dgvList);
            Load += ZBInfor_Load;
        }

        public TorveRex.Bizlogic.@global.TBContext TBContext { get; set; }

        /// <summary>
        /// 工程的招标基本信息（项目、标段、建设单位、招标代理、范本）
        /// </summary>
        public virtual void ZBInfor_Load(object sender, EventArgs e)
        {
            // TBContext must be assigned before the control loads; otherwise the grid stays empty.
            if (TBContext == null)
            {
                return;
            }
            TorveRex.Bizlogic.Entities.ProjectInfor project = TBContext.ProjectFileInfo.CurrentProject;
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Content");
            dt.Rows.Add("项目名称", project.XiangMuMC);
            dt.Rows.Add("标段编号", project.GCBH);
            dt.Rows.Add("标段名称", project.GCMC);
            dt.Rows.Add("建设单位", project.JSDW);
            dt.Rows.Add("招标代理", project.ZBDL);
            dt.Rows.Add("范本名称", project.UseZBTempName);
            dgvList.AutoGenerateColumns = false;
            dgvList.DataSource = dt;
        }
    }
}
