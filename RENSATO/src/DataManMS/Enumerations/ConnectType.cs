/*
 * Connection message kinds, numbered from zero: disconnect, register, connect, event.
 */
namespace DataManMS.Enumerations
{
    public enum ConnectType
    {
        Disconnect,
        Register,
        Connect,
        Event
    }
}
