using System;
using DataManAdam.Enumerations;
using DataManAdam.DataStructure;

namespace DataManAdam.EventArgs
{
    /// <summary>
    /// Device Event Argument
    /// Composite code for event/response
    /// </summary>
    public class DeviceEventArgs : System.EventArgs
    {
        #region public properties with data type
        /// <summary>
        /// property for the device event and response data type
        /// </summary>
        public object Data { get; set; }
        /// <summary>
        /// property for command about device
        /// </summary>
        public uint Command { get; set; } //uint or enum
        #endregion
    }
}
