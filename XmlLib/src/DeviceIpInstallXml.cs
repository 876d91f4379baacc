using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class DeviceIpInstallXml
{
    private uint uIDField;

    private uint parentUIDField;

    private int resWaitTimeField;

    private uint mediaServerUIDField;

    private string vendorNameField;

    private string modelNameField;

    private string deviceNameField;

    private string mACAddressField;

    private string iPAddressField;

    private string subnetMaskField;

    private string gatewayField;

    private string passwordField;

    private ushort portField;

    private ushort httpPortField;

    private int resCodeField;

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

    public int ResWaitTime {
        get {
            return this.resWaitTimeField;
        }
        set {
            this.resWaitTimeField = value;
        }
    }

    public uint MediaServerUID {
        get {
            return this.mediaServerUIDField;
        }
        set {
            this.mediaServerUIDField = value;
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

    public string ModelName {
        get {
            return this.modelNameField;
        }
        set {
            this.modelNameField = value;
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

    public string MACAddress {
        get {
            return this.mACAddressField;
        }
        set {
            this.mACAddressField = value;
        }
    }

    public string IPAddress {
        get {
            return this.iPAddressField;
        }
        set {
            this.iPAddressField = value;
        }
    }

    public string SubnetMask {
        get {
            return this.subnetMaskField;
        }
        set {
            this.subnetMaskField = value;
        }
    }

    public string Gateway {
        get {
            return this.gatewayField;
        }
        set {
            this.gatewayField = value;
        }
    }

    public string Password {
        get {
            return this.passwordField;
        }
        set {
            this.passwordField = value;
        }
    }

    public ushort Port {
        get {
            return this.portField;
        }
        set {
            this.portField = value;
        }
    }

    public ushort HttpPort {
        get {
            return this.httpPortField;
        }
        set {
            this.httpPortField = value;
        }
    }

    public int ResCode {
        get {
            return this.resCodeField;
        }
        set {
            this.resCodeField = value;
        }
    }
}
