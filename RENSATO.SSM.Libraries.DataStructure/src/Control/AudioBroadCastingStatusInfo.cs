using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;


namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class AudioBroadCastingStatusInfo : BaseCommand
    {
        /// <summary>
        /// if audio playing , m_bAudioPalying == true else false
        /// </summary>
        public bool m_bAudioPalying = false;

        /// <summary>
        /// if audio playing , file path
        /// </summary>
        public string m_strFilePath = "";

        /// <summary>
        /// if audio playing , For [broadcasting], channel UUID if [mic], Device UUID if [hybrid], Camera UUID
        /// </summary>
        public Guid m_channeluuid = Guid.Empty;

        /// <summary>
        /// if audio playing , For [broadcasting]
        /// </summary>
        public bool m_bMic = false;

        /// <summary>
        /// if audio playing , For [broadcasting]
        /// </summary>
        public bool m_bPreListen = false;

        /// <summary>
        /// if audio playing , broadcasting to all cameras
        /// </summary>
        public bool m_bAllCameraMode = false;

        /// <summary>
        /// MemberwiseClone makes a shallow copy; the fields declared in this class are value types
        /// or strings, so the copy shares no mutable state declared here.
        /// </summary>
        public AudioBroadCastingStatusInfo Copy()
        {
            return (AudioBroadCastingStatusInfo)MemberwiseClone();
        }
    }
}
