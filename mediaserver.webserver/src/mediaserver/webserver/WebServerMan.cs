/*
 * Wraps the web server as a manager of type WEB_SERVER_MAN: starting and stopping the service
 * starts and stops the shared WebServer, and the callback given here is the one web requests are
 * handed to; the other manager entry points do nothing and return 0.
 */
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace mediaserver.webserver
{
    public class WebServerMan : BaseMan
    {
        RequestCallback _requestCallback;

        public WebServerMan(RequestCallback requestCallback)
        {
            m_nManType = MAN_TYPE.WEB_SERVER_MAN;
            _requestCallback = requestCallback;
        }

        public override int AcceptInput(IManInput input)
        {
            return 0;
        }

        public override int OnEvent(EventObj EvtObj)
        {
            return 0;
        }

        public override int OnResponse(RequestObj res)
        {
            return 0;
        }

        public override int Request(ref RequestObj req)
        {
            return 0;
        }

        public override int ServiceStart()
        {
            // The callback is passed on each start, so it replaces any earlier one.
            WebServer.start(_requestCallback);
            return 0;
        }

        public override int ServiceStop()
        {
            WebServer.stop();
            return 0;
        }
    }
}
