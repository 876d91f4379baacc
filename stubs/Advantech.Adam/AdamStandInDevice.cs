// Stand-in for an ADAM digital I/O module on the network (none here). A device is placed at an
// address and port of this machine (e.g. 127.0.0.1) inside the process; AdamSocket finds and
// connects to it there. It keeps the coil states it is sent (coil ref. n = index n) and answers
// the device list, coil reads and coil writes from them.
using System;
using System.Collections.Generic;
using System.Net;

namespace Advantech.Adam
{
    public class AdamStandInDevice : IDisposable
    {
        static readonly List<AdamStandInDevice> devices = new List<AdamStandInDevice>();

        public readonly string Address;
        public readonly int Port;
        public readonly byte[] DeviceID;      // model code, e.g. { 0x60, 0x50 } for model 6050
        public readonly string Password;
        public readonly string DeviceName;
        readonly bool[] coils = new bool[64];
        readonly byte[] inputConfig;          // per input; 0x80: an input that is on raises the alarm

        public AdamStandInDevice(string address, int port, int model, string password, string deviceName, int inputCount)
        {
            Address = address;
            Port = port;
            DeviceID = new byte[] { (byte)(model >> 8), (byte)model };
            Password = password;
            DeviceName = deviceName;
            inputConfig = new byte[inputCount];
            for (int i = 0; i < inputCount; i++)
                inputConfig[i] = 0x80;
            lock (devices)
                devices.Add(this);
        }

        /// <summary>Takes the device off the network: later finds, connects and reads fail.</summary>
        public void Dispose()
        {
            lock (devices)
                devices.Remove(this);
        }

        internal static List<AdamStandInDevice> Find(string address)
        {
            lock (devices)
                return devices.FindAll(d => d.Address == address);
        }

        internal bool Online
        {
            get { lock (devices) return devices.Contains(this); }
        }

        internal AdamInformation Information()
        {
            byte[] ip = IPAddress.Parse(Address).GetAddressBytes();
            return new AdamInformation
            {
                DeviceID = (byte[])DeviceID.Clone(),
                IP = ip,
                Mac = new byte[] { 0x02, 0x00, ip[0], ip[1], ip[2], ip[3] },
                Subnet = new byte[] { 255, 255, 255, 0 },
                Gateway = new byte[] { ip[0], ip[1], ip[2], 1 },
                Password = Password,
                DeviceName = DeviceName,
            };
        }

        /// <summary>Sets a coil as a wired input or a write from a client would.</summary>
        public bool SetCoil(int refNo, bool value)
        {
            lock (coils)
            {
                if (refNo < 1 || refNo >= coils.Length)
                    return false;
                coils[refNo] = value;
                return true;
            }
        }

        public bool GetCoil(int refNo)
        {
            lock (coils)
                return refNo >= 1 && refNo < coils.Length && coils[refNo];
        }

        internal bool ReadCoils(int startRef, int count, out bool[] values)
        {
            values = null;
            lock (coils)
            {
                if (startRef < 1 || count < 0 || startRef + count > coils.Length)
                    return false;
                values = new bool[count];
                Array.Copy(coils, startRef, values, 0, count);
                return true;
            }
        }

        internal byte[] InputConfig()
        {
            return (byte[])inputConfig.Clone();
        }
    }
}
