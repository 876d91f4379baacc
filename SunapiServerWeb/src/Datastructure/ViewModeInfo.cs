/*
 * Holds each channel's view modes and renders one CRLF-terminated
 * "Channel.N.ViewMode.M.Type=value" line per view. It walks channels and then their views in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class ViewModeInfo : ISunapiResponse
    {
        public List<ViewMode> ViewModes = new List<ViewMode>();
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(ViewMode viewMode in ViewModes)
            {
                foreach(ViewInfo view in viewMode.Views)
                {
                    // Example: channel 2 holding view mode 0 of type Quad writes
                    // "Channel.2.ViewMode.0.Type=Quad".
                    sb.AppendFormat("Channel.{0}.ViewMode.{1}.Type={2}\r\n", viewMode.Channel, view.ViewMode, view.Type);
                }
            }
            return sb.ToString();
        }
    }
    public class ViewMode
    {
        public int Channel;
        public List<ViewInfo> Views = new List<ViewInfo>();
    }

    public class ViewInfo
    {
        public int ViewMode;
        public string Type;
    }
}
