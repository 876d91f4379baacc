/*
 * Declares two unsafe, int-returning delegate signatures that take raw pointers, usable only from
 * unsafe code.
 */
using System;

namespace mediaserver
{
    public unsafe delegate int Dele_OnResponse(xns_request_tag* A_0);
    public unsafe delegate int Dele_XnsExecute(Object obj, UInt32 CnxID, UInt32 nCommand, void* pData, UInt32* pnSeq, weldelor.objects.RequestObj ssmReqObj);
}
