/*
 * Imports enterprise data sets, delivered as XML, into project tables inside a fixed dialog whose
 * login, identity list and download flow come from subclasses. Each category importer calls
 * LoadSection. LoadSection finds one /ZhengType/Main section by its Type code and takes the unit's
 * old rows via TakeHYRows. It then builds new rows with NewRow and a per-category column mapping,
 * and writes them with InsertBatch. A row chosen before stays chosen when its Guid and MC pair
 * returns, and GetDBValue copies its user-entered columns back. TBContext_DoProcess drives the
 * progress bar, and the OK handler closes the dialog only once the bar reaches its maximum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Alvorio.Data;
using TorveRex.Bizlogic;
using TorveRex.UI;

namespace LorroLin
{
    /// <summary>
    /// 从会员库下载企业资料：选择身份类型，确定后下载并替换工程库的 Qy* 表（保留原来的挑选）。
    /// 登录、身份类型和下载的流程由省份子类提供；本类提供窗体和各资料类别的通用导入。
    /// </summary>
    public abstract class GetHuiYuanInfo : BaseForm
    {
        public enum Sys_DanWeiType
        {
            施工企业 = 13,
            监理企业 = 14
        }

        /// <summary>
        /// 下载时由原记录带到新记录的只是用户自己填的内容；这些列由下载决定
        /// </summary>
        private static readonly string[] Structural = { "Id", "Guid", "danweiguid", "danweiname", "mc", "Type", "IsNode", "IsChoose", "MyType", "FileId", "FileGuid" };

        /// <summary>
        /// These three start empty; whatever they hold when GetExtProjectInfor runs is sent as the
        /// last three arguments of its web-service call.
        /// </summary>
        protected string CertSN = "";
        protected string LoginID = "";
        protected string BiaoShuDogNum = "";
        /// <summary>
        /// The OK handler reads progressBar to decide whether to close the dialog.
        /// </summary>
        protected ProgressBar progressBar;
        /// <summary>
        /// panUserList fills the 身份类型 group box, so identity options a subclass adds to it appear
        /// there.
        /// </summary>
        protected Panel panUserList;
        protected Button btnOk;
        protected Button btnClose;

        public GetHuiYuanInfo()
        {
            Text = "获取会员库企业信息";
            ClientSize = new Size(480, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            GroupBox group = new GroupBox { Text = "身份类型" };
            group.SetBounds(12, 8, 456, 80);
            panUserList = new Panel { Dock = DockStyle.Fill };
            group.Controls.Add(panUserList);
            progressBar = new ProgressBar();
            progressBar.SetBounds(12, 98, 456, 18);
            btnOk = new Button { Text = "确定" };
            btnOk.SetBounds(298, 130, 80, 28);
            btnClose = new Button { Text = "关闭" };
            btnClose.SetBounds(388, 130, 80, 28);
            mainPanel.Controls.AddRange(new Control[] { group, progressBar, btnOk, btnClose });
            // Wired here so the subclass's override of the abstract load handler runs each time
            // the form loads.
            Load += GetHuiYuanInfo_Load;
            btnOk.Click += delegate
            {
                // Do runs synchronously, and the check below reads the bar afterwards. A new
                // ProgressBar starts at value 0 with maximum 100, so if Do never moves the bar to
                // its maximum the dialog stays open.
                Do();
                // 进度走完（获取成功或失败）后关闭；未选身份或可重试时留在窗口
                if (progressBar.Value == progressBar.Maximum)
                {
                    Close();
                }
            };
            btnClose.Click += delegate { Close(); };
        }

        /// <summary>
        /// 以对话框显示
        /// </summary>
        public override void RunModule(params object[] parameters)
        {
            // parameters are ignored; the dialog is modal, with the home form as owner.
            ShowDialog(frmHomeBase);
        }

        public abstract void GetHuiYuanInfo_Load(object sender, EventArgs e);

        protected abstract void Do();

        protected abstract void QyXinYongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db);

        protected abstract void QyRyListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "");

        protected abstract void QyYeJiInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, string MyType, DB db);

        protected abstract void QyZaiJianXMInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db);

        protected abstract void QySuSongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db);

        /// <summary>
        /// 项目经理（A1）→ QyPMList；给出 myType 时只替换该类别
        /// </summary>
        public virtual void QyPMListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "")
        {
            // Each Fill pair is column=child element: "Pmname=PMName" puts the text of the item's
            // <PMName> child, or an empty string if it is absent, into dr["Pmname"]. MC keeps the
            // section's mc attribute from NewRow, so while that attribute is unchanged a previous
            // choice is kept whenever the PMGuid matches.
            LoadSection(xdoc, "A1", "QyPMList", strCurrDWGuid, strCurrDWName, db, myType, c => GetNodeValue(c, "PMGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "Pmname=PMName", "PmAge=PMAge", "PmSFZH=PMIDCardNo", "PmZhiChen=ZhiCheng", "PmZhiWu=ZhiWu", "PmJZSlevel=PMZheng", "PmXueLi=XueLi", "PmZhuanYe=StudyZy");
            });
        }

        /// <summary>
        /// 企业信誉（A7）第一类（MyType 0）→ QyXinYuList：HJItem 为获奖，其余为证书
        /// </summary>
        protected virtual void QyXinYuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Items are told apart by element name: an HJItem uses HJGuid and HJName, and any
            // other element uses ZhengGuid and ZhengShuName. MC is set from that name before the
            // choice check in LoadSection, so a renamed item loses its earlier choice even when
            // its Guid is the same. MyType "0" is passed to TakeHYRows and stored in each new row.
            LoadSection(xdoc, "A7", "QyXinYuList", strCurrDWGuid, strCurrDWName, db, "0", c => GetNodeValue(c, c.Name == "HJItem" ? "HJGuid" : "ZhengGuid"), delegate (XmlNode c, DataRow dr)
            {
                dr["MC"] = GetNodeValue(c, c.Name == "HJItem" ? "HJName" : "ZhengShuName");
                dr["iszhengshu"] = 0;
                Fill(c, dr, "AwardProject=AwardProject", "HuoJiangDate=AwardDate");
            });
        }

        /// <summary>
        /// 安全生产考核人员（A2）→ QyAQSCList
        /// </summary>
        protected void QyAQSCInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // With an empty myType, MyType keeps the column default; items are keyed by AQRYGuid.
            LoadSection(xdoc, "A2", "QyAQSCList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "AQRYGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "RYName=AQRYName", "RYAge=AQRYAge", "RYZhiWu=ZhiWu", "RYZhiChen=ZhiCheng", "HeGeZhengType=HeGeZhengType");
            });
        }

        /// <summary>
        /// 注册执业人员（A4）→ QyZCZJSList
        /// </summary>
        protected void QyZCZJSInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Keyed by ZCZJSGuid; each of the four columns is empty when its child element is
            // missing.
            LoadSection(xdoc, "A4", "QyZCZJSList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "ZCZJSGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "Name=ZCZJSName", "ZhiYeZiGe=ZhiYeZiGe", "FaZhengJiGuan=FaZhengJiGuan", "ZhiYeJiGou=ZhiYeJiGou");
            });
        }

        /// <summary>
        /// 财务状况（A6）→ QyCaiWuList
        /// </summary>
        protected void QyCaiWuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // ReMark receives the item's BeiZhu child, and Year the Year child.
            LoadSection(xdoc, "A6", "QyCaiWuList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "CWGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "Year=Year", "ReMark=BeiZhu");
            });
        }

        /// <summary>
        /// 其他证件（A10）→ QyQiTaList
        /// </summary>
        protected void QyQiTaInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // The certificate number goes into BeiZhu and EndDate into yxq, both as plain text.
            LoadSection(xdoc, "A10", "QyQiTaList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "ZhengGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "ZhengName=ZhengShuName", "BeiZhu=ZhengShuNo", "yxq=EndDate");
            });
        }

        /// <summary>
        /// 总监理工程师（A11）→ QyZJLGCSList
        /// </summary>
        protected void QyZJLZGInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            LoadSection(xdoc, "A11", "QyZJLGCSList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "ZJLGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "Name=ZJLName", "Age=Age", "ZhiWu=ZhiWu", "ZhiChen=ZhiChen");
            });
        }

        /// <summary>
        /// 其他投标材料证明（A12）→ QyQtTBCLZMList，名称为证明的名称
        /// </summary>
        protected void QyQiTaZhengMingInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // MC is overwritten with the proof's name, so, as in the A7 category, an earlier
            // choice survives only when both ZMGuid and that name are unchanged.
            LoadSection(xdoc, "A12", "QyQtTBCLZMList", strCurrDWGuid, strCurrDWName, db, "", c => GetNodeValue(c, "ZMGuid"), delegate (XmlNode c, DataRow dr)
            {
                Fill(c, dr, "MC=ZhengMingName", "ReMark=BeiZhu");
            });
        }

        /// <summary>
        /// 其余类别：工程库中没有对应的表，不保存
        /// </summary>
        protected void QyOtherInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
        }

        /// <summary>
        /// 企业的扩展信息（会员库 GetExtProjectInfor）存入工程扩展信息
        /// </summary>
        protected void GetExtProjectInfor(string strMD5Volidata)
        {
            // The validation string, a fixed literal, an empty string and the three login fields
            // are sent in that order. The reply is turned into text and parsed;
            // XmlDocument.LoadXml throws on an empty or malformed reply, and then nothing is
            // saved.
            object reply = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetExtProjectInfor", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, BiaoShuDogNum);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Convert.ToString(reply));
            // Each Item element becomes one extended-info entry; GetAttribute gives an empty
            // string for a missing Key or Value attribute.
            foreach (XmlElement item in doc.SelectNodes("/ExtProjectInfor/Item"))
            {
                TBContext.ProjectFileInfo.SaveProjectExInfor(item.GetAttribute("Key"), item.GetAttribute("Value"));
            }
        }

        /// <summary>
        /// 表中符合条件且已挑选的行，每行为 keyColumns 各列的值以逗号连接
        /// </summary>
        protected ArrayList GetIsChooseGuidlst(string tableName, string keyColumns, string where, DB db)
        {
            ArrayList keys = new ArrayList();
            // The caller's where clause is wrapped in parentheses so that an OR inside it cannot
            // bypass the IsChoose condition. Example: keyColumns "Guid,MC" and one chosen row (g1,
            // 资质) add the string "g1,资质"; a DBNull value becomes an empty part.
            foreach (DataRowView row in db.ExecuteDataView("select " + keyColumns + " from " + tableName + " where (" + where + ") and IsChoose=true"))
            {
                List<string> values = new List<string>();
                foreach (object value in row.Row.ItemArray)
                {
                    values.Add(value.ToString());
                }
                keys.Add(string.Join(",", values));
            }
            return keys;
        }

        /// <summary>
        /// 从原记录中找 keyColumn 相同的一行，把新记录没有的内容（用户填写的）带过来
        /// </summary>
        protected void GetDBValue(DataView dv, string keyColumn, DataRow dr)
        {
            // Only the first old row whose key text equals dr's is used, and later duplicates are
            // ignored; with no match, dr is left unchanged.
            foreach (DataRowView old in dv)
            {
                if (old[keyColumn].ToString() != dr[keyColumn].ToString())
                {
                    continue;
                }
                foreach (DataColumn col in dv.Table.Columns)
                {
                    // Structural columns are compared without regard to case, so "mc" also
                    // excludes MC; columns that dr's table lacks are skipped.
                    if (Array.Exists(Structural, s => s.Equals(col.ColumnName, StringComparison.OrdinalIgnoreCase)) || !dr.Table.Columns.Contains(col.ColumnName))
                    {
                        continue;
                    }
                    // The old value goes only into an empty cell, so anything the download filled
                    // in wins. Example: a new ReMark "" with an old one of "见附件" becomes "见附件",
                    // while a new "A" stays "A".
                    if (dr[col.ColumnName].ToString() == "" && old[col.ColumnName].ToString() != "")
                    {
                        dr[col.ColumnName] = old[col.ColumnName];
                    }
                }
                return;
            }
        }

        /// <summary>
        /// 记录下名为 name 的子节点的文字，没有时为空串
        /// </summary>
        protected string GetNodeValue(XmlNode node, string name)
        {
            // The trimmed name is evaluated as an XPath relative to node, and InnerText joins the
            // text of all descendants; a null node or no match gives "".
            XmlNode child = node == null ? null : node.SelectSingleNode(name.Trim());
            return child == null ? "" : child.InnerText;
        }

        protected void TBContext_DoProcess(string text, int min, int max, int value)
        {
            // Minimum and maximum are set first, and the value is then clamped because a
            // ProgressBar throws when Value is outside its range. Example: min 0, max 10 and value
            // 12 show 10, which also counts as finished for the OK handler.
            progressBar.Minimum = min;
            progressBar.Maximum = max;
            progressBar.Value = Math.Max(min, Math.Min(max, value));
            // DoEvents repaints the bar while the import runs on the UI thread.
            Application.DoEvents();
        }

        private void Fill(XmlNode child, DataRow dr, params string[] columnFields)
        {
            foreach (string pair in columnFields)
            {
                // p[0] is the column and p[1] the child element name; a pair without '=' throws
                // IndexOutOfRangeException.
                string[] p = pair.Split('=');
                dr[p[0]] = GetNodeValue(child, p[1]);
            }
        }

        /// <summary>
        /// 一个资料类别的导入：取出单位的原记录并删除，逐条写入新记录（0 记录、1 明细、2 附件）；
        /// 原来挑选的记录（Guid 与名称相同）仍为挑选，并带回用户填写的内容
        /// </summary>
        private void LoadSection(XmlDocument xdoc, string type, string table, string strCurrDWGuid, string strCurrDWName, DB db, string myType,
            Func<XmlNode, string> guid, Action<XmlNode, DataRow> fill)
        {
            // The section is picked by its Type code, e.g. "A1". When the document has no such
            // section, the method returns before TakeHYRows is called, so nothing is taken or
            // inserted for this category.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='" + type + "']");
            if (node == null)
            {
                return;
            }
            DataTable old = TBContext.ProjectFileInfo.TakeHYRows(table, strCurrDWGuid, myType);
            // Only chosen top-level rows (IsNode 0) are remembered; detail and file rows need no
            // record because NewRow marks them chosen anyway.
            DataView chosen = new DataView(old, "IsNode=0 and IsChoose=true", "", DataViewRowState.CurrentRows);
            ArrayList saveGuidList = new ArrayList();
            foreach (DataRowView row in chosen)
            {
                // The key text is Guid and MC joined by a comma, the same form rebuilt at the
                // choice check below.
                saveGuidList.Add(row["Guid"] + "," + row["MC"]);
            }
            // The always-false condition returns no rows, only the target table's columns, which
            // gives an empty table for the new rows.
            DataTable dt = db.ExecuteDataView("select * from " + table + " where 1<>1").Table;
            foreach (XmlNode child in node.ChildNodes)
            {
                // The same id goes into the item row and into each of its detail and file rows,
                // which ties them together by Guid.
                string id = guid(child);
                DataRow dr = NewRow(dt, strCurrDWGuid, strCurrDWName, id, node.Attributes["Type"].Value, node.Attributes["mc"].Value, 0, myType);
                fill(child, dr);
                // fill runs first, so any MC it set is part of the match. Example: an old chosen
                // row g1/资质 makes a new row g1/资质 chosen, but not g1/资质证书.
                dr["IsChoose"] = saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]);
                if ((bool)dr["IsChoose"])
                {
                    // User content is restored only for chosen rows, and only from the chosen view
                    // of the old rows.
                    GetDBValue(chosen, "Guid", dr);
                }
                dt.Rows.Add(dr);
                // Each DetailZheng child adds a row with IsNode 1, then one IsNode 2 row per child
                // of it carrying FileID and FileGuid. An item with two details of three files each
                // adds 1+2+6=9 rows.
                foreach (XmlNode detail in child.SelectNodes("DetailZheng"))
                {
                    dt.Rows.Add(NewRow(dt, strCurrDWGuid, strCurrDWName, id, detail.Attributes["Type"].Value, detail.Attributes["mc"].Value, 1, myType));
                    foreach (XmlNode file in detail.ChildNodes)
                    {
                        DataRow fr = NewRow(dt, strCurrDWGuid, strCurrDWName, id, detail.Attributes["Type"].Value, detail.Attributes["mc"].Value, 2, myType);
                        fr["FileId"] = file.Attributes["FileID"].Value;
                        fr["FileGuid"] = file.Attributes["FileGuid"].Value;
                        dt.Rows.Add(fr);
                    }
                }
            }
            // Rows are collected in memory and written by one InsertBatch after the loop, so an
            // exception while reading the XML leaves this category unwritten.
            db.InsertBatch(table, dt);
        }

        private static DataRow NewRow(DataTable dt, string dwGuid, string dwName, string guid, string type, string mc, int isNode, string myType)
        {
            DataRow dr = dt.NewRow();
            dr["danweiguid"] = dwGuid;
            dr["danweiname"] = dwName;
            dr["Guid"] = guid;
            dr["Type"] = type;
            dr["mc"] = mc;
            dr["IsNode"] = isNode;
            // Detail and file rows (isNode 1 or 2) are always chosen; an item row starts unchosen
            // and LoadSection decides.
            dr["IsChoose"] = isNode > 0;
            // With an empty myType, MyType keeps the column's default.
            if (!string.IsNullOrEmpty(myType))
            {
                dr["MyType"] = myType;
            }
            return dr;
        }
    }

    /// <summary>
    /// 输入会员库登录名和密码（方式 4 时输入证书序列号）
    /// </summary>
    public class InputHYLoginID : Form
    {
        private readonly TextBox txtLoginID = new TextBox();
        private readonly TextBox txtPassWord = new TextBox { UseSystemPasswordChar = true };

        public InputHYLoginID()
        {
            Text = "输入用户名密码";
            LoginDialog.Layout(this, new[] { "用户名", "密码" }, txtLoginID, txtPassWord);
        }

        public string LoginID
        {
            // The login name is trimmed; the password is returned exactly as typed.
            get { return txtLoginID.Text.Trim(); }
            set { txtLoginID.Text = value; }
        }

        public string PassWord
        {
            get { return txtPassWord.Text; }
            set { txtPassWord.Text = value; }
        }
    }

    /// <summary>
    /// 滨州：输入企业组织机构代码或社会信用代码
    /// </summary>
    public class InputHYLoginID_BZ : Form
    {
        private readonly TextBox txtLoginID = new TextBox();

        public InputHYLoginID_BZ()
        {
            // With one caption and one box, the Layout height math gives a client area 92 pixels
            // high.
            LoginDialog.Layout(this, new[] { "代码" }, txtLoginID);
        }

        public string LoginID
        {
            get { return txtLoginID.Text.Trim(); }
            set { txtLoginID.Text = value; }
        }
    }

    /// <summary>
    /// 按提示代码显示的提示
    /// </summary>
    public class MsgTips : Form
    {
        private static readonly Dictionary<string, string> Tips = new Dictionary<string, string>
        {
            { "HY001", "会员库中没有本企业的资料，请先到会员库登记企业信息后再获取。" }
        };

        public MsgTips(string tipCode)
        {
            Text = "提示";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 100);
            string tip;
            // An unknown code is shown as the code text itself: "HY001" shows its message, and any
            // other code shows that code.
            Label label = new Label { Text = Tips.TryGetValue(tipCode, out tip) ? tip : tipCode };
            label.SetBounds(15, 15, 330, 40);
            // With DialogResult OK and AcceptButton set, clicking the button or pressing Enter
            // closes the form when it is shown modally.
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            ok.SetBounds(265, 62, 80, 28);
            Controls.AddRange(new Control[] { label, ok });
            AcceptButton = ok;
        }
    }

    internal static class LoginDialog
    {
        /// <summary>
        /// 每个输入框一行，下面是确定、取消
        /// </summary>
        internal static void Layout(Form form, string[] captions, params TextBox[] boxes)
        {
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            // Each box takes a 32-pixel row starting at 15. For two boxes, top is 79, the client
            // area is 124 pixels high and the buttons sit at 84.
            int top = 15 + boxes.Length * 32;
            form.ClientSize = new Size(360, top + 45);
            for (int i = 0; i < boxes.Length; i++)
            {
                // captions is indexed by box position, so with fewer captions than boxes this
                // throws.
                Label label = new Label { Text = captions[i] };
                label.SetBounds(15, 18 + i * 32, 60, 20);
                boxes[i].SetBounds(80, 15 + i * 32, 265, 22);
                form.Controls.Add(label);
                form.Controls.Add(boxes[i]);
            }
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
            ok.SetBounds(175, top + 5, 80, 28);
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(265, top + 5, 80, 28);
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            // Enter and Esc map to the two buttons, whose DialogResult values close a modal
            // dialog.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
        }
    }
}
