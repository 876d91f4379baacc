/*
 * Declares a command type that adds nothing to BaseCommand.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;

    [Serializable]
    public class PTZAuthority : BaseCommand
    {
        // 생성자 - Public Method
        public PTZAuthority()
        {
        }
    }
}
