/*
 * Holds one snapshot of device event states (POS keyword matches, per-channel detections, alarm
 * inputs and outputs, audio outputs and system events) and turns two snapshots into a change
 * report. GetChangedEventStatus walks the older snapshot and compares each key that both share. It
 * builds a sparse EventStatus in which only the changed groups are non-null, and adds extra
 * config-change entries, each carrying a ChangedConfigURI, when video loss or recording state
 * flips. ToJson and ToText render whichever members are non-null, and GetMonitorString picks one
 * of the two by content type. Full snapshots get their containers from Init, while diff results
 * start empty and are filled only as changes are found.
 */
using SunapiServerWeb.Datastructure;
using Library.Logger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using SunapiServerWeb.Utility;
using RENSATO.SSM.Libraries.DataStructure;

// If [Event GetStatus] is added, Please add members to EventStatus.
// GetChangedEventStatus() function is comparing each members.

namespace SunapiServerWeb.datastructure
{
    /// <summary>
    /// Each group is a SortedDictionary keyed by an integer index, so the diff, the JSON output and
    /// the text output all list entries in ascending key order, whatever order the keys were
    /// inserted in. SystemEvent is a single object rather than a map because its fields are fixed,
    /// apart from its own Network, InternalHDDConnect and RAIDEvents collections.
    /// </summary>
    [Serializable]
    public class EventStatus : ISunapiResponse
    {
        // POS
        public SortedDictionary<int, PosEvent> POSEvent;

        // Channel
        public SortedDictionary<int, ChannelEventInfo> ChannelEvent;

        // AlarmInput
        public SortedDictionary<int, EventData> AlarmInput;

        // AlarmOutput
        public SortedDictionary<int, EventData> AlarmOutput;

        // AudioOutput
        public SortedDictionary<int, EventData> AudioOutput;

        // System
        public SystemEventInfo SystemEvent;

        /// <summary>
        /// Names the configuration area that changed, as a CGI path with a query string. It is set
        /// on the extra request objects that GetChangedEventStatus builds, and it is copied into
        /// the diff when ConfigChange differs. Both renderers leave it out when it is null or
        /// empty, so a plain snapshot without it produces no ChangedConfigURI line or property.
        /// </summary>
        public string ChangedConfigURI;

        /// <summary>
        /// Shared by all instances. It is used only by the catch block in GetChangedEventStatus,
        /// which records the exception before returning null.
        /// </summary>
        private static readonly Logger log = LogConfig.GET(typeof(EventStatus));

        /// <summary>
        /// With initObject false every member stays null. GetChangedEventStatus relies on this: in
        /// its result a null member means no change in that group, and the renderers skip null
        /// members entirely. Pass true for a full snapshot that will be filled from device data and
        /// later compared.
        /// </summary>
        public EventStatus(bool initObject)
        {
            // When the flag is false nothing runs, and no field is assigned, including SystemEvent
            // and ChangedConfigURI.
            if(initObject)
            {
                Init();
            }
        }

        /// <summary>
        /// Empties the five keyed groups but leaves SystemEvent and ChangedConfigURI untouched, so
        /// system state survives a Clear. On an instance built with initObject false the
        /// dictionaries are null, and the first call here throws NullReferenceException.
        /// </summary>
        public void Clear()
        {
            POSEvent.Clear();
            ChannelEvent.Clear();
            AlarmInput.Clear();
            AlarmOutput.Clear();
            AudioOutput.Clear();
        }

        /// <summary>
        /// Hands this instance to Utility.DeepClone and returns its result unchanged. Callers get
        /// whatever depth of copy that helper produces, which matters when a copy is kept as the
        /// baseline for the next GetChangedEventStatus call.
        /// </summary>
        public EventStatus Copy()
        {
            return Utility.Utility.DeepClone(this);
        }

        /// <summary>
        /// Replaces every container with a new empty one instead of clearing the existing ones.
        /// Calling it on a filled snapshot discards all prior contents, and any outside reference
        /// to an old dictionary keeps the old data.
        /// </summary>
        public void Init()
        {
            POSEvent = new SortedDictionary<int, PosEvent>();
            ChannelEvent = new SortedDictionary<int, ChannelEventInfo>();
            AlarmInput = new SortedDictionary<int, EventData>();
            AlarmOutput = new SortedDictionary<int, EventData>();
            AudioOutput = new SortedDictionary<int, EventData>();

            // GetChangedEventStatus reads this object's Network, InternalHDDConnect and RAIDEvents
            // collections, and every fixed EventData field listed there, without null checks. A
            // snapshot used on either side of a comparison therefore needs those populated. A
            // NullReferenceException there is caught, and the whole result becomes null.
            SystemEvent = new SystemEventInfo(true);
        }

        /// <summary>
        /// Returns null when nothing differs or when any exception is thrown. Otherwise it returns
        /// a list whose element 0 is the sparse diff, followed by the queued config-change
        /// requests. Only keys present in both snapshots are compared, and each comparison uses an
        /// EventData's Value; changed entries take the new side's data. Example: old AlarmInput
        /// keys {1,2}, new keys {2,3}, and key 2's Value differs: the diff's AlarmInput holds only
        /// key 2, while 1 and 3 are ignored. An input that only gained or lost keys therefore
        /// reports nothing.
        /// </summary>
        public static List<EventStatus> GetChangedEventStatus(EventStatus oldStatus, EventStatus newStatus)
        {
            // Collects extra EventStatus objects that carry only SystemEvent.ConfigChange and
            // ChangedConfigURI. They are appended after the diff in the returned list, in the
            // order queued.
            List<EventStatus> changedConfigReqList = new List<EventStatus>();
            // Built with false so that every group stays null until a change is found. Each branch
            // below allocates the container it needs on first use, which keeps unchanged groups
            // out of the rendered output.
            EventStatus changedEventStatus = new EventStatus(false);
            // Every branch that records a change sets this flag, including the video loss and
            // recording branches that also queue config requests. Queued requests are therefore
            // never returned without a diff.
            bool isChanged = false;

            try
            {
                // A null POSEvent on the old side skips the group. If the old side has it but the
                // new side does not, ContainsKey throws, and the call returns null through the
                // catch.
                if (oldStatus.POSEvent != null)
                {
                    foreach (var item in oldStatus.POSEvent)
                    {
                        // Keys missing from the new snapshot are skipped silently, so a POS device
                        // that disappears between snapshots produces no entry.
                        if (newStatus.POSEvent.ContainsKey(item.Key))
                        {
                            // Only the KeywordMatch value is compared. Other PosEvent fields can
                            // differ between snapshots without being reported.
                            if (oldStatus.POSEvent[item.Key].KeywordMatch.Value != newStatus.POSEvent[item.Key].KeywordMatch.Value)
                            {
                                if (changedEventStatus.POSEvent == null)
                                {
                                    changedEventStatus.POSEvent = new SortedDictionary<int, PosEvent>();
                                }
                                // Stores the new snapshot's PosEvent instance itself, since no
                                // Copy call is made here. Later changes to that object in
                                // newStatus are therefore visible through the diff as well. Add
                                // cannot hit a duplicate because each key comes once from
                                // iterating a dictionary.
                                changedEventStatus.POSEvent.Add(item.Key, newStatus.POSEvent[item.Key]);
                                isChanged = true;
                            }
                        }
                    }
                }

                // Each flagged channel field is compared on its own. AddChannelEventInfo hands
                // back the same diff entry for a channel on repeated calls, so several changes on
                // one channel collect in a single ChannelEventInfo. Its unchanged fields stay as
                // ChannelEventInfo(false) leaves them.
                if (oldStatus.ChannelEvent != null)
                {
                    foreach (var item in oldStatus.ChannelEvent)
                    {
                        // Both snapshots must hold a ChannelEventInfo for the key, with every
                        // compared field and the VideoAnalytics and AudioAnalytics parts set.
                        // Otherwise a NullReferenceException ends the whole comparison with null.
                        if (newStatus.ChannelEvent.ContainsKey(item.Key))
                        {
                            if (oldStatus.ChannelEvent[item.Key].NetworkCameraConnect.Value != newStatus.ChannelEvent[item.Key].NetworkCameraConnect.Value)
                            {
                                // The call creates the channel's entry in the diff on the first
                                // change and returns it, so the assignment targets the diff's
                                // entry. The value stored is the result of Copy() on the new
                                // snapshot's field.
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).NetworkCameraConnect = newStatus.ChannelEvent[item.Key].NetworkCameraConnect.Copy();
                                isChanged = true;
                            }

                            // Same pattern for tampering: compare Value, get or create the
                            // channel's diff entry, store a Copy() of the new field.
                            if (oldStatus.ChannelEvent[item.Key].Tampering.Value != newStatus.ChannelEvent[item.Key].Tampering.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).Tampering = newStatus.ChannelEvent[item.Key].Tampering.Copy();
                                isChanged = true;
                            }

                            // Video loss is the only channel event that also queues configuration
                            // requests. Besides recording the new state, it adds five ConfigChange
                            // entries for this channel, whichever direction the value moved.
                            if (oldStatus.ChannelEvent[item.Key].Videoloss.Value != newStatus.ChannelEvent[item.Key].Videoloss.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).Videoloss = newStatus.ChannelEvent[item.Key].Videoloss.Copy();
                                isChanged = true;

                                // check video profile
                                for (int i = 0; i < 5; ++i)
                                {
                                    // Each pass builds a fresh EventStatus holding only
                                    // SystemEvent.ConfigChange, with context ACTIVE, and one URI.
                                    // Values of i from 0 to 4 select device info, video source,
                                    // video profile policy, recording general and video codec
                                    // info, so the default arm never runs. Example: two channels
                                    // change video loss in one call, giving ten entries with each
                                    // URI twice, and the return holds eleven elements.
                                    EventStatus changedConfigCmdType = new EventStatus(false);
                                    changedConfigCmdType.SystemEvent = new SystemEventInfo(false);
                                    changedConfigCmdType.SystemEvent.ConfigChange = new EventData();
                                    // The context is fixed at ACTIVE whatever the new Videoloss
                                    // value is, so these requests look the same whether the loss
                                    // began or ended.
                                    changedConfigCmdType.SystemEvent.ConfigChange.Context = EVENT_CONTEXT.ACTIVE;
                                    switch (i)
                                    {
                                        case 0:
                                            changedConfigCmdType.ChangedConfigURI = "system.cgi?msubmenu=deviceinfo";
                                            break;
                                        case 1:
                                            changedConfigCmdType.ChangedConfigURI = "media.cgi?msubmenu=videosource";
                                            break;
                                        case 2:
                                            changedConfigCmdType.ChangedConfigURI = "media.cgi?msubmenu=videoprofilepolicy";
                                            break;
                                        case 3:
                                            changedConfigCmdType.ChangedConfigURI = "recording.cgi?msubmenu=general";
                                            break;
                                        case 4:
                                            changedConfigCmdType.ChangedConfigURI = "media.cgi?msubmenu=videocodecinfo";
                                            break;
                                        default:
                                            break;
                                    }
                                    // Added per channel and per pass, with no check against
                                    // entries already in the list.
                                    changedConfigReqList.Add(changedConfigCmdType);
                                }
                            }

                            // Audio detection follows the same compare-then-copy pattern into the
                            // channel's diff entry.
                            if (oldStatus.ChannelEvent[item.Key].AudioDetection.Value != newStatus.ChannelEvent[item.Key].AudioDetection.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).AudioDetection = newStatus.ChannelEvent[item.Key].AudioDetection.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].NetworkAlarmInput.Value != newStatus.ChannelEvent[item.Key].NetworkAlarmInput.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).NetworkAlarmInput = newStatus.ChannelEvent[item.Key].NetworkAlarmInput.Copy();
                                isChanged = true;
                            }

                            // Motion detection differences land on the same channel entry as any
                            // other change found for this key in this pass.
                            if (oldStatus.ChannelEvent[item.Key].MotionDetection.Value != newStatus.ChannelEvent[item.Key].MotionDetection.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).MotionDetection = newStatus.ChannelEvent[item.Key].MotionDetection.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].FaceDetection.Value != newStatus.ChannelEvent[item.Key].FaceDetection.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).FaceDetection = newStatus.ChannelEvent[item.Key].FaceDetection.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].DefocusDetection.Value != newStatus.ChannelEvent[item.Key].DefocusDetection.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).DefocusDetection = newStatus.ChannelEvent[item.Key].DefocusDetection.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].FogDetection.Value != newStatus.ChannelEvent[item.Key].FogDetection.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).FogDetection = newStatus.ChannelEvent[item.Key].FogDetection.Copy();
                                isChanged = true;
                            }

                            // The SD card failure and full flags are compared on the channel
                            // record, not under SystemEvent, so they appear under the channel key
                            // in both output formats.
                            if (oldStatus.ChannelEvent[item.Key].SDFail.Value != newStatus.ChannelEvent[item.Key].SDFail.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).SDFail = newStatus.ChannelEvent[item.Key].SDFail.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].SDFull.Value != newStatus.ChannelEvent[item.Key].SDFull.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).SDFull = newStatus.ChannelEvent[item.Key].SDFull.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].Tracking.Value != newStatus.ChannelEvent[item.Key].Tracking.Value)
                            {
                                AddChannelEventInfo(ref changedEventStatus, item.Key, false).Tracking = newStatus.ChannelEvent[item.Key].Tracking.Copy();
                                isChanged = true;
                            }

                            // Analytics sub-events live in nested VideoAnalyticsInfo and
                            // AudioAnalyticsInfo objects. On first need the diff entry gets a
                            // parent built with false, so only the sub-events that changed are set
                            // inside it. Example: Passing and Loitering change on channel 2, and
                            // the diff's channel 2 has one VideoAnalytics holding only those two.
                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Passing.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Passing.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                // The parent is created once per channel entry and reused by later
                                // sub-event branches for the same channel within this call.
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Passing == null)
                                {
                                    info.VideoAnalytics.Passing = new EventData();
                                }
                                // The stored value is a Copy() of the new snapshot's sub-event,
                                // assigned directly over whatever the field held.
                                info.VideoAnalytics.Passing = newStatus.ChannelEvent[item.Key].VideoAnalytics.Passing.Copy();
                                isChanged = true;
                            }

                            // Entering follows the Passing pattern: get or create the channel
                            // entry and its VideoAnalytics, then store the new side's copy.
                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Entering.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Entering.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Entering == null)
                                {
                                    info.VideoAnalytics.Entering = new EventData();
                                }
                                info.VideoAnalytics.Entering = newStatus.ChannelEvent[item.Key].VideoAnalytics.Entering.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Exiting.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Exiting.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Exiting == null)
                                {
                                    info.VideoAnalytics.Exiting = new EventData();
                                }
                                info.VideoAnalytics.Exiting = newStatus.ChannelEvent[item.Key].VideoAnalytics.Exiting.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Appearing.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Appearing.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Appearing == null)
                                {
                                    info.VideoAnalytics.Appearing = new EventData();
                                }
                                info.VideoAnalytics.Appearing = newStatus.ChannelEvent[item.Key].VideoAnalytics.Appearing.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Disappearing.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Disappearing.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Disappearing == null)
                                {
                                    info.VideoAnalytics.Disappearing = new EventData();
                                }
                                info.VideoAnalytics.Disappearing = newStatus.ChannelEvent[item.Key].VideoAnalytics.Disappearing.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Loitering.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Loitering.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Loitering == null)
                                {
                                    info.VideoAnalytics.Loitering = new EventData();
                                }
                                info.VideoAnalytics.Loitering = newStatus.ChannelEvent[item.Key].VideoAnalytics.Loitering.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].VideoAnalytics.Intrusion.Value != newStatus.ChannelEvent[item.Key].VideoAnalytics.Intrusion.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.VideoAnalytics == null)
                                {
                                    info.VideoAnalytics = new ChannelEventInfo.VideoAnalyticsInfo(false);
                                }
                                if (info.VideoAnalytics.Intrusion == null)
                                {
                                    info.VideoAnalytics.Intrusion = new EventData();
                                }
                                info.VideoAnalytics.Intrusion = newStatus.ChannelEvent[item.Key].VideoAnalytics.Intrusion.Copy();
                                isChanged = true;
                            }

                            // Audio analytics use a separate nested parent,
                            // AudioAnalyticsInfo(false), created on first need in the same way as
                            // VideoAnalytics above.
                            if (oldStatus.ChannelEvent[item.Key].AudioAnalytics.Scream.Value != newStatus.ChannelEvent[item.Key].AudioAnalytics.Scream.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.AudioAnalytics == null)
                                {
                                    info.AudioAnalytics = new ChannelEventInfo.AudioAnalyticsInfo(false);
                                }
                                if (info.AudioAnalytics.Scream == null)
                                {
                                    info.AudioAnalytics.Scream = new EventData();
                                }
                                info.AudioAnalytics.Scream = newStatus.ChannelEvent[item.Key].AudioAnalytics.Scream.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].AudioAnalytics.Gunshot.Value != newStatus.ChannelEvent[item.Key].AudioAnalytics.Gunshot.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.AudioAnalytics == null)
                                {
                                    info.AudioAnalytics = new ChannelEventInfo.AudioAnalyticsInfo(false);
                                }
                                if (info.AudioAnalytics.Gunshot == null)
                                {
                                    info.AudioAnalytics.Gunshot = new EventData();
                                }
                                info.AudioAnalytics.Gunshot = newStatus.ChannelEvent[item.Key].AudioAnalytics.Gunshot.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].AudioAnalytics.Explosion.Value != newStatus.ChannelEvent[item.Key].AudioAnalytics.Explosion.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.AudioAnalytics == null)
                                {
                                    info.AudioAnalytics = new ChannelEventInfo.AudioAnalyticsInfo(false);
                                }
                                if (info.AudioAnalytics.Explosion == null)
                                {
                                    info.AudioAnalytics.Explosion = new EventData();
                                }
                                info.AudioAnalytics.Explosion = newStatus.ChannelEvent[item.Key].AudioAnalytics.Explosion.Copy();
                                isChanged = true;
                            }

                            if (oldStatus.ChannelEvent[item.Key].AudioAnalytics.GlassBreak.Value != newStatus.ChannelEvent[item.Key].AudioAnalytics.GlassBreak.Value)
                            {
                                var info = AddChannelEventInfo(ref changedEventStatus, item.Key, false);
                                if (info.AudioAnalytics == null)
                                {
                                    info.AudioAnalytics = new ChannelEventInfo.AudioAnalyticsInfo(false);
                                }
                                if (info.AudioAnalytics.GlassBreak == null)
                                {
                                    info.AudioAnalytics.GlassBreak = new EventData();
                                }
                                info.AudioAnalytics.GlassBreak = newStatus.ChannelEvent[item.Key].AudioAnalytics.GlassBreak.Copy();
                                isChanged = true;
                            }
                        }
                    }
                }

                // Alarm inputs are compared per input number. A null old map skips the group, but
                // when the old map is present the new one must be too.
                if (oldStatus.AlarmInput != null)
                {
                    foreach (var item in oldStatus.AlarmInput)
                    {
                        if (newStatus.AlarmInput.ContainsKey(item.Key))
                        {
                            if (oldStatus.AlarmInput[item.Key].Value != newStatus.AlarmInput[item.Key].Value)
                            {
                                if (changedEventStatus.AlarmInput == null)
                                {
                                    changedEventStatus.AlarmInput = new SortedDictionary<int, EventData>();
                                }
                                // Add cannot throw for a duplicate here because each key is
                                // visited once while iterating the old dictionary.
                                changedEventStatus.AlarmInput.Add(item.Key, newStatus.AlarmInput[item.Key].Copy());
                                isChanged = true;
                            }
                        }                        
                    }
                }

                // Alarm outputs use the same per-key Value comparison, storing copies into a map
                // allocated on first change.
                if (oldStatus.AlarmOutput != null)
                {
                    foreach (var item in oldStatus.AlarmOutput)
                    {
                        if (newStatus.AlarmOutput.ContainsKey(item.Key))
                        {
                            if (oldStatus.AlarmOutput[item.Key].Value != newStatus.AlarmOutput[item.Key].Value)
                            {
                                if (changedEventStatus.AlarmOutput == null)
                                {
                                    changedEventStatus.AlarmOutput = new SortedDictionary<int, EventData>();
                                }
                                changedEventStatus.AlarmOutput.Add(item.Key, newStatus.AlarmOutput[item.Key].Copy());
                                isChanged = true;
                            }
                        }
                    }
                }

                // Audio outputs use the same per-key comparison. When only this group changes, the
                // diff holds nothing but this map.
                if (oldStatus.AudioOutput != null)
                {
                    foreach (var item in oldStatus.AudioOutput)
                    {
                        if (newStatus.AudioOutput.ContainsKey(item.Key))
                        {
                            if (oldStatus.AudioOutput[item.Key].Value != newStatus.AudioOutput[item.Key].Value)
                            {
                                if (changedEventStatus.AudioOutput == null)
                                {
                                    changedEventStatus.AudioOutput = new SortedDictionary<int, EventData>();
                                }
                                changedEventStatus.AudioOutput.Add(item.Key, newStatus.AudioOutput[item.Key].Copy());
                                isChanged = true;
                            }
                        }
                    }
                }

                // Only the old SystemEvent is null-checked. Everything read from
                // newStatus.SystemEvent is assumed present, and a gap there ends the call with
                // null.
                if (oldStatus.SystemEvent != null)
                {
                    // Network events form a keyed map inside SystemEvent, so they get their own
                    // lazily created map in the diff, after the diff's SystemEvent itself has been
                    // created with false.
                    foreach (var eventType in oldStatus.SystemEvent.Network)
                    {
                        if (newStatus.SystemEvent.Network.ContainsKey(eventType.Key))
                        {
                            if (oldStatus.SystemEvent.Network[eventType.Key].Value != newStatus.SystemEvent.Network[eventType.Key].Value)
                            {
                                if (changedEventStatus.SystemEvent == null)
                                {
                                    changedEventStatus.SystemEvent = new SystemEventInfo(false);
                                }
                                if (changedEventStatus.SystemEvent.Network == null)
                                {
                                    changedEventStatus.SystemEvent.Network = new SortedDictionary<int, EventData>();
                                }
                                // Holds only the network keys whose Value differs, each as a copy
                                // from the new side.
                                changedEventStatus.SystemEvent.Network.Add(eventType.Key, newStatus.SystemEvent.Network[eventType.Key].Copy());
                                isChanged = true;
                            }
                        }
                    }

                    // Internal HDD connect events are keyed like Network and follow the same lazy
                    // two-level allocation.
                    foreach (var ch in oldStatus.SystemEvent.InternalHDDConnect)
                    {
                        if (newStatus.SystemEvent.InternalHDDConnect.ContainsKey(ch.Key))
                        {
                            if (oldStatus.SystemEvent.InternalHDDConnect[ch.Key].Value != newStatus.SystemEvent.InternalHDDConnect[ch.Key].Value)
                            {
                                if (changedEventStatus.SystemEvent == null)
                                {
                                    changedEventStatus.SystemEvent = new SystemEventInfo(false);
                                }
                                if (changedEventStatus.SystemEvent.InternalHDDConnect == null)
                                {
                                    changedEventStatus.SystemEvent.InternalHDDConnect = new SortedDictionary<int, EventData>();
                                }
                                changedEventStatus.SystemEvent.InternalHDDConnect.Add(ch.Key, newStatus.SystemEvent.InternalHDDConnect[ch.Key].Copy());
                                isChanged = true;
                            }
                        }
                    }

                    // An old RAID entry is compared only when the new collection's Contains
                    // reports it. Its counterpart is then fetched by RAID number through
                    // GetRaidEvent. Entries only in the new collection are not examined.
                    foreach (var it in oldStatus.SystemEvent.RAIDEvents)
                    {
                        if (newStatus.SystemEvent.RAIDEvents.Contains(it))
                        {
                            RaidEvent newraidEvent = newStatus.SystemEvent.GetRaidEvent(it.RAID);
                            bool isRaidChanged = false;
                            // Built with the same RAID number and false, so that only the fields
                            // that differ are filled in. These RAID fields are compared directly
                            // with != rather than through an EventData Value.
                            RaidEvent raidChangedEvt = new RaidEvent(it.RAID, false);
                            // Ten flags are checked in turn, and any mismatch copies the new value
                            // into raidChangedEvt and marks the RAID entry as changed.
                            if (it.RAIDEnable != newraidEvent.RAIDEnable)
                            {
                                raidChangedEvt.RAIDEnable = newraidEvent.RAIDEnable;
                                isRaidChanged = true;
                            }
                            if (it.RAIDSetup != newraidEvent.RAIDSetup)
                            {
                                raidChangedEvt.RAIDSetup = newraidEvent.RAIDSetup;
                                isRaidChanged = true;
                            }
                            if (it.RAIDBuilding != newraidEvent.RAIDBuilding)
                            {
                                raidChangedEvt.RAIDBuilding = newraidEvent.RAIDBuilding;
                                isRaidChanged = true;
                            }
                            if (it.RAIDBuildCancel != newraidEvent.RAIDBuildCancel)
                            {
                                raidChangedEvt.RAIDBuildCancel = newraidEvent.RAIDBuildCancel;
                                isRaidChanged = true;
                            }
                            if (it.RAIDBuildFail != newraidEvent.RAIDBuildFail)
                            {
                                raidChangedEvt.RAIDBuildFail = newraidEvent.RAIDBuildFail;
                                isRaidChanged = true;
                            }
                            if (it.RAIDDegrade != newraidEvent.RAIDDegrade)
                            {
                                raidChangedEvt.RAIDDegrade = newraidEvent.RAIDDegrade;
                                isRaidChanged = true;
                            }
                            if (it.RAIDRebuildStart != newraidEvent.RAIDRebuildStart)
                            {
                                raidChangedEvt.RAIDRebuildStart = newraidEvent.RAIDRebuildStart;
                                isRaidChanged = true;
                            }
                            if (it.RAIDRebuildEnd != newraidEvent.RAIDRebuildEnd)
                            {
                                raidChangedEvt.RAIDRebuildEnd = newraidEvent.RAIDRebuildEnd;
                                isRaidChanged = true;
                            }
                            if (it.RAIDFail != newraidEvent.RAIDFail)
                            {
                                raidChangedEvt.RAIDFail = newraidEvent.RAIDFail;
                                isRaidChanged = true;
                            }
                            if (it.RAIDRebuildFail != newraidEvent.RAIDRebuildFail)
                            {
                                raidChangedEvt.RAIDRebuildFail = newraidEvent.RAIDRebuildFail;
                                isRaidChanged = true;
                            }

                            // Appends one aggregated RaidEvent per RAID array through
                            // AddRaidEvent, creating the diff's SystemEvent with false first if no
                            // earlier system change has. Example: RAID 1 changes RAIDDegrade and
                            // RAIDFail, giving one entry with both set.
                            if (isRaidChanged)
                            {
                                isChanged = true;
                                if (changedEventStatus.SystemEvent == null)
                                {
                                    changedEventStatus.SystemEvent = new SystemEventInfo(false);
                                }
                                changedEventStatus.SystemEvent.AddRaidEvent(raidChangedEvt);
                            }
                        }

                    }

                    // Each fixed system event from here on follows one pattern: compare Value,
                    // create the diff's SystemEvent with false if needed, then assign the new
                    // side's Copy(). Unchanged fields stay as SystemEventInfo(false) leaves them.
                    if (oldStatus.SystemEvent.CPUFanError.Value != newStatus.SystemEvent.CPUFanError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.CPUFanError = newStatus.SystemEvent.CPUFanError.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.LeftFanError.Value != newStatus.SystemEvent.LeftFanError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.LeftFanError = newStatus.SystemEvent.LeftFanError.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.RightFanError.Value != newStatus.SystemEvent.RightFanError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RightFanError = newStatus.SystemEvent.RightFanError.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.PowerOn.Value != newStatus.SystemEvent.PowerOn.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.PowerOn = newStatus.SystemEvent.PowerOn.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.PowerReboot.Value != newStatus.SystemEvent.PowerReboot.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.PowerReboot = newStatus.SystemEvent.PowerReboot.Copy();
                        isChanged = true;
                    }

                    // ConfigChange is the one field that also carries ChangedConfigURI across, so
                    // a consumer of the diff sees which area the new snapshot reported. If that
                    // URI is null or empty, the renderers omit it.
                    if (oldStatus.SystemEvent.ConfigChange.Value != newStatus.SystemEvent.ConfigChange.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.ConfigChange = newStatus.SystemEvent.ConfigChange.Copy();
                        // Copied only when ConfigChange's Value differs. A new URI with an
                        // unchanged ConfigChange value is not reported.
                        changedEventStatus.ChangedConfigURI = newStatus.ChangedConfigURI;
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.FWUpdate.Value != newStatus.SystemEvent.FWUpdate.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.FWUpdate = newStatus.SystemEvent.FWUpdate.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.FactoryReset.Value != newStatus.SystemEvent.FactoryReset.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.FactoryReset = newStatus.SystemEvent.FactoryReset.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.TimeChange.Value != newStatus.SystemEvent.TimeChange.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.TimeChange = newStatus.SystemEvent.TimeChange.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.AdminLogin.Value != newStatus.SystemEvent.AdminLogin.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.AdminLogin = newStatus.SystemEvent.AdminLogin.Copy();
                        isChanged = true;
                    }
                    
                    // Network camera traffic overflow is a single system-wide flag here, not one
                    // per channel.
                    if (oldStatus.SystemEvent.NetCamTrafficOverFlow.Value != newStatus.SystemEvent.NetCamTrafficOverFlow.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.NetCamTrafficOverFlow = newStatus.SystemEvent.NetCamTrafficOverFlow.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.EndofFrame.Value != newStatus.SystemEvent.EndofFrame.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.EndofFrame = newStatus.SystemEvent.EndofFrame.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.HDDFull.Value != newStatus.SystemEvent.HDDFull.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.HDDFull = newStatus.SystemEvent.HDDFull.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.HDDFail.Value != newStatus.SystemEvent.HDDFail.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.HDDFail = newStatus.SystemEvent.HDDFail.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.HDDError.Value != newStatus.SystemEvent.HDDError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.HDDError = newStatus.SystemEvent.HDDError.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.HDDNone.Value != newStatus.SystemEvent.HDDNone.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.HDDNone = newStatus.SystemEvent.HDDNone.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.InternalHDDErase.Value != newStatus.SystemEvent.InternalHDDErase.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.InternalHDDErase = newStatus.SystemEvent.InternalHDDErase.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.HDDCountChanged.Value != newStatus.SystemEvent.HDDCountChanged.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.HDDCountChanged = newStatus.SystemEvent.HDDCountChanged.Copy();
                        isChanged = true;
                    }

                    // RAID device add and record restriction are single EventData fields, separate
                    // from the per-array RAIDEvents comparison above.
                    if (oldStatus.SystemEvent.RAIDDeviceAdd.Value != newStatus.SystemEvent.RAIDDeviceAdd.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RAIDDeviceAdd = newStatus.SystemEvent.RAIDDeviceAdd.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.RAIDRecordRestriction.Value != newStatus.SystemEvent.RAIDRecordRestriction.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RAIDRecordRestriction = newStatus.SystemEvent.RAIDRecordRestriction.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.iSCSIDisconnect.Value != newStatus.SystemEvent.iSCSIDisconnect.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.iSCSIDisconnect = newStatus.SystemEvent.iSCSIDisconnect.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.BeingUpdate.Value != newStatus.SystemEvent.BeingUpdate.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.BeingUpdate = newStatus.SystemEvent.BeingUpdate.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.BatteryFail.Value != newStatus.SystemEvent.BatteryFail.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.BatteryFail = newStatus.SystemEvent.BatteryFail.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.DualSMPSFail.Value != newStatus.SystemEvent.DualSMPSFail.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.DualSMPSFail = newStatus.SystemEvent.DualSMPSFail.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.USBHDDConnect.Value != newStatus.SystemEvent.USBHDDConnect.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.USBHDDConnect = newStatus.SystemEvent.USBHDDConnect.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.DSPDisplayStart.Value != newStatus.SystemEvent.DSPDisplayStart.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.DSPDisplayStart = newStatus.SystemEvent.DSPDisplayStart.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.DSPVASystemStart.Value != newStatus.SystemEvent.DSPVASystemStart.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.DSPVASystemStart = newStatus.SystemEvent.DSPVASystemStart.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.AMDLoadFail.Value != newStatus.SystemEvent.AMDLoadFail.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.AMDLoadFail = newStatus.SystemEvent.AMDLoadFail.Copy();
                        isChanged = true;
                    }
                    
                    if (oldStatus.SystemEvent.AlarmReset.Value != newStatus.SystemEvent.AlarmReset.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.AlarmReset = newStatus.SystemEvent.AlarmReset.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.NewFWAvailable.Value != newStatus.SystemEvent.NewFWAvailable.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.NewFWAvailable = newStatus.SystemEvent.NewFWAvailable.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.PasswordChange.Value != newStatus.SystemEvent.PasswordChange.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.PasswordChange = newStatus.SystemEvent.PasswordChange.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.ConfigRestore.Value != newStatus.SystemEvent.ConfigRestore.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.ConfigRestore = newStatus.SystemEvent.ConfigRestore.Copy();
                        isChanged = true;
                    }

                    // A recording change queues one extra request for the recording general page.
                    // Its ConfigChange context equals the new Recording context instead of a fixed
                    // ACTIVE.
                    if (oldStatus.SystemEvent.Recording.Value != newStatus.SystemEvent.Recording.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.Recording = newStatus.SystemEvent.Recording.Copy();
                        isChanged = true;

                        EventStatus changedConfigCmdType = new EventStatus(false);
                        changedConfigCmdType.SystemEvent = new SystemEventInfo(false);
                        changedConfigCmdType.SystemEvent.ConfigChange = new EventData();
                        // Reads the copy just stored in the diff, so this line must stay after the
                        // assignment above, or it would read a null Recording.
                        changedConfigCmdType.SystemEvent.ConfigChange.Context = changedEventStatus.SystemEvent.Recording.Context;
                        changedConfigCmdType.ChangedConfigURI = "recording.cgi?msubmenu=general";
                        changedConfigReqList.Add(changedConfigCmdType);
                    }

                    // Record filtering, recording errors, overwrite decoding, backup, frame drop,
                    // VPU and memory errors follow the plain pattern, with no extra requests.
                    if (oldStatus.SystemEvent.RecordFiltering.Value != newStatus.SystemEvent.RecordFiltering.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RecordFiltering = newStatus.SystemEvent.RecordFiltering.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.RecordingError.Value != newStatus.SystemEvent.RecordingError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RecordingError = newStatus.SystemEvent.RecordingError.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.OverwriteDecoding.Value != newStatus.SystemEvent.OverwriteDecoding.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.OverwriteDecoding = newStatus.SystemEvent.OverwriteDecoding.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.Backup.Value != newStatus.SystemEvent.Backup.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.Backup = newStatus.SystemEvent.Backup.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.RecordFrameDrop.Value != newStatus.SystemEvent.RecordFrameDrop.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.RecordFrameDrop = newStatus.SystemEvent.RecordFrameDrop.Copy();
                        isChanged = true;
                    }

                    if (oldStatus.SystemEvent.VPUError.Value != newStatus.SystemEvent.VPUError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.VPUError = newStatus.SystemEvent.VPUError.Copy();
                        isChanged = true;
                    }
                    
                    if (oldStatus.SystemEvent.MemoryError.Value != newStatus.SystemEvent.MemoryError.Value)
                    {
                        if (changedEventStatus.SystemEvent == null)
                        {
                            changedEventStatus.SystemEvent = new SystemEventInfo(false);
                        }
                        changedEventStatus.SystemEvent.MemoryError = newStatus.SystemEvent.MemoryError.Copy();
                        isChanged = true;
                    }
                }

                // The diff comes first, then the config requests in the order they were queued:
                // video loss batches in channel key order, followed by any recording request.
                if (isChanged)
                {
                    List<EventStatus> ret = new List<EventStatus>();
                    ret.Add(changedEventStatus);
                    // Skips AddRange when nothing was queued. A change with no config side effects
                    // returns a one-element list.
                    if (changedConfigReqList.Count > 0)
                    {
                        ret.AddRange(changedConfigReqList);
                    }
                    return ret;
                }

                // Null, not an empty list, signals no change, so callers must null-check before
                // indexing element 0.
                return null;
            }
            catch (Exception e)
            {
                // Any exception during comparison, such as a missing container on the new side, is
                // logged and returned as null, which callers cannot tell apart from no change.
                log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Lazily creates the diff's ChannelEvent map and the entry for chNum. When an entry exists
        /// it returns that entry, so repeated calls for one channel share it. initObject matters
        /// only for a newly created entry, and GetChangedEventStatus always passes false. Example:
        /// MotionDetection and Tampering change on channel 4; the first call creates entry 4, the
        /// second returns it, and both fields end up on one object.
        /// </summary>
        public static ChannelEventInfo AddChannelEventInfo(ref EventStatus changedEventStatus, int chNum, bool initObject)
        {
            if (changedEventStatus.ChannelEvent == null)
            {
                changedEventStatus.ChannelEvent = new SortedDictionary<int, ChannelEventInfo>();
            }

            ChannelEventInfo ci;
            // TryGetValue performs a single lookup, and the new entry is created and added only
            // when the channel has none yet.
            if (!changedEventStatus.ChannelEvent.TryGetValue(chNum, out ci))
            {
                ci = new ChannelEventInfo(initObject);
                changedEventStatus.ChannelEvent.Add(chNum, ci);
            }

            return ci;
        }

        /// <summary>
        /// Writes one JSON object whose top-level properties appear only for non-null members, in a
        /// fixed order: POSEvent, ChannelEvent, AlarmInput, AlarmOutput, AudioOutput, SystemEvent
        /// and ChangedConfigURI. Field names and values for POS, channel, system and RAID records
        /// come from the dictionaries that AttributeUtility.GetFieldWithValue returns. Keyed
        /// EventData maps use each entry's Get().
        /// </summary>
        public override string ToJson()
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer;
            // The writer sits on a StringWriter over sb, so everything written ends up in sb once
            // the writer is closed at the end.
            writer = new JsonTextWriter(new StringWriter(sb));

            writer.WriteStartObject();

            // POSEvent
            if (POSEvent != null)
            {
                // POS and channel entries become array elements, so the dictionary key is not
                // written. Whatever fields GetFieldWithValue returns for each object are what
                // identify it.
                writer.WritePropertyName("POSEvent");
                writer.WriteStartArray();

                foreach (var item in POSEvent.Values)
                {
                    // Each POS record is flattened into a name-to-string map, and each pair is
                    // written as a string property.
                    Dictionary<string, string> VariableList = AttributeUtility.GetFieldWithValue(item.GetType(), item);
                    writer.WriteStartObject();
                    foreach (var kv in VariableList)
                    {
                        writer.WritePropertyName(kv.Key);
                        writer.WriteValue(kv.Value);
                    }
                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
            }

            // ChannelEvent
            if (ChannelEvent != null)
            {
                writer.WritePropertyName("ChannelEvent");
                writer.WriteStartArray();

                // Channels are written in ascending channel order because the map is sorted. A
                // diff lists only the channels that changed.
                foreach (var item in ChannelEvent.Values)
                {
                    Dictionary<string, string> VariableList = AttributeUtility.GetFieldWithValue(item.GetType(), item);
                    writer.WriteStartObject();

                    foreach (var kv in VariableList)
                    {
                        // VideoAnalytics and AudioAnalytics are nested objects, so their own
                        // fields are reflected separately and written as a sub-object instead of
                        // the single string GetFieldWithValue gave for them.
                        if (kv.Key == "VideoAnalytics")
                        {
                            writer.WritePropertyName(kv.Key);
                            Dictionary<string, string> VA_VariableList = AttributeUtility.GetFieldWithValue(item.VideoAnalytics.GetType(), item.VideoAnalytics);

                            writer.WriteStartObject();
                            foreach (var va_kv in VA_VariableList)
                            {
                                writer.WritePropertyName(va_kv.Key);
                                writer.WriteValue(va_kv.Value);
                            }
                            writer.WriteEndObject();
                        }
                        else if (kv.Key == "AudioAnalytics")
                        {
                            writer.WritePropertyName(kv.Key);
                            Dictionary<string, string> AA_VariableList = AttributeUtility.GetFieldWithValue(item.AudioAnalytics.GetType(), item.AudioAnalytics);

                            writer.WriteStartObject();
                            foreach (var aa_kv in AA_VariableList)
                            {
                                writer.WritePropertyName(aa_kv.Key);
                                writer.WriteValue(aa_kv.Value);
                            }
                            writer.WriteEndObject();
                        }
                        else
                        {
                            // Every other channel field is written under its field name, with the
                            // string that GetFieldWithValue produced as its value.
                            writer.WritePropertyName(kv.Key);
                            writer.WriteValue(kv.Value);
                        }
                    }
                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
            }

            // AlarmInput
            if (AlarmInput != null)
            {
                // Keyed groups become JSON objects whose property names are the integer keys as
                // text. Example: AlarmInput key 2 is written as property "2" holding Get() of that
                // entry.
                writer.WritePropertyName("AlarmInput");
                writer.WriteStartObject();

                foreach (var item in AlarmInput)
                {
                    writer.WritePropertyName(item.Key.ToString());
                    writer.WriteValue(item.Value.Get());
                }

                writer.WriteEndObject();
            }

            // AlarmOutput
            if (AlarmOutput != null)
            {
                writer.WritePropertyName("AlarmOutput");
                writer.WriteStartObject();

                foreach (var item in AlarmOutput)
                {
                    writer.WritePropertyName(item.Key.ToString());
                    writer.WriteValue(item.Value.Get());
                }

                writer.WriteEndObject();
            }

            // AudioOutput
            if (AudioOutput != null)
            {
                writer.WritePropertyName("AudioOutput");
                writer.WriteStartObject();

                foreach (var item in AudioOutput)
                {
                    writer.WritePropertyName(item.Key.ToString());
                    writer.WriteValue(item.Value.Get());
                }

                writer.WriteEndObject();
            }

            // SystemEvent
            if (SystemEvent != null)
            {
                writer.WritePropertyName("SystemEvent");
                // System fields are reflected the same way as channel records, and three
                // collection-valued fields get special handling below.
                Dictionary<string, string> systemEvents = AttributeUtility.GetFieldWithValue(SystemEvent.GetType(), SystemEvent);
                writer.WriteStartObject();

                foreach (var item in systemEvents)
                {
                    // Network and InternalHDDConnect are written as nested objects keyed by their
                    // integer keys, and RAIDEvents as an array of reflected records. The string
                    // that GetFieldWithValue produced for these three collections is not used.
                    if (item.Key == "Network")
                    {
                        writer.WritePropertyName(item.Key);
                        writer.WriteStartObject();

                        foreach (var net in SystemEvent.Network)
                        {
                            writer.WritePropertyName(net.Key.ToString());
                            writer.WriteValue(net.Value.Get());
                        }

                        writer.WriteEndObject();
                    }
                    else if (item.Key == "InternalHDDConnect")
                    {
                        writer.WritePropertyName(item.Key);
                        writer.WriteStartObject();

                        foreach (var ch in SystemEvent.InternalHDDConnect)
                        {
                            writer.WritePropertyName(ch.Key.ToString());
                            writer.WriteValue(ch.Value.Get());
                        }

                        writer.WriteEndObject();
                    }
                    else if (item.Key == "RAIDEvents")
                    {
                        writer.WritePropertyName(item.Key);
                        writer.WriteStartArray();
                        // Each RAID record carries its own RAID number among its reflected fields,
                        // since array elements have no key.
                        foreach (var it in SystemEvent.RAIDEvents)
                        {
                            Dictionary<string, string> raid = AttributeUtility.GetFieldWithValue(it.GetType(), it);
                            writer.WriteStartObject();

                            foreach (var kv in raid)
                            {
                                writer.WritePropertyName(kv.Key);
                                writer.WriteValue(kv.Value);
                            }
                            writer.WriteEndObject();
                        }
                        writer.WriteEndArray();
                    }
                    else
                    {                        
                        // The remaining system fields are written as name and string pairs from
                        // the reflected map.
                        writer.WritePropertyName(item.Key);
                        writer.WriteValue(item.Value);                    
                    }
                }
                writer.WriteEndObject();
            }

            // The URI is added only for a non-empty value, so snapshots without it produce no
            // ChangedConfigURI property.
            if (!string.IsNullOrEmpty(ChangedConfigURI))
            {
                writer.WritePropertyName("ChangedConfigURI");
                writer.WriteValue(ChangedConfigURI);
            }

            writer.WriteEndObject();

            // Closing ends output to the underlying StringWriter, so sb is read only after this
            // call.
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Renders the same non-null members as key=value lines ending in CRLF, in the same order
        /// as ToJson. Dotted paths embed the dictionary keys. Example: AlarmInput key 3 produces a
        /// line starting "AlarmInput.3=" followed by that entry's Get().
        /// </summary>
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();

            // POSEvent
            if (POSEvent != null)
            {
                foreach (var item in POSEvent)
                {
                    // Only KeywordMatch is printed for POS entries. Its Value is formatted through
                    // its string form, for example "POS.1.KeywordMatch=" followed by the value.
                    sb.AppendFormat("POS.{0}.KeywordMatch={1}\r\n", item.Key, item.Value.KeywordMatch.Value);
                }
            }

            // ChannelEvent
            if (ChannelEvent != null)
            {
                foreach (var item in ChannelEvent)
                {
                    // Each channel field becomes "Channel.{key}.{field}={value}". Example:
                    // MotionDetection on channel 5 gives "Channel.5.MotionDetection=" followed by
                    // the reflected string.
                    Dictionary<string, string> VariableList = AttributeUtility.GetFieldWithValue(item.Value.GetType(), item.Value);

                    foreach (var kv in VariableList)
                    {
                        if (kv.Key == "VideoAnalytics")
                        {
                            // Nested analytics add one more path level. Example: Passing on
                            // channel 5 gives "Channel.5.VideoAnalytics.Passing=" followed by the
                            // value.
                            Dictionary<string, string> VA_VariableList = AttributeUtility.GetFieldWithValue(item.Value.VideoAnalytics.GetType(), item.Value.VideoAnalytics);
                            foreach (var va_kv in VA_VariableList)
                            {
                                sb.AppendFormat("Channel.{0}.{1}.{2}={3}\r\n", item.Key, kv.Key, va_kv.Key, va_kv.Value);
                            }
                        }
                        else if (kv.Key == "AudioAnalytics")
                        {
                            Dictionary<string, string> AA_VariableList = AttributeUtility.GetFieldWithValue(item.Value.AudioAnalytics.GetType(), item.Value.AudioAnalytics);
                            foreach (var aa_kv in AA_VariableList)
                            {
                                sb.AppendFormat("Channel.{0}.{1}.{2}={3}\r\n", item.Key, kv.Key, aa_kv.Key, aa_kv.Value);
                            }
                        }
                        else
                        {
                            // A field named Channel is skipped because the channel key is already
                            // part of every line's path.
                            if (kv.Key != "Channel")
                            {
                                sb.AppendFormat("Channel.{0}.{1}={2}\r\n", item.Key, kv.Key, kv.Value);
                            }
                        }
                    }
                }
            }

            // AlarmInput
            if (AlarmInput != null)
            {
                // Keyed groups print one line per key using Get(), in ascending key order.
                foreach (var item in AlarmInput)
                {
                    sb.AppendFormat("AlarmInput.{0}={1}\r\n", item.Key, item.Value.Get());
                }
            }

            // AlarmOutput
            if (AlarmOutput != null)
            {
                foreach (var item in AlarmOutput)
                {
                    sb.AppendFormat("AlarmOutput.{0}={1}\r\n", item.Key, item.Value.Get());
                }
            }

            // AudioOutput
            if (AudioOutput != null)
            {
                foreach (var item in AudioOutput)
                {
                    sb.AppendFormat("AudioOutput.{0}={1}\r\n", item.Key, item.Value.Get());
                }
            }

            // SystemEvent
            if (SystemEvent != null)
            {
                // System fields are reflected once, and the three collection-valued fields are
                // expanded below instead of being printed as one string.
                Dictionary<string, string> VariableList = AttributeUtility.GetFieldWithValue(SystemEvent.GetType(), SystemEvent);

                foreach (var item in VariableList)
                {
                    if (item.Key == "Network")
                    {
                        foreach (var net in SystemEvent.Network)
                        {
                            // Prints the whole EventData through its string form rather than
                            // through Get() as the JSON path does, so these lines depend on how
                            // EventData formats itself.
                            sb.AppendFormat("SystemEvent.Network.{0}={1}\r\n", net.Key, net.Value);
                        }
                    }
                    else if (item.Key == "InternalHDDConnect")
                    {
                        foreach (var ch in SystemEvent.InternalHDDConnect)
                        {
                            // Internal HDD connect lines use the same direct formatting of the
                            // EventData object as Network.
                            sb.AppendFormat("SystemEvent.InternalHDDConnect.{0}={1}\r\n", ch.Key, ch.Value);
                        }
                    }
                    else if (item.Key == "RAIDEvents")
                    {
                        foreach (var it in SystemEvent.RAIDEvents)
                        {
                            Dictionary<string, string> raidVariableList = AttributeUtility.GetFieldWithValue(it.GetType(), it);
                            foreach (var kv in raidVariableList)
                            {
                                // The RAID number is placed after the field name. Example: RAID 0
                                // with RAIDFail set gives "SystemEvent.RAIDFail.0=" followed by
                                // the value. The RAID field itself is skipped because it already
                                // appears in the path.
                                if (kv.Key != "RAID")
                                {
                                    sb.AppendFormat("SystemEvent.{0}.{1}={2}\r\n", kv.Key, it.RAID, kv.Value);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Remaining system fields print as "SystemEvent.{field}=" followed by the
                        // reflected string.
                        sb.AppendFormat("SystemEvent.{0}={1}\r\n", item.Key, item.Value);
                    }
                }
            }

            if (!string.IsNullOrEmpty(ChangedConfigURI))
            {
                // Added as the last line, and only when non-empty, matching the JSON rule.
                sb.AppendFormat("ChangedConfigURI={0}\r\n", ChangedConfigURI);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Chooses the renderer by content type. Formatting with "{0}" returns the renderer's
        /// string unchanged. Any CONTENT_TYPE other than JSON or TEXT throws SunapiException with
        /// InvalidParameter, which the caller must handle.
        /// </summary>
        public string GetMonitorString(CONTENT_TYPE contentType)
        {
            switch(contentType)
            {
                case CONTENT_TYPE.JSON:
                    {
                        return string.Format("{0}", ToJson());
                    }

                case CONTENT_TYPE.TEXT:
                    {
                        return string.Format("{0}", ToText());
                    }

                default:
                    {
                        throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
                    }
            }
        }
    }
}
