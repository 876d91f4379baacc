using System;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.SystemService
{
    /// <summary>
    /// Members the other SystemService pieces call and no piece defines (README): written from
    /// their callers and the comments beside them.
    /// </summary>
    public partial class SystemService : BaseMan
    {
        // Time-record search of live/recorded streams: answered by the recorder side.
        private int Req_SearchTimeRecord(ref RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MAN_TYPE_RECORDER);
        }

        // Remote-backup time records and events are asked from the media gateway that holds them.
        private int Req_GetTimeRecordRemote(ref RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }

        private int SearchEventRemote(ref RequestObj ReqObj)
        {
            return RequestEx(ref ReqObj, MAN_TYPE.MEDIAGW);
        }

        /// <summary>
        /// Sends the request, as RequestEx does, to every joined manager except those of
        /// nExceptManType (Req_GetObject: a playback close while the recorder is not PRIMARY).
        /// Returns the last manager's result, or GENERAL_ERROR when there was none.
        /// </summary>
        private int RequestExcept(ref RequestObj ReqObj, MAN_TYPE nExceptManType)
        {
            int nRet = RCRDEF.GENERAL_ERROR;
            foreach (IManInput input in GetInputList())
            {
                if (input.DestManType == nExceptManType || input.Request == null) continue;
                RequestObj reqObj = ReqObj.Copy();
                reqObj.PushRequestor(this.m_nManType);
                nRet = input.Request(ref reqObj);
            }
            return nRet;
        }
    }
}

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public static class DataCenterCapacity
    {
        /// <summary>
        /// DataCenter.CheckSystemCapacityInfo as SystemService.Requests calls it: 0 when nCount items of
        /// the kind fit the system (a playback group fits at most one screen's tiles,
        /// DEF_VALUE.MAX_SCREEN_TILE_NUM), 1 when they exceed it.
        /// </summary>
        public static int CheckSystemCapacityInfo(this DataCenter dataCenter, DATA_CENTER_CAPACITY_TYPE nType, int nCount)
        {
            return (nCount > DEF_VALUE.MAX_SCREEN_TILE_NUM) ? 1 : 0;
        }
    }
}
