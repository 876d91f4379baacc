/*
 * Callback type that takes a sequence id and a pointer to reports.
 */
namespace mediaserver.deviceold
{
    using std;

    public unsafe delegate void Dele_OnResForensicSearch(uint seqID, ix* reports);
}
