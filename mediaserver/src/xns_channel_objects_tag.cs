/*
 * Public opaque 16-byte native value whose declared Size pads past its one long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=0x10), NativeCppClass]
public struct xns_channel_objects_tag
{
    private long gby;
}
