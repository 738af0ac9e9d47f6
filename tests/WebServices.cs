using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TorveRex.Bizlogic;

namespace TorveRex.Tests
{
    /// <summary>
    /// The web server of the .asmx stand-ins (stubs/lighttpd.conf), started once on a free port for
    /// the tests that call the services; while in use, BasicDB's service address points at it, and
    /// the news address too when <c>news</c> is asked for.
    /// </summary>
    public sealed class WebServices : IDisposable
    {
        private static readonly object gate = new object();
        private static Process server;
        private static string root;
        private readonly string webServiceIP = BasicDB.Instance.WebServiceIP;
        private readonly string supportUrl = BasicDB.Instance.T_SupportUrl;

        public WebServices(bool news = false)
        {
            Start();
            BasicDB.Instance.WebServiceIP = root + "/WebService.asmx";
            if (news)
            {
                BasicDB.Instance.T_SupportUrl = root;
            }
        }

        public void Dispose()
        {
            BasicDB.Instance.WebServiceIP = webServiceIP;
            BasicDB.Instance.T_SupportUrl = supportUrl;
        }

        private static void Start()
        {
            lock (gate)
            {
                if (server != null)
                {
                    return;
                }
                // Mono: once a WSDL was read in the tests' AppDomain, a first read of the provider
                // table sees machine.config only (DbProviderFactories loses "System.Data.SQLite" of
                // the tests' config); reading it now keeps it. The program's own domain is not hit.
                System.Data.Common.DbProviderFactories.GetFactoryClasses();
                string repo = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(repo, "stubs", "web")))
                {
                    repo = Path.GetDirectoryName(repo.TrimEnd('/'));
                }
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                ProcessStartInfo start = new ProcessStartInfo("/usr/sbin/lighttpd", "-D -f stubs/lighttpd.conf") { WorkingDirectory = repo, UseShellExecute = false };
                start.EnvironmentVariables["WEB_PORT"] = port.ToString();
                server = Process.Start(start);
                // SIGTERM, so that lighttpd also ends the ASP.NET host it spawned.
                EventHandler stop = (s, e) => { if (!server.HasExited) Process.Start("kill", server.Id.ToString()).WaitForExit(); };
                AppDomain.CurrentDomain.DomainUnload += stop;
                AppDomain.CurrentDomain.ProcessExit += stop;
                root = "http://127.0.0.1:" + port;
                for (int tries = 0; ; tries++)
                {
                    try
                    {
                        new WebClient().DownloadString(root + "/WebService.asmx?WSDL");
                        return;
                    }
                    catch (WebException) when (tries < 120)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
        }
    }
}
