/*
 * Defines opaque fixed-size value types for interop. Each has a single private field and no
 * members, so managed code can only hold, copy or point to a block of the declared byte size, and
 * native code gives the bytes their meaning. StructLayout Size fixes the total size, and the lone
 * long field sets 8-byte alignment for every block here. The blocks fall into four size classes of
 * 8, 16, 24 and 32 bytes, and only the 32-byte ones carry UnsafeValueType.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


/// <summary>
/// Size = 8 is exactly the size of the long field, so the token is one 8-byte slot with no padding.
/// InteropTokenB has the identical layout, but the two remain distinct types and cannot be assigned
/// to each other.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct InteropTokenA
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct InteropTokenB
{
    private long alignmentMember;
}

/// <summary>
/// Size = 32 reserves four times the field's 8 bytes, so copying the struct moves all 32 bytes, not
/// just the long. UnsafeValueType marks the block as holding an unmanaged array that could be
/// overrun.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
internal struct WideStateBlockA
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
internal struct WideStateBlockB
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[UnsafeValueType]
[NativeCppClass]
internal struct WideStateBlockC
{
    private long alignmentMember;
}

/// <summary>
/// MediumStateBlockA through J, plus K, L and M further down, each take 24 bytes: the 8-byte long
/// plus 16 bytes that only native code interprets.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockA
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockB
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockC
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockD
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockE
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockF
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockG
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockH
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockI
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockJ
{
    private long alignmentMember;
}

/// <summary>
/// CompactStateBlockA through K are 16 bytes each, two 8-byte slots, and none of them carries
/// UnsafeValueType.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockA
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockB
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockC
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockD
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockE
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockF
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockG
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockH
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockI
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockJ
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CompactStateBlockK
{
    private long alignmentMember;
}

/// <summary>
/// MediumStateBlockK sits between the compact and wide groups but has the same 24-byte layout as
/// the other medium blocks.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockK
{
    private long alignmentMember;
}

/// <summary>
/// WideStateBlockD lists the same attributes as WideStateBlockA to C in a different order.
/// Attribute order has no effect, so its 32-byte layout and flags match theirs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[UnsafeValueType]
internal struct WideStateBlockD
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockL
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct MediumStateBlockM
{
    private long alignmentMember;
}

/// <summary>
/// TinyStateBlockA through N are 8 bytes each, the same layout as the interop tokens: the private
/// long fills the whole declared size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockA
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockB
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockC
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockD
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockE
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockF
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockG
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockH
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockI
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockJ
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockK
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockL
{
    private long alignmentMember;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockM
{
    private long alignmentMember;
}

/// <summary>
/// Size is only a minimum in sequential layout, so adding a field beyond the long here would grow
/// the struct past 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TinyStateBlockN
{
    private long alignmentMember;
}
