/*
 * Keeps the media server's store of components and channels as one shared instance that extends
 * DataCenter. The methods here that scan the inherited m_lstChannel dictionary (Guid to node, with
 * the unit in m_Unit) lock it for the scan. Incoming units pass through UpdateChannel, which
 * either adds them or compares them field by field with the stored unit, reports whether
 * attributes or live status changed, and then replaces the stored unit. Beside the dictionary sit
 * two side tables: unit status entries for cameras and sensors, and event send records keyed by
 * unit Guid, event sub-info and rule name. DeleteChannel clears both side tables for a Guid before
 * the base removal. The other methods answer queries by device ID, OID, shortcut, MAC address,
 * parent and failover status, return copies of stored units, and return fixed capability masks.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using RENSATO.SSM.Network;
using RENSATO.SSM.Libraries.Database;
using RENSATO.SSM.MediaServer.Library;
using RENSATO.SSM.MediaServer.Library.Messages;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.VaMessage;

using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.ruleset.data_types;
using UnitStatus = RENSATO.SSM.MediaServer.Library.DataCenter.UnitStatus;

namespace mediaserver.weldelor.units
{
  /// <summary>
  /// The private constructor allows only the single instance that inst() returns; units live in the
  /// inherited m_lstChannel dictionary.
  /// </summary>
  public class Units : DataCenter {
    /// <summary>
    /// The static initializer creates this object the first time the type is used, and the CLR runs
    /// that initializer once, so inst() and the static helpers all see the same object.
    /// </summary>
    private static readonly Units _units = new Units();
    private static readonly Log log = Logs.GET( typeof( Units ) );

    /// <summary>
    /// Per-unit status entries; AddObjectStatus adds one only for cameras and sensors, and
    /// DeleteChannel removes the entry for a unit's Guid.
    /// </summary>
    private UnitStatusCenter m_StatusCenter = new UnitStatusCenter();
    /// <summary>
    /// Event send records keyed by (unit Guid, event sub-info, rule name), each holding one record
    /// per event type; the event status methods read and write them and DeleteEventStatus prunes
    /// them.
    /// </summary>
    private EventStatusCenter m_EventStatusCenter = new EventStatusCenter();

    private Units() {}

    public static Units inst() {
      return _units;
    }
    
    /// <summary>
    /// The finalizer forwards to Dispose, which does nothing beyond the base cleanup.
    /// </summary>
    ~Units() { Dispose(); }

    public override void Dispose() {
      base.Dispose();
    }

    #region override base

    /// <summary>
    /// Returns the live dictionary, not a copy; the lock covers only fetching the reference, so a
    /// caller that enumerates or changes it must lock the same dictionary for that whole time.
    /// </summary>
    public static Dictionary<Guid, UnitNode> getChannels() {
      lock (_units.m_lstChannel) {
        return _units.m_lstChannel;
      }
    }

    /// <summary>
    /// Returns the same mask as GetRSChannelCapEx(CHANNEL_TYPE.CAMERA), so changing the camera mask
    /// there changes this result too.
    /// </summary>
    public static ulong GetRSComponentCapEx() {
      return GetRSChannelCapEx(CHANNEL_TYPE.CAMERA);
    }

    /// <summary>
    /// Maps a channel type to a fixed capability mask; CAMERA is the only type with a nonzero mask,
    /// and SENSOR, RELAY and every other type get zero.
    /// </summary>
    public static ulong GetRSChannelCapEx(CHANNEL_TYPE nChannelType) {
      ulong nCapEx = 0x00;
      switch (nChannelType) {
        case CHANNEL_TYPE.CAMERA: nCapEx = 0x0080000100081B18; break;
        case CHANNEL_TYPE.SENSOR: nCapEx = 0x00; break;
        case CHANNEL_TYPE.RELAY:  nCapEx = 0x00; break;
        default:                  nCapEx = 0x00; break;
      }
      return nCapEx;
    }

    public static ulong GetAICap2()
    {
      return 0x00170000;
    }

    public static ulong GetRSPlaybackCap() {
      return 0x0000013D;
    }

    public static ulong GetRSPlaybackSpeedCap() {
      return 0x0000FFFF;
    }

    public static ulong GetRSPlaybackSlowSpeedCap() {
      return 0x00000707;
    }

    /// <summary>
    /// Creates the status entry before the base insert, so a camera or sensor has a UnitStatus as
    /// soon as it is stored; AddObjectStatus skips a Guid that already has one.
    /// </summary>
    public override void AddChannel(Unit unit) {
      AddObjectStatus(unit);
      base.AddChannel(unit);
    }

    /// <summary>
    /// Stores newUnit and reports through the two out flags what changed relative to the stored
    /// unit with the same Uuid. Both flags start false, and each branch returns right after its
    /// store, so every call performs exactly one add or replace.
    /// </summary>
    public void UpdateChannel(Unit newUnit, out bool bAttributeChanged, out bool bStatusChanged)
    {
      bAttributeChanged = false;
      bStatusChanged = false;
      // The lookup is by Uuid only, so a stored unit of a different class with that Uuid is still
      // returned here and is replaced further down.
      Unit oldUnit = GetChannel(newUnit.Uuid);//old
      if(oldUnit != null && oldUnit.TypeName != newUnit.TypeName)
      {
        // A type mismatch is only logged, together with the current stack, and does not stop the
        // update; the later branches still replace the stored unit.
        log.warnf("NewObject[Uuid({0}) ParentUuid({1})] is not matching type, Replace Object. old type({2}) new type({3}) stackTrace =>\n{4}", newUnit.Uuid, newUnit.ParentUuid, oldUnit.TypeName.ToString(), newUnit.TypeName.ToString(), Environment.StackTrace.ToString());
      }
      if (oldUnit == null)
      {
        // New channels and components go through the overriding AddChannel, which also creates a
        // status entry, and only the attribute flag is raised. Example: an unseen camera gives
        // bAttributeChanged true and bStatusChanged false.
        if (newUnit.DataType == BaseObject.ObjectType.CHANNEL || newUnit.DataType == BaseObject.ObjectType.COMPONENT) {
          bAttributeChanged = true;
          AddChannel(newUnit);
          return;
        }
      }
      // Any management server or media gateway unit that reaches this point is stored as a
      // replacement with only the attribute flag set and no field comparison, ahead of the
      // stored-unit comparison below.
      if (newUnit.ChannelType == CHANNEL_TYPE.MANAGEMENT_SERVER || newUnit.ChannelType == CHANNEL_TYPE.MEDIA_GATEWAY) {
        bAttributeChanged = true;
        UpdateChannel(newUnit);
        return;
      }
      if (oldUnit != null) {
        // Comparing units of different classes would make EqualChannelAttribute cast unit1 to
        // unit2's class, so a TypeName change sets both flags outright instead.
        if (oldUnit.TypeName != newUnit.TypeName) {
          bAttributeChanged = true;
          bStatusChanged = true;
        } else {
          // With the same type, each flag is the negation of the matching Equal* check. Example: a
          // camera whose Status differs but whose OID entries match gives attribute false and
          // status true.
          IsChannelChanged(oldUnit, newUnit, out bAttributeChanged, out bStatusChanged);
        }
        UpdateChannel(newUnit);
        return;
      }
      // Reached only when no unit is stored and the new one is neither a channel nor a component
      // nor one of the two server types. It is inserted through the base, so no status entry is
      // created, and both flags are raised.
      bAttributeChanged = true;
      bStatusChanged = true;
      base.AddChannel(newUnit);
    }

    /// <summary>
    /// Both out flags are always assigned, from the attribute and the status comparison, and the
    /// return value is true when either of them is set.
    /// </summary>
    public static bool IsChannelChanged(Unit unit1, Unit unit2, out bool bAttributeChanged, out bool bStatusChanged) {
      bAttributeChanged = !EqualChannelAttribute(unit1, unit2);
      bStatusChanged = !EqualChannelStatus(unit1, unit2);
      if (bAttributeChanged || bStatusChanged) return true;
      return false;
    }

    /// <summary>
    /// Compares the configuration side of two units: shared Unit fields first, then class-specific
    /// fields chosen by unit2's DataType and ChannelType. The first difference returns false, and
    /// null on either side also returns false, so a unit with no stored copy reads as changed.
    /// </summary>
    public static bool EqualChannelAttribute(Unit unit1, Unit unit2) {
      if (unit1 == null || unit2 == null) return false;
      if (unit1.ParentUuid != unit2.ParentUuid) return false;
      if (unit1.ChannelType != unit2.ChannelType) return false;
      if (unit1.Name != unit2.Name) return false;
      if (unit1.PeerAddress != unit2.PeerAddress) return false;
      if (unit1.Capability != unit2.Capability) return false;
      if (unit1.ExtUuid != unit2.ExtUuid) return false;
      if (unit1.Disable != unit2.Disable) return false;
      if (unit1.Name2 != unit2.Name2) return false;
      if (unit1.CreateTime != unit2.CreateTime) return false;
      if (unit1.FailoverStatus != unit2.FailoverStatus) return false;
      if (unit1.FailOverParentGuid != unit2.FailOverParentGuid) return false;
      if (unit1.ExtendedData != unit2.ExtendedData) return false;
      if (unit1.Number != unit2.Number) return false;
      // The OID temp parameter must exist on both units and match. If either unit lacks it the
      // result is false, even when both lack it, so such units always report an attribute change.
      if (unit1.m_lstTempParam.ContainsKey(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID) &&
          unit2.m_lstTempParam.ContainsKey(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID)) {
        if (unit1.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID] !=
          unit2.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID]) return false;
      } else {
         return false;
      }
      // unit1 is cast using unit2's kind; UpdateChannel reaches this comparison only when both
      // TypeName values match. Units whose DataType is neither COMPONENT nor CHANNEL are judged on
      // the shared fields alone.
      if (unit2.DataType == BaseObject.ObjectType.COMPONENT) {
        BaseComponent component1 = (BaseComponent)unit1;
        BaseComponent component2 = (BaseComponent)unit2;
        // IsChanged returning true means the network info differs, hence the early false.
        if (component1.NetInfo.IsChanged(component2.NetInfo)) return false;
        if (component1.m_TimeZone != component2.m_TimeZone) return false;
        // Recorder servers also compare RecorderType and Configurable; other component types stop
        // after network info and time zone.
        if (unit2.ChannelType == CHANNEL_TYPE.RECORDER_SERVER) {
          Recorder rns1 = (Recorder)unit1;
          Recorder rns2 = (Recorder)unit2;
          if (rns1.RecorderType != rns2.RecorderType) return false;
          if (rns1.Configurable != rns2.Configurable) return false;
        }
      } else if (unit2.DataType == BaseObject.ObjectType.CHANNEL) {
        BaseChannel channel1 = (BaseChannel)unit1;
        BaseChannel channel2 = (BaseChannel)unit2;
        if (channel1.ChannelSubType != channel2.ChannelSubType) return false;
        // DynamicEvents are compared by count only, and channel types other than CAMERA and RELAY
        // get no checks beyond this point.
        if (channel1.DynamicEvents.Count != channel2.DynamicEvents.Count) return false;
        switch (unit2.ChannelType) {
          case CHANNEL_TYPE.CAMERA:
            CameraEx cam1 = (CameraEx)unit1;
            CameraEx cam2 = (CameraEx)unit2;
            // All four video profile levels are compared, and for cameras the NetInfo is checked
            // here as well.
            if (cam1.GetVideoProfile(PROFILE_TYPE.HIGH) != cam2.GetVideoProfile(PROFILE_TYPE.HIGH)) return false;
            if (cam1.GetVideoProfile(PROFILE_TYPE.MEDIUM) != cam2.GetVideoProfile(PROFILE_TYPE.MEDIUM)) return false;
            if (cam1.GetVideoProfile(PROFILE_TYPE.LOW) != cam2.GetVideoProfile(PROFILE_TYPE.LOW)) return false;
            if (cam1.GetVideoProfile(PROFILE_TYPE.RECORD) != cam2.GetVideoProfile(PROFILE_TYPE.RECORD)) return false;
            if (cam1.m_nPtclType != cam2.m_nPtclType) return false;
            if (cam1.m_bVideoOn != cam2.m_bVideoOn) return false;
            if (cam1.m_bAudioOn != cam2.m_bAudioOn) return false;
            if (cam1.m_nInstType != cam2.m_nInstType) return false;
            if (cam1.m_strShortCut != cam2.m_strShortCut) return false;
            if (cam1.m_nLensType != cam2.m_nLensType) return false;
            if (cam1.PtzCap != cam2.PtzCap) return false;
            if (cam1.NetInfo.IsChanged(cam2.NetInfo)) return false;
            if (cam1.m_strRPLNumber != cam2.m_strRPLNumber) return false;
            if (cam1.ContinuousForLow != cam2.ContinuousForLow) return false;
            if (cam1.RecEncryptOn != cam2.RecEncryptOn) return false;
            if (cam1.ARBOn != cam2.ARBOn) return false;
            if (cam1.AudioRecOn != cam2.AudioRecOn) return false;
            break;
          case CHANNEL_TYPE.RELAY:
            Relay rly1 = (Relay)unit1;
            Relay rly2 = (Relay)unit2;
            if (rly1.m_nRelayType != rly2.m_nRelayType) return false;
            break;
        }	// end switch
      }	// end if
      return true;
    }

    /// <summary>
    /// Compares the runtime side of two units in the same shape as EqualChannelAttribute: Status
    /// first, then class-specific fields chosen from unit2, with false returned on the first
    /// difference.
    /// </summary>
    public static bool EqualChannelStatus(Unit unit1, Unit unit2) {
      if (unit1 == null || unit2 == null) return false;// 이전 체널이 없을 때.
      if (unit1.Status     != unit2.Status     ) return false;
      if (unit2.DataType == BaseObject.ObjectType.COMPONENT) {
        BaseComponent component1 = (BaseComponent)unit1;
        BaseComponent component2 = (BaseComponent)unit2;
        // For components SetupURI counts as status, and recorder servers add SSL status and
        // MaxBestshot.
        if (component1.SetupURI  != component2.SetupURI) return false;
        if (unit2.ChannelType == CHANNEL_TYPE.RECORDER_SERVER) {
          Recorder rns1 = (Recorder)unit1;
          Recorder rns2 = (Recorder)unit2;
          if (rns1.m_nSSLStatus       != rns2.m_nSSLStatus) return false;
          if (rns1.MaxBestshot != rns2.MaxBestshot) return false;
        }
      } else if (unit2.DataType == BaseObject.ObjectType.CHANNEL) {
        BaseChannel channel1 = (BaseChannel)unit1;
        BaseChannel channel2 = (BaseChannel)unit2;
        switch (unit2.ChannelType) {
          case CHANNEL_TYPE.CAMERA:
            CameraEx cam1 = (CameraEx)unit1;
            CameraEx cam2 = (CameraEx)unit2;
            if (cam1.SetupURI != cam2.SetupURI) return false;
            if (cam1.m_nVideoCodecCap        != cam2.m_nVideoCodecCap       ) return false;
            if (cam1.m_nAudioCodecCap        != cam2.m_nAudioCodecCap) return false;
            if (cam1.m_nPlayCap              != cam2.m_nPlayCap             ) return false;
            if (cam1.m_nSpeedCap             != cam2.m_nSpeedCap            ) return false;
            if (cam1.m_nSlowSpeedCap         != cam2.m_nSlowSpeedCap        ) return false;
            if (cam1.m_AudioOutInfo.m_nCodec != cam2.m_AudioOutInfo.m_nCodec) return false;
            if (cam1.m_AudioOutInfo.m_nSampleRate != cam2.m_AudioOutInfo.m_nSampleRate) return false;
            if (cam1.m_AudioOutInfo.m_nBitsPerSample != cam2.m_AudioOutInfo.m_nBitsPerSample) return false;
            if (cam1.m_AudioOutInfo.m_nChannel != cam2.m_AudioOutInfo.m_nChannel) return false;
            if (cam1.m_AudioOutInfo.m_nFrameSize != cam2.m_AudioOutInfo.m_nFrameSize) return false;
            if (cam1.m_AudioOutInfo.Capability != cam2.m_AudioOutInfo.Capability) return false;
            if (cam1.m_nSSLStatus != cam2.m_nSSLStatus) return false;
            if (cam1.m_nAIStatus != cam2.m_nAIStatus) return false;
            if (cam1.LedIndex != cam2.LedIndex) return false;
            // LED colours must have the same count, and then every key of cam1 must exist in cam2
            // with an equal value; equal counts plus this one-way check make the two dictionaries
            // match. Example: {1: A} against {1: B} fails the value test, and {1: A} against {2:
            // A} fails TryGetValue.
            if (cam1.LedColor.Count != cam2.LedColor.Count) return false;
            foreach (var pair in cam1.LedColor)
            {
              if (!cam2.LedColor.TryGetValue(pair.Key, out var value)) 
                return false;
              if (pair.Value != value)
                return false;
            }

            if (cam1.ParkedVehicleCount != cam2.ParkedVehicleCount) return false;
            if (cam1.ParkedVehicleMax != cam2.ParkedVehicleMax) return false;
            if (cam1.MetaShareMode != cam2.MetaShareMode) return false;

            // Full video profile lists are compared last, after the cheaper scalar fields.
            if (!CameraEx.EqualVideoProfieList(cam1.GetAllVideoProfileInfos(), cam2.GetAllVideoProfileInfos())) return false;
            break;
          case CHANNEL_TYPE.POS:
            Epos epos1 = (Epos)unit1;
            Epos epos2 = (Epos)unit2;
            // POS camera lists are compared without regard to order: the counts must be equal,
            // then both lists are sorted and compared element by element. The sort is in place, so
            // both units' lists stay reordered after the call.
            if (epos1.m_lstCameraGuid.Count != epos2.m_lstCameraGuid.Count) return false;
            epos1.m_lstCameraGuid.Sort();
            epos2.m_lstCameraGuid.Sort();
            if (!epos1.m_lstCameraGuid.SequenceEqual(epos2.m_lstCameraGuid)) return false;
            break;
        }	// end switch
      }	// end if
      return true;
    }

    /// <summary>
    /// Copies Status and some type-specific runtime fields from srcUnit into dstUnit. Nothing is
    /// copied when the channel types differ, and types outside the switch get only Status.
    /// </summary>
    public static void CopyStatusTypeData(ref Unit dstUnit, ref Unit srcUnit) {
      if (dstUnit.ChannelType == srcUnit.ChannelType) {
        dstUnit.Status = srcUnit.Status;
        switch (dstUnit.ChannelType) {
          case CHANNEL_TYPE.RECORDER_SERVER:
            Recorder dRns = dstUnit as Recorder;
            Recorder sRns = srcUnit as Recorder;
            // For recorders, SnmpMibType is the only field copied besides Status.
            dRns.SnmpMibType         = sRns.SnmpMibType;
            break;
          case CHANNEL_TYPE.CAMERA:
            CameraEx dCam = dstUnit as CameraEx;
            CameraEx sCam = srcUnit as CameraEx;
            dCam.SetupURI            = sCam.SetupURI;
            dCam.m_nVideoCodecCap    = sCam.m_nVideoCodecCap;
            dCam.m_nAudioCodecCap    = sCam.m_nAudioCodecCap;
            dCam.m_nPlayCap          = sCam.m_nPlayCap;
            dCam.m_nSpeedCap         = sCam.m_nSpeedCap;
            dCam.m_nSlowSpeedCap     = sCam.m_nSlowSpeedCap;
            dCam.m_AudioOutInfo.m_nCodec =sCam.m_AudioOutInfo.m_nCodec;
            dCam.m_AudioOutInfo.m_nSampleRate = sCam.m_AudioOutInfo.m_nSampleRate;
            dCam.m_AudioOutInfo.m_nBitsPerSample = sCam.m_AudioOutInfo.m_nBitsPerSample;
            dCam.m_AudioOutInfo.m_nChannel = sCam.m_AudioOutInfo.m_nChannel;
            dCam.m_AudioOutInfo.m_nFrameSize = sCam.m_AudioOutInfo.m_nFrameSize;
            dCam.m_AudioOutInfo.Capability = sCam.m_AudioOutInfo.Capability;
            dCam.TimeZone            = sCam.TimeZone;
            dCam.ReplaceVideoProfileInfos(sCam.GetAllVideoProfileInfos());
            break;
          case CHANNEL_TYPE.POS:
            Epos dEpos = dstUnit as Epos;
            Epos sEpos = srcUnit as Epos;
            // A new List is built so that dstUnit and srcUnit do not share one list; later changes
            // to either list leave the other unchanged.
            dEpos.m_lstCameraGuid    = new List<Guid>(sEpos.m_lstCameraGuid);
            break;
        }	// end switch
      }	// end if
    }

    /// <summary>
    /// Removes the unit's event records and status entry before the base removal, so neither side
    /// table keeps an entry under this Guid once the unit is gone.
    /// </summary>
    public override void DeleteChannel(System.Guid uuid)
    {
      DeleteEventStatus(uuid);
      DeleteObjectStatus(uuid);
      base.DeleteChannel(uuid);
    }

    #endregion override
    #region base get
    /// <summary>
    /// Returns the first CHANNEL whose device ID equals strDeviceID and whose OID temp parameter
    /// equals strOID, or null for an empty device ID or no match. The &amp;&amp; chain skips
    /// components before the BaseChannel cast is reached.
    /// </summary>
    public Unit GetChannel(string strOID, string strDeviceID)
    {
      if (string.IsNullOrEmpty(strDeviceID)) return null;

      Unit channel = null;

      // The lock keeps m_lstChannel from changing while the list is built and searched; Monitor
      // locks are re-entrant, so base calls on this thread that take the same lock do not block.
      lock (m_lstChannel)
      {
        channel = GetAllChannelList().Find(delegate (Unit obj)
        {
          return ((obj.DataType == BaseObject.ObjectType.CHANNEL) &&
            (((BaseChannel)(obj)).m_strDeviceID == strDeviceID) &&
            (obj.m_lstTempParam.ContainsKey(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID) &&
             (obj.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID] == strOID)));
        });
      }
      return channel;
    }

    /// <summary>
    /// Selects channels by device ID and type, parses each channel's OID into three ints, and
    /// returns the first whose second element equals channelIndex. Channels with no OID entry are
    /// skipped, and the search follows GetAllChannelList order.
    /// </summary>
    public Unit GetChannel(uint channelIndex, CHANNEL_TYPE channelType, string strDeviceID) {
      if (string.IsNullOrEmpty(strDeviceID)) return null;

      lock (m_lstChannel) {
        List<Unit> finded = GetAllChannelList().FindAll(delegate(Unit obj) {
          return obj.DataType == BaseObject.ObjectType.CHANNEL &&
                 ((BaseChannel)obj).m_strDeviceID == strDeviceID &&
                 ((BaseChannel)obj).ChannelType == channelType;
        });
        
        foreach (var item in finded)
        {
          if(!item.m_lstTempParam.TryGetValue(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID, out string strOID))
            continue;
          // The array is sized for three parts, which CommUtil.ConvertstrOIDTbyteOID fills; only
          // index 1 takes part in the match.
          int[] btOID = new int[3];
          RENSATO.SSM.Libraries.DataStructure.CommUtil.ConvertstrOIDTbyteOID(ref btOID, strOID);
          if(btOID[1] == channelIndex)
            return item;
        }
      }

      return null;
    }

    /// <summary>
    /// The reverse of the string-OID lookup: the int array is turned into an OID string once, then
    /// matched against each channel's stored OID together with the device ID.
    /// </summary>
    public Unit GetChannel(int[] btOID, string strDeviceID) {
      if (string.IsNullOrEmpty(strDeviceID)) return null;

      Unit channel = null;
      lock (m_lstChannel) {

        #region Convert
        string strOid = "";
        RENSATO.SSM.Libraries.DataStructure.CommUtil.ConvertbyteOIDTostrOID(ref strOid, btOID);
        #endregion

        channel = GetAllChannelList().Find(delegate(Unit obj) {
          return ( (obj.DataType == BaseObject.ObjectType.CHANNEL) &&
                   (((BaseChannel)(obj)).m_strDeviceID == strDeviceID) &&
                   ((obj.m_lstTempParam.ContainsKey(RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID)) && 
                    (string.Compare(obj.m_lstTempParam[RENSATO.SSM.MediaServer.Library.DataCenter.TEMP_PARAM_KEY.OID], strOid) == 0) ) );
        });
      }
      return channel;
    }

    /// <summary>
    /// Returns the first camera whose shortcut equals the argument, or null for an empty shortcut
    /// or no match. If several cameras match, the one returned depends on dictionary enumeration
    /// order, which is not defined.
    /// </summary>
    public Unit GetCameraFromShortcut(string shortcut)
    {
      if(string.IsNullOrEmpty(shortcut))
        return null;

      Unit unit = null;

      lock(m_lstChannel)
      {
        unit = m_lstChannel
                 .Where(kv => kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.CAMERA &&
                        ((Camera)kv.Value.m_Unit).m_strShortCut == shortcut)
                 .Select(kv => kv.Value.m_Unit)
                 .FirstOrDefault();
      }
      return unit;
    }

    /// <summary>
    /// Finds a channel by UUID text among the sub-channels of componentUuid, or returns null for an
    /// empty Guid or an unknown component. The match uses Guid.ToString(), the lowercase hyphenated
    /// form, so text in another case or with braces does not match.
    /// </summary>
    public Unit GetChannel(string channelUuid, CHANNEL_TYPE channelType, Guid componentUuid)
    {
      if (componentUuid == Guid.Empty) 
        return null;

      Unit channel = null;

      Unit recorderUnit  = GetChannel(componentUuid);
      if(recorderUnit != null)
      {
        List<Unit> units = new List<Unit>();
        GetSubChannels(recorderUnit.Uuid, ref units);
        channel = units.Find(delegate(Unit obj)
        {
          return ((obj.ChannelType == channelType) && (obj.Uuid.ToString() == channelUuid));
        });
      }
      return channel;
    }

    /// <summary>
    /// Returns every unit with this device ID except exceptUuid, of any type; the result is null
    /// only for an empty device ID and is otherwise a list that may be empty.
    /// </summary>
    public List<Unit> GetAllChannel(string strDeviceID, Guid exceptUuid)
    {
      if (string.IsNullOrEmpty(strDeviceID)) return null;

      List<Unit> rtnList = null;
      lock (m_lstChannel)
      {
        rtnList = m_lstChannel
                 .Where(kv => 
                        kv.Value.m_Unit.m_strDeviceID == strDeviceID &&
                        kv.Value.m_Unit.Uuid != exceptUuid)
                 .Select(kv => kv.Value.m_Unit)
                 .ToList();
      }
      return rtnList;
    }

    /// <summary>
    /// Returns the nChIdx-th (zero-based) inactive unit under parentUuid with the given device ID
    /// and type, ordered by CreateTime. Example: with three matches created at t1&lt;t2&lt;t3,
    /// nChIdx 1 gives the t2 unit and nChIdx 3 gives null.
    /// </summary>
    public Unit GetFailoverChannel(string strDeviceID, CHANNEL_TYPE nChannelType, int nChIdx, Guid parentUuid)
    {
      if(parentUuid == Guid.Empty) return null;

      List<Unit> findList = null;
      lock (m_lstChannel)
      {
        findList = GetAllChannelList().FindAll(delegate(Unit obj)
        {
          return ((isActiveUnit(obj.FailoverStatus) == false) && (obj.ParentUuid == parentUuid) && (obj.m_strDeviceID == strDeviceID) && (obj.ChannelType == nChannelType));
        });
      }

      if(findList != null && findList.Count > 0)
      {
        //find channel order by CreateTime
        findList = findList.OrderBy(unit => unit.CreateTime).ToList();

        if (findList.Count >= (nChIdx+1))
        {
          return findList[nChIdx];
        }
        return null;
      }
      return null;
    }

    /// <summary>
    /// Searches the sub-channels of uuid for a component, or a camera channel, whose NetInfo holds
    /// the address and port; units without NetInfo are skipped before any member of NetInfo is
    /// read.
    /// </summary>
    public Unit GetSubChannel(Guid uuid, ADDRESS_TYPE nAddressType, string strAddress, ushort nPort)
    {
      List<Unit> subChannels = new List<Unit>();
      GetSubChannels(uuid, ref subChannels);

      return subChannels.Find(delegate(Unit obj)
      {
        return (((obj.DataType == BaseObject.ObjectType.COMPONENT) && (((BaseComponent)(obj)).NetInfo != null) && ((BaseComponent)(obj)).NetInfo.ContainAddress(nAddressType, strAddress, nPort)) ||
                ((obj.DataType == BaseObject.ObjectType.CHANNEL) && (((BaseChannel)(obj)).ChannelType == CHANNEL_TYPE.CAMERA) && (((Camera)(obj)).NetInfo != null) && ((Camera)(obj)).NetInfo.ContainAddress(nAddressType, strAddress, nPort))
               );
      });
    }


    /// <summary>
    /// Returns units that share the camera's device ID under its parent, sorted by ChannelType. The
    /// result is null unless the camera has a device ID and its parent is a recorder component of
    /// type RECORDING_SERVER. With isExcludingCamera true, camera units are left out.
    /// </summary>
    public List<Unit> GetChannelsUnderRSCamera(Camera camChannel, bool isExcludingCamera)
    {
      List<Unit> findList = null;
      if (!string.IsNullOrEmpty(camChannel.m_strDeviceID))
      {
        Unit mcsUnit = GetChannel(camChannel.ParentUuid);
        if (mcsUnit != null && mcsUnit.DataType == BaseObject.ObjectType.COMPONENT && mcsUnit.ChannelType == CHANNEL_TYPE.RECORDER_SERVER)
        {
          Recorder mcsChannel = (Recorder)mcsUnit;
          List<Unit> subChannels = new List<Unit>();
          GetSubChannels(mcsUnit.Uuid, ref subChannels);
          if (subChannels != null && mcsChannel.RecorderType == RECORDER_TYPE.RECORDING_SERVER)
          {
            if (isExcludingCamera)
            {
              findList = subChannels.FindAll(delegate (Unit obj)
              {
                return (obj.m_strDeviceID == camChannel.m_strDeviceID && obj.ChannelType != CHANNEL_TYPE.CAMERA);
              });
            }
            else
            {
              findList = subChannels.FindAll(delegate (Unit obj)
              {
                return (obj.m_strDeviceID == camChannel.m_strDeviceID);
              });
            }

            // OrderBy is stable, so units with the same ChannelType keep their sub-channel order.
            findList = findList.OrderBy(unit => unit.ChannelType).ToList();
          }
        }
      }
      return findList;
    }

    /// <summary>
    /// Returns a new object built by the copy constructor of the stored unit's class, so the stored
    /// instance itself is not handed out. The result is null when the Uuid is unknown or the type
    /// is not one of the five handled.
    /// </summary>
    public Unit GetNewChannel(Guid uuid)
    {
      Unit unit = GetChannel(uuid);
      Unit newUnit = null;
      if (unit != null)
      {
        switch(unit.ChannelType)
        {
          case CHANNEL_TYPE.RECORDER_SERVER:
              newUnit = new Recorder((Recorder)unit);
              break;
          case CHANNEL_TYPE.CAMERA:
              newUnit = new CameraEx((CameraEx)unit);
              break;
          case CHANNEL_TYPE.SENSOR:
              newUnit = new Sensor((Sensor)unit);
              break;
          case CHANNEL_TYPE.RELAY:
              newUnit = new Relay((Relay)unit);
              break;
          case CHANNEL_TYPE.POS:
              newUnit = new Epos((Epos)unit);
              break;
        }
      }
      return newUnit;
    }

    /// <summary>
    /// Copies each unit from GetChannelsUnderRSCamera through its class's copy constructor; units
    /// of other types are dropped, and the result is an empty list rather than null when nothing is
    /// found.
    /// </summary>
    public List<Unit> GetNewChannelsUnderCamera(Camera camChannel, bool isExcludingCamera)
    {
      List<Unit> units = GetChannelsUnderRSCamera(camChannel, isExcludingCamera);
      List<Unit> ret = new List<Unit>();
      if(units != null)
      {
        Unit depUnit;
        foreach(Unit unit in units)
        {
          switch (unit.ChannelType)
          {
            case CHANNEL_TYPE.CAMERA:
              depUnit = new CameraEx((CameraEx)unit);
              ret.Add(depUnit);
              break;
            case CHANNEL_TYPE.SENSOR:
              depUnit = new Sensor((Sensor)unit);
              ret.Add(depUnit);
              break;
            case CHANNEL_TYPE.RELAY:
              depUnit = new Relay((Relay)unit);
              ret.Add(depUnit);
              break;
            case CHANNEL_TYPE.POS:
              depUnit = new Epos((Epos)unit);
              ret.Add(depUnit);
              break;
          }
        }
      }
      return ret;
    }
    
    /// <summary>
    /// Returns every camera among GetAllRSChannels (the first RECORDING_SERVER recorder) with the
    /// same MAC as camChannel, which includes camChannel itself when it is stored there. The result
    /// is null unless the camera has a MAC and its parent is a RECORDING_SERVER recorder.
    /// </summary>
    public List<Unit> GetChannelsUnderMultiChannelCamera(Camera camChannel)
    {
      List<Unit> findList = null;
      if (camChannel != null && camChannel.NetInfo != null && !string.IsNullOrEmpty(camChannel.NetInfo.m_strMacAddress))
      {
        Unit recorderUnit = GetChannel(camChannel.ParentUuid);
        if (recorderUnit != null && recorderUnit.ChannelType == CHANNEL_TYPE.RECORDER_SERVER && ((Recorder)recorderUnit).RecorderType == RECORDER_TYPE.RECORDING_SERVER)
        {
          List<Unit> subChannels = GetAllRSChannels();
          if (subChannels != null)
          {
            findList = subChannels.FindAll(delegate (Unit obj)
            {
              return (obj.ChannelType == CHANNEL_TYPE.CAMERA && ((Camera)obj).NetInfo != null && !string.IsNullOrEmpty(((Camera)obj).NetInfo.m_strMacAddress) && ((Camera)obj).NetInfo.m_strMacAddress == camChannel.NetInfo.m_strMacAddress);
            });
          }
        }
      }
      return findList;
    }
    #endregion base get

    #region unit status
    public void AddObjectStatus(Unit unit)
    {
      // If channel type is Camera or Sensor, add to list of UnitStatus.
      if (unit.ChannelType == CHANNEL_TYPE.CAMERA || unit.ChannelType == CHANNEL_TYPE.SENSOR)
      {
        // To prevent GUID from overlapping.
        if (m_StatusCenter.GetStatus(unit.Uuid) == null)
        {
          // The new entry carries only the unit and parent Guids, and its other status values
          // start at their defaults.
          UnitStatus unitStatus = new UnitStatus();
          unitStatus.m_ParantUuid = unit.ParentUuid;
          unitStatus.m_Uuid = unit.Uuid;
          m_StatusCenter.AddStatus(unitStatus);
        }
      }
    }

    /// <summary>
    /// Removes status entries by parent Guid, the value AddObjectStatus stores in m_ParantUuid.
    /// </summary>
    public void DeleteObjectStatusByParant(Guid parantUuid)
    {
      m_StatusCenter.DeleteStatusByParant(parantUuid);
    }

    public void DeleteObjectStatus(Guid uuid)
    {
      m_StatusCenter.DeleteStatus(uuid);
    }

    public UnitStatus GetObjectStatus(Guid uuid)
    {
      return m_StatusCenter.GetStatus(uuid);
    }

    /// <summary>
    /// Removes status entries matched by session ID inside UnitStatusCenter.
    /// </summary>
    public void DeleteObjectStatusWithSessID(uint nSessID)
    {
      m_StatusCenter.DeleteStatusWithSessID(nSessID);
    }

    /// <summary>
    /// Each read of this property calls GetStatusList again on the status center.
    /// </summary>
    public List<UnitStatus> lstStatus
    {
      get
      {
        return m_StatusCenter.GetStatusList();
      }
    }
    #endregion  unit status

    #region event status
    /// <summary>
    /// Looks up the record for one event type under the (uuid, eventSubInfo, ruleName) key and
    /// returns null when either the key or the event type is absent. Tuple compares by value, so a
    /// freshly built key finds the stored one.
    /// </summary>
    public SendEventInfo GetLastSendEventInfo(Guid uuid, int eventSubInfo, string ruleName, uint nEventType)
    {
      SendEventInfo lastSendTicks = null;
      var key = new Tuple<Guid, int, string>(uuid, eventSubInfo, ruleName);
      if (m_EventStatusCenter.m_lstEventStatus.TryGetValue(key, out var eventStatus))
      {
        eventStatus.m_lstEventTicks.TryGetValue(nEventType, out lastSendTicks);
      }
      return lastSendTicks;
    }

    /// <summary>
    /// Records one send or end event. For an existing key and event type, END only sets
    /// m_bRecvEndEvent and keeps the old ticks and context, while any other context overwrites
    /// ticks and context and clears the flag. A missing event type or key gets a new SendEventInfo
    /// filled by the same rule.
    /// </summary>
    public void AddEventStatus(Guid uuid, int eventSubInfo, string ruleName, uint nEventType, EVENT_CONTEXT nEventContext, long nSendTicks)
    {
      EventStatus eventStatus;
      var key = new Tuple<Guid, int, string>(uuid, eventSubInfo, ruleName);

      if (m_EventStatusCenter.m_lstEventStatus.ContainsKey(key))
      {
        eventStatus = m_EventStatusCenter.m_lstEventStatus[key];
        if (eventStatus.m_lstEventTicks.ContainsKey(nEventType))
        {
          // Example: a non-END call at ticks 100 followed by an END call leaves ticks 100 with the
          // end flag set; a later non-END call at 250 stores 250 and clears the flag.
          if (nEventContext == EVENT_CONTEXT.END)
          {
            eventStatus.m_lstEventTicks[nEventType].m_bRecvEndEvent = true;
            return;
          }
          eventStatus.m_lstEventTicks[nEventType].m_nLaskSendTicks = nSendTicks;
          eventStatus.m_lstEventTicks[nEventType].m_nEventContext = nEventContext;
          eventStatus.m_lstEventTicks[nEventType].m_bRecvEndEvent = false;
          return;
        }

        SendEventInfo sendEventInfo = new SendEventInfo();
        // An END seen first only raises the flag, and the ticks and context stay at
        // SendEventInfo's defaults.
        if (nEventContext == EVENT_CONTEXT.END)
        {
          sendEventInfo.m_bRecvEndEvent = true;
        }
        else
        {
          sendEventInfo.m_nLaskSendTicks = nSendTicks;
          sendEventInfo.m_nEventContext = nEventContext;
          sendEventInfo.m_bRecvEndEvent = false;
        }
        eventStatus.m_lstEventTicks.Add(nEventType, sendEventInfo);
        return;
      }

      // Can not find matching uuid
      eventStatus = new EventStatus();
      // For a new key, one EventStatus is created that holds only this event type's record.
      SendEventInfo sendEvnetTicks = new SendEventInfo();
      if (nEventContext == EVENT_CONTEXT.END)
      {
        sendEvnetTicks.m_bRecvEndEvent = true;
      }
      else
      {
        sendEvnetTicks.m_nLaskSendTicks = nSendTicks;
        sendEvnetTicks.m_nEventContext = nEventContext;
        sendEvnetTicks.m_bRecvEndEvent = false;
      }
      eventStatus.m_lstEventTicks.Add(nEventType, sendEvnetTicks);
      m_EventStatusCenter.m_lstEventStatus.Add(key, eventStatus);
    }

    /// <summary>
    /// Applies the same three cases as AddEventStatus, so either method creates a record or
    /// refreshes an existing one.
    /// </summary>
    public void UpdateEventStatus(Guid uuid, int eventSubInfo, string ruleName, uint nEventType, EVENT_CONTEXT nEventContext, long nSendTicks)
    {
      EventStatus eventStatus;
      var key = new Tuple<Guid, int, string>(uuid, eventSubInfo, ruleName);

      if (m_EventStatusCenter.m_lstEventStatus.ContainsKey(key))
      {
        eventStatus = m_EventStatusCenter.m_lstEventStatus[key];
        if (eventStatus.m_lstEventTicks.ContainsKey(nEventType))
        {
          if (nEventContext == EVENT_CONTEXT.END)
          {
            eventStatus.m_lstEventTicks[nEventType].m_bRecvEndEvent = true;
            return;
          }
          eventStatus.m_lstEventTicks[nEventType].m_nLaskSendTicks = nSendTicks;
          eventStatus.m_lstEventTicks[nEventType].m_nEventContext = nEventContext;
          eventStatus.m_lstEventTicks[nEventType].m_bRecvEndEvent = false;
          return;
        }

        SendEventInfo sendEventInfo = new SendEventInfo();
        if (nEventContext == EVENT_CONTEXT.END)
        {
          sendEventInfo.m_bRecvEndEvent = true;
        }
        else
        {
          sendEventInfo.m_nLaskSendTicks = nSendTicks;
          sendEventInfo.m_nEventContext = nEventContext;
          sendEventInfo.m_bRecvEndEvent = false;
        }
        eventStatus.m_lstEventTicks.Add(nEventType, sendEventInfo);
        return;
      }

      // Can not find matching uuid
      eventStatus = new EventStatus();
      SendEventInfo sendEvnetTicks = new SendEventInfo();
      if (nEventContext == EVENT_CONTEXT.END)
      {
        sendEvnetTicks.m_bRecvEndEvent = true;
      }
      else
      {
        sendEvnetTicks.m_nLaskSendTicks = nSendTicks;
        sendEvnetTicks.m_nEventContext = nEventContext;
        sendEvnetTicks.m_bRecvEndEvent = false;
      }
      eventStatus.m_lstEventTicks.Add(nEventType, sendEvnetTicks);
      m_EventStatusCenter.m_lstEventStatus.Add(key, eventStatus);
    }

    /// <summary>
    /// EventStatus is deleted by component/chanel Uuid which are the keys of EventStatusCenter.
    /// </summary>
    /// <param name="uuid"></param>
    public void DeleteEventStatus(Guid uuid)
    {
      // The keys are copied into a new list before removal, because removing from a Dictionary
      // while enumerating its Keys throws. Every key whose first item is the Guid is removed,
      // whatever its sub-info or rule name.
      var removeKeys = new List<Tuple<Guid, int, string>>(m_EventStatusCenter.m_lstEventStatus.Keys).FindAll(obj => (obj.Item1 == uuid));
      if (removeKeys != null)
      {
        foreach (var key in removeKeys)
        {
          m_EventStatusCenter.m_lstEventStatus.Remove(key);
        }
      }
    }
    #endregion event status

    #region external device
    /// <summary>
    /// Returns the unit stored under GlobalValue.MediaGatewayUuid, cast to MediaGateway, or null
    /// when none is stored.
    /// </summary>
    public MediaGateway GetMediaGateway()
    {
      Unit channel = null;

      channel = GetChannel(GlobalValue.MediaGatewayUuid);
      if (channel != null)
      {
        return ((MediaGateway)(channel));
      }

      return null;
    }

    /// <summary>
    /// Returns null when the stored unit is missing or is not a MANAGEMENT_SERVER, so the cast runs
    /// only on a matching type.
    /// </summary>
    public Domain GetManagementServer()
    {
      Unit channel = null;

      channel = GetChannel(GlobalValue.ManagementServerUuid);
      if (channel != null && channel.ChannelType == CHANNEL_TYPE.MANAGEMENT_SERVER)
      {
        return ((Domain)(channel));
      }

      return null;
    }

    /// <summary>
    /// Counts the camera sub-channels of every recorder that is not RECORDING_SERVER and whose
    /// failover status is exactly ACTIVE. Example: two such recorders with 3 and 2 cameras, plus a
    /// FAILBACK_PENDING one with 4, give 5.
    /// </summary>
    public int GetAllCameraCountExcludeRS()
    {
      List<Unit> rsList = GetChannelList(CHANNEL_TYPE.RECORDER_SERVER);
      int count = 0;
      if (rsList != null)
      {
        List<Unit> rnsList = rsList.FindAll(delegate (Unit obj)
        {
          return (((Recorder)obj).RecorderType != RECORDER_TYPE.RECORDING_SERVER && obj.FailoverStatus == FAILOVER_STATUS.ACTIVE);
        });
        if (rnsList != null)
        {
          foreach (Unit unit in rnsList)
          {
            List<Unit> subRsList = new List<Unit>();
            GetSubChannels(unit.Uuid, ref subRsList);
            List<Unit> camList = subRsList.FindAll(delegate (Unit obj)
            {
              return (obj.ChannelType == CHANNEL_TYPE.CAMERA);
            });

            count += camList != null ? camList.Count : 0;
          }
        }
      }
      return count;
    }

    /// <summary>
    /// Returns the cameras directly under GlobalValue.RecordingServerUuid; the result is null when
    /// that unit is not stored and otherwise a list that may be empty.
    /// </summary>
    public List<Unit> GetAllRSCameras()
    {
      List<Unit> rtnList = null;

      Unit unit = GetChannel(GlobalValue.RecordingServerUuid);
      if (unit != null)
      {
        List<Unit> subRsList = new List<Unit>();
        GetSubChannels(unit.Uuid, ref subRsList);
        rtnList = subRsList.FindAll(delegate (Unit obj)
        {
          return (obj.ChannelType == CHANNEL_TYPE.CAMERA);
        });
      }
      return rtnList;
    }

    public List<Unit> GetAllActivatedRSCameras()
    {
      List<Unit> rtnList = null;
      Unit unit = GetChannel(GlobalValue.RecordingServerUuid);
      if (unit != null)
      {
        List<Unit> subRsList = new List<Unit>();
        GetSubChannels(unit.Uuid, ref subRsList);
        rtnList = subRsList.FindAll(delegate (Unit obj)
        {
          // A camera is kept unless its Capability has all bits of DEACTIVATE set or all bits of
          // LICENSE_DEACTIVATE set; either flag alone excludes it.
          return (obj.ChannelType == CHANNEL_TYPE.CAMERA && ((obj.Capability & ENTITY_CAPABILITY.DEACTIVATE) != ENTITY_CAPABILITY.DEACTIVATE) && ((obj.Capability & ENTITY_CAPABILITY.LICENSE_DEACTIVATE) != ENTITY_CAPABILITY.LICENSE_DEACTIVATE));
        });
      }

      return rtnList;
    }

    /// <summary>
    /// Returns NONE when no unit is stored under GlobalValue.RecordingServerUuid.
    /// </summary>
    public ENTITY_STATUS GetRSStatus()
    {
      Unit rsUnit = GetChannel(GlobalValue.RecordingServerUuid);
      if (rsUnit != null)
      {
        return rsUnit.Status;
      }
      return ENTITY_STATUS.NONE;
    }
    #endregion external device

    #region get Channels
    // get All Channel
    public int GetAllChannelCount()
    {
      // Returns zero when the base list is null, and otherwise the count of all stored units.
      List<Unit> lstChannel = GetAllChannelList();
      if (lstChannel != null)
      {
        return lstChannel.Count;
      }
      return 0;
    }

    // get RNS Channels
    public List<Unit> GetAllRSChannels()
    {
      // Takes the first recorder of type RECORDING_SERVER and returns its sub-channels, or an
      // empty list rather than null when there is none. The recorder is found by type here,
      // whereas GetFailoverCameras and the RS camera methods go through
      // GlobalValue.RecordingServerUuid.
      List<Unit> rnsList = GetChannelList(CHANNEL_TYPE.RECORDER_SERVER);
      List<Unit> allList = new List<Unit>();

      if (rnsList != null)
      {
        Unit item = rnsList.Find(delegate (Unit obj)
        {
          return ((Recorder)obj).RecorderType == RECORDER_TYPE.RECORDING_SERVER;
        });
        if (item != null)
        {
          GetSubChannels(item.Uuid, ref allList);
        }
      }
      return allList;
    }

    /// <summary>
    /// Returns the cameras under GlobalValue.RecordingServerUuid that isActiveUnit treats as
    /// inactive, that is, neither ACTIVE nor FAILBACK_PENDING.
    /// </summary>
    public List<Unit> GetFailoverCameras()
    {
      List<Unit> allCameras = new List<Unit>();
      List<Unit> failoverCameras;

      GetSubChannels(GlobalValue.RecordingServerUuid, ref allCameras);

      failoverCameras = allCameras.FindAll(delegate (Unit obj)
      {
        return ((isActiveUnit(obj.FailoverStatus) == false) && (obj.ChannelType == CHANNEL_TYPE.CAMERA));
      });

      return failoverCameras;
    }

    /// <summary>
    /// Returns the recorders that isActiveUnit treats as inactive; the result is null only when
    /// GetAllRecorderList failed.
    /// </summary>
    public List<Unit> GetFailoverRecorder()
    {
      List<Unit> allRecorders = GetAllRecorderList();
      if (allRecorders != null)
      {
        return allRecorders.FindAll(delegate (Unit obj)
        {
          return (isActiveUnit(obj.FailoverStatus) == false);
        });
      }
      return null;
    }

    /// <summary>
    /// Returns recorder units of one RecorderType. Any exception during the scan, such as a
    /// RECORDER_SERVER unit that is not a Recorder, is written to Trace and turns the result into
    /// null, so callers must treat null as failure.
    /// </summary>
    public List<Unit> GetRecorderList(RECORDER_TYPE nRecorderType)
    {
      List<Unit> rtnList = null;
      try
      {
        lock (m_lstChannel)
        {
          rtnList = m_lstChannel
                        .Where(kv =>
                               kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.RECORDER_SERVER &&
                               ((Recorder)kv.Value.m_Unit).RecorderType == nRecorderType)
                        .Select(kv => kv.Value.m_Unit)
                        .ToList();
        }
      }
      catch (System.Exception ex)
      {
        Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetRecorderList(type({0})) : {1}", nRecorderType, ex.Message) );
        return null;
      }
      return rtnList;
    }

    /// <summary>
    /// Returns all units with ChannelType RECORDER_SERVER, or null after an exception, which is
    /// traced.
    /// </summary>
    public List<Unit> GetAllRecorderList()
    {

      List<Unit> result = null;
      try
      {
        lock (m_lstChannel)
        {
          result = m_lstChannel
                    .Where(kv => kv.Value.m_Unit.ChannelType == CHANNEL_TYPE.RECORDER_SERVER)
                    .Select(kv => kv.Value.m_Unit).ToList();
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(string.Format("[EXCEPTION] DataCenter.GetAllRecorderList() : {0}", ex.Message) );
        return null;
      }
      return result;
    }

    /// <summary>
    /// Reports whether a camera with this MAC sits under the recording server, and through
    /// bFailoverUnit whether that camera is not ACTIVE. Example: a FAILBACK_PENDING match returns
    /// true with bFailoverUnit true, although isActiveUnit treats that status as active.
    /// </summary>
    public bool DuplicataCamera(string strMacAddress, out bool bFailoverUnit) {
      bFailoverUnit = false;

      List<Unit> rnsChannels = new List<Unit>();
      GetSubChannels(GlobalValue.RecordingServerUuid, ref rnsChannels, CHANNEL_TYPE.CAMERA);

      Unit findChannel = null;
      if (rnsChannels != null) {
        findChannel = rnsChannels.Find(delegate (Unit obj) {
          return (((Camera)obj).NetInfo.m_strMacAddress == strMacAddress);
        });

        if (findChannel != null) {
          // Convert.ToBoolean gives false for 0 and true for any other int, so bFailoverUnit is
          // true exactly when the status differs from ACTIVE.
          bFailoverUnit = Convert.ToBoolean((int)findChannel.FailoverStatus == (int)(FAILOVER_STATUS.ACTIVE) ? 0 : 1);
          return true;
        }

        return false;
      }

      return false;
    }

    /// <summary>
    /// Returns true when a unit whose runtime type is exactly Recorder, directly under the media
    /// gateway, has this MAC; the GetType() equality leaves out subclasses of Recorder.
    /// </summary>
    public bool DuplicateRecorder(string strMacAddress) {
      List<Unit> mcsChannels = null;

      lock (m_lstChannel) {

        mcsChannels = m_lstChannel
                    .Where(kv =>
                           kv.Value.m_Unit.GetType() == typeof(Recorder) &&
                           kv.Value.m_Unit.ParentUuid == GlobalValue.MediaGatewayUuid)
                    .Select(kv => kv.Value.m_Unit).ToList();
      }

      if (mcsChannels != null) {
        Unit findChannel = mcsChannels.Find(delegate (Unit obj) {
           return (((Recorder)(obj)).NetInfo.m_strMacAddress == strMacAddress);
        });

        if (findChannel != null) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Used as a Sort comparison by CreateTime ascending: it returns 1 when u1 was created later
    /// and -1 otherwise, including when the times are equal.
    /// </summary>
    public int channelCompareForSorting(BaseChannel u1, BaseChannel u2)
    {
      if (u1.CreateTime > u2.CreateTime)
      {
        return 1;
      }
      else
      {
        return -1;
      }
    }

    /// <summary>
    /// The same ordering for plain Unit values, so a List&lt;Unit&gt; can be sorted by creation
    /// time.
    /// </summary>
    public int channelCompareForSorting(Unit u1, Unit u2)
    {
      if (u1.CreateTime > u2.CreateTime)
      {
        return 1;
      }
      else
      {
        return -1;
      }
    }

    public bool IsDuplicatedCamera(string macAddress) {
      // 1. 카메라는 MAC를 기준으로 중복 처리를 한다.
      // 2. 하나의 RNS내에서 카메라의 MAC중복을 검사한다.
      bool bFind = false;

      List<Unit> subChannels = new List<Unit>();
      // Every unit under GlobalValue.RecordingServerUuid is scanned for a camera with this MAC,
      // and an empty MAC is compared like any other value.
      inst().GetSubChannels(GlobalValue.RecordingServerUuid, ref subChannels);

      if ((subChannels != null) && (subChannels.Count > 0)) {
        bFind = subChannels.Exists(delegate (Unit obj) {
          return ((obj.ChannelType == CHANNEL_TYPE.CAMERA) && (((Camera)(obj)).NetInfo.m_strMacAddress == macAddress) );
        });
      }

      return bFind;
    }

    public bool IsDuplicatedRecorder(string macAddress) {
      // An empty or null MAC is never reported as a duplicate.
      if (string.IsNullOrEmpty(macAddress)) return false;
    
      // 1. RNS는 MAC를 기준으로 중복 처리를 한다.
      bool bFind = false;

      List<Unit> allRecorders = inst().GetAllRecorderList();
      if ((allRecorders != null) && (allRecorders.Count > 0)) {
        // Checks every recorder from GetAllRecorderList, whatever its type or parent, whereas
        // DuplicateRecorder looks only at exact Recorder objects under the media gateway.
        bFind = allRecorders.Exists(delegate (Unit obj) {
          return ((obj.ChannelType == CHANNEL_TYPE.RECORDER_SERVER) && ((((BaseComponent)(obj)).NetInfo.m_strMacAddress == macAddress) ));
        });
      }

      return bFind;
    }

    /// <summary>
    /// ACTIVE and FAILBACK_PENDING both count as active, and every other failover status counts as
    /// inactive; comparing the int values gives the same result as comparing the enum values.
    /// </summary>
    public static bool isActiveUnit(FAILOVER_STATUS failoverStatus) {
      if (((int)(failoverStatus)== (int)(FAILOVER_STATUS.ACTIVE)) ||
          ((int)(failoverStatus) == (int)(FAILOVER_STATUS.FAILBACK_PENDING))) {
        return true;
      }

      return false;
    }

    /// <summary>
    /// This method gets a list of FAILOVER.ACTIVE channels
    /// and FAILOVER_STATUS.FAILBACK_PENDING channels.
    /// Others are not included in the result list.
    /// </summary>
    /// <param name="lstChannel"></param>
    /// <returns></returns>
    public static List<BaseChannel> getActiveChannels(ref List<BaseChannel> lstChannel) {
      // Keeps channels whose failover chain is active. Channels directly under the recording
      // server are checked one by one, while channels under any other parent are kept or dropped
      // as a group by that parent's status. Example: a parent that is FAILBACK_PENDING keeps all
      // its channels, and a parent that is not stored drops them all.
      List<BaseChannel> rtnList = new List<BaseChannel>();
      // Grouping by ParentUuid lets each parent be looked up once, and the groups follow the order
      // in which each parent first appears in the input.
      var stndGrp = lstChannel.GroupBy(unit => unit.ParentUuid).ToList();
      if (stndGrp != null) {
        foreach (var igu in stndGrp) {
          if (igu.Key == RENSATO.SSM.MediaServer.Library.DataCenter.GlobalValue.RecordingServerUuid) {
            foreach (BaseChannel item in igu) {
              if (isActiveUnit(item.FailoverStatus)) {
                rtnList.Add(item);
              }
            }
          } else {
            // inst() is this same singleton, so the static method reads the shared store through
            // it.
            Unit stndUnit = inst().GetChannel(igu.Key);
            if ((stndUnit != null) && isActiveUnit(stndUnit.FailoverStatus)) {
              foreach (BaseChannel item in igu) {
                rtnList.Add(item);
              }
            }
          }
        }// end for
      }// end if
      return rtnList;
    }
    #endregion get Channels
  }
}
