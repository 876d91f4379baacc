using System;
using System.Collections.Generic;
using System.Linq;
using DllSystemMan;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// SystemMan is the process's one hub (GetInstance) and the hub answers a requester through the
    /// first sink of its MAN_TYPE. A fixture that joins managers to it takes this before its joins and
    /// disposes it after its managers stopped: the hub's inputs and sinks and where each input's
    /// requests go are put back as they were, so no stopped manager of one test class takes the
    /// answers or requests of the next.
    /// </summary>
    public sealed class HubState : IDisposable
    {
        private readonly SystemMan m_Hub;
        private readonly List<IManInput> m_Inputs;
        private readonly List<IManInputSink> m_Sinks;
        private readonly Dictionary<IManInput, DeleRequest> m_Requests;

        public HubState(SystemMan hub)
        {
            m_Hub = hub;
            m_Inputs = hub.GetInputList();
            m_Sinks = hub.GetInputSinkList();
            m_Requests = m_Inputs.ToDictionary(i => i, i => i.Request);
        }

        public void Dispose()
        {
            m_Hub.ClearInputSink();
            m_Sinks.ForEach(m_Hub.AddInputSink);
            m_Hub.ClearInput();
            m_Inputs.ForEach(m_Hub.AddInput);
            foreach (KeyValuePair<IManInput, DeleRequest> r in m_Requests)
                r.Key.Request = r.Value;
        }
    }
}
