/*
 * Two command objects for auto-tracking, each naming an AUTOTRACKING_PARAM. AutotrackingControl
 * adds a target-lock X/Y coordinate pair, and Autotracking adds an on/off flag. Fields carry
 * MessageDistributor Command tags and JSON key names, and both types pass ObjectType.COMMAND to
 * BaseObject.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class AutotrackingControl : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public AUTOTRACKING_PARAM m_nParameter;
        /// <summary>
        /// The coordinates are plain ints with no range check here, and both default to 0 until
        /// set.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("TargetLockCoordinateX")]
        public int m_nTargetLockCoordinateX;
        [MessageDistributor(MessageType.Command), JsonProperty("TargetLockCoordinateY")]
        public int m_nTargetLockCoordinateY;
        #endregion
        #region Public Member Functions

        #endregion
        public AutotrackingControl(): base(ObjectType.COMMAND) { }
    }
    [Serializable]
    public class Autotracking : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public AUTOTRACKING_PARAM m_nParameter;
        [MessageDistributor(MessageType.Command), JsonProperty("Enable")]
        public bool m_bEnable = false;
        #endregion
        #region Public Member Functions
        #endregion
        public Autotracking(): base(ObjectType.COMMAND) { }
    }
}
