/*
 * Carries one PTZ command: an action, rectangle and point coordinates, speed, pan-tilt-zoom
 * values, camera type and view settings, a list of stored positions and a list of session IDs.
 * ListItem is one stored position. MakeFisheyeHomePositionList is a static helper that builds a
 * list of ListItem home positions from a channel sub-type flag set. Its result has the same type
 * as m_lstItem.
 */
using System;
using System.Collections.Generic;



using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PtzCtrl : BaseCommand
    {
        [Serializable]
        public class ListItem
        {
            /// <summary>
            /// Keeps a parameterless way to create an item, which declaring the six-argument
            /// constructor would otherwise remove. An item built this way has zero fields and an
            /// empty name.
            /// </summary>
            public ListItem()
            {
            }

            /// <summary>
            /// The argument order is index, name, pan, tilt, zoom, subview index, which differs
            /// from the field order. MakeFisheyeHomePositionList depends on this order.
            /// </summary>
            public ListItem(uint index, string name, float pan, float tilt, float zoom, uint subviewIndex)
            {
                this.m_nIndex = index;
                this.m_strName = name;
                this.m_fPan = pan;
                this.m_fTilt = tilt;
                this.m_fZoom = zoom;
                this.m_nSubViewIndex = subviewIndex;
            }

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
            [JsonProperty("Name")]
            public string m_strName = "";
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Command")]
        public PTZ_COMMAND m_nCommand;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Action")]
        public PTZ_ACTION m_nAction;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X1")]
        public int m_nX1;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y1")]
        public int m_nY1;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X2")]
        public int m_nX2;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y2")]
        public int m_nY2;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("X")]
        public int m_nX;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Y")]
        public int m_nY;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Z")]
        public int m_nZ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("History")]
        public int m_nHistory;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Speed")]
        public int m_nSpeed;

        /// <summary>
        /// These are floats, while X, Y and Z above are ints. Both sets exist side by side and
        /// default to zero.
        /// </summary>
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
        /// Defaults to WALL, while m_nCamInstType keeps its enum's default value.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PtzInstallType")]
        public PTZ_INSTALL_TYPE m_nCamInstTypeV2 = PTZ_INSTALL_TYPE.WALL;

        /// <summary>
        /// Created empty. Session IDs keep insertion order, and duplicates are not removed.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SessionIDList")]
        public List<uint> m_lstSessID = new List<uint>();

        /// <summary>
        /// Builds a new list on each call. Each check (type &amp; flag) == flag needs every bit of
        /// that flag set. Branches are tested in order, so a value that has both the 7010 and 9010
        /// flags gets the four-item list. A value that matches no branch returns an empty list, not
        /// null.
        /// </summary>
        public static List<ListItem> MakeFisheyeHomePositionList(CHANNEL_SUB_TYPE fisheyeType)
        {
            List<ListItem> posList = new List<ListItem>();

            if ((fisheyeType & CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010) == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010
                || (fisheyeType & CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010) == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010
                )
            {
                // Example for the 7010 or 8010 type: subview 0 gets pan 0.5, tilt 0.5 and zoom 1.
                // Subviews 1 to 3 get pan 0.25, 0.5 and 0.75 with zoom 1.66. Every item has index
                // 0 and the name HomePosition.
                posList.Add(new ListItem(0, "HomePosition", 0.5f, 0.5f, 1f, 0));
                posList.Add(new ListItem(0, "HomePosition", 0.25f, 0.5f, 1.66f, 1));
                posList.Add(new ListItem(0, "HomePosition", 0.5f, 0.5f, 1.66f, 2));
                posList.Add(new ListItem(0, "HomePosition", 0.75f, 0.5f, 1.66f, 3));
            }
            else if ((fisheyeType & CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010) == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010)
            {
                // Three items, all with tilt 0.5 and zoom 1. Pan runs 0, 0.67 and 0.33 for
                // subviews 0, 1 and 2, so pan does not rise with the subview index.
                posList.Add(new ListItem(0, "HomePosition", 0f, 0.5f, 1f, 0));
                posList.Add(new ListItem(0, "HomePosition", 0.67f, 0.5f, 1f, 1));
                posList.Add(new ListItem(0, "HomePosition", 0.33f, 0.5f, 1f, 2));
            }
            else if ((fisheyeType & CHANNEL_SUB_TYPE.CAMERA_IMMERVISION) == CHANNEL_SUB_TYPE.CAMERA_IMMERVISION)
            {
                // Four items with whole-number values rather than fractions: tilt 45 and zoom 100
                // for all of them, and pan 0, 90, 270 and 180 for subviews 0 to 3.
                posList.Add(new ListItem(0, "HomePosition", 0f, 45f, 100f, 0));
                posList.Add(new ListItem(0, "HomePosition", 90f, 45f, 100f, 1));
                posList.Add(new ListItem(0, "HomePosition", 270f, 45f, 100f, 2));
                posList.Add(new ListItem(0, "HomePosition", 180f, 45f, 100f, 3));
            }

            return posList;
        }
    }
}
