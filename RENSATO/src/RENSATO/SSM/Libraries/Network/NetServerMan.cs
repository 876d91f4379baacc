/*
 * Manages listening acceptors and the sessions they create. AddAcceptor replaces any acceptor with
 * the same session type, protocol and port. It fills in any missing AddSessionEx or MakeSessionID
 * callbacks from the SessionCenter, and starts the acceptor at once if listening is already on.
 * SessionCenter keys sessions by ID and guards every access by locking its dictionary. Sessions
 * added through AddSessionEx get DeleteSession as their removal callback.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using System.Collections.Generic;
using System.Linq;

namespace RENSATO.SSM.Libraries.Network
{
	public class NetServerMan
	{
		private SessionCenter m_SessCenter;
		private bool m_bStarted;
		private List<BaseAcceptor> m_lstAcceptor;


		public NetServerMan()
		{

			m_SessCenter = new SessionCenter();
			m_lstAcceptor = new List<BaseAcceptor>();
		}

		~NetServerMan()
		{

			DeleteAcceptorAll();
		}

		// 启动连接网络侦听.
		public int StartListen()
		{
			// The flag is set first, so acceptors added later through AddAcceptor start listening
			// as soon as they are added.
			m_bStarted = true;

			foreach (BaseAcceptor Acceptor in m_lstAcceptor)
			{
				Acceptor.StartListen();
			}

			return 0;
		}

		// 启动连接网络侦听.
		public int StartListen(int nTcpListenBacklog)
		{
			m_bStarted = true;


			foreach (BaseAcceptor Acceptor in m_lstAcceptor)
			{
				Acceptor.StartListen(nTcpListenBacklog);

			}

			return 0;
		}

		// 停止连接网络侦听.
		public int StopListen()
		{
			m_bStarted = false;


			foreach (BaseAcceptor Acceptor in m_lstAcceptor)
			{
				Acceptor.StopListen();

			}

			// Stopping also disposes and drops every session, not just the listeners.
			m_SessCenter.DeleteSessionAll();

			return 0;
		}

		// 添加侦听器
		public void AddAcceptor(BaseAcceptor Acceptor)
		{

			// Acceptors reach the list only through this method, so matching and removing first
			// keeps at most one acceptor per type, protocol and port.
			BaseAcceptor existAcceptor = GetAcceptor(Acceptor.SessionType, Acceptor.nProtocolType, Acceptor.nPort);
			if (existAcceptor != null)
			{

				existAcceptor.StopListen();
				DeleteAcceptor(existAcceptor.SessionType, existAcceptor.nProtocolType, existAcceptor.nPort);
			}


			// Only empty callbacks are filled, so an acceptor that brings its own handlers keeps
			// them.
			if (Acceptor.OnAddSessionEx == null) Acceptor.OnAddSessionEx = m_SessCenter.AddSessionEx;
			if (Acceptor.MakeSessionID == null) Acceptor.MakeSessionID = m_SessCenter.MakeSessionID;

			// Uses the parameterless StartListen even when listening was started with a backlog.
			if (m_bStarted) Acceptor.StartListen();
			m_lstAcceptor.Add(Acceptor);
		}

		// 删除侦听器.
		public void DeleteAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort)
		{
			foreach (BaseAcceptor Acceptor in m_lstAcceptor)
			{
				if (Acceptor.SessionType == SessionType &&
				Acceptor.nProtocolType == nPtclType &&
				Acceptor.nPort == nPort)
				{
					// The loop breaks right after Remove because continuing a foreach over a
					// changed List throws.
					m_lstAcceptor.Remove(Acceptor);
					break;
				}
			}
		}

		// 删除所有侦听.
		public void DeleteAcceptorAll()
		{
			// Walking from the end means RemoveAt never shifts entries that are not yet visited.
			// Each acceptor is released before it is removed.
			for (int i = (m_lstAcceptor.Count - 1); i >= 0; --i)
			{
				m_lstAcceptor[i].Release();
				m_lstAcceptor.RemoveAt(i);
			}
		}

		// 查找侦听.
		public BaseAcceptor GetAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort)
		{
			foreach (BaseAcceptor Acceptor in m_lstAcceptor)
			{
				if (Acceptor.SessionType == SessionType &&
				Acceptor.nProtocolType == nPtclType &&
				Acceptor.nPort == nPort)
				{
					return Acceptor;
				}
			}
			return null;
		}



		// 删除会话项.
		public void DeleteSession(uint nSessID)
		{
			m_SessCenter.DeleteSession(nSessID);
		}

		// 删除所有会话项.
		public void DeleteSessionAll()
		{
			m_SessCenter.DeleteSessionAll();
		}

		// 获取所有会话.
		public List<BaseSession> GetAllSessions()
		{

			// The returned list is a copy taken under the lock, so changing it leaves the session
			// table untouched.
			return m_SessCenter.lstSession;
		}

		// 根据会话ID查找会话.
		public BaseSession GetSession(uint nSessID)
		{
			return m_SessCenter.GetSession(nSessID);
		}


		// 根据父会话ID查找会话.
		public BaseSession GetSessionWithParentSessID(uint nParentSessID)
		{
			return m_SessCenter.GetSessionWithParentSessID(nParentSessID);
		}

		// 根据父会话ID查找会话.
		public List<BaseSession> GetSessionListWithParentSessID(uint nParentSessID)
		{
			return m_SessCenter.GetSessionListWithParentSessID(nParentSessID);
		}
		// 根据会话Type查找会话.
		public List<BaseSession> GetSessionListWithType(Type SessType)
		{
			return m_SessCenter.GetSessionListWithType(SessType);
		}


		// 锁定会话队列.
		public void Lock()
		{
			m_SessCenter.Lock();
		}

		// 解锁会话队列.
		public void Unlock()
		{
			m_SessCenter.Unlock();
		}
	}

	class SessionCenter
	{
		private Dictionary<uint, BaseSession> m_dicSession = new Dictionary<uint, BaseSession>();

		public SessionCenter()
		{

		}

		~SessionCenter()
		{
			DeleteSessionAll();
		}

		// 随机数发生器.
		System.Security.Cryptography.RandomNumberGenerator RandomGenerater = System.Security.Cryptography.RandomNumberGenerator.Create();

		/// <summary>
		/// Draws 4 random bytes and masks off the top bit, which gives 0 to 0x7FFFFFFF. It draws
		/// again if the value equals int.MaxValue or is already in use. For example, bytes FF FF FF
		/// FF become 0x7FFFFFFF, which is int.MaxValue, so that draw is rejected.
		/// </summary>
		public uint MakeSessionID()
		{
			uint nNewSessID;
			byte[] randomBytes = new byte[4];
			do
			{
				RandomGenerater.GetBytes(randomBytes);
				nNewSessID = BitConverter.ToUInt32(randomBytes, 0) & 0x7FFFFFFF;
			} while (nNewSessID == int.MaxValue || GetSession(nNewSessID) != null);

			return nNewSessID;
		}

		// 添加会话项.
		public void AddSession(BaseSession session)
		{
			lock (m_dicSession)
			{
				// If the ID is already present, the existing session stays and the new one is
				// ignored without being disposed.
				if (!m_dicSession.ContainsKey(session.nSessID))
				{
					m_dicSession.Add(session.nSessID, session);
				}
			}
		}

		public void AddSessionEx(BaseSession session)
		{
			lock (m_dicSession)
			{
				// The delete callback is assigned even when the ID is already taken and the
				// session is not stored.
				session.OnDeleteSession = this.DeleteSession;
				if (!m_dicSession.ContainsKey(session.nSessID))
				{
					m_dicSession.Add(session.nSessID, session);
				}
			}
		}

		// 删除会话项.
		public void DeleteSession(uint nSessID)
		{
			lock (m_dicSession)
			{
				BaseSession session;

				if (m_dicSession.TryGetValue(nSessID, out session))
				{
					// The session is disposed before removal, and both happen inside the lock.
					session.Dispose();
					m_dicSession.Remove(nSessID);
				}
			}
		}

		// 删除所有会话项.
		public void DeleteSessionAll()
		{
			lock (m_dicSession)
			{
				// Every session is disposed first and the table is cleared afterwards, because
				// removing entries while enumerating would throw.
				foreach (KeyValuePair<UInt32, BaseSession> session in m_dicSession)
				{
					session.Value.Dispose();
				}

				m_dicSession.Clear();
			}
		}

		// 根据会话ID查找会话.
		public BaseSession GetSession(uint nSessID)
		{
			lock (m_dicSession)
			{
				BaseSession session = null;

				if (m_dicSession.TryGetValue(nSessID, out session))
				{
					return session;
				}

				return null;
			}
		}


		// 根据父会话ID查找会话.
		public BaseSession GetSessionWithParentSessID(uint nParentSessID)
		{
			lock (m_dicSession)
			{
				List<BaseSession> lst = m_dicSession.Values.ToList();

				if (lst != null)
				{
					// Returns the first match in dictionary enumeration order, or null if none
					// matches.
					return lst.Find(item => item.nParentSessID == nParentSessID);
				}

				return null;
			}
		}

		// 根据父会话ID查找会话.
		public List<BaseSession> GetSessionListWithParentSessID(uint nParentSessID)
		{
			lock (m_dicSession)
			{
				List<BaseSession> lst = m_dicSession.Values.ToList();

				if (lst != null)
				{
					return lst.FindAll(item => item.nParentSessID == nParentSessID);
				}

				return null;
			}
		}

		// 根据会话Type查找会话.
		public List<BaseSession> GetSessionListWithType(Type SessType)
		{
			lock (m_dicSession)
			{
				List<BaseSession> lst = m_dicSession.Values.ToList();

				if (lst != null)
				{
					// The type must match exactly, so subclasses of SessType are not returned.
					return lst.FindAll(item => item.GetType() == SessType);
				}

				return null;
			}
		}

		public List<BaseSession> lstSession
		{
			get
			{
				lock (m_dicSession)
					return m_dicSession.Values.ToList();
			}
		}

		/// <summary>
		/// Returns the live dictionary. The lock only covers reading the reference, so callers
		/// iterating it need Lock and Unlock around the loop.
		/// </summary>
		public Dictionary<uint, BaseSession> dicSession
		{
			get
			{
				lock (m_dicSession)
					return m_dicSession;
			}
		}

		// 锁定会话队列.
		public void Lock()
		{
			// Monitor is reentrant, so code holding Lock can still call the other methods here on
			// the same thread.
			System.Threading.Monitor.Enter(m_dicSession);
		}

		// 解锁会话队列.
		public void Unlock()
		{
			System.Threading.Monitor.Exit(m_dicSession);
		}

	}
}
