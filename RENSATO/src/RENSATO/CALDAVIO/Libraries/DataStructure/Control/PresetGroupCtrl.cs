/*
 * Groups a camera UUID, a list of PTZ preset indexes and a duration into one command object; these
 * fields carry no JSON or distributor attributes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class PresetGroupCtrl : mediaserver.weldelor.objects.BaseObject
    {
        // 장치 UUID
        public Guid m_CamUuid = Guid.Empty;

        // Preset Control
        // PTZ Preset Index List
        public List<int> m_lstPresetIdx = new List<int>();
        // PTZ Preset Duration
        public long m_nPresetDuration = 10L;
        /// <summary>
        /// A new object has Guid.Empty, no preset indexes and a duration of 10.
        /// </summary>
        public PresetGroupCtrl()
            : base(ObjectType.COMMAND)
        {

        }
    }
}
