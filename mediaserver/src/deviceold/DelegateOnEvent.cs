/*
 * Callback type that takes one managed EventObj and no pointers.
 */
namespace mediaserver.deviceold
{
    using RENSATO.SSM.Libraries.DataStructure;

    public delegate void DelegateOnEvent(EventObj evt);
}
