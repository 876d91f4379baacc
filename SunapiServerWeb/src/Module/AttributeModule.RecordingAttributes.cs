/*
 * Answers attribute queries for a user group by turning camera capability bit flags into
 * SunapiAttribute entries, each with a value type, a string value and an access level. The
 * system-wide recording attributes merge the flags of every camera assigned to the group with
 * bitwise OR, while the per-channel attributes read a single camera found from its channel number.
 * The recording getters build one entry and return null when the group's permission maps to
 * NoLevel for that name. The list getters call a single-attribute getter for each name in a name
 * list, or only for the requested name, and keep the non-null results. Bad input is reported by
 * throwing SunapiException with a SunapiHttpStatusCode, not by a return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Utility;
using Nancy;
using Nancy.Extensions;
using Nancy.ModelBinding;
using SSMClient;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using Newtonsoft.Json;
using TimeZoneConverter;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        /// <summary>
        /// Builds one system-wide recording attribute for the group. It first merges the capability
        /// masks of all cameras assigned to the group, then picks the branch that matches the name
        /// and derives the value from the merged masks. Only a null or empty name is rejected here.
        /// A name that matches no branch still returns an entry with the constructor's defaults,
        /// unless its access level is NoLevel.
        /// </summary>
        private SunapiAttribute GetRecordingSupportAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute))
            {
                // An empty name is reported as not found rather than as an invalid parameter,
                // which is the same status the other getters use for unknown names.
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // The group's permission value is mapped once to an access level, and every branch
            // below passes that level to GetCurrentAccessLevel.
            AccessLevelType accessLevel = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);
            // Only cameras assigned to this group count, so two groups can see different support
            // values on the same server.
            List<BaseUnit> assignedChannelList = DataCenter.GetInstance().GetAssignedChannel(userGroup, CHANNEL_TYPE.CAMERA);
            // These masks start at zero and are only ever OR-ed into. With a null or empty channel
            // list they stay zero, and every flag test below then reports no support for any
            // non-zero flag.
            ENTITY_CAPABILITY totalCapability = 0;
            ENTITY_CAPABILITY2 totalCapability2 = 0;
            PLAYBACK_CAP totalCameraPlayCap = 0;
            PLAYBACK_SPEED_CAP totalCameraSpeedCap = 0;
            PLAYBACK_SPEED_CAP totalCameraSlowSpeedCap = 0;

            SunapiAttribute returnVal;

            // A null list is treated like an empty one, so the method still returns an entry
            // rather than throwing.
            if (assignedChannelList != null)
            {
                // Each unit is cast to Camera to read its playback masks. The list was requested
                // with CHANNEL_TYPE.CAMERA, so the loop relies on every element being a Camera.
                foreach (var channel in assignedChannelList)
                {
                    // OR-ing makes a flag count as supported when any one assigned camera has it.
                    // For example, if one camera has BROADCAST and another does not, the merged
                    // mask still has BROADCAST.
                    totalCapability |= channel.Capability;
                    totalCapability2 |= channel.Capability2;
                    totalCameraPlayCap |= ((Camera)channel).m_nPlayCap;
                    totalCameraSpeedCap |= ((Camera)channel).m_nSpeedCap;
                    totalCameraSlowSpeedCap |= ((Camera)channel).m_nSlowSpeedCap;
                }
            }

            returnVal = new SunapiAttribute(attribute);
            // Manual start is reported from the BROADCAST flag of the merged mask. The stop,
            // bookmark, distributed recording and disk utility branches below use the same test.
            if (attribute == RecordingSupportAttributeName.MANUAL_RECORDING_START)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // The (mask & F) == F form needs every bit of F to be set. bool.ToString() gives
                // "True" or "False".
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_BROADCAST) 
                    == ENTITY_CAPABILITY.emCAPABILITY_BROADCAST).ToString();
                // The access level comes from the recording-support level table for this name
                // together with the group's level. A result of NoLevel makes the method return
                // null at the end.
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.MANUAL_RECORDING_STOP)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_BROADCAST)
                    == ENTITY_CAPABILITY.emCAPABILITY_BROADCAST).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.OVERLAPPED)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Overlapped recording is derived from the MOTION flag, not from a recording flag.
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_MOTION)
                    == ENTITY_CAPABILITY.emCAPABILITY_MOTION).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.PLAYBACK_TYPE)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Both BACKWARD and LIVE must appear in the merged playback mask. Because the mask
                // is a union, one camera can supply BACKWARD and another LIVE and the result is
                // still true.
                if ((totalCameraPlayCap & PLAYBACK_CAP.CAP_PLAY_BACKWARD) == PLAYBACK_CAP.CAP_PLAY_BACKWARD
                    && (totalCameraPlayCap & PLAYBACK_CAP.CAP_PLAY_LIVE) == PLAYBACK_CAP.CAP_PLAY_LIVE)
                {
                    // This branch sets the BOOLEAN constants directly, unlike the branches that
                    // call bool.ToString().
                    returnVal.Value = BOOLEAN.TRUE;
                }
                else
                {
                    returnVal.Value = BOOLEAN.FALSE;
                }
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.PLAYBACK_SPEED)
            {
                returnVal.Type = SunapiAttribute.ValueType.ENUM;
                // A SortedSet drops duplicate speeds and keeps them in ascending order. This
                // matters because a speed listed in both tables, or reached from several flags,
                // must appear only once.
                SortedSet<double> speedSet = new SortedSet<double>();
                // Each entry in SpeedCapList pairs a flag with its speed multiplier. A speed is
                // added only when all bits of its flag are present in the merged speed mask.
                foreach (KeyValuePair<PLAYBACK_SPEED_CAP, double> item in RecordingSupportAttributeName.SpeedCapList)
                {
                    if ((totalCameraSpeedCap & item.Key) == item.Key)
                    {
                        speedSet.Add(item.Value);
                    }

                    // The slow-speed table is consulted when the loop reaches the
                    // CAP_PLAY_SLOW_SPEED entry of SpeedCapList. This does not depend on whether
                    // the merged speed mask holds that flag. Slow speeds are filtered only by the
                    // merged slow-speed mask.
                    if (item.Key == PLAYBACK_SPEED_CAP.CAP_PLAY_SLOW_SPEED)
                    {
                        foreach (KeyValuePair<PLAYBACK_SPEED_CAP, double> slowItem in RecordingSupportAttributeName.SlowSpeedCapList)
                        {
                            // Slow speeds go into the same set, so they sort among the normal
                            // speeds instead of being appended after them.
                            if ((totalCameraSlowSpeedCap & slowItem.Key) == slowItem.Key)
                            {
                                speedSet.Add(slowItem.Value);
                            }
                        }
                    }
                }
                // The value starts as an empty string, so when no speed qualifies the ENUM value
                // is empty rather than null.
                returnVal.Value = "";
                // i tracks the position in the set so that only the last speed is written without
                // a trailing comma. Example: a set {0.5, 1, 2} gives "0.5x,1x,2x".
                int i = 0;
                foreach (double item in speedSet)
                {
                    // i + 1 < Count is true for every element except the last one.
                    if ( i + 1 < speedSet.Count)
                    {
                        // string.Format uses the invariant culture, so the decimal separator in
                        // values such as 0.5 is always a period.
                        returnVal.Value += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}x,", item);
                    }
                    else
                    {
                        // The last element closes the list without a separator. A set with one
                        // speed, such as {1}, yields just "1x".
                        returnVal.Value += string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}x", item);
                    }
                    i++;
                }
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.CONTINUOUS_PLAY_NVR)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Continuous play is true when any assigned camera has CAP_CONTINUOUS_PLAY in its
                // playback mask.
                returnVal.Value = ((totalCameraPlayCap & PLAYBACK_CAP.CAP_CONTINUOUS_PLAY) == PLAYBACK_CAP.CAP_CONTINUOUS_PLAY).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.SEARCH_BY_UTC_TIME)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // UTC search is always reported as supported, whatever cameras are assigned, even
                // when the channel list is empty. Its access level is still looked up.
                returnVal.Value = BOOLEAN.TRUE;
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.DUAL_TRACK_RECORDING)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Dual-track recording is read from the second capability mask, using the
                // FIRSTSTORAGE flag.
                returnVal.Value = ((totalCapability2 & ENTITY_CAPABILITY2.emCAPABILITY2_FIRSTSTORAGE)
                    == ENTITY_CAPABILITY2.emCAPABILITY2_FIRSTSTORAGE).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.BOOKMARK)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_BROADCAST)
                    == ENTITY_CAPABILITY.emCAPABILITY_BROADCAST).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.DISTRIBUTED_RECORDING)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_BROADCAST)
                    == ENTITY_CAPABILITY.emCAPABILITY_BROADCAST).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportAttributeName.DISK_UTILITY)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((totalCapability & ENTITY_CAPABILITY.emCAPABILITY_BROADCAST)
                    == ENTITY_CAPABILITY.emCAPABILITY_BROADCAST).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportAttributeName.AccessLevelList, attribute, accessLevel);
            }

            // An attribute the group may not see is hidden completely by returning null, and
            // callers skip null entries.
            if (returnVal.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return returnVal;
        }
        /// <summary>
        /// Resolves a channel number to a camera unit and then passes to the unit-based overload. A
        /// negative number is rejected as invalid, while a number with no matching camera is
        /// reported as not found.
        /// </summary>
        private List<SunapiAttribute> GetRecordingSupportChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
        {
            if (chNum < 0)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CAMERA, chNum);
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // The optional attribute passes through unchanged, so null still means that all
            // channel attributes are wanted.
            return this.GetRecordingSupportChannelAttributeList(userGroup, unit, attribute);
        }
        /// <summary>
        /// Returns the per-channel recording attributes for one unit. A null or empty name returns
        /// every visible attribute in NameList order. Otherwise it returns a list that holds at
        /// most the one requested attribute.
        /// </summary>
        private List<SunapiAttribute> GetRecordingSupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            //parameter check
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            //get Attributes
            if (string.IsNullOrEmpty(attribute))
            {
                // Hidden attributes come back as null and are left out, so the list can be shorter
                // than NameList or empty.
                foreach (string name in RecordingSupportChannelAttributeName.NameList)
                {
                    SunapiAttribute _returnVal = this.GetRecordingSupportChannelAttribute(userGroup, unit, name);
                    if (_returnVal != null)
                    {
                        returnVal.Add(_returnVal);
                    }
                }
            }
            //get a Attribute
            else
            {
                // An unknown name is not filtered here. GetRecordingSupportChannelAttribute throws
                // for it, so the caller gets an exception rather than an empty list.
                SunapiAttribute _returnVal = this.GetRecordingSupportChannelAttribute(userGroup, unit, attribute);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }

            return returnVal;
        }
        /// <summary>
        /// Builds one per-channel recording attribute from a single camera's masks. The checks run
        /// in order: the unit must exist and be a camera channel (InvalidParameter), the name must
        /// be in NameList (RequestedParameterIsNotFound), and the unit must actually be a Camera
        /// object (InvalidParameter).
        /// </summary>
        private SunapiAttribute GetRecordingSupportChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            // Parameters Check
            if (unit == null || unit.ChannelType != CHANNEL_TYPE.CAMERA)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }
            if (string.IsNullOrEmpty(attribute) || !RecordingSupportChannelAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }
            // Using as instead of a cast turns a unit that claims the CAMERA channel type but is
            // not a Camera into an InvalidParameter error instead of a cast exception.
            Camera camera = unit as Camera;
            if (camera == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            AccessLevelType accessLevel = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);
            SunapiAttribute returnVal = new SunapiAttribute(attribute);
            if (attribute == RecordingSupportChannelAttributeName.BACKUP)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Backup support follows the camera's RECORDING flag.
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_RECORDING) == ENTITY_CAPABILITY.emCAPABILITY_RECORDING).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.SEARCH_CALENDAR)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // The calendar search and timeline search branches both test the same PLAYBACK
                // flag, so they always agree for a given camera.
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_PLAYBACK) == ENTITY_CAPABILITY.emCAPABILITY_PLAYBACK).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.SEARCH_TIMELINE)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_PLAYBACK) == ENTITY_CAPABILITY.emCAPABILITY_PLAYBACK).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.SEARCH_MOTION_GRID)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Motion grid search uses the dedicated MOTION_SEARCH flag, which is separate from
                // the MOTION flag used for the system-wide overlapped value.
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_MOTION_SEARCH) == ENTITY_CAPABILITY.emCAPABILITY_MOTION_SEARCH).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.SEARCH_HEATMAP)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_HEAT_MAP) == ENTITY_CAPABILITY.emCAPABILITY_HEAT_MAP).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.SMART_SEARCH)
            {
                returnVal.Type = SunapiAttribute.ValueType.BOOL;
                // Smart search is derived from the TAG_SEARCH flag.
                returnVal.Value = ((camera.Capability & ENTITY_CAPABILITY.emCAPABILITY_TAG_SEARCH) == ENTITY_CAPABILITY.emCAPABILITY_TAG_SEARCH).ToString();
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }
            else if (attribute == RecordingSupportChannelAttributeName.AI_SEARCH_TYPES)
            {
                // AI search types is a comma-separated list built from the second capability mask
                // instead of a single bool.
                returnVal.Type = SunapiAttribute.ValueType.CSV;
                // The names are added in a fixed order (Face, Vehicle, OCR, FR, Person), so the
                // output order never depends on bit positions. Example: a camera with the face and
                // OCR flags gives "FaceSearch,OCRSearch".
                List<string> valueList = new List<string>();
                if ((camera.Capability2 & ENTITY_CAPABILITY2.emCAPABILITY2_FACE_SEARCH) == ENTITY_CAPABILITY2.emCAPABILITY2_FACE_SEARCH)
                {
                    valueList.Add("FaceSearch");
                }
                if ((camera.Capability2 & ENTITY_CAPABILITY2.emCAPABILITY2_VEHICLE_SEARCH) == ENTITY_CAPABILITY2.emCAPABILITY2_VEHICLE_SEARCH)
                {
                    valueList.Add("VehicleSearch");
                }
                if ((camera.Capability2 & ENTITY_CAPABILITY2.emCAPABILITY2_OCR_SEARCH) == ENTITY_CAPABILITY2.emCAPABILITY2_OCR_SEARCH)
                {
                    valueList.Add("OCRSearch");
                }
                if ((camera.Capability2 & ENTITY_CAPABILITY2.emCAPABILITY2_FR_SEARCH) == ENTITY_CAPABILITY2.emCAPABILITY2_FR_SEARCH)
                {
                    valueList.Add("FRSearch");
                }
                if ((camera.Capability2 & ENTITY_CAPABILITY2.emCAPABILITY2_PERSON_SEARCH) == ENTITY_CAPABILITY2.emCAPABILITY2_PERSON_SEARCH)
                {
                    valueList.Add("PersonSearch");
                }

                // With no AI flags set, the value stays an empty string.
                returnVal.Value = "";
                for (int i = 0; i < valueList.Count; i++)
                {
                    // A comma follows every name except the last, which gives the same join rule
                    // as the speed list above.
                    if (i + 1 < valueList.Count)
                    {
                        returnVal.Value += string.Format("{0},", valueList[i]);
                    }
                    else
                    {
                        returnVal.Value += string.Format("{0}", valueList[i]);
                    }
                }
                returnVal.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
            }

            // As in the system-wide getter, NoLevel hides the attribute by returning null.
            if (returnVal.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return returnVal;
        }

        /// <summary>
        /// Collects the security limit entry for each name in SecurityLimitAttributeName.NameList
        /// and leaves out names whose getter returns null.
        /// </summary>
        private List<SunapiAttribute> GetSecurityLimitAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in SecurityLimitAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetSecurityLimitAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Rejects a null, empty or unlisted name with RequestedParameterIsNotFound before doing
        /// anything else.
        /// </summary>
        private SunapiAttribute GetSecurityLimitAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !SecurityLimitAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return null;
        }

        /// <summary>
        /// Resolves a channel number to a camera unit using the same rules as the recording
        /// overload: a negative number is InvalidParameter and an unknown channel is
        /// RequestedParameterIsNotFound.
        /// </summary>
        private List<SunapiAttribute> GetSecuritySupportChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
        {
            if (chNum < 0)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CAMERA, chNum);
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return GetSecuritySupportChannelAttributeList(userGroup, unit, attribute);
        }
        /// <summary>
        /// Returns every listed security channel attribute when no name is given, or only the
        /// requested one. Null results are dropped in both cases.
        /// </summary>
        private List<SunapiAttribute> GetSecuritySupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            //parameter check
            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            //get Attributes
            if (string.IsNullOrEmpty(attribute))
            {
                foreach (string name in SecuritySupportChannelAttributeName.NameList)
                {
                    SunapiAttribute _returnVal = this.GetSecuritySupportChannelAttribute(userGroup, unit, name);
                    if (_returnVal != null)
                    {
                        returnVal.Add(_returnVal);
                    }
                }
            }
            //get a Attribute
            else
            {
                // Names outside SecuritySupportChannelAttributeName.NameList make the single
                // getter throw rather than produce an empty list.
                SunapiAttribute _returnVal = this.GetSecuritySupportChannelAttribute(userGroup, unit, attribute);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }

            return returnVal;
        }
        /// <summary>
        /// Validates the name against SecuritySupportChannelAttributeName.NameList and throws
        /// RequestedParameterIsNotFound for anything else.
        /// </summary>
        private SunapiAttribute GetSecuritySupportChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !SecuritySupportChannelAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }
            AccessLevelType accessLevel = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);
            SunapiAttribute returnVal = new SunapiAttribute(attribute);
            if (returnVal.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return returnVal;
        }

        /// <summary>
        /// Gathers the network limit entries for each name in NetworkLimitAttributeName.NameList
        /// and keeps only the non-null ones.
        /// </summary>
        private List<SunapiAttribute> GetNetworkLimitAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in NetworkLimitAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetNetworkLimitAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
        /// <summary>
        /// An empty name or a name missing from NetworkLimitAttributeName.NameList is reported as
        /// not found.
        /// </summary>
        private SunapiAttribute GetNetworkLimitAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !NetworkLimitAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return null;
        }

        /// <summary>
        /// Gathers the network support entries for each name in
        /// NetworkSupportAttributeName.NameList and skips null results.
        /// </summary>
        private List<SunapiAttribute> GetNetworkSupportAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in NetworkSupportAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetNetworkSupportAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Only names listed in NetworkSupportAttributeName.NameList pass the check; others throw
        /// RequestedParameterIsNotFound.
        /// </summary>
        private SunapiAttribute GetNetworkSupportAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !NetworkSupportAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return null;
        }

        /// <summary>
        /// Gathers the transfer limit entries for each name in TransferLimitAttributeName.NameList
        /// and skips null results.
        /// </summary>
        private List<SunapiAttribute> GetTransferLimitAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in TransferLimitAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetTransferLimitAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Names outside TransferLimitAttributeName.NameList, along with null or empty names, throw
        /// RequestedParameterIsNotFound.
        /// </summary>
        private SunapiAttribute GetTransferLimitAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !TransferLimitAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return null;
        }

        /// <summary>
        /// Gathers the transfer support entries for each name in
        /// TransferSupportAttributeName.NameList and skips null results.
        /// </summary>
        private List<SunapiAttribute> GetTransferSupportAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in TransferSupportAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetTransferSupportAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
        /// <summary>
        /// A name must be in TransferSupportAttributeName.NameList; otherwise the method throws
        /// RequestedParameterIsNotFound.
        /// </summary>
        private SunapiAttribute GetTransferSupportAttribute(UserGroup userGroup, string attribute)
        {
            // Parameters Check
            if (string.IsNullOrEmpty(attribute) || !TransferSupportAttributeName.NameList.Contains(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            return null;
        }

        /// <summary>
        /// Gathers the event source limit entries for each name in
        /// EventSourceLimitAttributeName.NameList and keeps the non-null ones, using the same
        /// pattern as the other limit lists.
        /// </summary>
        private List<SunapiAttribute> GetEventSourceLimitAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> returnVal = new List<SunapiAttribute>();

            foreach (string name in EventSourceLimitAttributeName.NameList)
            {
                SunapiAttribute _returnVal = this.GetEventSourceLimitAttribute(userGroup, name);
                if (_returnVal != null)
                {
                    returnVal.Add(_returnVal);
                }
            }
            return returnVal;
        }
    }
}
