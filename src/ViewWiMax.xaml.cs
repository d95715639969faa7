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
            // A search finished while another page was showing (Window1 cleared the flag, and the
            // page still says it is searching): list its results now.
            if (!m_bWmaxSearchInProgress && tbSearchStatus.Text == AccessConnectionsResource.SEARCHING)
            {
                GetCacheWmaxNetowrks();
            }
        }

        /// <summary>
        /// get the WiMAX adapters of the service
        /// </summary>
        /// <returns>count, PnP ids and Mini PCI flags of the WiMAX adapters</returns>
        public AcAllWiMaxAdptsInfo GetAllWiMaxAdaptersInfo()
        {
            AcAllWiMaxAdptsInfo sAllWiMaxAdptsInfo = new AcAllWiMaxAdptsInfo();
            sAllWiMaxAdptsInfo.arrayAllWiMaxAdptInfo = AcPageHlpr.GetAdapters(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX, out sAllWiMaxAdptsInfo.arrayIsMiniPCICard);
            sAllWiMaxAdptsInfo.nNumOfWiMaxAdapters = sAllWiMaxAdptsInfo.arrayAllWiMaxAdptInfo.Length;
            return sAllWiMaxAdptsInfo;
        }

        /// <summary>
        /// the adapter the page uses: m_strPnpID, or the first WiMAX adapter when it is not set
        /// </summary>
        private string GetWiMaxPnpID()
        {
            return AcPageHlpr.GetPnpIdOrFirst(m_strPnpID, GetAllWiMaxAdaptersInfo().arrayAllWiMaxAdptInfo);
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
            int nNetworks = AcPageHlpr.FillNetworkList(LVWiMaxNetworks, m_objMainWindow.AcPrfMgr.GetNetworkList(GetWiMaxPnpID()));
            tbSearchStatus.Text = (nNetworks == 0) ? AccessConnectionsResource.NO_NETWORKS_FOUND : "";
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
            m_strConnectedWiMaxProfileName = AcPageHlpr.GetConnectedProfile(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX);
            return m_strConnectedWiMaxProfileName != "";
        }

        /// <summary>
        /// shows the connected WiMAX profile, or that none is connected
        /// </summary>
        public void UpDateConnectionStatus()
        {
            IsWiMaxProfileConnected();
            tbConnStatus.Text = AcPageHlpr.GetConnectionText(m_strConnectedWiMaxProfileName);
        }

        /// <summary>
        /// redraws the WiMAX radio state, the airplane mode and the connection status
        /// </summary>
        public void RefreshUIStatus()
        {
            tbRadioStatus.Text = AcPageHlpr.GetRadioText(m_objMainWindow.AcPrfMgr, ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WIMAX);
            tbAirplaneMode.Text = AcPageHlpr.GetAirplaneModeText(m_objMainWindow.AcPrfMgr);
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
