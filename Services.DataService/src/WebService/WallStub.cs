/*
 * Extends BaseUnitStubModel with three data shapes for a video wall: a server, a component, and a
 * channel. SvmComponentStubModel holds most of the settings, such as decoder options, monitor
 * counts, the wall grid and pattern, and OSD display flags and sizes. SvmChannelStubModel ties one
 * channel to a component, a decoder and a wall monitor through guids and index values.
 */
namespace Services.DataService.WebService
{
    public class SvmServerStubModel:BaseUnitStubModel
    {
        public string externalId;
        public bool useSSL;
        public string oid;
        public long createTime;
        public string userGroupGuid;
        public string pcSpec;
        /// <summary>
        /// licenseChannel is a long here, unlike the string licenseChannel in LicenseStubModel.
        /// </summary>
        public long licenseChannel;       
    }

    public class SvmComponentStubModel : BaseUnitStubModel
    {
        public string externalId;
        public string serverGuid;
        public string oid;
        public long createTime;
        public string userGroupGuid;
        public string pcSpec;
        public long licenseChannel;
        /// <summary>
        /// decoderType, wallType and lastWallModeType are long codes.
        /// </summary>
        public long decoderType;
        public long maxMonitorCnt;
        public long activeMonitorCnt;
        public long displayOSD;
        public long tilePatternCap;
        public long useIFrame;
        public long useLowResolution;
        public long videoBuffer;
        /// <summary>
        /// Each decoder has a pair of flags: a Cap flag for what the component can do and a use
        /// flag for what is turned on, together with cudaDecoderChannel.
        /// </summary>
        public bool cudaDecoderCap;
        public bool useCudaDecoder;
        public long cudaDecoderChannel;
        public bool qsvDecoderCap;
        public bool useQsvDecoder;
        public long highProfileTileWidth;
        public long highProfileTileHeight;
        public long wallType;
        /// <summary>
        /// lowCount and columnCount give the wall grid dimensions together with wallPattern.
        /// </summary>
        public long lowCount;
        public long columnCount;
        public string wallPattern;
        public long maxPortCnt;
        public string lastWallModeGuid;
        public long lastWallModeType;
        /// <summary>
        /// wallOsdFlag is a string, while the show flags below are ints.
        /// </summary>
        public string wallOsdFlag;
        public long osdEventDiscardTime;
        /// <summary>
        /// The show flags are ints, not bools, so they carry numeric values.
        /// </summary>
        public int showDecoderStatus;
        public int showMonitorName;
        public int showCameraOsd;
        public int showNoVideoOsd;
        public int showIntelOsd;
        public long osdTextSize;
        public long osdIconSize;
        public long mapTileSize;
    }

    public class SvmChannelStubModel : BaseUnitStubModel
    {
        public string oid;
        /// <summary>
        /// componentGuid and decoderGuid point to other units by guid, and decoderMonitorGuid names
        /// a single monitor.
        /// </summary>
        public string componentGuid;
        public long createTime;
        public string externalId;
        public long subType;
        public string decoderGuid;
        /// <summary>
        /// The channel has separate index values for the decoder monitor, the wall monitor and the
        /// source.
        /// </summary>
        public long decoderMonitorIndex;
        public bool activated;
        public long wallMonitorIndex;
        public string decoderMonitorGuid;
        public long sourceIndex;
        public string sourceName;
        public long monitorSourceType;
    }
}
