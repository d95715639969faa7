/*
 * Drives the page that shows the wired Ethernet and dial-up modem connections. It reads profile
 * and adapter state through the main window's profile manager and caches which profile is
 * connected on each adapter. It turns that state into button styles, glow animations, tooltips and
 * the disconnect button. UpdateConnectionDetails, through IsEthernetProfileConnected and
 * IsModemProfileConnected, fills the connected flags, the profile names, the current adapter
 * settings and the firewall and 802.1x flags, and the styling, tooltip, menu and disconnect code
 * all read those fields, so it must run before them. Clicking a button either opens an edit menu
 * for the connected profile or connects by choosing among zero, one or several matching profiles.
 * Page load refreshes everything and subscribes to the main window's VPN status event, and page
 * unload unsubscribes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Timers;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ViewOtherConnections.xaml
    /// </summary>
    public partial class ViewOtherConnections : System.Windows.Controls.Page
    {
        /// <summary>
        /// Bit mask tested against the network options in CanLimitedUserApplyEthernetProfile; when
        /// the bit is set, a limited user may apply any Ethernet profile and not only their own.
        /// </summary>
        public const int AC_ALLOW_ALL_USERS_TO_APPLY_BIT = 1;
        /// <summary>
        /// Timer with a 1000 millisecond interval; Page_Unloaded sets Enabled to false.
        /// </summary>
        private System.Timers.Timer m_TimerProfileStatus = new System.Timers.Timer(1000);
        /// <summary>
        /// Owner window that supplies the profile manager (AcPrfMgr), the wireless view's
        /// permission checks, the limited-user and animation settings and the Win32 handle for
        /// native dialogs; it is set once in the constructor.
        /// </summary>
        private Window1 m_objMainWindow;
        /// <summary>
        /// Placeholder storyboards that the constructor replaces with the page resources; they are
        /// begun as controllable so that the later Stop(this) calls can halt them.
        /// </summary>
        private Storyboard m_EtherAnimation = new Storyboard();
        private Storyboard m_ModemAnimation = new Storyboard();
        /// <summary>
        /// Cached results of the last IsEthernetProfileConnected and IsModemProfileConnected calls.
        /// Click handlers and styling read these, so the values stay stale until
        /// UpdateConnectionDetails runs again.
        /// </summary>
        public bool m_bIsEthernetConnected;
        public bool m_bIsModemConnected;
        /// <summary>
        /// Names of the connected profiles, reset to an empty string whenever the matching check
        /// finds nothing; the VPN label, disconnect and permission checks use them.
        /// </summary>
        public string m_strConnectedModemProfileName = "";
        public string m_strConnectedEthernetProfileName = "";
        /// <summary>
        /// Set by UpdateConnectionDetails only when the current adapter settings have
        /// m_bSetSecuritySettings equal to 1; if either flag is true, the shared firewall image is
        /// shown.
        /// </summary>
        public bool m_bFirewallEnabledEthernet = false;
        public bool m_bFirewallEnabledModem = false;
        /// <summary>
        /// Taken from the connected Ethernet profile's 802.1x LAN setting; it selects the secured
        /// Ethernet styles and adds the 802.1x tooltip line. The modem path never sets it.
        /// </summary>
        public bool m_bWiredOrWLANSecurityEnabled = false;
        /// <summary>
        /// Adapter entries picked from each connected profile by UpdateConnectionDetails; their PnP
        /// IDs drive the tooltip's speed and IP lookups.
        /// </summary>
        public ACMADPTSETTINGS m_sCurrentEthernetAdptSettings = new ACMADPTSETTINGS();
        public ACMADPTSETTINGS m_sCurrentModemAdptSettings = new ACMADPTSETTINGS();
        /// <summary>
        /// Location last read by UpdateConnectionDetails; when both adapters are connected it ends
        /// up holding the modem profile, because the modem branch runs second.
        /// </summary>
        public ACMLOCATION m_statusAcmLocation = new ACMLOCATION();

        public ViewOtherConnections(Window1 objMainWindow)
        {
            // InitializeComponent must come first, because the named buttons and the Resources
            // used below exist only after the XAML is loaded.
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            // The resource keys must match the XAML exactly as spelled; the cast fails if the
            // resource is not a Storyboard.
            m_EtherAnimation = (Storyboard)Resources["Ethenet glow animation"];
            m_ModemAnimation = (Storyboard)Resources["Modem glow animation"];

            // A right-click on the wired button refreshes the state and then shows the same edit
            // menu that a left-click on a connected adapter shows.
            BtnEthernetConn.MouseRightButtonDown += new MouseButtonEventHandler(EthernetIcon_MouseRightButtonDown);
        }

        /// <summary>
        /// OnClick of Wired Icon, 
        /// if Ethernet is connected, show the edit menu
        /// else  connect to profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEthernetConn_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the cached flags first, so the connected-or-not choice below reflects the
            // current profile state rather than the last page update.
            UpdateConnectionDetails();
            if (m_bIsEthernetConnected)
            {
                // When a profile is connected, the click shows the edit context menu instead of
                // connecting again.
                EthernetIcon_MouseLeftButtonDown();
            }
            else
            {
                // The apply permission is read from the wireless LAN view; when it is false, the
                // click does nothing.
                if (!m_objMainWindow.m_cViewWirelessLAN.m_bUserCanApplyProfile)
                    return;
                // An empty string means no Ethernet adapter with status 0 exists, so the click
                // ends silently.
                string strEthernetPnpID = GetEthernetAdapterPnpID();

                if (strEthernetPnpID.Equals(""))
                {
                    return;
                }

                // The adapter is present but has no media connection, so the user is told to plug
                // in the cable and no profile is created or applied.
                if (!m_objMainWindow.AcPrfMgr.GetAdapterMediaConnectionStatus(strEthernetPnpID))
                {
                    System.Windows.MessageBox.Show(m_objMainWindow, Access_Connections.Resource.AccessConnectionsResource.WARN_PLUGIN_ETHERNET_CABLE,
                                Access_Connections.Resource.AccessConnectionsResource.AccessConnections,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // The new ArrayList is replaced at once by the list that GetProfilesOfType
                // returns.
                ArrayList arrProfile = new ArrayList();
                // get Ethernet profiles 
                arrProfile = GetProfilesOfType(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);

                // Chooses by the number of non-hidden profiles that have an Ethernet adapter. With
                // none, a temporary profile is created and connected on this adapter; with exactly
                // one, that profile is applied directly; with two or more, for example "Home" and
                // "Office", the selection dialog opens.
                switch (arrProfile.Count)
                {
                    case 0:
                        ConnectToEthernet(strEthernetPnpID);
                        break;
                    case 1:    // launch profile
                        {
                            string strProfileName = arrProfile[0].ToString();
                            m_objMainWindow.AcPrfMgr.ConnectProfile(strProfileName);
                        }
                        break;
                    default:
                        ShowSelectLocationDialog(arrProfile);
                        break;
                }
            }
        }

        /// <summary>
        /// Show profile properties for the connected profile or connect 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThinkPad_FireWall_LClick(object sender, RoutedEventArgs e)
        {
            // Uses the cached flag from the last refresh; unlike BtnEthernetConn_Click, this
            // handler does not call UpdateConnectionDetails first.
            if (m_bIsEthernetConnected)
            {
                // Asks the main window which profile is active on the Ethernet adapter; an empty
                // name means none is active, and nothing opens.
                string strProfileName = m_objMainWindow.GetConnectedProfileByAdapter(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);
                if (strProfileName == "") return;

                // Only a modifiable profile gets the property sheet; for any other profile, the
                // click has no effect.
                bool isProfileModifyable = AcPInvoke.IsProfileModifyableForWpf(strProfileName);
                if (isProfileModifyable)
                {
                    // The native property sheet needs a Win32 owner handle, so the main WPF
                    // window's handle is taken and passed as a 64-bit value.
                    long hwnd = new System.Windows.Interop.WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
                    // Opens the edit sheet on the adapter page, whereas the Ethernet edit menu
                    // opens it on the general page.
                    AcPInvoke.LaunchPageOfEditPropSheetForWpf(strProfileName, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_ADAPTER_PAGE, hwnd);
                    // Reloads the main window's profile list so that changes made in the sheet
                    // appear there.
                    m_objMainWindow.RefreshComboProfileList();
                }
            }
            else    // not connected; connect
            {
                // Follows the same connect path as BtnEthernetConn_Click, except that an unplugged
                // cable returns here without a warning.
                if (!m_objMainWindow.m_cViewWirelessLAN.m_bUserCanApplyProfile)
                    return;
                string strEthernetPnpID = GetEthernetAdapterPnpID();

                if (strEthernetPnpID.Equals(""))
                {
                    return;
                }

                if (!m_objMainWindow.AcPrfMgr.GetAdapterMediaConnectionStatus(strEthernetPnpID))
                {
                    return;
                }
                ArrayList arrProfile = new ArrayList();
                // get Ethernet profiles 
                arrProfile = GetProfilesOfType(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);

                // Handles zero, one or several Ethernet profiles the same way as the wired button:
                // create a temporary profile, apply the single one, or let the user pick.
                switch (arrProfile.Count)
                {
                    case 0:
                        ConnectToEthernet(strEthernetPnpID);
                        break;
                    case 1:    // launch profile
                        {
                            string strProfileName = arrProfile[0].ToString();
                            m_objMainWindow.AcPrfMgr.ConnectProfile(strProfileName);
                        }
                        break;
                    default:
                        ShowSelectLocationDialog(arrProfile);
                        break;
                }
            }
        }

        /// <summary>
        /// get the ethernet adapter from the list of adapters
        /// </summary>
        /// <returns>Ethernet adapter PNP ID</returns>
        public string GetEthernetAdapterPnpID()
        {
            // Stays empty when the adapter list is null or no adapter qualifies; callers test for
            // "" to detect that case.
            string strEthernetPnpID = "";
            System.Array vPnpIdList;

            // PnP IDs of all Ethernet-type adapters known to the profile manager; the result may
            // be null.
            vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);
            if (vPnpIdList != null)
            {
                // pick the first one is useable
                foreach (string szPnpId in vPnpIdList)
                {
                    ACMADAPTERINFO adapInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(szPnpId);
                    // Only an adapter whose status is 0 is taken, and the first one in list order
                    // wins. For example, with IDs A (status 1) and B (status 0), the result is B.
                    if (adapInfo.dwStatus == 0)
                    {
                        strEthernetPnpID = szPnpId;
                        break;
                    }
                }
            }

            return strEthernetPnpID;
        } // end of GetEthernetAdapterPnpID

        /// <summary>
        /// check whether cable is plugged-in 
        /// </summary>
        /// <returns></returns>
        public bool IsEthernetCablePluggedIn()
        {
            // Returns false when no usable Ethernet adapter exists, so "no adapter" and "cable
            // unplugged" give the same answer.
            bool bReturnValue = false;

            System.Array vPnpIdList;
            vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);

            if (vPnpIdList != null)
            {
                // The array is sized for every listed adapter, but only the first index entries
                // get filled, each with an adapter whose status is 0.
                string[] EthernetPnpIDArray = new string[vPnpIdList.Length];
                int index = 0;
                // pick the first one is useable
                foreach (string szPnpId in vPnpIdList)
                {
                    // Uses the same status-0 test as GetEthernetAdapterPnpID, so the media check
                    // below runs on the adapter that method would return.
                    ACMADAPTERINFO adapInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(szPnpId);
                    if (adapInfo.dwStatus == 0)
                    {
                        EthernetPnpIDArray[index] = szPnpId;
                        index++;
                    }
                }

                // check if the cable is plugged-in for the first available Ethernet adapter
                if (index > 0)
                    bReturnValue = m_objMainWindow.AcPrfMgr.GetAdapterMediaConnectionStatus(EthernetPnpIDArray[0]);
            }

            return bReturnValue;
        } // end of IsEthernetCablePluggedIn

        /// <summary>
        /// Customers can configure an Ethernet profile without having an Ethernet adapter attached to the system. 
        /// Access Connections will detect the Ethernet adapter when the cable is plugged-in and will use the profile for that adapter accordingly.
        /// <param name="strEthernetPnpID">PNP ID of Ethernet adapter</param>
        /// </summary>
        public void ConnectToEthernet(string strEthernetPnpID)
        {
            // Builds a name that no profile uses yet: the base name if it is free, otherwise the
            // base name with 2, 3 and so on appended. For example, if "TempEthernetProfile" and
            // "TempEthernetProfile2" exist, the loop yields "TempEthernetProfile3".
            string strBaseName = "TempEthernetProfile";
            string strGeneratedName = strBaseName;
            if (m_objMainWindow.IsProfileNameExists(strGeneratedName))
            {
                int newInt = 2;
                // Runs until IsProfileNameExists reports a free name; the suffix has no upper
                // bound.
                while (true)
                {
                    strGeneratedName = strBaseName + newInt.ToString();
                    if (!m_objMainWindow.IsProfileNameExists(strGeneratedName))
                    {
                        break;  // we got a good name
                    }
                    newInt++;
                }
            }
            // Creates the profile bound to the given adapter PnP ID, passing false as the third
            // argument. The profile must exist before ConnectProfile can apply it by name.
            m_objMainWindow.AcPrfMgr.CreateEthernetProfile(strGeneratedName, strEthernetPnpID, false);
            m_objMainWindow.AcPrfMgr.ConnectProfile(strGeneratedName);
        }

        /// <summary>
        /// On Click of Modem RBtn
        /// if already connected, show the edit menu
        /// else launch connect the connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnModemConn_Click(object sender, RoutedEventArgs e)
        {
            // Reads the cached modem flag without a refresh, so it reflects the last
            // UpdateConnectionDetails call. No adapter or permission check is made before
            // connecting.
            if (m_bIsModemConnected)
            {
                ModemIcon_MouseLeftButtonDown();
            }
            else
            {
                ArrayList arrProfile = new ArrayList();
                // Collects every non-hidden profile with a modem adapter; the true argument below
                // makes the no-profile case launch the standard modem wizard rather than the
                // Bluetooth one.
                arrProfile = GetProfilesOfType(ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM);
                ConnectToProfile(arrProfile, true);
            }
        }

        private void BtnCellPhoneConn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// get the prfile list for the connection type 
        /// </summary>
        /// <param name="AdptType">adapter type</param>
        /// <returns>profile list</returns>
        public ArrayList GetProfilesOfType(ACM_ADPT_TYPE AdptType)
        {
            // Hidden profiles are never included, because only the non-hidden location list is
            // scanned.
            System.Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();
            ArrayList arrProfiles = new ArrayList();

            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);
                    ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                    // Profiles with no adapter settings are skipped.
                    if (aAdptSettings.Length > 0)  // has association adapter
                    {
                        for (int i = 0; i < aAdptSettings.Length; i++)
                        {
                            // A profile is added once, at its first adapter of the requested type,
                            // even if it lists several such adapters; the result keeps the profile
                            // manager's order.
                            if (aAdptSettings[i].m_eAdptType == AdptType)
                            {
                                arrProfiles.Add(strProfileName);
                                break;
                            }
                        }
                    }
                }
            }
            return arrProfiles;
        }

        /// <summary>
        /// get the prfile list for the Modem BT connection type 
        /// </summary>
        /// <param name="AdptType">adapter type</param>
        /// <returns>profile list</returns>
        public ArrayList GetProfilesOfTypeBTModem(ACM_ADPT_TYPE AdptType)
        {
            // Scans the same non-hidden list as GetProfilesOfType but applies a stricter filter.
            System.Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();
            ArrayList arrProfiles = new ArrayList();

            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);
                    ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                    // Modem BT adapter is the type ACM_ADPT_TYPE_MODEM and only 1 adapter in the profile
                    if (aAdptSettings.Length > 0 && aAdptSettings.Length == 1 && aAdptSettings[0].m_eAdptType == AdptType
                        && aAdptSettings[0].m_szAdptDescr.Contains("Standard Modem over Bluetooth link"))
                    {
                        // Includes only profiles that have exactly one adapter, of the requested
                        // type, whose description contains the Bluetooth modem text; a profile
                        // that pairs that modem with another adapter is left out.
                        arrProfiles.Add(strProfileName);
                    }
                }
            }
            return arrProfiles;
        }

        /// <summary>
        /// connect to profile 
        /// if single profile available - connect to profile
        /// multiple - launch select profile csedlg
        /// no profiles - launch app
        /// </summary>
        /// <param name="arrlistProfiles">profile list</param>
        /// <param name="bModemStd">A flag to conditionally specify LaunchWizardForModemStd or LaunchWizardForModemBT</param>
        public void ConnectToProfile(ArrayList arrlistProfiles, bool bModemStd)
        {
            // Makes the same three-way choice as the Ethernet click, except that with no profiles
            // a native creation wizard opens instead of a temporary profile being made.
            switch (arrlistProfiles.Count)
            {
                case 0:
                    {
                        // The native wizard needs the main window's Win32 handle as its owner.
                        long hwnd = new System.Windows.Interop.WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
                        // The flag picks the standard modem wizard when true and the Bluetooth
                        // modem wizard when false.
                        if (bModemStd)
                            AcPInvoke.LaunchWizardForModemStdWpf(hwnd);
                        else
                            AcPInvoke.LaunchWizardForModemBTWpf(hwnd);
                    }
                    break;
                case 1:    // launch profile
                    {
                        string strProfileName = arrlistProfiles[0].ToString();
                        // ConnectProfile applies the single matching profile by name without
                        // asking the user.
                        m_objMainWindow.AcPrfMgr.ConnectProfile(strProfileName);
                    }
                    break;
                default:
                    ShowSelectLocationDialog(arrlistProfiles);
                    break;
            }
        }

        private bool? ShowSelectLocationDialog(ArrayList arrProfiles)
        {
            // Passes the main window and the candidate profile names; the callers in this class
            // ignore the returned result.
            SelectLocation selectLocationDialog = new SelectLocation(m_objMainWindow, arrProfiles);
            // Setting Owner keeps the modal dialog tied to the main window rather than
            // free-floating.
            selectLocationDialog.Owner = m_objMainWindow;
            // ShowDialog blocks until the dialog closes and returns true, false or null, following
            // WPF's modal dialog result.
            bool? bDialogResult = selectLocationDialog.ShowDialog();

            return bDialogResult;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor stays up while the status refresh and the adapter scans run; setting
            // Cursor to null afterwards restores the inherited cursor.
            Cursor = Cursors.Wait;
            // Refreshes the cached state, styles and tooltips before the buttons are enabled or
            // disabled.
            UpDateConnectionStatus();
            
            // A button is disabled when no adapter of its type exists at load time;
            // StartEthernetAnimation turns the wired button back on whenever Ethernet is
            // connected.
            BtnEthernetConn.IsEnabled = IsEthernetAdapterFound();
            BtnModemConn.IsEnabled = IsModemAdapterFound();
            Cursor = null;
            // The handler is added on every load and removed again in Page_Unloaded.
            m_objMainWindow.VpnStatusChanged += new Window1.VpnStatusChangedHandler(m_objMainWindow_VpnStatusChanged);
        }

        /// <summary>
        /// Restyles only while the main window's other-connections radio button is checked, so VPN
        /// changes affect this page only while it is the selected view.
        /// </summary>
        void m_objMainWindow_VpnStatusChanged()
        {
            if (m_objMainWindow.RBtnOtherConn.IsChecked.Value)
                UpdateVpnStyle();
        }

        private void m_TimerProfileStatus_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the timer when the page leaves the frame.
            m_TimerProfileStatus.Enabled = false;
            // C# delegate removal matches on target and method, so this new delegate instance
            // removes the one added in Page_Loaded, and repeated loads do not pile up handlers.
            m_objMainWindow.VpnStatusChanged -= new Window1.VpnStatusChangedHandler(m_objMainWindow_VpnStatusChanged);
        }

        public bool CanLimitedUserApplyEthernetProfile()
        {
            // Users who are not limited can always apply the profile.
            bool bCanApply = true;
            if (m_objMainWindow.m_bLimitedUser)
            {
                RegHlpr regHlpr = new RegHlpr(m_objMainWindow);
                int nOptions = regHlpr.GetNetworkOptions();
                // Masks bit 1 of the network options. For example, options 3 gives 3 & 1 = 1, so
                // all users may apply; options 2 gives 0, so the ownership check below decides.
                bool bAllowAllUsersToApplyProfile = (nOptions & AC_ALLOW_ALL_USERS_TO_APPLY_BIT) > 0;
                if (!bAllowAllUsersToApplyProfile)
                {
                    // Depends on m_strConnectedEthernetProfileName, so UpdateConnectionDetails
                    // must have run first; the result gates both the disconnect button and the
                    // Ethernet edit menu.
                    bool bCurrentUserProfile = AcPInvoke.IsCurrentUserProfileForWpf(m_strConnectedEthernetProfileName);
                    bCanApply = bCurrentUserProfile;
                }
            }
            return bCanApply;
        }

        public void UpdateVpnStyle()
        {
            // Only connected adapters are restyled; a disconnected button keeps its current style.
            if (m_bIsEthernetConnected)
            {
                // Picks one of four Ethernet styles from the 802.1x flag and the VPN label check.
                // For example, with 802.1x on and a VPN label, the style is
                // Ethernet_Connected_Sec_VPN.
                if (m_bWiredOrWLANSecurityEnabled)
                {
                    if (AcPInvoke.CanShowVpnLabel(m_strConnectedEthernetProfileName))
                    {
                        // TryFindResource returns null for a missing key, and a null Style falls
                        // back to the button's default look.
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_Sec_VPN");
                    }
                    else
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_Sec");
                    }
                }
                else
                {
                    if (AcPInvoke.CanShowVpnLabel(m_strConnectedEthernetProfileName))
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_VPN");
                    }
                    else
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected");
                    }
                }
            }
            if (m_bIsModemConnected)
            {
                // The modem has no secured variant, only the VPN and plain connected styles.
                if (AcPInvoke.CanShowVpnLabel(m_strConnectedModemProfileName))
                {
                    BtnModemConn.Style = (Style)TryFindResource("Modem_Connected_VPN");
                }
                else
                {
                    BtnModemConn.Style = (Style)TryFindResource("Modem_Connected");
                }
            }
        }

        /// <summary>
        /// Start Animaiton for Ethernet flow 
        /// </summary>
        /// <param name="bStart"></param>
        public void StartEthernetAnimation(bool bStart)
        {

            // Passing false only stops the glow; styles, visibility and buttons are left
            // unchanged.
            if (bStart)
            {
                // Forces the button on, because a connected adapter must stay clickable even if
                // the load-time adapter scan disabled it.
                BtnEthernetConn.IsEnabled = true;
                Path_Connected.Visibility = Visibility.Visible;
                // The firewall image is shared by both adapters, so it shows if either connected
                // profile enables the firewall.
                if (m_bFirewallEnabledEthernet || m_bFirewallEnabledModem)
                {
                    ImageTPfirewall.Visibility = Visibility.Visible;
                }
                else
                {
                    ImageTPfirewall.Visibility = Visibility.Hidden;
                }
                // Uses the same four-way style choice as UpdateVpnStyle, so the two must be kept
                // in step when styles change.
                if (m_bWiredOrWLANSecurityEnabled)
                {
                    if (AcPInvoke.CanShowVpnLabel(m_strConnectedEthernetProfileName))
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_Sec_VPN");
                    }
                    else
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_Sec");
                    }
                }
                else
                {
                    if (AcPInvoke.CanShowVpnLabel(m_strConnectedEthernetProfileName))
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected_VPN");
                    }
                    else
                    {
                        BtnEthernetConn.Style = (Style)TryFindResource("Ethernet_Connected");
                    }
                }
                BtnEthernetConn.Opacity = 1;


                // Dims the other button to half opacity unless the modem is also connected;
                // SetDefaultStyles restores full opacity only when neither adapter is connected.
                if (!m_bIsModemConnected)
                {
                    BtnModemConn.Style = (Style)TryFindResource("Modem");
                    BtnModemConn.Opacity = 0.5;
                }
                // A limited user who may not apply the connected Ethernet profile sees the
                // disconnect button but cannot press it.
                BtnDiscOtherConnections.IsEnabled = CanLimitedUserApplyEthernetProfile();
                BtnDiscOtherConnections.Visibility = Visibility.Visible;

                if (m_objMainWindow.m_bAnimationsEnabled)
                {
                    // Begin with isControllable set to true is what lets the later Stop(this)
                    // calls halt this storyboard.
                    m_EtherAnimation.Begin(this, true);
                }
                else
                {
                    // With animations turned off, the ellipse is filled white as a static
                    // connected mark, and any glow still running is stopped.
                    ellipse_Ethernet.Fill = Brushes.White;
                    m_EtherAnimation.Stop(this);
                }
            }
            else
            {
                m_EtherAnimation.Stop(this);
            }
        } // end of StartEthernetAnimation

        private void EthernetIcon_MouseLeftButtonDown()
        {
            // The menu appears only when Ethernet is connected, the user may apply the profile and
            // the main window still reports an active Ethernet profile; otherwise any open menu is
            // closed and removed so that a right-click shows nothing.
            if (m_bIsEthernetConnected && CanLimitedUserApplyEthernetProfile()
                && m_objMainWindow.GetConnectedProfileByAdapter(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET) != "")
            {
                // A fresh menu is built on every call, so the edit item's enabled state always
                // matches the current profile.
                ContextMenu mnu = new ContextMenu();
                // The wireless LAN view fills the menu and wires its item to
                // menuItemEditEthernet_Click.
                m_objMainWindow.m_cViewWirelessLAN.AddEditPopMenuForConnectedAdapter(mnu, menuItemEditEthernet_Click);
                BtnEthernetConn.ContextMenu = mnu;

                // When the menu holds exactly one item, that item is enabled only if the connected
                // profile can be modified.
                if (BtnEthernetConn.ContextMenu != null && BtnEthernetConn.ContextMenu.Items != null
                    && BtnEthernetConn.ContextMenu.Items.Count == 1)
                {
                    ACMLOCATION acmProfileInfo = m_objMainWindow.AcPrfMgr.GetLocation(m_strConnectedEthernetProfileName);
                    EditLocationSettings cEditLocSetting = new EditLocationSettings(m_objMainWindow);
                    bool IsModifyable = cEditLocSetting.IsProfileModifyable(acmProfileInfo);
                    ((MenuItem)BtnEthernetConn.ContextMenu.Items[0]).IsEnabled = IsModifyable;
                }
                // Opens the menu from code, so it appears on a left-click as well as a
                // right-click.
                BtnEthernetConn.ContextMenu.IsOpen = true;
            }
            else
            {
                if (BtnEthernetConn.ContextMenu != null)
                    BtnEthernetConn.ContextMenu.IsOpen = false;
                BtnEthernetConn.ContextMenu = null;
            }
        }
        /// <summary>
        /// launch Edit Dialog for currently connected ADPT_ETHERNET
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemEditEthernet_Click(object sender, RoutedEventArgs e)
        {
            // Reads the active profile again instead of trusting the cached name, and stops if
            // none is active.
            string strProfileName = m_objMainWindow.GetConnectedProfileByAdapter(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);
            if (strProfileName == "") return;

            // A profile that cannot be modified gets no property sheet, and the list is not
            // reloaded.
            bool isProfileModifyable = AcPInvoke.IsProfileModifyableForWpf(strProfileName);
            if (isProfileModifyable)
            {
                long hwnd = new System.Windows.Interop.WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
                // Opens the sheet on the general page, owned by the main window's Win32 handle.
                AcPInvoke.LaunchPageOfEditPropSheetForWpf(strProfileName, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_GENERAL_PAGE, hwnd);
                // After the sheet, the profile list is reloaded and the helper process is started
                // with the createjumplist argument.
                m_objMainWindow.RefreshComboProfileList();

                // this will be redundant here as RefreshComboProfileList will launch this
                // but, just in case if that behavior is changed
                System.Diagnostics.Process.Start("AcWin7Hlpr.exe", "createjumplist");
            }
        }

        private void ModemIcon_MouseLeftButtonDown()
        {
            // Uses the wireless view's permission check instead of
            // CanLimitedUserApplyEthernetProfile; unlike the Ethernet version, it leaves any
            // existing menu in place when the check fails.
            if (m_bIsModemConnected && m_objMainWindow.m_cViewWirelessLAN.CanLimitedUserApplyProfile())
            {
                string strProfileName = m_objMainWindow.GetConnectedProfileByAdapter(ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM);
                // Without an active modem profile, no menu is built.
                if (strProfileName == "") return;
                ContextMenu mnu = new ContextMenu();
                m_objMainWindow.m_cViewWirelessLAN.AddEditPopMenuForConnectedAdapter(mnu, menuItemEditModem_Click);
                BtnModemConn.ContextMenu = mnu;

                if (BtnModemConn.ContextMenu != null && BtnModemConn.ContextMenu.Items != null
                    && BtnModemConn.ContextMenu.Items.Count == 1)
                {
                    // Modifiability is judged from the cached modem profile name, while the menu
                    // itself is shown only after confirming that some modem profile is active.
                    ACMLOCATION acmProfileInfo = m_objMainWindow.AcPrfMgr.GetLocation(m_strConnectedModemProfileName);
                    EditLocationSettings cEditLocSetting = new EditLocationSettings(m_objMainWindow);
                    bool IsModifyable = cEditLocSetting.IsProfileModifyable(acmProfileInfo);
                    ((MenuItem)BtnModemConn.ContextMenu.Items[0]).IsEnabled = IsModifyable;
                }
                BtnModemConn.ContextMenu.IsOpen = true;
            }
        }
        /// <summary>
        /// launch Edit Dialog for currently connected ADPT_MODEM
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemEditModem_Click(object sender, RoutedEventArgs e)
        {
            // Reads the active modem profile again and stops if none is active.
            string strProfileName = m_objMainWindow.GetConnectedProfileByAdapter(ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM);
            if (strProfileName == "") return;

            bool isProfileModifyable = AcPInvoke.IsProfileModifyableForWpf(strProfileName);
            if (isProfileModifyable)
            {
                long hwnd = new System.Windows.Interop.WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
                // Opens the sheet on the modem page, then reloads the list and starts the helper
                // process, as the Ethernet edit does.
                AcPInvoke.LaunchPageOfEditPropSheetForWpf(strProfileName, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_MODEM_PAGE, hwnd);
                m_objMainWindow.RefreshComboProfileList();

                // this will be redundant here as RefreshComboProfileList will launch this
                // but, just in case if that behavior is changed
                System.Diagnostics.Process.Start("AcWin7Hlpr.exe", "createjumplist");
            }
        }

        private void EthernetIcon_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Refreshes before deciding, so the right-click menu reflects the current connection
            // rather than the last page update.
            UpdateConnectionDetails();
            EthernetIcon_MouseLeftButtonDown();
        }

        /// <summary>
        /// Start Animaiton for Modem flow 
        /// </summary>
        /// <param name="bStart"></param>
        public void StartModemAnimation(bool bStart)
        {
            if (bStart)
            {
                // Mirrors StartEthernetAnimation, with two differences: the modem has no 802.1x
                // styles, and the disconnect button is always enabled.
                Path_Connected.Visibility = Visibility.Visible;
                if (m_bFirewallEnabledEthernet || m_bFirewallEnabledModem)
                {
                    ImageTPfirewall.Visibility = Visibility.Visible;
                }
                else
                {
                    ImageTPfirewall.Visibility = Visibility.Hidden;
                }

                // Chooses between the VPN and plain modem styles from the cached modem profile
                // name.
                if (AcPInvoke.CanShowVpnLabel(m_strConnectedModemProfileName))
                {
                    BtnModemConn.Style = (Style)TryFindResource("Modem_Connected_VPN");
                }
                else
                {
                    BtnModemConn.Style = (Style)TryFindResource("Modem_Connected");
                }
                BtnModemConn.Opacity = 1;


                // Dims the Ethernet button unless it is also connected; the style key "Eathernet"
                // must match the XAML as spelled.
                if (!m_bIsEthernetConnected)
                {
                    BtnEthernetConn.Style = (Style)TryFindResource("Eathernet");
                    BtnEthernetConn.Opacity = 0.5;
                }
                BtnDiscOtherConnections.IsEnabled = true;
                BtnDiscOtherConnections.Visibility = Visibility.Visible;

                if (m_objMainWindow.m_bAnimationsEnabled)
                {
                    // Begun as controllable so that SetDefaultStyles and SetDefaultStylesForModem
                    // can stop it.
                    m_ModemAnimation.Begin(this, true);
                }
                else
                {
                    ellipse_Modem.Fill = Brushes.White;
                    m_ModemAnimation.Stop(this);
                }
            }
            else
            {
                m_ModemAnimation.Stop(this);
            }
        } // end of StartModemAnimation

        public void StartPhoneAnimation(bool bStart)
        {
        } // end of StartPhoneAnimation

        /// <summary>
        /// OnClick of Disconnect
        /// UnApplyProfile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDiscOtherConnections_Click(object sender, RoutedEventArgs e)
        {
            // When both are connected, the user picks the profile in the selection dialog. When
            // only one is connected, that profile is disconnected directly, and when neither is
            // connected, nothing happens.
            if (m_bIsEthernetConnected && m_bIsModemConnected)
            {
                ArrayList arrProfiles = new ArrayList();
                arrProfiles.Add(m_strConnectedEthernetProfileName);
                arrProfiles.Add(m_strConnectedModemProfileName);
                SelectLocation selectLocationDialog = new SelectLocation(m_objMainWindow, arrProfiles);
                // Reuses the connect dialog for disconnection by relabelling its button and hiding
                // its two info texts.
                selectLocationDialog.BtnConnect.Content = Access_Connections.Resource.AccessConnectionsResource.Disconnect;
                selectLocationDialog.tbInfo1.Visibility = Visibility.Hidden;
                selectLocationDialog.tbInfo2.Visibility = Visibility.Hidden;
                // Height 150 shrinks the dialog once its info texts are hidden.
                selectLocationDialog.Window.Height = 150;
                // The flag must be set before ShowDialog, because ShowDialog blocks until the
                // dialog closes.
                selectLocationDialog.m_bDisconnect = true;
                selectLocationDialog.Owner = m_objMainWindow;
                selectLocationDialog.ShowDialog();
            }
            else
            {
                if (m_bIsEthernetConnected)
                {
                    // Ethernet is checked first, though only one flag can be true in this branch.
                    m_objMainWindow.AcPrfMgr.DisconnectProfile(m_strConnectedEthernetProfileName);
                }
                else if (m_bIsModemConnected)
                {
                    m_objMainWindow.AcPrfMgr.DisconnectProfile(m_strConnectedModemProfileName);
                }
            }
        }

        /// <summary>
        /// this functin update the connection status
        /// </summary>
        public void UpDateConnectionStatus()
        {
            // Refreshes the cached state first; each adapter is then styled as connected with a
            // tooltip, or reset.
            UpdateConnectionDetails();

            if (m_bIsEthernetConnected)
            {
                StartEthernetAnimation(true);
                // The tooltip text is built from m_sCurrentEthernetAdptSettings, which the refresh
                // above selected.
                BtnEthernetConn.ToolTip = SetEthernetSummaryListView();
            }
            else
            {
                SetDefaultStylesForEthernet();
            }

            if (m_bIsModemConnected)
            {
                StartModemAnimation(true);
                // The modem tooltip is built from m_sCurrentModemAdptSettings, which the same
                // refresh selected.
                BtnModemConn.ToolTip = SetModemSummaryListView();
            }
            else
            {
                SetDefaultStylesForModem();
            }

            // A full reset happens only when neither adapter is connected. It also restores
            // opacity and hides the path, the firewall image and the disconnect button, which the
            // per-adapter resets leave alone.
            if (!m_bIsEthernetConnected && !m_bIsModemConnected)
            {
                SetDefaultStyles();
            }
        } // end of UpDateConnectionStatus

        /// <summary>
        /// this function set the default styles/ stop animation for Ethernet and modem
        /// </summary>
        public void SetDefaultStyles()
        {
            // Stops both glows; Stop affects only storyboards begun as controllable on this page.
            m_EtherAnimation.Stop(this);
            m_ModemAnimation.Stop(this);
            Path_Connected.Visibility = Visibility.Hidden;
            ImageTPfirewall.Visibility = Visibility.Hidden;
            BtnEthernetConn.Style = (Style)TryFindResource("Eathernet");
            BtnEthernetConn.Opacity = 1;
            BtnEthernetConn.ToolTip = null;
            BtnModemConn.Style = (Style)TryFindResource("Modem");
            BtnModemConn.Opacity = 1;
            BtnModemConn.ToolTip = null;
            BtnDiscOtherConnections.IsEnabled = false;
            BtnDiscOtherConnections.Visibility = Visibility.Hidden;
            // A transparent fill removes the white static mark set when animations are off.
            ellipse_Ethernet.Fill = Brushes.Transparent;
            ellipse_Modem.Fill = Brushes.Transparent;
        }

        /// <summary>
        /// this function do the UI changes for Ethernet
        /// </summary>
        public void SetDefaultStylesForEthernet()
        {
            // Resets only the Ethernet button's style, tooltip and ellipse; opacity and the shared
            // path, firewall image and disconnect button are left as they are.
            m_EtherAnimation.Stop(this);
            BtnEthernetConn.Style = (Style)TryFindResource("Eathernet");
            BtnEthernetConn.ToolTip = null;
            ellipse_Ethernet.Fill = Brushes.Transparent;
        }

        /// <summary>
        /// this function do the UI changes for Modem
        /// </summary>
        public void SetDefaultStylesForModem()
        {
            // Resets only the modem button's style, tooltip and ellipse, leaving the opacity set
            // by StartEthernetAnimation.
            m_ModemAnimation.Stop(this);
            BtnModemConn.Style = (Style)TryFindResource("Modem");
            BtnModemConn.ToolTip = null;
            ellipse_Modem.Fill = Brushes.Transparent;
        }

        /// <summary>
        ///  Is there an active ethernet profile? (native Ethernet only? no VPN, WiMax, etc currently)
        ///  returns TRUE if connected else FALSE
        ///  side effect: sets m_strConnectedEthernetProfileName if a profile is connected
        /// </summary>
        public bool IsEthernetProfileConnected()
        {
            // Resets first, so a call that finds no connected Ethernet profile clears the name and
            // flag left by the previous call.
            m_bIsEthernetConnected = false;
            m_strConnectedEthernetProfileName = "";

            System.Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();

            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);

                    // filter monitor mode profiles
                    if (acmLocationInfo.m_bIsMonitorModeProfile == 1)
                    {
                        // Monitor-mode profiles are skipped and never count as connected.
                        continue;
                    }
                    bool bIsConnected = false;
                    bool bVpnCheckNotRequired = false;

                    // Passes false as the second argument, whereas the tooltip builders pass true
                    // for their VPN activation check.
                    bIsConnected = m_objMainWindow.AcPrfMgr.GetProfileStatus(strProfileName, bVpnCheckNotRequired);
                    if (bIsConnected)
                    {
                        ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                        if (aAdptSettings.Length > 0)  // has association adapter
                        {
                            // In a profile with several adapters, the adapter whose PnP ID matches
                            // the active one decides. A profile connected through a non-Ethernet
                            // adapter is not counted, even if it also lists an Ethernet adapter.
                            if (aAdptSettings.Length > 1)
                            {
                                for (int i = 0; i < aAdptSettings.Length; i++)
                                {
                                    if (aAdptSettings[i].m_szPnpId.Equals(acmLocationInfo.m_szActiveAdptPnpId))
                                    {
                                        ACM_ADPT_TYPE thisAdaptType = aAdptSettings[i].m_eAdptType;
                                        if (ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET == thisAdaptType)
                                        {
                                            m_bIsEthernetConnected = true;
                                            m_strConnectedEthernetProfileName = strProfileName;
                                            // The first connected Ethernet profile in list order
                                            // wins, and later profiles are not examined.
                                            return true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With a single adapter, its type decides without any comparison
                                // of PnP IDs.
                                ACM_ADPT_TYPE thisAdaptType = aAdptSettings[0].m_eAdptType;
                                if (ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET == thisAdaptType)
                                {
                                    m_bIsEthernetConnected = true;
                                    m_strConnectedEthernetProfileName = strProfileName;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        } // end of IsEthernetProfileConnected

        /// <summary>
        ///  Is there an active Modem profile? (native Modem only? no VPN, WiMax, etc currently)
        ///  returns TRUE if connected else FALSE
        ///  side effect: sets m_strConnectedModemProfileName if a profile is connected
        /// </summary>
        public bool IsModemProfileConnected()
        {
            // Runs the same scan as IsEthernetProfileConnected, but matches the modem type and
            // sets the modem fields.
            m_bIsModemConnected = false;
            m_strConnectedModemProfileName = "";

            System.Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();

            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);

                    // filter monitor mode profiles
                    if (acmLocationInfo.m_bIsMonitorModeProfile == 1)
                    {
                        continue;
                    }
                    bool bIsConnected = false;
                    bool bVpnCheckNotRequired = false;

                    // Passes false as the second argument, as the Ethernet scan does.
                    bIsConnected = m_objMainWindow.AcPrfMgr.GetProfileStatus(strProfileName, bVpnCheckNotRequired);
                    if (bIsConnected)
                    {
                        ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                        if (aAdptSettings.Length > 0)  // has association adapter
                        {
                            if (aAdptSettings.Length > 1)
                            {
                                for (int i = 0; i < aAdptSettings.Length; i++)
                                {
                                    // In a multi-adapter profile, only the active adapter's type
                                    // counts, so a profile active on Ethernet is not reported as a
                                    // modem connection.
                                    if (aAdptSettings[i].m_szPnpId.Equals(acmLocationInfo.m_szActiveAdptPnpId))
                                    {
                                        ACM_ADPT_TYPE thisAdaptType = aAdptSettings[i].m_eAdptType;
                                        if (ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM == thisAdaptType)
                                        {
                                            m_bIsModemConnected = true;
                                            m_strConnectedModemProfileName = strProfileName;
                                            return true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ACM_ADPT_TYPE thisAdaptType = aAdptSettings[0].m_eAdptType;
                                if (ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM == thisAdaptType)
                                {
                                    m_bIsModemConnected = true;
                                    m_strConnectedModemProfileName = strProfileName;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        } // end of IsModemProfileConnected

        public void UpdateConnectionDetails()
        {
            // The three flags are cleared up front, so an adapter with no connection leaves them
            // false.
            m_bFirewallEnabledEthernet = false;
            m_bFirewallEnabledModem = false;
            m_bWiredOrWLANSecurityEnabled = false;
            // Also sets m_bIsEthernetConnected and m_strConnectedEthernetProfileName as side
            // effects.
            if (IsEthernetProfileConnected())
            {
                // Reads the connected profile's location again and keeps it in
                // m_statusAcmLocation.
                m_statusAcmLocation = this.m_objMainWindow.AcPrfMgr.GetLocation(m_strConnectedEthernetProfileName);
                ACMADPTSETTINGS[] AdptSettings = (ACMADPTSETTINGS[])m_statusAcmLocation.m_vAdptSettings;
                if (AdptSettings != null)
                {
                    // selecting current adaptor settings from the Adaptor settings array
                    if (m_statusAcmLocation.m_szActiveAdptPnpId != "")
                    {
                        // With an active PnP ID, a multi-adapter profile takes the matching entry;
                        // for example, active ID B among entries A and B picks the second. If no
                        // entry matches, the previous settings remain.
                        if (AdptSettings.Length > 1)
                        {
                            for (int i = 0; i < AdptSettings.Length; i++)
                            {
                                if (AdptSettings[i].m_szPnpId.CompareTo(m_statusAcmLocation.m_szActiveAdptPnpId) == 0)
                                {
                                    m_sCurrentEthernetAdptSettings = AdptSettings[i];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A one-entry profile takes that entry without comparing PnP IDs.
                            m_sCurrentEthernetAdptSettings = AdptSettings[0];
                        }
                    }
                    else
                    {
                        // With no active ID, the first entry is used; an empty array ends the
                        // method early.
                        if (AdptSettings.Length > 0)
                        {
                            m_sCurrentEthernetAdptSettings = AdptSettings[0];
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // The firewall flag counts only when the adapter carries its own security settings
                // (value 1); any nonzero m_bEnableFirewall converts to true.
                if (m_sCurrentEthernetAdptSettings.m_bSetSecuritySettings == 1)
                    m_bFirewallEnabledEthernet = Convert.ToBoolean(m_sCurrentEthernetAdptSettings.m_bEnableFirewall);
                // The 802.1x flag comes from the location's LAN settings, not from the adapter
                // entry, and is set only on the Ethernet path.
                m_bWiredOrWLANSecurityEnabled = Convert.ToBoolean(m_statusAcmLocation.m_acLANSettings.m_bEnableDot1xAuth);
            }

            // The modem branch picks its adapter entry by the same rules but sets only the modem
            // firewall flag.
            if (IsModemProfileConnected())
            {
                m_statusAcmLocation = this.m_objMainWindow.AcPrfMgr.GetLocation(m_strConnectedModemProfileName);
                ACMADPTSETTINGS[] AdptSettings = (ACMADPTSETTINGS[])m_statusAcmLocation.m_vAdptSettings;
                if (AdptSettings != null)
                {
                    // selecting current adaptor settings from the Adaptor settings array
                    if (m_statusAcmLocation.m_szActiveAdptPnpId != "")
                    {
                        if (AdptSettings.Length > 1)
                        {
                            for (int i = 0; i < AdptSettings.Length; i++)
                            {
                                if (AdptSettings[i].m_szPnpId.CompareTo(m_statusAcmLocation.m_szActiveAdptPnpId) == 0)
                                {
                                    m_sCurrentModemAdptSettings = AdptSettings[i];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_sCurrentModemAdptSettings = AdptSettings[0];
                        }
                    }
                    else
                    {
                        if (AdptSettings.Length > 0)
                        {
                            m_sCurrentModemAdptSettings = AdptSettings[0];
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // As for Ethernet, the modem firewall flag counts only when the adapter has its
                // own security settings.
                if (m_sCurrentModemAdptSettings.m_bSetSecuritySettings == 1)
                    m_bFirewallEnabledModem = Convert.ToBoolean(m_sCurrentModemAdptSettings.m_bEnableFirewall);
            }
        }

        /// <summary>
        /// this function will update the info in the tool tip
        /// </summary>
        public string SetEthernetSummaryListView()
        {
            // Builds the tooltip as lines joined with "\n": the connection type with its speed,
            // then the IP address, then an 802.1x line when that authentication is on.
            string strUpdateTTInfo = "";
            string strConntype = Access_Connections.Resource.AccessConnectionsResource.WIRED_LAN;
            ACMADAPTERINFO acmAdapInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(m_sCurrentEthernetAdptSettings.m_szPnpId);
            // A speed of zero leaves only the type label. Values below 10000 are divided by 10 and
            // suffixed KBPS, others by 10000 and suffixed MBPS; for example, 5600 gives 560 and
            // 1000000 gives 100.
            if (acmAdapInfo.dwSpeed > 0)
            {
                double dwConnspeed = 0;
                if (acmAdapInfo.dwSpeed < 10000)
                {
                    dwConnspeed = acmAdapInfo.dwSpeed / 10.0;
                    strConntype = strConntype + " - " + dwConnspeed.ToString() + Access_Connections.Resource.AccessConnectionsResource.KBPS;
                }
                else
                {
                    dwConnspeed = acmAdapInfo.dwSpeed / 10000.0;
                    strConntype = strConntype + " - " + dwConnspeed.ToString() + Access_Connections.Resource.AccessConnectionsResource.MBPS;
                }

            }
            strUpdateTTInfo = strConntype;

            // IP Address data
            string strIPAddrData = "";
            // The adapter address lookup passes the current adapter's PnP ID with false; the VPN
            // lookup below passes the phonebook entry name with true.
            ACMCLANSETTINGS stcaAcmLANSettings = this.m_objMainWindow.AcPrfMgr.GetAdaptersIpAddress(m_sCurrentEthernetAdptSettings.m_szPnpId, false);
            
            // Get the IP Address
            System.Array arrTempIpAddress = stcaAcmLANSettings.m_acmLANSettings.m_vStaticIp;
            // If the address array is null, the IP line stays empty and the VPN check is skipped.
            if (arrTempIpAddress != null)
            {
                if (arrTempIpAddress.Length > 0)
                {
                    foreach (string strIPAddr in arrTempIpAddress)
                    {
                        // Only the first address is shown, even when the adapter has several.
                        strIPAddrData = strIPAddr;    // take the first one
                        break;
                    }
                }
                else
                {
                    // An empty array shows the not-assigned text instead of a blank line.
                    strIPAddrData = Access_Connections.Resource.AccessConnectionsResource.IP_NOT_ASSIGNED;
                }

                // See whether VPN is present for this profile, if yes then check whether VPN is activated
                bool bIsVpnActivated = m_objMainWindow.AcPrfMgr.GetProfileStatus(m_strConnectedEthernetProfileName, true);
                // The VPN address replaces the adapter address only when VPN is enabled in the
                // adapter settings, the profile reports VPN as active and no custom dialer is
                // configured.
                if (Convert.ToBoolean(m_sCurrentEthernetAdptSettings.m_bEnableVpn) && bIsVpnActivated)
                {
                    ACMVPNSETTINGS vpnSettings = m_sCurrentEthernetAdptSettings.m_VpnSettings;
                    if (vpnSettings.m_szCustomDialer.Length == 0)
                    {
                        // VPN connection has priority as seen in QS Bubbles, so show VPN IP address
                        // Get the VPN IP Address
                        System.Array arrVPNIpAddress = m_objMainWindow.AcPrfMgr.GetAdaptersIpAddress(vpnSettings.m_szPhBkEntryName, true).m_acmLANSettings.m_vStaticIp;
                        // A null VPN address array reads as no address assigned.
                        if (arrVPNIpAddress != null && arrVPNIpAddress.Length > 0)
                        {
                            foreach (string strVPNIPAddr in arrVPNIpAddress)
                            {
                                strIPAddrData = strVPNIPAddr;    // take the first one
                                break;
                            }
                        }
                        else
                        {
                            // An active VPN with no address shows the not-assigned text, even if
                            // the adapter itself has an address.
                            strIPAddrData = Access_Connections.Resource.AccessConnectionsResource.IP_NOT_ASSIGNED;
                        }
                    }
                }
            }
            // Display the IP Address
            strUpdateTTInfo = strUpdateTTInfo + "\n" + strIPAddrData;

            // 802.1x - only on login credentials and manual credentials
            if (m_bWiredOrWLANSecurityEnabled)
            {
                // Added only when UpdateConnectionDetails found 802.1x enabled on the connected
                // Ethernet profile.
                strUpdateTTInfo = strUpdateTTInfo + "\n" + Access_Connections.Resource.AccessConnectionsResource.AUTH_8021X;
            }

            return strUpdateTTInfo;
        } // end of SetEthernetSummaryListView

        /// <summary>
        /// this function will update the info in the tool tip
        /// </summary>
        public string SetModemSummaryListView()
        {
            // Builds the same kind of tooltip as the Ethernet version, with the dial-up label and
            // the modem settings and without an 802.1x line.
            string strUpdateTTInfo = "";
            string strConntype = Access_Connections.Resource.AccessConnectionsResource.DIAL_UP;
            ACMADAPTERINFO acmAdapInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(m_sCurrentModemAdptSettings.m_szPnpId);
            // Applies the same speed rule as the Ethernet tooltip: below 10000 divided by 10 with
            // KBPS, otherwise divided by 10000 with MBPS.
            if (acmAdapInfo.dwSpeed > 0)
            {
                double dwConnspeed = 0;
                if (acmAdapInfo.dwSpeed < 10000)
                {
                    dwConnspeed = acmAdapInfo.dwSpeed / 10.0;
                    strConntype = strConntype + " - " + dwConnspeed.ToString() + Access_Connections.Resource.AccessConnectionsResource.KBPS;
                }
                else
                {
                    dwConnspeed = acmAdapInfo.dwSpeed / 10000.0;
                    strConntype = strConntype + " - " + dwConnspeed.ToString() + Access_Connections.Resource.AccessConnectionsResource.MBPS;
                }

            }
            strUpdateTTInfo = strConntype;

            // IP Address data
            string strIPAddrData = "";
            ACMCLANSETTINGS stcaAcmLANSettings = this.m_objMainWindow.AcPrfMgr.GetAdaptersIpAddress(m_sCurrentModemAdptSettings.m_szPnpId, false);
            
            // Get the IP Address
            System.Array arrTempIpAddress = stcaAcmLANSettings.m_acmLANSettings.m_vStaticIp;
            if (arrTempIpAddress != null)
            {
                if (arrTempIpAddress.Length > 0)
                {
                    foreach (string strIPAddr in arrTempIpAddress)
                    {
                        strIPAddrData = strIPAddr;    // take the first one
                        break;
                    }
                }
                else
                {
                    strIPAddrData = Access_Connections.Resource.AccessConnectionsResource.IP_NOT_ASSIGNED;
                }

                // See whether VPN is present for this profile, if yes then check whether VPN is activated
                bool bIsVpnActivated = m_objMainWindow.AcPrfMgr.GetProfileStatus(m_strConnectedModemProfileName, true);
                // The VPN address replaces the modem's own address under the same three conditions
                // as for Ethernet.
                if (Convert.ToBoolean(m_sCurrentModemAdptSettings.m_bEnableVpn) && bIsVpnActivated)
                {
                    ACMVPNSETTINGS vpnSettings = m_sCurrentModemAdptSettings.m_VpnSettings;
                    if (vpnSettings.m_szCustomDialer.Length == 0)
                    {
                        // VPN connection has priority as seen in QS Bubbles, so show VPN IP address
                        // Get the VPN IP Address
                        System.Array arrVPNIpAddress = m_objMainWindow.AcPrfMgr.GetAdaptersIpAddress(vpnSettings.m_szPhBkEntryName, true).m_acmLANSettings.m_vStaticIp;
                        if (arrVPNIpAddress != null && arrVPNIpAddress.Length > 0)
                        {
                            foreach (string strVPNIPAddr in arrVPNIpAddress)
                            {
                                strIPAddrData = strVPNIPAddr;    // take the first one
                                break;
                            }
                        }
                        else
                        {
                            strIPAddrData = Access_Connections.Resource.AccessConnectionsResource.IP_NOT_ASSIGNED;
                        }
                    }
                }
            }
            // Display the IP Address
            strUpdateTTInfo = strUpdateTTInfo + "\n" + strIPAddrData;

            return strUpdateTTInfo;
        } // end of SetModemSummaryListView

        /// <summary>
        /// get the ethernet status
        /// </summary>
        /// <returns>adapter enabled status </returns>
        public bool IsEthernetAdapterFound()
        {
            // Uses the same status-0 test as GetEthernetAdapterPnpID, so this is true exactly when
            // that method returns a non-empty ID.
            bool bIsEthernetAvailable = false;

            System.Array vPnpIdList;
            vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET);
            if (vPnpIdList != null)
            {
                // pick the first one is useable
                foreach (string szPnpId in vPnpIdList)
                {
                    ACMADAPTERINFO adapInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(szPnpId);
                    if (adapInfo.dwStatus == 0)
                    {
                        bIsEthernetAvailable = true;
                        break;
                    }
                }
            }

            return bIsEthernetAvailable;
        } // end of IsEthernetAdapterFound


        /// <summary>
        /// get the modem status
        /// </summary>
        /// <returns>adapter enabled status </returns>
        public bool IsModemAdapterFound()
        {
            // Any listed modem PnP ID counts; unlike the Ethernet version, no adapter status is
            // checked.
            bool bIsModemAvailable = false;

            System.Array vPnpIdList;
            vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM);
            if (vPnpIdList != null && vPnpIdList.Length > 0)
            {
                bIsModemAvailable = true;
            }

            return bIsModemAvailable;
        } // end of IsModemAdapterFound
    } 
}
