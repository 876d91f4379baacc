/*
 * SVM device kinds; NONE (0) is the default, then DECODER and EXTERNAL_DEVICE.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SVM_DEVICE_TYPE
    {
        NONE = 0x00,
        DECODER = 0x01,
        EXTERNAL_DEVICE = 0x02
    }

}
