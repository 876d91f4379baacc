using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.NetworkSVM
{
    // Tile pattern fields of the VMG/SVM packet structs; no code reads their contents.
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SC_TILE_PATTERN_DATA_PACKET
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct structTilePatternData
    {
    }
}
