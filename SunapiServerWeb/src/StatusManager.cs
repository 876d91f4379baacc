/*
 * Runs a background thread that sweeps the shared EventStatus once a second. For every EventData
 * found in a field of a visited object whose context is neither NONE nor OFF, it sets the context
 * to OFF once more than 5000 ticks have passed since its last update. start creates the thread;
 * stop clears the run flag, waits up to five seconds, then aborts it. Each sweep holds the lock on
 * EventStatus. Writers whose updates must not interleave with a reset have to lock the same
 * object. Reflection walks public fields recursively through nested objects, int-keyed EventData
 * dictionaries and RaidEvent lists.
 */
using RENSATO.SSM.Libraries.DataStructure;
using Library.Logger;
using SunapiServerWeb.datastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace SunapiServerWeb
{
    public class StatusManager
    {       
        /// <summary>
        /// This is the state that the sweep reads and resets in place, and it is also the object
        /// the sweep locks.
        /// </summary>
        public static EventStatus EventStatus = new EventStatus(true);
        public static ChangedEventStatusEventHandler EventStatusChangedEvent = null;

        private static Thread statusManageThread = null;
        /// <summary>
        /// The loop checks this flag, so clearing it ends the thread after the current pass and its
        /// one-second sleep.
        /// </summary>
        private static bool isStart = false;

        private static readonly Logger log = LogConfig.GET(typeof(StatusManager));

        public static void start()
        {
            isStart = true;
            statusManageThread = new Thread(statusManageThreadHandler);
            statusManageThread.Start();
        }

        public static void stop()
        {
            isStart = false;
            if (statusManageThread != null)
            {
                // Join returns false only when the thread is still running after 5000 ms. Only in
                // that case is the thread aborted and then joined with no timeout.
                if (statusManageThread.Join(5000) == false && statusManageThread.IsAlive)
                {
                    statusManageThread.Abort();
                    statusManageThread.Join();
                }
                statusManageThread = null;
            }
        }
        private static void statusManageThreadHandler()
        {
            log.Infof("statusManageThreadHandler start");

            while (isStart)
            {
                lock (EventStatus)
                {
                    foreach (PosEvent evt in EventStatus.POSEvent.Values)
                    {
                        resetStatusValue(evt.GetType(), evt);
                    }

                    foreach (ChannelEventInfo chEvt in EventStatus.ChannelEvent.Values)
                    {
                        resetStatusValue(chEvt.GetType(), chEvt);
                    }

                    foreach (EventData evt in EventStatus.AlarmInput.Values)
                    {
                        resetStatusValue(evt.GetType(), evt);
                    }

                    foreach (EventData evt in EventStatus.AlarmOutput.Values)
                    {
                        resetStatusValue(evt.GetType(), evt);
                    }
                    foreach (EventData evt in EventStatus.AudioOutput.Values)
                    {
                        resetStatusValue(evt.GetType(), evt);
                    }

                    resetStatusValue(EventStatus.SystemEvent.GetType(), EventStatus.SystemEvent);
                }
                Thread.Sleep(1000);
            }
            log.Infof("statusManageThreadHandler end");
        }

        /// <summary>
        /// Visits the public fields of obj. Nulls and value-type values are skipped. An EventData
        /// value is timed out in place, and collections are copied before they are walked, so the
        /// loop iterates a snapshot rather than the live collection.
        /// </summary>
        private static void resetStatusValue(Type type, object obj)
        {
            // valuetype 은 무시
            if (type.IsValueType)
            {
                return;
            }

            FieldInfo[] infos = type.GetFields();
            foreach (var info in infos)
            {
                var value = info.GetValue(obj);
                if(value != null && !value.GetType().IsValueType)
                {
                    // The check compares exact types, so a subclass of EventData is not timed out
                    // here. It falls through to the last branch and is walked field by field
                    // instead.
                    if (value.GetType() == typeof(EventData))
                    {
                        EventData evt = value as EventData;
                        if (evt.Context != EVENT_CONTEXT.NONE && evt.Context != EVENT_CONTEXT.OFF)
                        {
                            uint tickCount = Win32API.GetTickCount();
                            // GetTickDiff receives the last update tick and the current tick. Only
                            // a gap larger than 5000 switches the context to OFF. A context
                            // already at NONE or OFF is never touched.
                            uint diffTick = Win32API.GetTickDiff(evt.LastUpdateTick, tickCount);
                            if (diffTick > 5000)
                            {
                                evt.Context = EVENT_CONTEXT.OFF;
                            }
                        }
                    }
                    else if (value is Dictionary<int, EventData>)
                    {
                        List<EventData> evtList = new List<EventData>((value as Dictionary<int, EventData>).Values.ToList());
                        foreach (var evt in evtList)
                            resetStatusValue(evt.GetType(), evt);
                    }
                    else if (value is List<RaidEvent>)
                    {
                        List<RaidEvent> evtList = new List<RaidEvent>(value as List<RaidEvent>);
                        foreach (var evt in evtList)
                            resetStatusValue(evt.GetType(), evt);
                    }
                    else
                    {
                        // Any other reference-type value is walked the same way, one level deeper.
                        resetStatusValue(value.GetType(), value);
                    }
                }
            }
        }
    }
}
