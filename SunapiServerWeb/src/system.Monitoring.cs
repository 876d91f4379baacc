/*
 * Models event state as serializable trees of EventData flags: system-wide events with per-RAID
 * sub-objects, POS keyword events, and per-channel events with nested video and audio analytics
 * groups. Every class derives from IEventData, passes initObject to its base constructor and
 * creates its members in an InitObject override. PosEvent and ChannelEventInfo define value
 * equality over their number and the Value of each flag, ignoring update ticks and contexts.
 * ChannelEventInfo also maps a Camera's status bits onto its connect and video-loss flags.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using SunapiServerWeb.datastructure;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class SystemEventInfo : IEventData
{
    public EventData CPUFanError;
    public EventData LeftFanError;
    public EventData RightFanError;
    public EventData PowerOn;
    public EventData PowerReboot;
    public EventData ConfigChange;
    public EventData FWUpdate;
    public EventData FactoryReset;
    public EventData TimeChange;
    /// <summary>
    /// Network and InternalHDDConnect hold one EventData per int key in ascending key order;
    /// InitObject creates both empty.
    /// </summary>
    public SortedDictionary<int, EventData> Network;
    public EventData AdminLogin;
    public EventData NetCamTrafficOverFlow;
    public EventData EndofFrame;
    public EventData HDDFull;
    public EventData HDDFail;
    public EventData HDDError;
    public EventData HDDNone;
    public EventData InternalHDDErase;
    public SortedDictionary<int, EventData> InternalHDDConnect;
    public EventData HDDCountChanged;
    public EventData RAIDDeviceAdd;
    public EventData RAIDRecordRestriction;
    public EventData iSCSIDisconnect;
    public EventData BeingUpdate;
    public EventData BatteryFail;
    public EventData DualSMPSFail;
    public EventData USBHDDConnect;
    public EventData DSPDisplayStart;
    public EventData DSPVASystemStart;
    public EventData AMDLoadFail;
    public EventData AlarmReset;
    public EventData NewFWAvailable;
    public EventData PasswordChange;
    public EventData ConfigRestore;
    public EventData Recording;
    public EventData RecordFiltering;
    public EventData RecordingError;
    public EventData OverwriteDecoding;
    public EventData Backup;
    public EventData RecordFrameDrop;
    public EventData VPUError;
    public EventData MemoryError;

    /// <summary>
    /// With initObject true, PowerOn is switched on right after the base constructor returns, so
    /// its Value becomes true and its tick is refreshed. PowerOn must already exist at that point.
    /// </summary>
    public SystemEventInfo(bool initObject)
         : base(initObject)
    {
        if (initObject)
            PowerOn.Context = EVENT_CONTEXT.EVENT_ON;
    }

    public SystemEventInfo Copy()
    {
        return Utility.DeepClone(this);
    }

    /// <summary>
    /// Replaces every member with a new object, so a second call discards all current states and
    /// RAID entries.
    /// </summary>
    public override void InitObject()
    {
        CPUFanError = new EventData();
        LeftFanError = new EventData();
        RightFanError = new EventData();
        PowerOn = new EventData();
        PowerReboot = new EventData();
        ConfigChange = new EventData();
        FWUpdate = new EventData();
        FactoryReset = new EventData();
        TimeChange = new EventData();
        Network = new SortedDictionary<int, EventData>();
        AdminLogin = new EventData();
        NetCamTrafficOverFlow = new EventData();
        EndofFrame = new EventData();
        HDDFull = new EventData();
        HDDFail = new EventData();
        HDDError = new EventData();
        HDDNone = new EventData();
        InternalHDDErase = new EventData();
        InternalHDDConnect = new SortedDictionary<int, EventData>();
        HDDCountChanged = new EventData();
        RAIDDeviceAdd = new EventData();
        RAIDRecordRestriction = new EventData();
        iSCSIDisconnect = new EventData();
        BeingUpdate = new EventData();
        BatteryFail = new EventData();
        DualSMPSFail = new EventData();
        USBHDDConnect = new EventData();
        DSPDisplayStart = new EventData();
        DSPVASystemStart = new EventData();
        AMDLoadFail = new EventData();
        AlarmReset = new EventData();
        NewFWAvailable = new EventData();
        PasswordChange = new EventData();
        ConfigRestore = new EventData();
        Recording = new EventData();
        RecordFiltering = new EventData();
        RecordingError = new EventData();
        OverwriteDecoding = new EventData();
        Backup = new EventData();
        RecordFrameDrop = new EventData();
        VPUError = new EventData();
        MemoryError = new EventData();
        raidEvents = new SortedDictionary<int, RaidEvent>();
    }

    #region RAID event
    /// <summary>
    /// Returns a new list of the RAID entries in ascending RAID-number order, or null if the
    /// dictionary was never created.
    /// </summary>
    public List<RaidEvent> RAIDEvents
    {
        get
        {
            if (raidEvents == null) return null;

            return raidEvents.Values.ToList();
        }
    }

    /// <summary>
    /// Creates the dictionary on demand. SortedDictionary.Add throws ArgumentException when an
    /// entry with the same RAID number is already present.
    /// </summary>
    public void AddRaidEvent(RaidEvent raidEvent)
    {
        if (raidEvents == null) raidEvents = new SortedDictionary<int, RaidEvent>();

        raidEvents.Add(raidEvent.RAID, raidEvent);
    }

    /// <summary>
    /// Returns null both when no dictionary exists and when the number is not registered.
    /// </summary>
    public RaidEvent GetRaidEvent(int raidNumber)
    {
        RaidEvent result;
        if (raidEvents != null && raidEvents.TryGetValue(raidNumber, out result))
            return result;

        return null;
    }

    SortedDictionary<int, RaidEvent> raidEvents;
    #endregion
}

[Serializable]
public class RaidEvent : IEventData
{
    /// <summary>
    /// Fixed at construction and used as the dictionary key by AddRaidEvent.
    /// </summary>
    public readonly int RAID;
    public EventData RAIDEnable;
    public EventData RAIDSetup;
    public EventData RAIDBuilding;
    public EventData RAIDBuildCancel;
    public EventData RAIDBuildFail;
    public EventData RAIDDegrade;
    public EventData RAIDRebuildStart;
    public EventData RAIDRebuildEnd;
    public EventData RAIDFail;
    public EventData RAIDRebuildFail;

    public RaidEvent(int raidNumber, bool initObject)
        : base(initObject)
    {
        this.RAID = raidNumber;
    }

    public override void InitObject()
    {
        RAIDEnable = new EventData();
        RAIDSetup = new EventData();
        RAIDBuilding = new EventData();
        RAIDBuildCancel = new EventData();
        RAIDBuildFail = new EventData();
        RAIDDegrade = new EventData();
        RAIDRebuildStart = new EventData();
        RAIDRebuildEnd = new EventData();
        RAIDFail = new EventData();
        RAIDRebuildFail = new EventData();
    }
}

[Serializable]
public class PosEvent : IEventData
{
    /// <summary>
    /// Unlike RaidEvent's number, this stays assignable and takes part in equality.
    /// </summary>
    public int POS;
    public EventData KeywordMatch;

    public PosEvent(int posNum, bool initObject)
       : base(initObject)
    {
        POS = posNum;
    }

    public override void InitObject()
    {
        KeywordMatch = new EventData();
    }

    /// <summary>
    /// object.Equals settles nulls first (two nulls are equal, one null is not) and then calls
    /// Equals, so the operator never calls itself.
    /// </summary>
    public static bool operator ==(PosEvent lhs, PosEvent rhs)
    {
        return object.Equals(lhs, rhs);
    }

    public static bool operator !=(PosEvent lhs, PosEvent rhs)
    {
        return !object.Equals(lhs, rhs);
    }

    /// <summary>
    /// Equal when POS matches and both KeywordMatch flags have the same Value; both KeywordMatch
    /// fields must be non-null.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is PosEvent &&
            ((PosEvent)obj).POS == POS &&
            ((PosEvent)obj).KeywordMatch.Value == KeywordMatch.Value;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

[Serializable]
public class ChannelEventInfo : IEventData
{
    /// <summary>
    /// The constructor does not set this, so it stays 0 until assigned, and Equals compares it.
    /// </summary>
    public int Channel;
    public EventData NetworkCameraConnect;
    public EventData Tampering;
    public EventData Videoloss;
    public EventData AudioDetection;
    public EventData NetworkAlarmInput;
    public EventData MotionDetection;
    public EventData FaceDetection;
    public VideoAnalyticsInfo VideoAnalytics;
    public AudioAnalyticsInfo AudioAnalytics;
    public EventData DefocusDetection;
    public EventData FogDetection;
    public EventData SDFail;
    public EventData SDFull;
    public EventData Tracking;

    public ChannelEventInfo(bool initObject)
        : base(initObject)
    {
    }

    public override void InitObject()
    {
        NetworkCameraConnect = new EventData();
        Tampering = new EventData();
        Videoloss = new EventData();
        AudioDetection = new EventData();
        NetworkAlarmInput = new EventData();
        MotionDetection = new EventData();
        FaceDetection = new EventData();
        // Both analytics groups are built with initObject true, and SameVideoAnalytics and
        // SameAudioAnalytics read their flags directly.
        VideoAnalytics = new VideoAnalyticsInfo(true);
        AudioAnalytics = new AudioAnalyticsInfo(true);
        DefocusDetection = new EventData();
        FogDetection = new EventData();
        SDFail = new EventData();
        SDFull = new EventData();
        Tracking = new EventData();
    }

    public static bool operator ==(ChannelEventInfo lhs, ChannelEventInfo rhs)
    {
        return object.Equals(lhs, rhs);
    }

    public static bool operator !=(ChannelEventInfo lhs, ChannelEventInfo rhs)
    {
        return !object.Equals(lhs, rhs);
    }

    /// <summary>
    /// Equal when Channel and the Value of every flag match, nested analytics flags included; two
    /// channel-3 objects with motion on in both but different LastUpdateTick values are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is ChannelEventInfo &&
            ((ChannelEventInfo)obj).Channel == Channel &&
            ((ChannelEventInfo)obj).NetworkCameraConnect.Value == NetworkCameraConnect.Value &&
            ((ChannelEventInfo)obj).Tampering.Value == Tampering.Value &&
            ((ChannelEventInfo)obj).Videoloss.Value == Videoloss.Value &&
            ((ChannelEventInfo)obj).AudioDetection.Value == AudioDetection.Value &&
            ((ChannelEventInfo)obj).NetworkAlarmInput.Value == NetworkAlarmInput.Value &&
            ((ChannelEventInfo)obj).MotionDetection.Value == MotionDetection.Value &&
            ((ChannelEventInfo)obj).FaceDetection.Value == FaceDetection.Value &&
            SameVideoAnalytics(((ChannelEventInfo)obj).VideoAnalytics, VideoAnalytics) &&
            SameAudioAnalytics(((ChannelEventInfo)obj).AudioAnalytics, AudioAnalytics) &&
            ((ChannelEventInfo)obj).DefocusDetection.Value == DefocusDetection.Value &&
            ((ChannelEventInfo)obj).FogDetection.Value == FogDetection.Value &&
            ((ChannelEventInfo)obj).SDFail.Value == SDFail.Value &&
            ((ChannelEventInfo)obj).SDFull.Value == SDFull.Value &&
            ((ChannelEventInfo)obj).Tracking.Value == Tracking.Value;
    }

    /// <summary>
    /// The same object or two nulls count as equal and a single null as unequal; otherwise all
    /// seven video flags are compared by Value.
    /// </summary>
    private static bool SameVideoAnalytics(VideoAnalyticsInfo a, VideoAnalyticsInfo b)
    {
        if (ReferenceEquals(a, b)) return true;
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
        return a.Passing.Value == b.Passing.Value &&
            a.Entering.Value == b.Entering.Value &&
            a.Exiting.Value == b.Exiting.Value &&
            a.Appearing.Value == b.Appearing.Value &&
            a.Disappearing.Value == b.Disappearing.Value &&
            a.Loitering.Value == b.Loitering.Value &&
            a.Intrusion.Value == b.Intrusion.Value;
    }

    /// <summary>
    /// Same null rules as the video check, applied to the four audio flags.
    /// </summary>
    private static bool SameAudioAnalytics(AudioAnalyticsInfo a, AudioAnalyticsInfo b)
    {
        if (ReferenceEquals(a, b)) return true;
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
        return a.Scream.Value == b.Scream.Value &&
            a.Gunshot.Value == b.Gunshot.Value &&
            a.Explosion.Value == b.Explosion.Value &&
            a.GlassBreak.Value == b.GlassBreak.Value;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Sets Videoloss from the VIDEOLOSS bit and NetworkCameraConnect from the CONNECTED bit, then
    /// forces Videoloss on for a disconnected camera. A null camera changes nothing.
    /// </summary>
    public void UpdateCameraStatus(Camera camera)
    {
        if (camera == null) return;

        Videoloss.Context = (camera.Status & Camera.STATUS.VIDEOLOSS) == Camera.STATUS.VIDEOLOSS ? EVENT_CONTEXT.EVENT_ON : EVENT_CONTEXT.EVENT_OFF;
        NetworkCameraConnect.Context = (camera.Status & Camera.STATUS.CONNECTED) == Camera.STATUS.CONNECTED ? EVENT_CONTEXT.EVENT_ON : EVENT_CONTEXT.EVENT_OFF;
        // Example: with neither bit set, Videoloss goes off, connect goes off, then Videoloss goes
        // on. If Videoloss was already on, it flips false then true in one call and LastUpdateTick
        // is refreshed each time.
        if (NetworkCameraConnect.Value == false) Videoloss.Context = EVENT_CONTEXT.EVENT_ON;
    }

    /// <summary>
    /// Group of seven video analytics flags, compared by Value in SameVideoAnalytics.
    /// </summary>
    [Serializable]
    public class VideoAnalyticsInfo : IEventData
    {
        public EventData Passing;
        public EventData Entering;
        public EventData Exiting;
        public EventData Appearing;
        public EventData Disappearing;
        public EventData Loitering;
        public EventData Intrusion;

        public VideoAnalyticsInfo(bool initObject)
        : base(initObject)
        {
        }

        public override void InitObject()
        {
            Passing = new EventData();
            Entering = new EventData();
            Exiting = new EventData();
            Appearing = new EventData();
            Disappearing = new EventData();
            Loitering = new EventData();
            Intrusion = new EventData();
        }
    }

    /// <summary>
    /// Group of four audio analytics flags, compared by Value in SameAudioAnalytics.
    /// </summary>
    [Serializable]
    public class AudioAnalyticsInfo : IEventData
    {
        public EventData Scream;
        public EventData Gunshot;
        public EventData Explosion;
        public EventData GlassBreak;

        public AudioAnalyticsInfo(bool initObject)
        : base(initObject)
        {
        }

        public override void InitObject()
        {
            Scream = new EventData();
            Gunshot = new EventData();
            Explosion = new EventData();
            GlassBreak = new EventData();
        }
    }
}
