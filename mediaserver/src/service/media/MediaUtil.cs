/*
 * Issues and releases media IDs from one static allocator that every caller in the process shares,
 * narrowing each result to ushort.
 */
using mediaserver.service.common;

namespace mediaserver.service.media
{
    public class MediaUtil
    {
        static IdAllocator impl = new IdAllocator("MediaUtil", ushort.MaxValue);


        public static ushort getNextMediaID()
        {
            return (ushort)impl.getNextID();
        }

        public static void deleteMediaID(ushort mid)
        {
            impl.deleteID(mid);
        }

        public static ushort[] getCurMidList()
        {
            return impl.getCurIdList();
        }
    }
}
