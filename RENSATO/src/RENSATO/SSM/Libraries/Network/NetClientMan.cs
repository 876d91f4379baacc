/*
 * Keeps client sessions in one SessionCenter and passes every add, delete, lookup and lock call
 * straight to it. Start only sets the started flag. Stop clears that flag and disposes every
 * session, and the finalizer calls Stop if the flag is still set.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.Network
{
	public class NetClientMan
	{
		private SessionCenter m_SessCenter;
		private bool m_bStarted;


		public NetClientMan()
		{
			m_SessCenter = new SessionCenter();
		}

		~NetClientMan()
		{
			if (m_bStarted)
				this.Stop();
		}
		// 功能 :
		// 启动连接管理器.

		// 成功 0, 否则 非 0
		public int Start()
		{
			m_bStarted = true;
			return 0;
		}

		// 功能 :
		// 停止连接管理器.

		// 成功 0, 否则 非 0
		public int Stop()
		{
			m_bStarted = false;

			// Each session is disposed before the table is emptied.
			m_SessCenter.DeleteSessionAll();
			return 0;
		}

		// 添加会话项.
		public void AddSession(BaseSession Sess)
		{
			m_SessCenter.AddSession(Sess);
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

		// 根据会话Type查找会话.
		public List<BaseSession> GetSessionListWithType(Type SessType)
		{
			return m_SessCenter.GetSessionListWithType(SessType);
		}

		// 锁定会话队列.
		public void Lock()
		{
			// Enters the monitor on the session table, so it must be matched by Unlock on the same
			// thread.
			m_SessCenter.Lock();
		}

		// 解锁会话队列.
		public void Unlock()
		{
			m_SessCenter.Unlock();
		}
	}
}
