namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// SNMPv3 security pairing of authentication hash and privacy cipher; NONE sends without
    /// either.
    /// </summary>
    public enum SNMP_AUTH_PRIV
    {
        NONE = 0,
        MD5_DES = 1,
        SHA256_AES128 = 2,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        SHA256_AES = 3,
    }
}
