/*
 * Holds string key names for extended channel settings covering ANPR gates and signboards and SNMP
 * access.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class ExtendedKey
    {
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the value at run
        /// time instead of compiling it in.
        /// </summary>
        public static readonly string KEY_ANPR_DIRECTION = "anprDirection";
        public static readonly string KEY_ANPR_GATE_GUID = "anprGateGuid";

        public static readonly string KEY_ANPR_SIGNBOARD_IP = "anprSignBoardIp";
        public static readonly string KEY_ANPR_USE_SIGNBOARD = "anprUseSignBoard";

        public static readonly string KEY_ANPR_GATE_POLICY = "anprGatePolicy";
        public static readonly string KEY_SNMP_PW = "SnmpPassword";
        public static readonly string KEY_SNMP_VER = "SnmpVersion";
        public static readonly string KEY_SNMP_READ_COMMUNITY = "ReadCommunity";
    }
}
