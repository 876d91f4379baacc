/*
 * Lets other managers send requests into the client: Request forwards the object by reference to
 * the owning manager's Request.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace SSMClient
{
    public class IClientManagerInputSink : IManInputSink
    {
        public IClientManagerInputSink(IBaseMan baseMan)
        {

            m_nManType = MAN_TYPE.MAN_CLIENT;
            // The destination is fixed to MAN_SYSTEM, whatever type GetInputSink was asked for.
            m_nDestManType = MAN_TYPE.MAN_SYSTEM;
            m_BaseMan = baseMan;

        }
        ~IClientManagerInputSink() { }


        override public int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }
}
