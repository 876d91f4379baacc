/*
 * Describes one log search: a time window, paging and filter groups. Each filter is an object that
 * wraps its values in an ID list, so a SiteIdList holding one id "s1" is written as
 * "SiteID":{"ID":["s1"]}. The Etc group nests a keyword ID list and a user name list one level
 * deeper.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class LogQueryStubModel
    {
        public string EndTime { get; set; }
        public int NumPerPage { get; set; }
        public int Page { get; set; }
        public string StartTime { get; set; }
        public int TimeBase { get; set; }

        /// <summary>
        /// With default Newtonsoft settings, an unset group is written as null rather than left
        /// out.
        /// </summary>
        [JsonProperty(PropertyName = "Etc")]
        public Etc EtcList { get; set; }

        [JsonProperty(PropertyName = "SiteID")]
        public SiteID SiteIdList { get; set; }

        [JsonProperty(PropertyName = "SourceID")]
        public SourceID SourceIdList { get; set; }

        [JsonProperty(PropertyName = "SourcePID")]
        public SourcePID SourcePidList { get; set; }

        [JsonProperty(PropertyName = "SourceType")]
        public SourceType SourceTypeList { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public Status StatusList { get; set; }

        /// <summary>
        /// The property is TypeList of class TypeID, but Newtonsoft reads and writes it under the
        /// key Type.
        /// </summary>
        [JsonProperty(PropertyName = "Type")]
        public TypeID TypeList { get; set; }

        /// <summary>
        /// Context is a bare string list, not wrapped in an ID object like the filters.
        /// </summary>
        public List<string> Context { get; set; }

        public class Etc
        {
            [JsonProperty(PropertyName = "Keyword")]
            public Keyword KeywordList { get; set; }

            [JsonProperty(PropertyName = "User")]
            public User UserList { get; set; }

            public class Keyword
            {
                public List<string> ID { get; set; }

            }

            public class User
            {
                public List<string> name { get; set; }
            }
        }

        public class SiteID
        {
            public List<string> ID { get; set; }
        }

        public class SourceID
        {
            public List<string> ID { get; set; }
        }

        public class SourcePID
        {
            public List<string> ID { get; set; }
        }

        public class SourceType
        {
            public List<int> ID { get; set; }
        }

        public class Status
        {
            public List<int> ID { get; set; }
        }

        public class TypeID
        {
            public List<int> ID { get; set; }
        }
    }
}
