/*
 * Receiving end of a link between two managers. AcceptInput connects both directions at once: the
 * input's Request delegate calls this sink's abstract Request, and this sink's OnResponse, OnEvent
 * and OnMedia delegates call the input's handlers. The two ends also exchange manager types, so
 * each one records the other as its destination. BaseMan finds sinks by DestManType or by
 * DestManID.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.IManager
{
    public abstract class IManInputSink : MarshalByRefObject
    {
        public DeleOnResponse OnResponse = null;
        public DeleOnEvent OnEvent = null;
        public DeleOnMedia OnMedia = null;

        protected MAN_TYPE m_nManType = MAN_TYPE.NONE;
        protected MAN_TYPE m_nDestManType = MAN_TYPE.NONE;
        protected IBaseMan m_BaseMan = null;
        protected IBaseMan m_DestBaseMan = null;

        public MAN_TYPE DestManType { get { return m_nDestManType; } set { m_nDestManType = value; } }
        public MAN_TYPE ManType { get { return m_nManType; } set { m_nManType = value; } }
        /// <summary>
        /// Reads the manager that AcceptInput stored from the input, so it needs AcceptInput to
        /// have run first.
        /// </summary>
        public uint DestManID { get { return m_DestBaseMan.GetManID(); } }
        public uint ManID { get { return m_BaseMan.GetManID(); } }
        public IBaseMan DestMan { get { return m_DestBaseMan; } }


        public IManInputSink() { }
        public IManInputSink(IBaseMan IMan)
        {
            m_BaseMan = IMan;
        }

        public int AcceptInput(IManInput Input)
        {
            Input.Request = new DeleRequest(this.Request);
            OnResponse = new DeleOnResponse(Input.OnResponse);
            OnEvent = new DeleOnEvent(Input.OnEvent);
            OnMedia = new DeleOnMedia(Input.OnMedia);

            DestManType = Input.ManType;
            Input.DestManType = ManType;
            m_DestBaseMan = Input.Man;
            return 0;
        }

        public abstract int Request(ref RequestObj ReqObj);
    }
}
