/*
 * Bundles a request's sequence, command and connection numbers, its request object and device
 * session with a tick count, stamped at construction and restamped by UpdateReqTick.
 */
using mediaserver.service.device;
using RENSATO.SSM.Libraries.DataStructure;

namespace mediaserver.deviceold
{
    public class ReqWaitData
    {
        public uint m_nSeqID;
        public uint m_nXnsCmd;
        public uint m_nCnxID;
        public weldelor.objects.RequestObj m_ReqObj;
        /// <summary>
        /// Holds the tick count from construction until UpdateReqTick overwrites it.
        /// </summary>
        public uint m_tRegTime;
        public DeviceSession m_DeviceSession;

        public ReqWaitData()
        {
            m_nSeqID = 0;
            m_tRegTime = Win32API.GetTickCount();
        }

        public void UpdateReqTick()
        {
            m_tRegTime = Win32API.GetTickCount();
        }
    }
}
