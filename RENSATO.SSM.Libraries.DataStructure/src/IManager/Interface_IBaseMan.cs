/*
 * Declares callback signatures and the IBaseMan contract for manager components: report type and
 * ID, start and stop, accept input, and exchange requests, responses, events and media, each
 * through a method matching a delegate here.
 */
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.IManager
{
    //////////////////////////////////////////////////////////////////////////
    //Callbacks
    public delegate int DeleRequest(ref RequestObj ReqObj);
    /// <summary>
    /// The Ex form adds a target manager type; RequestObj goes by ref, so the callee may replace
    /// the caller's object.
    /// </summary>
    public delegate int DeleRequestEx(ref RequestObj ReqObj, MAN_TYPE nManType);

    public delegate int DeleOnResponse(RequestObj ResObj);
    public delegate int DeleOnResponseEx(RequestObj ResObj);

    public delegate int DeleOnEvent(EventObj EvtObj);
    /// <summary>
    /// The Ex form carries a list of manager types alongside the event.
    /// </summary>
    public delegate int DeleOnEventEx(EventObj EvtObj, List<MAN_TYPE> lstManType);

    public delegate int DeleOnMedia(MediaObj MedObj);

	public delegate int DeleOnMediaTranscoder(MediaObj MedObjHigh, MediaObj MedObjMid, MediaObj MedObjLow);

    //////////////////////////////////////////////////////////////////////////
    public interface IBaseMan
    {
        MAN_TYPE GetManType();
        uint  GetManID();

        int     ServiceStart();
        int     ServiceStop();

        int     AcceptInput(IManInput Input);

        int     Request(ref RequestObj ReqObj);
        int     RequestEx(ref RequestObj ReqObj, MAN_TYPE nManType);
        int     OnResponse(RequestObj ResObj);
        int     OnResponseEx(RequestObj ResObj);

        int     OnEvent(EventObj EvtObj);
        int     OnEventEx(EventObj EvtObj, List<MAN_TYPE> lstManType);

        int     OnMedia(MediaObj MedObj);

        IManInput GetInput(MAN_TYPE nDestType);
        IManInputSink GetInputSink(MAN_TYPE nDestType);
        /// <summary>
        /// Looks the sink up by manager ID instead of by manager type.
        /// </summary>
        IManInputSink GetInputSinkEx(uint nDestManID);
    }
}
