/*
 * Certificate and SSL status codes numbered one by one from NONE (0) to SSL_VIDEO_LOSS (23); they
 * are plain codes, not bit flags.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum SSL_STATUS
    {
        NONE = 0x00,
        /// <summary>
        /// Members up to INVALID_DEVICE_CERTIFICATE take implicit values 1 to 11, and the explicit
        /// run from SSL_ATTACK at 12 continues right after them, so inserting a member here would
        /// give two members the value 12.
        /// </summary>
        SUPPORT_RENSATO_DEVICE_CERTIFICATE,
        SUPPORT_SELF_SIGNED_CERTIFICATE,
        INVALID_RENSATO_DEVICE_CERTIFICATE_MACADDRESS,
        RENSATO_DEVICE_CERTIFICATE_EXPIRED,
        INVALID_RENSATO_DEVICE_CERTIFICATE_CHAIN,
        INVALID_RENSATO_ROOT_CA,
        RENSATO_ROOT_CA_EXPIRED,
        RENSATO_ROOT_CA_STORED_FAIL,
        UNKNOWN_CERTIFICATE,
        CHANGED_CERTIFICATE,
        INVALID_DEVICE_CERTIFICATE,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        SSL_ATTACK = 12,
        SSL_BLOCK_LENS = 13,
        SSL_CHANGED_COLOR = 14,
        SSL_DEFOCUS = 15,
        SSL_DIRTY_LENS = 16,
        SSL_DISCONNECT = 17,
        SSL_FRAME_MOVEMENT = 18,
        SSL_INSTALLED = 19,
        SSL_NORMAL = 20,
        SSL_SHOCK = 21,
        SSL_UNINSTALLED = 22,
        SSL_VIDEO_LOSS = 23,
    }
}
