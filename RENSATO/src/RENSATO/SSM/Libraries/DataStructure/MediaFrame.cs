/*
 * Declares delegate signatures for callbacks about decoded video frames, playback time, tile
 * selection and tile menu actions, each taking a sender and an event-args object.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public delegate void NotifyDecodedVideoFrame(object sender, DecodedFrameEventArgs frame);
    public delegate void NotifyPlaybackTime(object sender, MediaTimeEventArgs args);

    public delegate void NotifySelectedTile(object sender, TileEventArgs args);
    public delegate void NotifyMenuFunction(object sender, TileMenuEventArgs args);
}
