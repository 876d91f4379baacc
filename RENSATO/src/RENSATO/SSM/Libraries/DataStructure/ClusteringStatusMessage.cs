/*
 * Carries a clustering status message as plain settable properties, with progress nested as an
 * object holding a percentage.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public class ClusteringStatusMessage
    {
        public string guid { get; set; }
        public string type { get; set; }
        public ClusteringProgress attribute { get; set; }

        public class ClusteringProgress
        {
            /// <summary>
            /// Stored as text rather than a number.
            /// </summary>
            public string percentage { get; set; }
        }

        public string status { get; set; }
    }
}
