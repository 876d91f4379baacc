/*
 * Command object carrying a ten-byte device id plus the OSD type and the date and time format
 * enums. The enums start at their zero value, and Copy shares the id array.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DecoderShowOsd : BaseObject
    {
        public byte[] m_btDeviceID = new byte[10];
        public DISPLAY_OSD_TYPE m_nOsdType;
        public DATE_FORMAT_TYPE m_nDataFormat;
        public TIME_FORMAT_TYPE m_nTimeFormat;

        public DecoderShowOsd Copy()
        {
            return (DecoderShowOsd)MemberwiseClone();
        }

        public DecoderShowOsd() : base(ObjectType.COMMAND)
        {
        }
    }
}
