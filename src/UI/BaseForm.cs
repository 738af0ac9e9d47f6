/*
 * Supplies the page base class, whose content lives in mainPanel and is handed to the host through
 * GetMailPanel. The host drives a page through OnPrepareOpen, RunModule, ShowLoad and
 * OnPrepareClose, with RefreshPage re-running ShowLoad. TBContext and frmHomeBase must be set
 * before RunModule or GetPDFPath is called. ModuleBase gives the same entry point to modules that
 * have no form.
 */
using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI
{
    /// <summary>
    /// 页面/模块窗体的基类。页面内容放在 mainPanel 中，由主窗口嵌入显示。
    /// </summary>
    public class BaseForm : Form
    {
        protected Panel mainPanel;

        public BaseForm()
        {
            mainPanel = new Panel();
            mainPanel.Name = "mainPanel";
            mainPanel.Dock = DockStyle.Fill;
            Controls.Add(mainPanel);
        }

        public TBContext TBContext { get; set; }

        public frmHomeBase frmHomeBase { get; set; }

        public string OpenNodeName { get; set; }

        public string DisplayType { get; set; }

        public string FileCatalog { get; set; }

        public bool VisibleTitle { get; set; }

        public bool FileChanged { get; set; }

        /// <summary>
        /// 打开前的准备，false 表示不打开
        /// </summary>
        public virtual bool OnPrepareOpen()
        {
            return true;
        }

        /// <summary>
        /// 离开前的检查，false 表示不允许离开
        /// </summary>
        public virtual bool OnPrepareClose()
        {
            return true;
        }

        /// <summary>
        /// 内容面板放入主窗口后加载页面
        /// </summary>
        public virtual void ShowLoad()
        {
        }

        public Control GetMailPanel()
        {
            return mainPanel;
        }

        /// <summary>
        /// 由模块代码启动：默认在主窗口中显示
        /// </summary>
        public virtual void RunModule(params object[] parameters)
        {
            // The default RunModule needs frmHomeBase to be set; modal modules override it
            // instead.
            frmHomeBase.ShowPage(this);
        }

        /// <summary>
        /// 页面生成的 PDF 路径，没有时为空串
        /// </summary>
        public virtual string GetPDFPath()
        {
            // The result depends on OpenNodeName and FileCatalog being set by whoever opened the
            // page.
            return TBContext.ProjectFileInfo.GetPDFFile(OpenNodeName, FileCatalog);
        }

        /// <summary>
        /// 数据变化后重新加载页面
        /// </summary>
        public virtual void RefreshPage()
        {
            // Because a refresh simply calls ShowLoad again, ShowLoad overrides must cope with
            // being called more than once.
            ShowLoad();
        }
    }

    /// <summary>
    /// 不带窗体的模块
    /// </summary>
    public class ModuleBase
    {
        public TBContext TBContext { get; set; }

        public frmHomeBase frmHomeBase { get; set; }

        public virtual void RunModule(params object[] parameters)
        {
        }
    }
}
