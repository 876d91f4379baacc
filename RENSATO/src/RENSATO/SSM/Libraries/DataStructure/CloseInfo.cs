/*
 * Mutable value struct holding a uint id, an order, a last point, a location index, a size, a Guid
 * and a playback flag.
 */
using System;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure
{
	public struct CloseInfo
	{
		public uint xsreenid;
		public int order;
		public int LastPtX;
		public int LastPtY;
		public int LocationIndex;
		public int Width;
		public int Height;

		public Guid nUID;
		public bool bPlayBack;
	}
}
