/*
 * Handles the reply to a camera registration by picking out recorder cameras from the response
 * data and acting on its result code. A successful reply on its first pass sets default video
 * profiles and checks the license, the recorder channel limit and the device protocol. It then
 * forwards the reply object to the system manager, or rejects it and asks the media server to
 * unregister the cameras. Otherwise it replies to the caller with per-camera low-recording results
 * and asks the media server for video info and a register-return step. A failed reply deletes the
 * first recorder camera and replies without the camera-list entries.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Management;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.units;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using DataStructure = RENSATO.SSM.Libraries.DataStructure;
using DataCenter = RENSATO.SSM.MediaServer.Library.DataCenter;
using CameraEx = RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx;


namespace DllSystemMan
{
    public partial class SystemMan : BaseMan
    {
        #region PrivateMethods

        #region RequestSeqID
        #endregion RequestSeqID
        #region Response
        /// <summary>
        /// Returns 0 when it handles the reply itself; where it hands off the reply or an
        /// unregister request instead, it returns that RequestEx call's result.
        /// </summary>
        private int Res_RegisterCamera(RequestObj ResObj)
        {
            bool bDeleteCamera = false;
            List<BaseObject> lstOldCamera = null;

            // Only UNIT items whose channel type is RECORDER_CAM are kept; every later check, flag
            // and request works on this list.
            lstOldCamera =
                ResObj.m_lstData.FindAll(obj => (obj.DataType == BaseObject.ObjectType.UNIT && (int)((Unit)obj).ChannelType == (int)DataStructure.Channels.BaseChannel.OTHER_CHANNEL_TYPE.RECORDER_CAM));
            if (lstOldCamera == null)
                lstOldCamera = new List<BaseObject>();
            // True unless at least one recorder camera is present and the first one's failover
            // status counts as active; when true, the checked reply is answered directly instead
            // of being forwarded.
            bDeleteCamera = !(lstOldCamera.Count > 0 && mediaserver.weldelor.units.Units.isActiveUnit(((Unit)lstOldCamera[0]).FailoverStatus));//Add camera must not existed
            if (ResObj.m_nResCode == DataStructure.RES_CODE.OK)
            {
                // The block runs only while the parameter still holds GET_RES_CODE_000.
                if(ResObj.m_nParam == (int)RES_REGISTER_CAMERA.GET_RES_CODE_000 )
                {
                    //20141024 Add Recorder Cam Default Video Profile
                    foreach( var Obj in lstOldCamera )
                    {
                        ((CameraEx)Obj).SetDefaultVideoProfile();
                    }
                    // Changing the parameter here, before any forwarding, means a reply that comes
                    // back with the new value skips this block.
                    ResObj.m_nParam = (int)RES_REGISTER_CAMERA.SET_RECORDER_CAM_DEFAULT_VIDEO_PROFILE_OK;
                    #region Start - Validate License
                    // With no valid license the caller gets RECORDING_SERVER_HAS_NO_LICENSE first,
                    // and then the same data list is sent back to the media server for
                    // unregistering.
                    if (!DataCenter.GlobalValue.License.isValidLicense())
                    {
                        log.error(string.Format("[ERROR] [CMD({0}/{1}) SEQ({2})] ReqMan({3})) - Invalid License, License Uuid({4}) Expired({5}) Trial({6}) FeatureID({7})",
                                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), DataCenter.GlobalValue.License.uuid, DataCenter.GlobalValue.License.expired, DataCenter.GlobalValue.License.isTrial, DataCenter.GlobalValue.License.featureId));
                        ResObj.m_nResCode = DataStructure.RES_CODE.RECORDING_SERVER_HAS_NO_LICENSE;
                        OnResponseEx(ResObj);
                        RequestObj reqSend = new RequestObj(REQ_TYPE.REQ_MEDIASERVER, SUB_REQ_TYPE.REQ_UNREGISTER_CAMERA);
                        reqSend.m_nSeqID = GetNextSeqID();
                        // The unregister request gets the same list object as the reply, not a
                        // copy.
                        reqSend.m_lstData = ResObj.m_lstData;
                        return RequestEx(ref reqSend, DataStructure.MAN_TYPE.DLL_MEDIASERVER);
                    } 
                    #endregion End - Validate License
                    else
                    {
                        #region Start - Validate recorder overall Camera number
                        // Counts recorder cameras already under this recording server. For
                        // example, with a limit of 16, 15 existing plus 2 new gives 17 and the
                        // request is rejected, while 14 plus 2 is accepted.
                        var olstChannel = new List<Unit>();
                        Units.inst().GetSubChannels(DataCenter.GlobalValue.RecordingServerUuid, ref olstChannel);
                        if (olstChannel.FindAll(obj => (int)(obj.ChannelType) == (int)DataStructure.Channels.BaseChannel.OTHER_CHANNEL_TYPE.RECORDER_CAM).Count
                            + lstOldCamera.Count > DataCenter.GlobalValue.MaxRegistrableChannel)
                        {
                            ResObj.m_nResCode = DataStructure.RES_CODE.OVER_RECORDING_SERVER_REGISTER_LIMIT;
                            OnResponseEx(ResObj);
                            RequestObj reqSend = new RequestObj(REQ_TYPE.REQ_MEDIASERVER, SUB_REQ_TYPE.REQ_UNREGISTER_CAMERA);
                            reqSend.m_nSeqID = GetNextSeqID();
                            reqSend.m_lstData = ResObj.m_lstData;
                            return this.RequestEx(ref reqSend, DataStructure.MAN_TYPE.DLL_MEDIASERVER);
                        } 
                        #endregion End - Validate recorder overall Camera number
                        else
                        {
                            #region Start - TUTK제외 
                            bool bErrTUTK = false;
                            // Only the first recorder camera's protocol is checked; with none
                            // present the type falls back to NONE.
                            var device = ResObj.m_lstData.Find(obj => (obj.DataType == BaseObject.ObjectType.UNIT && (int)((Unit)obj).ChannelType == (int)DataStructure.Channels.BaseChannel.OTHER_CHANNEL_TYPE.RECORDER_CAM)) as CameraEx;
                            DataStructure.DEVICE_PROTOCOL_TYPE dppt = device != null ? device.NetInfo.m_nDevProtocolType : DataStructure.DEVICE_PROTOCOL_TYPE.NONE;
                            // When the device protocol shares no flag with the protocols the
                            // license allows, every UNIT item is marked LICENSE_SELECTED and the
                            // per-camera count checks below are skipped.
                            if ((DataCenter.GlobalValue.License.getRecordingAllowedProtocols() & dppt) == DataStructure.DEVICE_PROTOCOL_TYPE.NONE)
                            {
                                bErrTUTK = true;
                                foreach (var obj in ResObj.m_lstData)
                                {
                                    if (obj.DataType == BaseObject.ObjectType.UNIT)
                                    {
                                        ((Unit)obj).Capability = ((Unit)obj).Capability | DataStructure.ENTITY_CAPABILITY.LICENSE_SELECTED;
                                    }
                                }
                            } 
                            #endregion End - TUTK제외 
                            if (!bErrTUTK)
                            {
                                #region Start - Validate recorder license flag for new registered Camera
                                // Filled by the call with the server's license-activated and
                                // recorded sub-channel counts, which the checks below compare
                                // against the limits.
                                int licenseActivatedCamCount = 0, recordedCamCount = 0;
                                Units.inst().GetLicenseActivatedSubChannelCount(DataCenter.GlobalValue.RecordingServerUuid, out licenseActivatedCamCount, out recordedCamCount);
                                int licenseSelectCount = 0;
                                foreach (Unit obj in lstOldCamera)
                                {
                                    // Cameras whose lowest capability bit is set are marked at
                                    // once and do not count toward licenseSelectCount.
                                    if (((long)obj.Capability & 1) == 1)
                                    {
                                        obj.Capability = obj.Capability | DataStructure.ENTITY_CAPABILITY.LICENSE_SELECTED;
                                    }
                                    else
                                    {
                                        // Each earlier camera without that bit adds one, marked or
                                        // not. With MaxRecordingChannel 8 and 7 recorded, the
                                        // first such camera gives 8 < 8, false, so it stays
                                        // unmarked; the second gives 8 < 9 and is marked.
                                        if (DataCenter.GlobalValue.MaxRecordingChannel < recordedCamCount + licenseSelectCount + 1)
                                        {
                                            obj.Capability = obj.Capability | DataStructure.ENTITY_CAPABILITY.LICENSE_SELECTED;
                                        }
                                        licenseSelectCount++;
                                    }
                                }
                                #endregion End - Validate recorder license flag for new registered Camera
                                // For example, MaxLicenseChannel 4 with 4 activated gives 4 < 5,
                                // so every UNIT item in the reply is marked, including
                                // non-recorder units.
                                if (DataCenter.GlobalValue.MaxLicenseChannel < licenseActivatedCamCount + 1)
                                {
                                    log.error(string.Format("[ERROR] [CMD({0}/{1}) SEQ({2})] ReqMan({3})) - License Deactivate!! MaxLicenseChannel({4}) < recordingCameraCount({5}) + 1",
                                    ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), DataCenter.GlobalValue.MaxLicenseChannel, licenseActivatedCamCount));
                                    foreach (var obj in ResObj.m_lstData)
                                    {
                                        if (obj.DataType == BaseObject.ObjectType.UNIT)
                                        {
                                            ((Unit)obj).Capability = ((Unit)obj).Capability | DataStructure.ENTITY_CAPABILITY.LICENSE_SELECTED;
                                        }
                                    }
                                }
                            }


                            //Send request mediaserver register
                            if (!bDeleteCamera)//Do not delete for add camera
                            {
                                // The reply itself goes to the system manager and the method ends
                                // here, so none of the reply, low-recording or video-info steps
                                // below run on this path.
                                return RequestEx(ref ResObj, DataStructure.MAN_TYPE.DLL_SYSTEM);
                            }
                        }
                    }
                }
                // Reached with bDeleteCamera true, or when the parameter was not GET_RES_CODE_000;
                // in the first case the reply is sent unchanged.
                if (bDeleteCamera)
                {
                    OnResponseEx(ResObj);
                }
                else
                {//Add camera or error response
                 //"O"-register ok, "F"-network fail
                    int nOkCount = 0;
                    // Ends up as the camera-list entry's position among the items: nOkCount counts
                    // every other item before it. For [UNIT, CAMERALIST, UNIT] it is 1.
                    int nCamCount = 0;
                    // Maps each recorder camera's Uuid to whether it has a low-recording profile;
                    // the result is added to the reply.
                    var regLowRec = new RENSATO.SSM.Libraries.DataStructure.RegisterLow4SSMReulst();
                    foreach (var obj in ResObj.m_lstData)
                    {
                        if (obj.DataType == BaseObject.ObjectType.IDENTITY_CAMERALIST)
                        {
                            // The camera-list entry is skipped by continue, so it does not advance
                            // nOkCount.
                            nCamCount = nOkCount;
                            continue;
                        }
                        else if (obj.DataType == BaseObject.ObjectType.UNIT)
                        {
                            Unit unit = (Unit)obj;
                            // Every UNIT item is added as a channel, not just recorder cameras.
                            Units.inst().AddChannel(unit);
                            // The ContainsKey check keeps a repeated Uuid from being added twice.
                            if ((int)unit.ChannelType == (int)DataStructure.Channels.BaseChannel.OTHER_CHANNEL_TYPE.RECORDER_CAM
                                && !regLowRec.Result.ContainsKey(obj.Uuid))
                            {
                                List<DataStructure.Control.VideoProfileInfo> profiles = ((RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx)obj).GetAllVideoProfileInfos();
                                if (profiles.Count > 0)
                                {
                                    // Either the current or the old low-recording profile name
                                    // counts as a match; cameras with no profiles are recorded as
                                    // false.
                                    if (profiles.Find(vp => vp.m_strName == DataCenter.GlobalValue.LowRecProfileName) != null
                                        || profiles.Find(vp => vp.m_strName == DataCenter.GlobalValue.OldLowRecProfileName) != null)
                                    {
                                        regLowRec.Result.Add(obj.Uuid, true);
                                    }
                                    else
                                    {
                                        regLowRec.Result.Add(obj.Uuid, false);
                                    }
                                }
                                else
                                {
                                    regLowRec.Result.Add(obj.Uuid, false);
                                }
                            }
                        }
                        nOkCount++;
                    }
                    // Removes the camera-list entry by the position found above; with no such
                    // entry nCamCount stays 0, so the first item is removed instead.
                    ResObj.m_lstData.RemoveAt(nCamCount);
                    // Appended at the end, so it follows the remaining units.
                    ResObj.m_lstData.Add(regLowRec);
                }
                // On the success path this response is sent here unless bDeleteCamera is true,
                // in which case the branch above has already sent it.
                if (!bDeleteCamera)
                    OnResponseEx(ResObj);

                //RtspClientMan Start Recording, Videoanalytics Start
                foreach (Unit obj in lstOldCamera)
                {
                    // Runs on every successful reply that reaches this point, including the
                    // bDeleteCamera case.
                    if ((int)obj.ChannelType == (int)DataStructure.Channels.BaseChannel.OTHER_CHANNEL_TYPE.RECORDER_CAM)
                    {
                        // Any one of the three capability bits is enough to request the channel's
                        // video info.
                        if (((long)obj.Capability & 0x100000) == 0x100000
                            || ((long)obj.Capability & 0x200000) == 0x200000
                            || ((long)obj.Capability & 0x400000) == 0x400000)//STREAMREADERS_ALLOWED or DEVIECEEVENTS_ALLOWED bitmask
                        {
                            RequestChannelVideoInfo(obj.Uuid);
                        }
                    }
                }

                // Sent after the reply even when lstOldCamera is empty, with a fresh sequence ID;
                // its result is not used.
                var reqRet = new RequestObj(REQ_TYPE.REQ_REGISTER_CAMERA_RETURN);
                reqRet.m_nSeqID = GetNextSeqID();
                reqRet.m_lstData.AddRange(lstOldCamera);//can add list
                RequestEx(ref reqRet, DataStructure.MAN_TYPE.DLL_MEDIASERVER);
            }
            else
            {
                //Delete camera if exist
                if (lstOldCamera.Count > 0)
                {
                    // Only the first recorder camera is deleted, even if the failed reply lists
                    // more.
                    var delCam = lstOldCamera[0] as Unit;
                    log.warnf("[CMD({0}/{1}) SEQ({2})] ReqMan({3})) ResCode({4}) - DELETE CAMERA, PeerAddress({5}) Name({6})",
                        ResObj.m_nCommand, ResObj.m_nSubCommand, ResObj.m_nSeqID, ResObj.PeekLastManType(), ResObj.m_nResCode, delCam.PeerAddress, delCam.Name);
                    var reqTemp = new RequestObj(DataStructure.REQ_TYPE.REQ_MEDIASERVER, DataStructure.SUB_REQ_TYPE.REQ_DB_DELETE_UNIT);
                    reqTemp.m_nSeqID = GetNextSeqID();
                    reqTemp.m_lstData.Add(delCam);
                    RequestEx(ref reqTemp, DataStructure.MAN_TYPE.DLL_MEDIASERVER);
                }

                //remove "O"-register ok, "F"-network fail
                ResObj.m_lstData.RemoveAll(obj => obj.DataType == BaseObject.ObjectType.IDENTITY_CAMERALIST);
                // The failed reply goes back with its result code unchanged.
                OnResponseEx(ResObj);
            }
            // Every path that does not return early ends here with 0.
            return 0;
        }
        #endregion Response
        #endregion PrivateMethods
    }
}
