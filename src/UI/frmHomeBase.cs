/*
 * Main window that builds the File and Tools menus, an empty toolbar, a status bar with a progress
 * bar, and a content panel that holds one page at a time. Menu items call OpenFormByModuleCode,
 * which looks the code up in TBContext.FormTypelst and creates that type. A BaseForm runs only
 * after OnPrepareOpen approves; any other type runs as a ModuleBase. Progress events raised on
 * TBContext are marshalled to the UI thread and drive the status bar. Closing runs the
 * close-project module and is cancelled while a project remains open.
 */
using System;
using System.Windows.Forms;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI
{
    /// <summary>
    /// 主窗口：菜单启动各模块，工程窗口嵌入在内容区
    /// </summary>
    public class frmHomeBase : Form
    {
        private readonly Panel content;
        private readonly ToolStripProgressBar progressBar;
        private readonly ToolStripStatusLabel statusLabel;

        public frmHomeBase(TBContext context)
        {
            TBContext = context;
            Text = "投标文件制作工具";
            Width = 1100;
            Height = 760;
            StartPosition = FormStartPosition.CenterScreen;

            content = new Panel { Dock = DockStyle.Fill };
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("文件");
            AddItem(file, "新建", "M_NewFile", null);
            AddItem(file, "打开", "M_OpenFile", null);
            AddItem(file, "关闭", "M_CloseProj", null);
            AddItem(file, "备份", "M_GetBKFile", null);
            ToolStripMenuItem tools = new ToolStripMenuItem("工具");
            AddItem(tools, "导出招标文件内容", "M_ExpZBFile", "ZB");
            AddItem(tools, "导出答疑文件内容", "M_ExpZBFile", "DY");
            AddItem(tools, "导出招标清单", "M_ExpQD", null);
            AddItem(tools, "获取会员信息", "M_GetHYInfo", null);
            menu.Items.Add(file);
            menu.Items.Add(tools);
            ToolStrip toolbar = new ToolStrip();
            StatusStrip status = new StatusStrip();
            statusLabel = new ToolStripStatusLabel("就绪");
            progressBar = new ToolStripProgressBar { Visible = false };
            status.Items.Add(statusLabel);
            status.Items.Add(progressBar);

            // The last-added control docks first, so the status bar takes the bottom, the menu the
            // top, the toolbar the strip under it, and the content fills the rest.
            Controls.Add(content);
            Controls.Add(toolbar);
            Controls.Add(menu);
            Controls.Add(status);
            MainMenuStrip = menu;
            context.ucMainMenu = menu;
            context.navToolLeft = toolbar;
            context.InitProcessBar += Context_InitProcessBar;
            context.DoProcess += Context_DoProcess;
            context.ProcessEnd += Context_ProcessEnd;
            FormClosing += delegate (object sender, FormClosingEventArgs e)
            {
                // 退出前关闭工程，工作目录只在非法关闭时留下
                if (TBContext.IsOpened)
                {
                    OpenFormByModuleCode("M_CloseProj");
                    // If the project is still open after the close module has run, closing is
                    // cancelled and the window stays.
                    e.Cancel = TBContext.IsOpened;
                }
            };
        }

        public TBContext TBContext { get; private set; }

        /// <summary>
        /// 当前嵌入显示的页面
        /// </summary>
        public BaseForm CurrentPage { get; private set; }

        private void AddItem(ToolStripMenuItem parent, string text, string code, string arg)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            // Each closure captures its own code and arg, so two items can share a module code
            // with different args, as the two export items do with ZB and DY.
            item.Click += delegate { OpenFormByModuleCode(code, arg); };
            parent.DropDownItems.Add(item);
        }

        public void OpenFormByModuleCode(string moduleCode)
        {
            OpenFormByModuleCode(moduleCode, null);
        }

        /// <summary>
        /// 按模块代码启动模块；模块出错时提示并记日志，主窗口继续
        /// </summary>
        public void OpenFormByModuleCode(string moduleCode, string arg)
        {
            try
            {
                RunModule(moduleCode, arg);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("模块 " + moduleCode + " 出错:", ex);
                MsgBox.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 按模块代码创建注册的类并启动；给出参数时用带 string 参数的构造函数
        /// </summary>
        private void RunModule(string moduleCode, string arg)
        {
            Type type;
            // An unregistered code shows a not-implemented notice instead of throwing.
            if (!TBContext.FormTypelst.TryGetValue(moduleCode, out type))
            {
                MsgBox.ShowInformation("该功能尚未实现（" + moduleCode + "）！");
                return;
            }
            // The string constructor is used only when arg is non-null and the type declares a
            // public one; otherwise the parameterless one is used, and arg still reaches
            // RunModule.
            object module = arg != null && type.GetConstructor(new Type[] { typeof(string) }) != null
                ? Activator.CreateInstance(type, arg)
                : Activator.CreateInstance(type);
            BaseForm frm = module as BaseForm;
            if (frm != null)
            {
                frm.TBContext = TBContext;
                frm.frmHomeBase = this;
                // OnPrepareOpen returning false stops the module before it runs.
                if (!frm.OnPrepareOpen())
                {
                    return;
                }
                frm.RunModule(arg);
                return;
            }
            // A type that is neither a BaseForm nor a ModuleBase makes this cast throw, which
            // OpenFormByModuleCode reports.
            ModuleBase plain = (ModuleBase)module;
            plain.TBContext = TBContext;
            plain.frmHomeBase = this;
            plain.RunModule(arg);
        }

        /// <summary>
        /// 把页面的内容面板放入主窗口并加载
        /// </summary>
        public void ShowPage(BaseForm frm)
        {
            content.Controls.Clear();
            // The page's panel is attached before ShowLoad, so loading happens with the panel
            // already in the window.
            content.Controls.Add(frm.GetMailPanel());
            CurrentPage = frm;
            frm.ShowLoad();
        }

        /// <summary>
        /// 移除当前页面
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The embedded page is disposed only on explicit disposal, not from the finalizer
                // path.
                ClosePage();
            }
            base.Dispose(disposing);
        }

        public void ClosePage()
        {
            // Controls are removed before the page is disposed, so its panel leaves the window
            // first.
            content.Controls.Clear();
            if (CurrentPage != null)
            {
                CurrentPage.Dispose();
                CurrentPage = null;
            }
        }

        private void Context_InitProcessBar(object sender, ProcessEventArgs e)
        {
            if (InvokeRequired)
            {
                // Progress can be raised from a worker thread; Invoke re-runs this handler on the
                // UI thread and blocks the caller until it finishes.
                Invoke(new TBContext.ProcessHandler(Context_InitProcessBar), sender, e);
                return;
            }
            progressBar.Minimum = e.Min;
            progressBar.Maximum = e.Max;
            progressBar.Value = e.Min;
            progressBar.Visible = true;
            statusLabel.Text = e.Caption;
        }

        private void Context_DoProcess(object sender, ProcessEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new TBContext.ProcessHandler(Context_DoProcess), sender, e);
                return;
            }
            progressBar.Visible = true;
            // Setting Value outside Minimum..Maximum throws, so the value is clamped; for example,
            // 150 on a 0-100 bar shows 100.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, (int)e.Value));
            statusLabel.Text = e.Caption;
            // DoEvents lets the window repaint while work runs on the UI thread, and it also
            // handles pending input such as clicks during that time.
            Application.DoEvents();
        }

        private void Context_ProcessEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(Context_ProcessEnd), sender, e);
                return;
            }
            // Hiding the bar and resetting the label returns the status bar to its idle state.
            progressBar.Visible = false;
            statusLabel.Text = "就绪";
        }
    }
}
