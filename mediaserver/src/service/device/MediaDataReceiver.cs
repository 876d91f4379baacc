/*
 * Represents one client's subscription to a camera's media stream. It takes a media ID from
 * MediaUtil on construction, stamps that ID and the camera UUID on each MEDIA before handing it to
 * the callback, and returns the ID on Dispose.
 */
using System;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.service.media;

namespace mediaserver.service.device
{
    public class MediaDataReceiver : IDisposable
    {
        public uint ClientSessionID;
        public uint ClientMID;
        public MEDIA_PROTOCOL_TYPE MediaProtocolType;
        public STREAM_TYPE StreamType;
        public bool UseDeviceTime;

        private OnMedia _mediaCallback;
        private Guid _uuid;


        public MediaDataReceiver( Guid uuid, uint clientSessionID, MEDIA_PROTOCOL_TYPE mediaProtocolType, STREAM_TYPE streamType, [MarshalAs(UnmanagedType.U1)] bool useDeviceTime, OnMedia mediaCallback)
        {
            ClientSessionID = clientSessionID;
            // getNextMediaID yields a ushort that is widened here to uint; Dispose casts it back,
            // so the round trip keeps the value.
            ClientMID = MediaUtil.getNextMediaID();
            MediaProtocolType = mediaProtocolType;
            StreamType = streamType;
            UseDeviceTime = useDeviceTime;
            _mediaCallback = mediaCallback;
            _uuid = uuid;
        }


        public void SendMedia(MEDIA media)
        {
            media.m_nMediaID = ClientMID;
            media.m_Uuid = _uuid;
            _mediaCallback(media);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false nothing happens, so the ID goes back to the pool only through
            // Dispose().
            if (disposing)
            {
                MediaUtil.deleteMediaID((ushort)ClientMID);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
