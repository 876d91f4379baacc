/*
 * Translates in both directions between the in-memory configuration objects (Domain, ClientConfig,
 * GISServerInfo, User, UserGroup, Site, BaseUnit and MediaGateway) and the flat stub models used
 * by the web service layer. Outgoing methods copy fields and turn identifiers into strings,
 * booleans into 0/1 and capability flags into hex text. They also turn login IDs, and passwords
 * not yet encrypted, into their encrypted forms. Incoming methods parse those strings back,
 * replace null text with empty strings and turn missing identifiers into Guid.Empty. The
 * management-server pair writes disabled settings as zero on the way out and, on the way in, reads
 * zero as disabled while storing fallback values. Every method is static and no state is shared
 * between calls.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using Services.DataService.WebService;
using System;
using System.Globalization;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        /// <summary>
        /// Builds the management-server stub from three sources: the domain settings, the client
        /// login settings and the GIS license key. All three arguments are dereferenced without
        /// checks, so each must be supplied.
        /// </summary>
        public static DomainStubModel convert(Domain mgmtServer, ClientConfig clientConfig, GISServerInfo gisServerInfo)
        {
            DomainStubModel mgmtModel = new DomainStubModel();

            mgmtModel.guid = mgmtServer.Uuid.ToString();
            mgmtModel.parentGuid = mgmtServer.ParentUuid.ToString();
            // The channel type is sent as its numeric value.
            mgmtModel.type = (uint)mgmtServer.ChannelType;
            mgmtModel.name = mgmtServer.Name;
            mgmtModel.description = mgmtServer.Description;
            mgmtModel.eventDiscardDuration = mgmtServer.m_nEventDiscardDuration;
            mgmtModel.logExpireDay = mgmtServer.m_nLogExpireDay;
            mgmtModel.usePriorityColor = mgmtServer.m_bUsePriorityColorDisplayForEvent;
            mgmtModel.ntpHostName = mgmtServer.m_strNTPHostName;
            mgmtModel.ntpServerEnabled = mgmtServer.m_bNTPServerEnabled;
            mgmtModel.ntpEnabled = mgmtServer.m_bUseNTPEnabled;
            mgmtModel.ntpSyncInterval = mgmtServer.m_nNTPSyncInterval;
            // A disabled password expiry is sent as a period of 0, which converterManagementServer
            // reads back as expiry off. For example, m_bExpirePassword false with 90 days stored
            // sends 0.
            if(mgmtServer.m_bExpirePassword)
            {
                mgmtModel.passwordChangePeriod = mgmtServer.m_nExpirePasswordDay;
            }
            else
            {
                mgmtModel.passwordChangePeriod = 0;
            }
            // The notify period passes through unchanged; a value of 0 is sent as 0.
            if (mgmtServer.m_nNotifyPasswordChangePeriod != 0)
            {
                mgmtModel.notifyPasswordChangePeriod = mgmtServer.m_nNotifyPasswordChangePeriod;
            }
            else
            {
                mgmtModel.notifyPasswordChangePeriod = 0;
            }

            // The boolean travels as an integer: 1 for true and 0 for false.
            mgmtModel.keepDeviceEvent = (clientConfig.m_bKeepDeviceEvent == true) ? 1 : 0;
            // With the login lock off, both the retry count and the lock time are sent as 0. The
            // reverse conversion treats that pair as lock off.
            if(clientConfig.m_bLoginLock)
            {
                mgmtModel.passwordMissCount = mgmtServer.m_nLogInFailCnt;
                mgmtModel.lockMaintainTime = clientConfig.m_nLogInLockTime;
            }
            else
            {
                mgmtModel.passwordMissCount = 0;
                mgmtModel.lockMaintainTime = 0;
            }

            mgmtModel.googleLicenseKey = gisServerInfo.m_strLicense;

            return mgmtModel;
        }
        /// <summary>
        /// Rebuilds domain, client and GIS settings from a stub. Each ref argument is replaced by a
        /// freshly constructed object, so whatever the caller passed in is discarded, and fields
        /// the stub does not carry keep their constructor defaults.
        /// </summary>
        public static void converterManagementServer(DomainStubModel mgmtModel, ref Domain mgmtServer, ref ClientConfig clientConfig, ref GISServerInfo gisServer)
        {
            mgmtServer = new Domain(Guid.Empty, Guid.Empty);
            clientConfig = new ClientConfig(Guid.Empty, Guid.Empty);
            gisServer = new GISServerInfo();

            // A null or empty guid string becomes Guid.Empty; any other text must be a valid GUID
            // or the Guid constructor throws.
            mgmtServer.Uuid = ((mgmtModel.guid != null) && (mgmtModel.guid != "")) ? new Guid(mgmtModel.guid) : Guid.Empty;
            // For the parent, the text "0" is also read as no parent.
            mgmtServer.ParentUuid = ((mgmtModel.parentGuid != null) && (mgmtModel.parentGuid != "" && mgmtModel.parentGuid != "0")) ? new Guid(mgmtModel.parentGuid) : Guid.Empty;
            mgmtServer.Name = (mgmtModel.name != null) ? mgmtModel.name : "";
            mgmtServer.Description = (mgmtModel.description != null) ? mgmtModel.description : "";
            mgmtServer.m_nEventDiscardDuration = (int)mgmtModel.eventDiscardDuration;
            mgmtServer.m_nLogExpireDay = (int)mgmtModel.logExpireDay;
            // These unchecked casts reinterpret the stub's numbers as the domain's unsigned
            // fields.
            mgmtServer.m_nLogInFailCnt = (uint)mgmtModel.passwordMissCount;
            mgmtServer.m_nExpirePasswordDay = (uint)mgmtModel.passwordChangePeriod;
            mgmtServer.m_nNotifyPasswordChangePeriod = (uint)mgmtModel.notifyPasswordChangePeriod;
            // This flag is assigned again by the expiry-day check further down, which reaches the
            // same value.
            mgmtServer.m_bExpirePassword = (mgmtServer.m_nExpirePasswordDay == 0) ? false : true;
            mgmtServer.m_bUsePriorityColorDisplayForEvent = mgmtModel.usePriorityColor;
            mgmtServer.m_bNTPServerEnabled = mgmtModel.ntpServerEnabled;
            mgmtServer.m_bUseNTPEnabled = mgmtModel.ntpEnabled;
            mgmtServer.m_nNTPSyncInterval = (int)mgmtModel.ntpSyncInterval;
            mgmtServer.m_strNTPHostName = mgmtModel.ntpHostName;
            mgmtServer.CreateTime = mgmtModel.createTime;
            mgmtServer.m_bPauseFailover = mgmtModel.pauseFailOver;
            mgmtServer.m_nrecognitionPolicy = mgmtModel.recognitionPolicy;
            mgmtServer.m_buseParkingCar = mgmtModel.useParkingCar;
            mgmtServer.version = mgmtModel.version;
            // NetInfo is reached through the Domain constructed above, so the SSL flag lands on
            // that new object.
            mgmtServer.NetInfo.m_bUseSSL = mgmtModel.sslUse;
            // Any nonzero value counts as true, mirroring the 1/0 encoding in convert.
            clientConfig.m_bKeepDeviceEvent = (mgmtModel.keepDeviceEvent == 0) ? false : true;
            clientConfig.m_nLogInLockTime = (uint)mgmtModel.lockMaintainTime;
            // A zero retry count together with a zero lock time is how convert encodes lock off.
            // In that case the lock is disabled, but 3 retries and 30 are stored, so a later
            // enable starts from those numbers rather than from 0. Example: 0 and 0 give lock
            // false with 3 and 30; 5 and 0 give lock true with 5 and 0.
            if (mgmtServer.m_nLogInFailCnt == 0 && clientConfig.m_nLogInLockTime == 0)
            {
                clientConfig.m_bLoginLock = false;
                mgmtServer.m_nLogInFailCnt = 3;
                clientConfig.m_nLogInLockTime = 30;
            }
            else
            {
                clientConfig.m_bLoginLock = true;
            }

            // Expiry follows the same pattern: a period of 0 means off and stores 30 days. For
            // example, 0 gives false with 30 days, while 60 gives true with 60 days.
            if (mgmtServer.m_nExpirePasswordDay == 0)
            {
                mgmtServer.m_bExpirePassword = false;
                mgmtServer.m_nExpirePasswordDay = 30;
            }
            else
            {
                mgmtServer.m_bExpirePassword = true;
            }
            // The license key is copied as is, null included.
            gisServer.m_strLicense = mgmtModel.googleLicenseKey;
        }
        /// <summary>
        /// Builds the older user stub. The login name goes through StrongPW.EncryptUserID, and the
        /// password always leaves in encrypted form.
        /// </summary>
        public static UserStubModel convert(User user)
        {
            UserStubModel userModel = new UserStubModel();
            userModel.UID = user.Uuid.ToString();
            userModel.ParentUID = user.ParentUuid.ToString();
            userModel.Address = user.m_strAddress;
            userModel.Description = user.Description;
            userModel.Email = user.m_strEmail;
            userModel.Name = StrongPW.EncryptUserID(user.Name);

            // 암호화
            if (user.m_bEncryption == true)
                userModel.Password = user.m_strPassword;
            else
            {
                // A password not yet encrypted is encrypted here and rendered as hex.
                // BitConverter.ToString turns the bytes {0x1F, 0xA0} into "1F-A0", and the dash
                // removal below leaves "1FA0".
                StrongPW strongPW = new StrongPW();
                byte[] encryptedPW = strongPW.EncryptPW(user.m_strPassword);
                string plainPW = BitConverter.ToString(encryptedPW);

                plainPW = plainPW.Replace("-", "");
                userModel.Password = plainPW;
            }
            
            userModel.Phone = user.m_strPhone;
            userModel.UserName = user.m_strUserName; // 사용자 API용
            // Permission, user type and config type go out as their numeric enum values.
            userModel.Permission = (uint)user.m_nPermission;
            userModel.UserType = (int)user.m_userType;
            userModel.Type = (uint)user.ConfigType;

            return userModel;
        }

		/// <summary>
		/// Does the same as convert(User) for the V3 stub, whose field names differ: uuid carries
		/// the user's Uuid and userId carries the encrypted login name.
		/// </summary>
		public static UserStubModelV3 convertV3(User user)
		{
			UserStubModelV3 userModel = new UserStubModelV3();
			userModel.uuid = user.Uuid.ToString();
			userModel.parentGuid = user.ParentUuid.ToString();
			userModel.address = user.m_strAddress;
			userModel.description = user.Description;
			userModel.email = user.m_strEmail;
			userModel.userId = StrongPW.EncryptUserID(user.Name);

			// 암호화
			if (user.m_bEncryption == true)
				userModel.password = user.m_strPassword;
			else
			{
				// Uses the same encrypt-then-hex path as convert(User); for example, bytes {0x1F,
				// 0xA0} end up as "1FA0".
				StrongPW strongPW = new StrongPW();
				byte[] encryptedPW = strongPW.EncryptPW(user.m_strPassword);
				string plainPW = BitConverter.ToString(encryptedPW);

				plainPW = plainPW.Replace("-", "");
				userModel.password = plainPW;
			}

			userModel.phone = user.m_strPhone;
			// name carries the user name; the encrypted login ID goes in userId above.
			userModel.name = user.m_strUserName; // 사용자 API용
			userModel.permission = (uint)user.m_nPermission;
			userModel.userType = (int)user.m_userType;
			userModel.type = (uint)user.ConfigType;

			return userModel;
		}

		/// <summary>
		/// Reverses convert(User). Identifiers are parsed with Guid.Parse, null strings become
		/// empty, and the login name is passed through StrongPW.DecryptUserID.
		/// </summary>
		public static User ConvertUser(UserStubModel userModel)
        {
            User user = new User(Guid.Empty, Guid.Empty);
            user.Uuid = ((userModel.UID != null) && (userModel.UID != "")) ? System.Guid.Parse(userModel.UID) : Guid.Empty;
            user.ParentUuid = ((userModel.ParentUID != null) && (userModel.ParentUID != "")) ? System.Guid.Parse(userModel.ParentUID) : Guid.Empty;
            user.m_strAddress = (userModel.Address != null) ? userModel.Address : "";
            user.Description = (userModel.Description != null) ? userModel.Description : "";
            user.m_strEmail = (userModel.Email != null) ? userModel.Email : "";
            user.Name = StrongPW.DecryptUserID(userModel.Name);
            // The password text is kept exactly as received.
            user.m_strPassword = (userModel.Password != null) ? userModel.Password : "";
            // Marking the password as encrypted makes convert(User) send it back out unchanged
            // instead of encrypting it a second time.
            user.m_bEncryption = true;
            user.m_strPhone = (userModel.Phone != null) ? userModel.Phone : "";
            user.m_strUserName = (userModel.UserName != null) ? userModel.UserName : "";
            // The numbers are cast straight back to enums with no range check, so an unknown
            // number yields an enum value that has no named member.
            user.m_nPermission = (USER_CAP)userModel.Permission;
            user.m_userType = (USER_TYPE)userModel.UserType;

            return user;
        }
        /// <summary>
        /// Builds the group stub. Unlike users, the group name is sent as plain text.
        /// </summary>
        public static UserGroupStubModel convert(UserGroup userGroup)
        {
            UserGroupStubModel userGroupModel = new UserGroupStubModel();

            userGroupModel.UID = userGroup.Uuid.ToString();
            userGroupModel.ParentUID = userGroup.ParentUuid.ToString();
            userGroupModel.Description = userGroup.Description;
            userGroupModel.Name = userGroup.Name;
            userGroupModel.Permission = (uint)userGroup.m_nPermission;
            userGroupModel.GroupType = (int)userGroup.m_userGroupType;
            userGroupModel.Type = (uint)userGroup.ConfigType;

            return userGroupModel;
        }

        /// <summary>
        /// Reverses convert(UserGroup) with the same null handling: empty identifiers become
        /// Guid.Empty and null text becomes empty.
        /// </summary>
        public static UserGroup ConvertUserGroup(UserGroupStubModel userGroupModel)
        {
            UserGroup userGroup = new UserGroup(Guid.Empty, Guid.Empty);
            userGroup.Uuid = ((userGroupModel.UID != null) && (userGroupModel.UID != "")) ? System.Guid.Parse(userGroupModel.UID) : Guid.Empty;
            userGroup.ParentUuid = ((userGroupModel.ParentUID != null) && (userGroupModel.ParentUID != "")) ? System.Guid.Parse(userGroupModel.ParentUID) : Guid.Empty;
            userGroup.Description = (userGroupModel.Description != null) ? userGroupModel.Description : "";
            userGroup.Name = (userGroupModel.Name != null) ? userGroupModel.Name : "";
            userGroup.m_nPermission = (USER_CAP)userGroupModel.Permission;
            userGroup.m_userGroupType = (USER_GROUP_TYPE)userGroupModel.GroupType;

            return userGroup;
        }

        /// <summary>
        /// Builds the site stub. uuid repeats the guid string, and domainGuid comes from
        /// SystemGuid.
        /// </summary>
        public static SiteStubModel convert(Site site)
        {
            SiteStubModel siteModel = new SiteStubModel();
            siteModel.description = site.Description;
            siteModel.name = site.Name;
            siteModel.guid = site.Uuid.ToString();
            siteModel.parentGuid = site.ParentUuid.ToString();
            siteModel.type = (uint)site.ChannelType;
            siteModel.uuid = siteModel.guid;
            siteModel.domainGuid = site.SystemGuid.ToString();
            siteModel.createTime = site.CreateTime;

            return siteModel;
        }
        /// <summary>
        /// Reverses convert(Site). The site's identity is read from guid, and null or empty
        /// identifiers become Guid.Empty.
        /// </summary>
        public static Site ConvertSite(SiteStubModel siteModel)
        {
            Site site = new Site(Guid.Empty, Guid.Empty);
            site.Name = (siteModel.name != null) ? siteModel.name : "";
            site.Description = (siteModel.description != null) ? siteModel.description : "";
            site.Uuid = ((siteModel.guid != null) && (siteModel.guid != "")) ? new Guid(siteModel.guid) : Guid.Empty;
            site.ParentUuid = ((siteModel.parentGuid != null) && (siteModel.parentGuid != "")) ? new Guid(siteModel.parentGuid) : Guid.Empty;
            site.SystemGuid = ((siteModel.domainGuid != null) && (siteModel.domainGuid != "")) ? new Guid(siteModel.domainGuid) : Guid.Empty;
            // The ternary simply copies top.
            site.IsTopSite = (siteModel.top == false) ? false : true;
            site.CreateTime = siteModel.createTime;

            return site;
        }

        /// <summary>
        /// Copies the fields every BaseUnit shares into a server stub. The ConvertBaseUnit
        /// overloads differ only in the target stub type, except that the ChannelStubModel overload
        /// also copies Number.
        /// </summary>
        private static void ConvertBaseUnit(ref ServerStubModel server, BaseUnit baseunit)
        {
            server.guid = baseunit.Uuid.ToString();
            server.parentGuid = baseunit.ParentUuid.ToString();
            server.type = (uint)baseunit.ChannelType;
            server.name = baseunit.Name;
            server.name2 = baseunit.Name2;
            server.description = baseunit.Description;
            // Order is a ulong sent as a long. Because the casts here and in
            // convert(ServerStubModel) are unchecked, they keep the bit pattern, so values above
            // long.MaxValue come back unchanged.
            server.ordering = (long)baseunit.Order;
            server.peerAddress = baseunit.PeerAddress;
            server.disable = baseunit.Disable;
            server.extension = baseunit.Extension;
            server.externalId = baseunit.ExtUuid;
            // Capabilities are written as hexadecimal text with no prefix, which
            // convert(ServerStubModel) parses back with NumberStyles.HexNumber.
            server.capability = string.Format("{0:X}", baseunit.Capability);
            server.capability2 = string.Format("{0:X}", baseunit.Capability2);
            server.createTime = baseunit.CreateTime;
            server.failOverStatus = (int)baseunit.FailoverStatus;
            // Guid.Empty is sent as its all-zero string form.
            server.failOverParentGUID = baseunit.FailOverParentGuid.ToString();
        }
        private static void ConvertBaseUnit(ref ComponentStubModel component, BaseUnit baseunit)
        {
            component.guid = baseunit.Uuid.ToString();
            component.parentGuid = baseunit.ParentUuid.ToString();
            component.type = (uint)baseunit.ChannelType;
            component.name = baseunit.Name;
            component.name2 = baseunit.Name2;
            component.description = baseunit.Description;
            component.ordering = (long)baseunit.Order;
            component.peerAddress = baseunit.PeerAddress;
            component.disable = baseunit.Disable;
            component.extension = baseunit.Extension;
            component.externalId = baseunit.ExtUuid;
            component.capability = string.Format("{0:X}", baseunit.Capability);
            component.capability2 = string.Format("{0:X}", baseunit.Capability2);
            component.createTime = baseunit.CreateTime;
            component.failOverStatus = (int)baseunit.FailoverStatus;
            component.failOverParentGUID = baseunit.FailOverParentGuid.ToString();
        }
        /// <summary>
        /// Same copy as the server overload, plus the channel index.
        /// </summary>
        private static void ConvertBaseUnit(ref ChannelStubModel channel, BaseUnit baseunit)
        {
            channel.guid = baseunit.Uuid.ToString();
            channel.parentGuid = baseunit.ParentUuid.ToString();
            channel.type = (uint)baseunit.ChannelType;
            channel.name = baseunit.Name;
            channel.name2 = baseunit.Name2;
            channel.description = baseunit.Description;
            channel.ordering = (long)baseunit.Order;
            channel.peerAddress = baseunit.PeerAddress;
            channel.disable = baseunit.Disable;
            channel.extension = baseunit.Extension;
            channel.externalId = baseunit.ExtUuid;
            channel.capability = string.Format("{0:X}", baseunit.Capability);
            channel.capability2 = string.Format("{0:X}", baseunit.Capability2);
            channel.createTime = baseunit.CreateTime;
            channel.failOverStatus = (int)baseunit.FailoverStatus;
            channel.failOverParentGUID = baseunit.FailOverParentGuid.ToString();
            // Of these overloads, only the channel stub carries Number as channelIndex.
            channel.channelIndex = baseunit.Number;
        }

        private static void ConvertBaseUnit(ref SvmComponentStubModel component, BaseUnit baseunit)
        {
            component.guid = baseunit.Uuid.ToString();
            component.parentGuid = baseunit.ParentUuid.ToString();
            component.type = (uint)baseunit.ChannelType;
            component.name = baseunit.Name;
            component.name2 = baseunit.Name2;
            component.description = baseunit.Description;
            component.ordering = (long)baseunit.Order;
            component.peerAddress = baseunit.PeerAddress;
            component.disable = baseunit.Disable;
            component.extension = baseunit.Extension;
            component.externalId = baseunit.ExtUuid;
            component.capability = string.Format("{0:X}", baseunit.Capability);
            component.capability2 = string.Format("{0:X}", baseunit.Capability2);
            component.createTime = baseunit.CreateTime;
            component.failOverStatus = (int)baseunit.FailoverStatus;
            component.failOverParentGUID = baseunit.FailOverParentGuid.ToString();
        }
        private static void ConvertBaseUnit(ref SvmChannelStubModel channel, BaseUnit baseunit)
        {
            channel.guid = baseunit.Uuid.ToString();
            channel.parentGuid = baseunit.ParentUuid.ToString();
            channel.type = (uint)baseunit.ChannelType;
            channel.name = baseunit.Name;
            channel.name2 = baseunit.Name2;
            channel.description = baseunit.Description;
            channel.ordering = (long)baseunit.Order;
            channel.peerAddress = baseunit.PeerAddress;
            channel.disable = baseunit.Disable;
            channel.extension = baseunit.Extension;
            channel.externalId = baseunit.ExtUuid;
            channel.capability = string.Format("{0:X}", baseunit.Capability);
            channel.capability2 = string.Format("{0:X}", baseunit.Capability2);
            channel.createTime = baseunit.CreateTime;
            channel.failOverStatus = (int)baseunit.FailoverStatus;
            channel.failOverParentGUID = baseunit.FailOverParentGuid.ToString();
        }

		/// <summary>
		/// Builds a MediaGateway from a server stub: identity, failover, capabilities, network,
		/// time zone and transcoder settings. Optional parts are skipped when the stub lacks them.
		/// </summary>
		public static MediaGateway convert(ServerStubModel server)
        {
            MediaGateway smu = new MediaGateway(Guid.Empty, Guid.Empty);
            // Here the Guid fields fall back to Guid.Empty on null only.
            smu.Uuid = (server.guid != null) ? new Guid(server.guid) : Guid.Empty;
            // The parent comes from currentDomainGuid, while SystemUuid comes from domainGuid.
            smu.ParentUuid = (server.currentDomainGuid != null) ? new Guid(server.currentDomainGuid) : Guid.Empty;
            smu.SystemUuid = (server.domainGuid != null) ? new Guid(server.domainGuid) : Guid.Empty;
            // The type number is mapped through ConvertChannelType rather than cast directly.
            smu.ChannelType = ConvertChannelType(server.type);
            smu.Name = (server.name != null) ? server.name : "";
            smu.Name2 = (server.name2 != null) ? server.name2 : "";
            smu.Description = (server.description != null) ? server.description : "";
            smu.Order = (ulong)server.ordering;
            smu.PeerAddress = (server.peerAddress != null) ? server.peerAddress : "";
            smu.Disable = server.disable;
            smu.Extension = server.extension;
            smu.ExtUuid = (server.externalId != null) ? server.externalId : "";
            // A stub that reports Standby is stored as Master; every other status is cast straight
            // through.
            smu.FailoverStatus = (server.failOverStatus == (int)FAILOVER_STATUS.Standby) ? FAILOVER_STATUS.Master : (FAILOVER_STATUS)server.failOverStatus;
            smu.FailOverParentGuid = ((server.failOverParentGUID != null) && (server.failOverParentGUID != "")) ? System.Guid.Parse(server.failOverParentGUID): Guid.Empty;
            
            ulong capability = 0;
            // Text that is null or not valid hex leaves Capability at its constructor default. For
            // example, "1A" parses to 26.
            if (ulong.TryParse(server.capability, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out capability))
                smu.Capability =(ENTITY_CAPABILITY) capability;
            ulong capability2 = 0;
            // Capability2 follows the same rule: it is set only when the hex text parses.
            if (ulong.TryParse(server.capability2, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out capability2))
                smu.Capability2 = (ENTITY_CAPABILITY2) capability2;
            smu.CreateTime = server.createTime;

            // The network info and both server ports are set only when networkInfo is present;
            // otherwise the ports keep their constructor defaults.
            if (server.networkInfo != null)
            {
                smu.NetInfo = ConvertNetworkInfo(server.networkInfo);
                smu.ServerPort = (int)server.serverPort;
                smu.ServerSslPort = (int)server.serverSslPort;
            }
              
            if (server.timeZone != null)
            {
                smu.m_TimeZone = ConvertTimeZoneInfo(server.timeZone);
            }

            // The transcoder limits are narrowed to int by unchecked casts.
            smu.m_bUseTranscoder = server.transcoderEnable;
            smu.m_nMaxCpuUsage = (int)server.transcoderMaxCpuUsage;
            smu.m_nMaxMemoryUsage = (int)server.transcoderMaxMemoryUsage;
            smu.m_bTranscoderLicense = server.transcoderLicense;
            // This runs after ConvertNetworkInfo, so serverVersion overwrites any version taken
            // from networkInfo.
            smu.NetInfo.m_strVersion = server.serverVersion;

            smu.NetInfo.m_bUseDdns = server.useDdns;

            //녹화서버 FailOver "사용" 설정여부
            smu.UseFailOver = server.useFailOver;
         
            return smu;
        }

        /// <summary>
        /// Copies network settings, turning null strings into empty ones. Each address is set only
        /// if the stub provides it, while all five ports are set together whenever portList is
        /// present.
        /// </summary>
        private static NetworkInfo ConvertNetworkInfo(NetworkInfoStubModel netInfoModel)
        {
            NetworkInfo netInfo = new NetworkInfo();
            netInfo.m_strVendorName = (netInfoModel.vendorName != null) ? netInfoModel.vendorName : "";
            netInfo.m_strModelType = (netInfoModel.modelType != null) ? netInfoModel.modelType : "";
            netInfo.m_strModelName = (netInfoModel.modelName != null) ? netInfoModel.modelName : "";
            netInfo.m_strVersion = (netInfoModel.version != null) ? netInfoModel.version : "";
            netInfo.m_strMacAddress = (netInfoModel.macAddress != null) ? netInfoModel.macAddress : "";
            // addressType is cast straight to CONNECT_TYPE.
            netInfo.m_nConnectType = (CONNECT_TYPE)netInfoModel.addressType;
            
            if(netInfoModel.addressList != null)
            {
                if (netInfoModel.addressList.tcp != null)
                {
                    netInfo.SetAddress(ADDRESS_TYPE.TCP_ADDR, netInfoModel.addressList.tcp);
                }

                if (netInfoModel.addressList.wan != null)
                {
                    netInfo.SetAddress(ADDRESS_TYPE.WAN_ADDR, netInfoModel.addressList.wan);
                }

                if (netInfoModel.addressList.http != null)
                {
                    netInfo.SetAddress(ADDRESS_TYPE.HTTP_ADDR, netInfoModel.addressList.http);
                }

                if (netInfoModel.addressList.https != null)
                {
                    netInfo.SetAddress(ADDRESS_TYPE.HTTPS_ADDR, netInfoModel.addressList.https);
                }
                if (netInfoModel.addressList.rtsp != null)
                {
                    netInfo.SetAddress(ADDRESS_TYPE.RTSP_ADDR, netInfoModel.addressList.rtsp);
                }
            }

            if(netInfoModel.portList != null)
            {
                // Each port is narrowed to 16 bits by an unchecked cast before SetPort receives
                // it.
                netInfo.SetPort(ADDRESS_TYPE.TCP_ADDR, (UInt16)netInfoModel.portList.tcpPort);
                netInfo.SetPort(ADDRESS_TYPE.WAN_ADDR, (UInt16)netInfoModel.portList.wanPort);
                netInfo.SetPort(ADDRESS_TYPE.HTTP_ADDR, (UInt16)netInfoModel.portList.httpPort);
                netInfo.SetPort(ADDRESS_TYPE.HTTPS_ADDR, (UInt16)netInfoModel.portList.httpsPort);
                netInfo.SetPort(ADDRESS_TYPE.RTSP_ADDR, (UInt16)netInfoModel.portList.rtspPort);
            }

            netInfo.m_strDdnsID = (netInfoModel.ddnsID != null) ? netInfoModel.ddnsID : "";
            // The device ID goes through StrongPW.DecryptUserID, the same routine that decodes
            // user login names in ConvertUser.
            netInfo.m_strID = StrongPW.DecryptUserID(netInfoModel.id);
            // The password is stored as received, with null becoming empty.
            netInfo.m_strPassword = (netInfoModel.password != null) ? netInfoModel.password : "";
            // Both protocol numbers are cast to their enums without a range check.
            netInfo.m_nDevProtocolType = (DEVICE_PROTOCOL_TYPE)netInfoModel.devProtocolType;
            netInfo.m_nMedProtocolType = (MEDIA_PROTOCOL_TYPE)netInfoModel.medProtocolType;

            return netInfo;
        }
    }
}
