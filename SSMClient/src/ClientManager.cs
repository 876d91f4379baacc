/*
 * Sets up the client side of the SSM connection: Initialize builds system, data and media services
 * over one shared DataCenter, wires their inputs together and keeps the host's IClientManager to
 * receive events and responses. Outgoing requests such as Login are tagged with MAN_CLIENT and
 * handed to the input obtained for MAN_SYSTEM. Initialize must run before any other member,
 * because the services and forwarding targets stay null until then.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Services.DataService;
using Services.MediaService;
using Services.SystemService;

namespace SSMClient
{
    /// <summary>
    /// Cкелет ClientManager-а в этот клиент SSM Server предназначен для 
    /// управления функциями взаимодействия этой программы с сервером SSM
    /// </summary>
    public class ClientManager : BaseMan
    {
        /// <summary>
        /// The same DataCenter instance is passed to all three services, so they share its state.
        /// </summary>
        private DataCenter dataCenter = DataCenter.GetInstance();
        private SystemService systemService;
        private DataService dataService;
        private MediaService mediaService;
        private IManInput iManInput = null;
        private IClientManager clientManager = null;
        public int Initialize(IClientManager clientManager)
        {
            this.clientManager = clientManager;
            m_nManType = MAN_TYPE.MAN_CLIENT;
            dataCenter.ModelType = MODEL_TYPE.Client;

            CommUtil.SetModelType(MODEL_TYPE.Client);

            systemService = new SystemService(dataCenter);
            dataService = new DataService(dataCenter);
            mediaService = new MediaService(dataCenter);

            IManInput iman = null;

            #region database service
            // The system service hands out inputs by destination type: its MAN_DATABASE input goes
            // to the media service and its MAN_RECORDSET input goes to the data service.
            if ((iman = systemService.GetInput(MAN_TYPE.MAN_DATABASE)) != null)
            {
                mediaService.AcceptInput(iman);
            }
            if ((iman = systemService.GetInput(MAN_TYPE.MAN_RECORDSET)) != null)
            {
                dataService.AcceptInput(iman);
            }
            // GetInput in this class never returns null, so the system service always receives an
            // IClientManagerInput that calls back into this manager.
            if ((iman = GetInput(MAN_TYPE.MAN_SYSTEM)) != null)
            {
                systemService.AcceptInput(iman);
            }
            #endregion database service

            // At this point iman holds the MAN_SYSTEM input from the step above, so later Request
            // calls go through that object.
            this.iManInput = iman;


            return 0;
        }
        public DeleAuthenticateUser GetDeleUserAuthentication()
        {
            return dataService.GetDeleUserAuthentication();
        }
        /// <summary>
        /// Releases the services in the reverse of the order in which Initialize created them.
        /// </summary>
        public int Release()
        {
            mediaService.Release();
            dataService.Release();
            systemService.Release();


            return 0;
        }
        public override IManInput GetInput(MAN_TYPE nDestType)
        {
            return new IClientManagerInput(this, nDestType);
        }

        /// <summary>
        /// nDestType is not used, so every sink targets MAN_SYSTEM.
        /// </summary>
        public override IManInputSink GetInputSink(MAN_TYPE nDestType)
        {
            return new IClientManagerInputSink(this);
        }
        public override int AcceptInput(IManInput Input)
        {
            return 0;
        } // AcceptInput

        // On Show Event
        public override int OnEvent(EventObj EvtObj)
        {
            return clientManager.OnEvent(EvtObj);

        }

        public override int OnResponse(RequestObj ResObj)
        {
            return clientManager.OnResponse(ResObj);
        }

        /// <summary>
        /// Throws NullReferenceException if Initialize has not run yet, because iManInput is still
        /// null.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            ReqObj.PushRequestor(MAN_TYPE.MAN_CLIENT);
            return iManInput.Request(ref ReqObj);

        }

        public override int ServiceStart()
        {

            dataService.ServiceStart();
            mediaService.ServiceStart();
            systemService.ServiceStart();
            return 0;
        }

        public override int ServiceStop()
        {

            dataService.ServiceStop();
            mediaService.ServiceStop();
            systemService.ServiceStop();
            return 0;
        }

        public void Login()
        {
            // Builds a user-authentication request and sends it through Request, which adds
            // MAN_CLIENT as requestor first.
            RequestObj req = new RequestObj(REQ_TYPE.REQ_USER_AUTHENTICATION);
            Request(ref req);

        }
    }
}
