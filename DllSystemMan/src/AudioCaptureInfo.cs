/*
 * Holds one talk session's bookkeeping: camera Uuid, requesting manager type, client session id,
 * talk entry and, optionally, its AudioCapture. The four-argument constructor chains to the
 * five-argument one with no capture attached.
 */
using System;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;


namespace DllSystemMan
{
	class AudioCaptureInfo
	{
		public Guid Uuid = Guid.Empty;
		public MAN_TYPE m_nReqManType = MAN_TYPE.MAN_UNKNOWN;
        public uint ClientSessionID = 0xFFFFFFFF;
		public AudioCapture m_AudioCapture = null;       
		public MediaTalkCtrl.TalkEntry TalkEntry;
		public AudioCaptureInfo(Guid uuid, MAN_TYPE reqManType, uint clientSessionID, MediaTalkCtrl.TalkEntry talkEntry) : this(uuid, reqManType, clientSessionID, talkEntry,null)
		{
		}

		public AudioCaptureInfo(Guid uuid, MAN_TYPE reqManType, uint clientSessionID, MediaTalkCtrl.TalkEntry talkEntry, AudioCapture audioCapture)
		{
			Uuid = uuid;
			m_nReqManType = reqManType;
			m_AudioCapture = audioCapture;
			TalkEntry = talkEntry;
            ClientSessionID = clientSessionID;
		}
	}
}
