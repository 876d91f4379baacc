/*
 * Routes debug output through a static delegate that the host assigns; calls made before it is
 * assigned do nothing.
 */
using LibDelegate;

namespace WebServiceStubDll
{
    public class WebServiceStubUtil
    {
        public static Dele_WebserviceOutputDebugString D_OutputDebugString;

        /// <summary>
        /// Passes nLevel, obj and strDebug through unchanged; with no delegate set, the message is
        /// dropped.
        /// </summary>
        public static void OutputDebugString(int nLevel, object obj, string strDebug)
        {
            if (null != D_OutputDebugString)
            {
                D_OutputDebugString(nLevel, obj, strDebug);
            }
        }
    }
}
