/*
 * Callbacks the host passes to Initialize; ClientManager forwards responses and events to them.
 */
using RENSATO.SSM.Libraries.DataStructure;

namespace SSMClient
{
    public interface IClientManager
    {

        int OnResponse(RequestObj ResObj);
        int OnEvent(EventObj EvtObj);
        int OnMedia(MediaObj MedObj);

    }
}
