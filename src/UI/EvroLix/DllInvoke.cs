/*
 * Loads a native library at run time and hands out delegates for its exported functions by name.
 */
using System;
using System.Runtime.InteropServices;

namespace TorveRex.UI.EvroLix
{
    public class DllInvoke
    {
        private IntPtr hLib;
        public int flag;

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(String path);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr lib, String funcName);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);

        /// <summary>
        /// flag records whether loading succeeded: 1 with a handle, 0 when LoadLibrary returned
        /// none.
        /// </summary>
        public DllInvoke(String DLLPath)
        {
            hLib = LoadLibrary(DLLPath);
            if(hLib==IntPtr.Zero)
            {
                flag = 0;
            }
            else
            {
                flag = 1;
            }
        }
        /// <summary>
        /// The library is freed only when this object is finalized.
        /// </summary>
        ~DllInvoke()
        {

            if (hLib != IntPtr.Zero)
            {
                FreeLibrary(hLib);
                hLib = IntPtr.Zero;
            }
        }
        /// <summary>
        /// Returns null if APIName is not exported; otherwise t must be a delegate type matching
        /// the native signature.
        /// </summary>
        public Delegate Invoke(String APIName, Type t)
        {
            IntPtr api = GetProcAddress(hLib, APIName);
            if (api == IntPtr.Zero)
            {

                return null;


            }
            return Marshal.GetDelegateForFunctionPointer(api, t);


        }
    }
}
