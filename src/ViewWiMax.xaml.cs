using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ViewWiMax.xaml, the WiMAX connection page
    /// </summary>
    public partial class ViewWiMax : Page
    {
        private Window1 m_objMainWindow;
        private string m_strConnectedWiMaxProfileName = "";
        /// <summary>
        /// PnP id of the WiMAX adapter the page uses; "" means the first adapter of the list
        /// </summary>
        public string m_strPnpID = "";
        /// <summary>
        /// true from a started search until its results are listed
        /// </summary>
        public bool m_bWmaxSearchInProgress;

        public ViewWiMax(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            ShowIntelWiMAXDemo();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshUIStatus();
        }

        /// <summary>
        /// get the WiMAX adapters of the service
        /// </summary>
        /// <returns>count, PnP ids and Mini PCI flags of the WiMAX adapters</returns>
        public AcAllWiMaxAdptsInfo GetAllWiMaxAdaptersInfo()
        {
            AcAllWiMaxAdptsInfo sAllWiMaxAdptsInfo = new AcAllWiMaxAdptsInfo();
            System.Array vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX);
            int nCount = (vPnpIdList == null) ? 0 : vPnpIdList.Length;

            sAllWiMaxAdptsInfo.nNumOfWiMaxAdapters = nCount;
            sAllWiMaxAdptsInfo.arrayAllWiMaxAdptInfo = new AcAdptInfo[nCount];
            sAllWiMaxAdptsInfo.arrayIsMiniPCICard = new bool[nCount];
            for (int i = 0; i < nCount; i++)
            {
                string szPnpId = (string)vPnpIdList.GetValue(i);
                sAllWiMaxAdptsInfo.arrayAllWiMaxAdptInfo[i].szPnpID = szPnpId;
                sAllWiMaxAdptsInfo.arrayIsMiniPCICard[i] = (m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(szPnpId).bIsMiniPCICard == 1);
            }
            return sAllWiMaxAdptsInfo;
        }

        /// <summary>
        /// the adapter the page uses: m_strPnpID, or the first WiMAX adapter when it is not set
        /// </summary>
        private string GetWiMaxPnpID()
        {
            if (!m_strPnpID.Equals(""))
            {
                return m_strPnpID;
            }
            AcAllWiMaxAdptsInfo sAllWiMaxAdptsInfo = GetAllWiMaxAdaptersInfo();
            return (sAllWiMaxAdptsInfo.nNumOfWiMaxAdapters > 0) ? sAllWiMaxAdptsInfo.arrayAllWiMaxAdptInfo[0].szPnpID : "";
        }

        private void BtnFindWiMax_Click(object sender, RoutedEventArgs e)
        {
            StartWiMaxSearch();
        }

        /// <summary>
        /// starts the WiMAX search again, e.g. after resume
        /// </summary>
        public void FindWiMAXafterSuspendResume()
        {
            StartWiMaxSearch();
        }

        /// <summary>
        /// after the radio check, asks the service to search for WiMAX networks; the service posts
        /// the scan-completed message (lParam 2) when it is done
        /// </summary>
        private void StartWiMaxSearch()
        {
            // 1 means a radio is off in the BIOS; the user has been told already.
            if (m_objMainWindow.CheckSoftwareBIOSRadioStateAndPerformNecessaryOps(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WIMAX) == 1)
            {
                return;
            }
            if (m_objMainWindow.AcPrfMgr.StartNetworkScan(GetWiMaxPnpID()) == 0)
            {
                m_bWmaxSearchInProgress = true;
                LVWiMaxNetworks.Items.Clear();
                tbSearchStatus.Text = AccessConnectionsResource.SEARCHING;
            }
        }

        /// <summary>
        /// lists the networks the finished WiMAX search found
        /// </summary>
        public void GetCacheWmaxNetowrks()
        {
            m_bWmaxSearchInProgress = false;
            LVWiMaxNetworks.Items.Clear();
            System.Array vNetworkList = m_objMainWindow.AcPrfMgr.GetNetworkList(GetWiMaxPnpID());
            if (vNetworkList != null)
            {
                foreach (ACMNETWORK sNetwork in vNetworkList)
                {
                    LVWiMaxNetworks.Items.Add(new KeyValuePair<string, string>(sNetwork.m_szName, sNetwork.m_dwSignalStrength.ToString() + "%"));
                }
            }
            tbSearchStatus.Text = (LVWiMaxNetworks.Items.Count == 0) ? AccessConnectionsResource.NO_NETWORKS_FOUND : "";
        }

        private void BtnWiMAXdemo_Click(object sender, RoutedEventArgs e)
        {
            m_objMainWindow.LaunchIntelWiMAXdemoVideo();
        }

        /// <summary>
        /// shows the WiMAX demo button for the en-US and ja-JP UI cultures when the demo is
        /// installed, else hides it
        /// </summary>
        public void ShowIntelWiMAXDemo()
        {
            string strCulture = CultureInfo.CurrentUICulture.Name;
            bool bShow = (strCulture.Equals("en-US") || strCulture.Equals("ja-JP"))
                && !new RegHlpr(m_objMainWindow).GetIntelWiMAXDemoInstallPath().Equals("");
            BtnWiMAXdemo.Visibility = bShow ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        ///  Is there an active WiMAX profile?
        ///  returns TRUE if connected else FALSE
        ///  side effect: sets m_strConnectedWiMaxProfileName if a profile is connected
        /// </summary>
        public bool IsWiMaxProfileConnected()
        {
            m_strConnectedWiMaxProfileName = "";

            System.Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();
            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    ACMLOCATION acmLocationInfo = m_objMainWindow.AcPrfMgr.GetLocation(strProfileName);

                    // skip monitor mode profiles and profiles that are not connected
                    if (acmLocationInfo.m_bIsMonitorModeProfile == 1 || !m_objMainWindow.AcPrfMgr.GetProfileStatus(strProfileName, false))
                    {
                        continue;
                    }
                    ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                    if (aAdptSettings == null)
                    {
                        continue;
                    }
                    // In a multi-adapter profile only the active adapter decides the type.
                    foreach (ACMADPTSETTINGS sAdptSettings in aAdptSettings)
                    {
                        if ((aAdptSettings.Length == 1 || sAdptSettings.m_szPnpId.Equals(acmLocationInfo.m_szActiveAdptPnpId))
                            && sAdptSettings.m_eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX)
                        {
                            m_strConnectedWiMaxProfileName = strProfileName;
                            return true;
                        }
                    }
                }
            }

            return false;
        } // end of IsWiMaxProfileConnected

        /// <summary>
        /// shows the connected WiMAX profile, or that none is connected
        /// </summary>
        public void UpDateConnectionStatus()
        {
            tbConnStatus.Text = IsWiMaxProfileConnected()
                ? string.Format(AccessConnectionsResource.CONNECTED_TO, m_strConnectedWiMaxProfileName)
                : AccessConnectionsResource.NOT_CONNECTED;
        }

        /// <summary>
        /// redraws the WiMAX radio state, the airplane mode and the connection status
        /// </summary>
        public void RefreshUIStatus()
        {
            bool bOn = false;
            tbRadioStatus.Text = "";
            if (m_objMainWindow.AcPrfMgr.GetSoftwareControlledDeviceRadioStateInBIOS(ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WIMAX, out bOn) == 0)
            {
                tbRadioStatus.Text = bOn ? AccessConnectionsResource.RADIO_ON : AccessConnectionsResource.RADIO_OFF;
            }
            // Airplane mode is on when the master radio is off.
            if (m_objMainWindow.AcPrfMgr.GetSoftwareControlledMasterRadioStateFromBIOS(out bOn) == 0)
            {
                tbAirplaneMode.Text = bOn ? AccessConnectionsResource.AIRPLANE_MODE_OFF : AccessConnectionsResource.AIRPLANE_MODE_ON;
            }
            UpDateConnectionStatus();
        }

        /// <summary>
        /// shows or hides the detailed status line (the adapter description)
        /// </summary>
        /// <param name="bShow">true to show</param>
        public void ShowDetailStatus(bool bShow)
        {
            if (bShow)
            {
                tbDetailStatus.Text = m_objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(GetWiMaxPnpID()).szDescription;
            }
            tbDetailStatus.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
