/*
 * Drives one networked ADAM I/O module. Connect looks the module up by address, checks its model,
 * login and password, opens a TCP socket and loads its layout through SetAdamInfo, reporting each
 * outcome through Response. GetObject then reports the loaded AdamInfo and starts a polling
 * thread. That thread reads the alarm-in and alarm-out coils about every 250 ms and raises Event
 * for triggered inputs and changed outputs. When the module cannot be reached, a timer may retry
 * the lookup and socket connection every 5 seconds until it succeeds or EndTimer stops it.
 * deviceSocket is shared by the polling thread, the timer and callers, and every Modbus exchange
 * locks on it.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Net.Sockets;
using System.Collections;

using Advantech.Adam;

using DataManAdam.DataStructure;
using DataManAdam.Enumerations;

namespace DataManAdam
{
    /// <summary>
    /// ADAM_SP Device Composite Class
    /// Support ADAM-6050 Digital Input/Output Modules
    /// Support ADAM-6060 Relay Modules
    /// Support ADAM-6066 Mixed Type Modules
    /// </summary>
    public class AdamDevice : IDisposable
    {
        /// <summary>
        /// Device Event Sink delegate, invoked by AdamDevice for event or response
        /// </summary>
        /// <param name="serverGroupID">serverGroupID for distinguishing devices</param>
        /// <param name="e">event data class</param>
        public delegate void DeviceEventSink(int serverGroupID, EventArgs.DeviceEventArgs e);

        /// <summary>
        /// Event for device event notification, such as alarmin alarm_released, alarmin alarm_accumulated... etc.
        /// </summary>
        public event DeviceEventSink Event;

        /// <summary>
        /// Response for device response notification, such as error_timeout, no device, connect/disconnect device, etc.
        /// </summary>
        public event DeviceEventSink Response;

        /** 
         * Members for ADAM_SP Device Composite Class
         */
        public int connectionID;                       // Serve group ID for reference from upper layer
        /// <summary>
        /// Shared by the polling thread, the reconnect timer and caller threads; the object itself
        /// is used as the lock around Modbus calls.
        /// </summary>
        public AdamSocket deviceSocket;               // class AdamSocket
        /// <summary>
        /// Filled by SetAdamInfo. Its AlarmInCount, AlarmOutCount and alarmOutStatus size the coil
        /// reads, so it must be loaded before StartThread runs.
        /// </summary>
        public AdamInfo adamInfo;                       // class AdamInfo, for device infomation
        public Thread connectionSensorThread;           // thread for connection Sensor check for alarm_in                                                      
        /// <summary>
        /// Loop condition of Thread_ConnectionSensorChecker; clearing it ends the loop at its next
        /// check.
        /// </summary>
        public bool bConnectionSensorThread;            // thread flag for start/end control
        /// <summary>
        /// Null when no reconnect timer exists; StartTimer creates one only while it is null, and
        /// EndTimer disposes and clears it.
        /// </summary>
        public System.Threading.Timer connectTimer;     // handle for device connection timer

        // Members for AdamSocket Connect Multiple times
        public string ipAddress;
        /// <summary>
        /// Saved by Connect so ConnectTimer can retry with the same address, port and password.
        /// </summary>
        public int port;
        public string userID;
        public string password;
        
        /// <summary>
        /// CnxID is passed back as the first argument of every Event and Response raised for this
        /// device.
        /// </summary>
        public AdamDevice(int CnxID)
        {
            connectionID = CnxID;
            deviceSocket = new AdamSocket();
            adamInfo = new AdamInfo();
            bConnectionSensorThread = false; 
        }

        public void Dispose()
        {
            // The timer is stopped first so a retry cannot reconnect the socket while it is being
            // torn down.
            EndTimer();
            EndThread();
            // Joining the current thread would block forever, which would happen when Dispose runs
            // from a handler raised on the polling thread.
            if (connectionSensorThread != null && connectionSensorThread != Thread.CurrentThread)
                connectionSensorThread.Join();

            if (deviceSocket != null)
            {
                deviceSocket.Disconnect();
                deviceSocket = null;
            }
        }

        /// <summary>
        /// Thread for monitor the AlarmIn state of ADAM-6050/6060/6066
        /// </summary>
        public void StartThread()
        {
            // Set before the thread starts so the loop's first check passes.
            bConnectionSensorThread = true;
            ThreadStart adamEventStart = new ThreadStart(this.Thread_ConnectionSensorChecker);
            connectionSensorThread = new Thread(adamEventStart);
            connectionSensorThread.Name = "SensorChecker";
            connectionSensorThread.Start();
        }

        /// <summary>
        /// End the thread started by StartThread
        /// </summary>
        public void EndThread()
        {
            // Only signals the loop and does not wait for the thread; Dispose and Disconnect do
            // the waiting.
            bConnectionSensorThread = false;
        }

        /// <summary>
        /// Connection SensorChecker Thread for ADAM_SP
        /// </summary>
        private void Thread_ConnectionSensorChecker()
        {
            while (bConnectionSensorThread)
            {
                bool[] AlarmIn;
                bool[] AlarmOut;
                byte[] digitalInputConfig;
                // Coil numbers are 1-based here: alarm-in channel n is coil n, and alarm-out
                // channel n is coil 16 + n, matching the 17 + Channel - 1 used by AlarmOutControl.
                int AlarmInCoilRefNo = 1;        // Start coil ref.no. 0x0001 for alarm_in
                int AlarmOutCoilRefNo = 17;      // Start coil ref.no. 0x0011 for alarm_out

                bool bCoilStatus;
                bool bAlarmOutStatus;
                // All three reads run under one lock so a ForceSingleCoil from AlarmOutControl, or
                // the reads in SetAdamInfo, cannot interleave with them.
                lock (deviceSocket)
                {
                    /* Alarm In Status */
                    bCoilStatus = deviceSocket.Modbus().ReadCoilStatus(AlarmInCoilRefNo, adamInfo.AlarmInCount, out AlarmIn);

                    /* Alarm Out Status */
                    bAlarmOutStatus = deviceSocket.Modbus().ReadCoilStatus(AlarmOutCoilRefNo, adamInfo.AlarmOutCount, out AlarmOut);

                    /* Digital Input Config */
                    deviceSocket.DigitalInput().GetIOConfig(out digitalInputConfig);
                }
                
                /* Alarm In Status */
                if (bCoilStatus)
                {
                    for (int i = 0; i < AlarmIn.Length; i++)
                    {
                        // The input config must cover every alarm-in channel; otherwise no trigger
                        // events are raised on this pass.
                        if (digitalInputConfig != null && digitalInputConfig.Length >= AlarmIn.Length)
                        {
                            // mask for high active bit
                            // Digital input status consider negotiate
                            // False-False       ,    0x00        ,    0x00
                            // False-True          ,    ~0x00      ,    0x80    
                            // True-False        ,     ~0x00      ,   0x80      
                            // True-True         ,    0x00         ,  0x00         
                            if (!AlarmIn[i] && (digitalInputConfig[i] & 0x80) == 0x00 || 
                                AlarmIn[i] && (digitalInputConfig[i] & 0x80) == 0x80)   
                            {
                                // Fires when the coil state matches bit 0x80 of that channel's
                                // input config: coil false with the bit clear, or coil true with
                                // the bit set. For example, config 0x80 with the coil true
                                // triggers, and config 0x80 with the coil false does not. No
                                // previous state is kept, so the event repeats on every pass while
                                // the condition holds.
                                EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
                                deviceEvent.Command = (uint)ADAM_COMMAND.ALARM_TRIGGER;              // command
                                // Data carries the 1-based channel number, so AlarmIn[0] is
                                // reported as 1.
                                deviceEvent.Data = i + 1;
                                Event?.Invoke(connectionID, deviceEvent);
                            }
                        }                       
                    }
                }
                else
                {
                    Trace.WriteLine("[ADAM_SP] ReadCoilStatus - AlarmIn Fail");
                    // A failed alarm-in read is treated as loss of the module: polling stops,
                    // DEVICE_DISCONNECT is raised and the reconnect timer takes over.
                    bConnectionSensorThread = false;

                    EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
                    deviceEvent.Command = (uint)ADAM_COMMAND.DEVICE_DISCONNECT;   // command
                    Event?.Invoke(connectionID, deviceEvent);

                    // ConnectTimer reconnects and reloads the info but does not call StartThread.
                    StartTimer();
                    break;
                }
                
                /* Alarm Out Status */
                if (bAlarmOutStatus)
                {
                    for (int i = 0; i < AlarmOut.Length; i++)
                    {
                        // alarmOutStatus holds the last reported state, seeded by SetAdamInfo, so
                        // ALARMOUT_CONTROL is raised only when a coil's read value changes.
                        if (adamInfo.alarmOutStatus[i] != AlarmOut[i])
                        {
                            EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
                            AlarmOutControl alarmOutControl = new AlarmOutControl();

                            deviceEvent.Command = (uint)ADAM_COMMAND.ALARMOUT_CONTROL;
                            alarmOutControl.Channel = (Int32)(i + 1);
                            alarmOutControl.Action = AlarmOut[i];
                            deviceEvent.Data = alarmOutControl;
                            Event?.Invoke(connectionID, deviceEvent);

                            // Updated after raising so each change is reported once.
                            adamInfo.alarmOutStatus[i] = AlarmOut[i];
                        }
                    }
                }
                else
                {
                   // A failed alarm-out read is only traced, and polling continues.
                   Trace.WriteLine("[ADAM_SP] ReadCoilStatus - AlarmOut Fail");
                }
                // Sets the poll rate at roughly four passes per second, plus read time.
                Thread.Sleep(250);
            }

        }
       
        /// <summary>
        /// Connect To Device
        /// </summary>
        /// <param name="modelName">device name</param>
        /// <param name="ipAddress">device ip address</param>
        /// <param name="port">device port</param>
        public void Connect(string modelName, string ipAddress, int port, string userID, string password, uint bReconnect)
        {
            // A model name of the form prefix-code is checked against the module's device ID; a
            // name without exactly one hyphen skips that check.
            string[] modelPass = modelName.Split('-');
            
            this.ipAddress = ipAddress;
            this.port = port;
            this.userID = userID;
            this.password = password;

            EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
            deviceEvent.Command = (uint)ADAM_COMMAND.DEVICE_CONNECT;
            ArrayList deviceList;
            // Only the first entry returned for the address is used.
            AdamSocket.GetAdamDeviceList(ipAddress, 500, out deviceList);
            if (deviceList != null && deviceList.Count > 0)
            {
                AdamInformation adamInfo = (AdamInformation)deviceList[0];

                /* Compare Model Password */
                if (modelPass.Length == 2)
                {
                    // Each device ID byte becomes two hex digits, so bytes 0x60 and 0x50 give
                    // "6050", which matches the name "ADAM-6050".
                    if (modelPass[1] != string.Format("{0:X02}{1:X02}", adamInfo.DeviceID[0], adamInfo.DeviceID[1]))
                    {
                        deviceEvent.Data = ADAM_RES_CODE.ERR_DEVICE_MODEL_MISMATCH;
                        Response(connectionID, deviceEvent);
                        return;
                    }
                }
                        
                // Only one fixed login ID is accepted, and any other ID fails before the password
                // is compared.
                if (userID != "admin")
                {
                    deviceEvent.Data = ADAM_RES_CODE.ERR_LOGIN_ID;
                    Response(connectionID, deviceEvent);
                    return;
                }
                else
                {
                    if (adamInfo.Password != password)
                    {
                        deviceEvent.Data = ADAM_RES_CODE.ERR_LOGIN_PW;
                        Response(connectionID, deviceEvent);
                        return;
                    }
                }

                // Each failed check above returns after a single Response, so only a module that
                // passes every check reaches the socket connect.
                if (deviceSocket.Connect(ipAddress, ProtocolType.Tcp, port))
                {
                    deviceEvent.Data = ADAM_RES_CODE.NOERR; 
                    // SetAdamInfo runs before Response, so a handler that calls GetObject sees the
                    // loaded counts and output state.
                    SetAdamInfo(ipAddress, port);
                    Response(connectionID, deviceEvent);
                    return;
                }
                else
                {
                    deviceEvent.Data = ADAM_RES_CODE.ERR_NETWORK;
                    Response(connectionID, deviceEvent);
                    // A socket failure after a successful lookup starts the retry timer whatever
                    // bReconnect is.
                    StartTimer();
                }
            }
            else
            {
                deviceEvent.Data = ADAM_RES_CODE.ERR_NETWORK; 
                Response(connectionID, deviceEvent);
                // Only a failed lookup honors bReconnect.
                if (bReconnect == 1)
                    StartTimer();
            }
        }


        /// <summary>
        /// Disconnect From Device
        /// </summary>
        public void Disconnect()
        {
            bConnectionSensorThread = false;
            if (connectionSensorThread != null)
            {
                // Gives the poller 5 seconds to finish its pass and exit before it is aborted.
                if (!connectionSensorThread.Join(5000))
                    if (connectionSensorThread.IsAlive)
                    {
                        connectionSensorThread.Abort();
                        connectionSensorThread.Join();
                    }
            }
            EndTimer();
            
            // deviceSocket stays assigned and can connect again; Dispose is what releases it.
            deviceSocket.Disconnect();
        }

        /// <summary>
        /// set adamInfo
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        public void SetAdamInfo(string ipAddress, int port)
        {
            ArrayList deviceList;
            // Looks the module up again instead of reusing Connect's result, so the reconnect path
            // can call this too.
            AdamSocket.GetAdamDeviceList(ipAddress, 500, out deviceList);
            if (deviceList != null && deviceList.Count > 0)
            {
                AdamInformation adamInfo = (AdamInformation)deviceList[0];
                this.adamInfo.DeviceName = adamInfo.DeviceName;
                // ModelName is rebuilt from the device ID (bytes 0x60 and 0x66 give ADAM-6066) and
                // selects the channel counts below.
                this.adamInfo.ModelName = string.Format("ADAM-{0:X02}{1:X02}", adamInfo.DeviceID[0], adamInfo.DeviceID[1]);
                this.adamInfo.IpAddress = string.Format("{0}.{1}.{2}.{3}", adamInfo.IP[0], adamInfo.IP[1], adamInfo.IP[2], adamInfo.IP[3]);
                this.adamInfo.MacAddress = string.Format("{0:X02}:{1:X02}:{2:X02}:{3:X02}:{4:X02}:{5:X02}",
                                                               adamInfo.Mac[0], adamInfo.Mac[1], adamInfo.Mac[2], adamInfo.Mac[3], adamInfo.Mac[4], adamInfo.Mac[5]);
                this.adamInfo.Subnet = string.Format("{0}.{1}.{2}.{3}", adamInfo.Subnet[0], adamInfo.Subnet[1], adamInfo.Subnet[2], adamInfo.Subnet[3]);
                this.adamInfo.Gateway = string.Format("{0}.{1}.{2}.{3}", adamInfo.Gateway[0], adamInfo.Gateway[1], adamInfo.Gateway[2], adamInfo.Gateway[3]);
                this.adamInfo.Port = port;
                this.adamInfo.ModelType = "ADAM";

                // Any other model name leaves both counts unchanged, which for a new AdamInfo is
                // zero.
                if (this.adamInfo.ModelName == "ADAM-6050")
                {
                    this.adamInfo.AlarmInCount = 12;
                    this.adamInfo.AlarmOutCount = 6;
                }
                else if (this.adamInfo.ModelName == "ADAM-6060")
                {
                    this.adamInfo.AlarmInCount = 6;
                    this.adamInfo.AlarmOutCount = 6;
                }
                else if (this.adamInfo.ModelName == "ADAM-6066")
                {
                    this.adamInfo.AlarmInCount = 6;
                    this.adamInfo.AlarmOutCount = 6;
                }
                // Recreated on every call and then seeded from the current coils, so the poller's
                // first pass does not report existing outputs as changes; if the read fails, the
                // baseline stays all false.
                this.adamInfo.alarmOutStatus = new bool[this.adamInfo.AlarmOutCount];

                bool[] alarmOut;
                int AlarmOutCoilRefNo = 17;        // Start coil ref.no. 0x0011 for alarm out
                lock (deviceSocket)
                {
                    /* Alarm Out Status */
                    if (deviceSocket.Modbus().ReadCoilStatus(AlarmOutCoilRefNo, this.adamInfo.AlarmOutCount, out alarmOut))
                    {
                        for (int i = 0; i < alarmOut.Length; i++)
                            this.adamInfo.alarmOutStatus[i] = alarmOut[i];
                    }
                }
            }
        }
        
        /// <summary>
        /// get object created in the DataMan createDevice function
        /// </summary>
        public void GetObject()
        {
            // The retry timer is ended before polling starts so it cannot reconnect the socket
            // underneath the poller.
            EndTimer();
            EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
            // Data is the live adamInfo reference, so handlers that keep it see later
            // alarmOutStatus updates made by the poller.
            deviceEvent.Data = adamInfo;
            deviceEvent.Command = (uint)ADAM_COMMAND.OBJECT_LIST;           // command
            Response(connectionID, deviceEvent);
            StartThread();
        }
        
        /// <summary>
        /// Alarm out control setting
        /// </summary>
        /// <param name="alarmOutControl">channel and action to apply</param>
        public void AlarmOutControl(AlarmOutControl alarmOutControl)
        {
            EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
            deviceEvent.Command = (uint)ADAM_COMMAND.ALARMOUT_CONTROL;           // command
            // Channel is 1-based: channel 1 writes coil 17, and channel 6 writes coil 22.
            int alarmOutCoil = (int)(17 + alarmOutControl.Channel - 1);

            lock (deviceSocket)
            {
                if (deviceSocket.Modbus().ForceSingleCoil(alarmOutCoil, alarmOutControl.Action))
                {
                    // The caller's AlarmOutControl object is changed in place and returned as
                    // Data.
                    alarmOutControl.ResCode = ADAM_RES_CODE.NOERR;
                }
                else
                {
                    alarmOutControl.ResCode = ADAM_RES_CODE.ERR_NETWORK;
                }
            }

            deviceEvent.Data = alarmOutControl;
            Response(connectionID, deviceEvent);
        }

        /// <summary>
        /// Connection timer event for server opportunity
        /// </summary>
        /// <param name="state">timer state</param>
        private void ConnectTimer(object state)
        {
            ArrayList deviceList;
            AdamSocket.GetAdamDeviceList(ipAddress, 500, out deviceList);
            if ((deviceList != null) && (deviceList.Count > 0))
            {
                AdamInformation adamInfo = (AdamInformation)deviceList[0];
                
                // The reconnect path checks only the password, not the model or login ID.
                if (adamInfo.Password != password)
                {
                    Trace.WriteLine("[ADAM_SP - Connection Timer] Password Error");
                    if (connectTimer != null)
                        connectTimer.Change(5000, 0);
                    return;
                }

                if (deviceSocket.Connect(ipAddress, ProtocolType.Tcp, port))
                {
                    SetAdamInfo(ipAddress, port);

                    EventArgs.DeviceEventArgs deviceEvent = new EventArgs.DeviceEventArgs();
                    deviceEvent.Command = (uint)ADAM_COMMAND.DEVICE_CONNECT;
                    // Reconnection is reported through Event, whereas the first connect reports
                    // through Response.
                    Event?.Invoke(connectionID, deviceEvent);

                    // A due time of -1 stops the timer; the object stays assigned until EndTimer
                    // disposes it, so StartTimer creates no new timer meanwhile.
                    connectTimer.Change(-1, 0);
                }
                else
                {
                    Trace.WriteLine("[ADAM_SP - Connection Timer] Network Error");
                    if (connectTimer != null)
                        connectTimer.Change(5000, 0);
                }
            }
            else
            {
                Trace.WriteLine("[ADAM_SP - Connection Timer] Network Error");
                if (connectTimer != null)
                    connectTimer.Change(5000, 0);
            }
        }

        /// <summary>
        /// start server opportunity timer
        /// </summary>
        public void StartTimer()
        {
            if (connectTimer == null)
            {
                // First attempt fires after 5 seconds; ConnectTimer then sets the schedule itself.
                connectTimer = new System.Threading.Timer(
                    new TimerCallback(ConnectTimer), this, 5000, 5000);
            }
        }

        /// <summary>
        /// stop/end server opportunity timer
        /// </summary>
        public void EndTimer()
        {
            if (connectTimer != null)
            {
                System.Threading.WaitHandle mre = new System.Threading.AutoResetEvent(false);
                // Dispose(WaitHandle) signals the handle once any running callback finishes, so
                // the wait below lets an in-progress ConnectTimer complete, for at most 5 seconds.
                connectTimer.Dispose(mre);
                connectTimer = null;

                mre.WaitOne(5000, false);
                mre.Close();
                mre = null;
            }
        }
    }
}
