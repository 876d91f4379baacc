/*
 * Carries a single string oid and nothing else; it is null until set.
 */
namespace WebServiceStubDll
{
    public class ComponentStatusStubModel
    {
        public string oid { get; set; }
    }
}
