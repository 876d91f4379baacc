using System;

using RENSATO.SSM.Libraries.DataStructure.Json;

using mediaserver.weldelor.objects;


namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	/// <summary>
	/// Class to send command about AI search cancel
	/// </summary>
	[Serializable]
	public class SearchAICancel : BaseObject
	{
		#region SearchAICancel class
		/// <summary>
		/// Sequence Id of the search to cancel
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		public uint TargetSeqId = 0;
		#endregion

		/// <summary>
		/// Class Constructor
		/// </summary>
		public SearchAICancel() : base(ObjectType.COMMAND)
		{
		}
	}
}
