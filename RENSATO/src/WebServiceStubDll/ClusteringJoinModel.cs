/*
 * Holds a server IP with an integer port, a user ID and an encryptedPassword string; nothing here
 * encrypts it.
 */
namespace WebServiceStubDll
{
    public class ClusteringJoinModel
    {
        public string encryptedPassword { get; set; }
        public string serverIp { get; set; }
        public int serverPort { get; set; }
        public string userId { get; set; }
    }
}
