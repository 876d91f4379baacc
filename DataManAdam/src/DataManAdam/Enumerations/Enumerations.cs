/*
 * Command codes travel in DeviceEventArgs.Command. Result codes travel in Data or
 * AlarmOutControl.ResCode, and each Connect path sends exactly one result.
 */
namespace DataManAdam.Enumerations
{
    /// <summary>
    /// ADAM_SP Command
    /// </summary>
    public enum ADAM_COMMAND : uint
    {
        NONE = 0,
        DEVICE_CONNECT = 1,
        DEVICE_DISCONNECT = 2,
        OBJECT_LIST = 3,
        ALARM_TRIGGER = 4,
        ALARMOUT_CONTROL = 5,
    }

    public enum ADAM_RES_CODE : uint
    {
        NOERR = 0,
        ERR_NETWORK = 1,
        ERR_LOGIN_PW = 2,
        ERR_LOGIN_ID = 3,
        ERR_DEVICE_MODEL_MISMATCH = 4
    }
}
