using System;
using System.Data;
using System.Windows.Forms;
using TorveRex.Bizlogic.Component;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 浏览招标文件（各轮次的招标文件、答疑文件）
    /// </summary>
    public class frmViewZBFile : BaseForm
    {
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
            panContent = new Panel();
            tvZBFile = new TreeView();
            dlgDYFile = new OpenFileDialog();
            toolbtnExpQD = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripSeparator2 = new ToolStripSeparator();
            linkImportDY = new LinkLabel();
        }

        protected virtual void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            throw new NotImplementedException();
        }

        protected virtual void toolbtnImportDY_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        protected void InitFileShowCtl(string fileType, string url)
        {
            throw new NotImplementedException();
        }

        protected void InitPBBFPanel()
        {
            throw new NotImplementedException();
        }

        protected void InitDownLoadFile()
        {
            throw new NotImplementedException();
        }

        protected void BindTuZhiTree(DataView cadRows, TreeNode parent, int zbdyTimes)
        {
            throw new NotImplementedException();
        }
    }
}
namespace LorroLin.ViewZBFile
{
    /// <summary>
    /// 评标办法
    /// </summary>
    public class PBBFPanel : UserControl
    {
        public void InitData(string pbzbXmlPath)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// 文件下载
    /// </summary>
    public class DownLoadFilePanel : UserControl
    {
        public string downFilePath { get; set; }
    }

    /// <summary>
    /// 招标基本信息
    /// </summary>
    public class ZBInfor : UserControl
    {
        protected DataGridView dgvList;

        public ZBInfor()
        {
            dgvList = new DataGridView();
            Load += ZBInfor_Load;
        }

        public TorveRex.Bizlogic.@global.TBContext TBContext { get; set; }

        public virtual void ZBInfor_Load(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
