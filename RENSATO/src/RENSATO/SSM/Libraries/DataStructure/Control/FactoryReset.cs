/*
 * Command object with no fields of its own. It carries only what BaseObject holds, and Copy
 * returns a shallow clone of that.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class FactoryReset : BaseObject
    {
        public FactoryReset() : base(ObjectType.COMMAND)
        { }

        public FactoryReset Copy()
        {
            return (FactoryReset)MemberwiseClone();
        }
    }
}
