/*
 * Lists active wired and Wi-Fi network interfaces and, for one interface, its preferred IPv4
 * addresses with masks, each tagged with the interface's MAC address. GetNetworkInterface picks
 * the interfaces. GetIpAddressList turns one of them into tuples of MAC, address and mask strings,
 * using IsPreferred to drop addresses not in the preferred state.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ServiceClass
{
    public class NICInfo
    {
        public static List<Tuple<string, string, string>> GetIpAddressList(NetworkInterface networkInterface)
        {
            List<Tuple<string, string, string>> ipAddressList = new List<Tuple<string, string, string>>();
            IPInterfaceProperties ipProps = networkInterface.GetIPProperties();

            // Builds the MAC as uppercase hex pairs joined by colons, so bytes 0x00, 0x1A, 0x2B
            // give "00:1A:2B". An interface with no physical address gives an empty string.
            string macAddress = "";
            byte[] addrBytes = networkInterface.GetPhysicalAddress().GetAddressBytes();
            for(int i=0; i<addrBytes.Length; i++ )
            {
                macAddress += addrBytes[i].ToString("X2");
                if (i != addrBytes.Length - 1)
                {
                    macAddress += ":";
                }
            }

            
            foreach (var info in ipProps.UnicastAddresses)
            {
                // Only IPv4 addresses pass, so an interface with just IPv6 addresses yields an
                // empty list. Every tuple repeats the same MAC.
                if (IsPreferred(info) &&
                    info.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddressList.Add(new Tuple<string,string,string>(macAddress, info.Address.ToString(), info.IPv4Mask.ToString()));
                }
            }
            return ipAddressList;
        }

        /// <summary>
        /// Mono does not have DuplicateAddressDetectionState (NotImplementedException); there every
        /// address the system lists for the interface is taken as preferred.
        /// </summary>
        private static bool IsPreferred(UnicastIPAddressInformation info)
        {
            try
            {
                // Tentative, duplicate, deprecated and invalid addresses are rejected here.
                return info.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred;
            }
            catch (NotImplementedException)
            {
                return true;
            }
        }

        public static List<NetworkInterface> GetNetworkInterface()
        {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            // Returns null when the system reports no interfaces at all, but an empty list when
            // interfaces exist and none qualify, so callers must check for both.
            if (networkInterfaces == null || networkInterfaces.Length < 1)
                return null;

            List<NetworkInterface> nicList = new List<NetworkInterface>();
            foreach (var info in networkInterfaces)
            {
                IPInterfaceProperties ipAdProp = info.GetIPProperties();
                if( info.NetworkInterfaceType ==NetworkInterfaceType.Ethernet ||
                    info.NetworkInterfaceType == NetworkInterfaceType.Ethernet3Megabit ||
                    info.NetworkInterfaceType == NetworkInterfaceType.FastEthernetFx ||
                    info.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT ||
                    info.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet ||
                    info.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    // Interfaces of the listed types that are down or in any other state are left
                    // out.
                    if (info.OperationalStatus == OperationalStatus.Up)
                    {
                        nicList.Add(info);
                    }
                }
            }
            return nicList;
        }
    }
}
