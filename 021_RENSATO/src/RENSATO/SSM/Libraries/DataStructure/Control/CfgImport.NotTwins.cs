// Types of CfgImport.cs that 016 has no copy of. CfgImport.cs itself is out of the build: its other types are
// built from the 016 copies (README). Copied unchanged.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	[Serializable]
	public class P2PStatus : BaseObject
	{
		[MessageDistributor(MessageType.CommandData)]
		public string ID;
		[MessageDistributor(MessageType.CommandData)]
		public string Description;
		[MessageDistributor(MessageType.CommandData)]
		public int ErrCode;

		/// <summary>
		/// The P2P fields are all CommandData, so they carry results rather than request
		/// parameters.
		/// </summary>
		public P2PStatus()
			: base(ObjectType.COMMAND)
		{
		}
	}
}
