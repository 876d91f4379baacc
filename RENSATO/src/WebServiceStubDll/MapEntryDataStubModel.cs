/*
 * Places one entry on a map by X/Y, angle and size, with type, subtype, name, image name and
 * latitude/longitude, all positions as float.
 */
namespace WebServiceStubDll
{
	public class MapEntryDataStubModel
	{
		public string	UID				{ get; set; }
		public string	ParentUID		{ get; set; }
		public long		SubID			{ get; set; }
		public long		EntryType		{ get; set; }
		public long		EntrySubType	{ get; set; }
		public string	EntryName		{ get; set; }
		public float	X				{ get; set; }
		public float	Y				{ get; set; }
		public float	Angle			{ get; set; }
		public float	EntrySize		{ get; set; }
		public string	ImageName		{ get; set; }
		public float	Latitude		{ get; set; }
		public float	Longitude		{ get; set; }
	}
}
