/*
 * Hands out random RTSP session keys that are unique within one static list, lets callers register
 * keys obtained elsewhere, and removes keys on request. Every method locks that same list, so the
 * shared random generator and the list are used by one thread at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SunapiServerWeb
{
    public class RtspSessionKeyManager
    {
        private static RandomNumberGenerator RandomGenerater = RandomNumberGenerator.Create();
        private static List<uint> RtspSessionKeyList = new List<uint>();

        // 비효율적.
        public static uint AddRtspSessionKey()
        {
            lock (RtspSessionKeyList)
            {
                uint rtspSessionKey;
                byte[] buffer = new byte[4];
                do
                {
                    RandomGenerater.GetBytes(buffer);
                    // Masking with int.MaxValue clears the top bit, so keys range from 0 to
                    // 2147483647; for example 0xFFFFFFFF becomes 0x7FFFFFFF. The loop draws again
                    // whenever the key is already listed.
                    rtspSessionKey = BitConverter.ToUInt32(buffer, 0) & (uint)int.MaxValue;
                }
                while (RtspSessionKeyList.Contains(rtspSessionKey));

                RtspSessionKeyList.Add(rtspSessionKey);
                return rtspSessionKey;
            }
        }

        /// <summary>
        /// A null argument is ignored, and keys already present are skipped, so the list never
        /// holds duplicates.
        /// </summary>
        public static void AddRtspSessionKey(List<uint> sessionKeyList)
        {
            if (sessionKeyList == null)
                return;

            lock (RtspSessionKeyList)
            {
                foreach (uint key in sessionKeyList)
                {
                    if(!RtspSessionKeyList.Contains(key))
                        RtspSessionKeyList.Add(key);
                }
            }
        }

        public static bool DeleteRtspSessionKey(uint rtspSessionKey)
        {
            lock (RtspSessionKeyList)
            {
                return RtspSessionKeyList.Remove(rtspSessionKey);
            }
        }
    }
}
