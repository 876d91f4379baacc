using System;
using mediaserver.recorder;
using mediaserver.weldelor.objects;

namespace mediaserver.service.device
{
    /// <summary>
    /// Kind of a queued DeviceCommand. The Set*Cmd methods and the queue's reader (DoMediaRequestList)
    /// name the same commands differently; each pair is one value.
    /// </summary>
    public enum CMD_TYPE
    {
        NONE = 0,
        CMD_OPEN_MEDIA,
        CMD_CLOSE_MEDIA_OBJ,
        CMD_CLOSE_MEDIA_CLIENT,
        CMD_CLOSE_MEDIA_RECORD,
        CMD_OPEN_MEDIA_REOPEN,
        CMD_OPEN_METADATA,
        CMD_CLOSE_METADATA,
        CMD_CONTROL_MEDIA,

        REOPEN = CMD_OPEN_MEDIA_REOPEN,
        CLOSE = CMD_CLOSE_MEDIA_CLIENT,
        OPEN_METADATA = CMD_OPEN_METADATA,
        CLOSE_MATADATA = CMD_CLOSE_METADATA,
    }

    /// <summary>A search held open on a device connection (one per connection).</summary>
    public class SearchToken
    {
        public uint m_nCnxID;
        public uint m_nSessID;

        public SearchToken(uint cnxID, uint sessID)
        {
            m_nCnxID = cnxID;
            m_nSessID = sessID;
        }
    }

    /// <summary>A device event kept back per OID until it can be handled.</summary>
    public class XnsEventObject
    {
        public string m_strOID;
        public uint m_nEventType;
        public ulong m_nUtcSec;
    }

    /// <summary>What the device sessions and the media center ask of their device center.</summary>
    public unsafe interface IDeviceCenter
    {
        void ARBStatusChanged(BdNode* channelId, medis_arb_status_e status, long time);
        int Req_MediaClose(RequestObj reqObj);
    }
}

namespace mediaserver.service.device
{
    using RENSATO.SSM.Libraries.DataStructure.IManager;

    public partial class DeviceCommand
    {
        public unsafe void SetOpenMediaCmd(xns_request_tag* xnsRequest, RequestObj reqObj, bool isRequestOnXNS, bool useDeviceTime, DeleOnResponse onClientResponse)
        {
            CmdType = CMD_TYPE.CMD_OPEN_MEDIA;
            pXnsRequest = xnsRequest;
            ReqObj = reqObj;
            IsRequestOnXNS = isRequestOnXNS;
            UseDeviceTime = useDeviceTime;
            OnClientResponse = onClientResponse;
        }

        public unsafe void SetCloseMediaCmd(xns_request_tag* xnsRequest, RequestObj reqObj, bool isRequestOnXNS, DeleOnEvent onClientEvent)
        {
            CmdType = CMD_TYPE.CMD_CLOSE_MEDIA_OBJ;
            pXnsRequest = xnsRequest;
            ReqObj = reqObj;
            IsRequestOnXNS = isRequestOnXNS;
            OnClientEvent = onClientEvent;
        }

        public unsafe void SetControlMediaCmd(xns_request_tag* xnsRequest, RequestObj reqObj, bool isRequestOnXNS)
        {
            CmdType = CMD_TYPE.CMD_CONTROL_MEDIA;
            pXnsRequest = xnsRequest;
            ReqObj = reqObj;
            IsRequestOnXNS = isRequestOnXNS;
        }
    }
}
