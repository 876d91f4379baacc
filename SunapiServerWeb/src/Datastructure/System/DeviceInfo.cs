/*
 * Holds device identity, firmware and descriptive fields with no behavior; every field, including
 * versions, dates and the MAC address, is text and stays null until assigned.
 */
namespace SunapiServerWeb.Datastructure.System
{
    public class DeviceInfo
    {
        public string Model;
        public string SerialNumber;
        public string FirmwareVersion;
        public string BuildDate;
        public string WebURL;
        public string DeviceType;
        public string ConnectedMACAddress;
        public string ISPVersion;
        public string BootloaderVersion;
        public string CGIVersion;
        public string ONVIFVersion;
        public string DeviceName;
        public string DeviceLocation;
        public string DeviceDescription;
        public string Memo;
        public string Language;
        public string PasswordStrength;
        public string OpenSDKVersion;
        public string FirmwareGroup;
    }
}
