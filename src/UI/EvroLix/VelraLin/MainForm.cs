/*
 * A Windows Forms shell that opens a project file and builds a left navigation of expandable
 * panels. Each panel holds list items whose Tag has the form "DisplayType*FileCatalog". Clicking
 * an item or expanding a panel goes through ShowItem, which creates the matching BaseForm from
 * TBContext.FormTypelst and swaps its panel into mainDetailPanel. The oldFrm and OldItem fields
 * carry the current child form and item between ShowItem, the click handler and OnPrepareClose.
 * ShowLoad reads TBContext.ProjectFileInfo.CurrentProject, so a project must already be loaded,
 * and it then starts a background thread that polls a web service hourly for news.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TorveRex.Bizlogic;
using BSE.Windows.Forms;
using Alvorio.CtlSkin;
using CCWin.SkinControl;
using System.Drawing.Drawing2D;
using TorveRex;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic.Golobal;
using TorveRex.Bizlogic.Profile;
using System.IO;
using LorroLin;
using TorveRex.Bizlogic.@global;
namespace TorveRex.UI.EvroLix.VelraLin
{
    [TBUIAttribute("M_OpenFile", true)]
    public class MainForm : BaseForm
    {
        /// <summary>
        /// Background news thread; ShowLoad creates and starts it, and Dispose aborts it.
        /// </summary>
        private Thread thdNews;
        /// <summary>
        /// Child form currently hosted in mainDetailPanel; ShowItem asks it through OnPrepareClose
        /// before replacing it.
        /// </summary>
        public BaseForm oldFrm;

        /// <summary>
        /// Item whose form is on screen; a repeat click on it is ignored, and a refused switch
        /// restores the selection to it.
        /// </summary>
        private EpListBoxItem OldItem;
        
        // 文件名称
        protected string m_FileName = "";

        /// <summary>
        /// A call with no arguments resolves to this constructor rather than the optional-parameter
        /// one, so m_FileName stays empty and the left panel is not passed to CtlSetter.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // 设置控件画图时的反映优化
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // 设置双缓冲
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // 重绘大小
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Unlike the parameterless constructor, this one does not set the painting style flags;
        /// the navigation list starts empty until InitInterface fills it.
        /// </summary>
        public MainForm(string FileName = "")
        {
            InitializeComponent();
            m_FileName = FileName;
            this.xpplMain.Controls.Clear();
            CtlSetter.InitPanel(this.panelLeft);          
        }



        /// <summary>
        /// Returns true only when the project was opened and its data file exists; a cancelled
        /// dialog or any failure returns false with ProjectFilePathName reset.
        /// </summary>
        public override bool OnPrepareOpen()
        {
            if (string.IsNullOrEmpty(m_FileName))
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    // The extension comes from BasicDB, so the dialog shows only project files of
                    // the configured type.
                    openFileDialog.Filter = "投标工程文件|*" + TBContext.BasicDB.ExtendFileName;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.Multiselect = false;
                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    m_FileName = openFileDialog.FileName;
                }
            }

            try
            {
                // 因为收藏退出等功能返回项目应该是新建项目，所以需要先对当前项目清空
                this.frmHomeBase.OpenFormByModuleCode("M_CloseProj");
                // A false result ends here without opening the backup form; only exceptions reach
                // the backup path in the catch block.
                bool isHasBak = TBContext.ProjectFileInfo.OpenProject(m_FileName);
                if (!isHasBak)
                {
                    // 打开失败，需要重置文件名
                    TBContext.ProjectFilePathName = "";
                    return false;
                }
                // Raising the exception sends this case into the catch block, which shows the
                // damaged-file message and then opens the backup form.
                if (!File.Exists(TBContext.ProjectFileInfo.PbzbPath))
                {               
                     throw new FileNotFoundException("工程文件已损坏，点击确定按钮后会弹出备份对话框，请在备份中选择备份文件");               
                }
                new ProHistory().InsertHistory(TBContext.ProjectFilePathName);
                Log.Info("打开工程：" + TBContext.ProjectFileInfo.CurrentProject.XiangMuMC);
                return true;            
            }
            catch (System.Exception ex)
            {
                TBContext.ProjectFilePathName = "";
                Log.Error("打开工程失败", ex);
                // The match is on the simple type name, so both the exception thrown above and any
                // FileNotFoundException raised inside OpenProject get the damaged-file message.
                Type exType = ex.GetType();
                if (exType.Name == "FileNotFoundException")
                {
                    MsgBox.ShowError("工程文件已损坏，点击确定按钮后会弹出备份对话框，请在备份对话框中选择备份文件！");
                }
                else
                {
                    MsgBox.ShowError("工程打开失败!\r\n如果您有备份，请到备份中获取上一次备份文件\r\n或联系我们的客服人员帮您解决!");
                }
                // 打开备份对话框
                this.frmHomeBase.OpenFormByModuleCode("M_GetBKFile");
                return false;
            }
        }

        /// <summary>
        /// The child's answer is discarded; only the base class decides whether this form may
        /// close.
        /// </summary>
        public override bool OnPrepareClose()
        {
            if (oldFrm != null)
            {
                oldFrm.OnPrepareClose();
            }
            return base.OnPrepareClose();
        }

        /// <summary>
        /// Runs on thdNews. It waits 5 seconds, then on each pass fetches news and may show the
        /// newest item, then sleeps an hour. An empty support URL, checked on every pass, ends the
        /// thread. An error within one pass is logged and the loop goes on.
        /// </summary>
        private void GetNews()
        {
            try
            {
                System.Threading.Thread.Sleep(5 * 1000);
                do
                {
                    DataSet ds = null;
                    try
                    {
                        if (string.IsNullOrEmpty(BasicDB.Instance.T_SupportUrl))
                        {
                            return;
                        }
                        string url = BasicDB.Instance.T_SupportUrl + "/epointweb/Webservice/ztb.asmx?WSDL";
                        string class_name = "ztb";
                        string Method_name = "GetZtbInfo";
                        // The web method takes a single argument, the region code from BasicDB.
                        object[] parameters = new object[1] { BasicDB.Instance.XiaQuCode };
                        object o = ComFunction.InvokeWebService(url, class_name, Method_name, parameters);
                        string infoXml = o.ToString();
                        // Paragraph tags are removed before parsing, so ReadXml does not read them
                        // as nested elements inside the content field.
                        infoXml = infoXml.Replace("<p>", "").Replace("</p>", "").ToString();
                        ds = new DataSet();
                        byte[] byteArray = Encoding.UTF8.GetBytes(infoXml.ToString());
                        MemoryStream stream = new MemoryStream(byteArray);
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // With DTDs ignored and no resolver, the reader fetches no external
                        // entities or DTD files while parsing the reply.
                        settings.DtdProcessing = DtdProcessing.Ignore;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(stream, settings))
                        {
                            ds.ReadXml(reader);
                        }
                        // Only row 0 is read, and it is treated as the latest item; an InfoDate
                        // that fails to parse throws, and that pass is logged and skipped.
                        if (ds.Tables.Contains("Info") && ds.Tables["Info"].Rows.Count > 0)
                        {
                            DateTime lastInfoDate = DateTime.Parse(ds.Tables["Info"].Rows[0]["InfoDate"].ToString());
                            DateTime lastPopDate = DateTime.Now;
                            // 获取上次弹出的日期，如果有更新的消息，则弹出最新的
                            string inipath = Application.StartupPath + "\\ini.ini";
                            if (!File.Exists(inipath))
                            {
                                File.WriteAllText(inipath, "[lastUpNewDate]");
                            }
                            Ini ini = new Ini(inipath);
                            string lastUpNewDate = (ini.GetValue("lastUpNewDate", "lastUpNewDate")).ToString();
                            // On first run the current time is stored and the newest item is shown
                            // whatever its date.
                            if (string.IsNullOrEmpty(lastUpNewDate))
                            {
                                ini.SetValue("lastUpNewDate", "lastUpNewDate", lastPopDate);
                                this.PopFrm(mainPanel, ds.Tables["Info"].Rows[0]["InfoContent"].ToString());
                                // In a do-while, continue jumps straight to the next pass without
                                // the hourly sleep; that pass finds the stored time and shows the
                                // item again only if InfoDate is later.
                                continue;
                            }
                            else
                            {
                                // If the stored text does not parse, TryParse sets lastPopDate to
                                // DateTime.MinValue, so the newest item is shown.
                                DateTime.TryParse(lastUpNewDate, out lastPopDate);
                                // Example: a stored value one day before InfoDate pops the item
                                // and stores InfoDate; an equal or later stored value shows
                                // nothing.
                                if (lastPopDate < lastInfoDate)
                                {
                                    this.PopFrm(mainPanel, ds.Tables["Info"].Rows[0]["InfoContent"].ToString());
                                    ini.SetValue("lastUpNewDate", "lastUpNewDate", lastInfoDate);
                                }
                            }
                        }
                    }
                    catch (System.Exception exp)
                    {
                        Log.Error("获取新闻出错", exp);
                    }
                    // 1000 * 60 * 60 = 3,600,000 ms, one hour between polls.
                    System.Threading.Thread.Sleep(1000 * 60 * 60);
                } while (true);
            }
            catch (System.Exception thdEx)
            {
                // An exception escaping the loop, such as the abort raised from Dispose, ends the
                // thread here.
                Log.Error("获取新闻线程终止", thdEx);
            }
        }
        private delegate void PopFrmDlg(Control frm, string InfoID);
        /// <summary>
        /// Called from the news thread, it re-posts itself onto the UI thread through
        /// mainPanel.Invoke. The InfoID argument carries the InfoContent text, which is passed to
        /// ScrollForm.InfoID.
        /// </summary>
        private void PopFrm(Control mainfrm, string InfoID)
        {
            if (mainfrm.InvokeRequired)
            {
                PopFrmDlg ProcCompleteInvoker = new PopFrmDlg(this.PopFrm);
                this.mainPanel.Invoke(ProcCompleteInvoker, new object[] { mainfrm, InfoID });
            }
            else
            {
                ScrollForm frm = new ScrollForm();
                frm.InfoID = InfoID;
                frm.ShowAll = true;
                frm.ScrollShow();
            }
        }



        /// <summary>
        /// 绘制左侧tree的界面
        /// </summary>
        protected void InitInterface()
        {
            //获取招标文件目录生成树状目录
            DataView RowFileList = TBContext.ProjectFileInfo.GetTBFileForm();
            //加载树形目录图片列表
            ImageList MenuTreeImg = new ImageList();
            MenuTreeImg.ImageSize = new Size(16, 16);
            int lstIndex = 0;

            // Loads numbered icons from Icon\LeftNav starting at 0.png. When a file is missing, it
            // jumps to 4.png and retries the same slot (i-- undoes the increment). Example: with
            // 0–2.png present and 3.png missing, it loads 0, 1, 2, then 4, 5, and so on. List
            // positions then no longer match file numbers.
            for (int i = 0; i < RowFileList.Count + 4; i++)//不含文件部分的的节点靠前
            {
                string filename = Application.StartupPath + "\\Icon\\LeftNav\\" + lstIndex + ".png";
                if (!File.Exists(filename))
                {
                    lstIndex = 4;
                    i--;
                }
                else
                {
                    MenuTreeImg.Images.Add(Image.FromFile(Path.GetFullPath(filename)));
                    lstIndex++;
                }
            }

            // Clearing first keeps a repeat call from adding a second copy of every panel.
            this.xpplMain.Controls.Clear();

            //添加 浏览招标文件
            XPanderPanel panelView = new XPanderPanel();
            panelView.Image = System.Drawing.Image.FromFile(Path.GetFullPath(Application.StartupPath + "\\Icon\\LeftNav\\ZBFileBrowser.png"));
            panelView.Text = (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1 ? "浏览资格预审文件" : "浏览招标文件");
            panelView.ExpandClick += new EventHandler<EventArgs>(Panel_ExpandClick);
            this.xpplMain.Controls.Add(panelView);
            CtlSetter.InitPanderPanel(panelView);

            EpNavListBox lstview = new EpNavListBox();
            lstview.MouseClick += new MouseEventHandler(lstviewview_MouseClick);
            lstview.SetDefaultStyle(panelView);
            panelView.Controls.Add(lstview);

            EpListBoxItem lstitem = new EpListBoxItem();
            lstitem.Text = (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1 ? "浏览资格预审文件" : "浏览招标文件");
            lstitem.Image = MenuTreeImg.Images[0];
            // ShowItem splits every Tag on '*' and reads both halves, so fixed items end with '*'
            // and get an empty FileCatalog.
            lstitem.Tag = ("-104" + '*');
            lstview.Items.Add(lstitem);

            //将招标文件类型按照配置列表中的顺序创建
            RowFileList.RowFilter = "FileCatalog not like '%.%'";
            DataTable RowFileTable = RowFileList.ToTable();
            // An int column makes catalogs sort numerically: "1","2","10" sort as 1,2,10 rather
            // than 1,10,2. A non-numeric catalog fails the conversion.
            RowFileTable.Columns.Add("SortFileCatalog", typeof(int));
            for (int i = 0; i < RowFileTable.Rows.Count; i++)
            {
                DataRow row = RowFileTable.Rows[i];
                row["SortFileCatalog"] = row["FileCatalog"].ToString();
            }
            RowFileList = RowFileTable.DefaultView;
            RowFileList.Sort = "SortFileCatalog";
            // A second, unfiltered view of the same file list; its RowFilter is reset for each
            // group.
            DataView Dvew = TBContext.ProjectFileInfo.GetTBFileForm();
            // Child icons start at list position 4, after the positions used by the fixed items.
            int imgIndex = 4;
            foreach (DataRowView row in RowFileList)
            {
                XPanderPanel panelNew = new XPanderPanel();
                panelNew.Image = System.Drawing.Image.FromFile(Path.GetFullPath(Application.StartupPath + "\\Icon\\LeftNav\\TBFileEdit.png"));
                panelNew.Text = row["FileName"].ToString();
                panelNew.ExpandClick += new EventHandler<EventArgs>(Panel_ExpandClick);
                this.xpplMain.Controls.Add(panelNew);
                CtlSetter.InitPanderPanel(panelNew);

                EpNavListBox lst = new EpNavListBox();
                lst.MouseClick += new MouseEventHandler(lstviewview_MouseClick);
                lst.SetDefaultStyle(panelNew);
                // Example: catalog "2" matches "2.1" and "2.1.1" but not "21.1".
                Dvew.RowFilter = "FileCatalog like '" + row["FileCatalog"] + ".%'";

                foreach (DataRowView Drow in Dvew)
                {
                    lstitem = new EpListBoxItem();
                    lstitem.Text = Drow["FileName"].ToString();
                    lstitem.Image = MenuTreeImg.Images[imgIndex];
                    lstitem.Tag = Drow["DisplayType"].ToString() + '*' + Drow["FileCatalog"].ToString();
                    lst.Items.Add(lstitem);

                    // imgIndex keeps counting across groups, so each child item takes the next
                    // icon in the list.
                    imgIndex++;
                }

                panelNew.Controls.Add(lst);
            }

            //添加 生成投标文件
            XPanderPanel panelProd = new XPanderPanel();
            panelProd.Image = System.Drawing.Image.FromFile(Path.GetFullPath(Application.StartupPath + "\\Icon\\LeftNav\\TBFileGen.png"));
            panelProd.Text = (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1 ? "生成资格送审文件" : "生成投标文件");
            panelProd.ExpandClick += new EventHandler<EventArgs>(Panel_ExpandClick);
            this.xpplMain.Controls.Add(panelProd);
            CtlSetter.InitPanderPanel(panelProd);

            //初始化子项目节点
            EpNavListBox lstProd = new EpNavListBox();
            lstProd.MouseClick += new MouseEventHandler(lstviewview_MouseClick);
            lstProd.SetDefaultStyle(panelProd);
                
            // The clause-association item is added only for this area name.
            if(TBContext.ProjectFileInfo.CurrentProject.AreaName=="DQVelraLin")
            {
                lstitem = new EpListBoxItem();
                lstitem.Text = "条款关联";
                lstitem.Image = MenuTreeImg.Images[4];
                lstitem.Tag = ("-105" + '*');
                lstProd.Items.Add(lstitem);
            }

            //生成投标书
            if (TBContext.ProjectFileInfo.CurrentProject.XMType == "1" && TBContext.ProjectFileInfo.CurrentProject.BiaoDuanType == "1")
            {
                if (TBContext.BasicDB.IsNeedCheckBS && TBContext.ProjectFileInfo.CurrentProject.IsZGYS != 1 && !TBContext.BasicDB.DisableBSCheck)
                {
                    lstitem = new EpListBoxItem();
                    lstitem.Text = "标书检查";
                    lstitem.Image = MenuTreeImg.Images[1];
                    lstitem.Tag = ("-101" + '*');
                    lstProd.Items.Add(lstitem);
                }
                TBContext.ProjectFileInfo.AddBSCheckMenuItem(lstProd);
            }                 
            // The generate item is added after the optional items above, so it comes last in this
            // list.
            lstitem = new EpListBoxItem();
            lstitem.Text = (TBContext.ProjectFileInfo.CurrentProject.IsZGYS == 1 ? "生成资格送审文件" : "生成投标文件");
            lstitem.Image = MenuTreeImg.Images[2];
            lstitem.Tag = ("-100" + '*');
            lstProd.Items.Add(lstitem);

            panelProd.Controls.Add(lstProd);
            // Further panels come from ProjectFileInfo; this form's expand and click handlers are
            // passed in for them.
            TBContext.ProjectFileInfo.AddExternLeftMenuItem(
                this.xpplMain,
                new EventHandler<EventArgs>(Panel_ExpandClick),
                null,
                new MouseEventHandler(lstviewview_MouseClick)
            );
            TBContext.ProjectFileInfo.InitalTopMemuToolBar(TBContext.navToolLeft, TBContext.ucMainMenu);
        }

        /// <summary>
        /// Controls[0] is the browse panel, the first one InitInterface adds; its first item
        /// ("-104*") is shown before the news thread starts.
        /// </summary>
        public override void ShowLoad()
        {
            InitInterface();       
            //默认选择第一项
            ((XPanderPanel)this.xpplMain.Controls[0]).Expand = true;
            ((EpNavListBox)this.xpplMain.Controls[0].Controls[0]).SelectedIndex = 0;
            ShowItem((EpListBoxItem)((EpNavListBox)this.xpplMain.Controls[0].Controls[0]).SelectedItem);

            base.ShowLoad();
            thdNews = new Thread(this.GetNews);
            thdNews.Name = "新闻获取线程";
            thdNews.IsBackground = true;
            thdNews.Start();
        }

        /// <summary>
        /// 处理tree的鼠标单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstviewview_MouseClick(object sender, MouseEventArgs e)
        {
            EpNavListBox lstview = sender as EpNavListBox;
            EpListBoxItem selectedItem = (EpListBoxItem)lstview.SelectedItem;

            if (selectedItem == null)
                return;

            if (OldItem == selectedItem)
                return;

            //显示选中
            lstview.Parent.Tag = selectedItem.Text;
            lstview.Invalidate();
            // When the switch is refused, the list selection and the panel's Tag go back to the
            // item still on screen.
            if (ShowItem(selectedItem) == false)
            {
                lstview.SelectedItems.Clear();
                lstview.SelectedItem = OldItem;
                lstview.Invalidate();
                lstview.Parent.Tag = OldItem.Text;
            }

            // After a switch that went through, the list may have moved its selection during
            // ShowItem; the clicked item is selected again.
            else if (lstview.SelectedItems.Count > 0 && lstview.SelectedItems[0] != selectedItem)
            {
                lstview.SelectedItems.Clear();
                lstview.SelectedItem = selectedItem;
            }

            lstview.Invalidate();
        }

        /// <summary>
        /// 更新显示不同项目相关数据
        /// </summary>
        /// <param name="item"></param>
        private bool ShowItem(EpListBoxItem item)
        {
            string[] resultAry = item.Tag.ToString().Split('*');
            string DisplayType = resultAry[0];
            string FileCatalog = resultAry[1];

            //判断显示类型是否有对应代码
            if (!TBContext.FormTypelst.ContainsKey(DisplayType))
            {
                MsgBox.ShowError("该类型处理页面未实现");
                return false;
            }

            //子系统是否允许离开
            if (oldFrm != null && !oldFrm.OnPrepareClose())
            {
                return false;
            }

            //要创建的类型
            TBContext.CurrentStep = item.Text;
            Type creatType = TBContext.FormTypelst[DisplayType];
            BaseForm frm = Activator.CreateInstance(creatType) as BaseForm;
            // 传递物理窗口
            frm.frmHomeBase = this.frmHomeBase;
            frm.TBContext = TBContext;
            frm.OpenNodeName = item.Text;
            frm.DisplayType = DisplayType;
            frm.FileCatalog = FileCatalog;
            //当前子系统是否允许加载
            if (frm.OnPrepareOpen() == false)
            {
                return false;
            }
            TBContext.CurrentBaseForm = frm;
            // 如果是现场开标，则创建一个窗口，然后显示出来
            if(DisplayType == "M_KaiPingBiao")
            {
                frm.ShowDialog();
                return false;
            }
            oldFrm = frm;
            // The previous child's panel is removed and the new one added; frm.ShowLoad runs after
            // its panel is in place.
            mainDetailPanel.Controls.Clear();
            mainDetailPanel.Controls.Add(frm.GetMailPanel());
            frm.ShowLoad();
            OldItem = item;

            return true;
        }

        /// <summary>
        /// 展开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Panel_ExpandClick(object sender, EventArgs e)
        {
            XPanderPanel currentPanel = sender as XPanderPanel;
            int curIndex = 0;
            if (currentPanel.Tag != null)
            {
                // GetIndex returns the position of the first item whose text matches the saved
                // Tag; without a Tag or a match, index 0 is used.
                curIndex = GetIndex(currentPanel, currentPanel.Tag.ToString());
            }

            // Panels with no list or an empty list are only expanded; no form is shown.
            if (currentPanel.Controls.Count == 0)
                return;
            if (((EpNavListBox)currentPanel.Controls[0]).Items.Count == 0)
                return;

            ((EpNavListBox)currentPanel.Controls[0]).SelectedIndex = curIndex;
            ShowItem((EpListBoxItem)(((EpNavListBox)currentPanel.Controls[0]).Items[curIndex]));
            ((EpNavListBox)currentPanel.Controls[0]).TopIndex = curIndex;
        }

        /// <summary>
        /// Linear search on Text. Example: items A, B, C with text "B" give 1; text "Z" leaves
        /// index at 3, which equals Count, so 0 is returned.
        /// </summary>
        private int GetIndex(XPanderPanel panel, string text)
        {
            int index = 0;
            EpNavListBox list = panel.Controls[0] as EpNavListBox;
            foreach (EpListBoxItem item in list.Items)
            {
                if (item.Text == text)
                {
                    break;
                }
                index++;
            }
            return index < list.Items.Count ? index : 0;
        }

        #region 代码自动生成
        private IContainer components;
        private BSE.Windows.Forms.XPanderPanelList xpplMain;
        private System.Windows.Forms.Panel mainDetailPanel;
        private BSE.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.NotifyIcon notifyIcon1;



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Stops the news thread, even when it is in its hourly sleep, so it never calls PopFrm
            // on a disposed form.
            if (thdNews != null) thdNews.Abort();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.xpplMain = new BSE.Windows.Forms.XPanderPanelList();
            this.mainDetailPanel = new System.Windows.Forms.Panel();
            this.panelLeft = new BSE.Windows.Forms.Panel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.mainPanel.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.White;
            this.mainPanel.Controls.Add(this.mainDetailPanel);
            this.mainPanel.Controls.Add(this.panelLeft);
            this.mainPanel.Size = new System.Drawing.Size(1015, 654);
            // 
            // xpplMain
            // 
            this.xpplMain.BackColor = System.Drawing.Color.White;
            this.xpplMain.CaptionStyle = BSE.Windows.Forms.CaptionStyle.Flat;
            this.xpplMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xpplMain.GradientBackground = System.Drawing.Color.Empty;
            this.xpplMain.Location = new System.Drawing.Point(0, 0);
            this.xpplMain.Name = "xpplMain";
            this.xpplMain.PanelColors = null;
            this.xpplMain.Size = new System.Drawing.Size(203, 654);
            this.xpplMain.TabIndex = 0;
            this.xpplMain.Text = "xPanderPanelList1";
            // 
            // mainDetailPanel
            // 
            this.mainDetailPanel.BackColor = System.Drawing.Color.White;
            this.mainDetailPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainDetailPanel.Location = new System.Drawing.Point(203, 0);
            this.mainDetailPanel.Name = "mainDetailPanel";
            this.mainDetailPanel.Size = new System.Drawing.Size(812, 654);
            this.mainDetailPanel.TabIndex = 0;
            // 
            // panelLeft
            // 
            this.panelLeft.AssociatedSplitter = null;
            this.panelLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelLeft.CaptionFont = new System.Drawing.Font("Segoe UI", 10.5F);
            this.panelLeft.CaptionHeight = 27;
            this.panelLeft.Controls.Add(this.xpplMain);
            this.panelLeft.CustomColors.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(184)))), ((int)(((byte)(184)))), ((int)(((byte)(184)))));
            this.panelLeft.CustomColors.CaptionCloseIcon = System.Drawing.SystemColors.ControlText;
            this.panelLeft.CustomColors.CaptionExpandIcon = System.Drawing.SystemColors.ControlText;
            this.panelLeft.CustomColors.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panelLeft.CustomColors.CaptionGradientEnd = System.Drawing.SystemColors.ButtonFace;
            this.panelLeft.CustomColors.CaptionGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.panelLeft.CustomColors.CaptionSelectedGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.panelLeft.CustomColors.CaptionSelectedGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            this.panelLeft.CustomColors.CaptionText = System.Drawing.SystemColors.ControlText;
            this.panelLeft.CustomColors.CollapsedCaptionText = System.Drawing.SystemColors.ControlText;
            this.panelLeft.CustomColors.ContentGradientBegin = System.Drawing.SystemColors.ButtonFace;
            this.panelLeft.CustomColors.ContentGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.panelLeft.CustomColors.InnerBorderColor = System.Drawing.SystemColors.Window;
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Font = new System.Drawing.Font("宋体", 10F);
            this.panelLeft.ForeColor = System.Drawing.Color.White;
            this.panelLeft.Image = null;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.MinimumSize = new System.Drawing.Size(27, 27);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.PanelStyle = BSE.Windows.Forms.PanelStyle.Office2007;
            this.panelLeft.ShowCaptionbar = false;
            this.panelLeft.ShowTransparentBackground = false;
            this.panelLeft.Size = new System.Drawing.Size(203, 654);
            this.panelLeft.TabIndex = 32;
            this.panelLeft.Text = "向导";
            this.panelLeft.ToolTipTextCloseIcon = null;
            this.panelLeft.ToolTipTextExpandIconPanelCollapsed = "隐藏功能列表";
            this.panelLeft.ToolTipTextExpandIconPanelExpanded = "展开功能列表";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1023, 687);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.Text = "Form1";
            this.VisibleTitle = false;
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.mainPanel.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
