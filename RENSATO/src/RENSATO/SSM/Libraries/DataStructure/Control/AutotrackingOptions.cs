/*
 * AutotrackingOptions reports two CAMERA_SETTING_ACTION values: what can be done with the
 * target-lock coordinate and what can be done with the enable setting. These are the counterparts
 * of the fields in AutotrackingControl and Autotracking.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class AutotrackingOptions : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("TargetLockCoodinateAction")]
        public CAMERA_SETTING_ACTION m_nTargetLockCoodinateAction;
        [MessageDistributor(MessageType.Command), JsonProperty("EnableAction")]
        public CAMERA_SETTING_ACTION m_nEnableAction;
        #endregion
        #region Public Member Functions

        #endregion
        public AutotrackingOptions() : base(ObjectType.COMMAND) { }
    }
}
