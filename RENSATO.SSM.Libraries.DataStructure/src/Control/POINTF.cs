/*
 * A mutable value-type pair of float coordinates. new POINTF() gives (0, 0), and the constructor
 * sets both values at once. Copies are independent, because it is a struct and not a class.
 */
using Newtonsoft.Json;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

using Cs = RENSATO.SSM.Libraries.Config.System;
using Vs = RENSATO.SSM.Libraries.Config.System.Vms;
using Vp = RENSATO.SSM.Libraries.Config.System.Vms.Parser;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public struct POINTF
    {
        [MessageDistributor(MessageType.Command)]
        public float X;

        [MessageDistributor(MessageType.Command)]
        public float Y;

        public POINTF(float x, float y)
        {
            this.X = x; this.Y = y;
        }
    }
}
