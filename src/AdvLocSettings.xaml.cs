using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for AdvLocSettings.xaml, the Location Profiles tab in advanced mode.
    /// The profile list and its Edit button are an EditLocationSettings page shown in a frame.
    /// </summary>
    public partial class AdvLocSettings : Page
    {
        private Window1 m_objMainWindow;
        private EditLocationSettings m_cEditLocSettings;

        public AdvLocSettings(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            m_cEditLocSettings = new EditLocationSettings(objMainWindow);
            m_cEditLocSettings.LbProfiles.SelectionChanged += LbProfiles_SelectionChanged;
            FrameProfiles.Navigate(m_cEditLocSettings);
            BtnCreate.IsEnabled = !m_objMainWindow.IsCreateDisabled();
        }

        /// <summary>
        /// list the adapters of the selected profile: description and type
        /// </summary>
        private void LbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LvAdapters.Items.Clear();
            string strProfileName = m_cEditLocSettings.LbProfiles.SelectedItem as string;
            if (strProfileName == null)
            {
                return;
            }
            foreach (ACMADPTSETTINGS sAdptSettings in m_objMainWindow.AcPrfMgr.GetLocation(strProfileName).m_vAdptSettings)
            {
                LvAdapters.Items.Add(new string[] { sAdptSettings.m_szAdptDescr, GetAdapterTypeText(sAdptSettings.m_eAdptType) });
            }
        }

        private static string GetAdapterTypeText(ACM_ADPT_TYPE eAdptType)
        {
            switch (eAdptType)
            {
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET:
                    return AccessConnectionsResource.WIRED_LAN;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM:
                    return AccessConnectionsResource.DIAL_UP;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ADSL:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_CABLE:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_PPPOE:
                    return AccessConnectionsResource.WIRED_BROADBAND;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX_WLAN:
                    return AccessConnectionsResource.WIRELESS_LAN;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
                    return AccessConnectionsResource.WIRELESS_WAN;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
                    return AccessConnectionsResource.WIMAX;
                default:
                    return AccessConnectionsResource.UNKNOWN;
            }
        }

        private void BtnCreate_Click(object sender, RoutedEventArgs e)
        {
            AcPInvoke.LaunchWizardForWpf(new WindowInteropHelper(m_objMainWindow).Handle.ToInt64());
            m_objMainWindow.RefreshComboProfileList();
            m_cEditLocSettings.SelectActiveProfile();
        }
    }
}
