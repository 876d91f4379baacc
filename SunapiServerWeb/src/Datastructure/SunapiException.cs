/*
 * Turns a SunapiHttpStatusCode into an error payload. The constructor stores the numeric code and
 * the code's Description text, and each To* method sets a status word in Response before
 * rendering. SunapiException wraps one such message, so a thrown error carries a body that is
 * ready to render.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace SunapiServerWeb.Datastructure
{
    public class SunapiErrorMessage : ISunapiResponse
    {
        public string Response;
        public ErrorDescription Error = new ErrorDescription();

        public SunapiErrorMessage(SunapiHttpStatusCode code)
        {
            Error.Code = (int)code;
            Error.Details = EnumHelper.GetEnumDescription(code);
        }

        public override string ToJson()
        {
            // JSON output marks failure as "Fail", while ToText and ToXML use "NG". Response is
            // overwritten on every call, so it holds whatever the last rendering set.
            Response = "Fail";
            return SunapiTypeConverter.ConverToJson(this);
        }

        public override string ToText() 
        {
            StringBuilder sb = new StringBuilder();
            Response = "NG";
            sb.AppendFormat("{0}\r\nError Code: {1}\r\nError Details:\r\n", Response, Error.Code);
            sb.AppendFormat("{0}\r\n", Error.Details);
            return sb.ToString();

        }

        public override string ToXML()
        {
            string xml = "";
            Response = "NG";

            // Builds the same CRLF-separated layout as ToText: the status word, the "Error Code:"
            // line, the "Error Details:" line, then the description.
            xml += string.Format("{0}\r\n", Response) + string.Format("Error Code: {0}\r\n", Error.Code) + "Error Details:\r\n" + string.Format("{0}\r\n", Error.Details);
            return xml;
        }

        public class ErrorDescription
        {
            public int Code;
            public string Details;
        }
    }

    public class EnumHelper
    {
        public static string GetEnumDescription(Enum value)
        {
            // Reads the DescriptionAttribute on the enum member whose name matches the value; when
            // there is none, the member name itself is returned.
            DescriptionAttribute[] da =  value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];        
            return (da != null && da.Any()) ? da.First().Description : value.ToString();
        }
    }
    public class SunapiException :Exception 
    {
        public SunapiErrorMessage SunapiErrorMsg;
        public SunapiException(SunapiHttpStatusCode code)
        {
            SunapiErrorMsg = new SunapiErrorMessage(code);
        }
        
    }
}
