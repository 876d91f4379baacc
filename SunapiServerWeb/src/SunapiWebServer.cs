/*
 * Hosts the SUNAPI web server as a process-wide singleton. start stores the authentication
 * delegate, starts auto-scan and the status sweep, and arms a one-shot timer. Five seconds later
 * the timer re-reserves the URLs, installs the TLS certificate and binds it with netsh, then
 * starts a NancyStreamHost on HTTP, HTTPS or both, depending on Config.HttpsMode. A failed attempt
 * re-arms the timer for another try five seconds later, so setup repeats until it succeeds. stop
 * halts the scan and the sweep, disposes the timer while waiting for any running callback, and
 * then stops the host.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Library.Logger;
using Nancy.Hosting.Self;
using Newtonsoft.Json.Serialization;
using Services.DataService;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace SunapiServerWeb
{
    public class SunapiWebServer
    {
        /// <summary>
        /// Built eagerly. Its constructor initialises logging, sets the host name and makes Nancy
        /// keep property-name casing in its JSON.
        /// </summary>
        private static readonly SunapiWebServer _sunapiServer = new SunapiWebServer();

        private static readonly Logger _log = LogConfig.GET(typeof(SunapiWebServer));
        private static Timer _webServerInitializerTimer = null;
        private NancyStreamHost _host = null;

        /// <summary>
        /// Assigned by setClientManager; nothing else in this class reads or writes it.
        /// </summary>
        public SSMClient SsmClient;
        /// <summary>
        /// UserValidator calls this for each digest login. While it is null, before start has run,
        /// UserValidator rejects every user.
        /// </summary>
        public DeleAuthenticateUser AuthenticateUser;
        private string _hostName = "";
        private SunapiWebServer()
        {
            LogConfig.init();

            _hostName = "localhost";
            
            Nancy.Json.JsonSettings.RetainCasing = true;
        }

        public static SunapiWebServer inst()
        {
            return _sunapiServer;
        }

        public static void setClientManager(BaseMan ssmClientMan)
        {
            inst().SsmClient = new SSMClient(ssmClientMan);
        }

        public static void start(DeleAuthenticateUser deleUserAuthentication)
        {
            try
            {
                _log.Info("SunapiServerWeb start");
                AutoScanServer.getInstance().Start();

                _sunapiServer.AuthenticateUser = deleUserAuthentication;

                StatusManager.start();

                // The timer is created once and reused. Change with an infinite period makes it
                // fire a single time, 5000 ms later.
                if(_webServerInitializerTimer == null)
                {
                    _webServerInitializerTimer = new Timer(webServerInitializerHandler);
                }
                _webServerInitializerTimer.Change(5000, Timeout.Infinite);
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
            }
        }

        public static void stop()
        {
            AutoScanServer.getInstance().Stop();

            StatusManager.stop();

            // Web Server Initializer 종료
            if (_webServerInitializerTimer != null)
            {
                // Dispose with a wait handle signals only after any running callback has finished.
                // Setup that was already in progress therefore completes first, and the host it
                // started is stopped below.
                var waitHandle = new AutoResetEvent(false);
                _webServerInitializerTimer.Dispose(waitHandle);
                waitHandle.WaitOne(Timeout.Infinite);
                waitHandle.Dispose();

                _webServerInitializerTimer = null;
            }

            // Web Server 종료
            if (_sunapiServer != null)
            {
                if(_sunapiServer._host != null)
                {
                    _sunapiServer._host.Stop();
                    _sunapiServer._host = null;
                }
            }

            _log.Info("SunapiServerWeb stopped");
        }

        private static void webServerInitializerHandler(object obj)
        {
            bool initResult = false;
            try
            {
                // 이전 url 예약 해제 - OS 시스템의 port를 사용하는 모든 서버들이 종료될 경우 초기화할수 있다
                Uri baseUriHttp = new Uri(string.Format("http://{0}:{1}", _sunapiServer._hostName, Config.HttpPort));
                Uri baseUriHttps = new Uri(string.Format("https://{0}:{1}", _sunapiServer._hostName, Config.HttpsPort));

                // Existing reservations for both ports are deleted before they are re-added for
                // EVERYONE.
                Utils.CmdProcess(string.Format("netsh http delete urlacl url=http://+:{0}/", Config.HttpPort));
                Utils.CmdProcess(string.Format("netsh http delete urlacl url=https://+:{0}/", Config.HttpsPort));

                //자기 자신의 urlacl을 예약한다.
                Utils.CmdProcess(string.Format("netsh http add urlacl url=http://+:{0}/ user=EVERYONE", Config.HttpPort));
                Utils.CmdProcess(string.Format("netsh http add urlacl url=https://+:{0}/ user=EVERYONE", Config.HttpsPort));

                // SSL 인증서 등록
                string certPath = "Cert.pfx";
                string certPassword = Config.SunapiServerPassword;
                X509Certificate2 installedCert;
                // Cert.pfx is a relative path, so it resolves against the working directory. If
                // installation fails, no sslcert binding is made, but the host is still built and
                // started.
                if (!Utility.Utility.InstallCertificate(StoreName.My, StoreLocation.LocalMachine, certPath, certPassword, out installedCert))
                {
                    _log.Error("Failed to InstallCertificate!! - Can not use MS Webserver");
                }
                else
                {
                    // ssl binding
                    Utils.CmdProcess(string.Format("netsh http delete sslcert ipport=0.0.0.0:{0}", Config.HttpsPort));
                    Guid guid = Guid.Empty;
                    // The sslcert binding needs an appid. The entry assembly's GuidAttribute is
                    // used, or Guid.Empty when the assembly has none.
                    var attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(GuidAttribute), true);
                    if (attributes.Length > 0)
                    {
                        guid = new System.Guid(((GuidAttribute)attributes[0]).Value);
                    }

                    var certHash = installedCert.Thumbprint.ToLower();
                    // The triple braces in the format string produce literal braces around the
                    // GUID in the appid argument.
                    Utils.CmdProcess(string.Format("netsh http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={{{2}}} clientcertnegotiation=enable", Config.HttpsPort, certHash, guid.ToString()));
                }


                // Host 설정
                List<Uri> hostList = new List<Uri>();
                // An HttpsMode value not listed here leaves hostList empty, and the host is then
                // created with no URIs.
                switch (Config.HttpsMode)
                {
                    case HTTPS_MODE.BOTH:
                        hostList.Add(baseUriHttp);
                        hostList.Add(baseUriHttps);
                        break;
                    case HTTPS_MODE.ONLY:
                        hostList.Add(baseUriHttps);
                        break;
                    case HTTPS_MODE.OFF:
                        hostList.Add(baseUriHttp);
                        break;
                }

                _sunapiServer._host = new NancyStreamHost(hostList.ToArray());
                _sunapiServer._host.Start();
                initResult = true;
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
                initResult = false;
            }

            try
            {
                // Only a failed attempt re-arms the timer, and only while the timer field is still
                // set. stop clears that field, which ends the retries.
                if (initResult == false)
                {
                    if (_webServerInitializerTimer != null)
                    {
                        _webServerInitializerTimer.Change(5000, Timeout.Infinite);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
            }
        }
    }
}
