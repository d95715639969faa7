using System;
using System.Runtime.InteropServices;

namespace Access_Connections
{
    /// <summary>
    /// The P/Invoke layer: Windows calls. The entry points of the program's native UI helper DLL
    /// (wizards, property sheets, help, VPN, Fn+F5, profile queries) are the other half of this
    /// class, in stubs/AcWpfUIHlpr.cs.
    /// </summary>
    public static partial class AcPInvoke
    {
        /// <summary>
        /// The page of the profile property sheet that opens first.
        /// </summary>
        public enum AC_WIZARD_ACTIVE_PAGE
        {
            AC_SET_ACTIVE_GENERAL_PAGE = 0,
            AC_SET_ACTIVE_ADAPTER_PAGE = 1,
            AC_SET_ACTIVE_MODEM_PAGE = 2
        }

        // ---- Windows ----

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        public static extern void SetCurrentProcessExplicitAppUserModelID(string AppID);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetProcessWorkingSetSize(IntPtr hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int DwmIsCompositionEnabledNative([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);

        /// <summary>
        /// Whether desktop composition is on; false when the query fails.
        /// </summary>
        public static bool DwmIsCompositionEnabled()
        {
            bool bEnabled;
            return DwmIsCompositionEnabledNative(out bEnabled) == 0 && bEnabled;
        }
    }
}
