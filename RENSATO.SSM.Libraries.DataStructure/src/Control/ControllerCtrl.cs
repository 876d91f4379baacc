/*
 * Holds one controller command on top of BaseCommand, as plain public fields: its selectors,
 * flags, axis, jog and shuttle values, an index and an hour and minute. None of these fields carry
 * the JsonProperty or MessageDistributor attributes.
 */
using System;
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
    public class ControllerCtrl : BaseCommand
    {
        public CONTROLLER_COMMAND m_nCommand;
        public CONTROLLER_SUBCOMMAND m_nSubCommand;

        public CONTROLLER_MODEL m_nModel;
        /// <summary>
        /// Mode starts as PTZ and target mode as CONSOLE. Every other field starts at its zero or
        /// false default until the sender sets it.
        /// </summary>
        public CONTROLLER_MODE m_nMode = CONTROLLER_MODE.PTZ;
        public CONTROLLER_TARGET_MODE m_nTargetMode = CONTROLLER_TARGET_MODE.CONSOLE;

        public bool m_bEnable;
        public bool m_bConnect;

        public int m_nX, m_nY, m_nZ, m_nJog, m_nShuttle, m_nIndex;
        public int m_nHour, m_nMinute;
    }
}
