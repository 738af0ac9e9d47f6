using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services.Description;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic.@global;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public class ComFunction
    {
        /// <summary>
        /// 按检查地区的 XSD 校验投标文件 TB.xml，通过返回空串
        /// </summary>
        public string CheckXML(TBContext ctx, string xmlPath, string xsdCheckArea, string xmType, string biaoDuanType, string extra)
        {
            return CheckSchema(xmlPath, xsdCheckArea, "XiangMuInfo");
        }

        /// <summary>
        /// 按清单接口代码的 XSD 校验投标清单，通过返回空串
        /// </summary>
        public string CheckQDXML(TBContext ctx, string xmlPath, string xsdCode, string xmType, string biaoDuanType, string useZBTempCode)
        {
            return CheckSchema(xmlPath, xsdCode, "JingJiBiao");
        }

        /// <summary>
        /// 按程序目录 Template\XSD\&lt;代码&gt;.xsd 校验 XML，根节点须为 root；通过返回空串，否则返回错误说明
        /// </summary>
        private static string CheckSchema(string xmlPath, string code, string root)
        {
            string xsd = Path.Combine(Application.StartupPath, "Template", "XSD", code + ".xsd");
            if (!File.Exists(xsd))
            {
                return "找不到校验文件" + code + ".xsd";
            }
            StringBuilder errors = new StringBuilder();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.CloseInput = true;
            settings.Schemas.Add(null, xsd);
            settings.ValidationEventHandler += delegate (object sender, ValidationEventArgs e)
            {
                errors.AppendLine("第" + e.Exception.LineNumber + "行：" + e.Message);
            };
            try
            {
                using (XmlReader reader = XmlReader.Create(File.OpenRead(xmlPath), settings))
                {
                    if (reader.MoveToContent() != XmlNodeType.Element || reader.LocalName != root)
                    {
                        return "根节点不是" + root;
                    }
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                errors.AppendLine(ex.Message);
            }
            return errors.ToString();
        }

        /// <summary>
        /// 替换文件名中不允许的字符
        /// </summary>
        public static string ReplaceFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            foreach (char c in "\\/:*?\"<>|")
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 动态调用 Web 服务：读取服务的 WSDL 生成代理后调用 methodName
        /// </summary>
        public static object InvokeWebService(string url, string className, string methodName, params object[] args)
        {
            string wsdl = url.EndsWith("?WSDL", StringComparison.OrdinalIgnoreCase) ? url : url + "?WSDL";
            ServiceDescription description;
            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(wsdl))
            {
                description = ServiceDescription.Read(stream);
            }
            ServiceDescriptionImporter importer = new ServiceDescriptionImporter();
            importer.ProtocolName = "Soap";
            importer.Style = ServiceDescriptionImportStyle.Client;
            importer.AddServiceDescription(description, null, null);
            CodeNamespace ns = new CodeNamespace("TorveRex.WebServiceProxy");
            CodeCompileUnit unit = new CodeCompileUnit();
            unit.Namespaces.Add(ns);
            importer.Import(ns, unit);
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true };
            parameters.ReferencedAssemblies.AddRange(new string[] { "System.dll", "System.Xml.dll", "System.Web.Services.dll", "System.Data.dll" });
            CompilerResults results;
            using (CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp"))
            {
                results = provider.CompileAssemblyFromDom(parameters, unit);
            }
            if (results.Errors.HasErrors)
            {
                throw new InvalidOperationException(results.Errors[0].ErrorText);
            }
            Type type = results.CompiledAssembly.GetType(ns.Name + "." + className, true, true);
            object proxy = Activator.CreateInstance(type);
            type.GetProperty("Url").SetValue(proxy, wsdl.Substring(0, wsdl.Length - 5));
            args = args ?? new object[0];
            // 重载的方法（WSDL 中以 MessageName 区分）按参数个数选择
            MethodInfo method = Array.Find(type.GetMethods(), m => m.Name == methodName && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(proxy, args);
            }
            catch (TargetInvocationException ex)
            {
                // 服务的错误（如 SOAP 错误的文字）原样交给调用方
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public static string GetHtmlValue(HtmlDocument doc, string id)
        {
            HtmlElement element = doc == null ? null : doc.GetElementById(id);
            if (element == null)
            {
                return "";
            }
            string value = element.GetAttribute("value");
            return string.IsNullOrEmpty(value) ? (element.InnerText ?? "") : value;
        }

        public static void SetHtmlValue(HtmlDocument doc, string id, string value)
        {
            HtmlElement element = doc == null ? null : doc.GetElementById(id);
            if (element != null)
            {
                SetElementValue(element, value);
            }
        }

        /// <summary>
        /// 设置所有 id 或 name 为 id 的元素
        /// </summary>
        public static void SetHtmlValueMult(HtmlDocument doc, string id, string value, bool flag)
        {
            if (doc == null)
            {
                return;
            }
            foreach (HtmlElement element in doc.All)
            {
                if (element.Id == id || element.Name == id)
                {
                    SetElementValue(element, value);
                }
            }
        }

        private static void SetElementValue(HtmlElement element, string value)
        {
            if (element.TagName.Equals("INPUT", StringComparison.OrdinalIgnoreCase) || element.TagName.Equals("TEXTAREA", StringComparison.OrdinalIgnoreCase))
            {
                element.SetAttribute("value", value);
            }
            else
            {
                element.InnerText = value;
            }
        }

        /// <summary>
        /// 所有带值元素的 id
        /// </summary>
        public static ArrayList GetHtmlAllElemnts(HtmlDocument doc)
        {
            ArrayList ids = new ArrayList();
            if (doc == null)
            {
                return ids;
            }
            foreach (HtmlElement element in doc.All)
            {
                if (!string.IsNullOrEmpty(element.Id) && (element.TagName.Equals("INPUT", StringComparison.OrdinalIgnoreCase) || element.TagName.Equals("TEXTAREA", StringComparison.OrdinalIgnoreCase) || element.TagName.Equals("SELECT", StringComparison.OrdinalIgnoreCase)))
                {
                    ids.Add(element.Id);
                }
            }
            return ids;
        }

        public static long GetStartTick()
        {
            return Stopwatch.GetTimestamp();
        }

        public static string GetSpanSecond(long startTick)
        {
            return ((Stopwatch.GetTimestamp() - startTick) / (double)Stopwatch.Frequency).ToString("0.000") + "秒";
        }

        /// <summary>
        /// 启动外部程序；Explorer 交给本机桌面的文件夹打开程序，没有时提示路径
        /// </summary>
        public static void CallAppExRun(string exe, string args)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix && exe == "Explorer")
                {
                    // "/select,文件" 打开文件所在的文件夹
                    string path = args.StartsWith("/select,") ? Path.GetDirectoryName(args.Substring(8).Replace('\\', '/')) : args;
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false });
                }
                else
                {
                    Process.Start(exe, args);
                }
            }
            catch (Win32Exception)
            {
                MsgBox.ShowInformation("未找到文件夹打开程序，位置：\r\n" + args.Replace("/select,", ""));
            }
        }

        /// <summary>
        /// 由扩展名判断查看方式
        /// </summary>
        public static string GetFileTypeByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 用桌面的浏览器打开网址（Linux 上交给 xdg-open）；没有可用的浏览器时提示网址
        /// </summary>
        public static void CallWebBrowserRun(string url)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Process.Start(new ProcessStartInfo("xdg-open", url) { UseShellExecute = false });
                }
                else
                {
                    Process.Start(url);
                }
            }
            catch (Win32Exception)
            {
                MsgBox.ShowInformation("未找到浏览器，请在浏览器中打开：\r\n" + url);
            }
        }
    }
}
