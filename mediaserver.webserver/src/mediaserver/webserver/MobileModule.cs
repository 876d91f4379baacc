/*
 * Serves one authenticated GET endpoint, /cgihandle.aspx, where the msubmenu query value picks the
 * operation: a liveness reply, unit status or camera playback info, video profile lists, calendar
 * and timeline recording searches, overlap track lookup, and PTZ preset, pan/tilt, zoom and focus
 * control. Each branch works out a target GUID from the query, either directly or through a camera
 * shortcut. It builds a RequestObj with makeRequest, sends it synchronously through
 * WebServer.inst().SendRequest, and reads results back from the same object. Results are wrapped
 * in a Response and serialized as JSON. Calendar and timeline searches send an authority request
 * with optional passwords first, then send it again as a FIND_TRACK_INFO request after the search.
 * Any uncaught exception is logged and answered with 500.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Nancy;
using Nancy.Security;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.json;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure.Control;
using mediaserver.webserver.objects;
using Response = mediaserver.webserver.objects.Response;
using MessageType = RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

namespace mediaserver.webserver
{
  /// <summary>
  /// Nancy module whose only route is registered in the constructor; the helper methods below build
  /// request and response objects and parse query values.
  /// </summary>
  public class MobileModule : NancyModule
  {
    /// <summary>
    /// Shared logger; the handler uses it only to record exceptions before answering with 500.
    /// </summary>
    private static readonly Log log = Logs.GET(typeof(MobileModule));
    /// <summary>
    /// The value 100,000 is passed as the timeout argument to every SendRequest call in this
    /// module.
    /// </summary>
    private static readonly int _responseTimeout = 100*1000;

    public MobileModule()
    {
      // The handler returns an HttpStatusCode, a formatted Nancy response, or the plain int 405;
      // Nancy converts each of these into a response.
      Get["/cgihandle.aspx"] = x =>
      {
        // Parse failures in the branches below (int.Parse, uint.Parse, parseDate, DaysInMonth) are
        // not checked locally. They throw and end in the catch at the bottom, which answers 500.
        try
        {
          // check token
          try
          {
            // Any exception here becomes 401. The IsAuthenticated test below still rejects a user
            // who passes this call without being authenticated.
            this.RequiresAuthentication();
          }
          catch (Exception)
          {
            return HttpStatusCode.Unauthorized;
          }
          if (!Context.CurrentUser.IsAuthenticated())
          {
            return HttpStatusCode.Unauthorized;
          }

          // A missing msubmenu gives 404, while an unrecognized value falls through to the 405 at
          // the end of the handler.
          string msubmenu = Request.Query["msubmenu"];
          if (msubmenu == null)
          {
            return HttpStatusCode.NotFound;
          }

          // The liveness check needs authentication but is answered before any capability lookup
          // or backend request.
          if (msubmenu == "alive")
          {
            return this.Response.AsText(@"OK");
          }

          // The capability mask is read once per call. Calendar, overlapcount and timeline need
          // bit 0x0800, and the PTZ branches need bit 0x0002. Status, playbackInfo and profile do
          // not test it.
          USER_CAP usercap = UserInfo.GetUserCap(Context.CurrentUser.UserName);

          if (msubmenu == "status" || msubmenu == "playbackInfo")
          {
            // Both submenus send the same SEARCH_STATUS request and differ only in how the
            // returned objects are turned into response data.
            RequestObj req = makeRequest(REQ_TYPE.SEARCH_STATUS);
            // When uuid parses, the search is narrowed to that unit: a Unit with an empty parent
            // and channel type NONE is attached and m_nParam is set to 1. Otherwise every unit is
            // searched.
            if (Guid.TryParse((string)Request.Query["uuid"], out Guid groupGuid))
            {
              req.m_nSubCommand = SUB_REQ_TYPE.SEARCH_STATUS_BYUUID;
              req.m_nParam = 1;
              Unit group = new Unit(groupGuid, Guid.Empty, CHANNEL_TYPE.NONE);
              req.m_lstData.Add(group);
            }
            else
            {
              req.m_nSubCommand = SUB_REQ_TYPE.SEARCH_ALL;
            }

            uint nChannelType;
            // reqtype is an optional numeric channel-type filter. If it is missing or not numeric
            // it becomes NONE, which turns filtering off below.
            if (!uint.TryParse((string)Request.Query["reqtype"], out nChannelType))
            {
              nChannelType = (uint)CHANNEL_TYPE.NONE;
            }

            // SendRequest takes the request by ref, so m_nResCode and the result objects in
            // m_lstData are read from the same variable afterwards.
            WebServer.inst().SendRequest(ref req, _responseTimeout);
            // The response carries the backend result code in every case, but data is only added
            // when that code is OK.
            Response res = makeResponse(req.m_nResCode);
            if (req.m_nResCode == RES_CODE.OK)
            {
              if (nChannelType != (uint)CHANNEL_TYPE.NONE)
              {
                // Keeps only Unit objects whose channel type, compared as uint, equals reqtype.
                // For example, reqtype=N drops every non-Unit object and every unit of another
                // type.
                req.m_lstData = req.m_lstData.FindAll(obj => (obj is Unit) && ((uint) ((Unit)obj).ChannelType == nChannelType));
              }

              if (msubmenu == "status")
              {
                // Status output contains only the Unit entries; other object kinds are skipped.
                foreach (BaseObject obj in req.m_lstData)
                {
                  Unit unit = obj as Unit;
                  if (unit != null)
                  {
                    res.Data.Add(unit);
                  }
                }
              }
              else if (msubmenu == "playbackInfo")
              {
                // Picks descriptor objects of camera channel type. Only those that are also Camera
                // instances become PlaybackInfo entries.
                List<BaseObject> lst = req.m_lstData.FindAll(
                  obj =>
                    (obj.DataType == BaseObject.ObjectType.DESCRIPTOR) &&
                    ((uint) ((Unit) obj).ChannelType == (uint) CHANNEL_TYPE.CAMERA));

                if (lst != null)
                {
                  foreach (BaseObject obj in lst)
                  {
                    RENSATO.SSM.Libraries.DataStructure.Channels.Camera camera = obj as RENSATO.SSM.Libraries.DataStructure.Channels.Camera;
                    if (camera != null)
                    {
                      res.Data.Add(new PlaybackInfo(camera));
                    }
                  }
                }
              }
            }

            // With output=file the JSON is written to disk instead, and the HTTP reply is only a
            // status code.
            if ((string)Request.Query["output"] == "file")
            {
              // The base folder is resolved against the process working directory, so its location
              // depends on where the server runs.
              string baseDir = Path.GetFullPath(@".\snapshot\status");
              string fpath = Request.Query["filepath"];
              if (String.IsNullOrEmpty(fpath))
              {
                fpath = baseDir;
              }
              else
              {
                // GetFullPath collapses ".." segments before the containment test. For example,
                // filepath "..\x" resolves outside the status folder and is rejected with 400. A
                // rooted filepath replaces baseDir in Path.Combine and is tested the same way.
                fpath = Path.GetFullPath(Path.Combine(baseDir, fpath));
                if (!isInsideFolder(fpath, baseDir))
                {
                  return HttpStatusCode.BadRequest;
                }
              }

              // If the path is not an existing file, it is treated as a directory and created,
              // including any missing parent folders.
              if (!File.Exists(fpath))
              {
                DirectoryInfo di = new DirectoryInfo(fpath);
                if (!di.Exists)
                {
                  di.Create();
                }
              }

              // The output file is named by the local time to the second. Two requests within the
              // same second target the same name, and the later one overwrites the earlier.
              fpath = Path.Combine(fpath, DateTime.Now.ToString(@"yyyyMMdd-HHmmss"));
              try
              {
                using (StreamWriter sw = new StreamWriter(fpath))
                {
                  sw.Write(JSON.FROM(res,MessageType.REQUEST));
                }
              }
              catch (Exception ex)
              {
                // Write failures are logged and reported as 500; nothing is returned in the body.
                log.exception(ex);
                return HttpStatusCode.InternalServerError;
              }
              return HttpStatusCode.OK;
            }
            // Inline reply: the same JSON that the file branch would have written.
            return this.Response.AsText(JSON.FROM(res, MessageType.REQUEST));
          }
          else if (msubmenu == "profile")
          {
            // componentuuid takes precedence and returns every profile. camerauuid, or a shortcut
            // in its place, is used only when componentuuid is absent, and allows filtering by
            // profile number.
            string strCamGuid = Request.Query["componentuuid"];
            string strCamUuid = Request.Query["camerauuid"];
            Guid guidCamUuid = Guid.Empty;
            Guid guidCamUuidParse = Guid.Empty;
            // Only when camerauuid does not parse is the shortcut consulted. A shortcut that
            // resolves to nothing, or to a non-camera unit, gives 400.
            if (!Guid.TryParse(strCamUuid, out guidCamUuidParse))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                guidCamUuidParse = camunit.Uuid;
              }
            }

            // A missing or malformed componentuuid leaves guidCamUuid empty, which moves the flow
            // on to the camera branch.
            Guid.TryParse(strCamGuid, out guidCamUuid);
            // Single-unit query: every profile in every returned VideoProfile is listed without
            // filtering.
            if (guidCamUuid != Guid.Empty)
            {
              #region Single Camera VideoProfile Req.
              RequestObj req = makeRequest(REQ_TYPE.VIDEO_PROFILE_LIST);
              VideoProfile vspro = new VideoProfile();
              vspro.m_lstUuid.Add(guidCamUuid);

              req.m_lstData.Add(vspro);

              WebServer.inst().SendRequest(ref req, _responseTimeout);
              Response res = makeResponse(req.m_nResCode);
              if (req.m_nResCode == RES_CODE.OK)
              {
                foreach (BaseObject obj in req.m_lstData)
                {
                  VideoProfile res_vspro = obj as VideoProfile;
                  if (res_vspro != null)
                  {
                    foreach (VideoProfileInfo info in res_vspro.m_lstProfile)
                    {
                      res.Data.Add(new ResVideoProfileData(info));
                    }
                  }
                }
              }

              // HTTP status is always 200 here; a backend failure shows up only as the result code
              // inside the JSON body.
              return Response.AsJson(res, HttpStatusCode.OK);
              #endregion
            }
            else if (guidCamUuidParse != Guid.Empty)
            {
              #region Multi Camera VideoProfile Req.
              // profile selects one profile number. If it is missing or not numeric it becomes 0,
              // which means all. For example, profile=2 keeps only entries whose m_nProfile is 2.
              uint nProfile = 0;
              string strProfile = Request.Query["profile"];
              if (string.IsNullOrEmpty(strProfile) ||
                  !uint.TryParse(strProfile, out nProfile))
              {
                nProfile = 0;
              }

              RequestObj req = makeRequest(REQ_TYPE.VIDEO_PROFILE_LIST);
              VideoProfile vspro = new VideoProfile();
              vspro.m_lstUuid.Add(guidCamUuidParse);

              req.m_lstData.Add(vspro);

              WebServer.inst().SendRequest(ref req, _responseTimeout);
              Response res = makeResponse(req.m_nResCode);
              if (req.m_nResCode == RES_CODE.OK)
              {
                foreach (BaseObject obj in req.m_lstData)
                {
                  VideoProfile res_vspro = obj as VideoProfile;
                  if (res_vspro != null)
                  {
                    foreach (VideoProfileInfo info in res_vspro.m_lstProfile)
                    {
                      if (nProfile == 0)
                      {
                        // all
                        res.Data.Add(new ResVideoProfileData(info));
                      }
                      else if (nProfile != 0 && nProfile == info.m_nProfile)
                      {
                        // filter
                        res.Data.Add(new ResVideoProfileData(info));
                      }
                    }
                  }
                }
              }

              return Response.AsJson(res, HttpStatusCode.OK);
              #endregion
            }
            else
            {
              // Neither componentuuid nor a camera identifier could be resolved.
              return HttpStatusCode.BadRequest;
            }
          }
          else if (msubmenu == "calendar")
          {
            // Calendar search requires capability bit 0x0800.
            if (((int)usercap & 0x0800) != 0x0800)
            {
              return HttpStatusCode.Forbidden;
            }
            string strCamGuid = Request.Query["componentuuid"];
            string strCamUuid = Request.Query["camerauuid"];
            Guid guidParentUuid = Guid.Empty;
            Guid guidCamUuidParse = Guid.Empty;

            string strYear = Request.Query["year"];
            string strMon  = Request.Query["mon"];

            string strPw1 = Request.Query["pw1"];
            string strPw2 = Request.Query["pw2"];
            string strPw3 = Request.Query["pw3"];

            // A shortcut supplies both the camera GUID and its parent GUID. A parsed camerauuid
            // supplies only the camera GUID, so the parent must then come from componentuuid.
            if (!Guid.TryParse(strCamUuid, out guidCamUuidParse))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                guidParentUuid = camunit.ParentUuid;
                guidCamUuidParse = camunit.Uuid;
              }
            }

            // componentuuid fills the parent only when the shortcut did not already set it.
            if (guidParentUuid == Guid.Empty)
            {
              Guid.TryParse(strCamGuid, out guidParentUuid);
            }

            // At least one of parent or camera must be known. Either one may still be empty in the
            // requests sent below.
            if (guidParentUuid == Guid.Empty
            &&  guidCamUuidParse == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            // Year and month must be integers, but their range is not checked here. An
            // out-of-range month makes DaysInMonth throw later, which ends as 500.
            if (string.IsNullOrEmpty(strYear) ||
                string.IsNullOrEmpty(strMon)  ||
                !int.TryParse(strYear, out int nYear) ||
                !int.TryParse(strMon, out int nMon))
            {
              return HttpStatusCode.BadRequest;
            }

            // 이전 request에서 이상이 없는 것이 확인 되었으면 인증 시도
            SearchAuthority authInfo = new SearchAuthority {
                Uuid = guidParentUuid
            };
            {
              // The authority request is keyed by the parent GUID and must succeed before the
              // calendar search is sent.
              RequestObj req = makeRequest(REQ_TYPE.GET_SEARCH_INFO, SUB_REQ_TYPE.FIND_TRACK_AUTH);
              // Passwords are nested: pw2 is read only if pw1 is present, and pw3 only if pw2 is.
              // For example, pw1 plus pw3 without pw2 sends only pw1.
              if (strPw1 != null)
              {
                authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw1);
                if (strPw2 != null)
                {
                  authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw2);
                  if (strPw3 != null)
                  {
                    authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw3);
                  }
                }
              }
              req.m_lstData.Add(authInfo);

              WebServer.inst().SendRequest(ref req, _responseTimeout);
              // On authority failure the error code is returned as JSON with HTTP 200. No search
              // and no FIND_TRACK_INFO request are sent.
              if (req.m_nResCode != RES_CODE.OK)
              {
                Response res = makeResponse(req.m_nResCode);
                return Response.AsJson(res, HttpStatusCode.OK);
              }
            }

            {
              // Covers the whole month, from day 1 at 00:00:00 to the last day at 23:59:59; for
              // mon=2 in a leap year the end day is 29. The last SYSTEM_TIME argument is 0 here,
              // unlike the zone flag parseDate yields elsewhere.
              RequestObj req = makeRequest(REQ_TYPE.SEARCH_CALENDAR);
              SearchTime info = new SearchTime {
                  Uuid = guidParentUuid
              };
              info.m_lstCamUuid.Add(guidCamUuidParse);
              info.m_tStart        = new SYSTEM_TIME(nYear, nMon, 1, 00, 00, 00, 0);
              info.m_tEnd          = new SYSTEM_TIME(nYear, nMon, DateTime.DaysInMonth(nYear, nMon), 23, 59, 59, 0);

              req.m_lstData.Add(info);
              WebServer.inst().SendRequest(ref req, _responseTimeout);

              Response res = makeResponse(req.m_nResCode);
              // SearchTime results are wrapped in ResSearchTimeData; any other returned object is
              // passed through unchanged.
              foreach (BaseObject obj in req.m_lstData)
              {
                if (obj as SearchTime == null)
                {
                  res.Data.Add(obj);
                }
                else
                {
                  res.Data.Add(new ResSearchTimeData(obj as SearchTime));
                }
              }

              // 회신완료 후 인증된 uuid 해제 요청
              {
                // The result of this request is not inspected, and it is sent before the reply is
                // returned, so its delay adds to the response time.
                RequestObj reqclose = makeRequest(REQ_TYPE.GET_SEARCH_INFO, SUB_REQ_TYPE.FIND_TRACK_INFO);
                reqclose.m_lstData.Add(authInfo);
                WebServer.inst().SendRequest(ref reqclose, _responseTimeout);
              }

              return Response.AsJson(res, HttpStatusCode.OK);
            }
          }
          else if (msubmenu == "overlapcount")
          {
            // Overlap lookup requires capability bit 0x0800.
            if (((int)usercap & 0x0800) != 0x0800)
            {
              return HttpStatusCode.Forbidden;
            }
            // Here the target is the parent GUID: either componentuuid directly or, when it is
            // empty, the parent of the camera found by shortcut.
            string strCamGuid = Request.Query[@"componentuuid"];
            Guid guidCamUuid = Guid.Empty;

            if (string.IsNullOrEmpty(strCamGuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                guidCamUuid = camunit.ParentUuid;
              }
            }

            // Covers a non-empty componentuuid. A malformed value leaves the GUID empty, and the
            // request is still sent with it.
            if (guidCamUuid == Guid.Empty)
            {
              Guid.TryParse(strCamGuid, out guidCamUuid);
            }

            // date is required in practice: parseDate throws on null or short input, which ends as
            // 500.
            string date = Request.Query["date"];
            {
              RequestObj req = makeRequest(REQ_TYPE.OVERLAP_TRACK_INFO);
              SearchOverlapTrack info = new SearchOverlapTrack{
                Uuid = guidCamUuid
              };
              // The search spans one whole day, and parseDate's zone flag goes into both
              // SYSTEM_TIME values.
              parseDate(date, out int nYear, out int nMonth, out int nDay, out int nZone);
              info.m_tStart = new SYSTEM_TIME(nYear, nMonth, nDay, 00, 00, 00, nZone);
              info.m_tEnd = new SYSTEM_TIME(nYear, nMonth, nDay, 23, 59, 59, nZone);
              req.m_lstData.Add(info);

              WebServer.inst().SendRequest(ref req, _responseTimeout);

              Response res = makeResponse(req.m_nResCode);
              // All returned objects are copied unfiltered. JSON.FROM is called here without the
              // MessageType argument used in the status branch.
              res.Data.AddRange(req.m_lstData);
              return Response.AsText(JSON.FROM(res));
            }
          }
          else if (msubmenu == "timeline")
          {
            // Timeline search requires capability bit 0x0800.
            if (((int)usercap & 0x0800) != 0x0800)
            {
              return HttpStatusCode.Forbidden;
            }
            string strCamGuid  = Request.Query["componentuuid"];
            string strCamUuid  = Request.Query["camerauuid"];
            Guid guidParentUuid   = Guid.Empty;
            Guid guidCamUuidParse = Guid.Empty;

            string date        = Request.Query["date"];
            string stime       = Request.Query["stime"];
            string etime       = Request.Query["etime"];
            string strOverlap  = Request.Query["overlap"];

            string strPw1      = Request.Query["pw1"];
            string strPw2      = Request.Query["pw2"];
            string strPw3      = Request.Query["pw3"];

            // Target resolution follows the same rules as the calendar branch.
            if (!Guid.TryParse(strCamUuid, out guidCamUuidParse))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                guidParentUuid = camunit.ParentUuid;
                guidCamUuidParse = camunit.Uuid;
              }
            }

            if (guidParentUuid == Guid.Empty)
            {
              Guid.TryParse(strCamGuid, out guidParentUuid);
            }       

            if (guidParentUuid == Guid.Empty
            &&  guidCamUuidParse == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            // 이전 request에서 이상이 없는 것이 확인 되었으면 인증 시도
            SearchAuthority authInfo = new SearchAuthority {
                Uuid = guidParentUuid
            };
            {
              RequestObj req = makeRequest(REQ_TYPE.GET_SEARCH_INFO, SUB_REQ_TYPE.FIND_TRACK_AUTH);
              // Unlike the calendar branch, each password is added independently. For example, pw1
              // and pw3 without pw2 sends two passwords.
              if (strPw1 != null)
              {
                authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw1);
              }
              if (strPw2 != null)
              {
                authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw2);
              }
              if (strPw3 != null)
              {
                authInfo.m_MultiPasswordInfo.AdditionalPasswordList.Add(strPw3);
              }
              req.m_lstData.Add(authInfo);

              WebServer.inst().SendRequest(ref req, _responseTimeout);
              // On authority failure the error code goes back as JSON text with HTTP 200, and the
              // search is skipped.
              if (req.m_nResCode != RES_CODE.OK)
              {
                Response res = makeResponse(req.m_nResCode);
                return Response.AsText(JSON.FROM(res));
              }
            }

            {
              RequestObj req = makeRequest(REQ_TYPE.SEARCH_TIMELINE);
              SearchTime info = new SearchTime {
                  Uuid = guidParentUuid
              };
              info.m_lstCamUuid.Add(guidCamUuidParse);

              // parseDate splits each string into three numbers. date gives year, month and day,
              // while stime and etime provide the next three SYSTEM_TIME arguments, the positions
              // that take hour, minute and second in the calendar branch. For example, stime
              // "083000" yields 8, 30, 0, and stime's z suffix sets the start's zone flag.
              parseDate(date, out int nYear, out int nMonth, out int nDay, out int zone);
              parseDate(stime, out int nYear2, out int nMonth2, out int nDay2, out int zone2);
              parseDate(etime, out int nYear3, out int nMonth3, out int nDay3, out int zone3);
              info.m_tStart        = new SYSTEM_TIME(nYear, nMonth, nDay, nYear2, nMonth2, nDay2, zone2);
              info.m_tEnd          = new SYSTEM_TIME(nYear, nMonth, nDay, nYear3, nMonth3, nDay3, zone3);
              // overlap is mandatory; int.Parse throws on a missing value, and that ends as 500.
              info.m_nTrackID     = int.Parse(strOverlap);
              info.m_nRecType     = unchecked((RECORD_TYPE)(-1));
              info.m_nIVEvtType   = unchecked((IV_EVENT_TYPE) ushort.MaxValue);
              info.m_nAAEvtType   = unchecked((AUDIO_ANALYSIS_EVENT_TYPE) ushort.MaxValue);
              info.m_nStreamType  = STREAM_TYPE.PROFILE;

              req.m_lstData.Add(info);
              WebServer.inst().SendRequest(ref req, _responseTimeout);

              {
                // In this branch the FIND_TRACK_INFO request is sent before the response is built,
                // and it is sent even when the search itself failed.
                RequestObj reqclose = makeRequest(REQ_TYPE.GET_SEARCH_INFO, SUB_REQ_TYPE.FIND_TRACK_INFO);
                reqclose.m_lstData.Add(authInfo);
                WebServer.inst().SendRequest(ref reqclose, _responseTimeout);
              }

              Response res = makeResponse(req.m_nResCode);
              // SearchTime results are kept only when their track ID equals the requested overlap
              // value; non-SearchTime objects are passed through.
              foreach (BaseObject obj in req.m_lstData)
              {
                SearchTime timeinfo = obj as SearchTime;
                if (timeinfo == null)
                {
                  res.Data.Add(obj);
                }
                else if (timeinfo != null && timeinfo.m_nTrackID == info.m_nTrackID)
                {
                  res.Data.Add(new ResSearchTimeData(timeinfo));
                }
              }

              return Response.AsText(JSON.FROM(res));
            }
          }
          else if (msubmenu == "presetlist")
          {
            // Preset list requires capability bit 0x0002.
            if (((int)usercap & 0x0002) != 0x0002)
            {
              return HttpStatusCode.Forbidden;
            }

            string strUuid = Request.Query[@"uuid"];
            Guid uuid = Guid.Empty;

            // uuid, or when it does not parse, a camera shortcut; either must resolve to a
            // non-empty GUID or the reply is 400.
            if (!Guid.TryParse(strUuid, out uuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                uuid = camunit.Uuid;
              }
            }

            if (uuid == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            // The list is requested through the preset command with the PRESET_LIST action, and
            // every returned object is copied into the reply.
            RequestObj req = makeRequest(REQ_TYPE.PTZ_CONTROL);

            PtzCtrl ptzCtrl         = new PtzCtrl();
            ptzCtrl.m_nCommand      = PTZ_COMMAND.MOVE_TO_PRESET;
            ptzCtrl.Uuid            = uuid;
            ptzCtrl.m_nAction       = PTZ_ACTION.PRESET_LIST;

            req.m_lstData.Add(ptzCtrl);
            WebServer.inst().SendRequest(ref req, _responseTimeout);

            Response res = makeResponse(req.m_nResCode);
            res.Data.AddRange(req.m_lstData);
            return Response.AsText(JSON.FROM(res));
          }
          else if (msubmenu == "preset")
          {
            // Moving to a preset requires capability bit 0x0002.
            if (((int)usercap & 0x0002) != 0x0002)
            {
              return HttpStatusCode.Forbidden;
            }

            string strUuid = Request.Query[@"uuid"];
            Guid uuid = Guid.Empty;

            if (!Guid.TryParse(strUuid, out uuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                uuid = camunit.Uuid;
              }
            }

            if (uuid == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            // preset is mandatory (uint.Parse throws on null, ending as 500); subviewidx defaults
            // to 0.
            string strPreset = Request.Query[@"preset"];
            string strViewIdx = Request.Query[@"subviewidx"];

            RequestObj req = makeRequest(REQ_TYPE.PTZ_CONTROL);

            PtzCtrl ptzCtrl         = new PtzCtrl();
            ptzCtrl.m_nCommand      = PTZ_COMMAND.MOVE_TO_PRESET;
            ptzCtrl.Uuid            = uuid;
            ptzCtrl.m_nAction       = PTZ_ACTION.GOTO_PRESET;
            PtzCtrl.ListItem item   = new PtzCtrl.ListItem();
            item.m_nIndex           = uint.Parse(strPreset);
            item.m_nSubViewIndex    = (strViewIdx == null) ? 0 : uint.Parse(strViewIdx);

            ptzCtrl.m_lstItem.Add(item);

            req.m_lstData.Add(ptzCtrl);

            WebServer.inst().SendRequest(ref req, _responseTimeout);
            // Answers 200 once the request has been sent; the backend result code is not examined.
            return HttpStatusCode.OK;
          }
          else if(msubmenu == "pantilt")
          {
            // Pan/tilt requires capability bit 0x0002.
            if (((int)usercap & 0x0002) != 0x0002)
            {
              return HttpStatusCode.Forbidden;
            }

            string strUuid = Request.Query[@"uuid"];
            Guid uuid = Guid.Empty;

            if (!Guid.TryParse(strUuid, out uuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                uuid = camunit.Uuid;
              }
            }

            if (uuid == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            string strMove      = Request.Query[@"move"];
            string strMove2     = Request.Query[@"move2"];
            string strSpeed     = Request.Query[@"speed"];
            string strDelay     = Request.Query[@"delay"];
            string strViewIdx   = Request.Query[@"subviewidx"];

            // move is mandatory; without it the handler answers 405.
            if (strMove == null)
            {
              return 405;
            }

            // Defaulting move2 to empty makes the inner switches match no case, so only the
            // primary direction applies.
            if (strMove2 == null)
            {
              strMove2 = "";
            }

            RequestObj req      = makeRequest(REQ_TYPE.PTZ_CONTROL);

            PtzCtrl ptzCtrl     = new PtzCtrl();
            ptzCtrl.m_nCommand  = PTZ_COMMAND.MOVE;
            ptzCtrl.Uuid        = uuid;
            // speed and subviewidx default to 0; non-numeric values throw and end as 500.
            ptzCtrl.m_nSpeed    = (strSpeed == null) ? 0 : int.Parse(strSpeed);
            ptzCtrl.m_nSubViewIndex = (strViewIdx == null) ? 0 : uint.Parse(strViewIdx);

            // move2 refines move. A perpendicular direction gives a diagonal, so
            // move=up&move2=left becomes MOVE_UP_LEFT. The opposite direction takes move2's
            // direction, so up with down becomes MOVE_DOWN. Any other move2 keeps the primary
            // action. An unrecognized move leaves m_nAction unassigned here.
            switch(strMove)
            {
              case "up":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP;
                switch(strMove2)
                {
                  case "down":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN;          break;
                  case "left":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP_LEFT;       break;
                  case "right": ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP_RIGHT;      break;
                }
                break;
              case "down":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN;
                switch(strMove2)
                {
                  case "up":    ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP;            break;
                  case "left":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN_LEFT;     break;
                  case "right": ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN_RIGHT;    break;
                }
                break;
              case "left":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_LEFT;
                switch(strMove2)
                {
                  case "up":    ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP_LEFT;       break;
                  case "down":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN_LEFT;     break;
                  case "right": ptzCtrl.m_nAction = PTZ_ACTION.MOVE_RIGHT;         break;
                }                
                break;
              case "right":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_RIGHT;
                switch(strMove2)
                {
                  case "up":    ptzCtrl.m_nAction = PTZ_ACTION.MOVE_UP_RIGHT;      break;
                  case "down":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_DOWN_RIGHT;    break;
                  case "left":  ptzCtrl.m_nAction = PTZ_ACTION.MOVE_LEFT;          break;
                }                
                break;
              case "stop":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_STOP;
                break;
            }
            req.m_lstData.Add(ptzCtrl);

            WebServer.inst().SendRequest(ref req, _responseTimeout);

            // move2=stop makes the move timed. The thread sleeps delay milliseconds (default 1)
            // and then sends MOVE_STOP, reusing the same PtzCtrl in a new request. For example,
            // move=left&move2=stop&delay=500 pans left for about half a second, blocking this
            // request meanwhile.
            if (strMove2 == "stop")
            {
              System.Threading.Thread.Sleep((strDelay == null) ? 1 : int.Parse(strDelay));
              RequestObj reqStop = makeRequest(REQ_TYPE.PTZ_CONTROL);
              ptzCtrl.m_nAction       = PTZ_ACTION.MOVE_STOP;
              reqStop.m_lstData.Add(ptzCtrl);
              WebServer.inst().SendRequest(ref reqStop, _responseTimeout);
            }
            // Answers 200 regardless of either backend result code.
            return HttpStatusCode.OK;
          }
          else if(msubmenu == "zoom")
          {
            // Zoom requires capability bit 0x0002.
            if (((int)usercap & 0x0002) != 0x0002)
            {
              return HttpStatusCode.Forbidden;
            }

            string strUuid = Request.Query[@"uuid"];
            Guid uuid = Guid.Empty;

            if (!Guid.TryParse(strUuid, out uuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                uuid = camunit.Uuid;
              }
            }

            if (uuid == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            string strZoom      = Request.Query[@"zoom"];
            string strZoom2     = Request.Query[@"zoom2"];
            string strSpeed     = Request.Query[@"speed"];
            string strDelay     = Request.Query[@"delay"];
            string strViewIdx   = Request.Query[@"subviewidx"];

            // zoom is mandatory; without it the handler answers 405.
            if (strZoom == null)
            {
              return 405;
            }

            RequestObj req        = makeRequest(REQ_TYPE.PTZ_CONTROL);

            PtzCtrl ptzCtrl       = new PtzCtrl();
            ptzCtrl.m_nCommand    = PTZ_COMMAND.MOVE;
            ptzCtrl.Uuid          = uuid;
            ptzCtrl.m_nSpeed      = (strSpeed == null) ? 0 : int.Parse(strSpeed);
            ptzCtrl.m_nSubViewIndex = (strViewIdx == null) ? 0 : uint.Parse(strViewIdx);

            // in and out map to zoom actions and stop to MOVE_STOP; any other value leaves
            // m_nAction unassigned here.
            switch (strZoom)
            {
              case "in":
                ptzCtrl.m_nAction = PTZ_ACTION.ZOOM_IN;
                break;
              case "out":
                ptzCtrl.m_nAction = PTZ_ACTION.ZOOM_OUT;
                break;
              case "stop":
                ptzCtrl.m_nAction = PTZ_ACTION.MOVE_STOP;
                break;
            }
            req.m_lstData.Add(ptzCtrl);

            WebServer.inst().SendRequest(ref req, _responseTimeout);

            // zoom2=stop sends a follow-up MOVE_STOP after sleeping delay milliseconds (default
            // 1), giving a zoom pulse of that length.
            if (strZoom2 == "stop")
            {
              System.Threading.Thread.Sleep((strDelay == null) ? 1 : int.Parse(strDelay));
              RequestObj reqStop      = makeRequest(REQ_TYPE.PTZ_CONTROL);
              ptzCtrl.m_nAction       = PTZ_ACTION.MOVE_STOP;
              reqStop.m_lstData.Add(ptzCtrl);
              WebServer.inst().SendRequest(ref reqStop, _responseTimeout);
            }
            return HttpStatusCode.OK;

          }
          else if (msubmenu == "focus")
          {
            // Focus requires capability bit 0x0002.
            if (((int)usercap & 0x0002) != 0x0002)
            {
              return HttpStatusCode.Forbidden;
            }

            string strUuid = Request.Query[@"uuid"];
            Guid uuid = Guid.Empty;

            if (!Guid.TryParse(strUuid, out uuid))
            {
              string camshortcut = Request.Query["shortcut"];
              if (!string.IsNullOrEmpty(camshortcut))
              {
                Unit camunit = Units.inst().GetCameraFromShortcut(camshortcut);
                if (camunit == null || camunit.ChannelType != CHANNEL_TYPE.CAMERA)
                {
                  // 지정 uuid가 카메라가 아니면 실패 처리
                  return HttpStatusCode.BadRequest;
                }
                uuid = camunit.Uuid;
              }
            }

            if (uuid == Guid.Empty)
            {
              return HttpStatusCode.BadRequest;
            }

            string strFocus         = Request.Query[@"focus"];
            string strFocus2        = Request.Query[@"focus2"];
            string strSpeed         = Request.Query[@"speed"];
            string strDelay         = Request.Query[@"delay"];
            string strViewIdx       = Request.Query[@"subviewidx"];

            // focus is mandatory; without it the handler answers 405.
            if (strFocus == null)
            {
              return 405;
            }

            RequestObj req = makeRequest(REQ_TYPE.PTZ_CONTROL);

            PtzCtrl ptzCtrl         = new PtzCtrl();
            ptzCtrl.m_nCommand      = PTZ_COMMAND.MOVE;
            ptzCtrl.Uuid            = uuid;
            ptzCtrl.m_nSpeed        = (strSpeed == null) ? 0 : int.Parse(strSpeed);
            ptzCtrl.m_nSubViewIndex = (strViewIdx == null) ? 0 : uint.Parse(strViewIdx);

            // far and near map to focus actions and stop to MOVE_STOP; other values leave
            // m_nAction unassigned here.
            switch (strFocus)
            {
              case "far": ptzCtrl.m_nAction   = PTZ_ACTION.FOCUS_FAR; break;
              case "near":ptzCtrl.m_nAction   = PTZ_ACTION.FOCUS_NEAR; break;
              case "stop":ptzCtrl.m_nAction   = PTZ_ACTION.MOVE_STOP; break;
            }
            req.m_lstData.Add(ptzCtrl);

            WebServer.inst().SendRequest(ref req, _responseTimeout);

            // focus2=stop sends a delayed MOVE_STOP in the same way as pan/tilt and zoom.
            if (strFocus2 == "stop")
            {
              System.Threading.Thread.Sleep((strDelay == null) ? 1 : int.Parse(strDelay));
              RequestObj reqStop      = makeRequest(REQ_TYPE.PTZ_CONTROL);
              ptzCtrl.m_nAction       = PTZ_ACTION.MOVE_STOP;
              reqStop.m_lstData.Add(ptzCtrl);
              WebServer.inst().SendRequest(ref reqStop, _responseTimeout);
            }
            return HttpStatusCode.OK;
          }
          // Reached only for an msubmenu value no branch handles.
          return 405;
        }
        catch (Exception ex)
        {
          // The exception is logged and control falls through to the 500 reply below.
          log.exception(ex);
        }
        return HttpStatusCode.InternalServerError;
      };
    }

    /// <summary>
    /// Splits a digit string into three numbers plus a zone flag. Shorter than 8 characters, it is
    /// read as three 2-digit groups with an optional 7th-character 'z'. Otherwise a 4-digit group
    /// and two 2-digit groups are read, with an optional 9th-character 'z'. For example, "123456"
    /// gives 12, 34, 56 with z=0, and "12345678Z" gives 1234, 56, 78 with z=1. The 2-digit first
    /// group is not widened.
    /// </summary>
    private void parseDate(string date, out int y, out int m, out int d, out int z)
    {
      // All outputs start at 0 so the zone flag stays 0 when no suffix is present.
      y = m = d = z = 0;
      // Null input throws NullReferenceException, input shorter than 6 characters throws
      // ArgumentOutOfRangeException, and non-digits throw FormatException from Convert. Each ends
      // in the handler's 500 reply.
      if (date.Length < 8)
      {
        y = Convert.ToInt32(date.Substring(0, 2));
        m = Convert.ToInt32(date.Substring(2, 2));
        d = Convert.ToInt32(date.Substring(4, 2));
        if (6 < date.Length)
        {
          z = (date.Substring(6, 1).ToLower() == "z") ?1:0;
        }
      }
      else
      {
        y = Convert.ToInt32(date.Substring(0, 4));
        m = Convert.ToInt32(date.Substring(4, 2));
        d = Convert.ToInt32(date.Substring(6, 2));
        if (8 < date.Length)
        {
          z = (date.Substring(8, 1).ToLower() == "z") ?1:0;
        }
      }
    }

    /// <summary>
    /// Compares ordinally and ignores case; trailing separators are trimmed from both sides for the
    /// equality test. Appending a separator before StartsWith keeps a sibling such as "status2"
    /// from matching a base ending in "status".
    /// </summary>
    private static bool isInsideFolder(string fullPath, string baseFull)
    {
      string root = baseFull.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      return string.Equals(fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), root, StringComparison.OrdinalIgnoreCase)
          || fullPath.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Each request gets a fresh sequence ID from CommUtil, so every SendRequest call, including
    /// follow-up stop and release requests, carries its own ID.
    /// </summary>
    private RequestObj makeRequest(REQ_TYPE type)
    {

      RequestObj obj = new RequestObj(type)
      {
        m_nSeqID = CommUtil.GetNextSeqID()
      };
      return obj;
    }

    /// <summary>
    /// Same as the overload above but also sets the sub-command, as used for the FIND_TRACK_AUTH
    /// and FIND_TRACK_INFO requests.
    /// </summary>
    private RequestObj makeRequest(REQ_TYPE type, SUB_REQ_TYPE sub_type)
    {
      RequestObj obj = new RequestObj(type, sub_type)
      {
          m_nSeqID = CommUtil.GetNextSeqID()
      };
      return obj;
    }

    /// <summary>
    /// Wraps the backend result code; callers fill its Data list afterwards.
    /// </summary>
    private Response makeResponse(RES_CODE rescode)
    {
      return new Response(rescode);
    }
  }
}
