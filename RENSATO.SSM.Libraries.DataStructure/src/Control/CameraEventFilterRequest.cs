/*
 * Request that holds a dictionary of camera event filters keyed by Guid, each pairing a source
 * Guid with an event priority.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class CameraEventFilter
    {
        public Guid sourceGuid;
        public EventPriority filterPriority;
    }

    public class CameraEventFilterRequest : BaseObj
    {
        public Dictionary<Guid, CameraEventFilter> cameraFilterDictionary = new Dictionary<Guid, CameraEventFilter>();
    }
}
