/*
 * Declares a delegate type for callbacks that receive a single debug output string.
 */
using RTSPLib;
using RTPLib;
using System.Net.Sockets;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure;

namespace RENSATO.SSM.Libraries.Network
{
    public delegate void Dele_OutputDebugString(string sDubug);
}
