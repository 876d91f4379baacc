using System;
using System.Security.Principal;
using System.Collections.Generic;

using DataManAdam.DataStructure;

namespace DataManAdam
{

    /// <summary>
    /// Main class which provides all ADAM_SP  functionality
    /// </summary>
    public sealed class DataMan
    {
        /// <summary>
        /// Device Event Sink delegate, invoked by DataMan for event or response
        /// </summary>
        /// <param name="serverGroupID">serverGroupID for distinguishing devices</param>
        /// <param name="e">event data class</param>
        public delegate void DeviceEventSink(int serverGroupID, EventArgs.DeviceEventArgs e);

        /// <summary>
        /// Event for event notification, such as alarmin, device state, etc.
        /// </summary>
        public event DeviceEventSink Event;

        /// <summary>
        /// Response for response notification, such as error_timeout, no device, etc.
        /// </summary>
        public event DeviceEventSink Response;

        // ADAM_SP device list
        private List<AdamDevice> deviceList = new List<AdamDevice>();
        
        public DataMan()
        { }

        ///<summary>
        /// method to fire the device event
        /// first try is Invoke,  the other try is BeginInvoke crashed with task manager's end task on device test program 
        /// EndFireDeviceEvent is async version handling for EndInvoke
        /// </summary>
        /// <param name="e">passed system event argument</param>
        public void OnEvent(int serverGroupID, EventArgs.DeviceEventArgs e)
        {
            if (Event == null)
                return;

            // Delivered synchronously on the calling device thread or timer thread, so a slow
            // handler delays polling.
            BeginFireDeviceEvent(Event, serverGroupID, e);
        }

        ///<summary>
        /// method to fire the device response
        /// first try is Invoke,  the other try is BeginInvoke
        /// EndFireDeviceResponse is async version handling for EndInvoke
        /// </summary>
        /// <param name="e">passed system response argument</param>
        public void OnResponse(int serverGroupID, EventArgs.DeviceEventArgs e)
        {
            if (Response == null)
                return;

            BeginFireDeviceEvent(Response, serverGroupID, e);
        }

        private void BeginFireDeviceEvent(DeviceEventSink dels, int serverGroupID, EventArgs.DeviceEventArgs e)
        {
            dels.Invoke(serverGroupID, e);
        }

        private void EndFireDeviceEvent(IAsyncResult ar)
        {
            try
            {
                DeviceEventSink dels = (DeviceEventSink)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
                
                // EndInvoke is wrapped so a handler exception is swallowed rather than crashing
                // the thread pool.
                dels.EndInvoke(ar);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Connect function for specified ADAM_SP device, the CreateDevice interface establish the connection
        /// </summary>
        /// <param name="CnxID"></param>
        /// <param name="modelName"></param>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <param name="userID"></param>
        /// <param name="password"></param>
        public void Connect(int CnxID, string modelName, string address, int port, string userID, string password, uint bReconnect)
        {
            // A second Connect with an existing CnxID is ignored, even if the earlier attempt
            // failed; Disconnect must run first to retry with new settings.
            AdamDevice device = deviceList.Find(delegate(AdamDevice item) { return item.connectionID == CnxID; });
            if (device == null)
            {
                device = new AdamDevice(CnxID);
                device.Event +=new AdamDevice.DeviceEventSink(OnEvent);
                device.Response += new AdamDevice.DeviceEventSink(OnResponse);
                deviceList.Add(device);
            }
            else
            {
                return;
                /* Already Exist */
            }
            device.Connect(modelName, address, port, userID, password, bReconnect);   
        }

        /// <summary>
        /// disconnect from specified device
        /// </summary>
        /// <param name="CnxID"></param>
        public void Disconnect(int CnxID)
        {
            AdamDevice device = deviceList.Find(delegate(AdamDevice item) { return item.connectionID == CnxID; });
            if (device != null)
            {
                // Handlers are detached before stopping so no events reach the host during
                // teardown.
                device.Event -= new AdamDevice.DeviceEventSink(OnEvent);
                device.Response -= new AdamDevice.DeviceEventSink(OnResponse);
                device.Disconnect();
                // Removed from the list before Dispose so the ID can be reused right away.
                deviceList.Remove(device);
                device.Dispose();
                device = null;
            }
        }
        
        /// <summary>
        /// Get current device information on the system
        /// </summary>
        public void GetAdamDevice(int CnxID)
        {
            AdamDevice device = deviceList.Find(delegate(AdamDevice item) { return item.connectionID == CnxID; });
            if (device != null)
            {
                device.GetObject();
            }
        }

        public void AlarmOutControl(int CnxID, AlarmOutControl alarmoutControl)
        {
            AdamDevice device = deviceList.Find(delegate(AdamDevice item) { return item.connectionID == CnxID; });
            if (device != null)
            {
                device.AlarmOutControl(alarmoutControl);
            }
        }
    }
 }
