/*
 * Lists log event kinds as single-bit values, each a distinct power of two from 0x1 up to
 * 0x10000000, with NONE as zero. Kinds can therefore be OR-ed into one mask and tested with a
 * bitwise AND.
 */
namespace DataManMS.Enumerations
{
	public enum LOG_TYPE
	{
		/// <summary>
		/// Because NONE is zero, a mask with no bits set equals it, and an AND test against NONE is
		/// always zero.
		/// </summary>
		NONE						= 0x00000000,
		LOG_IN						= 0x00000001,
		LOG_OUT						= 0x00000002,
		VIDEO_LOSS					= 0x00000004,
		MOTION_DETECT				= 0x00000008,
		ALARM						= 0x00000010,
		ALARM_IN					= 0x00000020,
		ALARM_OUT					= 0x00000040,
		SERVICE_START				= 0x00000080,
		SERVICE_STOP				= 0x00000100,
		SERVICE_FAIL				= 0x00000200,
		SERVICE_SHUTDOWN			= 0x00000400,
		DISK_FULL					= 0x00000800,
		DISK_FAIL					= 0x00001000,
		RECORD_START				= 0x00002000,
		RECORD_STOP					= 0x00004000,
		BACKUP_START				= 0x00008000,
		BACKUP_STOP					= 0x00010000,
		TIME_CHANGED				= 0x00020000,
		BACKUP_FAIL					= 0x00040000,
		SYSTEM_RESET				= 0x00080000,
		DEVICE_CONNECT				= 0x00100000,
		DEVICE_DISCONNECT			= 0x00200000,
		RECORD_FAIL					= 0x00400000,
		IV							= 0x00800000,
		SCHEDULE_SYS_RESTART		= 0x01000000,
		AUDIO						= 0x02000000,
		DISK_REMOVED				= 0x04000000,
		DISK_ADDED					= 0x08000000,
		VIDEO_PROFILE_CHANGED		= 0x10000000,
	}
}
