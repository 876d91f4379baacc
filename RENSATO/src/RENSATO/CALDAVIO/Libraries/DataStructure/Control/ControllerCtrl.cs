/*
 * Carries a controller command and subcommand, plus the controller's model, state, axis and
 * jog/shuttle readings, index and hour/minute values, in one object tagged ObjectType.COMMAND.
 */
using System;
using mediaserver.weldelor.objects;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class ControllerCtrl : BaseObject
    {
        /// <summary>
        /// None of these fields has a JsonProperty or MessageDistributor attribute, unlike most
        /// command classes here, so any JSON form uses the field names as written.
        /// </summary>
        public CONTROLLER_COMMAND       m_nCommand;
        public CONTROLLER_SUBCOMMAND    m_nSubCommand;

        public CONTROLLER_MODEL         m_nModel;
        public bool                     m_bEnable = false;
        public bool                     m_bConnect = false;
        public CONTROLLER_MODE          m_nMode = CONTROLLER_MODE.PTZ;
        public CONTROLLER_TARGET_MODE   m_nTargetMode = CONTROLLER_TARGET_MODE.CONSOLE;
        public int                      m_nX = 0;
        public int m_nY = 0;
        public int m_nZ = 0;
        public int                      m_nJog = 0;
        public int                      m_nShuttle = 0;
        public int                      m_nIndex = 0;
        public int                      m_nHour = 0;
        public int                      m_nMinute = 0;

        public ControllerCtrl()
            : base(ObjectType.COMMAND)
        {

        }
    }
}
