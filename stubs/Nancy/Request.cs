// Stand-in for the Nancy web framework (not served): the request side that 025 SunapiServerWeb and
// 008 mediaserver.webserver read - Request, Url, RequestHeaders, NancyContext and the dynamic
// dictionary behind Request.Query and the route's captured {parameters}.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Dynamic;
using System.Text;
using Nancy.Security;

namespace Nancy
{
    public class Request
    {
        internal Request(string method, Url url, RequestHeaders headers, string userHostAddress)
        {
            Method = method;
            Url = url;
            Headers = headers;
            UserHostAddress = userHostAddress;
            Query = DynamicDictionary.FromQueryString(url.Query);
        }

        public string Method { get; private set; }

        public Url Url { get; private set; }

        public RequestHeaders Headers { get; private set; }

        /// <summary>The client's IP address, without port.</summary>
        public string UserHostAddress { get; private set; }

        /// <summary>The query string values by name (case-insensitive); a missing name gives an empty value.</summary>
        public dynamic Query { get; private set; }
    }

    public class Url
    {
        private readonly Uri uri;

        internal Url(Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>"http" or "https".</summary>
        public string Scheme { get { return uri.Scheme; } }

        public string HostName { get { return uri.Host; } }

        internal string Path { get { return uri.AbsolutePath; } }

        internal string Query { get { return uri.Query; } }

        /// <summary>The full URL, escaped as received.</summary>
        public override string ToString()
        {
            return uri.AbsoluteUri;
        }

        public static implicit operator string(Url url)
        {
            return url == null ? null : url.ToString();
        }
    }

    /// <summary>
    /// The request headers. Keys and Values run in the same order; each value is the header split at
    /// commas outside quotes, so an Authorization header gives one item per Digest field.
    /// </summary>
    public class RequestHeaders
    {
        private readonly List<string> keys = new List<string>();
        private readonly List<IEnumerable<string>> values = new List<IEnumerable<string>>();
        private readonly NameValueCollection raw;

        internal RequestHeaders(NameValueCollection headers)
        {
            raw = headers;
            foreach (string key in headers.AllKeys)
            {
                keys.Add(key);
                values.Add(Split(headers[key]));
            }
        }

        public IEnumerable<string> Keys { get { return keys; } }

        public IEnumerable<IEnumerable<string>> Values { get { return values; } }

        /// <summary>The whole Authorization header, or "" when there is none.</summary>
        public string Authorization { get { return raw["Authorization"] ?? string.Empty; } }

        /// <summary>The first Content-Type value, or "".</summary>
        public string ContentType { get { return First("Content-Type"); } }

        public string Host { get { return First("Host"); } }

        private string First(string name)
        {
            string value = raw[name];
            if (value == null)
            {
                return string.Empty;
            }
            List<string> items = Split(value);
            return items.Count > 0 ? items[0] : string.Empty;
        }

        private static List<string> Split(string value)
        {
            var items = new List<string>();
            if (value == null)
            {
                return items;
            }
            var current = new StringBuilder();
            bool quoted = false;
            foreach (char c in value)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ',' && !quoted)
                {
                    AddTrimmed(items, current);
                    continue;
                }
                current.Append(c);
            }
            AddTrimmed(items, current);
            return items;
        }

        private static void AddTrimmed(List<string> items, StringBuilder current)
        {
            string item = current.ToString().Trim();
            if (item.Length > 0)
            {
                items.Add(item);
            }
            current.Clear();
        }
    }

    public class NancyContext
    {
        public Request Request { get; set; }

        public Response Response { get; set; }

        public IUserIdentity CurrentUser { get; set; }
    }

    /// <summary>
    /// Names to values, case-insensitive. Read by indexer (Query["Channel"]), as a member
    /// (parameters.group) or through Keys; a missing name gives an empty value, not an error.
    /// </summary>
    public class DynamicDictionary : DynamicObject
    {
        private readonly Dictionary<string, DynamicDictionaryValue> values =
            new Dictionary<string, DynamicDictionaryValue>(StringComparer.OrdinalIgnoreCase);

        public DynamicDictionaryValue this[string name]
        {
            get
            {
                DynamicDictionaryValue value;
                return values.TryGetValue(name, out value) ? value : new DynamicDictionaryValue(null);
            }
        }

        public IEnumerable<string> Keys { get { return values.Keys; } }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        /// <summary>A repeated name keeps its values joined by commas.</summary>
        internal void Add(string name, string value)
        {
            DynamicDictionaryValue old;
            if (values.TryGetValue(name, out old))
            {
                value = (string)old + "," + value;
            }
            values[name] = new DynamicDictionaryValue(value);
        }

        internal static DynamicDictionary FromQueryString(string query)
        {
            var result = new DynamicDictionary();
            foreach (string pair in (query ?? string.Empty).TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string name = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : Decode(pair.Substring(eq + 1));
                if (name.Length > 0)
                {
                    result.Add(name, value);
                }
            }
            return result;
        }

        private static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }

    /// <summary>One value of a DynamicDictionary; it converts to string (null when empty) and to bool, and compares with strings.</summary>
    public class DynamicDictionaryValue
    {
        private readonly string value;

        public DynamicDictionaryValue(string value)
        {
            this.value = value;
        }

        public static implicit operator string(DynamicDictionaryValue dynamicValue)
        {
            return ReferenceEquals(dynamicValue, null) ? null : dynamicValue.value;
        }

        /// <summary>"true"/"false" in any case; anything else, or no value, is false.</summary>
        public static implicit operator bool(DynamicDictionaryValue dynamicValue)
        {
            bool result;
            return !ReferenceEquals(dynamicValue, null) && bool.TryParse(dynamicValue.value, out result) && result;
        }

        public static bool operator ==(DynamicDictionaryValue dynamicValue, string other)
        {
            return string.Equals((string)dynamicValue, other, StringComparison.Ordinal);
        }

        public static bool operator !=(DynamicDictionaryValue dynamicValue, string other)
        {
            return !(dynamicValue == other);
        }

        public override string ToString()
        {
            return value;
        }
    }
}
