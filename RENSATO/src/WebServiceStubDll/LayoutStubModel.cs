/*
 * Bundles one layout's data with its lists of maps and panorama views; all three start null.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class LayoutStubModel
    {
        public LayoutDataStubModel LAYOUT { get; set; }
        public List<MapDataStubModel> MAP { get; set; }
        public List<PanoramaDataStubModel> Panorama { get; set; }
    }
}
