using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Status field tagged STATUS rather than Command.
    /// </summary>
    public class HWStatus : BaseConfig
    {
        [MessageDistributor(MessageType.STATUS)]
        public HW_STATUS Status;

        public HWStatus() { }

        /// <summary>
        /// The status of the unit with this uuid (MediaServer line).
        /// </summary>
        public HWStatus(System.Guid uuid, HW_STATUS status) : this()
        {
            this.Uuid = uuid;
            this.Status = status;
        }

        /// <summary>
        /// Status as its raw number; any uint is kept as it is.
        /// </summary>
        public uint StatusEx { get { return (uint)this.Status; } set { this.Status = (HW_STATUS)value; } }
    }
}
