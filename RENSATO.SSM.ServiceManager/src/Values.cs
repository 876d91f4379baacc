namespace RENSATO.SSM.ServiceManager
{
    /// <summary>
    /// WATCH value of the CONSOLE_STUDIO settings: WATCH_START after a single service was started
    /// or stopped from the list, WATCH_RUN after start-all, WATCH_STOP after stop-all.
    /// </summary>
    public enum Values
    {
        WATCH_START,
        WATCH_RUN,
        WATCH_STOP
    }
}
