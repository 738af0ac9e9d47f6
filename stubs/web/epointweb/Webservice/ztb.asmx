<%@ WebService Language="C#" Class="ztb" %>
// Stand-in for the support site's news service (ztb.asmx): answers GetZtbInfo from
// App_Data/news.xml with the news of the given area code, newest first.
using System;
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Xml.Linq;

[WebService(Namespace = "http://tempuri.org/")]
public class ztb : WebService
{
    /// <summary>
    /// 辖区的新闻：DataSet XML，表 Info（InfoDate、InfoContent），最新的在前
    /// </summary>
    [WebMethod]
    public string GetZtbInfo(string XiaQuCode)
    {
        DataTable info = new DataTable("Info");
        info.Columns.Add("InfoDate");
        info.Columns.Add("InfoContent");
        XDocument news = XDocument.Load(Server.MapPath("~/App_Data/news.xml"));
        foreach (XElement item in news.Root.Elements("Info").Where(i => (string)i.Attribute("XiaQuCode") == XiaQuCode).OrderByDescending(i => DateTime.Parse((string)i.Attribute("InfoDate"))))
        {
            info.Rows.Add((string)item.Attribute("InfoDate"), item.Value.Trim());
        }
        DataSet ds = new DataSet();
        ds.Tables.Add(info);
        return ds.GetXml();
    }
}
