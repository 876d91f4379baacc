/*
 * Holds one UID, a guid and an external id, all strings.
 */
namespace WebServiceStubDll
{
    public class RegisterResStubModel
    {
        public string UID { get; set; }
        public string guid { get; set; }
        public string externalId { get; set; }
    }
}
