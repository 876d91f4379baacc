/*
 * Numeric codes for database change notifications and for assignment notifications;
 * ASSIGN_NOTIFICATION_TYPE reuses the DB_CREATE and DB_DELETE numbers, so its CREATE is 1 and
 * DELETE is 4.
 */
using System;

namespace Services.DataService
{
    /// <summary>
    /// Definition for change notification of DB table.
    /// Enum 값 변경금지. 추가는 가능.
    /// </summary>
    public enum CMS_DB_UPDATE_OPERATION_TYPE
    {
        DB_CREATE = 1,
        DB_PATCH = 2,
        DB_UPDATE = 3,
		DB_DELETE = 4,
		DB_FAILOVER_MODE_ENABLE = 6,
		DB_FAILOVER_MODE_DISABLE = 7,
		DB_INITIALIZE = 8,
		DB_FAILOVER = 9,
        DB_FAILBACK = 10,
        DB_FAILBACK_PENDING = 11,
        DB_IMPORT = 16,
        DB_DEVICE_ACTIVE = 32,
        DB_DEVICE_INACTIVE = 64,
		DB_MG_CHANGED = 128,
		DB_EXTERNAL_DEVICE_ADD = 256,
		DB_EXTERNAL_DEVICE_UPDATE = 512,
		DB_EXTERNAL_DEVICE_DELETE = 1024,
		DB_LICENSE_CHANGE = 2048,
		DB_FEDERATION_CHANGE = 4096,
		/// <summary>
		/// Members from 4097 through 4101 count up by one from DB_FEDERATION_CHANGE (4096), so they
		/// are plain distinct numbers, not bit flags.
		/// </summary>
		DB_FEDERATED_SITE_DELETE = 4097,
		DB_FEDERATION_CONNECT = 4098,
		DB_FEDERATION_DISCONNECT = 4099,
        /// <summary>
        /// These are 16384 and 16385 in decimal.
        /// </summary>
        DB_FILE_UPDATE = 0X4000,
        DB_SOUND_FILE_UPDATE = 0X4001,
        DB_SSL_CONFIG_CHANGE = 23334,
        // Names MessageQueueManager and DataService use (appended).
        DB_DELETE_FEDERATION_UPLINK_PROGRESS = 4100,
        DB_FEDERATION_ASSIGN_UPDATE = 4101,
        /// <summary>
        /// These are 5889 to 5891 in decimal.
        /// </summary>
        CMS_DBO_FAIL_OVER_MODE_SUCCESS = 0x1701,
        CMS_DBO_FAIL_BACK_MODE_SUCCESS = 0x1702,
        CMS_DBO_FAIL_OVER_RECOVERY_SUCCESS = 0x1703,
    }

    public enum ASSIGN_NOTIFICATION_TYPE
	{
        /// <summary>
        /// 1024 is also DB_EXTERNAL_DEVICE_DELETE's number, so a bare integer does not say which
        /// enum it belongs to.
        /// </summary>
        SITE_DEVICE_MAPPING = 1024,
        USERGROUP_DEVICE_MAPPING = 1025,
        USERGROUP_LAYOUT_MAPPING = 1026,
        SITE_EXTERNAL_DEVICE_MAPPING = 1027,
        // crudOperation of a DBUpdateChannelAssign message: the DB_CREATE / DB_DELETE numbers.
        CREATE = (int)CMS_DB_UPDATE_OPERATION_TYPE.DB_CREATE,
        DELETE = (int)CMS_DB_UPDATE_OPERATION_TYPE.DB_DELETE,
    }
}
