/*
 * Serves the security.cgi GET endpoint, which reads and changes permission settings of user groups
 * held in a shared data center. One async handler dispatches on the msubmenu and action query
 * values, then hands off to a helper. Each view helper builds its response object by testing
 * USER_CAP bit flags on groups, users and camera channels, and the handler renders that object in
 * the content type taken from the request header. The set path does the reverse: it maps query
 * booleans onto group bits and sends the updated group through the SSM client, turning the result
 * code into a bare status. A SunapiException thrown by a helper becomes a rendered error message,
 * and any other exception is logged and answered with 500.
 */
using Library.Logger;
using Nancy;
using System;
using System.Collections.Generic;
using System.Linq;
using JsonArray = System.Collections.Generic.List<object>;
using JsonObject = System.Collections.Generic.Dictionary<string, object>;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using SunapiServerWeb.Datastructure;

namespace SunapiServerWeb.Module
{
    /// <summary>
    /// The constructor registers the only route. Per-request data comes from Nancy's Request and
    /// Context, so the module keeps no state of its own beyond the shared logger.
    /// </summary>
    public class SecurityModule : NancyModule
    {
        /// <summary>
        /// One logger is shared by every module instance. Only the catch-all exception branch of
        /// the handler uses it.
        /// </summary>
        private static readonly Logger log = LogConfig.GET(typeof(SecurityModule));

        public SecurityModule() : base()
        {
            // Passing true registers the route as async. The whole body runs inside Task.Run, so
            // the blocking data-center and SSM client calls run on a pool thread.
            Get["/alredor-cgi/security.cgi", true] = async (_, token) =>
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // The content type is resolved before the try block. Both catch branches need
                    // it to render error responses in the same format as a normal reply.
                    CONTENT_TYPE ipresponse = HttpHeaderParser.GetContentType(Request.Headers.ContentType);

                    try
                    {
                        // The permission lookups and the set path are keyed on the name of the
                        // authenticated caller. If Context.CurrentUser is null, the resulting
                        // exception lands in the general catch and the caller gets 500.
                        string user_id = Context.CurrentUser.UserName;

                        string submenu = Request.Query["msubmenu"];
                        string action = Request.Query["action"];

                        // Within a known submenu, an empty or unrecognised action leaves this
                        // null. The shared tail then answers 500, not 400.
                        ISunapiResponse response = null;
                        if (submenu == "authority")
                        {
                            if (!String.IsNullOrEmpty(action))
                            {
                                if (action == "view")
                                {
                                    response = GetCurrentPermissionSetting(user_id);
                                }
                                else if (action == "set")
                                {
                                    // Each flag is overwritten only when its query parameter is
                                    // non-empty; a missing parameter leaves the field as
                                    // PermissionInfo initialises it. bool.TryParse accepts
                                    // "true"/"false" in any case, and it writes false on failure.
                                    // For example, LiveAccess=True sets true, while LiveAccess=1
                                    // sets false.
                                    PermissionInfo info = new PermissionInfo();

                                    if (String.IsNullOrEmpty(Request.Query["LiveAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["LiveAccess"], out info.LiveAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["PTZAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["PTZAccess"], out info.PTZAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["RemoteAlarmOutput"]) != true)
                                    {
                                        bool.TryParse(Request.Query["RemoteAlarmOutput"], out info.RemoteAlarmOutput);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["ShutDown"]) != true)
                                    {
                                        bool.TryParse(Request.Query["ShutDown"], out info.ShutDown);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["RecordStopAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["RecordStopAccess"], out info.RecordStopAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["SearchAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["SearchAccess"], out info.SearchAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["BackupAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["BackupAccess"], out info.BackupAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["RecordStartAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["RecordStartAccess"], out info.RecordStartAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["NetworkAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["NetworkAccess"], out info.NetworkAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["WebviewerAccess"]) != true)
                                    {
                                        bool.TryParse(Request.Query["WebviewerAccess"], out info.WebviewerAccess);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["IDManualInput"]) != true)
                                    {
                                        bool.TryParse(Request.Query["IDManualInput"], out info.IDManualInput);
                                    }
                                    if (String.IsNullOrEmpty(Request.Query["AutoLogoutTime"]) != true)
                                    {
                                        // AutoLogoutTime is parsed as a boolean like the others.
                                        // In SetCurrentPermissionSetting it only contributes to
                                        // the shared NET_CONTROL bit.
                                        bool.TryParse(Request.Query["AutoLogoutTime"], out info.AutoLogoutTime);
                                    }


                                    // The change applies to the caller's own group. A non-admin
                                    // caller gets a SunapiException from the helper, which the
                                    // catch renders, so that case never reaches the Forbidden
                                    // branch. Forbidden covers every non-success code, including a
                                    // missing group and a failed client request.
                                    RENSATO.SSM.Libraries.DataStructure.RES_CODE res_code = SetCurrentPermissionSetting(user_id, info);

                                    if (res_code == RENSATO.SSM.Libraries.DataStructure.RES_CODE.SUCCESS)
                                    {
                                        // The reply is a bare status with no body, unlike the view
                                        // actions, which return a rendered object.
                                        return HttpStatusCode.OK;
                                    }
                                    else
                                    {
                                        return HttpStatusCode.Forbidden;
                                    }
                                }
                            }

                        }
                        else if (submenu == "additionalpassword")
                        {
                            if (!String.IsNullOrEmpty(action))
                            {
                                if (action == "view")
                                {
                                    // The view action of this submenu answers NotImplemented. Any
                                    // other action here falls through with a null response and
                                    // gets 500.
                                    return HttpStatusCode.NotImplemented;
                                }
                            }
                        }
                        else if (submenu == "users")
                        {
                            if (!String.IsNullOrEmpty(action))
                            {
                                if (action == "view")
                                {
                                    // UserID is optional. When it is absent every user is listed;
                                    // when it is present only the matching user is returned.
                                    response = GetUserSetting(ipresponse, Request.Query["UserID"]);
                                }
                            }

                        }
                        else if (submenu == "usergroups")
                        {
                            if (!String.IsNullOrEmpty(action))
                            {
                                if (action == "view")
                                {
                                    // The group listing takes no query parameters and always
                                    // returns every non-null group.
                                    response = GetUserGroupSetting();
                                }
                            }
                        }
                        else
                        {
                            // An absent or unknown msubmenu ends here with 400, before any
                            // data-center access.
                            return HttpStatusCode.BadRequest;
                        }

                        // A null response at this point means the action did not match anything
                        // handled above. Every helper that runs returns a non-null object.
                        if (response != null)
                        {
                            return HttpResponseConverter.GetNancyResponse(Response, ipresponse, response);
                        }
                        else
                        {
                            return HttpStatusCode.InternalServerError;
                        }

                    }
                    catch (SunapiException ex)
                    {
                        // Helpers use SunapiException to signal protocol-level errors such as
                        // NotAuthorized or InvalidValue. The carried message is rendered in the
                        // request's content type.
                        return HttpResponseConverter.GetNancyResponse(Response, ipresponse, ex.SunapiErrorMsg);
                    }
                    catch (Exception ex)
                    {
                        // Any unexpected failure is logged with its stack before the generic 500
                        // is returned, so no exception detail reaches the client.
                        log.Exception(ex);
                        return HttpStatusCode.InternalServerError;
                    }
                });



        }


        /// <summary>
        /// Each flag is true only when every bit of its USER_CAP value is set in the group's
        /// m_nPermission. Without a group, PermissionInfo comes back in its default state. For
        /// example, a mask holding only PLAYBACK and NET_CONTROL yields SearchAccess,
        /// NetworkAccess, IDManualInput and AutoLogoutTime true, with all other flags false.
        /// </summary>
        private PermissionInfo GetCurrentPermissionSetting(string userId)
        {
            PermissionInfo permissionInfo = new PermissionInfo();

            // 기본 권한
            RENSATO.SSM.Libraries.DataStructure.Channels.UserGroup userGroup = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().FindUserGroup(userId);
            if (userGroup != null)
            {
                permissionInfo.LiveAccess = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS);
                permissionInfo.PTZAccess = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL);
                permissionInfo.RemoteAlarmOutput = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT);
                // ShutDown is always reported false, whatever bits the group holds.
                permissionInfo.ShutDown = false;
                // Record stop and record start are both derived from either FIX_RES_START or
                // FIX_RES_CONTROL. This mirrors the set path, which sets or clears the two bits
                // together.
                permissionInfo.RecordStopAccess = ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START) || (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL));
                permissionInfo.SearchAccess = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK);
                permissionInfo.BackupAccess = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE);
                permissionInfo.RecordStartAccess = ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START) || (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL));
                permissionInfo.NetworkAccess = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL);
                // WebviewerAccess is always reported false, like ShutDown.
                permissionInfo.WebviewerAccess = false;
                // IDManualInput and AutoLogoutTime both mirror NET_CONTROL, so they always read
                // the same as NetworkAccess.
                permissionInfo.IDManualInput = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL);
                permissionInfo.AutoLogoutTime = (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL);
            }

            return permissionInfo;
        }

        /// <summary>
        /// The admin check runs before any lookup. The method builds the group's new mask flag by
        /// flag and submits it, returning the client's result code or a null-group code.
        /// </summary>
        private RENSATO.SSM.Libraries.DataStructure.RES_CODE SetCurrentPermissionSetting(string userName, PermissionInfo permissionInfo)
        {
            // Callers without the ADMIN capability are rejected with NotAuthorized. The exception
            // propagates to the handler's SunapiException catch.
            if (!RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().HasAuthority(userName, RENSATO.SSM.Libraries.DataStructure.USER_CAP.ADMIN))
            {
                throw new SunapiException(SunapiHttpStatusCode.NotAuthorized);
            }


            // 기본 권한
            RENSATO.SSM.Libraries.DataStructure.Channels.UserGroup userGroup = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().FindUserGroup(userName);
            // userCap starts from the group's current mask. Bits not touched below, such as ADMIN
            // or the audio capabilities, therefore keep their present values.
            RENSATO.SSM.Libraries.DataStructure.USER_CAP userCap = userGroup != null ? userGroup.m_nPermission : default(RENSATO.SSM.Libraries.DataStructure.USER_CAP);

            if (userGroup != null)
            {
                if (permissionInfo.LiveAccess)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS;
                }

                if (permissionInfo.PTZAccess)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL;
                }

                if (permissionInfo.RemoteAlarmOutput)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT;
                }

                // Either record flag turns on both record bits, and clearing them needs both flags
                // false. For example, RecordStart=true with RecordStop=false sets both bits, and a
                // later view reports both flags as true.
                if (permissionInfo.RecordStopAccess || permissionInfo.RecordStartAccess)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START;
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START;
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL;
                }

                if (permissionInfo.SearchAccess)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK;
                }

                if (permissionInfo.BackupAccess)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE;
                }

                // Three request flags share NET_CONTROL, so any one of them set to true grants it.
                // ShutDown and WebviewerAccess write no bit here.
                if (permissionInfo.NetworkAccess || permissionInfo.IDManualInput || permissionInfo.AutoLogoutTime)
                {
                    userCap |= RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL;
                }
                else
                {
                    userCap &= ~RENSATO.SSM.Libraries.DataStructure.USER_CAP.NET_CONTROL;
                }


                // The group with its rebuilt mask becomes the single entry in the request's data
                // list.
                userGroup.m_nPermission = userCap;

                RequestObj req = new RequestObj(RENSATO.SSM.Libraries.DataStructure.REQ_TYPE.GET, RENSATO.SSM.Libraries.DataStructure.SUB_REQ_TYPE.USER_GROUP);

                req.m_lstData.Add(userGroup);

                // The request goes through the shared server's SSM client with a timeout argument
                // of 60000. It is passed by ref, and the client's result code is returned
                // unchanged to the handler.
                return SunapiWebServer.inst().SsmClient.Request(ref req, 60000);
            }
            else
            {
                // A caller with no group gets this code, which the handler turns into 403.
                return RENSATO.SSM.Libraries.DataStructure.RES_CODE.FAILURE_USER_GROUP_ISNULL;
            }
        }


        /// <summary>
        /// Walks all users and skips any that are null or have no group. When selectUserId is
        /// given, every other user is skipped, and the selected one is rejected with InvalidValue
        /// if its group holds ADMIN. Index is the user's position in the data-center list, so
        /// filtering leaves gaps: selecting the user at position 3 gives a single entry with Index
        /// 3.
        /// </summary>
        private UserInfoList GetUserSetting(CONTENT_TYPE contentType, string selectUserId)
        {
            UserInfoList userInfoList = new UserInfoList();

            List<User> users = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAllUsers();
            List<UserGroup> userGroups = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAllUserGroups();

            for (int i = 0; i < users.Count; i++)
            {
                User user = users[i];

                if (user != null)
                {
                    // 기본 권한
                    UserGroup userGroup = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().FindUserGroup(user.Name);

                    // A user without a group is left out even when it is the selected one. The
                    // caller then gets an empty but non-null list, which renders normally.
                    if (userGroup != null)
                    {

                        if (selectUserId != null)
                        {
                            if (selectUserId == user.Name)
                            {
                                // Selecting an admin account is refused. The thrown exception
                                // reaches the handler and is rendered as an error.
                                if (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.ADMIN) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.ADMIN)
                                {
                                    // Forbidden Request
                                    throw new SunapiException(SunapiServerWeb.Datastructure.SunapiHttpStatusCode.InvalidValue);
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }

                        UserInfoList.UserInfo info = new UserInfoList.UserInfo();
                        userInfoList.Users.Add(info);

                        info.Index = i;
                        info.UserID = user.Name;
                        info.UserName = user.m_strUserName;
                        // The password is always sent as an empty string; no stored password
                        // leaves this method.
                        info.Password = "";
                        // ViewerAccess is true if the group holds any one of the eight audio,
                        // conversation, private-view, control, message or dual-channel bits.
                        info.ViewerAccess = ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.AUDIO_IN) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.AUDIO_IN) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.AUDIO_OUT) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.AUDIO_OUT) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.CONVERSATION) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.CONVERSATION) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PRIVATE_VIEW) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PRIVATE_VIEW) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.CAMP_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.CAMP_CONTROL) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.MUTI_CONVERSATION) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.MUTI_CONVERSATION) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.MEET_MESSAGE) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.MEET_MESSAGE) ||
                                            (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.DUAL_CHANNEL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.DUAL_CHANNEL));
                        info.GroupID = userGroup.Name;
                        // UserLevel is "Admin" when the group's mask holds every ADMIN bit, and
                        // "User" otherwise.
                        info.UserLevel = ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.ADMIN) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.ADMIN) ? "Admin" : "User");
                    }
                }
            }

            return userInfoList;

        }


        /// <summary>
        /// Builds one entry per non-null group, with a 1-based Index (i + 1). This differs from the
        /// 0-based user Index. Channel lists come from camera channels in the group's site table,
        /// ordered by camera number.
        /// </summary>
        private UserGroupSettings GetUserGroupSetting()
        {
            UserGroupSettings userGroupSettingList = new UserGroupSettings();

            List<User> users = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAllUsers();
            List<UserGroup> userGroups = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetAllUserGroups();

            for (int i = 0; i < userGroups.Count; i++)
            {
                UserGroup userGroup = userGroups[i];

                if (userGroup != null)
                {
                    // 기본 권한
                    UserGroupSettings.UserGroupSetting userGroupSetting = new UserGroupSettings.UserGroupSetting();

                    // The Index is one more than the group's position in the list, so null groups
                    // leave gaps in the numbering.
                    userGroupSetting.Index = i + 1;
                    userGroupSetting.UserGroupID = userGroup.Name;

                    // The site table is looked up by the group's Uuid. Without one, no channel is
                    // listed, and all three lists get "None" below.
                    SiteTable site = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetSiteTable(userGroup.Uuid);
                    if (site != null)
                    {
                        List<Camera> cameras = new List<Camera>();
                        foreach (SiteTable.ChannelNode node in site.List)
                        {
                            if (node.m_nChannelType == CHANNEL_TYPE.CAMERA)
                            {
                                // The channel is resolved by Uuid and cast with as. A missing
                                // channel, or one that is not a Camera, is dropped.
                                Camera camera = RENSATO.SSM.Libraries.DataStructure.Channels.DataCenter.GetInstance().GetChannel(node.m_Uuid) as Camera;

                                if (camera != null)
                                {
                                    cameras.Add(camera);
                                }
                            }
                        }

                        // Sorting by Number makes every channel list ascending by camera number,
                        // whatever order the site table stores nodes in.
                        cameras = cameras.OrderBy(x => x.Number).ToList();

                        foreach (Camera camera in cameras)
                        {
                            // A camera enters a list only when both the group's permission bit and
                            // the camera's matching capability bit are set. For example, with
                            // LIVE_ACCESS but no PLAYBACK, camera 2 holding both LIVE_VIEW and
                            // PLAY_BACK lands only in LiveChannel.
                            if ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.LIVE_ACCESS) && (((long)camera.Capability & (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.LIVE_VIEW) == (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.LIVE_VIEW))
                            {
                                userGroupSetting.LiveChannel.Add(camera.Number.ToString());
                            }
                            if ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PLAYBACK) && (((long)camera.Capability & (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.PLAY_BACK) == (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.PLAY_BACK))
                            {
                                userGroupSetting.SearchChannel.Add(camera.Number.ToString());
                            }
                            if ((((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.EVIDENCE) && (((long)camera.Capability & (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.EVIDENCE) == (int)RENSATO.SSM.Libraries.DataStructure.ETC_CAP.EVIDENCE))
                            {
                                userGroupSetting.BackupChannel.Add(camera.Number.ToString());
                            }
                        }
                    }

                    if (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.PTZ_CONTROL)
                    {
                        userGroupSetting.PTZAccess = true;
                    }
                    else
                    {
                        userGroupSetting.PTZAccess = false;
                    }

                    // Either record bit grants both start and stop access. This matches the
                    // pairing used by the authority view and set paths.
                    if (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_START ||
                        ((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.FIX_RES_CONTROL)
                    {
                        userGroupSetting.RecordStartAccess = true;
                        userGroupSetting.RecordStopAccess = true;
                    }
                    else
                    {
                        userGroupSetting.RecordStartAccess = false;
                        userGroupSetting.RecordStopAccess = false;
                    }

                    if (((int)userGroup.m_nPermission & (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT) == (int)RENSATO.SSM.Libraries.DataStructure.USER_CAP.REMOTE_ALARM_OUTPUT)
                    {
                        userGroupSetting.AlarmOutputAccess = true;
                    }
                    else
                    {
                        userGroupSetting.AlarmOutputAccess = false;
                    }

                    // An empty list is reported as the single value "None". With no live channel,
                    // PTZAccess is forced false, overriding the bit test above.
                    if (userGroupSetting.LiveChannel.Count == 0)
                    {
                        userGroupSetting.LiveChannel.Add("None");
                        userGroupSetting.PTZAccess = false;
                    }
                    if (userGroupSetting.SearchChannel.Count == 0)
                    {
                        userGroupSetting.SearchChannel.Add("None");
                    }
                    if (userGroupSetting.BackupChannel.Count == 0)
                    {
                        userGroupSetting.BackupChannel.Add("None");
                    }

                    // Shutdown access is always reported false.
                    userGroupSetting.ShutdownAccess = false;

                    // Every menu category is reported with only its None value, whatever bits the
                    // group holds.
                    userGroupSetting.AddMenuAccess(UserGroupSettings.MENU.None);
                    userGroupSetting.AddSystemMenuAccess(UserGroupSettings.SYSTEM_MENU.None);
                    userGroupSetting.AddDeviceMenuAccess(UserGroupSettings.DEVICE_MENU.None);
                    userGroupSetting.AddRecordMenuAccess(UserGroupSettings.RECORD_MENU.None);
                    userGroupSetting.AddEventMenuAccess(UserGroupSettings.EVENT_MENU.None);
                    userGroupSetting.AddNetworkMenuAccess(UserGroupSettings.NETWORK_MENU.None);

                    // Only non-null groups reach the result, in the same order as the data-center
                    // list.
                    userGroupSettingList.UserGroups.Add(userGroupSetting);
                }

            }

            return userGroupSettingList;

        }

    }
}
