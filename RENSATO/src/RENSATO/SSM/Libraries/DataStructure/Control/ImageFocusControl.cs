/*
 * ImageFocusControl sends an IMAGE_FOCUS_PARAM together with focus and zoom values as plain ints,
 * both 0 by default. ImageFocusOptions lists control levels for these, but nothing here checks
 * them.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ImageFocusControl : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("Parameter")]
        public IMAGE_FOCUS_PARAM m_nParameter;
        [MessageDistributor(MessageType.Command), JsonProperty("Focus")]
        public int m_nFocus;
        [MessageDistributor(MessageType.Command), JsonProperty("Zoom")]
        public int m_nZoom;
        #endregion
        #region Public Member Functions

        #endregion
        public ImageFocusControl() : base(ObjectType.COMMAND) { }
    }
}
