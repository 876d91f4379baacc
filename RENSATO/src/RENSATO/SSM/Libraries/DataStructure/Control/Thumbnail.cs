/*
 * Thumbnail pairs a UInt32 UTC value and a log id with raw image bytes, passing ObjectType.COMMAND
 * to BaseObject.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class Thumbnail : BaseObject
    {
        #region Public Member Variables
        [MessageDistributor(MessageType.Command), JsonProperty("UTC")]
        public UInt32 m_nUTC = 0;
        [MessageDistributor(MessageType.Command), JsonProperty("LogID")]
        public String m_strLogID = "";
        /// <summary>
        /// Null until set. Unlike the two fields above, it has no MessageDistributor or
        /// JsonProperty attribute.
        /// </summary>
        public Byte[] m_btImage = null;
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: the image array is shared with the original.
        /// </summary>
        public Thumbnail Copy()
        {
            return (Thumbnail)this.MemberwiseClone();
        }
        #endregion
        public Thumbnail() : base(ObjectType.COMMAND) { }
    }

}
