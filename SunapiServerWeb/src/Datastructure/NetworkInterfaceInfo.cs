/*
 * Holds a host name and a list of network interface settings covering link state, IPv4 and IPv6
 * addressing, and PPPoE credentials. It has no text rendering of its own, and NetworkInterfaces
 * starts as null rather than as an empty list.
 */
using SunapiServerWeb.Utility;

namespace SunapiServerWeb.Datastructure
{
    public class NetworkInterfaceInfo
    {
        public string HostName;
        public global::System.Collections.Generic.List<NetworkInterface> NetworkInterfaces;

        public class NetworkInterface
        {
            public string InterfaceName;
            public string MACAddress;
            public string LinkStatus;
            public string InterfaceType;
            public string BroadcastAddress;
            public string IPv4Type;
            public string IPv4Address;
            public string IPv4Gateway;
            public string IPv4SubnetMask;
            public bool IsDefaultGateway;
            public string PPPoEUserName;
            public string PPPoEPassword;
            public bool IPv6Enable;
            public string IPv6Type;
            public string IPv6Address;
            public int IPv6PrefixLength;
            public string IPv6DefaultGateway;
        }
    }
}
