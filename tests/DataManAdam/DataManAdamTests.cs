/*
 * Drives DataManager.DM against an AdamStandInDevice on 127.0.0.1. Handlers on the static Event
 * and Response sinks filter by device id and feed two queues, which the test reads through Next.
 * The first test follows connect, device info, an alarm-in trigger and an alarm-out switch. The
 * second attaches its event handler only after polling has begun and still expects a pre-set alarm
 * to be reported. Each test uses its own port and device id, and disconnects and unsubscribes in
 * finally.
 */
using System;
using System.Collections.Concurrent;
using Advantech.Adam;
using DataManAdam.DataStructure;
using DataManAdam.Enumerations;
using DataManLibAdam;
using Xunit;
using DeviceEventArgs = DataManAdam.EventArgs.DeviceEventArgs;

namespace SSM.Tests.DataManAdam
{
    public class DataManAdamTests
    {
        [Fact]
        public void ConnectReadsAlarmInAndControlsAlarmOut()
        {
            var events = new BlockingCollection<DeviceEventArgs>();
            var responses = new BlockingCollection<DeviceEventArgs>();
            // The sinks are static and shared, so each handler ignores other device ids.
            DataManager.DeviceEventSink onEvent = (id, e) => { if (id == 7) events.Add(e); };
            DataManager.DeviceEventSink onResponse = (id, e) => { if (id == 7) responses.Add(e); };
            DataManager.Event += onEvent;
            DataManager.Response += onResponse;
            // The last argument, 12, is the alarm-in count that the device info must report later.
            using (var module = new AdamStandInDevice("127.0.0.1", 5020, 0x6050, "pw", "io-room-1", 12))
            {
                try
                {
                    // Connect and device info; alarm out 3 is already on and is not reported as a change
                    module.SetCoil(17 + 3 - 1, true);
                    DataManager.DM.Connect(7, "ADAM-6050", "127.0.0.1", 5020, "admin", "pw", 0);
                    DeviceEventArgs r = Next(responses, ADAM_COMMAND.DEVICE_CONNECT);
                    Assert.Equal(ADAM_RES_CODE.NOERR, r.Data);
                    // GetAdamDevice answers through Response with OBJECT_LIST, whose Data is an
                    // AdamInfo.
                    DataManager.DM.GetAdamDevice(7);
                    var info = (AdamInfo)Next(responses, ADAM_COMMAND.OBJECT_LIST).Data;
                    Assert.Equal("ADAM-6050", info.ModelName);
                    Assert.Equal("127.0.0.1", info.IpAddress);
                    Assert.Equal(12, info.AlarmInCount);
                    Assert.Equal(6, info.AlarmOutCount);

                    // Alarm in 5 goes on: the poll reports channel 5
                    module.SetCoil(5, true);
                    // The trigger comes from polling, so Next waits up to 3 seconds per item and
                    // skips other commands.
                    Assert.Equal(5, Next(events, ADAM_COMMAND.ALARM_TRIGGER).Data);

                    // Alarm out 2 switched on: response, coil 18 on the module, then the poll reports the change
                    DataManager.DM.AlarmOutControl(7, new AlarmOutControl { Channel = 2, Action = true });
                    // The response carries the AlarmOutControl back with ResCode filled in.
                    var done = (AlarmOutControl)Next(responses, ADAM_COMMAND.ALARMOUT_CONTROL).Data;
                    Assert.Equal(ADAM_RES_CODE.NOERR, done.ResCode);
                    // Alarm out 2 is coil 17 + 2 − 1 = 18, the same mapping used to preset alarm
                    // out 3 on coil 19.
                    Assert.True(module.GetCoil(18));
                    // The poll then reports channel 2 as changed, unlike channel 3, which was
                    // already on at connect.
                    var changed = (AlarmOutControl)Next(events, ADAM_COMMAND.ALARMOUT_CONTROL).Data;
                    Assert.Equal(2, changed.Channel);
                    Assert.True(changed.Action);
                }
                finally
                {
                    DataManager.DM.Disconnect(7);
                    DataManager.Event -= onEvent;
                    DataManager.Response -= onResponse;
                }
            }
        }

        [Fact]
        public void AlarmBeforeTheHostListensToEventsKeepsThePollingGoing()
        {
            var events = new BlockingCollection<DeviceEventArgs>();
            var responses = new BlockingCollection<DeviceEventArgs>();
            DataManager.DeviceEventSink onEvent = (id, e) => { if (id == 8) events.Add(e); };
            DataManager.DeviceEventSink onResponse = (id, e) => { if (id == 8) responses.Add(e); };
            // The host listens to responses only; alarm events come before it listens to them.
            DataManager.Response += onResponse;
            using (var module = new AdamStandInDevice("127.0.0.1", 5021, 0x6060, "pw", "io-room-2", 6))
            {
                try
                {
                    // Alarm in 2 is on before Connect, so the first poll sees it while no event
                    // handler exists.
                    module.SetCoil(2, true);
                    DataManager.DM.Connect(8, "ADAM-6060", "127.0.0.1", 5021, "admin", "pw", 0);
                    Assert.Equal(ADAM_RES_CODE.NOERR, Next(responses, ADAM_COMMAND.DEVICE_CONNECT).Data);
                    DataManager.DM.GetAdamDevice(8);
                    Next(responses, ADAM_COMMAND.OBJECT_LIST);
                    // The 600 ms pause lets polling run while only the Response handler is
                    // attached.
                    System.Threading.Thread.Sleep(600);

                    DataManager.Event += onEvent;
                    // After the late subscription, an ALARM_TRIGGER for channel 2 must still
                    // arrive.
                    Assert.Equal(2, Next(events, ADAM_COMMAND.ALARM_TRIGGER).Data);
                }
                finally
                {
                    DataManager.DM.Disconnect(8);
                    DataManager.Event -= onEvent;
                    DataManager.Response -= onResponse;
                }
            }
        }

        /// <summary>
        /// Queued items for other commands are discarded until the wanted one appears. Each take
        /// waits up to 3 seconds, so a queue that stays empty that long ends in a TimeoutException
        /// naming the command.
        /// </summary>
        static DeviceEventArgs Next(BlockingCollection<DeviceEventArgs> queue, ADAM_COMMAND command)
        {
            DeviceEventArgs e;
            while (queue.TryTake(out e, TimeSpan.FromSeconds(3)))
                if (e.Command == (uint)command)
                    return e;
            throw new TimeoutException("no " + command);
        }
    }
}
