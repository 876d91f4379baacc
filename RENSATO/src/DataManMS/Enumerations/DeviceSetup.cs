/*
 * Device setup outcomes, zero meaning success, numbered in declaration order.
 */
namespace DataManMS.Enumerations
{
    public enum DeviceSetup
    {
        RES_SUCCESS,
        RES_ERR_SAMEVALUE,
        RES_ERR_WITHOUTMODELNAME,
        RES_CHANGE_DEVICE_INFO
    }
}
