/*
 * Plain containers for event-sending state. EventStatusCenter maps a (Guid, int, string) key to an
 * EventStatus. Each EventStatus maps a uint key to a SendEventInfo holding its last send ticks,
 * its event context and an end-received flag. None of these types lock.
 */
using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Collections.Generic;


namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// 이벤트 상태
	/// </summary>
	public class SendEventInfo
	{
		public long m_nLaskSendTicks;
		public EVENT_CONTEXT m_nEventContext; //이벤트 종류
		public bool m_bRecvEndEvent;
	}

	public class EventStatus
	{
		public Dictionary<uint, SendEventInfo> m_lstEventTicks;
		public EventStatus()
		{
			m_lstEventTicks = new Dictionary<uint, SendEventInfo>();
		}
	}
	public class EventStatusCenter
	{
		//FilterKey =  < 카메라 UUID , MUX_TYPE, FilterName(uri) >
		public Dictionary<Tuple<Guid, int, string>, EventStatus> m_lstEventStatus;

		public EventStatusCenter()
		{
			m_lstEventStatus = new Dictionary<Tuple<Guid, int, string>, EventStatus>();
		}
	}
}
