/*
 * Gathers one event record into a command-typed BaseObject: ids, type, status, source fields,
 * result strings, a user id and three 64-bit times. Copy uses MemberwiseClone, so the copy points
 * at the same string instances, which cannot change in place.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class EventMsg : BaseObject
    {
        public uint m_nOperation;
        public string m_strLogID;
        public uint m_nType;
        public string m_strClassification;
        public uint m_nStatus;
        public uint m_nSourceType;
        public uint m_nSourceID;
        public uint m_nSourceParentID;
        public string m_strResultKeyword;
        public string m_strResultDescription;
        public UInt64 m_nOccurrenceTime;

        public UInt64 m_nDetectionTime;
        public UInt64 m_nConfirmTime;
        public string m_strUserId;

        public EventMsg Copy()
        {
            return (EventMsg)this.MemberwiseClone();
        }

        public EventMsg() : base(ObjectType.COMMAND)
        {
        }
    }
}
