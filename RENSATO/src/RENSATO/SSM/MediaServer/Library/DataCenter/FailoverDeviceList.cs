/*
 * Carries failover device data as a BaseObject: a list of recorders, each holding its component
 * and its own channel list, plus a separate top-level channel list. Both constructors create their
 * lists empty, while the recorder component field starts null.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using mediaserver.weldelor.objects;
using System.Collections.Generic;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    public class FailoverDeviceList : BaseObject
    {
        public List<RecorderInfo> lstRecorderInfo;
        public List<BaseChannel> channels;
        public FailoverDeviceList()
        {
            lstRecorderInfo = new List<RecorderInfo>();
            channels = new List<BaseChannel>();
        }
        public class RecorderInfo
        {
            public BaseComponent recorder;
            public List<BaseChannel> channels;
            public RecorderInfo()
            {
                channels = new List<BaseChannel>();
            }
        }
    }

}
