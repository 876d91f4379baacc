/*
 * Holds per-channel fisheye lens model and camera position. Each OverlayInfo renders as two
 * CRLF-terminated lines under "Channel.N.", LensModel first and then CameraPosition, and null
 * strings print as empty values.
 */
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class FisheyeLensInfo : ISunapiResponse
    {
        public List<OverlayInfo> Overlay = new List<OverlayInfo>();
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(var overlay in Overlay)
            {
                sb.AppendFormat("Channel.{0}.LensModel={1}\r\n", overlay.Channel, overlay.LensModel);
                sb.AppendFormat("Channel.{0}.CameraPosition={1}\r\n", overlay.Channel, overlay.CameraPosition);
            }
            return sb.ToString();
        }
    }

    public class OverlayInfo
    {
        public int Channel;
        public string LensModel;
        public string CameraPosition;
    }
}
