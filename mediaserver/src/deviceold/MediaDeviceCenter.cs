/*
 * Declares one unsafe int-returning callback taking a UInt32 and two SByte pointers.
 */
using System;
using mediaserver.recorder;

namespace mediaserver.deviceold
{
    public unsafe delegate int Dele_OnLog(UInt32 A_0, SByte* A_1, SByte* A_2);
}
