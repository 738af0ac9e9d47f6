/*
 * Supplies the base dialog in which the bidder confirms the tender opening items held in KBYLB. A
 * subclass's Load handler builds and binds KBYLB, and OnLoad then decides which value cells stay
 * locked. OK first checks for empty and numeric values, then compares with the priced bill (file
 * type 330) through CompareTBBJ. It sets DialogResult to OK only when both checks pass. The base
 * Load handler sets OK at once, which ends the dialog without user input when no subclass replaces
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic.@global;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 标书信息确认（开标一览表各项）：各省的子类建立 KBYLB 并检查，确定后交给投标文件生成
    /// </summary>
    public class BiaoShuInfoConfirm : Form
    {
        protected DataGridView dataGridView1;
        protected Label label1;
        protected PageBrowser webBrowser1;
        protected Button btnOK;
        protected DataTable KBYLB;

        public BiaoShuInfoConfirm()
        {
            Text = "标书信息确认";
            ClientSize = new Size(350, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Manual placement means the dialog opens at its Location value instead of being
            // centred.
            StartPosition = FormStartPosition.Manual;
            label1 = new Label { Text = "请确认以下开标信息：", Dock = DockStyle.Top, Height = 40, ForeColor = Color.Red };
            dataGridView1 = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "开标项", DataPropertyName = "key", ReadOnly = true, Width = 110 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "内容", DataPropertyName = "value", ReadOnly = true, Width = 160 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "单位", DataPropertyName = "keyExt", ReadOnly = true, Width = 60 });
            webBrowser1 = new PageBrowser { Visible = false, ScriptErrorsSuppressed = true };
            btnOK = new Button { Text = "确定" };
            // Only Cancel carries a DialogResult; OK closes the dialog through btnOK_Click when
            // validation passes.
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(dataGridView1);
            Controls.Add(label1);
            Controls.Add(buttons);
            Controls.Add(webBrowser1);
            CancelButton = btnCancel;
            Load += BiaoShuInfoConfirm_Load;
            btnOK.Click += btnOK_Click;
        }

        public TBContext TBContext { get; set; }

        /// <summary>
        /// 确认后的开标项（列 key、Type、value、AttributeBeiZhu、keyExt、Attribute）
        /// </summary>
        public DataTable KBYLBTable
        {
            get { return KBYLB; }
        }

        /// <summary>
        /// Mono 中只读列的单元格即使本身设为可写也不能编辑：各省建好开标项后，
        /// 内容列改为可写，原来只读的单元格逐个设为只读
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load first, so the subclass handlers have already bound the rows
            // when the loop below records the read-only cells.
            base.OnLoad(e);
            List<DataGridViewCell> readOnly = new List<DataGridViewCell>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Cells[1].ReadOnly)
                {
                    readOnly.Add(row.Cells[1]);
                }
            }
            // For example, if row 0's value cell was read-only and row 1's was not, row 0 stays
            // locked and row 1 becomes editable.
            dataGridView1.Columns[1].ReadOnly = false;
            foreach (DataGridViewCell cell in readOnly)
            {
                cell.ReadOnly = true;
            }
        }

        /// <summary>
        /// 各省建立开标项；框架本身没有开标项来源，直接确认
        /// </summary>
        protected virtual void BiaoShuInfoConfirm_Load(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 空项（备注除外）和数值项检查，再与清单比较，都通过才确认
        /// </summary>
        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            string strerr = "";
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                // Each row must be bound to a DataRowView, so KBYLB has to be the grid's data
                // source through a DataTable or DataView.
                DataRowView drv = (DataRowView)dataGridView1.Rows[i].DataBoundItem;
                string key = drv["key"].ToString();
                // Convert.ToString turns a null cell into an empty string, so a never-filled cell
                // counts as empty.
                string text = Convert.ToString(dataGridView1[1, i].Value).Trim();
                // Items whose key contains 备注 may be left empty; an empty remark also skips the
                // numeric check.
                if (text == "" && !key.Contains("备注"))
                {
                    strerr += "还有未填项:" + key + ",请先填写完毕！\r\n";
                }
                else if (drv["Type"].ToString() == "0")
                {
                    strerr += NumVer(ref text, key);
                    dataGridView1[1, i].Value = text;
                }
            }
            // All problems are collected and shown in one message, and the dialog stays open.
            if (strerr != "")
            {
                MsgBox.ShowInformation(strerr);
                return;
            }
            if (!CompareTBBJ())
            {
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 开标项与已标价清单（文件类型 330）中对应属性（GetQDHashTable）比较，不一致时提示并返回 false
        /// </summary>
        public virtual bool CompareTBBJ()
        {
            string name;
            byte[] bill = TBContext.ProjectFileInfo.GetFileByFileType("330", out name);
            // Without a type 330 file the comparison is skipped and the check passes.
            if (bill == null)
            {
                return true;
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, the XML load does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            using (MemoryStream stream = new MemoryStream(bill))
            {
                doc.Load(stream);
            }
            Dictionary<string, string[]> map = GetQDHashTable();
            string errors = "";
            foreach (DataRow row in KBYLB.Rows)
            {
                string key = row["key"].ToString();
                // Only keys listed in GetQDHashTable are compared. 投标报价 has a page id but no bill
                // entry, so it is never compared.
                if (map.ContainsKey(key))
                {
                    string billValue = GetQDAttributeValue(key, doc, map[key]);
                    // The comparison is exact text, so "1234.50" against "1234.5" is reported. A
                    // missing node or attribute yields an empty string, which also mismatches any
                    // filled value.
                    if (billValue != row["value"].ToString())
                    {
                        errors += "\n标书信息确认中" + key + "为：" + row["value"] + "，清单中为：" + billValue;
                    }
                }
            }
            if (errors != "")
            {
                MsgBox.ShowWarning("存在以下问题：" + errors + "\n请修改后再生成!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 项目经理检查：框架不比较，各省覆盖
        /// </summary>
        public virtual bool CompareXMJL()
        {
            return true;
        }

        /// <summary>
        /// 开标项名称 → 投标函页面中的元素 id
        /// </summary>
        protected virtual Dictionary<string, string> GetDictionary()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("投标总价", "Ept_Tbzj");
            // Both price names lead to the same page element.
            map.Add("投标报价", "Ept_Tbzj");
            map.Add("工期", "Ept_Gq");
            map.Add("质量承诺", "Ept_Zlcn");
            map.Add("项目经理", "Ept_Xmjl");
            map.Add("投标保证金", "Ept_Bzj");
            return map;
        }

        /// <summary>
        /// 开标项名称 → 清单中的 { 结点路径, 属性 }
        /// </summary>
        protected virtual Dictionary<string, string[]> GetQDHashTable()
        {
            Dictionary<string, string[]> map = new Dictionary<string, string[]>();
            // The path is relative to the document node, so it matches only when the root element
            // is JingJiBiao.
            map.Add("投标总价", new string[] { "JingJiBiao/TouBiaoXx", "Tbzj" });
            map.Add("工期", new string[] { "JingJiBiao/TouBiaoXx", "Gq" });
            map.Add("投标保证金", new string[] { "JingJiBiao/TouBiaoXx", "Bzj" });
            map.Add("质量承诺", new string[] { "JingJiBiao/TouBiaoXx", "Zlcn" });
            map.Add("项目经理", new string[] { "JingJiBiao/TouBiaoXx", "Xmjl" });
            return map;
        }

        /// <summary>
        /// 数值项：去掉千分位后须为数字，不是时返回提示行
        /// </summary>
        protected string NumVer(ref string text, string keyName)
        {
            // Both ASCII and full-width commas are removed. Invariant culture makes "." the
            // decimal point, and NumberStyles.Number allows a sign and surrounding spaces, so
            // "-1,234.5" passes and "12a" fails.
            text = text.Trim().Replace(",", "").Replace("，", "");
            decimal value;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
            {
                return keyName + "必须为数字！\r\n";
            }
            return "";
        }

        /// <summary>
        /// 开标项对应的页面元素 id，没有对应时为空串
        /// </summary>
        protected string GetHtmlAttribute(string keyNameOrKeyType)
        {
            Dictionary<string, string> map = GetDictionary();
            // The map is rebuilt on every call, so an override of GetDictionary takes effect here
            // at once.
            return map.ContainsKey(keyNameOrKeyType) ? map[keyNameOrKeyType] : "";
        }

        /// <summary>
        /// 清单中 nodeAndAttr[0] 结点的 nodeAndAttr[1] 属性，没有时为空串
        /// </summary>
        protected string GetQDAttributeValue(string keyName, XmlDocument doc, string[] nodeAndAttr)
        {
            XmlNode node = doc.SelectSingleNode(nodeAndAttr[0]);
            // Both a missing node and a missing attribute give an empty string instead of an
            // exception.
            if (node == null || node.Attributes[nodeAndAttr[1]] == null)
            {
                return "";
            }
            return node.Attributes[nodeAndAttr[1]].Value;
        }
    }
}
