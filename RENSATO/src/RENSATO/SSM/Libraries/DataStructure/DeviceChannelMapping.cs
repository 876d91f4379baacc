using System.Collections.Generic;
using System.Xml.Serialization;
namespace RENSATO.SSM.Libraries.DataStructure
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DeviceChannelMapping
    {

        private long deviceUIDField;

        private long channelUIDField;

        private long channelTypeField;

        private IList<AdditionalInfo> metaField;

        /// <remarks/>
        public long DeviceUID
        {
            get
            {
                return this.deviceUIDField;
            }
            set
            {
                this.deviceUIDField = value;
            }
        }

        /// <remarks/>
        public long ChannelUID
        {
            get
            {
                return this.channelUIDField;
            }
            set
            {
                this.channelUIDField = value;
            }
        }

        /// <remarks/>
        public long ChannelType
        {
            get
            {
                return this.channelTypeField;
            }
            set
            {
                this.channelTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IList<AdditionalInfo> AdditionalInfo
        {
            get
            {
                return this.metaField;
            }
            set
            {
                this.metaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AdditionalInfo")]
        public AdditionalInfo[] AdditionalInfoItems
        {
            get
            {
                return this.metaField == null ? null : new List<AdditionalInfo>(this.metaField).ToArray();
            }
            set
            {
                this.metaField = value == null ? null : new List<AdditionalInfo>(value);
            }
        }

    }

}
