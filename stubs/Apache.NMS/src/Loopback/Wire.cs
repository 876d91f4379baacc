// Stand-in for the ActiveMQ wire protocol between the NMS client stand-in and the loopback broker:
// length-prefixed frames, each an op byte followed by its fields.
//   SUBSCRIBE   id, topic          client -> broker
//   UNSUBSCRIBE id                 client -> broker
//   SEND        topic, text, props client -> broker
//   SUBSCRIBED  id                 broker -> client (the subscription is in place)
//   MESSAGE     id, topic, text, props   broker -> client (id = the subscription it matched)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Apache.NMS.Loopback
{
    internal static class Wire
    {
        public const byte SUBSCRIBE = 1;
        public const byte UNSUBSCRIBE = 2;
        public const byte SEND = 3;
        public const byte MESSAGE = 4;
        public const byte SUBSCRIBED = 5;

        /// <summary>Writes one frame; writers of one stream share writeLock.</summary>
        public static void Write(Stream stream, object writeLock, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8, true))
                body(w);
            byte[] len = BitConverter.GetBytes((int)ms.Length);
            lock (writeLock)
            {
                stream.Write(len, 0, 4);
                stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
                stream.Flush();
            }
        }

        /// <summary>Reads one frame; null when the peer closed the connection.</summary>
        public static BinaryReader Read(Stream stream)
        {
            byte[] len = ReadExact(stream, 4);
            if (len == null) return null;
            byte[] body = ReadExact(stream, BitConverter.ToInt32(len, 0));
            if (body == null) return null;
            return new BinaryReader(new MemoryStream(body), Encoding.UTF8);
        }

        private static byte[] ReadExact(Stream stream, int count)
        {
            byte[] buf = new byte[count];
            int off = 0;
            while (off < count)
            {
                int n = stream.Read(buf, off, count - off);
                if (n <= 0) return null;
                off += n;
            }
            return buf;
        }

        public static void WriteProps(BinaryWriter w, IDictionary<string, string> props)
        {
            w.Write(props == null ? 0 : props.Count);
            if (props == null) return;
            foreach (KeyValuePair<string, string> kv in props)
            {
                w.Write(kv.Key);
                w.Write(kv.Value ?? "");
            }
        }

        public static Dictionary<string, string> ReadProps(BinaryReader r)
        {
            int n = r.ReadInt32();
            Dictionary<string, string> props = new Dictionary<string, string>();
            for (int i = 0; i < n; i++)
            {
                string key = r.ReadString();
                props[key] = r.ReadString();
            }
            return props;
        }
    }
}
