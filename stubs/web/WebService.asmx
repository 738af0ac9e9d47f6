<%@ WebService Language="C#" Class="WebService" %>
// Stand-in for the province member library's web service (会员库/诚信库, BasicDB WebServiceIP):
// finds the account by certificate serial, login name or dongle number in App_Data/members.xml,
// checks the MD5 check string "**ALVORIO" + CertSN + LoginID + PassWord + BiaoShuDogNum + "##"
// (PassWord is empty for certificate and dongle logins), and answers with the company's data.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Linq;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.None)]
public class WebService : System.Web.Services.WebService
{
    private const string Refusal = "账号或密码不正确！";

    /// <summary>
    /// 账号的身份类型，如 "13;14"；账号或密码不对时没有身份类型（空串）
    /// </summary>
    [WebMethod]
    public string GetUserTypeList(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string BiaoShuDogNum)
    {
        return Types(Login(strVolidata, CertSN, LoginID, BiaoShuDogNum, null, true));
    }

    /// <summary>
    /// 密码单独传入、校验串不含密码；账号或密码不对时答复拒绝文字
    /// </summary>
    [WebMethod(MessageName = "GetUserTypeListByPassWord")]
    public string GetUserTypeList(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string PassWord, string BiaoShuDogNum)
    {
        XElement account = Login(strVolidata, CertSN, LoginID, BiaoShuDogNum, PassWord, false);
        return account == null ? Refusal : Types(account);
    }

    [WebMethod]
    public string GetUserTypeList_New(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string BiaoShuDogNum, string PassWord)
    {
        return Types(Login(strVolidata, CertSN, LoginID, BiaoShuDogNum, PassWord, true));
    }

    /// <summary>
    /// 企业资料：/ZhengType/Main[@Type=…]；账号或密码不对时为 SOAP 错误
    /// </summary>
    [WebMethod]
    public string GetAllQyInfo(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string DanWeiType)
    {
        return QyInfo(Login(strVolidata, CertSN, LoginID, "", null, true) ?? Refuse(), DanWeiType);
    }

    /// <summary>
    /// 密码单独传入；账号或密码不对时答复拒绝文字
    /// </summary>
    [WebMethod(MessageName = "GetAllQyInfoByPassWord")]
    public string GetAllQyInfo(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string PassWord, string DanWeiType)
    {
        XElement account = Login(strVolidata, CertSN, LoginID, "", PassWord, true);
        return account == null ? Refusal : QyInfo(account, DanWeiType);
    }

    [WebMethod]
    public string GetAllQyInfo_New(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string DanWeiType, string PassWord)
    {
        return QyInfo(Login(strVolidata, CertSN, LoginID, "", PassWord, true) ?? Refuse(), DanWeiType);
    }

    [WebMethod]
    public string GetAllQyInfoByBiaoShuDogNum(string strVolidata, string strSoftName, string strExt, string BiaoShuDogNum, string DanWeiType)
    {
        return QyInfo(Login(strVolidata, "", "", BiaoShuDogNum, null, true) ?? Refuse(), DanWeiType);
    }

    /// <summary>
    /// 企业的扩展信息：&lt;ExtProjectInfor&gt;&lt;Item Key Value/&gt;…
    /// </summary>
    [WebMethod]
    public string GetExtProjectInfor(string strVolidata, string strSoftName, string strExt, string CertSN, string LoginID, string BiaoShuDogNum)
    {
        XElement account = Login(strVolidata, CertSN, LoginID, BiaoShuDogNum, null, true) ?? Refuse();
        return new XElement("ExtProjectInfor", account.Parent.Element("Ext").Elements("Item")).ToString(SaveOptions.DisableFormatting);
    }

    [WebMethod]
    public string GetSysDate()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 造价人员联系电话
    /// </summary>
    [WebMethod]
    public string GetTel()
    {
        return (string)Members().Attribute("Tel");
    }

    private XElement Members()
    {
        return XDocument.Load(Server.MapPath("~/App_Data/members.xml")).Root;
    }

    /// <summary>
    /// 按证书、登录名或加密锁找账号并核对密码与校验串；passWord 为 null 表示客户端未单独传密码
    /// </summary>
    private XElement Login(string md5, string certSN, string loginID, string dogNum, string passWord, bool hashesPassWord)
    {
        string key = certSN != "" ? "CertSN" : loginID != "" ? "LoginID" : "DogNum";
        string value = certSN != "" ? certSN : loginID != "" ? loginID : dogNum;
        XElement account = Members().Descendants("Account").FirstOrDefault(a => value != "" && (string)a.Attribute(key) == value);
        if (account == null)
        {
            return null;
        }
        // 证书和加密锁登录不用密码
        string secret = key == "LoginID" ? (string)account.Attribute("PassWord") : "";
        if (passWord != null && passWord != secret)
        {
            return null;
        }
        return string.Equals(md5, MD5Hex("**ALVORIO" + certSN + loginID + (hashesPassWord ? secret : "") + dogNum + "##"), StringComparison.OrdinalIgnoreCase) ? account : null;
    }

    private static XElement Refuse()
    {
        throw new SoapException(Refusal, SoapException.ClientFaultCode);
    }

    private static string Types(XElement account)
    {
        return account == null ? "" : (string)account.Attribute("Types");
    }

    private static string QyInfo(XElement account, string danWeiType)
    {
        if (!Types(account).Split(';').Contains(danWeiType))
        {
            throw new SoapException("账号没有身份类型 " + danWeiType, SoapException.ClientFaultCode);
        }
        return account.Parent.Element("ZhengType").ToString(SaveOptions.DisableFormatting);
    }

    private static string MD5Hex(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
