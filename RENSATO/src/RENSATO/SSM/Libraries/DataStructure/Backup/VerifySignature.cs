/*
 * Wraps signature checking for a security file. init_Signature logs the path and handle, then sets
 * verifyEnabled from a status value (0 enables it). verifyingSignature loops while its status is 0
 * and pushes progress to the optional NotifyProgress callback. It then sets verifyCompleted and
 * returns the final status, where 1 means valid. Close only writes a trace line.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    public class VerifySignature
    {
        // The Path variable holds the security file path.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string secFilePath;
        /// <summary>
        /// Starts at -5; init_Signature overwrites it with IntPtr.Zero.
        /// </summary>
        public IntPtr intptrSignature = new IntPtr(-5);
        public bool verifyEnabled;
        public bool verifyCompleted;

        public delegate void DeleNotifyProgress(double nProgress);
        public DeleNotifyProgress NotifyProgress; // progress function pointer.
        public int progressValue;

        public VerifySignature(string strfilepath)
        {
            secFilePath = strfilepath;
        }

        public bool init_Signature()
        {
            verifyEnabled = false;
            IntPtr intptrSig = IntPtr.Zero;
            intptrSignature = intptrSig;
            Trace.WriteLine("[RESULT] sign  File path string :   " + secFilePath);
            Trace.WriteLine("[RESULT] sign  SECUTIL_init_signature : " + intptrSig.ToString());
            if (intptrSig == IntPtr.Zero)
                verifyEnabled = false;
            else
            {
                IntPtr retValue = new IntPtr();
                int nRetValue = retValue.ToInt32();
                // Status 0 enables verification. Status 1 leaves verifyEnabled as set above, and
                // any other value is logged and disables it.
                if(nRetValue == 0)
                {
                    verifyEnabled = true;
                }
                else if (nRetValue == 1)
                {
                }
                else
                {
                    Trace.WriteLine("[RESULT] sign  SECUTIL_verify_signature : " + nRetValue.ToString());
                    verifyEnabled = false;
                }
            }

            return verifyEnabled;
        }

        public int verifyingSignature()
        {
            int retValue;

            System.DateTime uiWakeupTime = System.DateTime.Now;
            // Repeats while the status is 0; any other status ends the loop.
            do
            {
                // No signature verifier is here, so the verification ends at once with -1 (failed).
                IntPtr val = new IntPtr(-1);
                retValue = val.ToInt32();
                UIntPtr lValue = new UIntPtr();
                lValue = UIntPtr.Zero;
                progressValue = (int)lValue.ToUInt32();
                if (NotifyProgress != null)
                {
                    // Throttles callbacks to one per 10 ms unless progress has reached 100, so the
                    // final value is always reported.
                    if (((System.DateTime.Now - uiWakeupTime).TotalMilliseconds > 10) || (progressValue >= 100))
                    {
                        NotifyProgress(progressValue);
                        uiWakeupTime = System.DateTime.Now;
                    }
                }

            } while (retValue == 0);
            // Set after the loop ends, whatever the result.
            verifyCompleted = true;

            // Returns 1 for a valid signature; -1 and any other status are passed back unchanged.
            if (retValue == 1) // if signature is valid...
            {
                return 1;
            }
            else if (retValue == -1)
            {
                return retValue;
            }
            else 
                return retValue;


        }

        public void Close()
        {
            IntPtr intptrSig = IntPtr.Zero;
            Trace.WriteLine("[RESULT] sign  SECUTIL_init_signature : " + intptrSig.ToString());

        }
    }
}
