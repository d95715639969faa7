using System;
using System.Runtime.InteropServices;

namespace Access_Connections
{
    /// <summary>
    /// The P/Invoke layer: Windows calls, and the entry points of the program's native UI helper
    /// DLL (wizards, property sheets, help, VPN, Fn+F5, profile queries), which comes with the
    /// installed product.
    /// </summary>
    public static class AcPInvoke
    {
        private const string AC_WPF_UI_HLPR_DLL = "AcWpfUIHlpr.dll";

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

        // ---- the native UI helper DLL ----

        /// <summary>
        /// Initialises the helper; returns true when the user is a limited user.
        /// </summary>
        [DllImport(AC_WPF_UI_HLPR_DLL)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool InitAcWpfUIHlprForWpf();

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsValidPlatformForACRunningForWpf();

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void PaintWindowForWpf();

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsP2PSupported();

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        public static extern int IsWanSupportEventDriven(string szPnpID);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsProfileModifyableForWpf(string szProfileName);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsProfileAppliableForWpf(string szProfileName);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsCurrentUserProfileForWpf(string szProfileName);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CanShowVpnLabel(string szProfileName);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CanShowVpnLaunchButton(string szProfileName);

        /// <summary>
        /// Starts the profile's VPN; when its process exits, nExitMsg is posted to hWnd.
        /// </summary>
        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        public static extern void LaunchVpn(string szProfileName, IntPtr hWnd, uint nExitMsg);

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void LaunchWizardForWpf(long hWndParent);

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void LaunchWizardForModemStdWpf(long hWndParent);

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void LaunchWizardForModemBTWpf(long hWndParent);

        [DllImport(AC_WPF_UI_HLPR_DLL, CharSet = CharSet.Unicode)]
        public static extern void LaunchPageOfEditPropSheetForWpf(string szProfileName, AC_WIZARD_ACTIVE_PAGE eActivePage, long hWndParent);

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void LaunchACHelpForWpf([MarshalAs(UnmanagedType.Bool)] bool bAdvanced);

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void AcOnTheWebForWpf();

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void CheckForUpdatesForWpf();

        [DllImport(AC_WPF_UI_HLPR_DLL)]
        public static extern void LaunchTpFnF5(long hWndParent);
    }
}
