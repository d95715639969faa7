using System;
using System.IO;
using Microsoft.Win32;

namespace Access_Connections
{
    /// <summary>
    /// The program's registry values: the user's under HKCU, the administrator's under HKLM. A
    /// missing value reads as its default.
    /// </summary>
    public class RegHlpr
    {
        private const string AC_REG_KEY = @"Software\Evritra\Access Connections";
        private const string MSE_EXCLUSIONS_KEY = @"SOFTWARE\Microsoft\Microsoft Antimalware\Exclusions\Paths";
        private const string AC_LOG_FILE_NAME = "AcLog.txt";

        /// <summary>Animations on (Window1.AC_ENABLE_ANIMATIONS_BIT).</summary>
        private const int DEFAULT_USER_PREFERENCES = Window1.AC_ENABLE_ANIMATIONS_BIT;
        /// <summary>Progress indicator on (Window1.AC_DISPLAY_PROGRESS_INDICATOR_BIT).</summary>
        private const int DEFAULT_NOTIFICATION_OPTIONS = Window1.AC_DISPLAY_PROGRESS_INDICATOR_BIT;

        private Window1 m_objMainWindow;

        public RegHlpr(Window1 objMainWindow)
        {
            m_objMainWindow = objMainWindow;
        }

        /// <summary>
        /// The administrator's network options (bit 1: every user may apply profiles).
        /// </summary>
        public int GetNetworkOptions()
        {
            return ReadInt(Registry.LocalMachine, "NetworkOptions", 0);
        }

        /// <summary>
        /// The user's preferences (bit 2: animations, bit 8: show WiMAX first).
        /// </summary>
        public int GetUserPreferences()
        {
            return ReadInt(Registry.CurrentUser, "UserPreferences", DEFAULT_USER_PREFERENCES);
        }

        public void SetUserPreferences(int nUserPreferences)
        {
            WriteInt(Registry.CurrentUser, "UserPreferences", nUserPreferences);
        }

        /// <summary>
        /// The user's notification options (bit 4: progress indicator).
        /// </summary>
        public int GetNotificationOptions()
        {
            return ReadInt(Registry.CurrentUser, "NotificationOptions", DEFAULT_NOTIFICATION_OPTIONS);
        }

        public void SetNotificationOptions(int nNotificationOptions)
        {
            WriteInt(Registry.CurrentUser, "NotificationOptions", nNotificationOptions);
        }

        /// <summary>
        /// 1 when the window was last closed in advanced mode, else 0.
        /// </summary>
        public int GetLastAcAdvancedView()
        {
            return ReadInt(Registry.CurrentUser, "LastAdvancedView", 0);
        }

        public void SetLastAcAdvancedView(uint dwLastAcAdvancedView)
        {
            WriteInt(Registry.CurrentUser, "LastAdvancedView", (int)dwLastAcAdvancedView);
        }

        /// <summary>
        /// Whether the administrator turned on exclusive radio control (one radio at a time).
        /// </summary>
        public bool GetExclRadCtrlEnabled()
        {
            return ReadInt(Registry.LocalMachine, "ExclusiveRadioControl", 0) != 0;
        }

        /// <summary>
        /// The path of the WiMAX demo program: its registered install folder joined with
        /// Window1.m_strIntelWiMAXdemoAppName; "" when no folder is registered.
        /// </summary>
        public string GetIntelWiMAXDemoInstallPath()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AC_REG_KEY))
                {
                    string strFolder = (key == null) ? null : key.GetValue("WiMAXDemoPath") as string;
                    return string.IsNullOrEmpty(strFolder) ? "" : Path.Combine(strFolder, m_objMainWindow.m_strIntelWiMAXdemoAppName);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public bool IsP2PDisabled()
        {
            return ReadInt(Registry.LocalMachine, "DisableP2P", 0) != 0;
        }

        public bool IsSoftAPDisabled()
        {
            return ReadInt(Registry.LocalMachine, "DisableSoftAP", 0) != 0;
        }

        /// <summary>
        /// Lets the main window set its own location again (the P2P window no longer holds it).
        /// </summary>
        public void EnableSetWindowLocation()
        {
            WriteInt(Registry.CurrentUser, "SetWindowLocation", 1);
        }

        /// <summary>
        /// Stops the main window setting its own location while the P2P window is active.
        /// </summary>
        public void DisableSetWindowLocation()
        {
            WriteInt(Registry.CurrentUser, "SetWindowLocation", 0);
        }

        /// <summary>
        /// Adds the program's log file to the antimalware scan exclusions. Needs the administrator's
        /// rights; without them nothing is written.
        /// </summary>
        public void ExcludeLogFileFromMSEssentials()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MSE_EXCLUSIONS_KEY, true))
                {
                    if (key != null)
                    {
                        key.SetValue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AC_LOG_FILE_NAME), 0, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static int ReadInt(RegistryKey root, string strName, int nDefault)
        {
            try
            {
                using (RegistryKey key = root.OpenSubKey(AC_REG_KEY))
                {
                    object value = (key == null) ? null : key.GetValue(strName);
                    return (value is int) ? (int)value : nDefault;
                }
            }
            catch (Exception)
            {
                return nDefault;
            }
        }

        private static void WriteInt(RegistryKey root, string strName, int nValue)
        {
            try
            {
                using (RegistryKey key = root.CreateSubKey(AC_REG_KEY))
                {
                    key.SetValue(strName, nValue, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
