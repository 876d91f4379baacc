/*
 * Holds one live best-shot frame, keyed as ObjectId, "_", Uuid, with the tick count taken at
 * creation.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class LiveBestShot : BaseObj
    {
        public uint ObjectId;

        public string BestShotKey { get { return ObjectId + "_" + Uuid; } }
        public uint createTick = Win32API.GetTickCount();

        public byte[] frameArray;
    }
}
