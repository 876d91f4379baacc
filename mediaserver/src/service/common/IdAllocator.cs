/*
 * Hands out ushort IDs from a pool running from 1 to a configured maximum and takes them back for
 * reuse. A small helper also turns a boxed value into an int. Free IDs wait in a concurrent queue
 * and allocated IDs are keys in a concurrent dictionary. Allocation moves an ID from the queue to
 * the dictionary and deletion moves it back, so freed IDs are reused first-in first-out. When no
 * ID is free, allocation logs an error and returns 0.
 */
using mediaserver.weldelor.log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace mediaserver.service.common
{
    public class ValueConverter
    {
        /// <summary>
        /// A null argument gives 0. Any other value is unboxed, so a boxed value of another type,
        /// such as a long, throws InvalidCastException.
        /// </summary>
        public static int toInt(object si)
        {
            return si == null ? 0 : (int)si;
        }
    }


    public class IdAllocator
    {
        private Log log;
        long MAX_ID_LEN = 65535;

        private ushort _cur = 0;
        private long _usedCount = 0;

        ConcurrentDictionary<ushort, bool> _idList = new ConcurrentDictionary<ushort, bool>();
        ConcurrentQueue<ushort> _idQueue = new ConcurrentQueue<ushort>();


        /// <summary>
        /// Fills the queue only when it is empty, enqueuing 1 through MAX_ID_LEN in order. For
        /// example, maxIdValue 3 yields a queue of 1, 2, 3.
        /// </summary>
        private void init()
        {
            if (_idQueue.Count == 0)
            {
                for (uint i = 1; i <= MAX_ID_LEN; ++i)
                {
                    _idQueue.Enqueue((ushort)i);
                }
            }
        }



        public  IdAllocator(string loggerName, long maxIdValue)
        {
            log = mediaserver.weldelor.log.Logs.GET(loggerName);
            this.MAX_ID_LEN = maxIdValue;

            init();
        }


        /// <summary>
        /// If the first TryDequeue fails, the loop keeps retrying while the queue reports items,
        /// which picks up IDs that deleteID enqueued meanwhile on another thread. Otherwise the
        /// method returns 0. With a maximum of 3 and three IDs already held, a fourth call returns
        /// 0.
        /// </summary>
        public ushort getNextID()
        {
            ushort id;
            if (!_idQueue.TryDequeue(out id))
            {
                bool dequeued = false;
                while (_idQueue.Count != 0)
                {
                    if (!_idQueue.TryDequeue(out id)) continue;
                    dequeued = true;
                    break;
                }

                if (!dequeued)
                {
                    log.error(string.Format("MID OVERFLOW! UsedMIDCount({0}) MaxMIDCount({1})", _idList.Count, MAX_ID_LEN));
                    return 0;
                }
            }

            _idList.TryAdd(id, true);
            log.debug(string.Format("allocMediaID ({0}) usedMidCount({1}) MaxMIDCount({2})", id, _idList.Count, MAX_ID_LEN));

            return id;
        }

        public ushort getNextID_NoLog()
        {
            ushort id;
            if (!_idQueue.TryDequeue(out id))
            {
                bool dequeued = false;
                while (_idQueue.Count != 0)
                {
                    if (!_idQueue.TryDequeue(out id)) continue;
                    dequeued = true;
                    break;
                }

                if (!dequeued)
                {
                    log.error(string.Format("MID OVERFLOW! UsedMIDCount({0}) MaxMIDCount({1})", _idList.Count, MAX_ID_LEN));
                    return 0;
                }
            }

            _idList.TryAdd(id, true);

            return id;
        }


        /// <summary>
        /// Only IDs currently present in _idList are enqueued again, so deleting an ID twice or
        /// deleting one never handed out adds no duplicate to the queue. Example: with a maximum of
        /// 3, allocating 1 and then deleting it leaves the queue as 2, 3, 1, so the next getNextID
        /// returns 2.
        /// </summary>
        public void deleteID(ushort id)
        {
            if (id <= 0 || id > MAX_ID_LEN) return;
            bool outBool;
            if (!_idList.TryRemove(id, out outBool)) return;
            if (!outBool) return;
            _idQueue.Enqueue(id);
            log.debug(string.Format("deleteID ({0}) usedIDCount({1}) MaxIDCount({2})", id, _idList.Count, MAX_ID_LEN));
        }
        public void deleteID_NoLog(ushort id)
        {
            if (id <= 0 || id > MAX_ID_LEN) return;
            bool outBool;
            if (!_idList.TryRemove(id, out outBool)) return;
            if (!outBool) return;
            _idQueue.Enqueue(id);
        }

        /// <summary>
        /// Returns a snapshot taken with ToArray, ordered by dictionary enumeration rather than by
        /// allocation. The count in the log line is read separately and may differ from the array
        /// length if IDs change concurrently.
        /// </summary>
        public  ushort[] getCurIdList()
        {
            KeyValuePair<ushort,bool>[] idListArray = _idList.ToArray();
            ushort[] ids = new ushort[idListArray.Length];
            for (int i = 0; i < idListArray.Length; ++i)
                ids[i] = idListArray[i].Key;

            log.debugf("usedIDCount({0}) MaxIDCount({1})", _idList.Count, MAX_ID_LEN);
            return ids;
        }
    }
}
