/*
 * Holds GIS server connection settings on top of BaseConfiStubModel.
 */
namespace WebServiceStubDll
{
    public class GisServerStubModel : BaseConfiStubModel
    {
        /// <summary>
        /// A public field, not a property, unlike every other member of this class.
        /// </summary>
        public long gisType;
        public string serverIP { get; set; }
        public long portNum { get; set; }
        public string id { get; set; }
        public string password { get; set; }
        public string license { get; set; }


    }
}
