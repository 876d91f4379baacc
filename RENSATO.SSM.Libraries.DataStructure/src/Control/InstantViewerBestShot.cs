/*
 * Pairs a best shot's metadata with its image bytes; both stay null until set.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class InstantViewerBestShot : BaseObj
    {
        public LiveEventBestShotMetaObject liveEventBestShotMetaObject;
        public byte[] bestShotImageArray;
    }
}
