using RENSATO.SSM.Libraries.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// Filter, Connector의 상태
	/// </summary>
	public class UnitStatus
	{
		public Guid m_ParantUuid = Guid.Empty;
		public Guid m_Uuid = Guid.Empty;		

		/// <summary>
		/// Session Time Out 종료 시 AutoTracking PTZ 명령 수행 여부에 따른 List (check)
		/// </summary>
		public List<uint> m_lstAutoAbsPtzSessID = new List<uint>();

		/// <summary>
		/// Duplicates are ignored. IsMemberAutoAbsPtz takes the same lock again, which works
		/// because Monitor locks are reentrant.
		/// </summary>
		public void AddAutoAbsPtz(uint nSessID)
		{
			lock (m_lstAutoAbsPtzSessID)
			{
				if (IsMemberAutoAbsPtz(nSessID)) return;
				m_lstAutoAbsPtzSessID.Add(nSessID);
			}
		}

		public bool IsMemberAutoAbsPtz(uint nSessID)
		{
			lock (m_lstAutoAbsPtzSessID)
			{
				foreach (var sessionID in m_lstAutoAbsPtzSessID)
				{
					if (nSessID == sessionID) return true;
				}

			}
			return false;
		}

		/// <summary>
		/// Removes only the first match. AddAutoAbsPtz keeps ids unique, so there is at most one.
		/// </summary>
		public void RemoveAutoAbsPtz(uint nSessID)
		{
			lock (m_lstAutoAbsPtzSessID)
			{
				for (int index = 0; index < m_lstAutoAbsPtzSessID.Count; index++)
				{
					var sessionID = m_lstAutoAbsPtzSessID[index];
					if (nSessID == sessionID)
					{
						m_lstAutoAbsPtzSessID.RemoveAt(index);
						break;
					}
				}

			}
		}
	

	}

	/// <summary>
	/// Filter, Connector의 상태
	/// </summary>
	public class UnitStatusCenter
	{
		/// <summary>
		/// VD Media-Provider(RTSP-MUTICAST, RTSP-Unicast, Onvif, LNP, HLS, Multicast)는 Decoding Frame을 가지고 Encoding후 재전송하는 동적 Media Provider를 위한 명령 수행을 위한
		/// <Mutli-CC>VD들을 하나의 <Parant UUID>하에 그룹화 할 목적으로 사용
		/// <주의> Socket Tunneling Media Provider에서는 상위VD가 Play명령 실패 시 Web-Server:DataCenter:(TunningPort)ReleasePort하면서 하위 VD도 무조건 삭제되서 불필요해서 적용안함
		/// </summary>
		//<Mutli-CC>VD UUID, VD UnitStatus
		protected SortedList<Guid, UnitStatus> m_lstUnitStatus; 

		public UnitStatusCenter()
		{
			m_lstUnitStatus = new SortedList<Guid, UnitStatus>();
		}
		/// <summary>
		/// Runs on the finalizer thread and still takes the list lock before clearing.
		/// </summary>
		~UnitStatusCenter()
		{
			if (m_lstUnitStatus != null)
			{
				ClearAllStatus();
			}
		}
		public void AddStatus(UnitStatus status)
		{
			lock (m_lstUnitStatus)
			{
				// SortedList.Add throws on a uuid that is already present.
				m_lstUnitStatus.Add(status.m_Uuid, status);
			}
		}
		public UnitStatus GetStatus(Guid uuid)
		{
			UnitStatus status = null;
			lock (m_lstUnitStatus)
			{
				// An unknown uuid yields null.
				m_lstUnitStatus.TryGetValue(uuid, out status);
			}
			return status;
		}

		public void DeleteStatusByParant(Guid parantUuid)
		{
			lock (m_lstUnitStatus)
			{
				// The matches are copied to a list first, because removing entries while
				// enumerating the SortedList would throw.
				List<UnitStatus> deleteStatusList = (
				from kv in m_lstUnitStatus
				where kv.Value.m_ParantUuid == parantUuid
				select kv.Value).ToList();


				foreach (var status in deleteStatusList)
				{
					m_lstUnitStatus.Remove(status.m_Uuid);
                }
			}
		}

		public void DeleteStatus(Guid uuid)
		{
			lock (m_lstUnitStatus)
			{
				m_lstUnitStatus.Remove(uuid);
			}
		}

        public void DeleteStatusWithSessID(uint nSessID)
        {
            lock (m_lstUnitStatus)
            {
                // Clears the session id from every unit, taking each unit's own lock while the
                // center lock is held.
                var removeStatusList = m_lstUnitStatus.Values.ToList();
                foreach (var status in removeStatusList)
                {
                    status.RemoveAutoAbsPtz(nSessID);
                }
            }
        }

        public List<UnitStatus> GetStatusList()
		{
			List<UnitStatus> statusList;
			lock (m_lstUnitStatus)
			{
				// Returns a snapshot, so later adds and deletes do not change the returned list.
				statusList = m_lstUnitStatus.Values.ToList();
			}
			if (statusList == null)
			{
				statusList = new List<UnitStatus>();
			}
			return statusList;
		}
		public void ClearAllStatus()
		{
			lock (m_lstUnitStatus)
			{
				m_lstUnitStatus.Clear();
			}
		}

	}
}
