namespace XmlLib {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RuleObjectXml {
        
        private bool enableField;
        
        private int idField;
        
        private uint typeField;
        
        private uint detectRuleField;
        
        private PointXml[] pointXmlField;
        
        private int polygonField;
        
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        public int ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public uint Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public uint DetectRule {
            get {
                return this.detectRuleField;
            }
            set {
                this.detectRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PointXml")]
        public PointXml[] PointXml {
            get {
                return this.pointXmlField;
            }
            set {
                this.pointXmlField = value;
            }
        }
        
        public int Polygon {
            get {
                return this.polygonField;
            }
            set {
                this.polygonField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RuleSizeObjectXml {
        
        private bool enableField;
        
        private uint typeField;
        
        private int sizeFilterTypeField;
        
        private int blobWidthField;
        
        private int blobHeightField;
        
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        public uint Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public int SizeFilterType {
            get {
                return this.sizeFilterTypeField;
            }
            set {
                this.sizeFilterTypeField = value;
            }
        }
        
        public int BlobWidth {
            get {
                return this.blobWidthField;
            }
            set {
                this.blobWidthField = value;
            }
        }
        
        public int BlobHeight {
            get {
                return this.blobHeightField;
            }
            set {
                this.blobHeightField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class IVRuleInfoXml {
        
        private uint commandField;
        
        private bool activatedField;
        
        private bool fullViewSetField;
        
        private bool sizeFilterSetField;
        
        private uint uIDField;
        
        private uint parentUIDField;
        
        private RuleObjectXml[] listLineObjField;
        
        private RuleObjectXml[] listAreaObjField;
        
        private RuleSizeObjectXml[] arrSizeObjField;
        
        private IVRuleInfoXmlFullObj fullObjField;
        
        private IVRuleInfoXmlSensitivity sensitivityField;
        
        public uint Command {
            get {
                return this.commandField;
            }
            set {
                this.commandField = value;
            }
        }
        
        public bool Activated {
            get {
                return this.activatedField;
            }
            set {
                this.activatedField = value;
            }
        }
        
        public bool FullViewSet {
            get {
                return this.fullViewSetField;
            }
            set {
                this.fullViewSetField = value;
            }
        }
        
        public bool SizeFilterSet {
            get {
                return this.sizeFilterSetField;
            }
            set {
                this.sizeFilterSetField = value;
            }
        }
        
        public uint UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        public uint ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RuleObjectXml", IsNullable=false)]
        public RuleObjectXml[] ListLineObj {
            get {
                return this.listLineObjField;
            }
            set {
                this.listLineObjField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RuleObjectXml", IsNullable=false)]
        public RuleObjectXml[] ListAreaObj {
            get {
                return this.listAreaObjField;
            }
            set {
                this.listAreaObjField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RuleSizeObjectXml", IsNullable=false)]
        public RuleSizeObjectXml[] ArrSizeObj {
            get {
                return this.arrSizeObjField;
            }
            set {
                this.arrSizeObjField = value;
            }
        }
        
        public IVRuleInfoXmlFullObj FullObj {
            get {
                return this.fullObjField;
            }
            set {
                this.fullObjField = value;
            }
        }
        
        public IVRuleInfoXmlSensitivity Sensitivity {
            get {
                return this.sensitivityField;
            }
            set {
                this.sensitivityField = value;
            }
        }
    }

}
