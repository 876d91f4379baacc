/*
 * ImageFocusOptions reports a CAMERA_SETTING_ACTION for zoom and another for focus, and lists the
 * control levels offered for each. It is the options side of ImageFocusControl.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageFocusOptions : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("ZoomAction")]
        public CAMERA_SETTING_ACTION m_nZoomAction;
        [MessageDistributor(MessageType.Command), JsonProperty("FocusAction")]
        public CAMERA_SETTING_ACTION m_nFocusAction;

        /// <summary>
        /// Both level lists start empty rather than null on a new object, and they keep their
        /// entries in the order added.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("ZoomControlLevelList")]
        public List<int> m_lstZoomControlLevel = new List<int>();
        [MessageDistributor(MessageType.Command), JsonProperty("FocusControlLevelList")]
        public List<int> m_lstFocusControlLevel = new List<int>();
        #endregion
        #region Public Member Functions

        #endregion
        public ImageFocusOptions() : base(ObjectType.COMMAND) { }
    }
}
