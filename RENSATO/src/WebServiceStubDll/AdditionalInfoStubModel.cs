/*
 * Carries one string key/value pair; the sequence, spot and device channel mapping models hold
 * lists of it.
 */
namespace WebServiceStubDll
{
    public class AdditionalInfoStubModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
