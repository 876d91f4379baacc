/*
 * Places one link entry on a map by X/Y and angle, with type, name, image and a LinkedLayoutUID
 * string.
 */
namespace WebServiceStubDll
{
	public class MapLinkEntryDataStubModel
	{
		public long		EntryType		{ get; set; }
		public long		EntrySubType	{ get; set; }
		public string	EntryName		{ get; set; }
		public float	X				{ get; set; }
		public float	Y				{ get; set; }
		public float	Angle			{ get; set; }
		public string	ImageName		{ get; set; }
		public string	LinkedLayoutUID	{ get; set; }
	}
}
