namespace Services.DataService.WebService
{
    /// <summary>One camera preset of a PresetListStubModel.</summary>
    public class PresetStubModel
    {
        public string CameraUID { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public float Pan { get; set; }
        public float Tilt { get; set; }
        public float Zoom { get; set; }
        public int SubViewIndex { get; set; }
    }

    /// <summary>The "data" object of a monitoring status: free keys and values.</summary>
    public class MonitoringDataStubModel : System.Collections.Generic.Dictionary<string, string>
    {
    }
}
