/*
 * Gives a component its order number within a site.
 */
namespace Services.DataService.WebService
{
    public class SiteOrderingStubModel
    {          
        public string component_id { get; set; }
        public long ordering_num { get; set; }
        public string site_id { get; set; }
    }
}
