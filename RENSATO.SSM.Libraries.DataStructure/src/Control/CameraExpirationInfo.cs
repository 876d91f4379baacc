using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// The server time and each camera end time are strings; no format is fixed here, so readers
    /// must parse them.
    /// </summary>
    [Serializable()]
    public class CameraExpirationInfo : BaseCommand
    {
        /// <summary>
        /// data : string strServerTimeInfo
        /// </summary>
        public string strServerTimeInfo;
        /// <summary>
        /// data : Dictionary cameraExpirationInfoDictionary
        /// Key : camera uuid string
        /// value : camera end time string
        /// </summary>
        public Dictionary<string, string> cameraExpirationInfoDictionary = new Dictionary<string, string>();
    }

    /// <summary>
    /// Same camera-to-end-time map as CameraExpirationInfo, without the server time.
    /// </summary>
    public class CameraExpirationEventInfo : BaseCommand
    {
        public Dictionary<string, string> cameraExpirationInfoDictionary = new Dictionary<string, string>();
    }
}
