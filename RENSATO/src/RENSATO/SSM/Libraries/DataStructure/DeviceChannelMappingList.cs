using System.Xml.Serialization;
using System.Collections.Generic;
namespace RENSATO.SSM.Libraries.DataStructure {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DeviceChannelMappingList {
        
        private long componentUIDField;
        
        private IList<DeviceChannelMapping> deviceChannelMappingField;
        
        /// <remarks/>
        public long ComponentUID {
            get {
                return this.componentUIDField;
            }
            set {
                this.componentUIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IList<DeviceChannelMapping> DeviceChannelMapping {
            get {
                return this.deviceChannelMappingField;
            }
            set {
                this.deviceChannelMappingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DeviceChannelMapping")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public DeviceChannelMapping[] DeviceChannelMappingItems {
            get {
                return this.deviceChannelMappingField == null ? null : new List<DeviceChannelMapping>(this.deviceChannelMappingField).ToArray();
            }
            set {
                this.deviceChannelMappingField = value == null ? null : new List<DeviceChannelMapping>(value);
            }
        }
    }
    
}
