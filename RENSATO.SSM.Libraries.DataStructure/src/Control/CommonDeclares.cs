using System;
using RENSATO.SSM.Libraries.DataStructure.Json;

#if NonRealTimeProtocol
using Newtonsoft.Json;
#endif

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public delegate RES_CODE    DeleAuthenticateUser(DigestAuthenticationInfo digestAuthenticationInfo);

    [Serializable]
	public enum LogQueryType
	{
		BASIC		= 0x00,
		REPORT		= 0x01,
		SCHEDULEDREPORT		= 0x02,
		SAVEXML		= 0x03,
	}

    [Serializable]
    public struct WrapperClassOfLogQuery
    {
        public LogQuery logQuery;
    }
}
