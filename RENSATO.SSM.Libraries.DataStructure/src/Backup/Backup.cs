using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    /// <summary>
    /// Video codecs use bits 0 to 11 (bits 8 and 9 are unassigned), and audio codecs use bit 16 and
    /// above. Backed by uint, so the field using it marshals as 4 bytes.
    /// </summary>
    public enum XNSE_MEDIA_CODEC : uint
    {
        XNSE_CODEC_UNKNOWN = 0x00000000,
        XNSE_CODEC_JPEG = 0x00000001,
        XNSE_CODEC_MJPEG = 0x00000002,
        XNSE_CODEC_MP4V = 0x00000004,
        XNSE_CODEC_MP4V_ASP = 0x00000008,
        XNSE_CODEC_PENTA = 0x00000010,
        XNSE_CODEC_SOLO = 0x00000020,
        XNSE_CODEC_H264 = 0x00000040,
        XNSE_CODEC_HIKMPG = 0x00000080,
        XNSE_CODEC_H265 = 0x00000400,
        XNSE_CODEC_VP8 = 0x00000800,
        XNSE_CODEC_G711 = 0x00010000,
        XNSE_CODEC_G726 = 0x00020000,
        XNSE_CODEC_PCM = 0x00040000,
        XNSE_CODEC_G726_504X = 0x00080000,
        XNSE_CODEC_IMA_ADPCM = 0x00100000,
        XNSE_CODEC_G723 = 0x00200000,
        XNSE_CODEC_G723_SVR = 0x00400000,
        XNSE_CODEC_PCM_WESP = 0x00800000,
        XNSE_CODEC_G726_SNR = 0x01000000,
        XNSE_CODEC_DVI4_HISILICON = 0x02000000,  /*Add 2012-10-23 for hisilicon*/
        XNSE_CODEC_G711U_HISILICON = 0x04000000,  /*Add 2012-10-23 for hisilicon*/
        XNSE_CODEC_G726_VER = 0x08000000,  /*Add 2013-05-24 for versky*/
        XNSE_CODEC_G711_IPCAM = 0x10000000,  /*Add 2013-08-26 for IP_CAMERA*/
        XNSE_CODEC_AAC = 0x20000000
    }

    /// <summary>
    /// Marshalled sequentially in declaration order with no padding: Marshal.SizeOf gives 8 + 7*4 +
    /// 172 + 2*4 + 2*4 = 224 bytes. The string field makes it non-blittable, so reading goes
    /// through marshalling.
    /// </summary>
    public struct XNS_METADATA_HEADER
    {
        /// <summary>
        /// Ansi ByValTStr of 8 bytes holds at most 7 characters plus a terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string vendor_name;         /* vendor ID - 7 byte */
        public uint major_ver;              /* NELX file format major version */
        public uint minor_ver;              /* NELX file format minor version */
        public uint header_size;            /* the size of this structure */
        public uint media_type;             /* the type of media frame. XNSE_MEDIA_TYPE_METADATA(0x01000000) */
        public uint time_stamp;             /* seconds, since 1970-January-01 00.00.00(UTC) */
        public uint camera_index;           /* the index of camera that has gotten this frame. */
        public uint frame_size;             /* the size of media frame with binary metadata */
        /// <summary>
        /// Starts at offset 36, so content_type is at offset 208. Marshalling a managed array of
        /// another length out to native throws.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,SizeConst = 172)]
        public byte[] time_zone;            /* for VMG */
        public uint content_type;           /* metadata contents type (Face, Plate etc..) */
        public uint rec_time;               /* epos,compression */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] reserved;             /* reserved 8byte */
    }

    /// <summary>
    /// Fields up to media_type (offset 20) sit at the same offsets as in XNS_METADATA_HEADER; after
    /// that they differ (time_stamp is at 36 here and 24 there). Total marshalled size is 296
    /// bytes.
    /// </summary>
    public struct XNS_VIDEO_HEADER
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string vendor_name; /* vendor ID, 7 byte : SAS/MAX/1.0*/
        public uint major_ver;                        /* NELX file format major version */
        public uint minor_ver;                        /* NELX file format minor version */
        public uint header_size;                      /* the size of this structure */
        public uint media_type;                       /* the type of media frame {"AUDIO","VIDEO","META"} */
        public uint camera_index;                     /* the index of camera that has gotten this frame.*/
        public XNSE_MEDIA_CODEC codec_type;           /* video or audio codec type. */
        public uint replay_sequence;			/* replay sequence number in clip */
        public uint time_stamp;				/* seconds, since 1970-January-01 00.00.00(UTC) */
        public uint frame_size;				/* the size of media frame including data header */
        public uint frame_type;                       /* video codec type, i-frame & p-frame */
        /// <summary>
        /// These four bytes together fill one 4-byte slot at offsets 48 to 51, which keeps
        /// frame_rate aligned at 52.
        /// </summary>
        public byte igroup_count;                    /* group frame count on i-frame */
        public byte pgroup_count;                    /* group pframe count on p-frame */
        public byte exist_bframe;                    /* multi i-frame existance */
        public byte reserved1;			/* reserved_1 */
        public uint frame_rate;				/* requested frame rate	*/
        public uint is_audiosrc;			/* true if frame is audio_src frame */
        public uint is_videoloss;			/* true if frame is videoloss frame */
        public uint is_alarm;				/* true if frame with alarm event detection */
        public uint is_motion;				/* true if frame with motion event detection */
        public uint is_ssm_masking;			/* for video interpretation */
        public uint frame_width;			/* for video interpretation */
        public uint frame_height;			/* for video interpretation */
        /// <summary>
        /// Occupies offsets 84 to 255, so rec_time lands at 256.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 172)]
        public byte[] time_zone;                   // for VMG
        public uint rec_time;				/* epos,compression */
        /// <summary>
        /// 4 uints (16 bytes) at offset 260, followed by reserved at 276 to 295.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] water_mark;           /* epos, export check */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public uint[] reserved;                /* reserved 20byte */
    }
}
