// Stand-in for the ADAM module library (Advantech.Adam, not served): the connection to a module,
// with only the members DataManAdam calls. It reaches AdamStandInDevice modules of this process.
using System.Collections;
using System.Net.Sockets;

namespace Advantech.Adam
{
    /// <summary>
    /// Connect looks up an AdamStandInDevice of this process by address and port and ignores the
    /// protocol, whereas the Advantech library opens a network connection. Reads fail once the
    /// device is disposed or the socket is disconnected.
    /// </summary>
    public class AdamSocket
    {
        AdamStandInDevice device;

        public bool Connect(string address, ProtocolType protocol, int port)
        {
            device = AdamStandInDevice.Find(address).Find(d => d.Port == port);
            return device != null;
        }

        public void Disconnect()
        {
            device = null;
        }

        public AdamModbus Modbus()
        {
            return new AdamModbus(this);
        }

        public AdamDigitalInput DigitalInput()
        {
            return new AdamDigitalInput(this);
        }

        /// <summary>Lists the modules found at the address; the timeout is not needed in-process.</summary>
        public static bool GetAdamDeviceList(string address, int timeout, out ArrayList deviceList)
        {
            deviceList = new ArrayList();
            foreach (AdamStandInDevice d in AdamStandInDevice.Find(address))
                deviceList.Add(d.Information());
            return deviceList.Count > 0;
        }

        internal AdamStandInDevice Device
        {
            get { return device != null && device.Online ? device : null; }
        }
    }

    public class AdamModbus
    {
        readonly AdamSocket socket;

        internal AdamModbus(AdamSocket socket)
        {
            this.socket = socket;
        }

        public bool ReadCoilStatus(int startRef, int count, out bool[] values)
        {
            values = null;
            AdamStandInDevice device = socket.Device;
            return device != null && device.ReadCoils(startRef, count, out values);
        }

        public bool ForceSingleCoil(int refNo, bool value)
        {
            AdamStandInDevice device = socket.Device;
            return device != null && device.SetCoil(refNo, value);
        }
    }

    public class AdamDigitalInput
    {
        readonly AdamSocket socket;

        internal AdamDigitalInput(AdamSocket socket)
        {
            this.socket = socket;
        }

        public bool GetIOConfig(out byte[] config)
        {
            AdamStandInDevice device = socket.Device;
            config = device != null ? device.InputConfig() : null;
            return config != null;
        }
    }
}
