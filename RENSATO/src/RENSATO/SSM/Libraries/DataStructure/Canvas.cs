/*
 * Declares delegate signatures for alarm-input click and instant-player notifications; the alarm
 * one passes a Guid and an instant-player flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public delegate void NotifyAlarmInClick(object sender, Guid uid, bool bInstantPlayer);
    public delegate void NotifyInstantPlayer(object sender, TileEventArgs args);
}
