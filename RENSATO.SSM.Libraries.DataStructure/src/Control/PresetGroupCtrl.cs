/*
 * Names a camera and an ordered list of preset indexes for a preset-group command, with a duration
 * that defaults to 10.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

using Cs = RENSATO.SSM.Libraries.Config.System;
using Vs = RENSATO.SSM.Libraries.Config.System.Vms;
using Vp = RENSATO.SSM.Libraries.Config.System.Vms.Parser;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PresetGroupCtrl : BaseCommand
    {
        public Guid m_CamUuid;
        /// <summary>
        /// Created empty. Indexes keep insertion order and may repeat.
        /// </summary>
        public List<int> m_lstPresetIdx = new List<int>();
        public int m_nPresetDuration = 10;
    }
}
