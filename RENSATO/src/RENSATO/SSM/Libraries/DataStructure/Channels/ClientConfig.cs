/*
 * Client configuration record of type CLIENT with login-lock and device-event options, where login
 * lock is on by default and the lock time is 30.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class ClientConfig : BaseConfig
    {
        public bool m_bLoginLock = true;
        public UInt32 m_nLogInLockTime = 30;
        public bool m_bKeepDeviceEvent = true;

        public ClientConfig(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.CLIENT)
        {
        }
    }
}
