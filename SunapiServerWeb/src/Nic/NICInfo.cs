// Network interfaces of this machine for system.cgi deviceinfo, network.cgi interface and the
// attributes tree (written from those callers; System.Net.NetworkInformation works on Mono).
using SunapiServerWeb.Datastructure;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SunapiServerWeb.Nic
{
    /// <summary>
    /// Static helpers that build NetworkInterfaceInfo records from the machine's interfaces;
    /// nothing is cached, so each call reads the interface list again.
    /// </summary>
    public class NICInfo
    {
        /// <summary>
        /// Pairs the host name with the list from GetNetworkInterfaces, passing mac and address
        /// through unchanged, so the list holds either one matching interface or all of them.
        /// </summary>
        public static NetworkInterfaceInfo GetNetworkInterfaceInfo(string mac, string address)
        {
            NetworkInterfaceInfo info = new NetworkInterfaceInfo();
            info.HostName = Dns.GetHostName();
            info.NetworkInterfaces = GetNetworkInterfaces(mac, address);
            return info;
        }

        /// <summary>
        /// Every non-loopback interface; when the configured MAC or address names one of them,
        /// only that one.
        /// </summary>
        public static List<NetworkInterfaceInfo.NetworkInterface> GetNetworkInterfaces(string mac, string address)
        {
            List<NetworkInterfaceInfo.NetworkInterface> list = new List<NetworkInterfaceInfo.NetworkInterface>();
            // Strips colons and dashes and uppercases the MAC so it compares equal to
            // PhysicalAddress.ToString(), e.g. "00:1a-2b:3c:4d:5e" becomes "001A2B3C4D5E"; a null
            // MAC becomes empty and turns MAC matching off.
            string macKey = (mac ?? "").Replace(":", "").Replace("-", "").ToUpperInvariant();
            // Names count only non-loopback interfaces in enumeration order, starting at Network1,
            // so a skipped loopback leaves no gap.
            int number = 1;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;

                IPInterfaceProperties props = nic.GetIPProperties();
                // Only the first IPv4 and first IPv6 unicast address, and the first IPv4 gateway,
                // are reported; any further addresses are ignored.
                UnicastIPAddressInformation v4 = props.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                UnicastIPAddressInformation v6 = props.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetworkV6);
                GatewayIPAddressInformation gw = props.GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
                string physical = nic.GetPhysicalAddress().ToString();

                var item = new NetworkInterfaceInfo.NetworkInterface();
                item.InterfaceName = "Network" + number++;
                // Splits the separator-free hex into byte pairs joined by colons, e.g.
                // "001A2B3C4D5E" gives "00:1A:2B:3C:4D:5E"; an interface without a hardware
                // address yields an empty string.
                item.MACAddress = string.Join(":", Enumerable.Range(0, physical.Length / 2).Select(i => physical.Substring(i * 2, 2)));
                item.LinkStatus = nic.OperationalStatus == OperationalStatus.Up ? "Connected" : "Disconnected";
                // Every type other than 802.11 wireless, such as a tunnel, is reported as
                // Ethernet.
                item.InterfaceType = nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? "Wireless" : "Ethernet";
                item.IPv4Type = "Manual";
                item.IPv4Address = v4 != null ? v4.Address.ToString() : "";
                item.IPv4SubnetMask = v4 != null && v4.IPv4Mask != null ? v4.IPv4Mask.ToString() : "";
                item.IPv4Gateway = gw != null ? gw.Address.ToString() : "";
                item.BroadcastAddress = Broadcast(v4);
                item.IsDefaultGateway = gw != null;
                item.PPPoEUserName = "";
                item.PPPoEPassword = "";
                item.IPv6Enable = v6 != null;
                item.IPv6Type = "Manual";
                item.IPv6Address = v6 != null ? v6.Address.ToString() : "";
                item.IPv6PrefixLength = PrefixLength(v6);
                item.IPv6DefaultGateway = "";

                // The first interface matching either the MAC or the IPv4 address is returned
                // alone, keeping the number from its position; with no match, all non-loopback
                // interfaces are returned.
                if ((macKey.Length > 0 && physical.ToUpperInvariant() == macKey) || (!string.IsNullOrEmpty(address) && item.IPv4Address == address))
                {
                    return new List<NetworkInterfaceInfo.NetworkInterface> { item };
                }
                list.Add(item);
            }
            return list;
        }

        // Mono does not implement UnicastIPAddressInformation.PrefixLength: 0 there.
        private static int PrefixLength(UnicastIPAddressInformation v6)
        {
            try
            {
                return v6 != null ? v6.PrefixLength : 0;
            }
            catch (System.NotImplementedException)
            {
                return 0;
            }
        }

        private static string Broadcast(UnicastIPAddressInformation v4)
        {
            // Without an IPv4 address or mask the broadcast is left empty, like the other missing
            // fields.
            if (v4 == null || v4.IPv4Mask == null)
                return "";
            byte[] ip = v4.Address.GetAddressBytes();
            byte[] mask = v4.IPv4Mask.GetAddressBytes();
            for (int i = 0; i < ip.Length; i++)
                ip[i] = (byte)(ip[i] | ~mask[i]);
            return new IPAddress(ip).ToString();
        }
    }
}
