/*
 * Declares a power command that adds no fields of its own to BaseCommand.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PowerCtrl : BaseCommand
    {
    }
}
