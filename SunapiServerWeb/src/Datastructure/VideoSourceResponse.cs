/*
 * Holds per-channel video source names and states and renders two CRLF-terminated lines per
 * channel, Name first and then State.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class VideoSourceResponse: ISunapiResponse
    {
        public List<VideoSource> VideoSources = new List<VideoSource>();
        public class VideoSource
        {
            public int Channel;
            public String Name;
            public String State;
        }

        /// <summary>
        /// Numbered from On = 0 through Deactive = 5, while VideoSource.State itself is a string.
        /// </summary>
        public enum VIDEO_SOURCE_STATE
        {
            On = 0, Off, Covert1, Covert2, VideoLoss, Deactive
        }

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (VideoSource videoSource in VideoSources)
            {
                sb.AppendFormat("Channel.{0}.Name={1}\r\n", videoSource.Channel, videoSource.Name);
                // State must be non-null because ToString is called on it directly; a null Name
                // just prints as empty.
                sb.AppendFormat("Channel.{0}.State={1}\r\n", videoSource.Channel, videoSource.State.ToString());
            }
            return sb.ToString();
        }
    }
}
