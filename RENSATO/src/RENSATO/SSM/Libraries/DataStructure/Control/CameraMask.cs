/*
 * Holds camera mask shapes as a command object: CameraMask keeps a list of MaskRect entries, and
 * each entry pairs a reference Size with a list of integer Points. Every field is tagged for the
 * InstantTranscodingCreateSession message type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using static RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MaskRect
    {
        [MessageDistributor(InstantTranscodingCreateSession)]
        public Size sizeOrg;

        [MessageDistributor(InstantTranscodingCreateSession)]
        public List<Point> m_lstPoints = new List<Point>();
    }

    [Serializable]
    public class CameraMask : BaseObject
    {
        [MessageDistributor(InstantTranscodingCreateSession)]
        public List<MaskRect> m_ltMask = new List<MaskRect>();
        
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the copy and the original share the same
        /// m_ltMask list and the same MaskRect objects.
        /// </summary>
        public CameraMask Copy()
        {
            return (CameraMask)MemberwiseClone();
        }

        public CameraMask() : base(ObjectType.COMMAND)
        { }
    }
}
