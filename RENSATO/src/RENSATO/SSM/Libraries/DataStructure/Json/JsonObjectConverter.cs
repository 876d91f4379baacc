/*
 * Picks which BaseObject subclass to create for a JSON object by reading its "TypeName" property
 * and comparing that text with the simple class name of each supported type. The checks run top to
 * bottom, and the first equal name returns a new instance in its constructor's default state;
 * nothing else in the JSON is read here. Null input, a missing TypeName or an unrecognised name
 * all produce a plain BaseObject, and the last case also writes an error line to the trace output.
 * To support a new type, add one comparison to this chain before the final fallback.
 */
using mediaserver.weldelor.objects;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    /// <summary>
    /// Specialises the generic creation converter for the BaseObject hierarchy. It holds no fields
    /// of its own; its only member is the factory override below.
    /// </summary>
    public class JsonObjectConverter : JsonCreationConverter<BaseObject>
    {
        /// <summary>
        /// Returns a newly constructed object on every path and never null. The class chosen
        /// depends only on the text of jsonObject's TypeName property.
        /// </summary>
        protected override BaseObject Create(Type objectType, JObject jsonObject)
        {
            // A null JObject yields a base instance instead of an exception, so the caller always
            // gets an object back.
            if (jsonObject is null) return new BaseObject();
            string type = null;
            // The JObject indexer returns null only when the property is absent. A property
            // written as "TypeName": null comes back as a token, not null, so it passes the next
            // check, matches none of the names below and ends at the trace at the bottom.
            object type1 = jsonObject["TypeName"];
            if (type1 == null) return new BaseObject();

            // For a JSON string token, ToString gives the bare text, e.g. Camera without quotes. A
            // number or nested object turns into its own textual form, which matches no class
            // name.
            type = type1.ToString();

            // Matching uses Type.Name, the simple name without namespace, compared with
            // case-sensitive ordinal ==. So "basecomponent" or a fully qualified
            // "RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent" would not match. The
            // channel types in this group are built with Guid.Empty for both Guid arguments, plus
            // the NONE value where a channel type is required.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.BaseComponent(Guid.Empty, Guid.Empty, CHANNEL_TYPE.NONE);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.BaseChannel).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.BaseChannel(Guid.Empty, Guid.Empty, CHANNEL_TYPE.NONE);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Domain).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.Domain(Guid.Empty, Guid.Empty);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.MediaGateway).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.MediaGateway(Guid.Empty, Guid.Empty);
            // Recorder also takes the NONE member of RECORDER_TYPE as its third argument.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Recorder).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.Recorder(Guid.Empty, Guid.Empty, RENSATO.SSM.Libraries.DataStructure.Channels.RECORDER_TYPE.NONE);
            // This is the one entry where the class created differs from the name compared. A
            // TypeName of "Camera" yields a CameraEx from the MediaServer DataCenter namespace,
            // which is assignable to BaseObject as the return type requires.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Camera).Name) return new RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx(Guid.Empty, Guid.Empty);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Sensor).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.Sensor(Guid.Empty, Guid.Empty);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Relay).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.Relay(Guid.Empty, Guid.Empty);
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.Epos).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.Epos(Guid.Empty, Guid.Empty);
            // From here to the end, every class is created with its parameterless constructor, so
            // its fields start at whatever that constructor sets.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.AudioOutInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.AudioOutInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.LogInMedia();
            // MediaReq is written without a namespace, so it resolves through the using directives
            // at the top of the file. As with every other entry, only its simple name has to
            // appear in TypeName.
            if (type == typeof(MediaReq).Name) return new MediaReq();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MediaCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MediaCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MediaTalkCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MediaTalkCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.TalkInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.TalkInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DeviceIpScan).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DeviceIpScan();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DeviceIpInstall).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DeviceIpInstall();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.VideoInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.VideoInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.VideoProfile).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.VideoProfile();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.IVRuleInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.IVRuleInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchAuthority).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchAuthority();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchTime).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchTime();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchOverlapTrack).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchOverlapTrack();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchMotionGrid).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchMotionGrid();
            // Comparisons are whole-string equality, not prefix tests, so SearchMotionGrid above
            // and SearchMotion here never capture each other's input. No two names in the chain
            // are equal, so their order only decides how many comparisons a lookup takes.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchMotion).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchMotion();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ForensicSearch).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ForensicSearch();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.HeatmapGrid).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.HeatmapGrid();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.HeatmapGridSearchQuery).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.HeatmapGridSearchQuery();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PosSearchQuery).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PosSearchQuery();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PosSearchResult).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PosSearchResult();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PtzCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.AlarmOutCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.AlarmOutCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ExtAuxCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ExtAuxCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ExtAux2Ctrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ExtAux2Ctrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DayNightCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DayNightCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DefogCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DefogCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SmAssignInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SmAssignInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PowerCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PowerCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.AutotrackingOptions).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.AutotrackingOptions();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.AutotrackingControl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.AutotrackingControl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.Autotracking).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.Autotracking();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusControl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusControl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageEnhancementOptions).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageEnhancementOptions();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageEnhancement).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageEnhancement();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageCameraOptions).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageCameraOptions();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageCamera).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageCamera();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusOptions).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ImageFocusOptions();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.Bookmark).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.Bookmark();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.BookmarkQuery).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.BookmarkQuery();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.Thumbnail).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.Thumbnail();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.OpenAppList).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.OpenAppList();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SwUpgrade).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SwUpgrade();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.CfgImport).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.CfgImport();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.CfgExport).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.CfgExport();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MediaServerConfig).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MediaServerConfig();
            // Worked example: a TypeName of "HeartBeat" fails the 56 comparisons above it and
            // returns here. Each lookup costs one string comparison per earlier entry, so names
            // near the end of the chain are reached last.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.HeartBeat).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.HeartBeat();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MulticastInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MulticastInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DdnsRegister).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DdnsRegister();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SnmpInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SnmpInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.CodecInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.CodecInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.CameraResolution).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.CameraResolution();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.VideoSetInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.VideoSetInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MultiPasswordInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MultiPasswordInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DdnsTest).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DdnsTest();
            // ProductInfoConfig comes from the Channels namespace although it sits among Control
            // types. Only the simple name is compared, so where a class lives has no effect on
            // matching.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Channels.ProductInfoConfig).Name) return new RENSATO.SSM.Libraries.DataStructure.Channels.ProductInfoConfig();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PasswordConfig).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PasswordConfig();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.NameConfig).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.NameConfig();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.Snapshot).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.Snapshot();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileCtrl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.VideoProfileCtrl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.BookmarkQueryList).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.BookmarkQueryList();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.AutoDiscoveryIgnoreList).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.AutoDiscoveryIgnoreList();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.OptionalChannelList).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.OptionalChannelList();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SpotTemperature).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SpotTemperature();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.BackupFileSize).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.BackupFileSize();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.LicenseActivateChannelList).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.LicenseActivateChannelList();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.RSAKeyInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.RSAKeyInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.InitPasswordConfig).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.InitPasswordConfig();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.ThermalColorPalette).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.ThermalColorPalette();
            // PTZAuthority and PtzCtrl differ only in letter case for the shared part of their
            // names, and the case-sensitive comparison keeps them apart. A sender must reproduce
            // the exact casing of the class name.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PTZAuthority).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PTZAuthority();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchBestShot).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchBestShot();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchAI).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchAI();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.LoginDigest();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchAICancel).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchAICancel();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchBestShotTimeRange).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchBestShotTimeRange();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchFRImageUpload).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchFRImageUpload();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SetNetworkInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SetNetworkInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.AlarmOutTypeInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.AlarmOutTypeInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.BuzzerControl).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.BuzzerControl();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.HWStatus).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.HWStatus();
            // RegisterLow4SSMReulst here and RtspSessionKeyInfo below come from the DataStructure
            // namespace itself rather than Control. If two listed classes from different
            // namespaces ever shared a simple name, the earlier entry would always win and the
            // later one could never be reached.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.RegisterLow4SSMReulst).Name) return new RENSATO.SSM.Libraries.DataStructure.RegisterLow4SSMReulst();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchFaceRecognition).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchFaceRecognition();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.SearchFRImageLibrary).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.SearchFRImageLibrary();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.DriveGroupInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.DriveGroupInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.RtspSessionKeyInfo).Name) return new RENSATO.SSM.Libraries.DataStructure.RtspSessionKeyInfo();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MetaFrameCapability).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MetaFrameCapability();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.GeolocationData).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.GeolocationData();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.PowerShutdown).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.PowerShutdown();
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.MetadataShare).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.MetadataShare();
            // This is the last recognised name; any text not matched by now falls through to the
            // error path below.
            if (type == typeof(RENSATO.SSM.Libraries.DataStructure.Control.P2PStatus).Name) return new RENSATO.SSM.Libraries.DataStructure.Control.P2PStatus();

            // An unrecognised name is reported through System.Diagnostics.Trace, reaching whatever
            // trace listeners are configured. The offending name is inserted into the message so
            // the unknown type can be identified.
            Trace.WriteLine(string.Format("[ERROR] JsonObjectConverter.Create : {0} class is not implemented", type));
            // Returning a plain BaseObject instead of throwing lets the caller carry on. A payload
            // of an unknown type therefore comes back as a base instance rather than as an
            // exception from this method.
            return new BaseObject();
        }
    }
}
