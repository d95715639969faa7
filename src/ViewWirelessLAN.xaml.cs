using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ViewWirelessLAN.xaml: the Wi-Fi page of the Connect tab.
    /// </summary>
    public partial class ViewWirelessLAN : Page
    {
        private Window1 m_objMainWindow;
        private string m_strConnectedProfileName = "";

        /// <summary>
        /// Whether this user may apply profiles; set at startup, read before connecting.
        /// </summary>
        public bool m_bUserCanApplyProfile = true;

        /// <summary>
        /// The PnP id of the Wi-Fi adapter the page uses; "" means the first one of the list.
        /// </summary>
        public string m_strPnpID = "";

        /// <summary>
        /// Set by IsWlanProfileConnected: whether a Wi-Fi profile is connected.
        /// </summary>
        public bool m_bIsAnyProfileConnected;

        /// <summary>
        /// Lets the page finish loading before the search: its tick stops it and runs FindWlan.
        /// </summary>
        public DispatcherTimer m_timerWiFiLoaded = new DispatcherTimer();

        public ViewWirelessLAN(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            m_timerWiFiLoaded.Tick += new EventHandler(m_timerWiFiLoaded_Tick);
        }

        private void m_timerWiFiLoaded_Tick(object sender, EventArgs e)
        {
            m_timerWiFiLoaded.Stop();
            FindWlan();
        }

        /// <summary>
        /// Without a connected Wi-Fi profile the page searches at once (this is how "findwlan"
        /// reaches the search when it switches to this page); a connected page searches only when
        /// asked, or through m_timerWiFiLoaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshUIStatus();
            if (!m_bIsAnyProfileConnected)
            {
                FindWlan();
            }
        }

        private void BtnFindWlan_Click(object sender, RoutedEventArgs e)
        {
            FindWlan();
        }

        /// <summary>
        /// Shows or hides the connected profile's details below the network list.
        /// </summary>
        private void BtnDetails_Click(object sender, RoutedEventArgs e)
        {
            Visibility eVisibility = (LVwlanDetails.Visibility == Visibility.Visible) ? Visibility.Hidden : Visibility.Visible;
            RectDetails.Visibility = eVisibility;
            LVwlanDetails.Visibility = eVisibility;
            RefreshDetailsList();
        }

        /// <summary>
        /// True unless the user is limited and the network options lack the allow-all-users bit.
        /// </summary>
        public bool CanLimitedUserApplyProfile()
        {
            if (!m_objMainWindow.m_bLimitedUser)
            {
                return true;
            }
            RegHlpr regHlpr = new RegHlpr(m_objMainWindow);
            return (regHlpr.GetNetworkOptions() & Window1.AC_ALLOW_ALL_USERS_TO_APPLY_BIT) > 0;
        }

        /// <summary>
        /// Adds an Edit item to the menu; its click raises the handler.
        /// </summary>
        public void AddEditPopMenuForConnectedAdapter(ContextMenu mnu, RoutedEventHandler handler)
        {
            MenuItem menuItemEdit = new MenuItem();
            menuItemEdit.Header = AccessConnectionsResource.EDIT;
            menuItemEdit.Click += handler;
            mnu.Items.Add(menuItemEdit);
        }

        /// <summary>
        /// The service's Wi-Fi adapters: count, PnP ids and Mini PCI flags.
        /// </summary>
        public AcAllWlanAdptsInfo GetAllWlanAdaptersInfo()
        {
            AcAllWlanAdptsInfo allWlanAdptsInfo = new AcAllWlanAdptsInfo();
            allWlanAdptsInfo.arrayAllWLAdptInfo = AcPageHlpr.GetAdapters(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN, out allWlanAdptsInfo.arrayIsMiniPCICard);
            allWlanAdptsInfo.nNumOfWLAdapters = allWlanAdptsInfo.arrayAllWLAdptInfo.Length;
            return allWlanAdptsInfo;
        }

        /// <summary>
        /// The adapter the page uses: m_strPnpID, or the first Wi-Fi adapter while it is "".
        /// </summary>
        private string GetPnpID()
        {
            return AcPageHlpr.GetPnpIdOrFirst(m_strPnpID, GetAllWlanAdaptersInfo().arrayAllWLAdptInfo);
        }

        /// <summary>
        /// Is a Wi-Fi profile connected? Sets m_bIsAnyProfileConnected and keeps the profile's name.
        /// Monitor mode profiles are skipped; a multi-adapter profile is decided by its active adapter.
        /// </summary>
        public bool IsWlanProfileConnected()
        {
            m_strConnectedProfileName = AcPageHlpr.GetConnectedProfile(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN);
            m_bIsAnyProfileConnected = m_strConnectedProfileName != "";
            return m_bIsAnyProfileConnected;
        }

        /// <summary>
        /// After the radio check, asks the service for the Wi-Fi networks in range and lists them.
        /// </summary>
        public void FindWlan()
        {
            // 1: a radio is off; the user has been told already.
            if (m_objMainWindow.CheckSoftwareBIOSRadioStateAndPerformNecessaryOps(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WLAN) == 1)
            {
                return;
            }
            string strPnpID = GetPnpID();
            m_objMainWindow.AcPrfMgr.StartNetworkScan(strPnpID);
            int nNetworks = AcPageHlpr.FillNetworkList(LVNetworks, m_objMainWindow.AcPrfMgr.GetNetworkList(strPnpID));
            tbNoNetworks.Visibility = (nNetworks == 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Redraws the status: connected profile, signal, radio and airplane mode, and the details.
        /// </summary>
        public void RefreshUIStatus()
        {
            ProfileManagerClass acPrfMgr = m_objMainWindow.AcPrfMgr;
            bool bConnected = IsWlanProfileConnected();
            tbStatus.Text = AcPageHlpr.GetConnectionText(m_strConnectedProfileName);
            tbSignal.Text = "";
            if (bConnected)
            {
                RefreshUISignalStrengthStatus(acPrfMgr.GetWlConnectionStatus(GetPnpID(), false).dwSignalQuality);
            }
            tbRadio.Text = AcPageHlpr.GetRadioText(acPrfMgr, ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WLAN);
            tbAirplaneMode.Text = AcPageHlpr.GetAirplaneModeText(acPrfMgr);
            RefreshDetailStatus();
            RefreshDetailsList();
        }

        /// <summary>
        /// Shows the signal quality, in percent.
        /// </summary>
        public void RefreshUISignalStrengthStatus(uint nSignalQuality)
        {
            tbSignal.Text = string.Format(AccessConnectionsResource.SIGNAL_QUALITY, nSignalQuality);
        }

        /// <summary>
        /// Shows or hides the detailed status line (adapter and data rate).
        /// </summary>
        public void ShowDetailStatus(bool bShow)
        {
            tbDetailStatus.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            RefreshDetailStatus();
        }

        /// <summary>
        /// The detailed status line: the adapter's description and, when connected, its data rate.
        /// </summary>
        private void RefreshDetailStatus()
        {
            if (tbDetailStatus.Visibility != Visibility.Visible)
            {
                return;
            }
            string strPnpID = GetPnpID();
            string strStatus = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(strPnpID).szDescription;
            if (m_bIsAnyProfileConnected)
            {
                // Rates are in units of 100 bps; below 1 Mbps they show in Kbps.
                uint nDataRate = m_objMainWindow.AcPrfMgr.GetWlConnectionStatus(strPnpID, false).dwDataRate;
                strStatus += " - " + ((nDataRate < 10000u) ? (nDataRate / 10.0) + AccessConnectionsResource.KBPS
                    : (nDataRate / 10000.0) + AccessConnectionsResource.MBPS);
            }
            tbDetailStatus.Text = strStatus;
        }

        /// <summary>
        /// Fills the details list, when shown, with the connected Wi-Fi profile's summary lines.
        /// </summary>
        private void RefreshDetailsList()
        {
            if (LVwlanDetails.Visibility != Visibility.Visible)
            {
                return;
            }
            LVwlanDetails.Items.Clear();
            m_objMainWindow.UpdateConnectionDetails();
            // The details are those of the first connected profile; shown only when it is Wi-Fi.
            if (m_objMainWindow.m_sAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN)
            {
                foreach (string strLine in m_objMainWindow.SetSummaryListView().Split('\n'))
                {
                    LVwlanDetails.Items.Add(strLine);
                }
            }
        }

        /// <summary>
        /// A temporary Wi-Fi profile failed to connect: asks whether to open its settings and, on
        /// yes, opens them and returns true.
        /// </summary>
        public bool LaunchToWizard(string strProfileName)
        {
            MessageBoxResult eResult = MessageBox.Show(m_objMainWindow, string.Format(AccessConnectionsResource.ASK_OPEN_WLAN_PROFILE_SETTINGS, strProfileName),
                AccessConnectionsResource.AccessConnections, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (eResult != MessageBoxResult.Yes)
            {
                return false;
            }
            long hwnd = new WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
            AcPInvoke.LaunchPageOfEditPropSheetForWpf(strProfileName, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_GENERAL_PAGE, hwnd);
            m_objMainWindow.RefreshComboProfileList();
            return true;
        }
    }
}
