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
    public class Certificate {
        
        private string guidField;
        
        private bool useFlagField;
        
        private string subjectCNField;
        
        private string issuerCNField;
        
        private uint notBeforeTimeField;
        
        private uint notAfterTimeField;
        
        private uint startTimeField;
        
        private uint endTimeField;

        public string GUID {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        public bool UseFlag {
            get {
                return this.useFlagField;
            }
            set {
                this.useFlagField = value;
            }
        }
        
        public string SubjectCN {
            get {
                return this.subjectCNField;
            }
            set {
                this.subjectCNField = value;
            }
        }
        
        public string IssuerCN {
            get {
                return this.issuerCNField;
            }
            set {
                this.issuerCNField = value;
            }
        }
        
        public uint NotBeforeTime {
            get {
                return this.notBeforeTimeField;
            }
            set {
                this.notBeforeTimeField = value;
            }
        }
        
        public uint NotAfterTime {
            get {
                return this.notAfterTimeField;
            }
            set {
                this.notAfterTimeField = value;
            }
        }
        
        public uint StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        public uint EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
    }
}

#pragma warning restore 1591
