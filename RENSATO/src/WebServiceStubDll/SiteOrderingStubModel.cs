/*
 * Gives a site and component a long ordering number, using snake_case property names.
 */
namespace WebServiceStubDll
{
    public class SiteOrderingStubModel
    {
        public string component_id { get; set; }

        public long ordering_num { get; set; }

        public string site_id { get; set; }
    }
}
