/*
 * Field-only message shapes with no behavior: MqDBUpdateMessage bundles identifiers, a numeric
 * object type, an operation code and a list of MqFailUnit entries, each pairing a Guid with its
 * object type, channel type, failover parent Guid and failover status.
 */
using System;
using System.Collections.Generic;

namespace DllSmClientMan
{
    public class MqDBUpdateMessage
    {
        public List<String> lstUuid;
        public List<int> lstType;
        public String uuid;
        public String parentUuid;                   //! 부모 장비 uuid(unit uuid)
        public UInt64 object_type;                //! 데이터 타입

        public UInt64 operation;                  //! DB 오퍼레이션 타입 (11 : CMS 로그인, 12 : DnMon 시작) 20.0.0

        public String requestUuid;

        /// <summary>
        /// No constructor sets any field, so this list and the other lists start as null and must
        /// be checked before use.
        /// </summary>
        public List<MqFailUnit> lstFailUnit;
    }

    public class MqFailUnit
    {
        public Guid uuid;
        public mediaserver.weldelor.objects.BaseObject.ObjectType dataType;
        public RENSATO.SSM.Libraries.DataStructure.CHANNEL_TYPE channelType;
        public Guid failoverParentUuid;
        public RENSATO.SSM.Libraries.DataStructure.FAILOVER_STATUS failoverStatus;
    }
}
