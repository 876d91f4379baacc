using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// 
// 이 소스 코드는 xsd에 의해 자동으로 생성되었습니다. 원래 형식: http://schemas.microsoft.com/2003/10/Serialization/
// 

namespace RENSATO.SSM.Libraries.DataStructure
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public partial class EXTENTION
{

    private string videoOnField;

    private string audioOnField;

    private string convertOnField;

    /// <remarks/>
    public string VideoOn
    {
        get
        {
            return this.videoOnField;
        }
        set
        {
            this.videoOnField = value;
        }
    }

    /// <remarks/>
    public string AudioOn
    {
        get
        {
            return this.audioOnField;
        }
        set
        {
            this.audioOnField = value;
        }
    }

    /// <remarks/>
    public string ConvertOn
    {
        get
        {
            return this.convertOnField;
        }
        set
        {
            this.convertOnField = value;
        }
    }
}
}



// 
// 이 소스 코드는 xsd에 의해 자동으로 생성되었습니다. 원래 형식: http://schemas.microsoft.com/2003/10/Serialization/
// 
namespace RENSATO.SSM.Libraries.DataStructure
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Collections.Generic;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class MEDIAGATEWAYLIST {
        
        private System.Collections.Generic.List<MEDIAGATEWAY> mEDIAGATEWAYField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MEDIAGATEWAY")]
        public List<MEDIAGATEWAY> MEDIAGATEWAY {
            get {
                return this.mEDIAGATEWAYField;
            }
            set {
                this.mEDIAGATEWAYField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class MEDIAGATEWAY {
        
        private long uIDField;
        
        private long typeField;
        
        private long parentUIDField;
        
        private string nameField;
        
        private string nameExtField;
        
        private string descriptionField;
        
        private string oIDField;
        
        private long unitCapField;
        
        private string versionField;
        
        private string addressField;
        
        private string wANAddressField;
        
        private long portField;
        
        private long hTTPPortField;
        
        private long rTSPPortField;
        
        private string idField;
        
        private string passwordField;
        
        private long ipField;
        
        private long patternField;
        
        private long ddnsActivateField;
        
        private string ddnsIdField;
        
        private long ddnsStatusField;
      
        private System.Collections.Generic.List<DEVICEINFO> dEVICEINFOLISTField;
        
        private long systemUidField;
        
        /// <remarks/>
        public long UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        /// <remarks/>
        public long Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public long ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string NameExt {
            get {
                return this.nameExtField;
            }
            set {
                this.nameExtField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public long UnitCap {
            get {
                return this.unitCapField;
            }
            set {
                this.unitCapField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public string WANAddress {
            get {
                return this.wANAddressField;
            }
            set {
                this.wANAddressField = value;
            }
        }
        
        /// <remarks/>
        public long Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        /// <remarks/>
        public long HTTPPort {
            get {
                return this.hTTPPortField;
            }
            set {
                this.hTTPPortField = value;
            }
        }
        
        /// <remarks/>
        public long RTSPPort {
            get {
                return this.rTSPPortField;
            }
            set {
                this.rTSPPortField = value;
            }
        }
        
        /// <remarks/>
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public long IP {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        
        /// <remarks/>
        public long Pattern {
            get {
                return this.patternField;
            }
            set {
                this.patternField = value;
            }
        }
        
        /// <remarks/>
        public long DdnsActivate {
            get {
                return this.ddnsActivateField;
            }
            set {
                this.ddnsActivateField = value;
            }
        }
        
        /// <remarks/>
        public string DdnsId {
            get {
                return this.ddnsIdField;
            }
            set {
                this.ddnsIdField = value;
            }
        }
        
        /// <remarks/>
        public long DdnsStatus {
            get {
                return this.ddnsStatusField;
            }
            set {
                this.ddnsStatusField = value;
            }
        }

        /// <remarks/>
        public long SystemUid
        {
            get
            {
                return this.systemUidField;
            }
            set
            {
                this.systemUidField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DEVICEINFO", IsNullable=false)]
        public List<DEVICEINFO> DEVICEINFOLIST {
            get {
                return this.dEVICEINFOLISTField;
            }
            set {
                this.dEVICEINFOLISTField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class DEVICEINFO {
        
        private long bROADCASTTYPEField;
        
        private DEVICE_JSON dEVICEField;
        
        private System.Collections.Generic.List<CAMERA> cAMERAField;
        
        private System.Collections.Generic.List<ALARMIN> aLARMINField;

        private System.Collections.Generic.List<ALARMOUT> aLARMOUTField;

        private System.Collections.Generic.List<EPOS> eposField;

        /// <remarks/>
		public long BROADCASTTYPE
        {
			get {
                return this.bROADCASTTYPEField;
            }
			set {
                this.bROADCASTTYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DEVICE")]
        public DEVICE_JSON DEVICE {
            get {
                return this.dEVICEField;
            }
            set {
                this.dEVICEField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CAMERA")]
        public List<CAMERA> CAMERA {
            get {
                return this.cAMERAField;
            }
            set {
                this.cAMERAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ALARMIN")]
        public List<ALARMIN> ALARMIN {
            get {
                return this.aLARMINField;
            }
            set {
                this.aLARMINField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ALARMOUT")]
        public List<ALARMOUT> ALARMOUT {
            get {
                return this.aLARMOUTField;
            }
            set {
                this.aLARMOUTField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EPOS")]
        public List<EPOS> EPOS
        {
            get
            {
                return this.eposField;
            }
            set
            {
                this.eposField = value;
            }
        }

    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class DEVICE_JSON {
        
        private long uIDField;
        
        private long typeField;
        
        private long parentUIDField;
        
        private string nameField;
        
        private string nameExtField;
        
        private string descriptionField;
        
        private string oIDField;
        
        private string vendorNameField;
        
        private string name2Field;
        
        private string modelNameField;
        
        private string modelTypeField;
        
        private long addressTypeField;
        
        private string mACAddressField;
        
        private string addressField;
        
        private long devicePortField;
        
        private long hTTPPortField;
        
        private long protocolTypeField;
        
        private string ddnsIDField;
        
        private string userIDField;
        
        private string passwordField;
        
        private long disableField;
        
        private TIMEZONE tIMEZONEField;

		private long systemUid;
        
        /// <remarks/>
        public long UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        /// <remarks/>
        public long Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public long ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string NameExt {
            get {
                return this.nameExtField;
            }
            set {
                this.nameExtField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        /// <remarks/>
        public string Name2 {
            get {
                return this.name2Field;
            }
            set {
                this.name2Field = value;
            }
        }
        
        /// <remarks/>
        public string ModelName {
            get {
                return this.modelNameField;
            }
            set {
                this.modelNameField = value;
            }
        }
        
        /// <remarks/>
        public string ModelType {
            get {
                return this.modelTypeField;
            }
            set {
                this.modelTypeField = value;
            }
        }
        
        /// <remarks/>
        public long AddressType {
            get {
                return this.addressTypeField;
            }
            set {
                this.addressTypeField = value;
            }
        }
        
        /// <remarks/>
        public string MACAddress {
            get {
                return this.mACAddressField;
            }
            set {
                this.mACAddressField = value;
            }
        }
        
        /// <remarks/>
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public long DevicePort {
            get {
                return this.devicePortField;
            }
            set {
                this.devicePortField = value;
            }
        }
        
        /// <remarks/>
        public long HTTPPort {
            get {
                return this.hTTPPortField;
            }
            set {
                this.hTTPPortField = value;
            }
        }
        
        /// <remarks/>
        public long ProtocolType {
            get {
                return this.protocolTypeField;
            }
            set {
                this.protocolTypeField = value;
            }
        }
        
        /// <remarks/>
        public string DdnsID {
            get {
                return this.ddnsIDField;
            }
            set {
                this.ddnsIDField = value;
            }
        }
        
        /// <remarks/>
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public long Disable {
            get {
                return this.disableField;
            }
            set {
                this.disableField = value;
            }
        }
        
        /// <remarks/>
        public TIMEZONE TIMEZONE {
            get {
                return this.tIMEZONEField;
            }
            set {
                this.tIMEZONEField = value;
            }
        }

		/// <remarks/>
		public long SystemUID
		{
			get {
				return this.systemUid;
			}
			set {
                this.systemUid = value;
			}
		}

	}
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class TIMEZONE {
        
        private long useDSTField;
        
        private long biasField;
        
        private string startDSTField;
        
        private string endDSTField;
        
        private long gMTField;
        
        /// <remarks/>
        public long UseDST {
            get {
                return this.useDSTField;
            }
            set {
                this.useDSTField = value;
            }
        }
        
        /// <remarks/>
        public long Bias {
            get {
                return this.biasField;
            }
            set {
                this.biasField = value;
            }
        }
        
        /// <remarks/>
        public string StartDST {
            get {
                return this.startDSTField;
            }
            set {
                this.startDSTField = value;
            }
        }
        
        /// <remarks/>
        public string EndDST {
            get {
                return this.endDSTField;
            }
            set {
                this.endDSTField = value;
            }
        }
        
        /// <remarks/>
        public long GMT {
            get {
                return this.gMTField;
            }
            set {
                this.gMTField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class CAMERA {
        
        private long uIDField;
        
        private long typeField;
        
        private long parentUIDField;
        
        private string nameField;
        
        private string nameExtField;
        
        private string descriptionField;
        
        private string oIDField;
        
        private long subTypeField;
        
        private long unitCapField;
        
        private string name2Field;
        
        private long videoUIDField;
        
        private long videoUID_LField;
        
        private long videoUID2Field;
        
        private long useAbsPtzField;
        
        private float angleField;
        
        private long cameraTypeField;
        
        private long streamTypeField;
        
        private long cameraInstallTypeField;
        
        private long immerVisionLenseTypeField;
        
        private string shortCutField;

        private long activationField;

        private long systemUId;
        

        private EXTENTION	eXTENTIONField;
        /// <remarks/>
        public long UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        /// <remarks/>
        public long Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public long ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string NameExt {
            get {
                return this.nameExtField;
            }
            set {
                this.nameExtField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public long SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        /// <remarks/>
        public long UnitCap {
            get {
                return this.unitCapField;
            }
            set {
                this.unitCapField = value;
            }
        }
        
        /// <remarks/>
        public string Name2 {
            get {
                return this.name2Field;
            }
            set {
                this.name2Field = value;
            }
        }
        
        /// <remarks/>
        public long VideoUID {
            get {
                return this.videoUIDField;
            }
            set {
                this.videoUIDField = value;
            }
        }
        
        /// <remarks/>
        public long VideoUID_L {
            get {
                return this.videoUID_LField;
            }
            set {
                this.videoUID_LField = value;
            }
        }
        
        /// <remarks/>
        public long VideoUID2 {
            get {
                return this.videoUID2Field;
            }
            set {
                this.videoUID2Field = value;
            }
        }
        
        /// <remarks/>
        public long UseAbsPtz {
            get {
                return this.useAbsPtzField;
            }
            set {
                this.useAbsPtzField = value;
            }
        }
        
        /// <remarks/>
        public float Angle {
            get {
                return this.angleField;
            }
            set {
                this.angleField = value;
            }
        }
        
        /// <remarks/>
        public long CameraType {
            get {
                return this.cameraTypeField;
            }
            set {
                this.cameraTypeField = value;
            }
        }
        
        /// <remarks/>
        public long StreamType {
            get {
                return this.streamTypeField;
            }
            set {
                this.streamTypeField = value;
            }
        }
        
        /// <remarks/>
        public long CameraInstallType {
            get {
                return this.cameraInstallTypeField;
            }
            set {
                this.cameraInstallTypeField = value;
            }
        }
        
        /// <remarks/>
        public long ImmerVisionLenseType {
            get {
                return this.immerVisionLenseTypeField;
            }
            set {
                this.immerVisionLenseTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ShortCut {
            get {
                return this.shortCutField;
            }
            set {
                this.shortCutField = value;
            }
        }
        
        /// <remarks/>
        public long Activation {
            get {
                return this.activationField;
            }
            set {
                this.activationField = value;
            }
        }
        
        /// <remarks/>
        public EXTENTION EXTENTION {
            get {
                return this.eXTENTIONField;
            }
            set {
                this.eXTENTIONField = value;
            }
        }

        /// <remarks/>
        public long SystemUID {
            get {
                return this.systemUId;
            }
            set {
                this.systemUId = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ALARMIN {
        
        private long uIDField;
        
        private long typeField;
        
        private long parentUIDField;
        
        private string nameField;
        
        private string nameExtField;
        
        private string descriptionField;
        
        private string oIDField;
        
        private long subTypeField;

        private long activationField;

        private long systemUId;
        /// <remarks/>
        public long UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        /// <remarks/>
        public long Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public long ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string NameExt {
            get {
                return this.nameExtField;
            }
            set {
                this.nameExtField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public long SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        /// <remarks/>
        public long Activation {
            get {
                return this.activationField;
            }
            set {
                this.activationField = value;
            }
        }

        /// <remarks/>
        public long SystemUID {
            get {
                return this.systemUId;
            }
            set {
                this.systemUId = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ALARMOUT {
        
        private long uIDField;
        
        private long typeField;
        
        private long parentUIDField;
        
        private string nameField;
        
        private string nameExtField;
        
        private string descriptionField;
        
        private string oIDField;
        
        private long subTypeField;
        
        private long activationField;

        private long systemUId;

        /// <remarks/>
        public long UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        /// <remarks/>
        public long Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public long ParentUID {
            get {
                return this.parentUIDField;
            }
            set {
                this.parentUIDField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string NameExt {
            get {
                return this.nameExtField;
            }
            set {
                this.nameExtField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string OID {
            get {
                return this.oIDField;
            }
            set {
                this.oIDField = value;
            }
        }
        
        /// <remarks/>
        public long SubType {
            get {
                return this.subTypeField;
            }
            set {
                this.subTypeField = value;
            }
        }
        
        /// <remarks/>
        public long Activation {
            get {
                return this.activationField;
            }
            set {
                this.activationField = value;
            }
        }

        /// <remarks/>
        public long SystemUID
        {
            get
            {
                return this.systemUId;
            }
            set
            {
                this.systemUId = value;
            }
        }
    }

}
