using System.Xml.Serialization;

#pragma warning disable 1591

namespace MediaServerWeldelorV2.ScheduleFileParsing

{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MsVendor {
        
        private MsUnit msUnitField;
        
        private string vendorNameField;
        
        private string deviceNameField;
        
        private uint deviceSpIdField;
        
        private uint existMacField;
        
        private uint updateField;
        
        private string httpPortDefaultField;
        
        private string httpPortRangeField;
        
        private string httpPortTypeField;
        
        private string macTypeField;
        
        private string portDefaultField;
        
        private string portRangeField;
        
        private string portTypeField;
        
        private string addressTypeField;
        
        private string ipField;
        
        private string urlField;
        
        private string samsungDdnsField;
        
        private string dalberexDdnsField;
        
        private uint supportSUNAPIField;
        
        private string ipSSLField;
        
        private string urlSSLField;

        public MsUnit MsUnit {
            get {
                return this.msUnitField;
            }
            set {
                this.msUnitField = value;
            }
        }
        
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        public string DeviceName {
            get {
                return this.deviceNameField;
            }
            set {
                this.deviceNameField = value;
            }
        }
        
        public uint DeviceSpId {
            get {
                return this.deviceSpIdField;
            }
            set {
                this.deviceSpIdField = value;
            }
        }
        
        public uint ExistMac {
            get {
                return this.existMacField;
            }
            set {
                this.existMacField = value;
            }
        }
        
        public uint Update {
            get {
                return this.updateField;
            }
            set {
                this.updateField = value;
            }
        }
        
        public string HttpPortDefault {
            get {
                return this.httpPortDefaultField;
            }
            set {
                this.httpPortDefaultField = value;
            }
        }
        
        public string HttpPortRange {
            get {
                return this.httpPortRangeField;
            }
            set {
                this.httpPortRangeField = value;
            }
        }
        
        public string HttpPortType {
            get {
                return this.httpPortTypeField;
            }
            set {
                this.httpPortTypeField = value;
            }
        }
        
        public string MacType {
            get {
                return this.macTypeField;
            }
            set {
                this.macTypeField = value;
            }
        }
        
        public string PortDefault {
            get {
                return this.portDefaultField;
            }
            set {
                this.portDefaultField = value;
            }
        }
        
        public string PortRange {
            get {
                return this.portRangeField;
            }
            set {
                this.portRangeField = value;
            }
        }
        
        public string PortType {
            get {
                return this.portTypeField;
            }
            set {
                this.portTypeField = value;
            }
        }
        
        public string AddressType {
            get {
                return this.addressTypeField;
            }
            set {
                this.addressTypeField = value;
            }
        }
        
        public string Ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        public string IpSSL {
            get {
                return this.ipSSLField;
            }
            set {
                this.ipSSLField = value;
            }
        }
        
        public string UrlSSL {
            get {
                return this.urlSSLField;
            }
            set {
                this.urlSSLField = value;
            }
        }
        
        public string SamsungDdns {
            get {
                return this.samsungDdnsField;
            }
            set {
                this.samsungDdnsField = value;
            }
        }
        
        public string DalberexDdns {
            get {
                return this.dalberexDdnsField;
            }
            set {
                this.dalberexDdnsField = value;
            }
        }
        
        public uint SupportSUNAPI {
            get {
                return this.supportSUNAPIField;
            }
            set {
                this.supportSUNAPIField = value;
            }
        }
    }
}

#pragma warning restore 1591
