/*
 * Builds SUNAPI attribute records for a PTZ channel: capability flags read from a camera's
 * bitmasks, PTZ limits read from Config, and media-support lists. The overloads that take a
 * channel number resolve the unit through SunapiTypeConverter and pass it to the overloads that
 * take a unit. Those overloads either walk a whole name list or handle one name, call a
 * per-attribute builder for each, and keep only non-null results. The per-attribute builders throw
 * a SunapiException for a bad channel, an unknown name or a non-Camera unit. They return null when
 * the user is not allowed to read the attribute; otherwise they fill in Type, Value and
 * AccessLevel.
 */
using Nancy;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Services.DataService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static SunapiServerWeb.Datastructure.attribute.SunapiAttribute;
using ValueType = SunapiServerWeb.Datastructure.attribute.SunapiAttribute.ValueType;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {

		/// <summary>
		/// Returns one boolean capability attribute for a PTZ camera, or null when the user may not
		/// see it. The parameter checks run before the permission check. So an unknown name raises
		/// RequestedParameterIsNotFound even for a user without PTZ rights, while a valid name for
		/// that user yields null.
		/// </summary>
		private SunapiAttribute GetPtzSupportSupportChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
		{
			#region check parameter
			// 요청 파라미터에 대한 체크는 하위 class 에 위임한다.
			if (unit == null || unit.ChannelType != CHANNEL_TYPE.CHANNEL_PTZ)
			{
				// A null unit, or a unit on any channel type other than CHANNEL_PTZ, counts as a
				// malformed request rather than a missing resource.
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// An empty or null name fails here as well as an unlisted one, so every branch below
			// sees only names from PtzSupportSupportChannelAttributeName.NameList.
			if (string.IsNullOrEmpty(attribute) || !PtzSupportSupportChannelAttributeName.NameList.Contains(attribute))
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}

			// The capability fields used below exist only on Camera. A PTZ unit of another type is
			// rejected as InvalidParameter, not read.
			Camera camera = unit as Camera;
			if (camera == null)
			{
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// 현재의 User 가 갖는 권한으로 조회 할 수 있는 resource 인지 여부 체크
			if ((userGroup.m_nPermission & PermissionMask.PERM_MASK_PTZ) != PermissionMask.PERM_MASK_PTZ)
			{
				// Null means "hidden" rather than "error", so the list builders can skip the
				// attribute without failing the whole request. All bits of PERM_MASK_PTZ must be
				// present; a partial match also returns null.
				return null;
			}
			#endregion

			// The user's permission bits are reduced once to an access level. Each branch then
			// uses that level to look up the attribute's visible level in the shared
			// AccessLevelList.
			AccessLevelType accessLevel = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

			// The record starts with only its name. Each branch below sets the same three fields,
			// so a name added to NameList without a matching branch reaches the NoLevel check with
			// the constructor's defaults.
			SunapiAttribute attributeInfo = new SunapiAttribute(attribute);

			if (attribute == PtzSupportSupportChannelAttributeName.PRESET)
			{
				attributeInfo.Type = ValueType.BOOL;
				// The value is TRUE only when every bit of the flag is set in PtzCap, so the
				// result follows the camera's capability mask directly.
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_PRESET) == CameraCapabilityFirst.PTZ_CAP_PRESET ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.SWING)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_SWING) == CameraCapabilityFirst.PTZ_CAP_SWING ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.GROUP)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_GROUP) == CameraCapabilityFirst.PTZ_CAP_GROUP ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.TRACE)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_TRACE) == CameraCapabilityFirst.PTZ_CAP_TRACE ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.AUTO_RUN)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_AUTO_RUN) == CameraCapabilityFirst.PTZ_CAP_AUTO_RUN ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.HOME)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_HOME_PAGE) == CameraCapabilityFirst.PTZ_CAP_HOME_PAGE ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.TOUR)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_TOUR) == CameraCapabilityFirst.PTZ_CAP_TOUR ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.AREA_ZOOM)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_AREA_ZOOM) == CameraCapabilityFirst.PTZ_CAP_AREA_ZOOM ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_PAN)
			{
				attributeInfo.Type = ValueType.BOOL;
				// Absolute pan needs three separate flags at once. For example, a camera reporting
				// absolute move and pan but not relative move yields FALSE.
				if ((camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_MOVE_ABSOLUTE) == CameraCapabilityFirst.PTZ_CAP_MOVE_ABSOLUTE &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_MOVE_RELATIVE) == CameraCapabilityFirst.PTZ_CAP_MOVE_RELATIVE &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_PAN) == CameraCapabilityFirst.PTZ_CAP_PAN)
				{
					attributeInfo.Value = BOOLEAN.TRUE;
				}
				else
				{
					attributeInfo.Value = BOOLEAN.FALSE;
				}

				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_TILT)
			{
				attributeInfo.Type = ValueType.BOOL;
				// Absolute tilt follows the same three-flag rule as absolute pan, with the tilt
				// flag in place of the pan flag.
				if ((camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_MOVE_ABSOLUTE) == CameraCapabilityFirst.PTZ_CAP_MOVE_ABSOLUTE &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_MOVE_RELATIVE) == CameraCapabilityFirst.PTZ_CAP_MOVE_RELATIVE &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_TILT) == CameraCapabilityFirst.PTZ_CAP_TILT)
				{
					attributeInfo.Value = BOOLEAN.TRUE;
				}
				else
				{
					attributeInfo.Value = BOOLEAN.FALSE;
				}

				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_ZOOM)
			{
				attributeInfo.Type = ValueType.BOOL;
				// Absolute zoom depends on a single zoom-absolute flag, unlike absolute pan and
				// tilt, which also require the move flags.
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE) == CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_PANSPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				if ((camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED)
				{
					attributeInfo.Value = BOOLEAN.TRUE;
				}
				else
				{
					attributeInfo.Value = BOOLEAN.FALSE;
				}

				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_TILTSPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				if ((camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED)
				{
					attributeInfo.Value = BOOLEAN.TRUE;
				}
				else
				{
					attributeInfo.Value = BOOLEAN.FALSE;
				}

				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.ABSOLUTE_ZOOMSPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				if ((camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_ABSOLUTE_SPEED &&
					(camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_RELATIVE_SPEED)
				{
					attributeInfo.Value = BOOLEAN.TRUE;
				}
				else
				{
					attributeInfo.Value = BOOLEAN.FALSE;
				}

				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOS_PAN)
			{
				attributeInfo.Type = ValueType.BOOL;
				// The continuous movement attributes each map to one PTZ flag, so a camera with
				// pan capability reports continuous pan as TRUE with no further conditions.
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_PAN) == CameraCapabilityFirst.PTZ_CAP_PAN ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_TILT)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_TILT) == CameraCapabilityFirst.PTZ_CAP_TILT ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_ZOOM)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM) == CameraCapabilityFirst.PTZ_CAP_ZOOM ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_FOCUS)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_FOCUS) == CameraCapabilityFirst.PTZ_CAP_FOCUS ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_IRIS)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_IRIS) == CameraCapabilityFirst.PTZ_CAP_IRIS ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_PAN_SPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_PAN_SPEED) == CameraCapabilityFirst.PTZ_CAP_PAN_SPEED ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_TILT_SPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_PAN_SPEED) == CameraCapabilityFirst.PTZ_CAP_PAN_SPEED ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.CONTINUOUS_ZOOM_SPEED)
			{
				attributeInfo.Type = ValueType.BOOL;
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_ZOOM_SPEED) == CameraCapabilityFirst.PTZ_CAP_ZOOM_SPEED ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.AXIS3_PTZ)
			{
				attributeInfo.Type = ValueType.BOOL;
				// The three-axis flag is read from the same PtzCap mask as the other PTZ features.
				attributeInfo.Value = (camera.PtzCap & CameraCapabilityFirst.PTZ_CAP_3AXIS) == CameraCapabilityFirst.PTZ_CAP_3AXIS ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportSupportChannelAttributeName.DIGITAL_PTZ)
			{
				attributeInfo.Type = ValueType.BOOL;
				// Digital PTZ is read from the camera's general Capability field, not PtzCap. Both
				// operands are cast to ulong so the test works on raw bits whatever their declared
				// types.
				attributeInfo.Value = ((ulong)camera.Capability & (ulong)CameraCapabilitySecondary.CAMERA_CAP_DIGITAL_PTZ) == (ulong)CameraCapabilitySecondary.CAMERA_CAP_DIGITAL_PTZ ? BOOLEAN.TRUE : BOOLEAN.FALSE;
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportSupportChannelAttributeName.AccessLevelList, attribute, accessLevel);
			}

			// A user with PTZ rights can still be denied a single attribute when the access-level
			// table gives NoLevel for their level. That case is also treated as hidden.
			if (attributeInfo.AccessLevel == AccessLevelAttribute.NoLevel)
			{
				// 해당 attribute 를 조회 할 수 있는 권한이 없이 user 인 경우 조회 불가
				return null;
			}

			return attributeInfo;
		}

		/// <summary>
		/// The channel-number entry point for the PTZ limit list. It turns a number into a unit and
		/// leaves the rest of the work to the unit overload.
		/// </summary>
		private List<SunapiAttribute> GetPtzSupportLimitChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
		{
			#region check parameter
			// Negative channel numbers are rejected before any lookup. Zero passes this check.
			if (chNum < 0)
			{
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// 요청 채널이 실제 존재하지 않으면 조회 불가
			BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CHANNEL_PTZ, chNum);
			// A number that resolves to no PTZ unit is reported as a missing resource, not as a
			// bad parameter.
			if (unit == null)
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}
			#endregion

			// A null attribute, the default, asks for the whole limit list.
			return GetPtzSupportLimitChannelAttributeList(userGroup, unit, attribute);
		}

		/// <summary>
		/// Collects PTZ limit attributes for a unit, either all of them or just the named one.
		/// Attributes the user cannot see are left out, so the result may be empty but is never
		/// null.
		/// </summary>
		private List<SunapiAttribute> GetPtzSupportLimitChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
		{
			// The list is created before validation, but on the null-unit path it is discarded
			// because the method throws.
			List<SunapiAttribute> attributes = new List<SunapiAttribute>();

			#region check parameter
			if (unit == null)
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}
			#endregion

			// An empty string is treated the same as null here and requests every limit name,
			// rather than reaching the per-attribute builder's not-found check.
			if (string.IsNullOrEmpty(attribute))
			{
				// Iteration follows NameList order, so the output order is the order of that list.
				// Names hidden from the user leave no gap.
				foreach (string name in PtzSupportLimitAttributeName.NameList)
				{
					// 개별 attribute 생성하여 collection 에 추가
					SunapiAttribute attributeInfo = GetPtzSupportLimitChannelAttribute(userGroup, unit, name);
					// Null from the builder means the user lacks PTZ permission or the name
					// resolves to NoLevel. Either way the entry is dropped silently.
					if (attributeInfo != null)
					{
						attributes.Add(attributeInfo);
					}
				}
			}
			else
			{
				// For a single requested name, an unknown name still throws from the builder. Only
				// permission denial gives an empty list.
				SunapiAttribute attributeInfo = GetPtzSupportLimitChannelAttribute(userGroup, unit, attribute);
				if (attributeInfo != null)
				{
					attributes.Add(attributeInfo);
				}
			}

			return attributes;
		}

		/// <summary>
		/// Returns one integer limit attribute, with the same check order and null-for-hidden rule
		/// as the capability builder. The values come from Config and do not depend on which camera
		/// is asked.
		/// </summary>
		private SunapiAttribute GetPtzSupportLimitChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
		{
			#region check parameter
			// 요청 파라미터에 대한 체크는 하위 class 에 위임한다.
			if (unit == null || unit.ChannelType != CHANNEL_TYPE.CHANNEL_PTZ)
			{
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// Validating against PtzSupportLimitAttributeName.NameList keeps the branches below to
			// known limit names.
			if (string.IsNullOrEmpty(attribute) || !PtzSupportLimitAttributeName.NameList.Contains(attribute))
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}

			// Only the unit's type is checked here; no Camera field is read, since all values come
			// from Config.
			if (!(unit is Camera))
			{
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// 현재의 User 가 갖는 권한으로 조회 할 수 있는 resource 인지 여부 체크
			if ((userGroup.m_nPermission & PermissionMask.PERM_MASK_PTZ) != PermissionMask.PERM_MASK_PTZ)
			{
				// 해당 attribute 를 조회 할 수 있는 권한이 없이 user 인 경우 조회 불가
				return null;
			}
			#endregion

			// 조회 가능한 값에 대해 attribute 생성
			AccessLevelType accessLevel = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

			// The record starts with only its name; the matching branch sets type, value and
			// access level.
			SunapiAttribute attributeInfo = new SunapiAttribute(attribute);

			if (attribute == PtzSupportLimitAttributeName.MAX_PRESET)
			{
				attributeInfo.Type = ValueType.INT;
				// The configured number is turned into a string because SunapiAttribute carries
				// Value as text, with Type telling the client to read it as INT.
				attributeInfo.Value = $"{Config.MaxPreset}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportLimitAttributeName.MAX_GROUP_COUNT)
			{
				attributeInfo.Type = ValueType.INT;
				attributeInfo.Value = $"{Config.MaxGroupCount}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportLimitAttributeName.MAX_TOUR_COUNT)
			{
				attributeInfo.Type = ValueType.INT;
				attributeInfo.Value = $"{Config.MaxTourCount}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportLimitAttributeName.MAX_TRACE_COUNT)
			{
				attributeInfo.Type = ValueType.INT;
				attributeInfo.Value = $"{Config.MaxTraceCount}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportLimitAttributeName.MAX_PRESET_COUNT_PER_GROUP)
			{
				attributeInfo.Type = ValueType.INT;
				attributeInfo.Value = $"{Config.MaxPresetCountPerGroup}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}
			else if (attribute == PtzSupportLimitAttributeName.MAX_GROUP_COUNT_PER_TOUR)
			{
				attributeInfo.Type = ValueType.INT;
				attributeInfo.Value = $"{Config.MaxGroupCountPerTour}";
				attributeInfo.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(PtzSupportLimitAttributeName.AccessLevelList, attribute, accessLevel);
			}

			// As in the capability builder, a NoLevel result hides the attribute instead of
			// raising an error.
			if (attributeInfo.AccessLevel == AccessLevelAttribute.NoLevel)
			{
				// 해당 attribute 를 조회 할 수 있는 권한이 없이 user 인 경우 조회 불가
				return null;
			}

			return attributeInfo;
		}


		/// <summary>
		/// The channel-number entry point for the media-support list. It uses the same
		/// negative-number and missing-unit checks as the PTZ limit entry point, and looks the unit
		/// up among CHANNEL_PTZ units.
		/// </summary>
		private List<SunapiAttribute> GetMediaSupportChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
		{
			#region check parameter
			if (chNum < 0)
			{
				throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
			}

			// 요청 채널이 실제 존재하지 않으면 조회 불가
			BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CHANNEL_PTZ, chNum);
			// No unit for the given number means there is nothing to describe, so the request ends
			// with RequestedParameterIsNotFound.
			if (unit == null)
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}
			#endregion

			// A null attribute, the default, makes the unit overload build every media-support
			// attribute.
			return GetMediaSupportChannelAttributeList(userGroup, unit, attribute);
		}

		/// <summary>
		/// Collects media-support attributes for a unit, either every name in
		/// MediaSupportChannelAttributeName.NameList or one requested name, and keeps only non-null
		/// results.
		/// </summary>
		private List<SunapiAttribute> GetMediaSupportChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
		{
			List<SunapiAttribute> attributes = new List<SunapiAttribute>();

			#region check parameter
			// A null unit ends the request here before any per-attribute builder is called.
			if (unit == null)
			{
				throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
			}
			#endregion

			// Null and empty names both mean "all attributes", the same as in the PTZ limit list.
			if (string.IsNullOrEmpty(attribute))
			{
				// The result follows NameList order. Entries that GetMediaSupportChannelAttribute
				// returns as null are skipped, not added.
				foreach (string name in MediaSupportChannelAttributeName.NameList)
				{
					// 개별 attribute 생성하여 collection 에 추가
					SunapiAttribute attributeInfo = GetMediaSupportChannelAttribute(userGroup, unit, name);
					if (attributeInfo != null)
					{
						attributes.Add(attributeInfo);
					}
				}
			}
			else
			{
				// A single name goes straight to the builder, so how an unknown name is handled is
				// decided there.
				SunapiAttribute attributeInfo = GetMediaSupportChannelAttribute(userGroup, unit, attribute);
				if (attributeInfo != null)
				{
					attributes.Add(attributeInfo);
				}
			}

			// The caller always gets a list; it is empty when every candidate was dropped.
			return attributes;
		}


	}

}
