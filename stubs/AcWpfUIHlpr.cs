// Stand-in for the program's native UI helper DLL (AcWpfUIHlpr.dll). The real DLL comes with the
// installed product, which is a host part and is not rebuilt here. This plain stand-in is the other
// half of AcPInvoke: it answers the profile queries from the service stand-in, and where the DLL
// would open its native UI (wizards, property sheets, help, Fn+F5) it shows a message box naming
// what would open.
using System;
using System.Security.Principal;
using System.Windows;
using ACCOMWrapperLib;

namespace Access_Connections
{
    public static partial class AcPInvoke
    {
        /// <summary>
        /// Initialises the helper; returns true when the user is a limited user (not an administrator).
        /// </summary>
        public static bool InitAcWpfUIHlprForWpf()
        {
            return !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Windows NT 6.0 or later.
        /// </summary>
        public static bool IsValidPlatformForACRunningForWpf()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>
        /// Nothing to paint.
        /// </summary>
        public static void PaintWindowForWpf()
        {
        }

        /// <summary>
        /// True: the peer-to-peer control stand-in is built in.
        /// </summary>
        public static bool IsP2PSupported()
        {
            return true;
        }

        /// <summary>
        /// 0: the service stand-in sends no mobile broadband status events, so the status is polled.
        /// </summary>
        public static int IsWanSupportEventDriven(string szPnpID)
        {
            return 0;
        }

        /// <summary>
        /// The profile exists and is neither temporary nor monitor-mode.
        /// </summary>
        public static bool IsProfileModifyableForWpf(string szProfileName)
        {
            ACMLOCATION loc = new ProfileManagerClass().GetLocation(szProfileName);
            return IsProfileAppliableForWpf(szProfileName) && loc.m_bIsTempProfile == 0 && loc.m_bIsMonitorModeProfile == 0;
        }

        /// <summary>
        /// The profile exists.
        /// </summary>
        public static bool IsProfileAppliableForWpf(string szProfileName)
        {
            return Array.IndexOf(new ProfileManagerClass().GetLocationList(), szProfileName) >= 0;
        }

        /// <summary>
        /// The profile exists (the stand-in machine records no owners).
        /// </summary>
        public static bool IsCurrentUserProfileForWpf(string szProfileName)
        {
            return IsProfileAppliableForWpf(szProfileName);
        }

        /// <summary>
        /// The profile's VPN is connected.
        /// </summary>
        public static bool CanShowVpnLabel(string szProfileName)
        {
            return new ProfileManagerClass().GetProfileStatus(szProfileName, true);
        }

        /// <summary>
        /// The profile is connected, the settings of its active adapter enable a VPN, and that VPN is
        /// not connected.
        /// </summary>
        public static bool CanShowVpnLaunchButton(string szProfileName)
        {
            ProfileManagerClass acPrfMgr = new ProfileManagerClass();
            if (!acPrfMgr.GetProfileStatus(szProfileName, false) || acPrfMgr.GetProfileStatus(szProfileName, true))
            {
                return false;
            }
            ACMLOCATION loc = acPrfMgr.GetLocation(szProfileName);
            foreach (ACMADPTSETTINGS settings in loc.m_vAdptSettings)
            {
                if (settings.m_szPnpId == loc.m_szActiveAdptPnpId)
                {
                    return settings.m_bEnableVpn != 0;
                }
            }
            return false;
        }

        /// <summary>
        /// There is no VPN client: nExitMsg is posted to hWnd at once, as the client does when it exits.
        /// </summary>
        public static void LaunchVpn(string szProfileName, IntPtr hWnd, uint nExitMsg)
        {
            PostMessage(hWnd, nExitMsg, IntPtr.Zero, IntPtr.Zero);
        }

        public static void LaunchWizardForWpf(long hWndParent)
        {
            ShowWouldOpen("the wizard that creates a location profile");
        }

        public static void LaunchWizardForModemStdWpf(long hWndParent)
        {
            ShowWouldOpen("the wizard that creates a modem location profile");
        }

        public static void LaunchWizardForModemBTWpf(long hWndParent)
        {
            ShowWouldOpen("the wizard that creates a Bluetooth modem location profile");
        }

        public static void LaunchPageOfEditPropSheetForWpf(string szProfileName, AC_WIZARD_ACTIVE_PAGE eActivePage, long hWndParent)
        {
            ShowWouldOpen("the settings of the location profile \"" + szProfileName + "\", on the page " + eActivePage);
        }

        public static void LaunchACHelpForWpf(bool bAdvanced)
        {
            ShowWouldOpen(bAdvanced ? "the help for the advanced view" : "the help for the basic view");
        }

        public static void AcOnTheWebForWpf()
        {
            ShowWouldOpen("the program's web page");
        }

        public static void CheckForUpdatesForWpf()
        {
            ShowWouldOpen("the check for updates");
        }

        public static void LaunchTpFnF5(long hWndParent)
        {
            ShowWouldOpen("the Fn+F5 wireless radio control");
        }

        /// <summary>
        /// Shows what the installed product would open, and returns when the box is closed.
        /// </summary>
        private static void ShowWouldOpen(string strWhat)
        {
            MessageBox.Show("The installed product would open " + strWhat + " here.", "AcWpfUIHlpr.dll stand-in");
        }
    }
}
