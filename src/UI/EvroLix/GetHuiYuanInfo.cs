/*
 * Pulls a company's records from a remote web service as one XML document and rewrites the
 * matching tables of the open project database, keeping the user's earlier ticks where it can.
 * OnPrepareOpen fills the shared credential fields (LoginID, PassWord, CertSN, BiaoShuDogNum)
 * according to TBContext.BasicDB.IsNeedCADogNum, and both the Load handler and Do hash and send
 * those fields. The Load handler asks the service for the allowed identity types and shows one
 * radio button per type. Do sends the checked type back, parses the reply and hands each Main
 * section to its importer. Every importer reads the keys of the rows the user had ticked, deletes
 * the old rows, rebuilds a three-level row set (item, detail group, attached file) and
 * batch-inserts it, restoring the tick on items whose key is still there. Several areas, chosen by
 * AreaName, use their own service methods, columns or extra sections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using LorroLin;//引用插件基础工程
using System.Xml;//基础组件xml操作的 
using Alvorio.Data;//17年组件数据的DB 新组件
using TorveRex.Bizlogic.global;//17年通用方法global

using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using System.Data;

using AlvorioWinLib.Common;

using System.Drawing;

namespace TorveRex.UI.EvroLix
{
    /// <summary>
    /// The class overrides the base Load handler, Do, OnPrepareOpen and several importers, and adds
    /// TaiAn-only importers. GetNodeValue, GetDBValue, GetIsChooseGuidlst, TBContext_DoProcess,
    /// progressBar and panUserList are used unqualified and are not declared here, so they are
    /// inherited.
    /// </summary>
    [TBUIAttribute("M_GetHYInfo", true)] //true标识在无项目打开的时候也显示 (用于执行获取会员、信用评价等功能)
    public class GetHuiYuanInfo : LorroLin.GetHuiYuanInfo
    {
        /// <summary>
        /// Stays empty unless OnPrepareOpen fills it, which happens only in mode "1" for DQLinZi
        /// with XMType "4" and in mode "2" when no certificate serial was read. The empty value is
        /// still concatenated into the validation strings built in the non-DQLinYi load branch and
        /// in Do.
        /// </summary>
        protected string PassWord = "";
        /// <summary>
        /// Builds the identity-type choice. It resets the progress bar, calls GetUserTypeList (or
        /// GetUserTypeList_New) with an MD5 of the credentials, splits the ';'-separated reply and
        /// adds one radio button per usable item to panUserList, pre-checking the project's saved
        /// type. If the service call fails, the handler shows an error, logs it and closes the form
        /// before any button is built.
        /// </summary>
        public override void GetHuiYuanInfo_Load(object sender, EventArgs e)
        {
            // DQLinYi has its own branch. Its validation string leaves PassWord out, but its
            // service call passes PassWord as an extra argument, and only this branch checks the
            // reply for the bad-credentials text.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
            {
                // The bar starts empty on a 0 to 100 scale; Do reports progress later through
                // TBContext_DoProcess.
                this.progressBar.Minimum = 0;
                this.progressBar.Maximum = 100;
                this.progressBar.Value = 0;
                // This stays null only when the try below fails, and that path returns, so the
                // loop after it always gets an array. The validation text here joins the fixed
                // prefix, CertSN, LoginID and BiaoShuDogNum between "**" and "##" markers, without
                // the password. GetMD5 hashes it, and the hash is the first value after the method
                // name.
                string[] strDanWeitypes = null;
                //加密串
                string strVolidata = "**ALVORIO" + CertSN + LoginID + BiaoShuDogNum + "##";
                //使用MD5生成传入到服务器的验证字符串
                string strMD5Volidata = TorveRex.Bizlogic.ComFunction.GetMD5(strVolidata);
                try
                {
                    // In this branch the service arguments run CertSN, LoginID, PassWord,
                    // BiaoShuDogNum. The other branch calls GetUserTypeList without PassWord, so
                    // the two argument lists must not be swapped.
                    object webResult = TorveRex.Bizlogic.ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetUserTypeList", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, PassWord, BiaoShuDogNum);
                    // This is an exact text comparison against the service's bad-credentials
                    // reply. On a match the form closes and no buttons are built.
                    if (webResult.Equals("账号或密码不正确！"))
                    {
                        MsgBox.ShowError("获取失败!出错信息:账号或密码不正确！");
                        this.Close();
                        return;
                    }
                    string strFullDanWeiType = webResult.ToString();
                    // Example: the reply "1;3; " trims to "1;3;" and splits to ["1","3",""]. Trim
                    // only removes outer whitespace, not the separators.
                    strDanWeitypes = strFullDanWeiType.Trim().Split(';');
                    // An empty reply still splits to the one-element array [""], so index 0 exists
                    // and is replaced by "13", giving a single default type. A reply of only
                    // spaces is not caught here; it becomes one empty item that the loop skips.
                    if (String.IsNullOrEmpty(strFullDanWeiType))
                    {
                        strDanWeitypes[0] = "13";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the service call or from reading the reply lands here.
                    // The method closes the form and returns, leaving panUserList empty.
                    MsgBox.ShowError("获取身份类型出错,请联系系统管理员！");
                    Golobal.Log.Error("获取身份类型出错", ex);
                    this.Close();
                    return;
                }
                // Button position follows the raw index i, not a count of buttons built, so a
                // skipped item leaves a gap in the grid. For "1;#;3" the button for 3 sits at i=2,
                // x=150. If index 0 is the skipped one, the i == 0 default below never fires.
                for (int i = 0; i < strDanWeitypes.Length; i++)
                {
                    // Empty items and items holding '#' are skipped, as in the other branch.
                    if (!(string.IsNullOrEmpty(strDanWeitypes[i])) && !strDanWeitypes[i].Contains("#"))
                    {
                        // Each item must parse as an int; it is cast to the base enum
                        // Sys_DanWeiType and the enum name becomes the label. A number with no
                        // enum member prints as its digits. A non-numeric item makes Int32.Parse
                        // throw, and this loop is outside the try above.
                        string sType = ((LorroLin.GetHuiYuanInfo.Sys_DanWeiType)(Int32.Parse(strDanWeitypes[i]))).ToString();
                        RadioButton rbaUserType = new RadioButton();
                        rbaUserType.AutoSize = true;
                        rbaUserType.Size = new System.Drawing.Size(75, 20);
                        // The buttons form a grid of six per row, each 75 px wide and 20 px high,
                        // starting 13 px down. For i=7: x=(7%6)*75=75 and y=(7/6)*20+13=33.
                        rbaUserType.Location = new System.Drawing.Point((i % 6) * 75, ((i / 6) * 20 + 13));
                        rbaUserType.Text = sType;
                        // Tag keeps the raw type code, and Do reads it back from the checked
                        // button and stores it; the label text is never used as data.
                        rbaUserType.Tag = strDanWeitypes[i];
                        rbaUserType.Name = "radioButton" + i;
                        rbaUserType.ForeColor = Color.Black;
                        // All buttons share panUserList as their parent, so WinForms lets only one
                        // of them be checked at a time.
                        this.panUserList.Controls.Add(rbaUserType);
                        // With no saved type the first index is pre-checked. If no button ends up
                        // checked, Do warns and stops, except in DQBinZhou.
                        if (string.IsNullOrEmpty(TBContext.ProjectFileInfo.CurrentProject.DanWeType))
                        {
                            if (i == 0)
                            {
                                rbaUserType.Checked = true;
                            }
                        }
                        else
                        {
                            // A saved type is matched by exact string against the raw code, so
                            // "13" matches only "13" and not " 13".
                            if (TBContext.ProjectFileInfo.CurrentProject.DanWeType.Equals(strDanWeitypes[i]))
                            {
                                rbaUserType.Checked = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // This branch covers every area other than DQLinYi and repeats the same progress
                // reset.
                this.progressBar.Minimum = 0;
                this.progressBar.Maximum = 100;
                this.progressBar.Value = 0;
                // Here the validation text places PassWord between LoginID and BiaoShuDogNum,
                // unlike the DQLinYi branch, and Do builds it the same way.
                string[] strDanWeitypes = null;
                //加密串
                string strVolidata = "**ALVORIO" + CertSN + LoginID + PassWord + BiaoShuDogNum + "##";
                //使用MD5生成传入到服务器的验证字符串
                string strMD5Volidata = TorveRex.Bizlogic.ComFunction.GetMD5(strVolidata);
                try
                {
                    #region 获取可用身份
                    object webResult = "";
                    //山东微方的User_TYpeLis是添加了password的 区分开
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" && CertSN == "")
                    {
                        // DQWeiFang without a CA serial calls GetUserTypeList_New, which takes
                        // PassWord after BiaoShuDogNum. Every other area calls GetUserTypeList
                        // with no password argument.
                        webResult = TorveRex.Bizlogic.ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetUserTypeList_New", strMD5Volidata, "ALVORIO", "", CertSN, LoginID,BiaoShuDogNum, PassWord);
                    }
                    else { webResult = TorveRex.Bizlogic.ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetUserTypeList", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, BiaoShuDogNum); }
                    // This branch has no bad-credentials check; whatever text comes back is split
                    // and then filtered below.
                    string strFullDanWeiType = webResult.ToString();
                    strDanWeitypes = strFullDanWeiType.Trim().Split(';');
                    if (String.IsNullOrEmpty(strFullDanWeiType))
                    {
                        // This is the same fallback as in the DQLinYi branch: an empty reply
                        // becomes the single code "13".
                        strDanWeitypes[0] = "13";
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    MsgBox.ShowError("获取身份类型出错,请联系系统管理员！");
                    Golobal.Log.Error("获取身份类型出错", ex);
                    this.Close();
                    return;
                }
                //获得的type经常多出一些空项或者是#，所以删除空项和含#的项
                List<string> lstDanWeitypes = new List<string>(strDanWeitypes);
                // RemoveAt(i--) steps back after each removal, so the item that shifted into slot
                // i is still checked. Example: ["1","","#2","3"] becomes ["1","3"].
                for (int i = 0; i < lstDanWeitypes.Count; i++)
                {
                    if (string.IsNullOrEmpty(lstDanWeitypes[i]) || lstDanWeitypes[i].Contains("#")) { lstDanWeitypes.RemoveAt(i--); }
                }
                strDanWeitypes = lstDanWeitypes.ToArray();

                // The array is already filtered, so indices are contiguous and the buttons fill
                // the grid from the first slot with no gaps.
                for (int i = 0; i < strDanWeitypes.Length; i++)
                {
                    if (!(string.IsNullOrEmpty(strDanWeitypes[i])))
                    {
                        // Parsing, enum cast, label and grid layout are the same as in the DQLinYi
                        // branch.
                        string sType = ((LorroLin.GetHuiYuanInfo.Sys_DanWeiType)(Int32.Parse(strDanWeitypes[i]))).ToString();
                        RadioButton rbaUserType = new RadioButton();
                        rbaUserType.AutoSize = true;
                        rbaUserType.Size = new System.Drawing.Size(75, 20);
                        rbaUserType.Location = new System.Drawing.Point((i % 6) * 75, ((i / 6) * 20 + 13));
                        rbaUserType.Text = sType;
                        rbaUserType.Tag = strDanWeitypes[i];
                        rbaUserType.Name = "radioButton" + i;
                        rbaUserType.ForeColor = Color.Black;
                        this.panUserList.Controls.Add(rbaUserType);
                        if (string.IsNullOrEmpty(TBContext.ProjectFileInfo.CurrentProject.DanWeType))
                        {
                            if (i == 0)
                            {
                                // After filtering, index 0 is a real item whenever the list is
                                // non-empty. So with no saved type the first listed type is
                                // pre-checked; a reply made only of '#' items builds no buttons at
                                // all.
                                rbaUserType.Checked = true;
                            }
                        }
                        else
                        {
                            if (TBContext.ProjectFileInfo.CurrentProject.DanWeType.Equals(strDanWeitypes[i]))
                            {
                                rbaUserType.Checked = true;
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Runs the import for the checked type. It validates the choice, locks the controls, saves
        /// the type to ProjectInfor, fetches the company XML, deletes generated PDFs, then feeds
        /// each Main section to its importer while reporting progress. Finally it resets the
        /// signing flags and refreshes the current page. Exceptions inside are logged and shown,
        /// and CloseConn in finally runs on every path, including the early returns.
        /// </summary>
        protected override void Do()
        {
            string strChosenDanWeiType = "";
            foreach (Control ctrl in panUserList.Controls)
            {
                // The cast relies on panUserList holding only the RadioButtons built by the Load
                // handler. The first checked button wins, and its Tag carries the raw type code.
                RadioButton rbtUserType = (RadioButton)ctrl;
                if (rbtUserType.Checked == true)
                {
                    strChosenDanWeiType = rbtUserType.Tag.ToString();
                    break;
                }
            }
            // DQBinZhou skips the type check and the control locking. The import block below is
            // also limited to other areas, so for DQBinZhou Do only resets the signing flags,
            // shows the success message and refreshes the page.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQBinZhou")
            {
                if (string.IsNullOrEmpty(strChosenDanWeiType))
                {
                    MsgBox.ShowWarning("选择身份类型后开始同步诚信库信息！");
                    return;
                }
                // The buttons and panel stay disabled during the import. The server-time failure
                // path below switches them back on before returning.
                this.btnOk.Enabled = false;
                this.btnClose.Enabled = false;
                this.panUserList.Enabled = false;
            }

            // db is obtained once from GetProjectDB and passed to every importer. The braces below
            // only form a block, and CloseConn in finally releases it.
            DB db = TBContext.ProjectFileInfo.GetProjectDB();
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQBinZhou")
                    {
                        //加密串
                        string strVolidata = "**ALVORIO" + CertSN + LoginID + PassWord + BiaoShuDogNum + "##";
                        //使用MD5生成传入到服务器的验证字符串
                        string strMD5Volidata = TorveRex.Bizlogic.ComFunction.GetMD5(strVolidata);

                        // Pending window messages are processed so the disabled controls redraw
                        // before the blocking service calls start.
                        Application.DoEvents();

                        // The choice is written to ProjectInfor before the fetch and copied into
                        // CurrentProject. The guid suffix and the DanWeiType column written later
                        // both read that in-memory copy. Example: choosing "13" runs update
                        // ProjectInfor set danwetype = '13' against every row of that table.
                        db.ExecuteNonQuery("update ProjectInfor set danwetype = '" + SqlText(strChosenDanWeiType) + "'");
                        TBContext.ProjectFileInfo.CurrentProject.DanWeType = strChosenDanWeiType;

                        object webResult = "";
                        // Logs the service address, the hashed validation string and the
                        // credential parts sent, so a failed fetch can be traced from the log.
                        TorveRex.Bizlogic.Golobal.Log.Info("WebServiceIP:" + TBContext.BasicDB.WebServiceIP + "\r\nstrVolidata:" + strMD5Volidata + "\r\nALVORIO\r\n\r\nCertSn:" + CertSN + "\r\nLoginID:" + LoginID + "\r\nBiaoShuDogNum:" + BiaoShuDogNum);
                        // The service method is chosen in this order of precedence. Dog-number
                        // mode "3" comes first regardless of area. Next is DQWeiFang without a CA
                        // serial, with the password last. Then DQLinYi, with the password before
                        // the type. Otherwise the plain GetAllQyInfo with CertSN, LoginID and the
                        // type.
                        if (TBContext.BasicDB.IsNeedCADogNum == "3")
                        {
                            webResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetAllQyInfoByBiaoShuDogNum", strMD5Volidata, "ALVORIO", "", BiaoShuDogNum, strChosenDanWeiType);
                        }
                        else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQWeiFang" && CertSN == "")
                        {
                            webResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetAllQyInfo_New", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, strChosenDanWeiType, PassWord);
                        }
                        else if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
                        {
                            webResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetAllQyInfo", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, PassWord, strChosenDanWeiType);
                        }
                        else
                        {
                            webResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetAllQyInfo", strMD5Volidata, "ALVORIO", "", CertSN, LoginID, strChosenDanWeiType);
                        }
                        string webstr = "";
                        // A null reply leaves webstr empty. LoadXml further down then throws on
                        // the empty text, and the outer catch reports the failure.
                        if (webResult != null)
                        {
                            webstr = webResult.ToString();
                        }
                        // Only DQLinYi checks for the bad-credentials reply. This return happens
                        // inside the try, so finally still runs CloseConn.
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinYi")
                        {
                            if (webstr.Equals("账号或密码不正确！"))
                            {
                                MsgBox.ShowError("获取失败!出错信息:" + webstr);
                                TBContext_DoProcess("", 0, 100, 100);
                                return;
                            }
                        }
                        // Every form whose DisplayType is 5, 6, 7, 14 or 23 has its PDF removed
                        // through DeletePDF by FileName and FileCatalog. This happens before the
                        // XML is parsed, so the PDFs are already gone even if a later step fails.
                        DataView dvData = TBContext.ProjectFileInfo.ExecuteDataView("select FileName,FileCatalog from TBFileForm where DisplayType in (5,6,7,14,23)");
                        foreach (DataRowView drTemp in dvData)
                        {
                            TBContext.ProjectFileInfo.DeletePDF(drTemp["FileName"].ToString(), drTemp["FileCatalog"].ToString());
                        }

                        #region 获取服务器当前时间并存储
                        // The server time is fetched only when ShowZhiLiaoIP contains "mirror" in
                        // any letter case, because the text is lower-cased first.
                        if (TBContext.BasicDB.ShowZhiLiaoIP.ToLower().Contains("mirror"))
                        {
                            try
                            {

                                object sDate = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "WebService", "GetSysDate");
                                // The reply is parsed with the current culture and rewritten in
                                // the invariant "yyyy-MM-dd HH:mm:ss" form, so the stored text has
                                // the same layout on every machine. An unparsable reply jumps to
                                // the catch below.
                                DateTime dtServer = DateTime.Parse(sDate.ToString());
                                TBContext.ProjectFileInfo.CurrentProject.FetchHuiYuanInfoDate = dtServer.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                                // The formatted time is kept both in CurrentProject and in the
                                // FetchHuiYuanInfoDate column of ProjectInfor.
                                TBContext.ProjectFileInfo.ExecuteNonQuery("update  ProjectInfor set FetchHuiYuanInfoDate='" + TBContext.ProjectFileInfo.CurrentProject.FetchHuiYuanInfoDate + "'");
                            }
                            catch (Exception ex)
                            {
                                // This path turns the buttons and panel back on so the user can
                                // retry. The choice saved to ProjectInfor and the deleted PDFs are
                                // not restored.
                                MsgBox.ShowError("获取服务器时间出错！");
                                Golobal.Log.Error("获取服务器时间出错!"+ex.ToString());
                                this.btnOk.Enabled = true;
                                this.btnClose.Enabled = true;
                                this.panUserList.Enabled = true;
                                return;
                            }
                        }
                        #endregion
                        // The reply must be a document rooted at ZhengType with Main children
                        // carrying a Type attribute. Every importer selects
                        // /ZhengType/Main[@Type='…'] from this one document.
                        doc.LoadXml(webstr.ToString());
                        TBContext_DoProcess("", 0, 100, 25);
                        // The company id comes from the first child of the A0 section. If A0 is
                        // missing, SelectSingleNode returns null and the member access throws into
                        // the outer catch. Only the part before any '★' is kept: "g1★x" becomes
                        // "g1".
                        string strCurrDWGuid = GetNodeValue(doc.SelectSingleNode("/ZhengType/Main[@Type='A0']").ChildNodes[0], "DanWeiGuid");
                        strCurrDWGuid = strCurrDWGuid.Split('★')[0];
                        string strCurrDWName = GetNodeValue(doc.SelectSingleNode("/ZhengType/Main[@Type='A0']").ChildNodes[0], "DanWeiName");
                        // An empty id shows the HY001 tip and ends the import with the bar at 100,
                        // before any importer has run.
                        if (string.IsNullOrEmpty(strCurrDWGuid))
                        {
                            new MsgTips("HY001").ShowDialog();
                            TBContext_DoProcess("", 0, 100, 100);
                            return;
                        }
                        // Stored rows are keyed by the id plus the current type: "g1" with type
                        // "13" gives "g1★13". Importers also delete rows saved under the bare "g1"
                        // by splitting on '★' again, so data saved under either form is replaced.
                        strCurrDWGuid = strCurrDWGuid + "★" + TBContext.ProjectFileInfo.CurrentProject.DanWeType;
                        //企业信息   企业声明不存储数据库  
                        QyXinYongInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 30);

                        // For template DZSJSGZCBFB, when NetZiLiao holds A16 rows, the PM list is
                        // imported with a MyType: "0" for type "13" and "1" for any other type.
                        // Otherwise it is called with no MyType.
                        if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "DZSJSGZCBFB" && TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from NetZiLiao where ClBM='A16'") > 0)
                        {
                            //项目经理证书 获取也是一致的 经理证书不放在同一个模板里
                            if (strChosenDanWeiType != "13")
                            {
                                QyPMListInfo(doc, strCurrDWGuid, strCurrDWName, db, "1");
                            }
                            else
                            {
                                QyPMListInfo(doc, strCurrDWGuid, strCurrDWName, db, "0");
                            }
                        }
                        else
                        {
                            // With no MyType, the TaiAn path of QyPMListInfo deletes every row of
                            // the company except MyType 3, leaving the A13 rows imported later
                            // untouched.
                            QyPMListInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        }
                        TBContext_DoProcess("", 0, 100, 35);
                        QyAQSCInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 40);
                        // An empty myType makes QyRyListInfo delete all of the company's
                        // QyXMManageList rows before inserting.
                        QyRyListInfo(doc, strCurrDWGuid, strCurrDWName, db, "");

                        TBContext_DoProcess("", 0, 100, 45);
                        QyZCZJSInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 50);
                        //签署合同业绩
                        QyYeJiInfo(doc, strCurrDWGuid, strCurrDWName, "0", db);
                        QyYeJiInfo(doc, strCurrDWGuid, strCurrDWName, "1", db);
                        QyYeJiInfo(doc, strCurrDWGuid, strCurrDWName, "2", db);
                        TBContext_DoProcess("", 0, 100, 55);
                        QyCaiWuInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 60);
                        //企业信用获奖
                        QyXinYuInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        // The second award category (MyType 1) is skipped in DQZaoZhuang and
                        // EvroLixDZ.
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQZaoZhuang" && TBContext.ProjectFileInfo.CurrentProject.AreaName != "EvroLixDZ")
                        {
                            QyXinYuInfo2(doc, strCurrDWGuid, strCurrDWName, db);
                        }
                        TBContext_DoProcess("", 0, 100, 65);
                        QySuSongInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 70);
                        QyZaiJianXMInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 75);
                        // DQTaiAn and DQTaiAnNew read A10 into QyQiTaList with MyType "10" instead
                        // of using the base QyQiTaInfo.
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                        {
                            QyQiTaInfo_DQTaiAn(doc, strCurrDWGuid, strCurrDWName, db, "10");
                        }
                        else
                        {
                            QyQiTaInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        }
                        TBContext_DoProcess("", 0, 100, 80);
                        QyZJLZGInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 85);
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                        {
                            // The TaiAn areas import the A12 proofs here with MyType "2"; their
                            // other proof sections follow after GetExtProjectInfor.
                            DQTaiAnQyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db, "2");
                        }
                        else
                        {
                            QyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        }
                        TBContext_DoProcess("", 0, 100, 90);
                        QyOtherInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        TBContext_DoProcess("", 0, 100, 95);
                        // GetExtProjectInfor receives the same MD5 validation string that was used
                        // for the main fetch.
                        GetExtProjectInfor(strMD5Volidata);
                        // The TaiAn-only tail imports A13 people with MyType 3, the A14, A15, A16
                        // and A19 proofs with MyType 4, 5, 6 and 9, then runs QyXinYuInfo again.
                        // That second call deletes all of the company's QyXinYuList rows without a
                        // MyType filter, so it also replaces the rows QyXinYuInfo2 wrote earlier
                        // in this run.
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                        {
                            DQTaiAnQyPMListInfo(doc, strCurrDWGuid, strCurrDWName, db, "3");
                            DQTaiAnQyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db, "4");
                            DQTaiAnQyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db, "5");
                            DQTaiAnQyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db, "6");
                            DQTaiAnQyQiTaZhengMingInfo(doc, strCurrDWGuid, strCurrDWName, db, "9");
                            QyXinYuInfo(doc, strCurrDWGuid, strCurrDWName, db);
                        }
                    }
                    // The bar is set to 100 here on success, and also on the early exits above.
                    doc = null;
                    TBContext_DoProcess("", 0, 100, 100);
                    //不在获取信息后默认签章，选择什么模板手动签章
                    TBContext.ProjectFileInfo.ExecuteNonQuery("update TBFiles set IsQianZhang=0,IsPdfMarked=0 where FileCatalog in (select FileCatalog from TBFileForm  where DisplayType =23 or DisplayType=5 or DisplayType=6 or DisplayType=7)");


                    // The success message and the page refresh also run for DQBinZhou, where no
                    // data was fetched.
                    MsgBox.ShowInformation("获取成功!");
                    if (TBContext.CurrentBaseForm != null)
                    {
                        TBContext.CurrentBaseForm.RefreshPage();
                    }
                }
                catch (Exception e1)
                {
                    // Exceptions from parsing, an importer or a query land here. No transaction is
                    // opened in this method, so tables already rewritten by earlier importers keep
                    // their new rows.
                    Golobal.Log.Error("获取失败!出错信息", e1);
                    MsgBox.ShowError("获取失败!出错信息:" + e1.Message);
                    TBContext_DoProcess("", 0, 100, 100);
                }
                finally
                {
                    db.CloseConn();
                }
            }
        }
        #region /*企业坚决=类别为：市场行为记录.xml*/
        /// <summary>
        /// A1 project-manager list. The TaiAn areas import it here into QyPMList; every other area
        /// passes the same arguments to the base implementation.
        /// </summary>
        public override void QyPMListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "")
        {
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
            {
                XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A1']");
                if (node == null)
                {
                    return;
                }
                //保存进来的 需要区分项目经理磁判断中标类型
                ArrayList saveGuidList = GetIsChooseGuidlst("QyPMList", "Guid,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "'", db);
                //获取新获取的数据集 保存需要的字段
                DataView dvChosen = db.ExecuteDataView("select * from QyPMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
                // The always-false condition returns no rows but the full column set, giving an
                // empty DataTable whose schema matches QyPMList for InsertBatch. The other
                // importers build their tables the same way.
                DataTable dt = db.ExecuteDataView("select * from QyPMList where 1<>1 ").Table;
                // The chosen keys and rows were read above, before this delete; moving the delete
                // earlier would lose every previous tick. With no myType, every row except MyType
                // 3 goes. With a myType, only rows of that MyType are replaced.
                if (string.IsNullOrEmpty(myType))
                { db.ExecuteNonQuery("delete from QyPMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and (MyType<>3 or MyType is null)"); }
                else
                { db.ExecuteNonQuery("delete from QyPMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and MyType=" + myType); }
                // Each child of A1 gives one level-0 row, with mc and Type taken from the A1 node
                // itself. Each DetailZheng grandson adds a level-1 row, and each file under it a
                // level-2 row. All three levels carry the manager's PMGuid in Guid.
                foreach (XmlNode child in node.ChildNodes)
                {
                    DataRow dr = dt.NewRow();
                    dr["danweiguid"] = strCurrDWGuid;
                    dr["danweiname"] = strCurrDWName;
                    dr["mc"] = node.Attributes["mc"].Value;
                    dr["Type"] = node.Attributes["Type"].Value;

                    dr["Guid"] = GetNodeValue(child, "PMGuid");
                    dr["Pmname"] = GetNodeValue(child, "PMName");
                    dr["PmAge"] = GetNodeValue(child, "PMAge");
                    dr["PmSFZH"] = GetNodeValue(child, "PMIDCardNo");
                    dr["PmZhiChen"] = GetNodeValue(child, "ZhiCheng");
                    dr["PmZhiWu"] = GetNodeValue(child, "ZhiWu");
                    dr["PmJZSlevel"] = GetNodeValue(child, "PMZheng");
                    dr["PmXueLi"] = GetNodeValue(child, "XueLi");
                    dr["PmZhuanYe"] = GetNodeValue(child, "StudyZy");
                    dr["IsNode"] = 0;
                    if (!string.IsNullOrEmpty(myType)) { dr["myType"] = myType; }

                    // The restore key joins Guid and MC with a comma, matching the "Guid,MC"
                    // columns passed to GetIsChooseGuidlst; PMGuid "p1" in section "X" gives
                    // "p1,X". If one side changes without the other, no key matches.
                    dr["IsChoose"] = saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]);
                    //设置选择值 如果保存的数据集里面有key = guid,name 那么设置为原来的值
                    if (saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]))
                    {
                        GetDBValue(dvChosen, "Guid", dr);
                    }

                    dt.Rows.Add(dr);
                    //为了能够显示 xml描述文件的所有内容
                    foreach (XmlNode grandson in child.ChildNodes)
                    {
                        if (grandson.Name == "DetailZheng")
                        {
                            DataRow gDr = dt.NewRow();
                            gDr["danweiguid"] = strCurrDWGuid;
                            gDr["danweiname"] = strCurrDWName;
                            gDr["Guid"] = GetNodeValue(child, "PMGuid");
                            gDr["mc"] = grandson.Attributes["mc"].Value;
                            gDr["Type"] = grandson.Attributes["Type"].Value;
                            gDr["IsNode"] = 1;
                            // Detail and file rows are always inserted as chosen; only level-0
                            // items carry a restored tick.
                            gDr["IsChoose"] = true;
                            if (!string.IsNullOrEmpty(myType)) { gDr["myType"] = myType; }
                            dt.Rows.Add(gDr);
                            //只有附件是属于第二级的 这个是设计专业 躁动合同够复杂
                            foreach (XmlNode greatGrandson in grandson.ChildNodes)
                            {
                                DataRow ggDr = dt.NewRow();
                                ggDr["danweiguid"] = strCurrDWGuid;
                                ggDr["danweiname"] = strCurrDWName;
                                ggDr["Guid"] = GetNodeValue(child, "PMGuid");
                                ggDr["Type"] = grandson.Attributes["Type"].Value;
                                ggDr["mc"] = grandson.Attributes["mc"].Value;
                                // Each file node must carry FileID and FileGuid attributes. If one
                                // is missing, the indexer returns null and .Value throws, which
                                // ends the whole import in Do's catch.
                                ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                                ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                                ggDr["IsNode"] = 2;
                                ggDr["IsChoose"] = true;
                                if (!string.IsNullOrEmpty(myType)) { ggDr["myType"] = myType; }
                                dt.Rows.Add(ggDr);
                            }
                        }
                    }
                }
                // All rows go in with one InsertBatch after the loop, so an exception inside the
                // loop leaves the deleted rows gone and nothing new inserted.
                db.InsertBatch("QyPMList", dt);
            }
            else
            {
                base.QyPMListInfo(xdoc, strCurrDWGuid, strCurrDWName, db, myType);
            }
        }
        #endregion
        //直接在原来的基础上附额外的功能

        //QyXInYongInfo是27个企业信用信息没有区分会员  也是保存单位和人员 所有需要这里得到额外的数据 主要基础服务隐藏了 
        protected override void QyXinYongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Company profile from A0 into QyXinYongList. Here Guid holds the company key itself.
            // The restore key is DWName,MC among the company's level-0 rows, so a company whose
            // name changed on the server comes back unticked.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A0']");
            if (node == null)
            {
                return;
            }
            ArrayList saveGuidList = GetIsChooseGuidlst("QyXinYongList", "DWName,MC", "guid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0", db);
            DataView dvChosen = db.ExecuteDataView("select * from QyXinYongList where (guid = '" + SqlText(strCurrDWGuid) + "' or guid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
            // The delete runs after saveGuidList and dvChosen are read. It has no IsNode filter,
            // so detail and file rows are removed as well.
            db.ExecuteNonQuery("delete from QyXinYongList where guid = '" + SqlText(strCurrDWGuid) + "' or guid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
            DataTable dt = db.ExecuteDataView("select * from QyXinYongList where 1<>1 ").Table;
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                // mc and Type come from the A0 node's attributes and are the same for every child.
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;

                dr["Guid"] = strCurrDWGuid;
                dr["DWName"] = GetNodeValue(child, "DanWeiName");
                dr["ZhuCeAddress"] = GetNodeValue(child, "AreaName");
                dr["LianXiRen"] = GetNodeValue(child, "LocalLianXiRen");
                dr["TelPhone"] = GetNodeValue(child, "LocalTel");
                dr["ChuanZhen"] = GetNodeValue(child, "LocalFax");
                dr["NetAddress"] = GetNodeValue(child, "WebAddress");
                dr["FaDingDBR"] = GetNodeValue(child, "FaRen");
                dr["FaDingDBRZhiChen"] = GetNodeValue(child, "FaRenZhiCheng");
                dr["JiShuFuZeRen"] = GetNodeValue(child, "JiShuFuZheRenName");
                dr["JiShuFuZeRenZhiCheng"] = GetNodeValue(child, "JiShuFuZheRenZhiCheng");
                dr["ChengLiDate"] = GetNodeValue(child, "ChenLiTime");
                dr["ZiZhilevel"] = GetNodeValue(child, "MainZiZhiDengJi");

                dr["YingYeZhiZhaoHao"] = GetNodeValue(child, "LiCenCeNum");
                dr["ShenChanHao"] = GetNodeValue(child, "AnQuanXuKeZhenNum");
                dr["KaiHuBank"] = GetNodeValue(child, "BaoZhengJinBank");
                dr["ZhangHao"] = GetNodeValue(child, "BaoZhengJinAccount");
                dr["ZhuCeZiBen"] = GetNodeValue(child, "ZhuCeZiBen");
                dr["JinYingFanWei"] = GetNodeValue(child, "JinYingFanWei");
                dr["QYZiZhi"] = GetNodeValue(child, "QYZiZhi");
                dr["ZuZhiJiGou"] = GetNodeValue(child, "UnitOrgNum");

                // DanWeiType is the type chosen in Do, read from CurrentProject, which Do updates
                // just before the fetch.
                dr["DanWeiType"] = TBContext.ProjectFileInfo.CurrentProject.DanWeType;
                dr["IsNode"] = 0;

                dr["IsChoose"] = saveGuidList.Contains(dr["DWName"] + "," + dr["MC"]);
                if (saveGuidList.Contains(dr["DWName"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                //为了能够显示 xml描述文件的所有内容
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gDr = dt.NewRow();
                        gDr["DWName"] = GetNodeValue(child, "DanWeiName");
                        gDr["Guid"] = strCurrDWGuid;
                        gDr["mc"] = grandson.Attributes["mc"].Value;
                        gDr["Type"] = grandson.Attributes["Type"].Value;
                        gDr["IsNode"] = 1;
                        gDr["IsChoose"] = true;
                        dt.Rows.Add(gDr);
                        //只有附件是属于第二级的 这个是设计专业 躁动合同够复杂
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggDr = dt.NewRow();
                            ggDr["DWName"] = GetNodeValue(child, "DanWeiName");
                            ggDr["Guid"] = strCurrDWGuid;
                            ggDr["Type"] = grandson.Attributes["Type"].Value;
                            ggDr["mc"] = grandson.Attributes["mc"].Value;
                            ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggDr["IsNode"] = 2;
                            ggDr["IsChoose"] = true;
                            dt.Rows.Add(ggDr);
                        }
                    }
                }
            }
            db.InsertBatch("QyXinYongList", dt);

            // The count has no company filter. When the table holds exactly one level-0 row in
            // total, every row of QyXinYongList, at all levels, is set chosen. With two companies
            // stored, neither is ticked automatically.
            int iQyCount = TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from QyXinYongList where IsNode=0");
            if (iQyCount == 1)
            {
                TBContext.ProjectFileInfo.ExecuteNonQuery("update QyXinYongList set IsChoose=true ");
            }
        }
        //这个ry区分了注册人员及B证人员
        protected override void QyRyListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType = "")
        {
            // A3 people list into QyXMManageList, keyed by XMGLPMGuid. Do passes an empty myType,
            // so every row of the company is deleted. A non-empty myType limits the delete to that
            // MyType and stamps it on all three levels.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A3']");
            if (node == null)
            {
                return;
            }
            // The saved keys are read only for the compound id, while dvChosen also picks up rows
            // stored under the bare id.
            ArrayList saveGuidList = GetIsChooseGuidlst("QyXMManageList", "Guid,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "'", db);
            DataTable dt = db.ExecuteDataView("select * from QyXMManageList where 1<>1 ").Table;
            DataView dvChosen = db.ExecuteDataView("select * from QyXMManageList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
            if (string.IsNullOrEmpty(myType))
            {
                db.ExecuteNonQuery("delete from QyXMManageList where danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
            }
            else
            {
                db.ExecuteNonQuery("delete from QyXMManageList where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and MyType=" + myType);
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;

                dr["Guid"] = GetNodeValue(child, "XMGLPMGuid");
                dr["Name"] = GetNodeValue(child, "XMGLPMName");
                dr["ZhiChen"] = GetNodeValue(child, "ZhiCheng");
                dr["ZhiWu"] = GetNodeValue(child, "ZhiWu");
                dr["IsNode"] = 0;

                dr["IsChoose"] = saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]);
                if (!string.IsNullOrEmpty(myType)) { dr["myType"] = myType; }
                if (saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gDr = dt.NewRow();
                        gDr["danweiguid"] = strCurrDWGuid;
                        gDr["danweiname"] = strCurrDWName;
                        gDr["Guid"] = GetNodeValue(child, "XMGLPMGuid");
                        gDr["mc"] = grandson.Attributes["mc"].Value;
                        gDr["Type"] = grandson.Attributes["Type"].Value;
                        if (!string.IsNullOrEmpty(myType)) { gDr["myType"] = myType; }
                        gDr["IsNode"] = 1;
                        gDr["IsChoose"] = true;
                        dt.Rows.Add(gDr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggDr = dt.NewRow();
                            ggDr["danweiguid"] = strCurrDWGuid;
                            ggDr["danweiname"] = strCurrDWName;
                            ggDr["Guid"] = GetNodeValue(child, "XMGLPMGuid");
                            ggDr["Type"] = grandson.Attributes["Type"].Value;
                            ggDr["mc"] = grandson.Attributes["mc"].Value;
                            ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            if (!string.IsNullOrEmpty(myType)) { ggDr["myType"] = myType; }
                            ggDr["IsNode"] = 2;
                            ggDr["IsChoose"] = true;
                            dt.Rows.Add(ggDr);
                        }
                    }
                }
            }

            db.InsertBatch("QyXMManageList", dt);
        }

        /// <summary>
        /// 企业信用荣誉信息2:荣誉类别
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        /// <param name="db"></param>
        private void QyXinYuInfo2(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Second award category: A7 is read again and the level-0 rows are stored with MyType
            // 1. Children named HJItem take Guid and MC from HJGuid and HJName; any other child
            // uses ZhengGuid and ZhengShuName. The restore key is danweiname,MC among MyType 1
            // level-0 rows, so two awards with the same name share one tick state.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A7']");
            if (node == null)
            {
                return;
            }
            ArrayList saveGuidList = GetIsChooseGuidlst("QyXinYuList", "danweiname,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0 and myType=1", db);
            DataView dvChosen = db.ExecuteDataView("select * from QyXinYuList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0 and myType=1");
            db.ExecuteNonQuery("delete from QyXinYuList where myType=1 and danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
            DataTable dt = db.ExecuteDataView("select * from QyXinYuList where 1<>1 ").Table;
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                if (child.Name == "HJItem")
                {
                    dr["Guid"] = GetNodeValue(child, "HJGuid");
                    dr["MC"] = GetNodeValue(child, "HJName");
                }
                else
                {
                    dr["Guid"] = GetNodeValue(child, "ZhengGuid");
                    dr["MC"] = GetNodeValue(child, "ZhengShuName");
                }
                dr["AwardProject"] = GetNodeValue(child, "AwardProject");
                dr["Type"] = "A7";
                dr["iszhengshu"] = 0;
                dr["IsNode"] = 0;
                dr["MyType"] = "1";
                dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]);
                if (saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gDr = dt.NewRow();
                        gDr["danweiguid"] = strCurrDWGuid;
                        gDr["danweiname"] = strCurrDWName;
                        // Detail and file rows copy the Guid chosen above, so they stay linked
                        // whichever kind of child was read. They are not stamped with MyType.
                        gDr["Guid"] = dr["Guid"];
                        gDr["mc"] = grandson.Attributes["mc"].Value;
                        gDr["Type"] = grandson.Attributes["Type"].Value;
                        gDr["iszhengshu"] = 0;
                        gDr["IsNode"] = 1;
                        gDr["IsChoose"] = true;
                        dt.Rows.Add(gDr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggDr = dt.NewRow();
                            ggDr["danweiguid"] = strCurrDWGuid;
                            ggDr["danweiname"] = strCurrDWName;
                            ggDr["Guid"] = dr["Guid"];
                            ggDr["Type"] = grandson.Attributes["Type"].Value;
                            ggDr["mc"] = grandson.Attributes["mc"].Value;
                            ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggDr["iszhengshu"] = 0;
                            ggDr["IsNode"] = 2;
                            ggDr["IsChoose"] = true;
                            dt.Rows.Add(ggDr);
                        }
                    }
                }
            }

            db.InsertBatch("QyXinYuList", dt);
        }
        protected override void QyXinYuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // The award import has three paths. When TBContext.DQInfo (not AreaName) is
            // DQZaoZhuang, A7 is stored with MyType 0 and only MyType 0 rows are replaced. DQTaiAn
            // and DQTaiAnNew store extra award fields with no MyType and replace all of the
            // company's rows. Other areas use the base method.
            if (TBContext.DQInfo == "DQZaoZhuang")
            {
                XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A7']");
                if (node == null)
                {
                    return;
                }
                ArrayList saveGuidList = GetIsChooseGuidlst("QyXinYuList", "danweiname,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0 and myType=0", db);
                DataView dvChosen = db.ExecuteDataView("select * from QyXinYuList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0 and myType=0");
                db.ExecuteNonQuery("delete from QyXinYuList where myType=0 and danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
                DataTable dt = db.ExecuteDataView("select * from QyXinYuList where 1<>1 ").Table;
                foreach (XmlNode child in node.ChildNodes)
                {
                    DataRow dr = dt.NewRow();
                    dr["danweiguid"] = strCurrDWGuid;
                    dr["danweiname"] = strCurrDWName;
                    if (child.Name == "HJItem")
                    {
                        dr["Guid"] = GetNodeValue(child, "HJGuid");
                        dr["MC"] = GetNodeValue(child, "HJName");
                    }
                    else
                    {
                        dr["Guid"] = GetNodeValue(child, "ZhengGuid");
                        dr["MC"] = GetNodeValue(child, "ZhengShuName");
                    }
                    dr["AwardProject"] = GetNodeValue(child, "AwardProject");
                    dr["Type"] = "A7";
                    dr["iszhengshu"] = 0;
                    dr["IsNode"] = 0;
                    // MyType "0" keeps these rows apart from the MyType 1 rows of QyXinYuInfo2. Do
                    // skips QyXinYuInfo2 when AreaName is DQZaoZhuang.
                    dr["MyType"] = "0";
                    dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]);
                    if (saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]))
                    {
                        GetDBValue(dvChosen, "Guid", dr);
                    }

                    dt.Rows.Add(dr);
                    foreach (XmlNode grandson in child.ChildNodes)
                    {
                        if (grandson.Name == "DetailZheng")
                        {
                            DataRow gDr = dt.NewRow();
                            gDr["danweiguid"] = strCurrDWGuid;
                            gDr["danweiname"] = strCurrDWName;
                            gDr["Guid"] = dr["Guid"];
                            gDr["mc"] = grandson.Attributes["mc"].Value;
                            gDr["Type"] = grandson.Attributes["Type"].Value;
                            gDr["iszhengshu"] = 0;
                            gDr["IsNode"] = 1;
                            gDr["IsChoose"] = true;
                            dt.Rows.Add(gDr);
                            foreach (XmlNode greatGrandson in grandson.ChildNodes)
                            {
                                DataRow ggDr = dt.NewRow();
                                ggDr["danweiguid"] = strCurrDWGuid;
                                ggDr["danweiname"] = strCurrDWName;
                                ggDr["Guid"] = dr["Guid"];
                                ggDr["Type"] = grandson.Attributes["Type"].Value;
                                ggDr["mc"] = grandson.Attributes["mc"].Value;
                                ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                                ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                                ggDr["iszhengshu"] = 0;
                                ggDr["IsNode"] = 2;
                                ggDr["IsChoose"] = true;
                                dt.Rows.Add(ggDr);
                            }
                        }
                    }
                }
                db.InsertBatch("QyXinYuList", dt);
            }
            else
            {
                XmlNode node = null;
                {
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                    {
                        node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A7']");
                        if (node == null)
                        {
                            return;
                        }
                        ArrayList saveGuidList = GetIsChooseGuidlst("QyXinYuList", "danweiname,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0", db);
                        DataView dvChosen = db.ExecuteDataView("select * from QyXinYuList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
                        db.ExecuteNonQuery("delete from QyXinYuList where danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
                        DataTable dt = db.ExecuteDataView("select * from QyXinYuList where 1<>1 ").Table;
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            DataRow dr = dt.NewRow();
                            dr["danweiguid"] = strCurrDWGuid;
                            dr["danweiname"] = strCurrDWName;
                            if (child.Name == "HJItem")
                            {
                                dr["Guid"] = GetNodeValue(child, "HJGuid");
                                dr["MC"] = GetNodeValue(child, "HJName");
                            }
                            else
                            {
                                dr["Guid"] = GetNodeValue(child, "ZhengGuid");
                                dr["MC"] = GetNodeValue(child, "ZhengShuName");
                            }
                            dr["AwardProject"] = GetNodeValue(child, "AwardProject");
                            // The TaiAn path also fills four columns the other paths leave empty:
                            // AwardGrade, AwardDepartment, AwardDate and BeiZhu go into
                            // ZhengShuName, BanJiangBuMen, HuoJiangDate and HuoJiangLeiBie.
                            dr["ZhengShuName"] = GetNodeValue(child, "AwardGrade");
                            dr["BanJiangBuMen"] = GetNodeValue(child, "AwardDepartment");
                            dr["HuoJiangDate"] = GetNodeValue(child, "AwardDate");
                            dr["HuoJiangLeiBie"] = GetNodeValue(child, "BeiZhu");
                            dr["Type"] = "A7";
                            dr["iszhengshu"] = 0;
                            dr["IsNode"] = 0;
                            dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]);
                            if (saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]))
                            {
                                GetDBValue(dvChosen, "Guid", dr);
                            }

                            dt.Rows.Add(dr);
                            foreach (XmlNode grandson in child.ChildNodes)
                            {
                                if (grandson.Name == "DetailZheng")
                                {
                                    DataRow gDr = dt.NewRow();
                                    gDr["danweiguid"] = strCurrDWGuid;
                                    gDr["danweiname"] = strCurrDWName;
                                    gDr["Guid"] = dr["Guid"];
                                    gDr["mc"] = grandson.Attributes["mc"].Value;
                                    gDr["Type"] = grandson.Attributes["Type"].Value;
                                    gDr["iszhengshu"] = 0;
                                    gDr["IsNode"] = 1;
                                    gDr["IsChoose"] = true;
                                    dt.Rows.Add(gDr);
                                    foreach (XmlNode greatGrandson in grandson.ChildNodes)
                                    {
                                        DataRow ggDr = dt.NewRow();
                                        ggDr["danweiguid"] = strCurrDWGuid;
                                        ggDr["danweiname"] = strCurrDWName;
                                        ggDr["Guid"] = dr["Guid"];
                                        ggDr["Type"] = grandson.Attributes["Type"].Value;
                                        ggDr["mc"] = grandson.Attributes["mc"].Value;
                                        ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                                        ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                                        ggDr["iszhengshu"] = 0;
                                        ggDr["IsNode"] = 2;
                                        ggDr["IsChoose"] = true;
                                        dt.Rows.Add(ggDr);
                                    }
                                }
                            }
                        }
                        db.InsertBatch("QyXinYuList", dt);
                    }
                    else
                    {
                        base.QyXinYuInfo(xdoc, strCurrDWGuid, strCurrDWName, db);
                    }
                }
            }
        }

        //会员端企业合同行为材料：（带合同金额的）工程业绩
        protected override void QyYeJiInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, string MyType, DB db)
        {
            // Contract records from A5 into QyYeJiList for one MyType; Do calls this with "0", "1"
            // and "2" on the same node. saveGuidList is filtered by MyType, so ticks are kept per
            // MyType. dvChosen takes every chosen level-0 row of the company.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A5']");
            if (node == null)
            {
                return;
            }
            DataTable dt = db.ExecuteDataView("select * from QyYeJiList where 1<>1 ").Table;
            ArrayList saveGuidList = GetIsChooseGuidlst("QyYeJiList", "Guid,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0 and myType=" + MyType, db);
            DataView dvXMName = db.ExecuteDataView("select XMname,Guid from QyYeJiList where  IsChoose=true and IsNode=0 and MyType=0 and danweiguid = '" + SqlText(strCurrDWGuid) + "'"); //建安不要清
            DataView dvChosen = db.ExecuteDataView("select * from QyYeJiList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");//通过来源不判断，判断是不是选择了保存的设置２３之外的 不同来源是ｊ
            // This delete goes through TBContext.ProjectFileInfo rather than db. Only rows of this
            // MyType are removed, so the rows from the other two passes stay.
            TBContext.ProjectFileInfo.ExecuteNonQuery("delete from QyYeJiList where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and MyType=" + MyType);

            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;
                //读取固定节点内容
                dr["Guid"] = GetNodeValue(child, "YJGuid");
                dr["XMname"] = GetNodeValue(child, "YJName");
                dr["JianSheDW"] = GetNodeValue(child, "JianSheDanWei");
                dr["PGuid"] = GetNodeValue(child, "PMGuid");
                dr["PName"] = GetNodeValue(child, "PMName");
                if (!String.IsNullOrEmpty(GetNodeValue(child, "ZhongBiaoPriceDW")))
                {
                    dr["ZhongBiaoJia"] = GetNodeValue(child, "ZhongBiaoPrice") + GetNodeValue(child, "ZhongBiaoPriceDW");
                }
                else if (String.IsNullOrEmpty(GetNodeValue(child, "ZhongBiaoPrice")))
                {
                    dr["ZhongBiaoJia"] = GetNodeValue(child, "ZhongBiaoPrice");
                }
                else
                {
                    dr["ZhongBiaoJia"] = Convert.ToString(Convert.ToDouble(GetNodeValue(child, "ZhongBiaoPrice")) * 10000);
                }
                dr["ZhongBiaoFL"] = GetNodeValue(child, "ZhongBiaoFeiLv");
                dr["ZhongBiaoDate"] = GetNodeValue(child, "ZhongBiaoDate");
                dr["kaigongdate"] = GetNodeValue(child, "KaiGongDate");
                dr["jungongdate"] = GetNodeValue(child, "JunGongDate");
                dr["MyType"] = MyType;
                dr["IsNode"] = 0;
                dr["IsChoose"] = saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]);
                if (saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                #region 不同地区读取不是固定值的内容
                // TaiAn templates fill spare columns. For TAZC(HW) and TAZC(FW), CaiGouNum, Price,
                // LianXiPerson, LianXiTel and BiaoDuanSize go into XiangMuTouZi, JianLiFanWei,
                // fabaorenlianxiren, dabaorendizhi and jiansheguimo. The four listed design and
                // survey templates put BiaoDuanAddress into XiangMuTouZi.
                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                {
                    if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)")
                    {
                        dr["XiangMuTouZi"] = GetNodeValue(child, "CaiGouNum");
                        dr["JianLiFanWei"] = GetNodeValue(child, "Price");
                        dr["fabaorenlianxiren"] = GetNodeValue(child, "LianXiPerson");
                        dr["dabaorendizhi"] = GetNodeValue(child, "LianXiTel");
                        dr["jiansheguimo"] = GetNodeValue(child, "BiaoDuanSize");
                    }
                    else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCZB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGSJWJ2017" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TASGKCWJ2017")
                    {
                        dr["XiangMuTouZi"] = GetNodeValue(child, "BiaoDuanAddress");
                    }
                }
                #endregion

                dt.Rows.Add(dr);

                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gr = dt.NewRow();
                        gr["danweiguid"] = strCurrDWGuid;
                        gr["danweiname"] = strCurrDWName;
                        gr["Guid"] = GetNodeValue(child, "YJGuid");
                        gr["mc"] = grandson.Attributes["mc"].Value;
                        gr["Type"] = grandson.Attributes["Type"].Value;
                        gr["MyType"] = MyType;
                        gr["IsNode"] = 1;
                        gr["IsChoose"] = true;
                        dt.Rows.Add(gr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggr = dt.NewRow();
                            ggr["danweiguid"] = strCurrDWGuid;
                            ggr["danweiname"] = strCurrDWName;
                            ggr["Guid"] = GetNodeValue(child, "YJGuid");
                            ggr["Type"] = grandson.Attributes["Type"].Value;
                            ggr["mc"] = grandson.Attributes["mc"].Value;
                            ggr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggr["MyType"] = MyType;
                            ggr["IsNode"] = 2;
                            ggr["IsChoose"] = true;
                            dt.Rows.Add(ggr);
                        }
                    }
                }
            }
            db.InsertBatch("QyYeJiList", dt);
        }

        /// <summary>
        /// Projects from A9 into QyZaiJianXMList. The restore key joins danweiname, Guid, isnode
        /// and Type, matching the four columns given to GetIsChooseGuidlst. DataRow column lookup
        /// ignores case, so dr["isnode"] reads the IsNode value 0 set just before it. Because of
        /// the XPath filter, Type is always "A9", giving keys like "Name,y1,0,A9". The price rule
        /// is the same as in QyYeJiInfo, stored in hetongjia.
        /// </summary>
        protected override void QyZaiJianXMInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A9']");
            if (node == null)
            {
                return;
            }
            ArrayList saveGuidList = GetIsChooseGuidlst("QyZaiJianXMList", "danweiname,Guid,isnode,Type", "danweiguid = '" + SqlText(strCurrDWGuid) + "'", db);
            DataView dvChosen = db.ExecuteDataView("select * from QyZaiJianXMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
            DataTable dt = db.ExecuteDataView("select * from QyZaiJianXMList where 1<>1 ").Table;
            // The keys, the chosen rows and the empty schema are all read before this delete,
            // which removes every row of the company.
            db.ExecuteNonQuery("delete from QyZaiJianXMList where danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;

                dr["Guid"] = GetNodeValue(child, "YJGuid");
                dr["XMMC"] = GetNodeValue(child, "YJName");
                dr["pname"] = GetNodeValue(child, "PMName");
                dr["fabaorenmingcheng"] = GetNodeValue(child, "JianSheDanWei");
                if (!String.IsNullOrEmpty(GetNodeValue(child, "ZhongBiaoPriceDW")))
                {
                    dr["hetongjia"] = GetNodeValue(child, "ZhongBiaoPrice") + GetNodeValue(child, "ZhongBiaoPriceDW");
                }
                else if (String.IsNullOrEmpty(GetNodeValue(child, "ZhongBiaoPrice")))
                {
                    dr["hetongjia"] = GetNodeValue(child, "ZhongBiaoPrice");
                }
                else
                {
                    dr["hetongjia"] = Convert.ToString(Convert.ToDouble(GetNodeValue(child, "ZhongBiaoPrice")) * 10000);
                }
                dr["IsNode"] = 0;
                dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"] + "," + dr["isnode"] + "," + dr["Type"]);
                if (saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"] + "," + dr["isnode"] + "," + dr["Type"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gr = dt.NewRow();

                        gr["danweiguid"] = strCurrDWGuid;
                        gr["danweiname"] = strCurrDWName;
                        gr["Guid"] = GetNodeValue(child, "YJGuid");
                        gr["mc"] = grandson.Attributes["mc"].Value;
                        gr["Type"] = grandson.Attributes["Type"].Value;
                        gr["IsNode"] = 1;
                        gr["IsChoose"] = true;
                        dt.Rows.Add(gr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggr = dt.NewRow();
                            ggr["danweiguid"] = strCurrDWGuid;
                            ggr["danweiname"] = strCurrDWName;
                            ggr["Guid"] = GetNodeValue(child, "YJGuid");
                            ggr["Type"] = grandson.Attributes["Type"].Value;
                            ggr["mc"] = grandson.Attributes["mc"].Value;
                            ggr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggr["IsNode"] = 2;
                            ggr["IsChoose"] = true;
                            dt.Rows.Add(ggr);
                        }
                    }
                }
            }
            db.InsertBatch("QyZaiJianXMList", dt);
        }

        //允许下载会员库，但是默认弹出输入CA的框
        public override bool OnPrepareOpen()
        {

            // Returns false to cancel whenever the user declines or a required credential is
            // missing. A true result means the credential fields for the chosen mode have been set
            // for the Load handler and Do.
            try
            {
                // Any stored profile row counts as an earlier fetch, and declining the question
                // cancels.
                int cnt = TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from QyXinYongList");
                if (cnt > 0)
                {
                    if (!MsgBox.ShowQuestionYesNo("企业信息已经获取，是否重新获取？"))
                    {
                        return false;
                    }
                }
                #region ca和签名
                // IsNeedCADogNum picks the credential mode. "0" asks only for a login ID. "1"
                // needs a CA certificate, except DQLinZi with XMType "4", which asks for ID and
                // password. "2" tries the certificate and falls back to ID and password. "3" reads
                // the dog number. "4" takes a serial typed by hand. Any other value gathers
                // nothing and returns true.
                if (TBContext.BasicDB.IsNeedCADogNum == "0")
                {
                    if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQBinZhou")
                    {
                        // DQBinZhou uses its own dialog, and the code entered there becomes
                        // LoginID.
                        InputHYLoginID_BZ fInput = new InputHYLoginID_BZ();
                        fInput.LoginID = "";
                        fInput.Text = "请输入企业组织机构代码或社会信用代码";
                        if (fInput.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        this.LoginID = fInput.LoginID;
                        if (string.IsNullOrEmpty(LoginID))
                        {
                            MsgBox.ShowWarning("请输入企业组织机构代码或社会信用代码：");
                            return false;
                        }
                    }
                    else
                    {
                        InputHYLoginID fInput = new InputHYLoginID();
                        fInput.LoginID = "";
                        fInput.Text = "输入登陆名";
                        if (fInput.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        this.LoginID = fInput.LoginID;
                        if (string.IsNullOrEmpty(LoginID))
                        {
                            MsgBox.ShowWarning("请输入用户名");
                            return false;
                        }
                    }
                }
                else //如果 需要登陆
                {
                    if (TBContext.BasicDB.IsNeedCADogNum == "1")
                    {
                        if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQLinZi" && TBContext.ProjectFileInfo.CurrentProject.XMType == "4")
                        {
                            InputHYLoginID fInput = new InputHYLoginID();
                            fInput.LoginID = "";
                            fInput.Text = "输入用户名密码";
                            DialogResult result = fInput.ShowDialog();
                            if (result != DialogResult.OK)
                            {
                                return false;
                            }
                            PassWord = fInput.PassWord;
                            this.LoginID = fInput.LoginID;
                            // Both values must be non-empty, and the same warning is shown
                            // whichever one is missing.
                            if (string.IsNullOrEmpty(LoginID)||string.IsNullOrEmpty(PassWord))
                            {
                                MsgBox.ShowWarning("请输入密码");
                                return false;
                            }
                        }
                        else
                        {
                            // CAInit must return 1 and EpCertInit must return a non-zero value.
                            // Any other result cancels with an error before the serial is read.
                            int nStatus = global::AlvoRioCA.CAInit(TBContext.BasicDB.Bid_CAType);
                            if (nStatus != 1)
                            {
                                MsgBox.ShowError("CA驱动组件初始化失败，请检查CA驱动，或重新安装！");
                                return false;
                            }
                            //检查用户是否插入CA锁
                            nStatus = global::AlvoRioCA.EpCertInit(0, "", "");
                            if (nStatus == 0)
                            {
                                MsgBox.ShowError("CA证书初始化失败，请检查CA锁是否插上！");
                                return false;
                            }
                            CertSN = global::AlvoRioCA.GetCertSN();
                            if (string.IsNullOrEmpty(CertSN))
                            {
                                MsgBox.ShowWarning("请确认插入CA数字证书，如再不行，请重新插拔一下！");
                                return false;
                            }
                        }
                    }
                    //设置的是可以 插入CA 不插入CA下载会员库
                    else if (TBContext.BasicDB.IsNeedCADogNum == "2")
                    {
                        // In mode "2" the init results are not checked, and an empty serial just
                        // opens the ID and password dialog. Only the login ID is required there;
                        // an empty password is accepted.
                        global::AlvoRioCA.CAInit(TBContext.BasicDB.Bid_CAType);
                        global::AlvoRioCA.EpCertInit(0, "", "");
                        CertSN = global::AlvoRioCA.GetCertSN();
                        if (string.IsNullOrEmpty(CertSN))
                        {
                            InputHYLoginID fInput = new InputHYLoginID();
                            fInput.LoginID = "";
                            if (fInput.ShowDialog() != DialogResult.OK)
                            {
                                return false;
                            }
                            this.LoginID = fInput.LoginID;
                            PassWord = fInput.PassWord;
                            if (string.IsNullOrEmpty(LoginID))
                            {
                                MsgBox.ShowWarning("请输入用户名");
                                return false;
                            }
                        }
                    }
                    else if (TBContext.BasicDB.IsNeedCADogNum == "3")
                    {
                        // Mode "3" sends only the dog number to GetAllQyInfoByBiaoShuDogNum in Do,
                        // but it is also part of every validation string.
                        BiaoShuDogNum = Sense4.GetDogNum();
                        if (string.IsNullOrEmpty(BiaoShuDogNum))
                        {
                            MsgBox.ShowWarning("请插上白锁");
                            return false;
                        }
                    }
                    else if (TBContext.BasicDB.IsNeedCADogNum == "4")
                    {
                        InputHYLoginID fInput = new InputHYLoginID();
                        fInput.LoginID = "";
                        fInput.Text = "输入证书序列号";
                        if (fInput.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        // The typed text goes into CertSN, not LoginID, so later service calls
                        // send it as the certificate serial.
                        this.CertSN = fInput.LoginID;
                        if (string.IsNullOrEmpty(CertSN))
                        {
                            MsgBox.ShowWarning("请输入证书序列号");
                            return false;
                        }
                    }
                }
                #endregion
            }
            catch (Exception wex)
            {
                throw wex;
            }
            return true;
        }

        /// <summary>
        /// TaiAn proof records into QyQtTBCLZMList, one call per MyType. MyType picks the section
        /// and the id element: "2" uses A12 and ZMGuid, "4" A14 and SheBaoGuid, "5" A15 and
        /// NSZMGuid, "6" A16 and JCGuid, "9" A19 and SQGuid. Any other value finds no node and
        /// returns.
        /// </summary>
        protected void DQTaiAnQyQiTaZhengMingInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string MyType)
        {
            XmlNode node = null;
            if (MyType == "4")
            {
                node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A14']");
            }
            else if (MyType == "5")
            {
                node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A15']");
            }
            else if (MyType == "6")
            {
                node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A16']");
            }
            else if (MyType == "9")
            {
                node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A19']");
            }
            else if (MyType == "2")
            {
                node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A12']");
            }
            if (node == null)
            {
                return;
            }
            DataTable dt = db.ExecuteDataView("select * from QyQtTBCLZMList where 1<>1 ").Table;
            // These keys are not filtered by MyType, while the delete below is. For MyType other
            // than "2", MC is the section's mc for every child, so all items share one key: if any
            // was ticked before, every item of that section comes back ticked.
            ArrayList saveGuidList = GetIsChooseGuidlst("QyQtTBCLZMList", "danweiname,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "'", db);
            DataView dvChosen = db.ExecuteDataView("select * from QyQtTBCLZMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");

            // MyType is compared as quoted text here, for example MyType='4', and only that
            // MyType's rows are replaced.
            db.ExecuteNonQuery("delete from QyQtTBCLZMList  where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "')" + "and MyType='" + SqlText(MyType) + "'");
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;
                // Only MyType "2" replaces mc with each proof's own ZhengMingName, which also
                // gives each of its items a separate restore key.
                if (MyType == "2")
                {
                    dr["mc"] = GetNodeValue(child, "ZhengMingName");
                    dr["Guid"] = GetNodeValue(child, "ZMGuid");
                    dr["ReMark"] = GetNodeValue(child, "BeiZhu");
                }
                else if (MyType == "4")
                {
                    dr["Guid"] = GetNodeValue(child, "SheBaoGuid");
                    dr["StartTime"] = GetNodeValue(child, "JiaoNaStartTime");
                    dr["BeiYongDate"] = GetNodeValue(child, "JiaoNaEndTime");
                    dr["BeiZhu"] = GetNodeValue(child, "BeiZhu");
                }
                else if (MyType == "5")
                {
                    dr["Guid"] = GetNodeValue(child, "NSZMGuid");
                    dr["BeiYongDate"] = GetNodeValue(child, "NSZMYear");
                    dr["BeiZhu"] = GetNodeValue(child, "BeiZhu");
                }
                else if (MyType == "6")
                {
                    dr["Guid"] = GetNodeValue(child, "JCGuid");
                    dr["BeiYongName"] = GetNodeValue(child, "JCBGName");
                    dr["BeiYongType"] = GetNodeValue(child, "JCType");
                    dr["YPName"] = GetNodeValue(child, "YPName");
                    dr["BeiYongDate"] = GetNodeValue(child, "JCTime");
                    dr["yxq"] = GetNodeValue(child, "JGName");
                    dr["BeiZhu"] = GetNodeValue(child, "BeiZhu");
                }
                else if (MyType == "9")
                {
                    dr["Guid"] = GetNodeValue(child, "SQGuid");
                    dr["BeiZhu"] = GetNodeValue(child, "ChangeContent");
                    dr["BeiYongDate"] = GetNodeValue(child, "SQDate");
                }
                dr["IsNode"] = 0;
                dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]);
                dr["myType"] = MyType;
                if (saveGuidList.Contains(dr["danweiname"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gr = dt.NewRow();
                        gr["danweiguid"] = strCurrDWGuid;
                        gr["danweiname"] = strCurrDWName;
                        if (MyType == "2")
                        {
                            gr["Guid"] = GetNodeValue(child, "ZMGuid");
                        }
                        else if (MyType == "4")
                        {
                            gr["Guid"] = GetNodeValue(child, "SheBaoGuid");
                        }
                        else if (MyType == "5")
                        {
                            gr["Guid"] = GetNodeValue(child, "NSZMGuid");
                        }
                        else if (MyType == "6")
                        {
                            gr["Guid"] = GetNodeValue(child, "JCGuid");
                        }
                        else if (MyType == "9")
                        {
                            gr["Guid"] = GetNodeValue(child, "SQGuid");
                        }
                        gr["mc"] = grandson.Attributes["mc"].Value;
                        gr["Type"] = grandson.Attributes["Type"].Value;
                        gr["myType"] = MyType;
                        gr["IsNode"] = 1;
                        gr["IsChoose"] = true;
                        dt.Rows.Add(gr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggr = dt.NewRow();
                            ggr["danweiguid"] = strCurrDWGuid;
                            ggr["danweiname"] = strCurrDWName;
                            if (MyType == "2")
                            {
                                ggr["Guid"] = GetNodeValue(child, "ZMGuid");
                            }
                            else if (MyType == "4")
                            {
                                ggr["Guid"] = GetNodeValue(child, "SheBaoGuid");
                            }
                            else if (MyType == "5")
                            {
                                ggr["Guid"] = GetNodeValue(child, "NSZMGuid");
                            }
                            else if (MyType == "6")
                            {
                                ggr["Guid"] = GetNodeValue(child, "JCGuid");
                            }
                            else if (MyType == "9")
                            {
                                ggr["Guid"] = GetNodeValue(child, "SQGuid");
                            }
                            ggr["Type"] = grandson.Attributes["Type"].Value;
                            ggr["mc"] = grandson.Attributes["mc"].Value;
                            ggr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggr["myType"] = MyType;
                            ggr["IsNode"] = 2;
                            ggr["IsChoose"] = true;
                            dt.Rows.Add(ggr);
                        }
                    }
                }
            }
            db.InsertBatch("QyQtTBCLZMList", dt);
        }
        /// <summary>
        /// 企业信用,其它会员库：其它业绩信息 a10节点
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        /// <param name="db"></param>
        protected void QyQiTaInfo_DQTaiAn(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType)
        {
            // Does nothing outside DQTaiAn and DQTaiAnNew. It reads A10 into QyQiTaList with the
            // given myType, and Do passes "10". The restore key danweiname,Guid uses each
            // certificate's ZhengGuid, so ticks follow individual certificates. ZhengShuNo is kept
            // in BeiZhu and EndDate in yxq.
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
            {
                XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A10']");
                if (node == null)
                {
                    return;
                }
                DataTable dt = db.ExecuteDataView("select * from QyQiTaList where 1<>1 ").Table;
                ArrayList saveGuidList = GetIsChooseGuidlst("QyQiTaList", "danweiname,Guid", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0", db);
                DataView dvChosen = db.ExecuteDataView("select * from QyQiTaList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");

                db.ExecuteNonQuery("delete from QyQiTaList where danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'" + "and MyType='" + SqlText(myType) + "'");
                foreach (XmlNode child in node.ChildNodes)
                {
                    DataRow dr = dt.NewRow();
                    dr["danweiguid"] = strCurrDWGuid;
                    dr["danweiname"] = strCurrDWName;
                    dr["mc"] = node.Attributes["mc"].Value;
                    dr["Type"] = node.Attributes["Type"].Value;
                    dr["Guid"] = GetNodeValue(child, "ZhengGuid");
                    dr["ZhengName"] = GetNodeValue(child, "ZhengShuName");
                    dr["BeiZhu"] = GetNodeValue(child, "ZhengShuNo");
                    dr["yxq"] = GetNodeValue(child, "EndDate");
                    dr["PromulgateDate"] = GetNodeValue(child, "PromulgateDate");
                    dr["PromulgateDanWei"] = GetNodeValue(child, "PromulgateDanWei");
                    dr["IsNode"] = 0;
                    dr["myType"] = myType;
                    dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"]);
                    if (saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"]))
                    {
                        GetDBValue(dvChosen, "Guid", dr);
                    }

                    dt.Rows.Add(dr);
                    foreach (XmlNode grandson in child.ChildNodes)
                    {
                        if (grandson.Name == "DetailZheng")
                        {
                            DataRow gr = dt.NewRow();
                            gr["danweiguid"] = strCurrDWGuid;
                            gr["danweiname"] = strCurrDWName;
                            gr["Guid"] = GetNodeValue(child, "ZhengGuid");
                            gr["mc"] = grandson.Attributes["mc"].Value;
                            gr["Type"] = grandson.Attributes["Type"].Value;
                            gr["myType"] = myType;
                            gr["IsNode"] = 1;
                            gr["IsChoose"] = true;
                            dt.Rows.Add(gr);
                            foreach (XmlNode greatGrandson in grandson.ChildNodes)
                            {
                                DataRow ggr = dt.NewRow();
                                ggr["danweiguid"] = strCurrDWGuid;
                                ggr["danweiname"] = strCurrDWName;
                                ggr["Guid"] = GetNodeValue(child, "ZhengGuid");
                                ggr["Type"] = grandson.Attributes["Type"].Value;
                                ggr["mc"] = grandson.Attributes["mc"].Value;
                                ggr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                                ggr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                                ggr["myType"] = myType;
                                ggr["IsNode"] = 2;
                                ggr["IsChoose"] = true;
                                dt.Rows.Add(ggr);
                            }
                        }
                    }
                }
                db.InsertBatch("QyQiTaList", dt);
            }
        }
        /// <summary>
        /// A13 people into QyPMList with the given myType, and Do passes "3". Its delete covers
        /// only that MyType, and the default delete in QyPMListInfo skips MyType 3, so the two
        /// importers share the table without erasing each other's rows. The restore key is Guid,MC,
        /// with MC the section's mc.
        /// </summary>
        public void DQTaiAnQyPMListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db, string myType)
        {
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A13']");

            if (node == null)
            {
                return;
            }
            ArrayList saveGuidList = GetIsChooseGuidlst("QyPMList", "Guid,MC", "danweiguid = '" + SqlText(strCurrDWGuid) + "'", db);
            DataView dvChosen = db.ExecuteDataView("select * from QyPMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");
            db.ExecuteNonQuery("delete from QyPMList where (danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and MyType=" + myType);
            DataTable dt = db.ExecuteDataView("select * from QyPMList where 1<>1 ").Table;
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;
                // The person id comes from KCPeopleGuid and is repeated on the detail and file
                // rows below.
                dr["Guid"] = GetNodeValue(child, "KCPeopleGuid");
                dr["Pmname"] = GetNodeValue(child, "KCPeopleName");
                dr["sex"] = GetNodeValue(child, "KCPeopleSex");
                dr["PmAge"] = GetNodeValue(child, "Birthday");
                dr["PmSFZH"] = GetNodeValue(child, "KCPeopleIDCardNo");
                dr["PmXueLi"] = GetNodeValue(child, "XueLi");
                dr["PmZhiChen"] = GetNodeValue(child, "ZhiCheng");

                dr["PmZhiWu"] = GetNodeValue(child, "ZhiWu");
                dr["cjgznx"] = GetNodeValue(child, "WorkYear");
                dr["PMJZSlevel"] = GetNodeValue(child, "ContactPhone");

                dr["yanglaobaoxian"] = GetNodeValue(child, " Address");
                dr["csxmjlnx"] = GetNodeValue(child, " WorkExperience");

                dr["yxq"] = GetNodeValue(child, "KCZhengYXQ");
                dr["ZhengNO"] = GetNodeValue(child, "ZhengNO");
                dr["PmZhuanYe"] = GetNodeValue(child, "ZhuangYe");

                dr["ZhengShuName"] = GetNodeValue(child, "ZhengShuName");
                dr["FaZhengDate"] = GetNodeValue(child, "FaZhengDate");
                dr["FaZhengOrg"] = GetNodeValue(child, "FaZhengOrg");
                dr["AwardName"] = GetNodeValue(child, "AwardName");
                dr["AwardTime"] = GetNodeValue(child, "AwardTime");
                dr["AwardOrganiz"] = GetNodeValue(child, "AwardOrganiz");
                dr["BeiZhu"] = GetNodeValue(child, "BeiZhu");

                dr["IsNode"] = 0;
                if (!string.IsNullOrEmpty(myType)) { dr["MyType"] = myType; }

                dr["IsChoose"] = saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]);
                if (saveGuidList.Contains(dr["Guid"] + "," + dr["MC"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gDr = dt.NewRow();
                        gDr["danweiguid"] = strCurrDWGuid;
                        gDr["danweiname"] = strCurrDWName;
                        gDr["Guid"] = GetNodeValue(child, "KCPeopleGuid");
                        gDr["mc"] = grandson.Attributes["mc"].Value;
                        gDr["Type"] = grandson.Attributes["Type"].Value;
                        gDr["IsNode"] = 1;
                        gDr["IsChoose"] = true;
                        if (!string.IsNullOrEmpty(myType)) { gDr["MyType"] = myType; }
                        dt.Rows.Add(gDr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggDr = dt.NewRow();
                            ggDr["danweiguid"] = strCurrDWGuid;
                            ggDr["danweiname"] = strCurrDWName;
                            ggDr["Guid"] = GetNodeValue(child, "KCPeopleGuid");
                            ggDr["Type"] = grandson.Attributes["Type"].Value;
                            ggDr["mc"] = grandson.Attributes["mc"].Value;
                            ggDr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggDr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggDr["IsNode"] = 2;
                            ggDr["IsChoose"] = true;
                            if (!string.IsNullOrEmpty(myType)) { ggDr["MyType"] = myType; }
                            dt.Rows.Add(ggDr);
                        }
                    }
                }
            }
            db.InsertBatch("QyPMList", dt);
        }

        protected override void QySuSongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Records from A8 into QySuSongList, keyed by SSGuid, with BeiZhu stored in ReMark.
            // The TaiAn areas also store ZhongCaiDate in yxq. All of the company's rows are
            // deleted after the old keys are read.
            XmlNode node = xdoc.SelectSingleNode("/ZhengType/Main[@Type='A8']");
            if (node == null)
            {
                return;
            }
            DataTable dt = db.ExecuteDataView("select * from QySuSongList where 1<>1 ").Table;
            ArrayList saveGuidList = GetIsChooseGuidlst("QySuSongList", "danweiname,Guid", "danweiguid = '" + SqlText(strCurrDWGuid) + "' and IsNode=0", db);
            DataView dvChosen = db.ExecuteDataView("select * from QySuSongList where (danweiguid = '" + SqlText(strCurrDWGuid) + "' or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "') and IsChoose=true and IsNode=0");

            db.ExecuteNonQuery("delete from QySuSongList where danweiguid = '" + SqlText(strCurrDWGuid) + "'or danweiguid ='" + SqlText(strCurrDWGuid.Split('★')[0]) + "'");
            foreach (XmlNode child in node.ChildNodes)
            {
                DataRow dr = dt.NewRow();
                dr["danweiguid"] = strCurrDWGuid;
                dr["danweiname"] = strCurrDWName;
                dr["mc"] = node.Attributes["mc"].Value;
                dr["Type"] = node.Attributes["Type"].Value;
                dr["Guid"] = GetNodeValue(child, "SSGuid");

                if (TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAn" || TBContext.ProjectFileInfo.CurrentProject.AreaName == "DQTaiAnNew")
                {
                    dr["yxq"] = GetNodeValue(child, "ZhongCaiDate");
                }
                dr["ReMark"] = GetNodeValue(child, "BeiZhu");

                dr["IsNode"] = 0;
                // The restore key is danweiname,Guid, matching the columns passed to
                // GetIsChooseGuidlst above, so each record keeps its own tick.
                dr["IsChoose"] = saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"]);
                if (saveGuidList.Contains(dr["danweiname"] + "," + dr["Guid"]))
                {
                    GetDBValue(dvChosen, "Guid", dr);
                }

                dt.Rows.Add(dr);
                foreach (XmlNode grandson in child.ChildNodes)
                {
                    if (grandson.Name == "DetailZheng")
                    {
                        DataRow gr = dt.NewRow();
                        gr["danweiguid"] = strCurrDWGuid;
                        gr["danweiname"] = strCurrDWName;
                        gr["Guid"] = GetNodeValue(child, "SSGuid");
                        gr["mc"] = grandson.Attributes["mc"].Value;
                        gr["Type"] = grandson.Attributes["Type"].Value;
                        gr["IsNode"] = 1;
                        gr["IsChoose"] = true;
                        dt.Rows.Add(gr);
                        foreach (XmlNode greatGrandson in grandson.ChildNodes)
                        {
                            DataRow ggr = dt.NewRow();
                            ggr["danweiguid"] = strCurrDWGuid;
                            ggr["danweiname"] = strCurrDWName;
                            ggr["Guid"] = GetNodeValue(child, "SSGuid");
                            ggr["Type"] = grandson.Attributes["Type"].Value;
                            ggr["mc"] = grandson.Attributes["mc"].Value;
                            ggr["FileId"] = greatGrandson.Attributes["FileID"].Value;
                            ggr["FileGuid"] = greatGrandson.Attributes["FileGuid"].Value;
                            ggr["IsNode"] = 2;
                            ggr["IsChoose"] = true;
                            dt.Rows.Add(ggr);
                        }
                    }
                }
            }

            db.InsertBatch("QySuSongList", dt);
        }

        //SQL文本中的单引号转义
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal: ab'c
            // becomes ab''c. A null input returns null, which string concatenation turns into
            // empty text.
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
