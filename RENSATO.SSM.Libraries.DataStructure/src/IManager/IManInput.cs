/*
 * Sending end of a link to another manager: IManInputSink.AcceptInput points the Request delegate
 * at the sink's Request, and BaseMan.RequestEx calls it. Subclasses supply OnResponse and OnEvent,
 * which the paired sink calls through its delegates.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.IManager
{
    public abstract class IManInput : MarshalByRefObject
    {
        public DeleRequest Request = null;

        protected MAN_TYPE m_nManType = MAN_TYPE.NONE;
        protected MAN_TYPE m_nDestManType = MAN_TYPE.NONE;
        protected IBaseMan m_BaseMan = null;

        public MAN_TYPE DestManType { get { return m_nDestManType; } set { m_nDestManType = value; } }
        public MAN_TYPE ManType { get { return m_nManType; } set { m_nManType = value; } }
        public IBaseMan Man
        {
            get { return m_BaseMan; }
        }

        public IManInput() { }
        public IManInput(IBaseMan IMan)
        {
            m_BaseMan = IMan;
        }

        public abstract int OnResponse(RequestObj ResObj);
        public abstract int OnEvent(EventObj EvtObj);
        /// <summary>
        /// Media is accepted and ignored by default, returning 0.
        /// </summary>
        public virtual int OnMedia(MediaObj MedObj) { return 0; }
    }
}
