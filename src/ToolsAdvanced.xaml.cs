using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ToolsAdvanced.xaml, the Tools tab: the options of ToolsBasic and the
    /// Mobile Broadband and WiMAX tools
    /// </summary>
    public partial class ToolsAdvanced : Page
    {
        private Window1 m_objMainWindow;

        public ToolsAdvanced(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            FrameOptions.Navigate(new ToolsBasic(m_objMainWindow));
            if (m_objMainWindow.m_objAcModUiConfigDetails.eMobileBroadbandTool == AcModUiConfigDetails.ShowOrHide.Hide)
            {
                BtnMobileBroadband.Visibility = Visibility.Collapsed;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            EnableDisableWanWiMAXControls();
        }

        /// <summary>
        /// Enables the Mobile Broadband and WiMAX buttons only when such an adapter is present
        /// </summary>
        public void EnableDisableWanWiMAXControls()
        {
            BtnMobileBroadband.IsEnabled = m_objMainWindow.m_cViewWwan.cWanMenu.GetAcAllWwanAdptsInfo().nNumOfWANAdapters > 0;
            BtnWiMax.IsEnabled = m_objMainWindow.m_cViewWiMax.GetAllWiMaxAdaptersInfo().nNumOfWiMaxAdapters > 0;
        }

        /// <summary>
        /// Opens the connection page of the clicked button's type on the Connect to the Internet tab
        /// </summary>
        private void BtnConnPage_Click(object sender, RoutedEventArgs e)
        {
            m_objMainWindow.TabConnToInternet.IsSelected = true;
            RadioButton rbtnConnType = (sender == BtnMobileBroadband) ? m_objMainWindow.RBtnWWAN : m_objMainWindow.RBtnWiMax;
            rbtnConnType.IsChecked = true;
        }
    }
}
