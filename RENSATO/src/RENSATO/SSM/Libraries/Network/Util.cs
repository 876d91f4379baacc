/*
 * Sends debug text to this class's logger at info level.
 */
using System;
using mediaserver.weldelor.log;

namespace RENSATO.SSM.Libraries.Network
{
	public class Util
	{
		public static void OutputDebugString(String sDebug)
		{
			log.info(sDebug);
		}

		private static readonly Log log = Logs.GET(typeof(Util));
	}
}
