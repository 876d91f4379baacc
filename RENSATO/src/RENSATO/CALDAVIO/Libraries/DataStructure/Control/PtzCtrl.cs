/*
 * Carries one PTZ command and action with everything a handler may read. That covers the drag
 * start and end points, front-end computed x, y and z values, speed, pan, tilt and zoom, and
 * channel and camera install types. It also holds profile and view indexes, a list of named
 * positions and a list of session IDs. Each public field has a JsonProperty name, some differing
 * from the field name. A private tick count taken when the object is built is exposed read-only
 * through CreateTick.
 */
using RENSATO.CALDAVIO.Libraries.DataStructure.Channels;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class PtzCtrl : mediaserver.weldelor.objects.BaseObject
    {
        // Command
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Command")]
        public PTZ_COMMAND m_nCommand;

        // Action
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Action")]
        public PTZ_ACTION m_nAction;

        // 첫번째로 클릭한 x, y값
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X1")]
        public int m_nX1;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y1")]
        public int m_nY1;

        // 마우스를 끌었다가 MouseUp한 위치의 x, y 값
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X2")]
        public int m_nX2;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y2")]
        public int m_nY2;

        // Pan, Tilt, Zoom 값 와는 별개로 프론트에서 계산한 x, y, z값들
        // 좌표로 보내는 실제 프로토콜에서 패킷 전송할 때, 이 값을 추가로 같이 보냄
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X")]
        public int m_nX;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y")]
        public int m_nY;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Z")]
        public int m_nZ;

        // 구조체 생성 시간
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("History")]
        public int m_nHistory;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Speed")]
        public int m_nSpeed;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Pan")]
        public float m_fPan;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Tilt")]
        public float m_fTilt;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Zoom")]
        public float m_fZoom;

        /// <summary>
        /// These serialize as "ChannelSubType" and "CameraInstallType", not under their field
        /// names.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ChannelSubType")]
        public CHANNEL_SUB_TYPE m_nChSubType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CameraInstallType")]
        public CAMERA_INSTALL_TYPE m_nCamInstType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public ushort m_nProfile;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SubViewIndex")]
        public uint m_nSubViewIndex;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ViewModeType")]
        public uint m_nViewModeType;


        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ItemList")]
        public List<ListItem> m_lstItem = new List<ListItem>();

        /// <summary>
        /// A second install type field, independent of m_nCamInstType above, so setting one does
        /// not change the other. It defaults to WALL and serializes as "PtzInstallType".
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PtzInstallType")]
        public PTZ_INSTALL_TYPE m_nCamInstTypeV2 = PTZ_INSTALL_TYPE.WALL;

        /// <summary>
        /// Starts as an empty list of session IDs.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SessionIDList")]
        public List<uint> m_lstSessID = new List<uint>();
        /// <summary>
        /// The field initializer runs for each new instance before the constructor body, so this
        /// records when the object was built. It is private with no setter, so it never changes
        /// afterward. Being a uint, elapsed time taken by unchecked subtraction stays correct
        /// across a rollover, e.g. 5 - 4294967291 gives 10.
        /// </summary>
        private uint m_nCreateTick = Win32API.GetTickCount();
        public PtzCtrl() : base(ObjectType.COMMAND)
        {
        }

        /// <summary>
        /// Read-only view of m_nCreateTick.
        /// </summary>
        public uint CreateTick
        {
            get { return m_nCreateTick; }
        }

        /// <summary>
        /// One named position with an index, pan, tilt, zoom and view settings; its name starts
        /// empty, not null.
        /// </summary>
        [Serializable]
        public class ListItem
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Index")]
            public uint m_nIndex;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Pan")]
            public float m_fPan;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Tilt")]
            public float m_fTilt;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Zoom")]
            public float m_fZoom;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("SubViewIndex")]
            public uint m_nSubViewIndex;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ViewModeType")]
            public uint m_nViewModeType;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Name")]
            public string m_strName = "";
        }
    }
}
