/*
 * Data classes for XmlSerializer that carry the full-view rule and the sensitivity step of an IV
 * rule. IVRuleInfoXmlFullObj and IVRuleInfoXmlSensitivity each wrap one child object,
 * RuleFullObjectXml or RuleSensitivityXml, which holds the values. The wrappers have no XmlRoot,
 * so they are read only as elements inside their parent, while the inner classes can also be a
 * document root.
 */
namespace XmlLib {


    /// <summary>
    /// FullObj element of IVRuleInfoXml: holds the full-view rule object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IVRuleInfoXmlFullObj {
        
        /// <summary>
        /// Stays null when the XML has no RuleFullObjectXml child, so callers must check it before
        /// reading Enable, Type or DetectRule.
        /// </summary>
        private RuleFullObjectXml ruleFullObjectXmlField;
        
        public RuleFullObjectXml RuleFullObjectXml {
            get {
                return this.ruleFullObjectXmlField;
            }
            set {
                this.ruleFullObjectXmlField = value;
            }
        }
    }

    /// <summary>
    /// Full-view rule object: on/off, rule type and detect rule.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RuleFullObjectXml {
        
        private bool enableField;
        
        private uint typeField;
        
        private uint detectRuleField;
        
        /// <summary>
        /// XmlSerializer reads this as xs:boolean, so true, false, 1 and 0 are accepted and any
        /// other text throws InvalidOperationException.
        /// </summary>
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
        
        /// <summary>
        /// Type and DetectRule are plain uint codes, and this class does not check them against
        /// each other.
        /// </summary>
        public uint DetectRule {
            get {
                return this.detectRuleField;
            }
            set {
                this.detectRuleField = value;
            }
        }
    }

    /// <summary>
    /// Sensitivity element of IVRuleInfoXml: holds the sensitivity step.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class IVRuleInfoXmlSensitivity {
        
        /// <summary>
        /// Null when no RuleSensitivityXml child is present, and then Step cannot be reached
        /// through this wrapper.
        /// </summary>
        private RuleSensitivityXml ruleSensitivityXmlField;
        
        public RuleSensitivityXml RuleSensitivityXml {
            get {
                return this.ruleSensitivityXmlField;
            }
            set {
                this.ruleSensitivityXmlField = value;
            }
        }
    }

    /// <summary>
    /// Sensitivity step of the IV rules.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RuleSensitivityXml {
        
        /// <summary>
        /// A signed int, so a negative Step in the XML is read as given, and a missing element
        /// leaves 0.
        /// </summary>
        private int stepField;
        
        public int Step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
            }
        }
    }
}
