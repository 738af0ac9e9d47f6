/*
 * Shows the EconHWQingDanCS goods list for the bidder to fill in. ShowLoad reloads the table
 * ordered by ID and binds it. The first FirstBidColumn columns are read-only tender data and the
 * rest are editable. OnPrepareClose commits pending edits and saves the table through
 * SaveHWQingDan before the page may be left.
 */
using System.Data;
using System.Windows.Forms;

namespace TorveRex.UI.FormDraw
{
    /// <summary>
    /// 货物清单：招标的货物清单（EconHWQingDanCS），投标人填写产地、单价、合价、制造商、品牌与投标参数，离开页面时保存
    /// </summary>
    public class frmHWQD : BaseForm
    {
        /// <summary>
        /// The first entry of each pair is both the grid column name and the bound data column; the
        /// second is the header text.
        /// </summary>
        private static readonly string[,] columns =
        {
            { "realxh", "序号" }, { "DanWeiGcName", "单位工程" }, { "QDNO", "清单编号" }, { "BookMarkName", "名称" }, { "GuiGe", "规格型号" },
            { "danwei", "单位" }, { "Count", "数量" }, { "ZBReMark", "备注" }, { "ChanDi", "产地" }, { "DanJia", "单价" },
            { "TBTotal", "合价" }, { "ZZShName", "制造商" }, { "PinPai", "品牌" }, { "TBCanShu", "投标参数" },
        };

        /// <summary>
        /// 投标人填写的第一列
        /// </summary>
        private const int FirstBidColumn = 8;

        protected DataGridView dgvHWQD;
        private DataTable table;

        public frmHWQD()
        {
            dgvHWQD = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                // With FirstBidColumn at 8, columns 0 to 7 (up to 备注) are locked, and 产地 onward
                // can be edited.
                dgvHWQD.Columns.Add(new DataGridViewTextBoxColumn { Name = columns[i, 0], DataPropertyName = columns[i, 0], HeaderText = columns[i, 1], ReadOnly = i < FirstBidColumn });
            }
            mainPanel.Controls.Add(dgvHWQD);
        }

        public override void ShowLoad()
        {
            table = TBContext.ProjectFileInfo.ExecuteDataView("select * from EconHWQingDanCS order by ID").Table;
            dgvHWQD.DataSource = table;
        }

        public override bool OnPrepareClose()
        {
            // If ShowLoad never ran, there is no table and nothing is saved.
            if (table != null)
            {
                dgvHWQD.EndEdit();
                // EndEdit commits the cell, and EndCurrentEdit then pushes the row edit into the
                // DataTable, so the last typed value is included in the save.
                BindingContext[table].EndCurrentEdit();
                TBContext.ProjectFileInfo.SaveHWQingDan(table);
            }
            return base.OnPrepareClose();
        }
    }
}
