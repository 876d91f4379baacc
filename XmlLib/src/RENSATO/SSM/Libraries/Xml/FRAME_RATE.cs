namespace RENSATO.SSM.Libraries.Xml
{
   using System.Xml.Serialization;

/// <summary>
/// One selectable frame rate of a CODEC_INFO (repeated FRAME_RATE element).
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class FRAME_RATE {
    
    private ushort frameRateField;
    
    public ushort FrameRate {
        get {
            return this.frameRateField;
        }
        set {
            this.frameRateField = value;
        }
    }
}

/// <summary>
/// UID of a camera linked to an ALARM_IN / ALARM_OUT / EPOS unit (repeated CAMERA_UID_DEVICE element).
/// </summary>
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class CAMERA_UID_DEVICE {
    
    private uint uIDField;
    
    public uint UID {
        get {
            return this.uIDField;
        }
        set {
            this.uIDField = value;
        }
    }
}
}
