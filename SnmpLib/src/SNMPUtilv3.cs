/*
 * Runs an SNMPv3 bulk walk over one OID subtree on a device and returns each variable's OID and
 * value as strings. The public getWalk tries the caller's preferred authentication/privacy pair
 * first, then the other pair, and writes back the pair that worked so later calls can start with
 * it. The private getWalk builds the providers for one pair, runs engine discovery to get a report
 * message, then walks the subtree using that report. Every failure, including a caught exception,
 * ends as false.
 */
using RENSATO.SSM.Libraries.DataStructure;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using mediaserver.weldelor.log;
using System;
using System.Collections.Generic;
using System.Net;

namespace SnmpLib
{
    /// <summary>
    /// Values count up from zero in declared order, so DISK_FULL is 4.
    /// </summary>
    public enum DASHBOARD_DISK_STATUS
    {
        NOT_INSTALLED = 0,              // not installed
        NORMAL,                     // normal operation
        UNDER_RAID,                 // raid building arrangement
        DISK_FAIL,                  // disk fail
        DISK_FULL,                  // disk full
    }
    /// <summary>
    /// Values count up from zero in declared order, so NOT_SUPPORTED is 4.
    /// </summary>
    public enum DASHBOARD_REC_ERROR
    {
        UNKNOWN = 0,
        ON,
        OFF,
        ERROR,
        NOT_SUPPORTED   // device is not supported
    }

    public class SNMPUtilv3
    {
        private static readonly Log log = Logs.GET(typeof(SNMPUtilv3));

        /// <summary>
        /// snmpAuthPriv is both input and output, and any value other than SHA256_AES is tried as
        /// MD5_DES first. For example, if MD5_DES is passed and the device only accepts SHA256_AES,
        /// the first attempt fails, the second succeeds and snmpAuthPriv becomes SHA256_AES. If
        /// both attempts fail, snmpAuthPriv is unchanged and result holds what the last attempt
        /// left.
        /// </summary>
        public static bool getWalk(string ipAddress, short port, int timeoutMilliseconds, string oid, string securityName, string authSecret, string privSecret, ref SNMP_AUTH_PRIV snmpAuthPriv, out Dictionary<string, string> result)
        {
            result = new Dictionary<string, string>();

            // Empty secrets return before any network traffic, so neither pair is tried.
            if (string.IsNullOrEmpty(authSecret) || string.IsNullOrEmpty(privSecret))
            {
                return false;
            }

            if (snmpAuthPriv == SNMP_AUTH_PRIV.SHA256_AES)
            {
                if (getWalk(ipAddress, port, timeoutMilliseconds, oid, securityName, authSecret, privSecret, SNMP_AUTH_PRIV.SHA256_AES, out result))
                {
                    snmpAuthPriv = SNMP_AUTH_PRIV.SHA256_AES;
                    return true;
                }
                else
                {
                    if (getWalk(ipAddress, port, timeoutMilliseconds, oid, securityName, authSecret, privSecret, SNMP_AUTH_PRIV.MD5_DES, out result))
                    {
                        snmpAuthPriv = SNMP_AUTH_PRIV.MD5_DES;
                        return true;
                    }
                }
            }
            else
            {
                if (getWalk(ipAddress, port, timeoutMilliseconds, oid, securityName, authSecret, privSecret, SNMP_AUTH_PRIV.MD5_DES, out result))
                {
                    snmpAuthPriv = SNMP_AUTH_PRIV.MD5_DES;
                    return true;
                }
                else
                {
                    if (getWalk(ipAddress, port, timeoutMilliseconds, oid, securityName, authSecret, privSecret, SNMP_AUTH_PRIV.SHA256_AES, out result))
                    {
                        snmpAuthPriv = SNMP_AUTH_PRIV.SHA256_AES;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tries exactly one pair and returns true only when the walk yields at least one variable.
        /// </summary>
        private static bool getWalk(string ipAddress, short port, int timeoutMilliseconds, string oid, string securityName, string authSecret, string privSecret, SNMP_AUTH_PRIV snmpAuthPriv, out Dictionary<string, string> result)
        {
            result = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(authSecret) || string.IsNullOrEmpty(privSecret))
            {
                return false;
            }

            List<Variable> vList = new List<Variable>();
            try
            {
                IAuthenticationProvider authenticationProvider;
                IPrivacyProvider privacyProvider;

                // Any value other than SHA256_AES selects MD5 with DES.
                if (snmpAuthPriv == SNMP_AUTH_PRIV.SHA256_AES)
                {
                    authenticationProvider = new SHA256AuthenticationProvider(new OctetString(authSecret));
                    privacyProvider = new AESPrivacyProvider(new OctetString(privSecret), authenticationProvider);
                }
                else
                {
                    authenticationProvider = new MD5AuthenticationProvider(new OctetString(authSecret));
                    privacyProvider = new DESPrivacyProvider(new OctetString(privSecret), authenticationProvider);
                }

                // IPAddress.Parse throws on a malformed address, and a discovery timeout also
                // throws; both are caught below.
                ReportMessage report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(timeoutMilliseconds, new IPEndPoint(IPAddress.Parse(ipAddress), port));
                // Uses an empty context name and a max-repetitions of 1, and stops at the end of
                // the subtree.
                Messenger.BulkWalk(VersionCode.V3, new IPEndPoint(IPAddress.Parse(ipAddress), port), new OctetString(securityName), new OctetString(""), new ObjectIdentifier(oid), vList, timeoutMilliseconds, 1, WalkMode.WithinSubtree, privacyProvider, report);

                if (vList != null && vList.Count > 0)
                {
                    foreach (Variable v in vList)
                    {
                        // Add throws on a repeated OID, which leaves result partly filled and the
                        // method returning false.
                        result.Add(v.Id.ToString(), v.Data.ToString());
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                // After logging, control falls through to return false.
                log.exception(ex);
            }

            return false;
        }
    }
}
