/*
 * Two int-backed constant sets: a single mip level value, and DEF_LEN, a table of fixed lengths
 * and maximum counts written in hex.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
	#region undelying type
	public enum DEF_TEX_MIP : int
	{
		LV = 1,
	}
	#endregion
	
	#region unsafe value type
	public enum DEF_LEN : int
	{
		/// <summary>
		/// ID and PWD both equal 0x20 (32), and other members also share values, so ToString on
		/// such a value cannot tell the names apart.
		/// </summary>
		ID						= 0x00000020,
		PWD						= 0x00000020,
		NAME						= 0x00000040,
		DESCRIPTION				= 0x00000080,
		MAC_ADDR					= 0x00000012,
		IP_ADDR					= 0x00000010,
		URL						= 0x00000080,
		OID						= 0x00000014,
		VENDOR					= 0x00000040,
		MODEL_NAME				= 0x00000040,
		VERSION					= 0x00000040,
		FILE_PATH				= 0x000000FF,
		EMAIL_SUBJECT			= 0x00000080,
		EMAIL_ADDRESS			= 0x00000040,
		EMAIL_SENDER_ID			= 0x00000020,
		PHONE_NUMBER			= 0x00000020,
		META_RECT				= 0x00000032,
		META_RECT_POINT			= 0x00000004,
		META_POLYGON			= 0x00000032,
		META_POLYGON_POINT		= 0x00000010,
		/// <summary>
		/// 0x40000000 is 2^30, and doubling it would overflow the int underlying type.
		/// </summary>
		VAM_XML_BUFFER			= 0x40000000,	// 1024 * 1024 * 1024;
		SVM_MAX_MONITOR			= 0x00000004,
		SVM_MAX_TILE				= 0x00000084,
		SVM_MAX_WALL_MONITOR		= 0x00000080,
		VMG_MAX_CAM				= 0x00000084,
		VMG_MAX_WALL_PATTERN		= 0x00000400,
		SVM_MAX_DEVICE			= 0x00000100,
	}
	#endregion
	
}
