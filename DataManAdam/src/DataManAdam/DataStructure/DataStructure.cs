namespace DataManAdam.DataStructure
{
    /// <summary>
    /// ADAM_SP DataStructure
    /// Alarm information class for ADAM_SP, used in Response event
    /// </summary>
    public class AdamInfo
    {
        #region private members
        private string ipAddress;
        private int port;
        private string macAddress;
        private string subnet;
        private string gateway;
        private string deviceName;
        private string description;
        private string modelName;
        private string modelType;

        private int alarmInCount;
        private int alarmOutCount;
        #endregion
        /// <summary>
        /// Indexed by zero-based output channel; length equals AlarmOutCount after SetAdamInfo.
        /// </summary>
        public bool[] alarmOutStatus;
        /// <summary>
        /// One object for the device itself plus one per input and output channel, e.g. 1 + 12 + 6
        /// = 19 for a 12-input, 6-output model.
        /// </summary>
        public int GetObjectCount()
        {
            return 1 + this.AlarmInCount + this.AlarmOutCount;
        }
        #region public properties with data type
        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string MacAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string Subnet
        {
            get { return subnet; }
            set { subnet = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string ModelName
        {
            get { return modelName; }
            set { modelName = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public string ModelType
        {
            get { return modelType; }
            set { modelType = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public int AlarmInCount
        {
            get { return alarmInCount; }
            set { alarmInCount = value; }
        }

        /// <summary>
        /// property for DeviceInfo
        /// </summary>
        public int AlarmOutCount
        {
            get { return alarmOutCount; }
            set { alarmOutCount = value; }
        }
        #endregion
    }

    /// <summary>
    /// Channel is 1-based; ResCode is filled in by the device after the write is attempted.
    /// </summary>
    public class AlarmOutControl
    {
        #region private members
        private int channel;
        private bool action;
        private Enumerations.ADAM_RES_CODE resCode;
        #endregion
        #region public properties with data type
        /// <summary>
        /// property for DeviceControl
        /// </summary>
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// property for DeviceControl
        /// </summary>
        public bool Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// property for DeviceControl
        /// </summary>
        public Enumerations.ADAM_RES_CODE ResCode
        {
            get { return resCode; }
            set { resCode = value; }
        }
        #endregion
    }
}
