/*
 * Declares status-change, reconnect, log and media-ID callback delegate types, plus a class that
 * holds a log object and a RecorderLogCallback.
 */
using System;
using System.Runtime.InteropServices;

namespace mediaserver.service
{
    #region Delegate
    public unsafe delegate void ARBStatusChangedEventHandler(BdNode* channelId, recorder.medis_arb_status_e status, Int64 time);

    public unsafe delegate void AiIVAStatusChangedEventHandler(BdNode* channelId, BdNode* objectId,
        recorder.ai_iva_status_e status, recorder.AI_IVA_OCCUR_STATUS occurStatus, Int64 time);

    /// <summary>
    /// MarshalAs U1 makes each Boolean cross to native code as a single byte, where an unannotated
    /// Boolean would marshal as a 4-byte value.
    /// </summary>
    public delegate void RecordMediaReconnectEventHandler([MarshalAs(UnmanagedType.U1)] Boolean needToReconnectNormal, [MarshalAs(UnmanagedType.U1)] Boolean needToReconnectLow);

    public unsafe delegate void RecordStatusChangedEventHandler(BdNode* channelId, recorder.medis_record_status_e status, Int64 time);

    public unsafe delegate Int32 RecorderLogCallback(UInt32 A_0, BdNode* A_1, BdNode* A_2);

    public delegate void SetMediaIDHandler(uint mediaID, uint agentID, uint profile);
    #endregion

    public class MediaRecorderLogConnector
    {
        private weldelor.log.Log log;
        private RecorderLogCallback recorderLogCallback;
    }
}
