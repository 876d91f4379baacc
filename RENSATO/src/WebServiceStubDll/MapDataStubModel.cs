/*
 * Describes one map: parent map id, name, floor, X/Y/Z position, zoom and angles, an image string
 * with its width, height and size, revision, icon scale, font and coordinate type. It also holds
 * its entries and link entries.
 */
using System.Collections.Generic;
namespace WebServiceStubDll
{

    public class MapDataStubModel
	{
		public string	ParentMapID		{ get; set; }
		public string	UID				{ get; set; }
		public string	Name			{ get; set; }
		public string	Description		{ get; set; }
		public long		Floor			{ get; set; }
		public float	X				{ get; set; }
		public float	Y				{ get; set; }
		public float	Z				{ get; set; }
		public float	Zoom			{ get; set; }
		public float	AngleX			{ get; set; }
		public float	AngleY			{ get; set; }
		public string	IMAGE			{ get; set; }
		public long		ImageWidth		{ get; set; }
		public long		ImageHeight		{ get; set; }
		public long		ImageSize		{ get; set; }
		public long		RevisionNumber	{ get; set; }
		public float	IconScale		{ get; set; }
		public long		FontSize		{ get; set; }
		public long		TextLocation	{ get; set; }
		public long		CoordType		{ get; set; }
		public bool		MapMode			{ get; set; }
        /// <summary>
        /// MAPENTRY and MAPLINKENTRY start null and use separate types with different fields.
        /// </summary>
        public List<MapEntryDataStubModel> MAPENTRY { get; set; }
        public List<MapLinkEntryDataStubModel> MAPLINKENTRY { get; set; }
    }
}
