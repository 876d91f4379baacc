/*
 * Tracks, for one device uuid, the stream requests that currently hold authority and decides
 * whether a new request may join them. AddToken runs IsAvailableToGetAuthority and, on NO_ERROR,
 * appends a token built from the request. DeleteToken and DeleteAllToken remove tokens, and every
 * access to tokenList happens under a lock on that list. Setting Authority also stamps Tick, so
 * callers can see when the state last changed. The agent keeps its media server uuid and an
 * async-playback flag, which lifts the MEDIA-stream restriction in IsAvailableToMediaAuthority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Library.Logger;

namespace Services.SystemService
{
	class AuthAgent
	{
		private static readonly Logger logger = LogConfig.GET(typeof(AuthAgent));

		/// <summary>
		/// One authority holder, identified by parent uuid, stream type and requesting manager type
		/// together. If the request's first data item is not a SearchAuthority, parentUuid stays
		/// Guid.Empty and streamType keeps its default.
		/// </summary>
		public class AuthToken
		{
			public Guid parentUuid = Guid.Empty;
			public STREAM_TYPE streamType;
			public uint requestManID;
			public RequestObj requestObj;

			public AuthToken(ref RequestObj ReqObj)
			{
				if (ReqObj.m_lstData.Count > 0 && ReqObj.m_lstData[0] is SearchAuthority)
				{
					parentUuid = ((SearchAuthority)ReqObj.m_lstData[0]).ParentUuid;
					streamType = ((SearchAuthority)ReqObj.m_lstData[0]).m_nStreamType;
				}

				// The manager id comes from the request's last manager type, whatever its data
				// holds.
				requestManID = (uint)ReqObj.PeekLastManType();
				requestObj = ReqObj;
			}
		}

		/// <summary>
		/// Values of Authority: None (the NOT_SEARCH start value), a grant being asked from the
		/// media gateway (LocalAuth) and a grant the gateway has given (MediaGwAuth).
		/// </summary>
		public static class AUTHORITY
		{
			public const int None = (int)AUTH_SEARCH_TYPE.NOT_SEARCH;
			public const int LocalAuth = 1;
			public const int MediaGwAuth = 2;
		}

		/// <summary>Milliseconds a LocalAuth agent waits for the gateway's answer before it is rebuilt.</summary>
		public const uint DEVICE_AUTH_TIMEOUT = 30000;

		/// <summary>
		/// When true, IsAvailableToMediaAuthority lets several managers share a MEDIA stream.
		/// </summary>
		private bool iSAsyncPlayback;
		private int authority = (int)AUTH_SEARCH_TYPE.NOT_SEARCH;
		
		private uint tick = 0;

		public Guid mediaServerUuid = Guid.Empty;
		public Guid uuid = Guid.Empty;
		private List<AuthToken> tokenList = new List<AuthToken>();
		
		public AuthAgent(Guid uuid, Guid mg_uuid, bool bAsyncPlayback)
		{
			this.uuid = uuid;
			mediaServerUuid = mg_uuid;
			iSAsyncPlayback = bAsyncPlayback;
		}

		/// <summary>
		/// An exact match on all three keys is refused with 17 while authority is FOR_CC_SEARCH,
		/// and with 1052 otherwise. If nothing matches, other stream types are refused when a token
		/// of the same type belongs to a different manager. Example: with a token {stream X,
		/// manager 3}, a request {other parent, stream X, manager 5} gets ERR_NOT_ALLOWED, while
		/// the same request with manager 3 gets NO_ERROR.
		/// </summary>
		private int IsAvailableToGetAuthority(Guid parent_uuid, STREAM_TYPE nStreamType, uint nReqManID)
		{
			lock (tokenList)
			{
				foreach (AuthToken token in tokenList)
				{
					if (token.parentUuid == parent_uuid &&
						token.streamType == nStreamType &&
						token.requestManID == nReqManID)
					{
						if (authority == (int)AUTH_SEARCH_TYPE.FOR_CC_SEARCH)
							return 17;
						else
							return 1052;
					}
				}

				// MEDIA and GUI streams may be shared across managers, so only the duplicate check
				// applies to them.
				if (nStreamType == STREAM_TYPE.MEDIA || nStreamType == STREAM_TYPE.GUI)
				{
					return (int)RES_CODE.NO_ERROR;
				}

				foreach (AuthToken token in tokenList)
				{
					if (token.streamType == nStreamType &&
						token.requestManID != nReqManID)
					{
						logger.Debug("IsAvailableToGetAuthority() return RES_CODE.ERR_NOT_ALLOWED. (token.m_nReqManID:" + token.requestManID + ", nReqManID:" + nReqManID);
						return (int)RES_CODE.ERR_NOT_ALLOWED;
					}
				}
			}

			return (int)RES_CODE.NO_ERROR;
		}

		/// <summary>
		/// Only a MEDIA request on a non-async agent can be refused, and only when a MEDIA token
		/// belongs to another manager. Every other case returns NO_ERROR.
		/// </summary>
		public int IsAvailableToMediaAuthority(STREAM_TYPE nStreamType, uint nReqManID)
		{
			lock (tokenList)
			{
				if (nStreamType == STREAM_TYPE.MEDIA && !iSAsyncPlayback)
				{
					foreach (AuthToken token in tokenList)
					{
						if (token.streamType == nStreamType &&
							token.requestManID != nReqManID)
						{
							logger.Debug("IsAvailableToMediaAuthority() return RES_CODE.ERR_NOT_ALLOWED. (token.m_nReqManID:" + token.requestManID + ", nReqManID:" + nReqManID);
							return (int)RES_CODE.ERR_NOT_ALLOWED;
						}
					}
				}
			}

			return (int)RES_CODE.NO_ERROR;
		}

		public int AddToken(ref RequestObj ReqObj)
		{
			// Expects the first data item to be a SearchAuthority.
			SearchAuthority sa = (SearchAuthority)ReqObj.m_lstData[0];

			int retVal;
			// Monitor locks are reentrant, so the nested locks in IsAvailableToGetAuthority and
			// GetToken succeed on this thread, and the check and the add happen as one step.
			lock (tokenList)
			{
				// Any refusal code is passed back unchanged, and no token is added.
				if ((retVal = IsAvailableToGetAuthority(sa.ParentUuid, sa.m_nStreamType, (uint)ReqObj.PeekLastManType())) != (int)RES_CODE.NO_ERROR)
				{
					return retVal;
				}

				AuthToken token = GetToken(sa.ParentUuid, sa.m_nStreamType, (uint)ReqObj.PeekLastManType());
				if (token == null)
				{
					token = new AuthToken(ref ReqObj);
					tokenList.Add(token);
				}
				else
				{
					token.parentUuid = sa.ParentUuid;
					token.requestManID = (uint)ReqObj.PeekLastManType();
				}
			}
			return (int)RES_CODE.NO_ERROR;
		}

		/// <summary>
		/// Returning right after Remove stops the foreach before it can step over the changed list.
		/// The method returns 65535 when no token matches.
		/// </summary>
		public int DeleteToken(Guid parent_uuid, STREAM_TYPE nStreamType, uint nReqManID)
		{
			lock (tokenList)
			{
				foreach (AuthToken token in tokenList)
				{
					if (token.parentUuid == parent_uuid &&
						token.streamType == nStreamType  &&
						token.requestManID == nReqManID)
					{
						tokenList.Remove(token);
						return (int)RES_CODE.NO_ERROR;
					}
				}
			}
			return 65535;
		}

		/// <summary>
		/// Also resets authority to NOT_SEARCH, while Tick keeps its last stamp.
		/// </summary>
		public int DeleteAllToken()
		{
			lock (tokenList)
			{
				authority = (int)AUTH_SEARCH_TYPE.NOT_SEARCH;
				tokenList.Clear();
			}
			return (int)RES_CODE.NO_ERROR;
		}

		/// <summary>
		/// Returns a copy, so callers can iterate without holding the lock.
		/// </summary>
		public List<AuthToken> GetTokenList()
		{
			List<AuthToken> reval = null;
			lock (tokenList)
			{
				reval = tokenList.ToList<AuthToken>();
			}
			return reval;
		}

		public AuthToken GetToken(Guid parent_uuid, STREAM_TYPE nStreamType, uint nReqManID)
		{
			lock (tokenList)
			{
				foreach (AuthToken token in tokenList)
				{
					if (token.parentUuid == parent_uuid &&
						token.streamType == nStreamType &&
						token.requestManID == nReqManID)
					{
						return token;
					}
				}
			}
			return null;
		}

		public int GetTokenCount()
		{
			lock (tokenList)
			{
				return tokenList.Count;
			}
		}

		public uint Tick
		{
			get
			{
				return tick;
			}
		}

		public int Authority
		{
			get
			{
				return authority;
			}
			// Every assignment refreshes tick from Win32API.GetTickCount, even when the value is
			// unchanged.
			set
			{
				tick = Win32API.GetTickCount();
				authority = value;
			}
		}

		public bool IsAsyncPlayback
		{
			get
			{
				return iSAsyncPlayback;
			}
		}
	}
}
