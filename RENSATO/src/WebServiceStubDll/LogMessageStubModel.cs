/*
 * Records one log or event entry: classification, occurrence, detection and confirm times, source,
 * session, user and system identifiers, result text, key/value parameters and meta info.
 * WorkFlowMessageStubModel carries lists of it.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class LogMessageStubModel
    {
        public string Classification { get; set; }
        public long ConfirmTime { get; set; }
        public long DetectionTime { get; set; }
        public string GroupID { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// Resolves to the nested MetaInfoStubModel below, which has ElementID and Message and
        /// hides the namespace-level type of the same name. Outside this class, name it as
        /// LogMessageStubModel.MetaInfoStubModel.
        /// </summary>
        public MetaInfoStubModel MetaInfo { get; set; }
        public long OccurrenceTime { get; set; }
        public int Operation { get; set; }
        /// <summary>
        /// Null until set; parameters are plain string pairs.
        /// </summary>
        public List<ParameterStubModel> Parameter { get; set; }
        public string ParentSystemUuid { get; set; }
        public string ResultDescription { get; set; }
        public string ResultKeyword { get; set; }
        public string SessionID { get; set; }
        public string SourceID { get; set; }
        public string SourceParentID { get; set; }
        public int SourceType { get; set; }
        public int Status { get; set; }
        public int SubType { get; set; }
        public string SystemUuid { get; set; }
        public int Type { get; set; }
        public string TypeID { get; set; }
        public string UserID { get; set; }
        public string UserUID { get; set; }

        public string Context { get; set; }


        public class MetaInfoStubModel
        {
            public string ElementID { get; set; }
            public string Message { get; set; }
        }

        public class ParameterStubModel
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }
}
