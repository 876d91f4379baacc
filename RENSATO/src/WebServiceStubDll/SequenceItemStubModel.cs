/*
 * Describes one sequence step by its sequence id, order, duration, and wall and monitor layout
 * ids.
 */
namespace WebServiceStubDll
{
    public class SequenceItemStubModel
    {
        public string SequenceID { get; set; }
        public long Order { get; set; }

        public string WallLayoutID { get; set; }
        public string MonitorLayoutID { get; set; }
        public long Duration { get; set; }
    }
}
