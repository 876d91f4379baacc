using System.Collections.Generic;

namespace mediaserver.weldelor.activemq
{
    /// <summary>
    /// Receives one text message of a subscribed topic: its string properties and its JSON body.
    /// </summary>
    public delegate void StubMessageListener(Dictionary<string, string> properties, string json);
}
