using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Network
{
    /// <summary>
    /// Header of every packet of the Cs protocol between a console client (013 ControlSession /
    /// MediaSession) and the media gateway (010 ControlSession / MediaSession): "TSM\0", body type,
    /// command, sub command, result code, sequence, session, parameter, body size, extra body size
    /// (32 bytes, packed). Command, sub command and result code are 16-bit: both sides write them
    /// with a ushort cast.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_HEADER_PACKET
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] delimeter;                    // "TSM\0"
        public CS_PACKET_TYPE nBodyType;            // body kind (JSON request/response, JSON event, binary media, ...)
        public ushort nCommand;                     // REQ_TYPE or EVENT_TYPE
        public ushort nSubCommand;                  // SUB_REQ_TYPE or SUB_EVENT_TYPE
        public ushort nResCode;                     // RES_CODE of a response
        public uint nSeqID;                         // request sequence, echoed in the response
        public uint nSessID;                        // session id the gateway gave at login
        public int nParam;                          // request parameter
        public int nBodySize;                       // bytes of body after the header
        public int nExtBodySize;                    // bytes of binary data after the body

        public void SetHeader(uint sessID, CS_PACKET_TYPE bodyType, RequestObj obj, int bodySize, int extBodySize = 0)
        {
            Fill(sessID, bodyType, unchecked((ushort)obj.m_nCommand), unchecked((ushort)obj.m_nSubCommand), bodySize, extBodySize);
            nSeqID = obj.m_nSeqID;
            nResCode = unchecked((ushort)obj.m_nResCode);
            nParam = obj.m_nParam;
        }

        public void SetHeader(uint sessID, CS_PACKET_TYPE bodyType, EVENT_TYPE command, SUB_EVENT_TYPE subCommand, int bodySize, int extBodySize = 0)
        {
            Fill(sessID, bodyType, unchecked((ushort)command), unchecked((ushort)subCommand), bodySize, extBodySize);
        }

        private void Fill(uint sessID, CS_PACKET_TYPE bodyType, ushort command, ushort subCommand, int bodySize, int extBodySize)
        {
            delimeter = new byte[] { (byte)'T', (byte)'S', (byte)'M', 0 };
            nBodyType = bodyType;
            nSessID = sessID;
            nCommand = command;
            nSubCommand = subCommand;
            nBodySize = bodySize;
            nExtBodySize = extBodySize;
        }

        /// <summary>Reads the header at the start of a received packet.</summary>
        public static CS_HEADER_PACKET Read_BytesToHeader(byte[] buffer)
        {
            return BytesToStruct<CS_HEADER_PACKET>(buffer, 0);
        }

        /// <summary>Header bytes followed by the body.</summary>
        public static byte[] Binary_StructuresToBytes(CS_HEADER_PACKET header, byte[] body)
        {
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            int nBodySize = (body != null) ? body.Length : 0;
            byte[] packet = new byte[nHeaderSize + nBodySize];
            StructToBytes(header, packet, 0);
            if (nBodySize > 0)
            {
                Buffer.BlockCopy(body, 0, packet, nHeaderSize, nBodySize);
            }
            return packet;
        }

        /// <summary>
        /// Packs a request, event or media object (body types M_REQUEST, M_EVENT, M_MEDIA): the
        /// header carries the object's command words, the body its data as JSON.
        /// </summary>
        public static byte[] Marshal_ObjectToBytes(object obj, Type type, uint sessID)
        {
            CS_HEADER_PACKET header = new CS_HEADER_PACKET();
            byte[] body;
            if (obj is RequestObj)
            {
                RequestObj req = (RequestObj)obj;
                body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req.m_lstData));
                header.SetHeader(sessID, CS_PACKET_TYPE.M_REQUEST, req, body.Length);
            }
            else if (obj is EventObj)
            {
                EventObj evt = (EventObj)obj;
                body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(evt.m_lstData));
                header.SetHeader(sessID, CS_PACKET_TYPE.M_EVENT, evt.m_nCommand, evt.m_nSubCommand, body.Length);
                header.nResCode = unchecked((ushort)evt.m_nResCode);
                header.nParam = evt.m_nParam;
            }
            else if (obj is MEDIA)
            {
                body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj, MediaSettings));
                header.Fill(sessID, CS_PACKET_TYPE.M_MEDIA, 0, 0, body.Length, 0);
            }
            else
            {
                return null;
            }
            return Binary_StructuresToBytes(header, body);
        }

        /// <summary>The object packed by Marshal_ObjectToBytes, or null for another body type.</summary>
        public static object UnMarshal_BytesToObject(byte[] buffer)
        {
            CS_HEADER_PACKET header = Read_BytesToHeader(buffer);
            string json = Encoding.UTF8.GetString(buffer, Marshal.SizeOf(typeof(CS_HEADER_PACKET)), header.nBodySize);
            switch (header.nBodyType)
            {
                case CS_PACKET_TYPE.M_REQUEST:
                    {
                        RequestObj req = new RequestObj((REQ_TYPE)header.nCommand, (SUB_REQ_TYPE)header.nSubCommand);
                        req.m_nSeqID = header.nSeqID;
                        req.m_nSessID = header.nSessID;
                        req.m_nResCode = (RES_CODE)header.nResCode;
                        req.m_nParam = header.nParam;
                        List<BaseObject> data = JsonConvert.DeserializeObject<List<BaseObject>>(json, new JsonObjectConverter());
                        if (data != null) req.m_lstData.AddRange(data);
                        return req;
                    }
                case CS_PACKET_TYPE.M_EVENT:
                    {
                        EventObj evt = new EventObj((EVENT_TYPE)header.nCommand, (SUB_EVENT_TYPE)header.nSubCommand);
                        evt.m_nSessID = header.nSessID;
                        evt.m_nResCode = (RES_CODE)header.nResCode;
                        evt.m_nParam = header.nParam;
                        List<BaseObject> data = JsonConvert.DeserializeObject<List<BaseObject>>(json, new JsonObjectConverter());
                        if (data != null) evt.m_lstData.AddRange(data);
                        return evt;
                    }
                case CS_PACKET_TYPE.M_MEDIA:
                    return JsonConvert.DeserializeObject<MEDIA>(json, MediaSettings);
            }
            return null;
        }

        private static readonly JsonSerializerSettings MediaSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        internal static T BytesToStruct<T>(byte[] buffer, int offset)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(buffer, offset, ptr, size);
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        internal static void StructToBytes(object value, byte[] buffer, int offset)
        {
            int size = Marshal.SizeOf(value.GetType());
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, ptr, false);
                Marshal.Copy(ptr, buffer, offset, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
    }

    /// <summary>
    /// Media header after CS_HEADER_PACKET in a binary media packet (body type CS_BINARY /
    /// PKT_TYPE_MEDIA_EXTCMD), followed by [4-byte meta length + meta data, when nXmlExtPktLen
    /// is 1] and the frame.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_MEDIA_HEADER_PACKET
    {
        public Guid uuid;                           // camera
        public uint nMediaID;
        public STREAM_TYPE nStreamType;
        public byte nMediaCtrlSeqID;
        public CAMERA_VIEW_MODE nViewMode;
        public MEDIA_TYPE nMediaType;
        public byte nATCEnable;
        public CODEC_TYPE nCodecType;
        public ushort nSequence;
        public uint nTimeStamp;
        public SYSTEM_TIME tRecTime;
        public ulong nDeviceUtcTimeSec;
        public uint nDeviceUtcTimeMSec;
        public FRAME_TYPE nFrameType;               // video
        public ushort nFrameRate;
        public uint nWidth;
        public uint nHeight;
        public uint nErrorCode;
        public ushort nChannel;                     // audio
        public uint nSampling;
        public ushort nBits;
        public uint ObjectId;                       // meta image
        public uint nXmlExtPktLen;                  // 1: meta data follows the header

        // The gateway side names the device time fields without the n prefix.
        public ulong DeviceUtcTimeSec { get { return nDeviceUtcTimeSec; } set { nDeviceUtcTimeSec = value; } }
        public uint DeviceUtcTimeMSec { get { return nDeviceUtcTimeMSec; } set { nDeviceUtcTimeMSec = value; } }
    }

    /// <summary>
    /// Older media header (gateway protocol "1.60.00"): no device time, no object id, 16-bit media
    /// type, ATC flag and audio fields, sampling in kHz.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_MEDIA_HEADER_PACKET_v160
    {
        public Guid uuid;
        public uint nMediaID;
        public STREAM_TYPE nStreamType;
        public byte nMediaCtrlSeqID;
        public CAMERA_VIEW_MODE nViewMode;
        public ushort nMediaType;
        public ushort nATCEnable;
        public CODEC_TYPE nCodecType;
        public ushort nSequence;
        public uint nTimeStamp;
        public SYSTEM_TIME tRecTime;
        public FRAME_TYPE nFrameType;
        public ushort nFrameRate;
        public uint nWidth;
        public uint nHeight;
        public uint nErrorCode;
        public ushort nChannel;
        public ushort nSampling;
        public ushort nBits;
        public uint nXmlExtPktLen;
    }

    /// <summary>
    /// The client's name of the older media header (read for domain version 2.10.5): the same
    /// bytes as CS_MEDIA_HEADER_PACKET_v160, the 16-bit media type read as MEDIA_TYPE + a
    /// reserved byte (little endian).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CS_MEDIA_HEADER_PACKET_v2105
    {
        public Guid uuid;
        public uint nMediaID;
        public STREAM_TYPE nStreamType;
        public byte nMediaCtrlSeqID;
        public CAMERA_VIEW_MODE nViewMode;
        public MEDIA_TYPE nMediaType;
        public byte nReserved;
        public ushort nATCEnable;
        public CODEC_TYPE nCodecType;
        public ushort nSequence;
        public uint nTimeStamp;
        public SYSTEM_TIME tRecTime;
        public FRAME_TYPE nFrameType;
        public ushort nFrameRate;
        public uint nWidth;
        public uint nHeight;
        public uint nErrorCode;
        public ushort nChannel;
        public ushort nSampling;
        public ushort nBits;
        public uint nXmlExtPktLen;
    }
}
