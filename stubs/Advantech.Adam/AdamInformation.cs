// Stand-in for the ADAM module library (Advantech.Adam, not served): one entry of the device
// list, with the fields DataManAdam reads.
namespace Advantech.Adam
{
    public class AdamInformation
    {
        public byte[] DeviceID;
        public byte[] IP;
        public byte[] Mac;
        public byte[] Subnet;
        public byte[] Gateway;
        public string Password;
        public string DeviceName;
    }
}
