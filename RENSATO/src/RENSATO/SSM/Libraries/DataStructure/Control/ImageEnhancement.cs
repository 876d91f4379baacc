/*
 * ImageEnhancement names an IMAGE_ENHANCEMENT_PARAM and carries one boolean setting, sent under
 * the JSON key Disable. It passes COMMAND to BaseObject.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageEnhancement : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public IMAGE_ENHANCEMENT_PARAM m_nParameter;
        /// <summary>
        /// Defaults to false on each new object.
        /// </summary>
        [MessageDistributor(MessageType.Command), JsonProperty("Disable")]
        public bool m_bDISEnable = false;
        #endregion
        #region Public Member Functions

        #endregion
        public ImageEnhancement() : base(ObjectType.COMMAND) { }
    }
}
