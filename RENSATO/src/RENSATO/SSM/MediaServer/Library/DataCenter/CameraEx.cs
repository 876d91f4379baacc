/*
 * Extends the camera data with recording flags, a time zone and a table of the camera's video
 * profile descriptions keyed by profile number, and picks which profile number each use slot (net,
 * preview, record, mobile, stream) should point to. The table is filled one entry at a time
 * through SetVideoProfileInfo, or all at once through ReplaceVideoProfileInfos, which rebuilds it
 * only when EqualVideoProfieList finds that the incoming list differs field by field.
 * SetDefaultVideoProfile reads the table, skips profiles flagged DEACTIVATE, writes slot
 * assignments into the inherited m_lstProfile map through SetVideoProfile, and reports whether it
 * wrote anything. The copy constructor reuses ReplaceVideoProfileInfos, so a copied camera holds
 * the same profile description objects as its source, while the time zone is duplicated through
 * Copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
    using RENSATO.SSM.Libraries.DataStructure;
    using RENSATO.SSM.Libraries.DataStructure.Channels;
    using RENSATO.SSM.Libraries.DataStructure.Control;
    using RENSATO.SSM.Libraries.DataStructure.Json;
    using Newtonsoft.Json;
 
    public class CameraEx : Camera
    {
        /// <summary>
        /// The four flags start false and are carried over as plain values by the copy constructor;
        /// nothing else in this class reads them.
        /// </summary>
        public bool ContinuousForLow = false;
        public bool RecEncryptOn = false;
        public bool ARBOn = false;
        public bool AudioRecOn = false;
        /// <summary>
        /// Null means no time zone is set; the copy constructor duplicates it with Copy only when
        /// it is non-null, so two cameras never share one instance.
        /// </summary>
        public TimeZoneInfo2 TimeZone = null;
        /// <summary>
        /// Video profile descriptions keyed by profile number. ReplaceVideoProfileInfos keys each
        /// entry by its own m_nProfile, while SetVideoProfileInfo uses whatever key the caller
        /// passes.
        /// </summary>
        private Dictionary<uint, VideoProfileInfo> m_lstVideoProfileInfo = new Dictionary<uint, VideoProfileInfo>();

        /// <summary>
        /// Starts with an empty profile table and default flags; the base constructor takes the
        /// identities.
        /// </summary>
        public CameraEx(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid) { }
        /// <summary>
        /// The base copy constructor handles the inherited state; this constructor adds the
        /// extended fields.
        /// </summary>
        public CameraEx(CameraEx camera) : base(camera)
        {
            this.ContinuousForLow = camera.ContinuousForLow;
            this.RecEncryptOn = camera.RecEncryptOn;
            this.ARBOn = camera.ARBOn;
            this.AudioRecOn = camera.AudioRecOn;
            // The new table starts empty, so any non-empty source list compares unequal and gets
            // copied in. GetAllVideoProfileInfos returns the source's own instances, so the two
            // cameras end up sharing those objects.
            this.ReplaceVideoProfileInfos(camera.GetAllVideoProfileInfos());
            if (camera.TimeZone != null)
            {
                this.TimeZone = camera.TimeZone.Copy();
            }
        }

        /// <summary>
        /// Returns the fixed name "Camera" and not a name derived from this subclass.
        /// </summary>
        [MessageDistributor(MessageType.mt_Camera)]
        public override string TypeName { get { return "Camera"; } }

        /// <summary>
        /// 기본 프로파일 세팅
        /// 프로파일이 없으면 모든 프로파일을 0으로 넣어준다.
        /// </summary>
        public bool SetDefaultVideoProfile()
        {
            // Set to true by every slot write below and returned at the end, so a caller can tell
            // whether the assignments changed.
            bool bChanged = false;

            // With no video profile descriptions there is nothing to choose from, so each of the
            // five slots is simply forced to profile 0.
            if (GetProfileCount() == 0)
            {
                ushort nCurProfile = 0;
                // A slot is written when it is missing from m_lstProfile or holds anything other
                // than 0. A slot already at 0 is left alone and doesn't set bChanged, so a second
                // call returns false.
                if (!m_lstProfile.TryGetValue(PROFILE_TYPE.PROFILE_NET, out nCurProfile) || nCurProfile != 0)
                {
                    this.SetVideoProfile(PROFILE_TYPE.PROFILE_NET, 0);
                    bChanged = true;
                }

                if (!m_lstProfile.TryGetValue(PROFILE_TYPE.PROFILE_STREAM, out nCurProfile) || nCurProfile != 0)
                {
                    this.SetVideoProfile(PROFILE_TYPE.PROFILE_STREAM, 0);
                    bChanged = true;
                }

                if (!m_lstProfile.TryGetValue(PROFILE_TYPE.PROFILE_RECORD, out nCurProfile) || nCurProfile != 0)
                {
                    this.SetVideoProfile(PROFILE_TYPE.PROFILE_RECORD, 0);
                    bChanged = true;
                }

                if (!m_lstProfile.TryGetValue(PROFILE_TYPE.PROFILE_PREVIEW, out nCurProfile) || nCurProfile != 0)
                {
                    this.SetVideoProfile(PROFILE_TYPE.PROFILE_PREVIEW, 0);
                    bChanged = true;
                }

                if (!m_lstProfile.TryGetValue(PROFILE_TYPE.PROFILE_MOBILE, out nCurProfile) || nCurProfile != 0)
                {
                    this.SetVideoProfile(PROFILE_TYPE.PROFILE_MOBILE, 0);
                    bChanged = true;
                }

                return bChanged;
            }

            // From here on the choice works only on described profiles that are not flagged
            // DEACTIVATE. If all of them are deactivated, no slot is touched and false is
            // returned.
            List<VideoProfileInfo> lstVideoProfileInfo = this.GetAllVideoProfileInfos();
            if (lstVideoProfileInfo != null && lstVideoProfileInfo.Count > 0)
            {
                lstVideoProfileInfo = lstVideoProfileInfo.FindAll(obj =>
                {
                    // A profile counts as active when the DEACTIVATE bit is clear in its
                    // Capability flags, whatever other bits are set.
                    return (obj.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE;
                });

                if (lstVideoProfileInfo != null && lstVideoProfileInfo.Count > 0)
                {
                    // H264 candidates are gathered first because every slot prefers H264, then
                    // H265, before falling back to any codec.
                    List<VideoProfileInfo> lstH264Profile = lstVideoProfileInfo.FindAll(obj => obj.m_nVideoCodec == CODEC_TYPE.H264);

                    uint minH264Resolution = 0;
                    uint maxH264Resolution = 0;
                    if (lstH264Profile != null && lstH264Profile.Count > 0)
                    {
                        // Sizes are compared by pixel area, Height times Width as uint. For
                        // example, 1920x1080 gives 2,073,600 and 640x360 gives 230,400, so the
                        // first is the max and the second the min.
                        minH264Resolution = lstH264Profile.Min(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));
                        maxH264Resolution = lstH264Profile.Max(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));
                    }

                    VideoProfileInfo videoProfileMaxH264 = null;
                    VideoProfileInfo videoProfileMinH264 = null;
                    // The area stays 0 when there are no H264 profiles, so the max and min H264
                    // picks stay null and the fallbacks below move on to H265.
                    if (minH264Resolution > 0)
                    {
                        // When several profiles share the same area, Find returns the first in
                        // list order, which follows the table's enumeration order.
                        videoProfileMinH264 = lstH264Profile.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == minH264Resolution);
                    }
                    if (maxH264Resolution > 0)
                    {
                        videoProfileMaxH264 = lstH264Profile.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == maxH264Resolution);
                    }

                    // Same min/max selection as for H264, repeated for H265 profiles.
                    List<VideoProfileInfo> lstH265Profile = lstVideoProfileInfo.FindAll(obj => obj.m_nVideoCodec == CODEC_TYPE.H265);

                    uint minH265Resolution = 0;
                    uint maxH265Resolution = 0;
                    if (lstH265Profile != null && lstH265Profile.Count > 0)
                    {
                        minH265Resolution = lstH265Profile.Min(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));
                        maxH265Resolution = lstH265Profile.Max(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));
                    }


                    VideoProfileInfo videoProfileMaxH265 = null;
                    VideoProfileInfo videoProfileMinH265 = null;
                    if (minH265Resolution > 0)
                    {
                        videoProfileMinH265 = lstH265Profile.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == minH265Resolution);
                    }
                    if (maxH265Resolution > 0)
                    {
                        videoProfileMaxH265 = lstH265Profile.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == maxH265Resolution);
                    }

                    // Profiles found by name take priority for the mobile and stream slots; the
                    // name held in OldLowRecProfileName is tried before the one in
                    // LowRecProfileName.
                    VideoProfileInfo videoProfileLow = lstVideoProfileInfo.Find(obj => obj.m_strName == GlobalValue.LowRecProfileName);
                    VideoProfileInfo videoProfileOldLow = lstVideoProfileInfo.Find(obj => obj.m_strName == GlobalValue.OldLowRecProfileName);

                    uint minResolution = 0;
                    uint maxResolution = 0;
                    // Min and max over all active profiles of any codec; these are the last
                    // fallback when neither H264 nor H265 is present.
                    minResolution = lstVideoProfileInfo.Min(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));
                    maxResolution = lstVideoProfileInfo.Max(obj => ((uint)obj.m_VideoResolution.Height * (uint)obj.m_VideoResolution.Width));

                    VideoProfileInfo videoProfileMax = null;
                    VideoProfileInfo videoProfileMin = null;
                    if (minResolution >= 0)
                    {
                        videoProfileMin = lstVideoProfileInfo.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == minResolution);
                    }
                    if (maxResolution >= 0)
                    {
                        videoProfileMax = lstVideoProfileInfo.Find(obj => (obj.m_VideoResolution.Height * obj.m_VideoResolution.Width) == maxResolution);
                    }

                    // -1 marks a slot with no entry in m_lstProfile. No profile number equals -1,
                    // so a missing slot is always written.
                    int nCurProfile = -1;
                    // Setting Net Profile
                    if (m_lstProfile.ContainsKey(PROFILE_TYPE.PROFILE_NET))
                    {
                        // A current value that is non-zero and names an active profile is kept as
                        // it is; a 0 or an unknown or deactivated number gets replaced by the
                        // default.
                        nCurProfile = m_lstProfile[PROFILE_TYPE.PROFILE_NET];
                        if (nCurProfile != 0)
                        {
                            if (lstVideoProfileInfo.Find(video => video.m_nProfile == nCurProfile) != null)
                            {
                                // Jumps past the default choice so the net slot keeps its valid
                                // assignment.
                                goto Next;
                            }
                        }
                    }

                    // The net slot defaults to the largest H264 profile, then the largest H265,
                    // then the largest of any codec. With H264 1920x1080 as profile 1 and H265
                    // 2560x1440 as profile 3, net gets 1, because H264 wins over the larger H265
                    // profile.
                    uint firstProfile = 0;
                    if (videoProfileMaxH264 != null)
                    {
                        firstProfile = videoProfileMaxH264.m_nProfile;
                    }
                    else if (videoProfileMaxH265 != null)
                    {
                        firstProfile = videoProfileMaxH265.m_nProfile;
                    }
                    else
                    {
                        firstProfile = videoProfileMax.m_nProfile;
                    }

                    // Writes only on a real difference. A slot already holding the chosen number,
                    // including 0 when the chosen profile is 0, leaves bChanged unchanged.
                    if (nCurProfile != firstProfile)
                    {
                        bChanged = true;
                        this.SetVideoProfile(PROFILE_TYPE.PROFILE_NET, (ushort)firstProfile);
                    }

                // Every slot check resets nCurProfile, so a value read for the previous slot can't
                // leak into this comparison.
                Next:
                    // Setting Preview Profile
                    nCurProfile = -1;
                    // The preview slot follows the same keep-or-default rule as the net slot.
                    if (m_lstProfile.ContainsKey(PROFILE_TYPE.PROFILE_PREVIEW))
                    {
                        nCurProfile = m_lstProfile[PROFILE_TYPE.PROFILE_PREVIEW];
                        if (nCurProfile != 0)
                        {
                            if (lstVideoProfileInfo.Find(video => video.m_nProfile == nCurProfile) != null)
                            {
                                goto LineChecker;
                            }
                        }
                    }

                    // The preview slot uses the same largest-first chain as the net slot, so both
                    // default to the same profile.
                    firstProfile = 0;
                    if (videoProfileMaxH264 != null)
                    {
                        firstProfile = videoProfileMaxH264.m_nProfile;
                    }
                    else if (videoProfileMaxH265 != null)
                    {
                        firstProfile = videoProfileMaxH265.m_nProfile;
                    }
                    else
                    {
                        firstProfile = videoProfileMax.m_nProfile;
                    }

                    if (nCurProfile != firstProfile)
                    {
                        bChanged = true;
                        this.SetVideoProfile(PROFILE_TYPE.PROFILE_PREVIEW, (ushort)firstProfile);
                    }

                LineChecker:
                    // Setting Record Profile
                    nCurProfile = -1;
                    // The record slot follows the same keep-or-default rule.
                    if (m_lstProfile.ContainsKey(PROFILE_TYPE.PROFILE_RECORD))
                    {
                        nCurProfile = m_lstProfile[PROFILE_TYPE.PROFILE_RECORD];
                        if (nCurProfile != 0)
                        {
                            if (lstVideoProfileInfo.Find(video => video.m_nProfile == nCurProfile) != null)
                            {
                                goto Next2;
                            }
                        }
                    }

                    // The record slot prefers the smallest picture: the smallest H264, then the
                    // smallest H265, then the smallest of any codec. In the example above, with
                    // H264 640x360 as profile 2, record gets 2.
                    firstProfile = 0;
                    if (videoProfileMinH264 != null)
                    {
                        firstProfile = videoProfileMinH264.m_nProfile;
                    }
                    else if (videoProfileMinH265 != null)
                    {
                        firstProfile = videoProfileMinH265.m_nProfile;
                    }
                    else
                    {
                        firstProfile = videoProfileMin.m_nProfile;
                    }

                    if (nCurProfile != firstProfile)
                    {
                        bChanged = true;
                        this.SetVideoProfile(PROFILE_TYPE.PROFILE_RECORD, (ushort)firstProfile);
                    }

                Next2:
                    // Setting Low recORD Profile
                    nCurProfile = -1;
                    // The mobile slot follows the same keep-or-default rule.
                    if (m_lstProfile.ContainsKey(PROFILE_TYPE.PROFILE_MOBILE))
                    {
                        nCurProfile = m_lstProfile[PROFILE_TYPE.PROFILE_MOBILE];
                        if (nCurProfile != 0)
                        {
                            if (lstVideoProfileInfo.Find(video => video.m_nProfile == nCurProfile) != null)
                            {
                                goto Next3;
                            }
                        }
                    }

                    firstProfile = 0;
                    // A profile with the name in OldLowRecProfileName wins first, then one with
                    // the name in LowRecProfileName, then the same smallest-first chain as the
                    // record slot. Only active profiles can match by name, because the search runs
                    // on the filtered list.
                    if (videoProfileOldLow != null)
                    {
                        firstProfile = videoProfileOldLow.m_nProfile;
                    }
                    else if (videoProfileLow != null)
                    {
                        firstProfile = videoProfileLow.m_nProfile;
                    }
                    else if (videoProfileMinH264 != null)
                    {
                        firstProfile = videoProfileMinH264.m_nProfile;
                    }
                    else if (videoProfileMinH265 != null)
                    {
                        firstProfile = videoProfileMinH265.m_nProfile;
                    }
                    else
                    {
                        firstProfile = videoProfileMin.m_nProfile;
                    }

                    if (nCurProfile != firstProfile)
                    {
                        this.SetVideoProfile(PROFILE_TYPE.PROFILE_MOBILE, (ushort)firstProfile);
                        bChanged = true;
                    }

                Next3:
                    // Setting Stream Profile
                    nCurProfile = -1;
                    // The stream slot is checked last; keeping its valid value jumps straight to
                    // the return.
                    if (m_lstProfile.ContainsKey(PROFILE_TYPE.PROFILE_STREAM))
                    {
                        nCurProfile = m_lstProfile[PROFILE_TYPE.PROFILE_STREAM];
                        if (nCurProfile != 0)
                        {
                            if (lstVideoProfileInfo.Find(video => video.m_nProfile == nCurProfile) != null)
                            {
                                goto Next4;
                            }
                        }
                    }

                    // The stream slot uses the same name-first, then smallest-first chain as the
                    // mobile slot.
                    firstProfile = 0;
                    if (videoProfileOldLow != null)
                    {
                        firstProfile = videoProfileOldLow.m_nProfile;
                    }
                    else if (videoProfileLow != null)
                    {
                        firstProfile = videoProfileLow.m_nProfile;
                    }
                    else if (videoProfileMinH264 != null)
                    {
                        firstProfile = videoProfileMinH264.m_nProfile;
                    }
                    else if (videoProfileMinH265 != null)
                    {
                        firstProfile = videoProfileMinH265.m_nProfile;
                    }
                    else
                    {
                        firstProfile = videoProfileMin.m_nProfile;
                    }

                    if (nCurProfile != firstProfile)
                    {
                        this.SetVideoProfile(PROFILE_TYPE.PROFILE_STREAM, (ushort)firstProfile);
                        bChanged = true;
                    }
                }
            }

        // Reached after the last slot, by the stream-slot jump, or directly when no active
        // profiles exist; in that last case no slot was written and false is returned.
        Next4:
            return bChanged;
        }

        /// <summary>
        /// Returns the first description without the DEACTIVATE bit in the table's enumeration
        /// order, or null when the table is empty or every profile is deactivated.
        /// </summary>
        public VideoProfileInfo GetActivateVideoProfileInfo()
        {
            if (m_lstVideoProfileInfo.Count > 0)
            {
                foreach (VideoProfileInfo videoInfo in m_lstVideoProfileInfo.Values)
                {
                    if ((videoInfo.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE)
                    {
                        return videoInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Plain lookup by profile number that returns null when the number is absent, not an
        /// exception.
        /// </summary>
        public VideoProfileInfo GetVideoProfileInfo(uint nProfile)
        {
            if (m_lstVideoProfileInfo.ContainsKey(nProfile))
            {
                return m_lstVideoProfileInfo[nProfile];
            }

            return null;
        }

        /// <summary>
        /// Inserts or overwrites the entry under nProfile. The key is taken from the argument and
        /// not from videoProfileInfo.m_nProfile.
        /// </summary>
        public void SetVideoProfileInfo(uint nProfile, VideoProfileInfo videoProfileInfo)
        {
            // Stamps the passed object with this camera's Uuid before storing it, so the caller's
            // instance is changed too.
            videoProfileInfo.m_nCamUuid = Uuid;
            if (!m_lstVideoProfileInfo.ContainsKey(nProfile))
            {
                m_lstVideoProfileInfo.Add(nProfile, videoProfileInfo);
            }
            else
            {
                m_lstVideoProfileInfo[nProfile] = videoProfileInfo;
            }
        }

        /// <summary>
        /// Builds a new list on each call, but its elements are the stored description objects
        /// themselves. Changes to them show up in this camera's table, and adding to or removing
        /// from the list does not.
        /// </summary>
        public List<VideoProfileInfo> GetAllVideoProfileInfos()
        {
            List<VideoProfileInfo> lstVideoProfileInfo = new List<VideoProfileInfo>();
            if (m_lstVideoProfileInfo != null) 
            { 
                foreach (VideoProfileInfo videoInfo in m_lstVideoProfileInfo.Values)
                {
                    lstVideoProfileInfo.Add(videoInfo);
                }
            }

            return lstVideoProfileInfo;
        }

        /// <summary>
        /// Same rebuild as the overload below, but also reports through bChanged whether the stored
        /// table was replaced.
        /// </summary>
        public void ReplaceVideoProfileInfos(List<VideoProfileInfo> lstVideoProfileInfo, out bool bChanged)
        {
            bool bEqualAll = false;

            // A null table is passed as null, which EqualVideoProfieList treats as unequal, so a
            // rebuild follows.
            bEqualAll = EqualVideoProfieList(m_lstVideoProfileInfo != null ? m_lstVideoProfileInfo.Values.ToList() : null, lstVideoProfileInfo);

            // True exactly when the rebuild below runs; a list equal field by field leaves the
            // existing objects in place and reports false.
            bChanged = !bEqualAll;
            if (!bEqualAll)
            {
                if (m_lstVideoProfileInfo == null)
                {
                    m_lstVideoProfileInfo = new Dictionary<uint, VideoProfileInfo>();
                }
                else
                {
                    m_lstVideoProfileInfo.Clear();
                }

                foreach (VideoProfileInfo videoInfo in lstVideoProfileInfo)
                {
                    // Entries are keyed by their own m_nProfile; Dictionary.Add throws
                    // ArgumentException if two incoming entries share a profile number.
                    m_lstVideoProfileInfo.Add(videoInfo.m_nProfile, videoInfo);
                }
            }
        }

        /// <summary>
        /// Used by the copy constructor. It replaces the table only when the incoming list differs,
        /// so an equal list keeps the current objects.
        /// </summary>
        public void ReplaceVideoProfileInfos(List<VideoProfileInfo> lstVideoProfileInfo)
        {
            bool bEqualAll = false;

            //보존중인 비디오 프로파일 정보와 입력된 비디오 프로파일 정보를 비교한다.
            if (m_lstVideoProfileInfo != null)
            {
                // The comparison matches entries by profile number, so the stored order and the
                // incoming order don't need to agree.
                bEqualAll = EqualVideoProfieList(m_lstVideoProfileInfo.Values.ToList(), lstVideoProfileInfo);
            }
            else
            {
                // A missing table is recreated and always counts as changed, which forces the
                // rebuild.
                m_lstVideoProfileInfo = new Dictionary<uint, VideoProfileInfo>();

                bEqualAll = false;
            }

            if (!bEqualAll)
            {
                // Old entries are dropped before the new ones are added, so a profile number
                // absent from the input disappears from the table.
                m_lstVideoProfileInfo.Clear();
                foreach (VideoProfileInfo videoInfo in lstVideoProfileInfo)
                {
                    m_lstVideoProfileInfo.Add(videoInfo.m_nProfile, videoInfo);
                }
            }
        }

        /// <summary>
        /// Two lists count as equal when they have the same count and every entry of the first has
        /// a same-numbered entry in the second whose checked fields all match. Fields not checked
        /// here, such as m_nCamUuid, never make the lists unequal.
        /// </summary>
        public static bool EqualVideoProfieList(List<VideoProfileInfo> lstVideoProfileInfo1, List<VideoProfileInfo> lstVideoProfileInfo2)
        {
            // Any null argument means not equal, even when both are null.
            if ((lstVideoProfileInfo1 == null) || (lstVideoProfileInfo2 == null))
            {
                return false;
            }

            if (lstVideoProfileInfo1.Count != lstVideoProfileInfo2.Count)
            {
                return false;
            }

            foreach (VideoProfileInfo videoProfileInfo1 in lstVideoProfileInfo1)
            {
                // Matching goes by profile number and takes the first hit in the second list, so
                // the order of the outer lists doesn't matter.
                VideoProfileInfo videoProfileInfo2 = lstVideoProfileInfo2.Find(obj => obj.m_nProfile == videoProfileInfo1.m_nProfile);
                if (videoProfileInfo2 == null)
                {
                    return false;
                }

                if (videoProfileInfo1.Capability != videoProfileInfo2.Capability)
                {
                    return false;
                }

                if ((videoProfileInfo1.m_VideoResolution.Height != videoProfileInfo2.m_VideoResolution.Height) || (videoProfileInfo1.m_VideoResolution.Width != videoProfileInfo2.m_VideoResolution.Width))
                {
                    return false;
                }

                if (videoProfileInfo1.m_nResolutionCap != videoProfileInfo2.m_nResolutionCap)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nFrameRateCap != videoProfileInfo2.m_nFrameRateCap)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nQualityCap != videoProfileInfo2.m_nQualityCap)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nVideoCodec != videoProfileInfo2.m_nVideoCodec)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nFisheyeLensType != videoProfileInfo2.m_nFisheyeLensType)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nInstType != videoProfileInfo2.m_nInstType)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nCameraViewMode != videoProfileInfo2.m_nCameraViewMode)
                {
                    return false;
                }

                if (videoProfileInfo1.m_nFisheyeViewModeIndex != videoProfileInfo2.m_nFisheyeViewModeIndex)
                {
                    return false;
                }

                // Fisheye sub-menus are compared position by position, so the same entries in a
                // different order count as a difference.
                if (videoProfileInfo1.m_lstFishEyeSubMemu.Count != videoProfileInfo2.m_lstFishEyeSubMemu.Count)
                {
                    return false;
                }

                int nIndex1 = 0;
                foreach (var fishEyeSubMemu1 in videoProfileInfo1.m_lstFishEyeSubMemu)
                {
                    // Indexing the second list is in range because its count equals the first
                    // list's count, which was checked just above.
                    FishEyeSubMenu fishEyeSubMemu2 = videoProfileInfo2.m_lstFishEyeSubMemu[nIndex1];
                    if (fishEyeSubMemu1.m_nIndex != fishEyeSubMemu2.m_nIndex)
                    {
                        return false;
                    }

                    if (fishEyeSubMemu1.m_nType != fishEyeSubMemu2.m_nType)
                    {
                        return false;
                    }

                    if (fishEyeSubMemu1.m_fPan != fishEyeSubMemu2.m_fPan)
                    {
                        return false;
                    }

                    if (fishEyeSubMemu1.m_fTilt != fishEyeSubMemu2.m_fTilt)
                    {
                        return false;
                    }

                    if (fishEyeSubMemu1.m_fZoom != fishEyeSubMemu2.m_fZoom)
                    {
                        return false;
                    }

                    ++nIndex1;
                }

                // The nested get-info block is compared next: its profile number, codec count and
                // current codec id, then each codec entry.
                if (videoProfileInfo1.m_VideoGetInfo.m_nProfile != videoProfileInfo2.m_VideoGetInfo.m_nProfile)
                {
                    return false;
                }

                if (videoProfileInfo1.m_VideoGetInfo.m_nCodecCount != videoProfileInfo2.m_VideoGetInfo.m_nCodecCount)
                {
                    return false;
                }

                if (videoProfileInfo1.m_VideoGetInfo.m_nCurrentCodecID != videoProfileInfo2.m_VideoGetInfo.m_nCurrentCodecID)
                {
                    return false;
                }

                // Codec entries are compared by position, like the fisheye sub-menus, after their
                // counts match.
                if (videoProfileInfo1.m_VideoGetInfo.m_lstCodecInfo.Count != videoProfileInfo2.m_VideoGetInfo.m_lstCodecInfo.Count)
                {
                    return false;
                }

                {
                    int nIndex2 = 0;
                    foreach (CodecInfo codecInfo1 in videoProfileInfo1.m_VideoGetInfo.m_lstCodecInfo)
                    {
                        CodecInfo codecInfo2 = videoProfileInfo2.m_VideoGetInfo.m_lstCodecInfo[nIndex2];
                        if (codecInfo1.m_nCodecID != codecInfo2.m_nCodecID)
                        {
                            return false;
                        }

                        if (codecInfo1.m_ChangedType != codecInfo2.m_ChangedType)
                        {
                            return false;
                        }

                        if (codecInfo1.m_CodecType != codecInfo2.m_CodecType)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nQualityCount != codecInfo2.m_nQualityCount)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nQualityValue != codecInfo2.m_nQualityValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCompressCount != codecInfo2.m_nCompressCount)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCompressValue != codecInfo2.m_nCompressValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nFrameRateCount != codecInfo2.m_nFrameRateCount)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nFrameRateValue != codecInfo2.m_nFrameRateValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nResolutionCount != codecInfo2.m_nResolutionCount)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nResolutionValue != codecInfo2.m_nResolutionValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_lstFrameRateInfo.Count != codecInfo2.m_lstFrameRateInfo.Count)
                        {
                            return false;
                        }

                        int nIndex3 = 0;
                        // Frame rate lists must hold the same values in the same order; equal
                        // counts were checked first, so the indexed read stays in range.
                        foreach (int framerateinfo1 in codecInfo1.m_lstFrameRateInfo)
                        {
                            int framerateinfo2 = codecInfo2.m_lstFrameRateInfo[nIndex3];
                            if (framerateinfo1 != framerateinfo2)
                            {
                                return false;
                            }

                            ++nIndex3;
                        }

                        if (codecInfo1.m_nBitrateControlCount != codecInfo2.m_nBitrateControlCount)
                        {
                            return false;
                        }

                        if (codecInfo1.m_BitrateControlValue != codecInfo2.m_BitrateControlValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nBitrateValue != codecInfo2.m_nBitrateValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nGOPSizeMin != codecInfo2.m_nGOPSizeMin)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nGOPSizeMax != codecInfo2.m_nGOPSizeMax)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nGOPSizeValue != codecInfo2.m_nGOPSizeValue)
                        {
                            return false;
                        }

                        if (codecInfo1.m_ProfileMode != codecInfo2.m_ProfileMode)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nSensorResolutionWidth != codecInfo2.m_nSensorResolutionWidth)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nSensorResolutionHeight != codecInfo2.m_nSensorResolutionHeight)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCropMode != codecInfo2.m_nCropMode)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCropX != codecInfo2.m_nCropX)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCropY != codecInfo2.m_nCropY)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCropWidth != codecInfo2.m_nCropWidth)
                        {
                            return false;
                        }

                        if (codecInfo1.m_nCropHeight != codecInfo2.m_nCropHeight)
                        {
                            return false;
                        }

                        ++nIndex2;
                    }
                }
            }

            // Reached only when every entry of the first list found a counterpart with all checked
            // fields equal.
            return true;
        }

        /// <summary>
        /// Returns the highest profile number among active profiles, and never less than 1. With
        /// keys 1, 2 and 5, where 5 is deactivated, the result is 2; an empty table also gives 1.
        /// </summary>
        public uint GetLastProfileIndex()
        {
            uint nLastestProfile = 1;
            uint nCurrentProfile = 1;

            foreach (var entity in m_lstVideoProfileInfo)
            {
                nCurrentProfile = entity.Key;
                // A key is considered only when it is larger than the best so far, and a
                // deactivated profile never raises the result.
                if (nLastestProfile < nCurrentProfile)
                {
                    if ((entity.Value.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE)
                    {
                        nLastestProfile = nCurrentProfile;
                    }
                }
            }

            return nLastestProfile;
        }

        /// <summary>
        /// Counts every stored description, deactivated ones included; SetDefaultVideoProfile
        /// treats a count of 0 as having no profiles at all.
        /// </summary>
        public int GetProfileCount()
        {
            return m_lstVideoProfileInfo.Count;
        }
    }

}
