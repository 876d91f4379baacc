/*
 * Opaque 8-byte value laid out like a native C++ class; its one long field fills the declared size
 * exactly.
 */
namespace mediaserver.recorder
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Size=8), NativeCppClass]
    internal struct PlaybackMedia
    {
        private long gmw;
    }
}
