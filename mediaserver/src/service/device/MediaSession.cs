using RENSATO.SSM.Libraries.DataStructure;
using mediaserver.weldelor.objects;
using System;

namespace mediaserver.service.device
{
    /// <summary>
    /// Per-media-ID state for one device stream: identity, frame sizes, sequence counters and the
    /// MediaAgent shared across multi-view use.
    /// </summary>
    public class MediaSession : IDisposable
    {
        public uint m_nMediaID = 0;
        public Guid m_ComponentUuid = Guid.Empty;

        /// <summary>
        /// Video component Uuid. AMS-56에서 AMS Debug Log버전 2.0.1.14부터 origin의 Uuid도 포함하도록 변경함.
        /// </summary>
        public Guid m_Uuid = Guid.Empty;

        /// <summary>
        /// Video component의 Video Profile Number
        /// </summary>
        public uint m_nVideoProfile = 0;

        /// <summary>
        /// Video component의 OID(Object ID). AMS-56에서 AMS Debug Log버전 2.0.1.14부터 추가함.
        /// </summary>
        public int[] m_aOID = new int[3];

        public STREAM_TYPE m_nStreamType = STREAM_TYPE.NONE;
        public uint m_nStatus = 0;
        public ushort m_nVideoSequence = 0;
        public ushort m_nAudioSequence = 0;

        /// <summary>
        /// Device에서 10초 이상 장비 동작이 끊겼다가 다시 수행될 때 Sequence 값이 직전 값보다 클 수 있다.
        /// 그런 경우면 연결 끊김 복구 후 I 프레임을 사용하면 되나 이러한 장비 재수행에 대한 명시적인 방법이 없다.
        /// 이를 감안해 장비에서 제공하는 Sequence number 외에 App에서 독자적으로 Sequence number를 제공한다.
        /// 이로써 Video sequence number는 Device에서 수신 시퀀스 번호를 독자적으로 관리하는 것으로 변경한다.
        /// 
        /// 문제가 있을 경우
        ///   1. App에서 계산할 수 있는 것을 고려해 장비의 재수행시에도 Sequence number가 reset되도록 한다.
        ///   2. 완전히 복구가 될 때까지 스트리밍을 중지한 후 I 프레임부터 다시 스트리밍을 시작한다.
        /// </summary>
        public uint m_nLastXnsVideoSequence = 0;

        public ushort m_nFrameCount = 0;
        public TimeZoneInfo2 m_TzInfo = null;
        public uint m_nFrameWidth = 0;
        public uint m_nFrameHeight = 0;

        /// <summary>
        /// Multi view로 같은 device의 같은 MID를 여러번 멀티캐스팅해도 문제가 발생하지 않도록 하기 위한 MediaAgent 참조 변수
        /// </summary>
        public media.MediaAgent m_MediaAgent = null;

        public MediaSession()
        {
        }

        private void release()
        {
        }

        /// <summary>
        /// Unreliable UDP에서 sequence가 틀리는 frame을 받았을 경우 그 다음 frame부터 그림이 깨진다.
        /// 그러므로 받은 frame의 sequence를 검사하여 non-key frame의 sequence가 직전 frame의 sequence 값보다 1 증가하지 않으면
        /// 깨진 화면을 보내지 않기 위해 false를 반환한다.
        /// </summary>
        /// <param name="is_key_frame"></param>
        /// <param name="reply_sequence"></param>
        /// <returns></returns>
        public bool isValidFrameSequence(bool is_key_frame, uint reply_sequence)
        {
            // A key frame always passes and restarts the sequence check from its own number.
            if (is_key_frame)
            {
                m_nFrameCount = 1;
                m_nLastXnsVideoSequence = reply_sequence;
                return true;
            }
            else
            {
                // The unsigned subtraction wraps. Last 41 and reply 42 gives 1 and passes;
                // 4294967295 then 0 also gives 1. A repeat or an older number wraps to a large
                // value and fails.
                if (reply_sequence - m_nLastXnsVideoSequence == 1)
                {
                    m_nLastXnsVideoSequence = reply_sequence;
                    return true;
                }
                else
                {
                    // The last sequence is not advanced here, so every later non-key frame fails
                    // too until the next key frame arrives.
                    return false;
                }
            }
        }

        #region IDisposable Support
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                release();
            }
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 위의 Dispose(bool disposing)에 정리 코드를 입력하십시오.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
