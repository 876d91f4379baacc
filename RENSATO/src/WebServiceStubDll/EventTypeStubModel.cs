/*
 * Defines one event type with name, description, explanation and key strings, plus numeric filter,
 * source, type and value.
 */
namespace WebServiceStubDll
{
    public class EventTypeStubModel
    {
        /// <summary>
        /// Uses the namespace-level MetaInfoStubModel, not the nested one in LogMessageStubModel.
        /// </summary>
        public MetaInfoStubModel MetaInfo { get; set; }
        public string description { get; set; }
        public string explanation { get; set; }
        public string extkey { get; set; }
        public long filter { get; set; }
        public string name { get; set; }
        public long source { get; set; }
        public long type { get; set; }
        public long value { get; set; }
    }
}
