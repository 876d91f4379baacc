using System;
using System.Drawing;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure.Display;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Per-tile display state, one instance per screen tile, holding the camera identity, stream
    /// capabilities and live/playback flags. The PTZ and dual-stream checks below derive only from
    /// these fields.
    /// </summary>
    [Serializable]
    public class TileStatus
    {
        #region attribute
        public uint m_nScreenID;                //!< 타일이 위치한 스크린 ID
        public uint m_nTileID;                  //!< 타일 ID   
        public int m_nDispLevel;                //!< 연기 또는 코덱에 의해 타일에서 출력할 화질 레벨
        public bool m_bLocated;                 //!< 배치 여부
        public bool m_bVisible;                 //!< 화면 표시 여부
        public bool m_bFullScreen;              //!< FullScreen 여부
        public bool m_bSelect;                  //!< 채널 선택 여부
        public bool m_bPtzMenu;                 //!< Ptz Menu 표시 여부
        public bool m_bFlip;                    //!< align=viewup 속성을 갖는 채널을 입력받을 때 위아래 flip 여부
        public bool m_bVideoInfo;               //!< 미디어 정보 표시여부
        public bool m_bKeepAspectRatio;         //!< Aspect Ratio 유지 여부
        public bool m_bPTZautho;                //!<PTZ 지원 채널 여부
        public bool m_bFishEyeDewarpOn;         //!< FishEyeDewarp on/off
        public bool m_bCrop;                    //!< Crop기능 활성화 
        public bool m_bTimeSyncMode;            //!< 이벤트 검색 중 다른 멀티미디어를 동기화 시키는 모드인지 여부
        //caminfo
        public Guid m_CamUuid;                 //!< 채널의 DeviceID
        public uint m_nProfileHigh;             //!< Profile High
        public uint m_nProfileLow;              //!< Profile Low
        public uint m_nCurProfile;              //!< Current Profile
        public Guid m_DeviceUuid;              //!< 채널이 속한 장비 ID
        public uint m_nMediaID;                 //!< 채널을 서비스하는(promotion) 장비 ID
        public STREAM_TYPE m_nStreamType;       //!< 라이브/녹화 선언
        public int m_nImgWidth;                 //!< 이미지 가로 사이즈
        public int m_nImgHeight;                //!< 이미지 세로 사이즈
        public int m_nOutWidth;                 //!< 플레이어 윈도우 가로 사이즈
        public int m_nOutHeight;                //!< 플레이어 윈도우 세로 사이즈
        public PROFILE_TYPE m_nProfileType;         //!< 프로파일 타입
        public ENTITY_CAPABILITY m_nUnitCapV2;      //!< 채널의 능력기반값 
        public ENTITY_CAPABILITY2 m_nUnitCap2V1;    //!< 채널의 능력기반값 
        public PLAYBACK_CAP m_nPlayCapV2;           //!< 재생능력값
        public PLAYBACK_SPEED_CAP m_nPlaySpeedCapV2;        //!< 재생 속도능력값
        public PLAYBACK_SPEED_CAP m_nPlaySpeedSlowCapV2;    //!< 역방향 재생 속도능력값
        public PTZ_CAP_TYPE m_nPtzCapV2;            //!< PTZ 기능상황별 능력값
        public uint m_nResolutionCap;           //!< Profile에 대한 해상도 설정 가능값
        public uint m_nFrameRateCap;            //!< Profile에 대한 프레임율 설정 가능값
        public uint m_nQualityCap;              //!< Profile에 대한 화질 설정 가능값
        public CODEC_TYPE m_nVideoCodec;        //!< 비디오 압축방식
        public CODEC_TYPE m_nAudioCodec;        //!< 오디오 압축방식
        public ushort m_nVideoSequence;         //!< 비디오 프레임 번호
        public CODEC_TYPE m_nTalkCodec;         //!< 톡 오디오 압축방식
        public int m_nTalkSampleRate;           //!< 톡 오디오 샘플레이트
        public short m_nTalkBitsPerSample;      //!< 톡 오디오 샘플당 비트수
        public short m_nTalkChannel;            //!< 톡 오디오 채널 수
        public int m_nTalkFrameSize;            //!< 톡 오디오 프레임 크기
        public bool m_bMediaOpen;               //!< OpenMedia 수신 여부
        /// <summary>
        /// Set only by ResetMediaStatus(true). A full reset clears it, so the flag stays on until
        /// the tile is fully reset.
        /// </summary>
        public bool m_bFakeMediaClosed;         //!< 채널변경을 위해 미디어 연결 리셋모드인지 여부
        /// <summary>
        /// Zero means no open time was recorded. IsLiveDualStreamButVideoLossTimeout never reports
        /// a timeout while it is 0.
        /// </summary>
        public uint m_tMediaOpenTick;           //!< 미디어 오픈 후 경과시간 진단용 틱 값
        public bool m_bMediaRecved;             //!< 미디어 수신 여부
        public SYSTEM_TIME m_SyncPlaybackTime;         //!< 재생동기화:현재 시각 포맷팅 문자열
        public bool m_bSyncPlaybackMediaRecvedLock;    //!< 재생동기화: 타일마다 미디어 수신이 불안정한 경우 멀티미디어 재생동기화 락
        //tile include cam info
        public string m_strCamName = "";             //!< cam name
        public string m_strCamName2 = "";            //!< 채널 전체 경로 명칭 (통신사를 통한 LoadImage 시에만 사용됨 - 현재 캠이름을 포맷팅 해서 넣음)
        public string m_strCamNameExt = "";          //!< OSD 표시용 카메라명 (CamName2 상위경로 미포함)
        public string m_strFileName = "";            //!< 화면 로딩에 사용되는 파일명
        public int m_nTrackID = -1;                  //!< Auto Tracking을 위한 ID
        public bool m_bConnect;                 //!< Channel 연결 여부
        public bool m_bDisable;                 //!< 화면 출력 여부
        public bool m_bCameraOff;               //!< 채널 Camera Off 여부
        public bool m_bCovert;                  //!< 채널 Covert 여부
        public bool m_bVideoLoss;               //!< Video Loss 여부
        public bool m_bPanoramaErr;             //!< 파노라믹 코어 처리율 오버로드 여부
        public bool m_bPanoramaLayoutTile;      //!< 파노라믹 수평뷰 레이아웃 확장 타일
        public bool m_bDigitalSign;             //!< 디지털 서명 체크 여부 (공통)
        public bool m_bNoData;                  //!< 데이터 없음 여부
        public bool m_bPlaybackNoFrame;         //!< 재생 화면 없음 여부
        public bool m_bPlaybackEncrypted;       //!< 재생 소스가 암호화됨 여부
        public bool m_bNoRight;                 //!< 접근권한 없음 여부
        public bool m_bUserFull;                //!< 사용자 최대 접근 채널 여부
        public LOG_TYPE m_nEventStatus;         //!< Event 종류
        public bool m_bRecord;                  //!< 톡앤리드 녹화 상태
        public bool m_bRecordStopNotify;        //!< 레코드 중지 메시지가 도착했는지 여부
        public bool m_bDeviceRecord;            //!< 장비단 녹화 상태 (장비단 녹화 작동 중)(IW-50185 062. [NVR 개선포팅] 녹화 for Vidos)
        public bool m_bATCEnable;               //!< ATC Enable 여부
        public bool m_bSpeaker;                 //!< 스피커 On/Off 여부
        public bool m_bSSLCert;                 //!< SSL 인증서 유효 여부
        public bool m_bTalkSpeaker;             //!< 톡인리드 스피커 On/Off status (톡인리드에서만 사용하는 붉은색 스피커 On/Off status)
        public uint m_tTalkReceivedTick;        //!< 톡인리드 스피커 ON status를 결정하기 위한 마지막 채널의 오디오 receive tick
        public bool m_bAudioReq;                //!< AudioReq 보내었는지 여부
        public bool m_bMic;                     //!< 마이크 On/Off 여부
        public bool m_bDigitalZoom;             //!< Digital Zoom 여부
        public bool m_bRealSize;                //!< 1:1 비율로 Rendering 여부  
        public bool m_bTemperatureDetect;       //!< 온도 감지 활성화 여부
        public bool m_bEnableOnScreenPtz;       // ON/OFF Screen PTZ 사용 여부
        public bool m_bIsPtzMoving;             // Ptz 동작 여부
        public bool m_bIsContinousPtzMoving;    // Ptz 연속 동작 여부
        public bool m_bIsAreaZooming;           // Ptz Area Zoom 동작 여부
        public bool m_bNeedToResetVideoSetting; // Video Loss (연결 끊김)으로 인해서 초기화가 필요한 상태 여부 (Speaker, Mike, MetaData 등)
        public bool m_bIVRuleInfo;              // IVRule 모션정보 보여주기 여부
        public bool m_bMotionGrid;              // IVRule '모션 정보' 활성화 조건으로 추가 (모션 정보(Motion Information) 사용자 만족도 개선.  2021.03.28_0237)
        public bool m_bEnableAnprGateOpen;      // Gate Open 기능 활성화 여부
        public bool m_bForceLowProfile;         // 서브PC SDK의 영상모드 연결 시 Fast 동작 타일순위(기본 10개)를 넘어가는 타일의 저화질 강제선언 Flag
        public bool m_bSkipDecoding;            // Decoding 건너뛰기 Flag(현재 Fisheye 4K Playback 전용)
        public bool m_bSkipGetVideo;            // GetVideoFrame 건너뛰기 Flag (현재 Fisheye 4K Playback 전용)
        public bool m_bSmartMaskTracing;        // Smart Mask Event Tracing Flag (Mask Id가 -1이 아닌 경우 true)
        public bool m_bOSD = true;              //!< OSD 표시 여부
        /// <summary>
        /// Both reset paths put this back to 100, including a fake close.
        /// </summary>
        public int m_nVolume = 100;             //!< 볼륨 사이즈   

        public int m_nPbSpeed;              //!< 재생속도
        public MEDIA_CONTROL m_nPbCtrl;     //!< 재생 제어 플래그
        /// <summary>
        /// A ratio of 1.0 means no digital zoom. Full reset and ResetVideoSetting restore it.
        /// </summary>
        public float m_fDzRatio = 1.0f;     //!< Digital Zoom 비율
        public bool m_bPbFaskSeeking;       //!< ! 최적화 동영상 재생화면 고속 재생컨트롤 추가.
        public Guid m_PlaybackSessionID = Guid.Empty;    //!< 녹화 재생 Session ID
        /// <summary>
        /// Both ATC values start at 50, and a full reset restores 50.
        /// </summary>
        public int m_nBrightness = 50;      //!< ATC 밝기
        public int m_nContrast = 50;        //!< ATC 대비
        public CAMERA_SUBTYPE m_nCameraType;    //!< 카메라 타입
        public CAMERA_INSTALL_TYPE m_nInstType; //!< 카메라 설치 타입
        public Color m_color_EventColor = Color.White;  //!< 이벤트 발생을 표시할 테두리 색깔
        public CHANNEL_SUB_TYPE m_nChannelSubType;  //!< 채널 세부 타입
        public uint m_nLensType;            //!< 렌즈 타입
        public bool m_bEventLineBlink;      //!< 이벤트 테두리 점멸 여부
        public bool m_bSaveProfile;         //!< 화면크기 기억 여부 (DView V2 개발번호 113 표준 멀티뷰 화면비 유지 개선)
        public PTZ_INSTALL_TYPE m_nPtzInstType = PTZ_INSTALL_TYPE.WALL; //!< PTZ 기능 동작 구분 (벽걸이, 천장)
        public USER_CAP m_nUserCap;         //!<사용자 PTZ권한
        public uint m_nDewarpViewMode;      //!< Dewarp Live Vide Mode
        public bool m_bEnableFisheye;       //!< Immervion Dewarp Filter Action 활성화 (Enable 되면 V1 RulaEngine으로 메시지 Routing)
        /// <summary>
        /// Fixed at six entries. The reset loop clears by Length, so resizing here is enough for
        /// the reset.
        /// </summary>
        public bool[] m_lstAuxOnOff = new bool[6];   //!< AUX On/Off 플래그 (14.01.02.5322)
        public TRANSCODER_PROFILE_TYPE m_nTranscoderProfile;   //!< 트랜스코더 프로파일
        public string m_strRPLNumber = "";    //!< 에스코트 현장스테이션 RPL번호
        public ENTITY_CAPABILITY m_nProfileCap; //!< 트랜스코더 프로파일 지원 여부 (데이터 구조 개선 Task)
        public string m_strPassword = "";      //!< 플랫폼 연동 프로토콜 비밀번호
        public CAMERA_VIEW_MODE m_nCameraViewMode;  //!< 카메라 ViewMode
        public uint m_nFisheyeViewModeIndex;    //!< Mac os X Universal용 멀티뷰레이아웃 (3 x 3 paging) 때문에 현재 채널의 레이아웃에서의 순서를 기억
        /// <summary>
        /// Cleared by a full reset and by ResetVideoSetting, but not by a fake close. While it is
        /// true, the video-loss timeout check always returns false.
        /// </summary>
        public bool m_bRetryOnceForVideoLoss;   //!< DualStream 모드에서 Low Profile로 Live를 연속과 반복을 막는 flag

        #endregion

        public TileStatus()
        {
        }

        /// <summary>
        /// Shallow copy. Value fields and strings are independent, but m_lstAuxOnOff is the same
        /// array in both objects, so an AUX change on either one shows in the other.
        /// </summary>
        public TileStatus Copy()
        {
            TileStatus obj = (TileStatus)MemberwiseClone();
            return obj;
        }

        //clear all datas by using user UI action or fake media close
        public void ResetMediaStatus(bool bFake)
        {
            if (bFake == true)
            {
                // Nothing else in the media-info or live-status groups is touched here, so the
                // channel's identity survives the close.
                m_bFakeMediaClosed = true;
            }
            else
            {
                m_bFakeMediaClosed = false;

                //media info
                m_strCamName = "";
                m_strCamName2 = "";
                m_strCamNameExt = "";
                m_strFileName = "";
                m_CamUuid = Guid.Empty;
                m_nProfileHigh = 0;
                m_nProfileLow = 0;
                m_nCurProfile = 0;
                m_DeviceUuid = Guid.Empty;
                m_nStreamType = STREAM_TYPE.NONE;
                m_nImgWidth = 0;
                m_nImgHeight = 0;
                m_nOutWidth = 0;
                m_nOutHeight = 0;

                m_nUnitCapV2 = ENTITY_CAPABILITY.NONE;
                m_nUnitCap2V1 = ENTITY_CAPABILITY2.NONE;
                m_nPlayCapV2 = PLAYBACK_CAP.NONE;
                m_nPlaySpeedCapV2 = PLAYBACK_SPEED_CAP.NONE;
                m_nPtzCapV2 = PTZ_CAP_TYPE.NONE;
                m_nResolutionCap = 0;
                m_nFrameRateCap = 0;
                m_nQualityCap = 0;

                //open request result info
                m_nTrackID = -1;
                m_bMediaOpen = false;

                //live status
                m_bConnect = false;
                m_bDisable = false;
                m_bCameraOff = false;
                m_bCovert = false;
                m_bNoData = false;
                m_bPlaybackNoFrame = false;
                m_bPlaybackEncrypted = false;
                m_bPTZautho = false;
                m_bSpeaker = false;
                m_bTalkSpeaker = false;
                m_tTalkReceivedTick = 0;
                m_bAudioReq = false;
                m_bMic = false;
                m_bFlip = false;
                m_bKeepAspectRatio = false;
                m_nCameraType = CAMERA_SUBTYPE.NONE;
                m_nInstType = CAMERA_INSTALL_TYPE.NONE;
                m_nLensType = 0;
                m_bEventLineBlink = false;
                m_strRPLNumber = "";
                m_strPassword = "";
                m_bPanoramaLayoutTile = false;
                m_bDigitalSign = false;
                m_bSaveProfile = false;
                m_nTranscoderProfile = TRANSCODER_PROFILE_TYPE.NONE;
                m_nProfileCap = ENTITY_CAPABILITY.NONE;
                m_bFishEyeDewarpOn = false;
                m_nCameraViewMode = CAMERA_VIEW_MODE.UNKNOWN;
                m_nFisheyeViewModeIndex = 0;
                m_nUserCap = USER_CAP.NONE;
                m_nDewarpViewMode = 0;

                //실시간 다채널 기능 미지원 기능 확장 Task (MaxChannel 제한)
                m_nProfileType = PROFILE_TYPE.NONE;
                // Writes the backing field directly. The name is cleared only on a full reset.
                posName = String.Empty;

                // Cleared in place rather than replaced, so any Copy() taken earlier sees the AUX
                // flags cleared as well.
                for (int i = 0; i < m_lstAuxOnOff.Length; i++)
                {
                    m_lstAuxOnOff[i] = false;
                }

                //recv
                m_bMediaRecved = false;

                //start time for sync-playback
                m_bTimeSyncMode = false;
                m_PlaybackSessionID = Guid.Empty;
                m_bSyncPlaybackMediaRecvedLock = false;
                m_SyncPlaybackTime = new SYSTEM_TIME(); //!< 녹화 재생 시간

                //replay status
                m_fDzRatio = 1.0f;
                m_bDigitalZoom = false;
                m_bRealSize = false;
                m_nEventStatus = LOG_TYPE.NONE;

                //server status
                m_bSSLCert = false;

                //ATC
                m_nBrightness = 50;
                m_nContrast = 50;

                //PBPlay
                m_nPbSpeed = 0;

                // Video Loss Timeout 진단 Flag 초기화
                m_bRetryOnceForVideoLoss = false;
            }

            //common status
            m_bForceLowProfile = false;
            m_bIVRuleInfo = false;
            m_bMotionGrid = false;
            m_bRecord = false;
            m_bDeviceRecord = false;
            m_bVideoLoss = false;
            m_bPanoramaErr = false;
            m_bNoRight = false;
            m_bUserFull = false;
            m_bATCEnable = false;
            m_bRecordStopNotify = false;
            m_bTemperatureDetect = false;
            m_bEnableOnScreenPtz = false;
            m_bEnableAnprGateOpen = false;
            m_bIsPtzMoving = false;
            m_bIsContinousPtzMoving = false;
            m_bIsAreaZooming = false;
            m_nPbCtrl = MEDIA_CONTROL.STOP;
            m_bPbFaskSeeking = false;
            m_nMediaID = 0;
            m_bCrop = false;
            m_nVolume = 100;
            m_nVideoSequence = 0;
            m_bNeedToResetVideoSetting = false;
            m_bSkipDecoding = false;
            m_bSkipGetVideo = false;
            m_bSmartMaskTracing = false;
        }

        /// <summary>
        /// Resets only the audio, flip, zoom and event state that a video loss invalidates.
        /// Clearing m_bNeedToResetVideoSetting means it does its work once per time the flag is
        /// raised.
        /// </summary>
        public void ResetVideoSetting()
        {
            m_bSpeaker = false;
            m_bTalkSpeaker = false;
            m_bFlip = false;
            m_bMic = false;
            m_fDzRatio = 1.0f;
            m_bDigitalZoom = false;
            m_bRealSize = false;
            m_nEventStatus = LOG_TYPE.NONE;
            m_bNeedToResetVideoSetting = false;

            // Video Loss Timeout 진단 Flag 초기화
            m_bRetryOnceForVideoLoss = false;
        }

        /// <summary>
        /// Wraps the private posName. ResetMediaStatus(false) bypasses this setter and assigns the
        /// field.
        /// </summary>
        public string PosName
        {
            get
            {
                return posName;
            }
            set
            {
                this.posName = value;
            }
        }

        /// <summary>
        /// Fisheye Channel에서만 유효
        /// Ptz버튼이 Software Ptz인지 알려주는 변수
        /// </summary>
        public bool IsSwPtz
        {
            get
            {
                if (IsPtz && m_bFishEyeDewarpOn == true)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// Two routes. Fisheye/Immervision tiles with dewarp on count without any user PTZ right or
        /// live stream. Other tiles need USER_CAP.PTZ, plus either hardware PTZ on a live stream or
        /// the digital PTZ profile capability.
        /// </summary>
        public bool IsPtz
        {
            get 
            {
                // IMMERVISION off
                //20150623 하드웨어 PTZ와 소프트웨어 PTZ는 배타적관계이므로 ESC가 Filter키의 PTZ햇다가 ON도중 해제하면 Hardwrae PTZ를
                //켜기 위해서는 Filter PTZ for immervision KEY에 대한 OFF가 우선되는게 좋다고한다.
                if (m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 || m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 ||
                    m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010 || m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_IMMERVISION)
                {
                    // A dewarp view mode of 2 never counts as PTZ, even with dewarp on.
                    if (m_bFishEyeDewarpOn == true && m_nDewarpViewMode != 2)
                    {
                        return true;
                    }
                }
                if ((m_nUserCap & USER_CAP.PTZ) == USER_CAP.PTZ)
                {
                    // Hardware PTZ needs a live stream, a non-fisheye subtype, the PTZ_CONTROL
                    // capability, and at least one of pan, tilt or zoom.
                    if (m_nStreamType == STREAM_TYPE.LIVE && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 &&
                            m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_IMMERVISION
                        && (m_nUnitCapV2 & ENTITY_CAPABILITY.PTZ_CONTROL) == ENTITY_CAPABILITY.PTZ_CONTROL
                        && ((m_nPtzCapV2 & PTZ_CAP_TYPE.PAN) == PTZ_CAP_TYPE.PAN || (m_nPtzCapV2 & PTZ_CAP_TYPE.TILT) == PTZ_CAP_TYPE.TILT
                            || (m_nPtzCapV2 & PTZ_CAP_TYPE.ZOOM) == PTZ_CAP_TYPE.ZOOM))
                    {
                        return true;
                    }
                    // This branch checks neither the stream type nor the subtype. A playback tile,
                    // or a fisheye tile with dewarp off, still counts if the profile has digital
                    // PTZ.
                    if ((m_nProfileCap & ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE) == ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE)
                    {
                        return true;
                    }
                }
                return false; 
            }
        }

        /// <summary>
        /// Same rules as IsPtz, except zoom alone is not enough. A zoom-only live camera is IsPtz
        /// but not IsPanTilt.
        /// </summary>
        public bool IsPanTilt
        {
            get
            {
                // IMMERVISION off
                if (m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 || m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 ||
                    m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010 || m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_IMMERVISION)
                {
                    if (m_bFishEyeDewarpOn == true && m_nDewarpViewMode != 2)
                    {
                        return true;
                    }
                }
                if ((m_nUserCap & USER_CAP.PTZ) == USER_CAP.PTZ)
                {
                    if (m_nStreamType == STREAM_TYPE.LIVE && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 &&
                            m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_IMMERVISION
                        && (m_nUnitCapV2 & ENTITY_CAPABILITY.PTZ_CONTROL) == ENTITY_CAPABILITY.PTZ_CONTROL
                        && ((m_nPtzCapV2 & PTZ_CAP_TYPE.PAN) == PTZ_CAP_TYPE.PAN || (m_nPtzCapV2 & PTZ_CAP_TYPE.TILT) == PTZ_CAP_TYPE.TILT))
                    {
                        return true;
                    }
                    if ((m_nProfileCap & ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE) == ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Has no fisheye route and no digital-profile route. It needs live, the user PTZ right, a
        /// non-fisheye subtype, and power zoom or area zoom. PTZ_CONTROL is not required.
        /// </summary>
        public bool IsAdvancedPtz
        {
            get
            {
                if (m_nStreamType == STREAM_TYPE.LIVE && (m_nUserCap & USER_CAP.PTZ) == USER_CAP.PTZ && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 &&
                        m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010 && m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_IMMERVISION
                        && ((m_nPtzCapV2 & PTZ_CAP_TYPE.POWER_ZOOM) == PTZ_CAP_TYPE.POWER_ZOOM || (m_nPtzCapV2 & PTZ_CAP_TYPE.AREA_ZOOM) == PTZ_CAP_TYPE.AREA_ZOOM))
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// Depends only on m_bEnableFisheye, not on the subtype or m_bFishEyeDewarpOn.
        /// </summary>
        public bool CheckEnableFilter()
        {
            if (this.m_bEnableFisheye)
            {
                return true;
            }
            return false;
        }


        public bool IsLiveOnlyChannel
        {
            get
            {
                // The LICENSE_DEACTIVATE capability bit alone decides live-only.
                return (this.m_nUnitCapV2 & ENTITY_CAPABILITY.LICENSE_DEACTIVATE) == ENTITY_CAPABILITY.LICENSE_DEACTIVATE;
            }
        }

        public bool SupportStreammingMetaImage
        {
            get
            {
                if ((this.m_nUnitCap2V1 & ENTITY_CAPABILITY2.STREAMING_META_IMAGE_TRANSFER) == ENTITY_CAPABILITY2.STREAMING_META_IMAGE_TRANSFER)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// True only for open live media with two distinct, non-zero profiles. For example, high 1
        /// / low 2 qualifies, while 1/0 and 2/2 do not.
        /// </summary>
        public bool IsLiveDualStream
        {
            get
            {
                if (m_bMediaOpen && m_nStreamType == STREAM_TYPE.LIVE)
                {
                    //Dual Profile 운영
                    if (m_nProfileHigh != m_nProfileLow && (m_nProfileHigh * m_nProfileLow) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reports a stalled dual-stream live tile. Media must be open and live, with two profiles,
        /// the current profile one of them, and no retry already taken. Video loss must be flagged,
        /// nothing received yet, and more than 5000 ms elapsed since the open tick. For example,
        /// open tick 10000 and now 15001 gives 5001, which is true; exactly 5000 is false.
        /// </summary>
        public bool IsLiveDualStreamButVideoLossTimeout(uint nowTick)
        {
            if (m_bMediaOpen && m_nStreamType == STREAM_TYPE.LIVE)
            {
                //Dual Profile 운영
                if (m_nProfileHigh != m_nProfileLow && (m_nProfileHigh * m_nProfileLow) != 0)
                {
                    // High Profile / Low Profile이 동시에 Live요청된 상태 (강제 순위 밖 채널 선언이거나 User에 의해서 순차 재생 타일로 묶여있는 타일)
                    if ((m_nCurProfile == m_nProfileHigh || m_nCurProfile == m_nProfileLow) && m_bRetryOnceForVideoLoss == false)
                    {
                        // Live 상태로 들어간 이후 가장 마지막에 수신 받은 Meta Info 기준 5000ms 초과한 상태
                        if (m_bVideoLoss == true && m_bMediaRecved == false && m_tMediaOpenTick != 0 && Win32API.GetTickDiff(m_tMediaOpenTick, nowTick) > 5000)
                        {
                            return true;
                        }
                    }                        
                }
            }
            return false;
        }
        #region private variable
        /// <summary>
        /// Backing field for PosName. It starts empty, not null.
        /// </summary>
        private string posName = String.Empty;
        #endregion
    }
}
