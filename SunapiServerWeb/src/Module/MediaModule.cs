/*
 * Answers the read-only queries of a media CGI endpoint over Nancy by turning the channel tree
 * held by DataCenter into response objects: video profiles, profile policies, video sources,
 * stream URIs, audio inputs and outputs, registered cameras and session keys. The single GET route
 * reads msubmenu and action from the query string, sends each "view" request to one private
 * builder, and renders the result in the request's content type through HttpResponseConverter.
 * Most builders take the caller's user name so that only channels assigned to that user are
 * listed. Separately, the static Cgi descriptor is built once from the field names of
 * MediaSubMenuName and describes which submenus, actions and parameters exist.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Library.Logger;
using Nancy;
using Services.DataService;
using SunapiServer;
using SunapiServerWeb.XML;
using SunapiServerWeb.Datastructure;
using VideoProfile = SunapiServerWeb.Datastructure.VideoProfile;
using SunapiServerWeb.Utility;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace SunapiServerWeb.Module
{
    public class MediaModule : NancyModule
    {
        /// <summary>
        /// Used only to record unexpected exceptions from the GET handler; SunapiException is
        /// answered without logging.
        /// </summary>
        private static readonly Logger log = LogConfig.GET(typeof(MediaModule));
        /// <summary>
        /// Built once when the type is initialized and never rebuilt, so changes to MakeCgi only
        /// show after a restart. It holds only submenus that received at least one action.
        /// </summary>
        public static CGI Cgi = MakeCgi();

        /// <summary>
        /// The fields carry no data and are never assigned; only their names matter. NameList is
        /// filled from them by AttributeUtility, and each name must match a case label in MakeCgi
        /// to get actions. The route also answers "cameraregister", which has no field here and so
        /// never appears in Cgi.
        /// </summary>
        private class MediaSubMenuName
        {
            public string videosource;
            public string videoprofilepolicy;
            public string videoprofile;
            public string audioinput;
            public string audiooutput;
            public string streamuri;
            public string videocodecinfo;
            public string sessionkey;
            public static readonly List<string> NameList = AttributeUtility.GetFieldNameList(typeof(MediaModule.MediaSubMenuName));
        }
        


        /// <summary>
        /// Registers the media.cgi route. Every branch requires action == "view"; any other action,
        /// or an unknown submenu, leaves response null and the request ends in a 500.
        /// </summary>
        public MediaModule() : base()
        {
            // The route is registered as async. Its body runs on a thread-pool thread through
            // Task.Run because the DataCenter lookups below are synchronous.
            Get["/alredor-cgi/media.cgi", true] = async (_, token) =>
            {
                return await Task.Run(() =>
                {
                    // Parsed before the try block so both catch handlers can render their answers
                    // in the same content type.
                    CONTENT_TYPE contentType = HttpHeaderParser.GetContentType(Request.Headers.ContentType);
                    try
                    {
                        // Submenu and action are matched case-sensitively with ==, so
                        // "VideoProfile" or "View" fall through to the 500 answer.
                        string submenu = Request.Query["msubmenu"];
                        string action = Request.Query["action"];
                        ISunapiResponse response = null;
                        if (submenu == "sessionkey")
                        {
                            // Each view call adds a new RTSP session key and returns it as a
                            // string, so repeated calls return different keys.
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = new SessionKeyResponse(RtspSessionKeyManager.AddRtspSessionKey().ToString());
                        }
                        else if (submenu == "videoprofile")
                        {
                            // Channel is optional; when absent the builder lists every channel
                            // assigned to the user.
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetVideoProfile(Context.CurrentUser.UserName, Request.Query["Channel"]);
                        }
                        else if (submenu == "videoprofilepolicy")
                        {
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetVideoProfilePolicy(Context.CurrentUser.UserName, Request.Query["Channel"]);
                        }
                        else if (submenu == "videosource")
                        {
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetVideoSource(Context.CurrentUser.UserName, Request.Query["Channel"]);
                        }
                        else if (submenu == "streamuri")
                        {
                            // Unlike the other builders, GetStreamURI reads the current user from
                            // Context itself and performs its own assignment check.
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetStreamURI(
                                    Request.Query["Channel"],
                                    Request.Query["Profile"],
                                    Request.Query["MediaType"],
                                    Request.Query["Mode"],
                                    Request.Query["StreamType"],
                                    Request.Query["TransportProtocol"],
                                    Request.Query["RtspOverHTTP"],
                                    Request.Query["RecordStreamType"],
                                    Request.Url.HostName
                                    );
                        }
                        else if (submenu == "audioinput")
                        {
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetAudioInput(Context.CurrentUser.UserName);
                        }
                        else if (submenu == "audiooutput")
                        {
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetAudioOutput(Context.CurrentUser.UserName);
                        }
                        else if (submenu == "cameraregister")
                        {
                            if (!String.IsNullOrEmpty(action) && action == "view")
                                response = GetCameraRegister(Context.CurrentUser.UserName);
                        }

                        // A null response means no branch matched. It is reported as 500, not as a
                        // parameter error.
                        if (response != null)
                        {
                            return HttpResponseConverter.GetNancyResponse(Response, contentType, response);
                        }
                        else
                        {
                            return (Response)HttpStatusCode.InternalServerError;
                        }
                    }
                    catch (SunapiException ex)
                    {
                        // Protocol-level failures, such as missing or invalid parameters, are
                        // turned into an error body in the caller's content type instead of an
                        // HTTP error status.
                        return HttpResponseConverter.GetNancyResponse(Response, contentType, ex.SunapiErrorMsg);
                    }
                    catch (Exception ex)
                    {
                        // Anything else is logged with its stack and hidden behind a bare 500.
                        log.Exception(ex);
                        return (Response)HttpStatusCode.InternalServerError;
                    }
                });
            };
        }


        /// <summary>
        /// Walks NameList and creates one CgiSubMenu per name. Actions are then added per name in
        /// the switch. Only "videosource" gets any actions: view and set, both at USER level. Set
        /// also gets a "state" parameter limited to the five listed enum entries. All other cases
        /// add nothing, so the Count check drops them from the descriptor.
        /// </summary>
        private static CGI MakeCgi()
        {
            CGI cgi = new CGI("media");


            foreach (var submenu_name in MediaSubMenuName.NameList)
            {
                var submenu = new CgiSubMenu(submenu_name);

                switch (submenu_name)
                {
                    case "videosource":
                        CgiAction videosrouceAction = new CgiAction("view", SunapiServerWeb.Utility.AccessLevelType.USER);
                        submenu.Children.Add(videosrouceAction);
                        
                        CgiAction videosourceSetAction = new CgiAction("set", SunapiServerWeb.Utility.AccessLevelType.USER);
                        submenu.Children.Add(videosourceSetAction);
                        // The entries of this enum are the only values the descriptor advertises
                        // for the state parameter of the set action.
                        SunapiServerWeb.XML.EnumType videosourceStateEnum = new SunapiServerWeb.XML.EnumType();
                        videosourceStateEnum.Children.Add(new SunapiServerWeb.XML.Entry("On"));
                        videosourceStateEnum.Children.Add(new SunapiServerWeb.XML.Entry("Off"));
                        videosourceStateEnum.Children.Add(new SunapiServerWeb.XML.Entry("Covert1"));
                        videosourceStateEnum.Children.Add(new SunapiServerWeb.XML.Entry("Covert2"));
                        videosourceStateEnum.Children.Add(new SunapiServerWeb.XML.Entry("Deactive"));
                        videosourceSetAction.AddParameter("state", false, true, videosourceStateEnum);
                        break;
                    case "videoprofilepolicy":
                        break;
                    case "videoprofile":
                        break;
                    case "audioinput":
                        break;
                    case "audiooutput":
                        break;
                    case "streamuri":
                        break;
                    case "videocodecinfo":
                        break;
                    case "sessionkey":
                        break;
                }


                // Leaving out empty submenus keeps the descriptor to submenus that actually have
                // actions.
                if (submenu.Children.Count > 0)
                {
                    cgi.Children.Add(submenu);
                }
            }

            return cgi;
        }

        /// <summary>
        /// With no channel, lists all VIDEO_PROFILE channels assigned to the user; otherwise the
        /// channel string is converted to numbers and mapped to assigned units. Inactive units are
        /// removed first. Inside the loop, only non-null, enabled, authorized cameras produce an
        /// entry; the others are left out silently. Each entry lists every stored profile of that
        /// camera. A camera with no stored profiles gets a single placeholder profile numbered 0
        /// with all other fields at their defaults.
        /// </summary>
        private VideoProfile GetVideoProfile(string userName, string channel = null)
        {
            VideoProfile response = new VideoProfile();

            List<BaseUnit> cameraList = new List<BaseUnit>();
            if (String.IsNullOrEmpty(channel))
                cameraList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE);
            else
                cameraList = SunapiTypeConverter.ConvertToAssignUnitList(userName, CHANNEL_TYPE.VIDEO_PROFILE, SunapiTypeConverter.ConvertToChannelNum(channel));

            //When inserted into the recorder and camera channel control tree
            //When the user applies ID/PWD, the camera must be excluded.
            cameraList = cameraList.FindAll((cam) => { return (((UInt64)cam.Capability & (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE) != (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE); });

            // The condition repeats the inactive test and adds two more: Disable must be false and
            // the AUTHORIZED status bit must be set. A disconnected camera therefore disappears
            // from the answer instead of showing empty data.
            foreach (BaseUnit camera in cameraList)
            {
                if (camera != null)
                {
                    if (((UInt64)camera.Capability & (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE) != (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE &&
                        camera.Disable == false && ((UInt64)camera.Status & (UInt64)CHANNEL_STATUS.AUTHORIZED) == (UInt64)CHANNEL_STATUS.AUTHORIZED)
                    {
                        VideoProfile.Profile videoProfile = new VideoProfile.Profile();
                        videoProfile.Channel = camera.Number;

                        // The profiles are keyed by a UInt32. They are emitted in the dictionary's
                        // enumeration order, not sorted by profile number.
                        Dictionary<UInt32, VideoProfileInfo> dicVideoProfile = DataCenter.GetInstance().GetVideoProfile(camera.Uuid);
                        if (dicVideoProfile != null && dicVideoProfile.Count > 0)
                        {
                            foreach (VideoProfileInfo profile in dicVideoProfile.Values)
                            {
                                VideoProfile.ChannelProfile channelProfile = new VideoProfile.ChannelProfile();
                                channelProfile.Profile = (int)profile.m_nProfile;
                                channelProfile.Name = profile.m_strName;
                                channelProfile.EncodingType = SunapiTypeConverter.ConvertVideoCodecType(profile.m_nVideoCodec);
                                // Written as width x height. For example, a 1920 by 1080
                                // resolution yields "1920x1080".
                                channelProfile.Resolution = String.Format("{0}x{1}", profile.m_VideoResolution.Width, profile.m_VideoResolution.Height);

                                // Live values from the first codec info entry take priority. When
                                // that list is null or empty, the profile's capability values are
                                // used instead, and Bitrate is reported as 0.
                                if (profile.m_VideoGetInfo.m_lstCodecInfo != null && profile.m_VideoGetInfo.m_lstCodecInfo.Count > 0)
                                {
                                    CodecInfo codec = profile.m_VideoGetInfo.m_lstCodecInfo.First();
                                    if (codec != null)
                                    {
                                        // The stored frame rate is scaled by 1000 and integer
                                        // division truncates it. For example, 30000 gives 30 and
                                        // 29970 gives 29.
                                        channelProfile.FrameRate = codec.m_nFrameRateValue / 1000;
                                        channelProfile.CompressionLevel = codec.m_nCompressValue;
                                        channelProfile.Bitrate = (int)codec.m_nBitrateValue;
                                    }
                                }
                                else
                                {
                                    // The cast happens before the division, so the capability
                                    // value is truncated in the same way as the codec value above.
                                    channelProfile.FrameRate = (int)profile.m_nFrameRateCap / 1000;
                                    channelProfile.CompressionLevel = (int)profile.m_nQualityCap;
                                    channelProfile.Bitrate = 0;
                                }

                                channelProfile.ViewModeIndex = (int)profile.m_nFisheyeViewModeIndex;
                                channelProfile.ViewModeType = SunapiTypeConverter.ConvertViewMode(profile.m_nCameraViewMode, profile.m_nFisheyeViewModeIndex);
                                // True only when the VIDEO_PROFILE_USED_IN_DPTZ bit is set in the
                                // profile's own capability, not the camera's.
                                channelProfile.IsDigitalPTZProfile = (((UInt64)profile.Capability & (UInt64)CHANNEL_CAPABILITY_MASK.VIDEO_PROFILE_USED_IN_DPTZ) == (UInt64)CHANNEL_CAPABILITY_MASK.VIDEO_PROFILE_USED_IN_DPTZ);
                                videoProfile.Profiles.Add(channelProfile);
                            }
                        }
                        else
                        {
                            //Firmware does not fill in the default value for cameras that are inactive.
                            VideoProfile.ChannelProfile channelProfile = new VideoProfile.ChannelProfile();
                            channelProfile.Profile = 0;
                            videoProfile.Profiles.Add(channelProfile);
                        }

                        // Added in both branches, so every camera that passes the checks has at
                        // least one profile entry.
                        response.VideoProfiles.Add(videoProfile);
                    }
                }
            }


            return response;
        }

        /// <summary>
        /// Uses the same channel selection and the same active, enabled and authorized filter as
        /// GetVideoProfile, but without the FindAll pre-pass. LiveMode is always Manual. When the
        /// camera has no stored profiles, all three profile numbers are 0. Otherwise the camera is
        /// asked for its profile per type: PT_LOCAL for live, PT_REMOTE for network and PT_RECORD
        /// for record.
        /// </summary>
        private VideoProfilePolicy GetVideoProfilePolicy(string userName, string channel = null)
        {
            VideoProfilePolicy response = new VideoProfilePolicy();

            List<BaseUnit> cameraList = new List<BaseUnit>();
            if (String.IsNullOrEmpty(channel))
                cameraList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE);
            else
                cameraList = SunapiTypeConverter.ConvertToAssignUnitList(userName, CHANNEL_TYPE.VIDEO_PROFILE, SunapiTypeConverter.ConvertToChannelNum(channel));


            foreach (BaseUnit camera in cameraList)
            {
                if (camera != null)
                {
                    if (((UInt64)camera.Capability & (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE) != (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE &&
                        camera.Disable == false && ((UInt64)camera.Status & (UInt64)CHANNEL_STATUS.AUTHORIZED) == (UInt64)CHANNEL_STATUS.AUTHORIZED)
                    {
                        var videoProfilePolicy = new VideoProfilePolicy.Policy();

                        videoProfilePolicy.Channel = camera.Number;
                        videoProfilePolicy.LiveMode = VideoProfilePolicy.LiveMode.Manual;
                        var dicVideoProfile = DataCenter.GetInstance().GetVideoProfile(camera.Uuid);
                        if (dicVideoProfile == null || dicVideoProfile.Count == 0)
                        {
                            videoProfilePolicy.LiveProfile = 0;
                            videoProfilePolicy.NetworkProfile = 0;
                            videoProfilePolicy.RecordProfile = 0;
                        }
                        else
                        {
                            // The unit is cast to Camera here because the profile-by-type lookup
                            // is a Camera member, not a BaseUnit member.
                            videoProfilePolicy.LiveProfile = (camera as Camera).GetVideoProfile(PROFILE_TYPE.PT_LOCAL);
                            videoProfilePolicy.NetworkProfile = (camera as Camera).GetVideoProfile(PROFILE_TYPE.PT_REMOTE);
                            videoProfilePolicy.RecordProfile = (camera as Camera).GetVideoProfile(PROFILE_TYPE.PT_RECORD);
                        }

                        response.VideoProfilePolicies.Add(videoProfilePolicy);
                    }
                }
            }


            return response;
        }

        private StreamUriResponse GetStreamURI(string channel, string profile, string mediaType, string mode, string streamType, string transportProtocol, string isRtspOverHTTP, string recordStreamType, string hostName)
        {
            if (String.IsNullOrEmpty(channel) || String.IsNullOrEmpty(mediaType))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // Lower-casing makes the comparisons below case-insensitive. Channel and
            // RecordStreamType are not lowered; RecordStreamType is compared through ToUpper
            // instead.
            profile = profile?.ToLower();
            mediaType = mediaType?.ToLower();
            mode = mode?.ToLower();
            streamType = streamType?.ToLower();
            transportProtocol = transportProtocol?.ToLower();
            isRtspOverHTTP = isRtspOverHTTP?.ToLower();

            StreamUriResponse response = new StreamUriResponse();
            Camera camera = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.VIDEO_PROFILE, channel) as Camera;
            if (camera != null && DataCenter.GetInstance().IsAssign(Context.CurrentUser.UserName, camera.ChannelType, camera.Uuid) == false)
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            MediaGateway mg;
            // When no camera matches the channel, a camera built from Guid.Empty is used, and the
            // first MEDIA_GATEWAY channel serves as the host. With no gateway at all, the request
            // is rejected.
            if (camera == null)
            {
                camera = new Camera(Guid.Empty, Guid.Empty);
                var list = DataCenter.GetInstance().GetChannelList(CHANNEL_TYPE.MEDIA_GATEWAY);
                if (list != null && list.Count > 0)
                    mg = list[0] as MediaGateway;
                else
                    throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }
            else
            {
                var gateway = DataCenter.GetInstance().GetChannel(camera.ParentUuid);    //RC -> MG
                // Climbs the ParentUuid chain until a MEDIA_GATEWAY is found or the chain ends
                // with null. In the latter case mg stays null and the check below throws.
                while (gateway != null && gateway.ChannelType != CHANNEL_TYPE.MEDIA_GATEWAY)
                {
                    gateway = DataCenter.GetInstance().GetChannel(gateway.ParentUuid);
                }
                mg = gateway as MediaGateway;
            }

            if (mg == null)
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            
            string address = "0.0.0.0";
            address = mg.NetInfo.GetAddress(ADDRESS_TYPE.EXTERNAL_IPv4);
            // The external IPv4 address is preferred. The device IPv4 address is used only when
            // the external one reads as 0.0.0.0.
            if (address == "0.0.0.0")
                address = mg.NetInfo.GetAddress(ADDRESS_TYPE.DEVICE_IPv4);
            response.URI = String.Format("rtsp://{0}", address);

            List<string> strInputParamater = new List<string>();

            // Both branches use the RTSP_OVER_HTTP port. When RtspOverHTTP is "true", one is
            // added. For example, a stored port of 8000 yields ":8000" normally and ":8001" when
            // tunnelling.
            if (!String.IsNullOrEmpty(isRtspOverHTTP) && isRtspOverHTTP == "true")
            {
                response.URI += String.Format(":{0}/{1}", mg.NetInfo.GetPort(ADDRESS_TYPE.RTSP_OVER_HTTP) + 1, camera.Uuid);
            }
            else
            {
                response.URI += String.Format(":{0}/{1}", mg.NetInfo.GetPort(ADDRESS_TYPE.RTSP_OVER_HTTP), camera.Uuid);
            }

            if (mediaType == "live")
            {
                // A missing Profile falls back to the camera's PT_LOCAL profile number. For
                // example, if that number is 2, the path ends in "/2/media.smp".
                if (String.IsNullOrEmpty(profile))
                    profile = camera.GetVideoProfile(PROFILE_TYPE.PT_LOCAL).ToString();
                response.URI += String.Format("/{0}/media.smp", profile);
            }
            else if (mediaType == "search" || mediaType == "backup")
            {
                response.URI += "/0/playback";
            }

            // Quality applies only to non-live requests. "main" in any case gives H; every other
            // non-empty value gives L.
            if (!String.IsNullOrEmpty(recordStreamType) && mediaType != "live")
            {
                strInputParamater.Add(String.Format("quality={0}", recordStreamType.ToUpper() == "MAIN" ? "H" : "L"));
            }

            if (!String.IsNullOrEmpty(mode) && mode == "iframeonly")
            {
                strInputParamater.Add(String.Format("iframeonly=true"));
            }

            // The first parameter follows "?" and later ones follow "&". For example, search with
            // RecordStreamType=Main and Mode=iframeonly ends in
            // "/0/playback?quality=H&iframeonly=true".
            if (strInputParamater.Count > 0)
            {
                response.URI += "?";
                for (int i = 0; i < strInputParamater.Count; i++)
                {
                    if (i == 0)
                        response.URI += strInputParamater[i];
                    else
                        response.URI += String.Format("&{0}", strInputParamater[i]);
                }
            }

            return response;
        }

        /// <summary>
        /// The two modes differ. Without a channel, only assigned units that are Camera objects are
        /// listed. With a channel, every requested number gets an entry even when no camera or no
        /// assignment exists, so the caller always receives one entry per requested number.
        /// </summary>
        private VideoSourceResponse GetVideoSource(string userName, string channel = null)
        {
            VideoSourceResponse response = new VideoSourceResponse();

            List<BaseUnit> cameraList = new List<BaseUnit>();
            if (String.IsNullOrEmpty(channel))
            { 
                foreach (var unit in DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE))
                {
                    if (unit is Camera camera)
                    {
                        response.VideoSources.Add(MakeVideoSource(camera));
                    }
                }
            }
            else
            {
                foreach (int chNum in SunapiTypeConverter.ConvertToChannelNum(channel))
                {
                    response.VideoSources.Add(MakeVideoSource(userName, chNum));
                }
            }

            return response;
        }

        /// <summary>
        /// Unknown or unassigned channels are reported as Deactive under the configured default
        /// name. Their real camera name is therefore not exposed to a user without the assignment.
        /// </summary>
        private VideoSourceResponse.VideoSource MakeVideoSource(string userName, int chNum)
        {
            VideoSourceResponse.VideoSource videoSource = new VideoSourceResponse.VideoSource();

            Camera camera = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.VIDEO_PROFILE, chNum) as Camera;
            videoSource.Channel = chNum;
            if (camera == null || DataCenter.GetInstance().IsAssign(userName, camera.ChannelType, camera.Uuid) == false)
            {
                videoSource.State = VideoSourceResponse.VIDEO_SOURCE_STATE.Deactive.ToString();
                videoSource.Name = Config.GetDefaultName(CHANNEL_TYPE.VIDEO_PROFILE, chNum);
            }
            else
            {
                videoSource.Name = camera.Name;
                videoSource.State = GetVideoSourceState(camera);
            }

            return videoSource;
        }

        /// <summary>
        /// Performs no assignment check; the caller must pass only cameras already assigned to the
        /// user.
        /// </summary>
        private VideoSourceResponse.VideoSource MakeVideoSource(Camera camera)
        {
            return new VideoSourceResponse.VideoSource
            {
                Channel = camera.Number,
                Name = camera.Name,
                State = GetVideoSourceState(camera),
            };
        }

        /// <summary>
        /// Later checks override earlier ones. The state starts as Deactive, becomes On when the
        /// AUTHORIZED bit is set, becomes VideoLoss when that bit is clear or the camera is
        /// disabled, and becomes Deactive again when the INACTIVE capability bit is set. For
        /// example, an authorized but disabled camera gives VideoLoss, and an inactive authorized
        /// camera gives Deactive. The only values it can return are On, VideoLoss and Deactive.
        /// </summary>
        private string GetVideoSourceState(Camera camera)
        {
            string ret = VideoSourceResponse.VIDEO_SOURCE_STATE.Deactive.ToString(); ;
            if (((UInt64)camera.Status & (UInt64)CHANNEL_STATUS.AUTHORIZED) == (UInt64)CHANNEL_STATUS.AUTHORIZED)
            {
                ret = VideoSourceResponse.VIDEO_SOURCE_STATE.On.ToString();
            }

            if ((((UInt64)camera.Status & (UInt64)CHANNEL_STATUS.AUTHORIZED) != (UInt64)CHANNEL_STATUS.AUTHORIZED) || camera.Disable == true)
            {
                ret = VideoSourceResponse.VIDEO_SOURCE_STATE.VideoLoss.ToString();
            }

            if(((UInt64)camera.Capability & (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE) == (UInt64)CHANNEL_CAPABILITY_MASK.INACTIVE)
            {
                ret = VideoSourceResponse.VIDEO_SOURCE_STATE.Deactive.ToString();
            }

            return ret;
        }

        /// <summary>
        /// Lists every assigned Camera. EncodingType is filled only when audio is on and otherwise
        /// keeps its default.
        /// </summary>
        private AudioInputResponse GetAudioInput(string userName)
        {
            AudioInputResponse response = new AudioInputResponse();

            List<BaseUnit> cameraList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE);
            foreach (var unit in cameraList)
            {
                if (unit is Camera camera)
                {
                    var audioInput = new AudioInputResponse.AudioInput();
                    audioInput.Channel = camera.Number;
                    audioInput.Enable = camera.m_bAudioOn;
                    if (audioInput.Enable)
                    {
                        audioInput.EncodingType = SunapiTypeConverter.ConvertAudioCodecType(camera.m_nAudioCodecCap);
                    }

                    response.AudioInputs.Add(audioInput);
                }
            }

            return response;
        }

        /// <summary>
        /// Enable also follows m_bAudioOn, the same flag as audio input. Output details are filled
        /// only when it is true.
        /// </summary>
        private AudioOutputResponse GetAudioOutput(string userName)
        {
            AudioOutputResponse response = new AudioOutputResponse();

            List<BaseUnit> cameraList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE);
            foreach (var unit in cameraList)
            {
                if (unit is Camera camera)
                {
                    var audioOutput = new AudioOutputResponse.AudioOutput();
                    audioOutput.Channel = camera.Number;
                    audioOutput.Enable = camera.m_bAudioOn;
                    if (audioOutput.Enable)
                    {
                        var audioOut = camera.m_AudioOutInfo;
                        audioOutput.SampleRate = audioOut.m_nSampleRate;
                        // Bits per sample times sample rate. For example, 16-bit audio at 8000 Hz
                        // gives 128000.
                        audioOutput.Bitrate = audioOut.m_nBitsPerSample * audioOut.m_nSampleRate;
                        audioOutput.DecodingType = SunapiTypeConverter.ConvertAudioCodecType(audioOut.m_nCodec);
                    }

                    response.AudioOutputs.Add(audioOutput);
                }
            }

            return response;
        }

        /// <summary>
        /// Lists every assigned Camera with its model, login ID, protocol and address data taken
        /// from NetInfo. Status is "Success" only when the AUTHORIZED bit is set and "Disconnected"
        /// otherwise. IsBypassSupported is always false.
        /// </summary>
        private CameraRegisterResponse GetCameraRegister(string userName)
        {
            CameraRegisterResponse response = new CameraRegisterResponse();

            List<BaseUnit> cameraList = DataCenter.GetInstance().GetAssignedChannel(userName, CHANNEL_TYPE.VIDEO_PROFILE);
            foreach (var unit in cameraList)
            {
                if (unit is Camera camera)
                {
                    var registeredCamera = new CameraRegisterResponse.RegisteredCamera();
                    registeredCamera.Channel = camera.Number;
                    registeredCamera.Model = camera.NetInfo.m_strModelName;
                    registeredCamera.UserID = camera.NetInfo.m_strID;
                    // Three device protocol types share one label, ONVIF and RTSP get their own,
                    // and any other type yields an empty string.
                    registeredCamera.Protocol = camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.HNX_S1 ? "SAMSUNG" :
                                                camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.HNX_S2 ? "SAMSUNG" :
                                                camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.HCP_SAMSUNG ? "SAMSUNG" :
                                                camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.ONVIF ? "ONVIF" :
                                                camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.RTSP ? "RTSP" : "";
                    registeredCamera.VideoState = camera.m_bVideoOn == true ? "On" : "Off";
                    registeredCamera.AudioState = camera.m_bAudioOn == true ? "On" : "Off";
                    // The IP, IP-file and UPnP connect types report IPv4; the outside-path and
                    // plain DDNS types report URL; the vendor DDNS type has its own label;
                    // anything else is empty.
                    registeredCamera.AddressType = camera.NetInfo.m_nConnectType == CONNECT_TYPE.IP ? "IPv4" :
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.IP_FILE ? "IPv4" :
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.OUTSIDE_PATH ? "URL" :
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.DDNS ? "URL" :
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.DDNS_FILE ? "URL":
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.SAMSUNG_DDNS ? "SamsungDDNS" :
                                                    camera.NetInfo.m_nConnectType == CONNECT_TYPE.UPNP_AUTO ? "IPv4" : "";
                    // URL is set only for the URL label or any label containing "DDNS". It is
                    // filled from the DEVICE_IPv4 address slot, which holds the host name for
                    // those connect types.
                    if(registeredCamera.AddressType == "URL" || registeredCamera.AddressType.Contains("DDNS"))
                        registeredCamera.URL = camera.NetInfo.GetAddress(ADDRESS_TYPE.DEVICE_IPv4); 
                    // Always "IPv4", whatever the connect type.
                    registeredCamera.IPAddress = "IPv4";
                    registeredCamera.DevicePort = camera.NetInfo.GetPort(ADDRESS_TYPE.DEVICE_IPv4);
                    // The file-based connect types, DDNS_FILE and IP_FILE, read the HTTP port from
                    // the DDNS_WEB slot; all other types read it from EXTEND_PORT.
                    registeredCamera.HTTPPort = camera.NetInfo.m_nConnectType == CONNECT_TYPE.DDNS_FILE ||
                                                camera.NetInfo.m_nConnectType == CONNECT_TYPE.IP_FILE ? camera.NetInfo.GetPort(ADDRESS_TYPE.DDNS_WEB) :
                                                camera.NetInfo.GetPort(ADDRESS_TYPE.EXTEND_PORT);
                    registeredCamera.Status = ((UInt64)camera.Status & (UInt64)CHANNEL_STATUS.AUTHORIZED) == (UInt64)CHANNEL_STATUS.AUTHORIZED ? "Success" : "Disconnected";
                    registeredCamera.IsBypassSupported = false;
                    response.RegisteredCameras.Add(registeredCamera);
                }
            }

            return response;
        }

    }
}
