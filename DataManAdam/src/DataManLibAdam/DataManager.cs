using DataMan = DataManAdam.DataMan;

namespace DataManLibAdam
{
    /// <summary>
    /// Device Connection Manager DataMan Class
    /// DataMan has device event object
    /// </summary>
    public static class DataManager
    {
        // Device Event Sink delegate, invoked by DataMan for event or response
        public delegate void DeviceEventSink(int serverGroupID, DataManAdam.EventArgs.DeviceEventArgs e);

        // DataMan for data manager     
        private static DataMan dm;

        // Event for event notification, such as alarmin, device state, etc.
        public static event DeviceEventSink Event;

        // Response for response notification, such as error_timeout, no device, etc.
        public static event DeviceEventSink Response;

        /// <summary>
        /// DataMan Data Manager
        /// </summary>
        public static DataMan DM
        {
            get { return dm; }
        }

        /// <summary>
        /// Constructor with DataMan instance creations
        /// </summary>
        static DataManager()
        {
            // The single DataMan instance is created and wired once, on first use of any member of
            // this class, so all callers share one device list.
            dm = new DataMan();

            dm.Event += new DataMan.DeviceEventSink(dm_Event);
            dm.Response += new DataMan.DeviceEventSink(dm_Response);
        }

        /// <summary>
        /// DataMan Response event handler for the delegate from upper layer size
        /// </summary>
        /// <param name="e">event data class</param>
        private static void dm_Response(int serverGroupID, DataManAdam.EventArgs.DeviceEventArgs e)
        {
            // Raises only when a host handler is attached, on the device thread or timer thread
            // that raised it.
            Response?.Invoke(serverGroupID, e);
        }

        /// <summary>
        /// DataMan Event notification event handler for the delegate from upper layer size
        /// </summary>
        /// <param name="e">event data class</param>
        private static void dm_Event(int serverGroupID, DataManAdam.EventArgs.DeviceEventArgs e)
        {
            // Like Response, raises only when a host handler is attached.
            Event?.Invoke(serverGroupID, e);
        }
    }
}
