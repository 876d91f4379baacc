/*
 * Carries a list of devices as a BaseObject, each device being a component with the channels under
 * it. Both lists start empty rather than null, while component and channel start null.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels;
using mediaserver.weldelor.objects;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class DeviceInfoList : BaseObject
   {
        public List<DeviceInfo> lstDeviceInfo = new List<DeviceInfo>();
        public class DeviceInfo
        {
            public BaseComponent component;
            public List<ChannelInfo> lstChannelInfo = new List<ChannelInfo>();
        }
        public class ChannelInfo
        {
            public BaseChannel channel;
        }
    }

}
