using System;
using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ViewWWAN.xaml, the Mobile Broadband page.
    /// </summary>
    public partial class ViewWWAN : Page
    {
        private Window1 m_objMainWindow;
        private string m_strConnectedWwanProfileName = "";

        /// <summary>The WAN menu that lists the mobile broadband adapters.</summary>
        public CWanMenu cWanMenu;
        /// <summary>The mobile broadband adapters; Window1 fills it at startup and on device change.</summary>
        public AcAllWwanAdptsInfo _allWWAnAdptsInfo;
        /// <summary>Set by Window1; false means the WAN status is polled.</summary>
        public bool m_bIsSupportEventDrivenWanCard;
        /// <summary>A network search started here has not finished yet.</summary>
        public bool m_bWanSearchInProgress;
        /// <summary>A search finished while the page was not showing; the page lists it when loaded.</summary>
        public bool m_bWanSearchFinishedButUInotUpdated;

        public ViewWWAN(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            cWanMenu = new CWanMenu(objMainWindow);
        }

        /// <summary>
        /// The PnP id of the adapter the page uses, or "" when the index is out of range.
        /// </summary>
        private string GetCurrentPnpID()
        {
            int nNdx = _allWWAnAdptsInfo.nCurWANAdptNdx;
            if (0 <= nNdx && nNdx < _allWWAnAdptsInfo.nNumOfWANAdapters)
            {
                return _allWWAnAdptsInfo.arrayAllWANAdptInfo[nNdx].szPnpID;
            }
            return "";
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshUIStatus();
            // A search finished while another page was showing: list its results now.
            if (m_bWanSearchFinishedButUInotUpdated)
            {
                GetCacheGSMNetworks();
            }
        }

        /// <summary>
        /// Starts the service's network search, after the radio check. The service posts the
        /// scan-completed message when it is done.
        /// </summary>
        private void BtnFindWAN_Click(object sender, RoutedEventArgs e)
        {
            if (m_objMainWindow.CheckSoftwareBIOSRadioStateAndPerformNecessaryOps(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN) == 1)
            {
                return;
            }
            if (m_objMainWindow.AcPrfMgr.StartNetworkScan(GetCurrentPnpID()) == 0)
            {
                m_bWanSearchInProgress = true;
                tbSearchState.Text = AccessConnectionsResource.SEARCHING;
            }
        }

        /// <summary>
        /// Lists the networks the adapter's last finished search found, or says that none was
        /// found, and clears the search flags.
        /// </summary>
        public void GetCacheGSMNetworks()
        {
            int nNetworks = AcPageHlpr.FillNetworkList(LVwanNetworks, m_objMainWindow.AcPrfMgr.GetNetworkList(GetCurrentPnpID()));
            tbNoNetworks.Text = (nNetworks == 0) ? AccessConnectionsResource.NO_NETWORKS_FOUND : "";
            m_bWanSearchInProgress = false;
            m_bWanSearchFinishedButUInotUpdated = false;
        }

        /// <summary>
        /// The service reports that its wide scan started.
        /// </summary>
        public void OnWideScanStartCompleted()
        {
            tbSearchState.Text = AccessConnectionsResource.SEARCHING;
        }

        /// <summary>
        /// The service reports that its wide scan stopped.
        /// </summary>
        public void OnWideScanStopCompleted()
        {
            tbSearchState.Text = AccessConnectionsResource.SEARCH_STOPPED;
        }

        /// <summary>
        /// Connects the profile made for the adapter's current service provider, after the radio
        /// check and the warnings that apply.
        /// </summary>
        private void BtnConnectEvdo_Click(object sender, RoutedEventArgs e)
        {
            string strProfileName = GetDefaultProfileMatchingCurrentServiceProvider(GetCurrentPnpID());
            if (strProfileName.Equals(""))
            {
                MessageBox.Show(m_objMainWindow, AccessConnectionsResource.WARN_NO_WAN_PROFILE_FOR_PROVIDER,
                                AccessConnectionsResource.AccessConnections, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (m_objMainWindow.CheckSoftwareBIOSRadioStateAndPerformNecessaryOps(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN) == 1)
            {
                return;
            }
            if (m_objMainWindow.m_bExclRadCtrlEnabled && !m_objMainWindow.ShowWarnExclusiveMode(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN))
            {
                return;
            }
            if (m_objMainWindow.IsAnyProfileConnected() && !m_objMainWindow.m_strConnectedProfileName.Equals(strProfileName)
                && !m_objMainWindow.ShowWarnProfileConnected())
            {
                return;
            }
            m_objMainWindow.AcPrfMgr.ConnectProfile(strProfileName);
        }

        /// <summary>
        /// The first non-hidden, non-monitor-mode mobile broadband profile whose service provider
        /// is the adapter's current one; "" when there is none or no provider.
        /// </summary>
        public string GetDefaultProfileMatchingCurrentServiceProvider(string strPnpID)
        {
            string strProvider = m_objMainWindow.AcPrfMgr.GetWanConnectionStatus(strPnpID, !m_bIsSupportEventDrivenWanCard).m_szServiceProvider;
            Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();
            if (string.IsNullOrEmpty(strProvider) || vLocationList == null)
            {
                return "";
            }
            foreach (string strProfileName in vLocationList)
            {
                ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);
                if (acmLocationInfo.m_bIsMonitorModeProfile != 1
                    && strProvider.Equals(acmLocationInfo.m_acWanSettings.m_szServiceProvider)
                    && Array.Exists((ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings, s => s.m_eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN))
                {
                    return strProfileName;
                }
            }
            return "";
        }

        /// <summary>
        ///  Is there an active mobile broadband profile?
        ///  returns TRUE if connected else FALSE
        ///  side effect: keeps the connected profile's name for UpDateConnectionStatus
        /// </summary>
        public bool IsWwanProfileConnected()
        {
            m_strConnectedWwanProfileName = AcPageHlpr.GetConnectedProfile(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN);
            return m_strConnectedWwanProfileName != "";
        }

        /// <summary>
        /// Shows the connected mobile broadband profile, or not connected, then the provider and
        /// signal.
        /// </summary>
        public void UpDateConnectionStatus()
        {
            IsWwanProfileConnected();
            tbConnectionStatus.Text = AcPageHlpr.GetConnectionText(m_strConnectedWwanProfileName);
            RefreshUISignalStrengthStatus();
        }

        /// <summary>
        /// Shows the mobile broadband radio and airplane mode states, then the connection status.
        /// </summary>
        public void RefreshUIStatus()
        {
            tbRadioStatus.Text = AcPageHlpr.GetRadioText(m_objMainWindow.AcPrfMgr, ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN);
            tbAirplaneMode.Text = AcPageHlpr.GetAirplaneModeText(m_objMainWindow.AcPrfMgr);
            UpDateConnectionStatus();
        }

        /// <summary>
        /// Shows the adapter's current service provider and signal strength.
        /// </summary>
        public void RefreshUISignalStrengthStatus()
        {
            string strPnpID = GetCurrentPnpID();
            if (strPnpID.Equals(""))
            {
                SetDefaultTowerDetails();
                return;
            }
            ACMWANSTATUS sWanStatus = m_objMainWindow.AcPrfMgr.GetWanConnectionStatus(strPnpID, !m_bIsSupportEventDrivenWanCard);
            if (string.IsNullOrEmpty(sWanStatus.m_szServiceProvider))
            {
                SetDefaultTowerDetails();
                return;
            }
            tbServiceProvider.Text = string.Format(AccessConnectionsResource.SERVICE_PROVIDER, sWanStatus.m_szServiceProvider);
            tbSignalStrength.Text = string.Format(AccessConnectionsResource.SIGNAL_QUALITY, sWanStatus.m_dwSignalStrength);
        }

        /// <summary>
        /// Resets the provider and signal shown.
        /// </summary>
        public void SetDefaultTowerDetails()
        {
            tbServiceProvider.Text = string.Format(AccessConnectionsResource.SERVICE_PROVIDER, AccessConnectionsResource.UNKNOWN);
            tbSignalStrength.Text = "";
        }

        /// <summary>
        /// Shows or hides the detailed status line: the adapter's description and whether it
        /// supports GSM.
        /// </summary>
        public void ShowDetailStatus(bool bShow)
        {
            string strPnpID = GetCurrentPnpID();
            if (bShow && !strPnpID.Equals(""))
            {
                ACMADAPTERINFO acmAdapterInfo = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(strPnpID);
                bool bIsGsm = m_objMainWindow.AcPrfMgr.GetWanAdapterSupportType(strPnpID) != eMWANAdptSupportType.MWAN_ADPT_NOT_SPT;
                tbDetailStatus.Text = acmAdapterInfo.szDescription + " (" + (bIsGsm ? AccessConnectionsResource.GSM : AccessConnectionsResource.NOT_GSM) + ")";
            }
            tbDetailStatus.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
