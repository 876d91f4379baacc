/*
 * Keeps one FIFO queue of control commands per channel, keyed by channel uuid. GetAgent(BaseUnit)
 * creates an agent on first use. AddAgent replaces any agent with the same uuid, which drops that
 * agent's queued commands. GetUsingAgentList returns agents with pending commands, which callers
 * drain through Dequeue_Control. The dictionary and each queue are locked separately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace Services.SystemService
{
	class ControlHistory
	{
		protected Dictionary<Guid, HistoryAgent> m_lstAgent = new Dictionary<Guid, HistoryAgent>();
		
		/// <summary>
		/// Copies the channel's type, uuid and parent uuid at creation and holds that channel's
		/// commands in arrival order.
		/// </summary>
		public class HistoryAgent
		{
			public CHANNEL_TYPE m_nType;
			public Guid m_Uuid;
			public Guid m_ParentUuid;
			Queue<BaseCommand> m_lstCtrlHist = new Queue<BaseCommand>();
			
			public HistoryAgent(BaseUnit channel)
			{
				m_nType = channel.ChannelType;
				m_Uuid = channel.Uuid;
				m_ParentUuid = channel.ParentUuid;				
			}

			public void Enqueue_Control(BaseCommand ctrl)
			{
				lock (m_lstCtrlHist)
				{
					m_lstCtrlHist.Enqueue(ctrl);
				}
			}

			public BaseCommand Dequeue_Control()
			{
				lock(m_lstCtrlHist)
				{
					if (m_lstCtrlHist.Count > 0)
						return m_lstCtrlHist.Dequeue();
				}
				return null;
			}

			public int HistoryCount
			{
				get
				{
					lock (m_lstCtrlHist)
					{
						return m_lstCtrlHist.Count;
					}
				}
			}

			/// <summary>
			/// Returns the CreateTick of the oldest queued command, or 0 when the queue is empty.
			/// </summary>
			public uint FisrtHistoryTick
			{
				get
				{
					lock(m_lstCtrlHist)
					{
						if (m_lstCtrlHist.Count > 0)
						{
							return m_lstCtrlHist.Peek().CreateTick;
						}
					}
					return 0;
				}
			}
		};
		
		public HistoryAgent AddAgent(BaseUnit channel)
		{
			try
			{
				// A null channel or an empty uuid yields null, and no agent is created.
				if (channel == null || channel.Uuid == Guid.Empty)
					return null;

				HistoryAgent agent = new HistoryAgent(channel);
				lock (m_lstAgent)
				{
					// The replaced agent and its pending commands are discarded.
					if (m_lstAgent.ContainsKey(agent.m_Uuid) == true)
						m_lstAgent.Remove(agent.m_Uuid);

					m_lstAgent.Add(agent.m_Uuid, agent);
				}
				return agent;
				
			}
			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] HistoryAgent.AddAgent : " + e.Message);
			}
			return null;
		}

		public HistoryAgent GetAgent(Guid uuid)
		{
			HistoryAgent reval = null;
			try
			{
				lock (m_lstAgent)
				{
					m_lstAgent.TryGetValue(uuid, out reval);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] HistoryAgent.GetAgent : " + e.Message);
			}
			return reval;
		}
		
		public HistoryAgent GetAgent(BaseUnit channel)
		{
			HistoryAgent reval = GetAgent(channel.Uuid);
			// Falls back to AddAgent, which returns null for an empty uuid.
			if (reval == null)
			{
				reval = AddAgent(channel);			
			}
			return reval;
		}

		public List<HistoryAgent> GetUsingAgentList()
		{
			List<HistoryAgent> reval = new List<HistoryAgent>();

			lock (m_lstAgent)
			{
				// Each agent's queue lock is taken while the dictionary lock is held. The returned
				// list lets callers work outside both locks.
				reval = m_lstAgent.Where(kv => kv.Value.HistoryCount > 0)
								  .Select(kv=>kv.Value).ToList();
			}

			return reval;
		}

		public void DeleteAgent(Guid uuid)
		{
			try
			{
				lock (m_lstAgent)
				{
					if (m_lstAgent.ContainsKey(uuid) == true)
						m_lstAgent.Remove(uuid);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] HistoryAgent.DeleteAgent : " + e.Message);
			}
		}

		public void ClearAllHistAgent()
		{
			lock (m_lstAgent)
			{
				m_lstAgent.Clear();
			}
		}
	}
}
