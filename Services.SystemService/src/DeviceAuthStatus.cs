/*
 * A registry of AuthAgent objects keyed by agent uuid, guarded by a lock on the dictionary. Adding
 * an agent replaces any agent with the same uuid, and agents with an empty uuid are ignored.
 * GetAgentCountPerMediaGateway counts the agents bound to one media server uuid. Exceptions inside
 * these methods are written to Trace and swallowed, so callers get null or 0 instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Library.Logger;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System.Diagnostics.CodeAnalysis;

namespace Services.SystemService
{
	class DeviceAuthStatus
	{
		private static readonly Logger logger = LogConfig.GET(typeof(DeviceAuthStatus));

		protected Dictionary<Guid, AuthAgent> agentList = new Dictionary<Guid, AuthAgent>();

		public DeviceAuthStatus()
		{
		}
		
		/// <summary>
		/// The finalizer empties the dictionary when the object is collected.
		/// </summary>
		~DeviceAuthStatus()
		{
			ClearAllAuthAgent();
		}
            
		public void AddAuthAgent(AuthAgent agent)
		{
			try
			{
				lock (agentList)
				{
					// An agent with an empty uuid is silently skipped.
					if (agent.uuid == Guid.Empty)
						return;

					if (agentList.ContainsKey(agent.uuid) == true)
						agentList.Remove(agent.uuid);

					agentList.Add(agent.uuid, agent);
				}
			}

			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] AuthProvider.AddAuthAgent : " + e.Message);
			}
		}

		public AuthAgent GetAuthAgent(Guid uuid)
		{
			AuthAgent reval = null;
			try
			{
				lock (agentList)
				{
					agentList.TryGetValue(uuid, out reval);
				}
			}

			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] AuthProvider.GetAuthAgent : " + e.Message);
			}
			return reval;
		}

		public void DeleteAuthAgent(Guid uuid)
		{
			try
			{
				lock (agentList)
				{
					if (agentList.ContainsKey(uuid) == true)
						agentList.Remove(uuid);
				}
			}

			catch (Exception e)
			{
				Trace.WriteLine("[EXCEPTION] AuthProvider.DeleteAuthAgent : " + e.Message);
			}
		}

		public void ClearAllAuthAgent()
		{
			lock (agentList)
			{
				agentList.Clear();
			}
		}

		//통화젼송서버에 LOAD백런싱 수행을 위한 함수
		public int GetAgentCountPerMediaGateway(Guid mg_uuid)
		{		    
			try
			{
				lock (agentList)
				{
                    // Example: three agents, two of them bound to mg_uuid, give a count of 2.
                    List<KeyValuePair<Guid, AuthAgent>> myList = agentList.Where(n => n.Value.mediaServerUuid == mg_uuid).ToList();

					return myList == null ? 0 : myList.Count;
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine("[EXCEPTION] ObjectStatus.GetAgentCountPerMediaGateway : " + e.Message);
				return 0;
			}
		}
	};
}
