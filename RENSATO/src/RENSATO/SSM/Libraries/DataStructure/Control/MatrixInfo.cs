/*
 * Wraps one string in a command-typed BaseObject, and Copy returns a MemberwiseClone of it.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MatrixInfo : BaseObject
    {
        public string m_strMappingData;
        public MatrixInfo Copy()
        {
            return (MatrixInfo)this.MemberwiseClone();
        }

        public MatrixInfo() : base(ObjectType.COMMAND)
        {
        }
    }
}
