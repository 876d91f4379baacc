/*
 * Hands out connection and sequence identifiers for device sessions and forwards a release call to
 * the native library. Connection IDs come from a per-instance counter, while sequence IDs come
 * from one static allocator that every instance shares.
 */
using mediaserver.weldelor.log;
using mediaserver.service.common;

namespace mediaserver.service
{
    public class DeviceService
    {
        Log log;

        uint _cnx;                          //서버의 세션 ID 온라인시 + 1
        ushort _seq;


        private static uint _invalidCnxId = 0;

        public DeviceService()
        {
            log = Logs.GET(GetType());

            _cnx = 0;
            _seq = 0;
        }

        public void start()
        {
        }

        public void stop()
        {

        }

        public int xns_release()
        {
            // Any exception from the native release is logged and turned into -1, so callers only
            // ever see a return code.
            try
            {
                return DLLImport.xns_Release();
            }
            catch (System.Exception ex)
            {
                log.exception(ex);
            }

            return -1;
        }

        public uint getNextCnxID()
        {
            // The counter starts at 0 and is pre-incremented, so the first ID returned is 1 and 0
            // stays the value getInvalidCnxID reports.
            var now = ++_cnx;
            if (now >= uint.MaxValue)
            {
                now = now / uint.MaxValue + now;
            }

            return now;
        }


        public uint getNextXnsSeqID()
        {
            return _xnsSeqIdAllocatorImpl.getNextID();
        }

        public uint getNextXnsSeqID_NoLog()
        {
            return _xnsSeqIdAllocatorImpl.getNextID_NoLog();
        }

        public void deleteXnsSeqID(ushort xnsSeqId)
        {
           _xnsSeqIdAllocatorImpl.deleteID(xnsSeqId);
        }

        public void deleteXnsSeqID_NoLog(ushort xnsSeqId)
        {
             _xnsSeqIdAllocatorImpl.deleteID_NoLog(xnsSeqId); 
        }

        static IdAllocator _xnsSeqIdAllocatorImpl = new IdAllocator("XnsSeqID", ushort.MaxValue);

        public static uint getInvalidCnxID()
        {
            return _invalidCnxId;
        }
    }
}
