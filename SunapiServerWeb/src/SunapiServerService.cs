/*
 * On start, builds a ClientManager, shares it with SunapiWebServer, logs in, then starts the web
 * server; stop undoes these in reverse order.
 */
using SSMClient;
using SunapiServer;
using System.ServiceProcess;

namespace SunapiServerWeb
{
    public partial class SunapiServerService : ServiceBase
    {
        ClientManager clientManager;

        public SunapiServerService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            clientManager = new ClientManager();
            // Registered with SunapiWebServer before Initialize, which uses that server's
            // SsmClient.
            SunapiWebServer.setClientManager(clientManager);
            clientManager.Initialize(SunapiWebServer.inst().SsmClient);
            clientManager.ServiceStart();
            clientManager.Login();

            SunapiWebServer.start(clientManager.GetDeleUserAuthentication());
        }

        protected override void OnStop()
        {
            // The web server stops before its client manager is released.
            SunapiWebServer.stop();
            clientManager.Release();
        }
    }
}
