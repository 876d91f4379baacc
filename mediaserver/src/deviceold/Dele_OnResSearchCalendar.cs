/*
 * Callback type that takes a signed int sequence id, a year, a month and a calendar pointer.
 */
namespace mediaserver.deviceold
{
    using std;

    public unsafe delegate void Dele_OnResSearchCalendar(int seqID, uint year, uint month, iv* calendar);
}
