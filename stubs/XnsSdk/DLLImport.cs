// Stand-in for the XNS camera SDK (not served): its entry points. The media server reaches the
// SDK through DLLImport (DeviceService.xns_release) and through the Dele_XnsExecute delegate its
// device center hands to the device sessions, which ends in xns_Execute. No network is used: a
// connection reaches a StandInCamera of this process.
using System.Collections.Generic;
using XNS;
using XnseSdk.DataStructure;

namespace XNSHelper
{
    public static unsafe class DLLImport
    {
        static readonly Dictionary<uint, Connection> connections = new Dictionary<uint, Connection>();

        /// <summary>
        /// Sends one command on connection cnxID (the ID is the caller's; XNSC_CONNECT opens it).
        /// The payload is copied before the call returns; the answer comes later through the
        /// connection's response sink with sequence *pnSeq. Returns an XNSE_ERROR value.
        /// </summary>
        public static int xns_Execute(uint cnxID, uint command, void* data, uint* pnSeq)
        {
            uint seq = pnSeq != null ? *pnSeq : 0;
            Connection cnx;
            lock (connections)
            {
                connections.TryGetValue(cnxID, out cnx);
                if (command == (uint)XNSCMD.XNSC_CONNECT)
                {
                    if (data == null)
                        return (int)XNSE_ERROR.XNSE_INVALID_PARAM;
                    if (cnx != null)
                        return (int)XNSE_ERROR.XNSE_ALREADY_CONNECTED;
                    cnx = new Connection(cnxID, *(xns_connect_tag*)data);
                    connections.Add(cnxID, cnx);
                }
            }
            if (cnx == null)
                return (int)XNSE_ERROR.XNSE_NOT_CONNECTED;
            return (int)cnx.Execute((XNSCMD)command, data, seq);
        }

        /// <summary>Closes every connection without events. Returns 0.</summary>
        public static int xns_Release()
        {
            List<Connection> all;
            lock (connections)
            {
                all = new List<Connection>(connections.Values);
                connections.Clear();
            }
            foreach (Connection cnx in all)
                cnx.Close(raiseEvent: false);
            return 0;
        }

        /// <summary>Writes value as a NUL-terminated ASCII string into a fixed char buffer of size bytes.</summary>
        public static void xns_CopyString(sbyte* dst, int size, string value)
        {
            int n = 0;
            for (; value != null && n < value.Length && n < size - 1; n++)
                dst[n] = (sbyte)(value[n] < 128 ? value[n] : '?');
            dst[n] = 0;
        }

        internal static void Remove(Connection cnx)
        {
            lock (connections)
            {
                if (connections.TryGetValue(cnx.CnxID, out Connection found) && found == cnx)
                    connections.Remove(cnx.CnxID);
            }
        }
    }
}
