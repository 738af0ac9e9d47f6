/*
 * Enterprise information page that builds one row per first-level NetZiLiao item. Each row has a
 * link that opens the province's picker with a filter from Where, and a label listing the names
 * already chosen. A picker closed with OK rebuilds the whole page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.Bizlogic;

namespace TorveRex.UI.HyZhiLiao
{
    /// <summary>
    /// 企业资料页：招标文件要求的每项会员资料（NetZiLiao 第一级）一行，点击后挑选，右边是已挑选的记录
    /// </summary>
    [TBUI("5")]
    [TBUI("6")]
    [TBUI("7")]
    [TBUI("14")]
    [TBUI("23")]
    public class QyZiLiaoPage : BaseForm
    {
        public override void ShowLoad()
        {
            // ShowLoad is also called after each pick, so existing rows are removed before they
            // are rebuilt.
            mainPanel.Controls.Clear();
            mainPanel.AutoScroll = true;
            int top = 15;
            foreach (DataRowView row in TBContext.ProjectFileInfo.ExecuteDataView("select CLBM,CLMC from NetZiLiao where Depth=1 order by ID"))
            {
                // A per-row local keeps each link's click handler bound to its own code.
                string clbm = row["CLBM"].ToString();
                LinkLabel link = new LinkLabel { Text = row["CLMC"].ToString() };
                link.SetBounds(15, top, 160, 20);
                link.LinkClicked += delegate { Pick(clbm); };
                Label chosen = new Label { Text = Chosen(clbm), Name = clbm };
                chosen.SetBounds(180, top, 560, 20);
                mainPanel.Controls.Add(link);
                mainPanel.Controls.Add(chosen);
                top += 28;
            }
        }

        private void Pick(string clbm)
        {
            using (ZhiLiaoSelector2 selector = ProvinceTypes.Create<ZhiLiaoSelector2>())
            {
                selector.TBContext = TBContext;
                selector.CLBM = clbm;
                selector.tbwhere = Where(clbm);
                if (selector.ShowDialog() == DialogResult.OK)
                {
                    ShowLoad();
                }
            }
        }

        /// <summary>
        /// 只挑当前身份类型下载的资料（单位键为"Guid★身份类型"）；企业业绩只挑企业自己的（MyType 0），人员业绩由人员挑选
        /// </summary>
        private string Where(string clbm)
        {
            // Where returns an extra condition to append after existing WHERE clauses.
            string type = TBContext.ProjectFileInfo.CurrentProject.DanWeType;
            string own = clbm == "A5" ? " and MyType=0" : "";
            if (string.IsNullOrEmpty(type))
            {
                return own;
            }
            // A non-empty type must parse as an integer, e.g. "2" gives "and danweiguid like
            // '%★2'", while code A0 filters on Guid instead.
            return "and " + (clbm == "A0" ? "Guid" : "danweiguid") + " like '%★" + int.Parse(type) + "'" + own;
        }

        private string Chosen(string clbm)
        {
            string table = HyZhiLiaoManage.GetTableName(clbm);
            // Codes with no mapped table show no chosen list.
            if (table == "")
            {
                return "";
            }
            List<string> names = new List<string>();
            foreach (DataRowView row in TBContext.ProjectFileInfo.ExecuteDataView("select " + HyZhiLiaoManage.GetNameColumn(table) + " from " + table + " where IsNode=0 and IsChoose=true " + Where(clbm)))
            {
                names.Add(row[0].ToString());
            }
            // Chosen names are joined with 、.
            return names.Count == 0 ? "（未挑选）" : string.Join("、", names);
        }
    }
}
