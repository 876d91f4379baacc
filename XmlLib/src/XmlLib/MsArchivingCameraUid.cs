using System;
using System.Xml.Serialization;

namespace XmlLib {
    /// <summary>
    /// A camera assigned to an MsArchivingSchedule, named by its uid (attribute, as the uid of
    /// MsArchivingSchedule and MsArchivingTask).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsArchivingCameraUid {
        
        private uint uidField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
    }
}
