using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ACCOMWrapperLib;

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
        /// list the adapters of the selected profile
        /// </summary>
        private void LbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LbAdapters.Items.Clear();
            string strProfileName = m_cEditLocSettings.LbProfiles.SelectedItem as string;
            if (strProfileName == null)
            {
                return;
            }
            foreach (ACMADPTSETTINGS sAdptSettings in m_objMainWindow.AcPrfMgr.GetLocation(strProfileName).m_vAdptSettings)
            {
                LbAdapters.Items.Add(sAdptSettings.m_szAdptDescr);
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
