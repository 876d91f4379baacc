// Base classes, CGI description types, content-type helpers and constant holders that the 025
// modules and response classes use but the first commit does not hold (written from their callers).
using Nancy;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using SunapiServerWeb.Utility;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace SunapiServerWeb
{
    /// <summary>
    /// Base of every SUNAPI reply: each format defaults to the public fields of the reply
    /// (text "name=value" lines, JSON object, XML element per field).
    /// </summary>
    [System.Serializable]
    public abstract class ISunapiResponse
    {
        /// <summary>
        /// Subclasses may override any of the three formats to shape their own reply;
        /// HttpResponseConverter.GetNancyResponse picks which one runs from the request's
        /// Content-Type.
        /// </summary>
        public virtual string ToJson()
        {
            return SunapiTypeConverter.ConverToJson(this);
        }

        public virtual string ToText()
        {
            return SunapiTypeConverter.ConvertToTextResponse(this);
        }

        public virtual string ToXML()
        {
            // The root element takes the runtime class name, so a reply class FooResponse with a
            // public field int A = 3 renders as the declaration, CRLF, then
            // <FooResponse><A>3</A></FooResponse>.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" + ToXElement(GetType().Name, this).ToString();
        }

        /// <summary>
        /// Reflects over public instance fields only, so properties and non-public fields never
        /// appear; a null field is skipped entirely rather than written as an empty element.
        /// </summary>
        private static XElement ToXElement(string name, object obj)
        {
            XElement el = new XElement(name);
            foreach (FieldInfo info in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = info.GetValue(obj);
                if (value == null)
                    continue;
                // String must be tested before IEnumerable because a string is also an IEnumerable
                // of char; without this order each text field would come out as one item element
                // per character.
                if (value is string || value.GetType().IsValueType)
                    el.Add(new XElement(info.Name, value));
                else if (value is IEnumerable)
                {
                    // A collection becomes an element named after the field, holding one child per
                    // non-null item; List<int> {1, 2} gives <F><item>1</item><item>2</item></F>,
                    // and an empty list still yields an empty <F/>.
                    XElement list = new XElement(info.Name);
                    foreach (object item in (IEnumerable)value)
                    {
                        if (item == null) continue;
                        // Scalar items are wrapped as "item", while object items recurse under
                        // their own type name, so a list of Channel objects gives one Channel
                        // element per entry.
                        list.Add(item is string || item.GetType().IsValueType ? new XElement("item", item) : ToXElement(item.GetType().Name, item));
                    }
                    el.Add(list);
                }
                else
                    el.Add(ToXElement(info.Name, value));
            }
            return el;
        }
    }

    /// <summary>
    /// Base of the attributes.cgi XML tree (capabilities, attributes, groups, categories, channels,
    /// cgis): each node renders itself and its Children.
    /// </summary>
    public abstract class BaseSunapiXML
    {
        /// <summary>
        /// Children render in the order they were added, so the order of Add calls is the order of
        /// elements in the XML.
        /// </summary>
        public List<BaseSunapiXML> Children = new List<BaseSunapiXML>();

        public abstract XElement GetXElement();

        public string ToXML()
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" + GetXElement().ToString();
        }

        /// <summary>
        /// Each child renders its own subtree recursively; passing the resulting list as XElement
        /// content appends them all, and an empty list adds nothing.
        /// </summary>
        protected List<XElement> ChildElements()
        {
            List<XElement> xmls = new List<XElement>();
            foreach (var item in Children)
            {
                xmls.Add(item.GetXElement());
            }
            return xmls;
        }
    }

    /// <summary>
    /// Base of the *AttributeName classes: their static name fields carry the lowest access level
    /// that may see each attribute.
    /// </summary>
    public class BaseSunapiAttributeName
    {
        public BaseSunapiAttributeName()
        {
        }

        /// <summary>
        /// The attribute's level as written in the tree when the caller's level reaches it, else
        /// NoLevel (the attribute is left out of a channel).
        /// </summary>
        public static string GetCurrentAccessLevel(Dictionary<string, AccessLevelType> list, string attribute, AccessLevelType current)
        {
            AccessLevelType required;
            // A null dictionary, a null attribute name or an attribute absent from the dictionary
            // all give NoLevel, which hides the attribute.
            if (list == null || attribute == null || !list.TryGetValue(attribute, out required))
                return AccessLevelAttribute.NoLevel;
            // The comparison relies on AccessLevelType's numeric order rising with privilege. The
            // returned text is the required level, not the caller's: with required USER and
            // current ADMIN the tree says USER, and with current GUEST it says NoLevel.
            return current >= required ? AccessLevelConverter.ToString(required) : AccessLevelAttribute.NoLevel;
        }
    }

    /// <summary>One cgi of the "cgis" description: &lt;cgi name&gt; with its submenus.</summary>
    public class CGI : BaseSunapiXML
    {
        public string Name;

        public CGI(string name)
        {
            Name = name;
        }

        public override XElement GetXElement()
        {
            // XAttribute rejects a null value, so a CGI built with a null name throws when
            // rendered rather than when constructed.
            return new XElement("cgi", new XAttribute("name", Name), ChildElements());
        }
    }

    public class CgiSubMenu : BaseSunapiXML
    {
        public string Name;

        public CgiSubMenu(string name)
        {
            Name = name;
        }

        public override XElement GetXElement()
        {
            return new XElement("submenu", new XAttribute("name", Name), ChildElements());
        }
    }

    public class CgiAction : BaseSunapiXML
    {
        public string Name;
        public AccessLevelType AccessLevel;

        public CgiAction(string name, AccessLevelType accessLevel)
        {
            Name = name;
            AccessLevel = accessLevel;
        }

        /// <summary>
        /// Parameters are appended as children, so they appear in the action's XML in the order
        /// AddParameter is called.
        /// </summary>
        public void AddParameter(string name, bool request, bool response, BaseSunapiXML type)
        {
            Children.Add(new CgiParameter(name, request, response, type));
        }

        public override XElement GetXElement()
        {
            // The access level is written in the same text form that GetCurrentAccessLevel
            // returns, through AccessLevelConverter.ToString.
            return new XElement("action", new XAttribute("name", Name),
                new XAttribute("accesslevel", AccessLevelConverter.ToString(AccessLevel)), ChildElements());
        }
    }

    /// <summary>&lt;parameter name request response&gt;&lt;dataType&gt;type&lt;/dataType&gt;&lt;/parameter&gt;</summary>
    public class CgiParameter : BaseSunapiXML
    {
        public string Name;
        public bool Request;
        public bool Response;
        public BaseSunapiXML Type;

        public CgiParameter(string name, bool request, bool response, BaseSunapiXML type)
        {
            Name = name;
            Request = request;
            Response = response;
            Type = type;
        }

        public override XElement GetXElement()
        {
            // Request and response flags are written in lowercase "true"/"false", unlike the
            // capitalised BOOLEAN values. A null Type leaves an empty <dataType/>.
            return new XElement("parameter", new XAttribute("name", Name),
                new XAttribute("request", Request ? "true" : "false"), new XAttribute("response", Response ? "true" : "false"),
                new XElement("dataType", Type != null ? Type.GetXElement() : null));
        }
    }

    /// <summary>&lt;bool true="..." false="..."/&gt;; empty texts are left out.</summary>
    public class BoolType : BaseSunapiXML
    {
        public string TrueValue;
        public string FalseValue;

        public BoolType(string trueValue, string falseValue)
        {
            TrueValue = trueValue;
            FalseValue = falseValue;
        }

        public override XElement GetXElement()
        {
            XElement el = new XElement("bool");
            // Empty or null texts are skipped rather than set, so a BoolType("True", "") renders
            // as <bool true="True"/> with no false attribute.
            if (!string.IsNullOrEmpty(TrueValue)) el.SetAttributeValue("true", TrueValue);
            if (!string.IsNullOrEmpty(FalseValue)) el.SetAttributeValue("false", FalseValue);
            return el;
        }
    }

    /// <summary>Picks the reply format from the request's Content-Type: json, xml, else text.</summary>
    public class HttpHeaderParser
    {
        public static CONTENT_TYPE GetContentType(string contentTypeHeader)
        {
            // A missing header counts as empty and falls through to TEXT. Lowercasing makes the
            // match case-insensitive, so "Application/XML" picks XML. JSON is tested first, so a
            // header naming both picks JSON.
            string header = (contentTypeHeader ?? "").ToLowerInvariant();
            if (header.Contains("json"))
                return CONTENT_TYPE.JSON;
            if (header.Contains("xml"))
                return CONTENT_TYPE.XML;
            return CONTENT_TYPE.TEXT;
        }
    }

    public class HttpResponseConverter
    {
        /// <summary>
        /// The body always comes from AsText, and its content type is then replaced. Any
        /// CONTENT_TYPE other than JSON or XML is answered as plain text through ToText.
        /// </summary>
        public static Response GetNancyResponse(IResponseFormatter response, CONTENT_TYPE type, ISunapiResponse sunapiResponse)
        {
            Response nancyResponse;
            switch (type)
            {
                case CONTENT_TYPE.JSON:
                    nancyResponse = response.AsText(sunapiResponse.ToJson());
                    nancyResponse.ContentType = "application/json";
                    break;
                case CONTENT_TYPE.XML:
                    nancyResponse = response.AsText(sunapiResponse.ToXML());
                    nancyResponse.ContentType = "text/xml";
                    break;
                default:
                    nancyResponse = response.AsText(sunapiResponse.ToText());
                    nancyResponse.ContentType = "text/plain";
                    break;
            }
            return nancyResponse;
        }
    }

    /// <summary>Attribute values of the attributes.cgi tree.</summary>
    public class BOOLEAN
    {
        /// <summary>
        /// Capitalised "True"/"False" as written into the attribute tree's values.
        /// </summary>
        public const string TRUE = "True";
        public const string FALSE = "False";
    }

    /// <summary>SUNAPI PTZ capability names on the camera's PtzCap bits.</summary>
    public class CameraCapabilityFirst
    {
        /// <summary>
        /// Names are matched by meaning, not by spelling, onto the library's bits: GROUP is SCAN,
        /// TRACE is PATTERN, HOME_PAGE is HOME, MOVE_ABSOLUTE is SET_POSITION and MOVE_RELATIVE is
        /// MOVE_FREE, so renaming one side needs care.
        /// </summary>
        public const PTZ_CAP_TYPE PTZ_CAP_PAN = PTZ_CAP_TYPE.PAN;
        public const PTZ_CAP_TYPE PTZ_CAP_TILT = PTZ_CAP_TYPE.TILT;
        public const PTZ_CAP_TYPE PTZ_CAP_ZOOM = PTZ_CAP_TYPE.ZOOM;
        public const PTZ_CAP_TYPE PTZ_CAP_IRIS = PTZ_CAP_TYPE.IRIS;
        public const PTZ_CAP_TYPE PTZ_CAP_FOCUS = PTZ_CAP_TYPE.FOCUS;
        public const PTZ_CAP_TYPE PTZ_CAP_PRESET = PTZ_CAP_TYPE.PRESET;
        public const PTZ_CAP_TYPE PTZ_CAP_SWING = PTZ_CAP_TYPE.SWING;
        public const PTZ_CAP_TYPE PTZ_CAP_GROUP = PTZ_CAP_TYPE.SCAN;
        public const PTZ_CAP_TYPE PTZ_CAP_TRACE = PTZ_CAP_TYPE.PATTERN;
        public const PTZ_CAP_TYPE PTZ_CAP_TOUR = PTZ_CAP_TYPE.TOUR;
        public const PTZ_CAP_TYPE PTZ_CAP_AUTO_RUN = PTZ_CAP_TYPE.AUTORUN;
        public const PTZ_CAP_TYPE PTZ_CAP_HOME_PAGE = PTZ_CAP_TYPE.HOME;
        public const PTZ_CAP_TYPE PTZ_CAP_AREA_ZOOM = PTZ_CAP_TYPE.AREA_ZOOM;
        public const PTZ_CAP_TYPE PTZ_CAP_3AXIS = PTZ_CAP_TYPE.MOVE_3AXIS;
        public const PTZ_CAP_TYPE PTZ_CAP_MOVE_ABSOLUTE = PTZ_CAP_TYPE.SET_POSITION;
        public const PTZ_CAP_TYPE PTZ_CAP_MOVE_RELATIVE = PTZ_CAP_TYPE.MOVE_FREE;
        public const PTZ_CAP_TYPE PTZ_CAP_PAN_SPEED = PTZ_CAP_TYPE.SPEED_PAN_TILT;
        public const PTZ_CAP_TYPE PTZ_CAP_ZOOM_SPEED = PTZ_CAP_TYPE.SPEED_ZOOM;
        public const PTZ_CAP_TYPE PTZ_CAP_ZOOM_ABSOLUTE = PTZ_CAP_TYPE.ABSOLUTE_ZOOM;
        public const PTZ_CAP_TYPE PTZ_CAP_ZOOM_ABSOLUTE_SPEED = PTZ_CAP_TYPE.SET_POSITION_SPEED;
        public const PTZ_CAP_TYPE PTZ_CAP_ZOOM_RELATIVE_SPEED = PTZ_CAP_TYPE.POWER_ZOOM;
    }

    public class CameraCapabilitySecondary
    {
        public const ENTITY_CAPABILITY CAMERA_CAP_DIGITAL_PTZ = ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE;
    }

    public class PermissionMask
    {
        public const USER_CAP PERM_MASK_PTZ = USER_CAP.PTZ;
    }

    public class CSP_PERMISSION
    {
        public const USER_CAP CSP_WRITE_BACKUP_RESTORE = USER_CAP.BACKUP;
    }
}

namespace SunapiServerWeb.Datastructure.attribute
{
    /// <summary>Case labels of AttributeModule.GetCgiList; each equals its field name in NameList.</summary>
    public partial class CgiName
    {
        /// <summary>
        /// These lowercase strings are matched exactly as case labels, so changing one changes
        /// which cgi description it selects.
        /// </summary>
        public const string SYSTEM = "system";
        public const string NETWORK = "network";
        public const string SECURITY = "security";
        public const string VIDEO = "video";
        public const string MEDIA = "media";
        public const string EVENT_STATUS = "eventstatus";
        public const string EVENT_RULES = "eventrules";
        public const string IO = "io";
        public const string DISPLAY = "display";
        public const string PTZ_CONTROL = "ptzcontrol";
        public const string PTZ_CONFIG = "ptzconfig";
        public const string RECORDING = "recording";
        public const string BYPASS = "bypass";
        public const string AI = "ai";
    }
}

namespace SunapiServerWeb.XML
{
    /// <summary>&lt;enum&gt; with one &lt;entry value&gt; per child.</summary>
    public class EnumType : SunapiServerWeb.BaseSunapiXML
    {
        /// <summary>
        /// Filled with Entry children, it renders as &lt;enum&gt;&lt;entry value="a"/&gt;&lt;entry
        /// value="b"/&gt;&lt;/enum&gt; in the order the entries were added.
        /// </summary>
        public override XElement GetXElement()
        {
            return new XElement("enum", ChildElements());
        }
    }

    public class Entry : SunapiServerWeb.BaseSunapiXML
    {
        public string Value;

        public Entry(string value)
        {
            Value = value;
        }

        public override XElement GetXElement()
        {
            // A null Value throws here, because XAttribute rejects a null value.
            return new XElement("entry", new XAttribute("value", Value));
        }
    }
}

namespace Services.DataService.UserGroup
{
    /// <summary>Pass level of a SunapiServer/PasswordConfig login: the web server's access levels.</summary>
    public enum ePassLevel
    {
        /// <summary>
        /// Each pass level takes the numeric value of the web server's level of the same name, so
        /// casting between the two types keeps the meaning and keeps the ordering that
        /// GetCurrentAccessLevel compares.
        /// </summary>
        NONE = SunapiServerWeb.Utility.AccessLevelType.NONE,
        GUEST = SunapiServerWeb.Utility.AccessLevelType.GUEST,
        USER = SunapiServerWeb.Utility.AccessLevelType.USER,
        ADMIN = SunapiServerWeb.Utility.AccessLevelType.ADMIN,
    }
}
