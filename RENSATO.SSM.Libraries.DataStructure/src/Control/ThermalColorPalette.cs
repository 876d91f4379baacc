/*
 * Holds a palette mode string and a list of mode strings. Copy is a MemberwiseClone, so the copy
 * shares the same ModeRange list, which also starts null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class ThermalColorPalette : BaseObj
    {
        [Json.MessageDistributor(Json.MessageType.Command)]
        public string Mode;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public List<string> ModeRange;

        public ThermalColorPalette Copy()
        {
            return (ThermalColorPalette)this.MemberwiseClone();
        }
    }
}
