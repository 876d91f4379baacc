/*
 * Plain data holders. MEDIA_LOG keeps receive statistics, and MediaToken records one media
 * request's ids, requesting manager, listen flag, callback and redirect uuid.
 */
using System;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure;

namespace Services.SystemService
{
	struct MEDIA_LOG
	{
		public DateTime tDiagOpendTime;
		public uint tLoggedTick;
		public ulong nReceivedFrameBytes;
		public uint nReceivedVideoCount;

		/// <summary>
		/// Sets the open time to the current local time and zeroes every counter.
		/// </summary>
		public void Reset()
		{
			tDiagOpendTime = DateTime.Now;
			tLoggedTick = 0;
			nReceivedFrameBytes = 0;
			nReceivedVideoCount = 0;
		}
	}

	class MediaToken
	{
		public uint m_nMediaID;
		public MAN_TYPE m_nReqMan;
		public bool m_bListen;
		public RENSATO.SSM.Libraries.DataStructure.IManager.DeleOnMedia D_OnMedia;
		public uint m_nScreenID;
		public Guid m_RedirectUuid = Guid.Empty;

		public MediaToken()
		{
		}
	}
}
