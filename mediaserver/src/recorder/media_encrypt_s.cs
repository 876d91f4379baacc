/*
 * Opaque 0x28-byte (40-byte) native value; the declared Size reserves space beyond its single
 * 8-byte long field.
 */
namespace mediaserver.recorder
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Size=0x28), UnsafeValueType, NativeCppClass]
    internal struct media_encrypt_s
    {
        private long fza;
    }
}
