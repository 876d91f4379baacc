/*
 * Maps between the library's unit objects and the web-service stub models. A SunapiServer goes out
 * as a ServerStubModel, while server, recorder and channel stubs come back as TransactionServer,
 * Recorder, Camera, Sensor, Relay and Epos units. Each inbound converter first builds the unit
 * from parsed guids. It then copies the shared fields through ReadBaseUnit (channels through
 * ReadChannel, which calls it) and finally sets its own fields. Missing strings become empty
 * strings and unparsable guids become Guid.Empty, so a null or malformed string field does not
 * stop a conversion. Nested network and time-zone models are converted only when present.
 */
using System;
using System.Globalization;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Services.DataService.WebService;

namespace Services.DataService
{
    /// <summary>
    /// Converters of the System Manager's server/component/channel models that DataService and
    /// WebServiceManager call; they read the fields the ConvertBaseUnit overloads write.
    /// </summary>
    public partial class ObjectConverter
    {
        public static ServerStubModel convert(SunapiServer sunapiServer)
        {
            ServerStubModel server = new ServerStubModel();
            // The shared fields come from ConvertBaseUnit, which takes server by ref; the
            // assignments after it set the server-specific fields on whatever instance it leaves
            // in server.
            ConvertBaseUnit(ref server, sunapiServer);
            // Guid.ToString gives the default hyphenated form, which ParseGuid on the way back
            // accepts.
            server.domainGuid = sunapiServer.SystemUuid.ToString();
            server.serverPort = sunapiServer.ServerPort;
            server.serverSslPort = sunapiServer.ServerSslPort;
            // NetInfo is optional; without it networkInfo keeps its default.
            if (sunapiServer.NetInfo != null) server.networkInfo = ConvertNetworkInfo(sunapiServer.NetInfo);
            return server;
        }

        public static TransactionServer convertTS(ServerStubModel server)
        {
            // Missing or malformed guid strings become Guid.Empty instead of throwing, so a bad id
            // yields a unit with an empty guid rather than a failed conversion.
            TransactionServer ts = new TransactionServer(ParseGuid(server.guid), ParseGuid(server.parentGuid));
            ReadBaseUnit(ts, server);
            ts.SystemUuid = ParseGuid(server.domainGuid);
            if (server.networkInfo != null) ts.NetInfo = ConvertNetworkInfo(server.networkInfo);
            // Only nested models that are present are converted; the unit keeps its own defaults
            // otherwise.
            if (server.timeZone != null) ts.m_TimeZone = ConvertTimeZoneInfo(server.timeZone);
            ts.CreateTime = server.createTime;
            return ts;
        }

        public static Recorder ConvertRecorder(ComponentStubModel component)
        {
            // recorderType is cast straight to RECORDER_TYPE, so an unknown number passes through
            // unchanged instead of failing.
            Recorder recorder = new Recorder(ParseGuid(component.guid), ParseGuid(component.parentGuid), (RECORDER_TYPE)component.recorderType);
            ReadBaseUnit(recorder, component);
            recorder.SystemUuid = ParseGuid(component.domainGuid);
            if (component.networkInfo != null) recorder.NetInfo = ConvertNetworkInfo(component.networkInfo);
            if (component.timeZone != null) recorder.m_TimeZone = ConvertTimeZoneInfo(component.timeZone);
            recorder.UserAuthorityKey = component.userAuthorityKey ?? "";
            recorder.Configurable = component.configurable;
            recorder.CreateTime = component.createTime;
            return recorder;
        }

        public static Camera convertCamera(ChannelStubModel channel)
        {
            // ReadChannel returns the same Camera it was given after filling the base and channel
            // fields, so the camera-specific fields below are added on top of them.
            Camera camera = ReadChannel(new Camera(ParseGuid(channel.guid), ParseGuid(channel.parentGuid)), channel);
            camera.PtzCapEx = channel.ptzCap;
            camera.m_bVideoOn = channel.videoOn;
            camera.m_bAudioOn = channel.audioOn;
            camera.m_bCovert = channel.covert;
            camera.m_fAngle = channel.angle;
            camera.m_nLensType = (uint)channel.lensType;
            camera.m_strShortCut = channel.shortCut ?? "";
            // Each profile number is cast to ushort, so a value above 65535 wraps; without a
            // profile object the profile entries are left untouched.
            if (channel.profile != null)
            {
                camera.m_lstProfile[PROFILE_TYPE.HIGH] = (ushort)channel.profile.high;
                camera.m_lstProfile[PROFILE_TYPE.MEDIUM] = (ushort)channel.profile.medium;
                camera.m_lstProfile[PROFILE_TYPE.LOW] = (ushort)channel.profile.low;
                camera.m_lstProfile[PROFILE_TYPE.RECORD] = (ushort)channel.profile.record;
                camera.m_lstProfile[PROFILE_TYPE.RECORD_EVENT] = (ushort)channel.profile.recordEvent;
            }
            return camera;
        }

        public static Sensor convertSensor(ChannelStubModel channel)
        {
            // Sensor, Relay and Epos carry nothing beyond the base and channel fields.
            return ReadChannel(new Sensor(ParseGuid(channel.guid), ParseGuid(channel.parentGuid)), channel);
        }

        public static Relay convertRelay(ChannelStubModel channel)
        {
            return ReadChannel(new Relay(ParseGuid(channel.guid), ParseGuid(channel.parentGuid)), channel);
        }

        public static Epos convertEpos(ChannelStubModel channel)
        {
            return ReadChannel(new Epos(ParseGuid(channel.guid), ParseGuid(channel.parentGuid)), channel);
        }

        /// <summary>
        /// Generic over BaseChannel, so each converter gets its concrete type back without a cast.
        /// </summary>
        private static T ReadChannel<T>(T unit, ChannelStubModel channel) where T : BaseChannel
        {
            ReadBaseUnit(unit, channel);
            unit.deviceID = channel.deviceId ?? "";
            // channelIndex is copied as-is into Number, with no shift between numbering bases.
            unit.Number = channel.channelIndex;
            unit.CreateTime = channel.createTime;
            return unit;
        }

        /// <summary>The BaseUnit fields of the models; the unit keeps the channel type its constructor gave it.</summary>
        private static void ReadBaseUnit(BaseUnit unit, BaseUnitStubModel model)
        {
            unit.Name = model.name ?? "";
            unit.Name2 = model.name2 ?? "";
            unit.Description = model.description ?? "";
            unit.Order = (ulong)model.ordering;
            unit.PeerAddress = model.peerAddress ?? "";
            unit.Disable = model.disable;
            unit.Extension = model.extension;
            ulong capability;
            // Capabilities arrive as hex text without a 0x prefix, which HexNumber does not
            // accept; for example "1A" gives 26. Null or unparsable text leaves the unit's
            // Capability as it was.
            if (ulong.TryParse(model.capability, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out capability))
                unit.Capability = (ENTITY_CAPABILITY)capability;
            // The out variable is reused, but a failed second parse does not touch Capability2.
            if (ulong.TryParse(model.capability2, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out capability))
                unit.Capability2 = (ENTITY_CAPABILITY2)capability;
            // Plain casts keep unknown numbers instead of rejecting them.
            unit.FailoverStatus = (FAILOVER_STATUS)model.failOverStatus;
            unit.FailOverParentGuid = ParseGuid(model.failOverParentGUID);
        }

        /// <summary>
        /// The server's type numbers (UNIT_TYPE) as the library's channel types (CHANNEL_TYPE, one bit per kind);
        /// other numbers are cast unchanged.
        /// </summary>
        public static CHANNEL_TYPE ConvertChannelType(long unitType)
        {
            // The cast to UNIT_TYPE only selects a case. An unlisted value such as USER or
            // USER_GROUP falls to default and is cast to CHANNEL_TYPE with its number unchanged,
            // so the result need not match any named CHANNEL_TYPE.
            switch ((UNIT_TYPE)unitType)
            {
                case UNIT_TYPE.MGMT_SERVER: return CHANNEL_TYPE.MANAGEMENT_SERVER;
                case UNIT_TYPE.SITE: return CHANNEL_TYPE.SITE;
                case UNIT_TYPE.MEDIA_GATEWAY: return CHANNEL_TYPE.MEDIA_GATEWAY;
                case UNIT_TYPE.CAMERA: return CHANNEL_TYPE.CAMERA;
                case UNIT_TYPE.EPOS: return CHANNEL_TYPE.POS;
                case UNIT_TYPE.TRANSACTION_SERVER: return CHANNEL_TYPE.TRANSACTION_SERVER;
                case UNIT_TYPE.EXTERNAL_COMPONENT_SERVER: return CHANNEL_TYPE.EXTERNAL_COMPONENT_SERVER;
                case UNIT_TYPE.RECORDER: return CHANNEL_TYPE.RECORDER_SERVER;
                case UNIT_TYPE.RELAY: return CHANNEL_TYPE.RELAY;
                case UNIT_TYPE.SENSOR: return CHANNEL_TYPE.SENSOR;
                default: return (CHANNEL_TYPE)unitType;
            }
        }

        private static Guid ParseGuid(string guid)
        {
            Guid result;
            // Null, empty or malformed text yields Guid.Empty; the usual formats, with or without
            // hyphens or braces, parse.
            return Guid.TryParse(guid, out result) ? result : Guid.Empty;
        }

        private static NetworkInfoStubModel ConvertNetworkInfo(NetworkInfo netInfo)
        {
            // Descriptive fields are copied one to one. Addresses and ports are looked up per
            // ADDRESS_TYPE into separate address and port sub-models.
            NetworkInfoStubModel model = new NetworkInfoStubModel();
            model.vendorName = netInfo.m_strVendorName;
            model.modelType = netInfo.m_strModelType;
            model.modelName = netInfo.m_strModelName;
            model.version = netInfo.m_strVersion;
            model.macAddress = netInfo.m_strMacAddress;
            // Enum values are widened to long for the stub model.
            model.addressType = (long)netInfo.m_nConnectType;
            model.addressList = new AddressStubModel
            {
                tcp = netInfo.GetAddress(ADDRESS_TYPE.TCP_ADDR),
                wan = netInfo.GetAddress(ADDRESS_TYPE.WAN_ADDR),
                http = netInfo.GetAddress(ADDRESS_TYPE.HTTP_ADDR),
                https = netInfo.GetAddress(ADDRESS_TYPE.HTTPS_ADDR),
                rtsp = netInfo.GetAddress(ADDRESS_TYPE.RTSP_ADDR),
            };
            model.portList = new PortStubModel
            {
                tcpPort = netInfo.GetPort(ADDRESS_TYPE.TCP_ADDR),
                wanPort = netInfo.GetPort(ADDRESS_TYPE.WAN_ADDR),
                httpPort = netInfo.GetPort(ADDRESS_TYPE.HTTP_ADDR),
                httpsPort = netInfo.GetPort(ADDRESS_TYPE.HTTPS_ADDR),
                rtspPort = netInfo.GetPort(ADDRESS_TYPE.RTSP_ADDR),
            };
            model.ddnsID = netInfo.m_strDdnsID;
            // The user id goes into the model through StrongPW.EncryptUserID, not as stored in
            // NetInfo.
            model.id = StrongPW.EncryptUserID(netInfo.m_strID);
            model.password = netInfo.m_strPassword;
            model.devProtocolType = (long)netInfo.m_nDevProtocolType;
            model.medProtocolType = (long)netInfo.m_nMedProtocolType;
            return model;
        }

        /// <summary>Bias in minutes as the server sends it; the DST rule texts are not parsed.</summary>
        private static TimeZoneInfo2 ConvertTimeZoneInfo(TimeZoneStubModel timeZone)
        {
            // A fresh struct leaves every other field at its default, so only Bias differs; for
            // example a bias of -540 goes in as -540 with no sign change.
            TimeZoneInfo2.TIME_ZONE_INFORMATION tzInfo = new TimeZoneInfo2.TIME_ZONE_INFORMATION();
            tzInfo.Bias = (int)timeZone.bias;
            return new TimeZoneInfo2(tzInfo);
        }
    }
}
