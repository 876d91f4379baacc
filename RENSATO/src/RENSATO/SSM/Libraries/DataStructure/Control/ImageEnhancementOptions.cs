/*
 * ImageEnhancementOptions carries a single CAMERA_SETTING_ACTION telling what can be done with the
 * m_bDISEnable setting of ImageEnhancement. Both use the JSON key stem Disable.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageEnhancementOptions : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("DisableAction")]
        public CAMERA_SETTING_ACTION m_nDISEnableAction;
        #endregion
        #region Public Member Functions

        #endregion
        public ImageEnhancementOptions() : base(ObjectType.COMMAND) { }
    }
}
