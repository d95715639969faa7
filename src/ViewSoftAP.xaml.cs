using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ViewSoftAP.xaml, the Mobile Hotspot tab
    /// </summary>
    public partial class ViewSoftAP : Page
    {
        private Window1 m_objMainWindow;

        public ViewSoftAP(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Shows the hotspot's state as the service reports it: on or off, its network name and
        /// the number of connected clients
        /// </summary>
        public void UpdateUI()
        {
            bool bOn;
            string strSSID;
            uint dwClients;
            CSoftAPManager.COMWrapper.GetSoftAPStatus(out bOn, out strSSID, out dwClients);
            tbSoftAPState.Text = bOn ? AccessConnectionsResource.HOTSPOT_ON : AccessConnectionsResource.HOTSPOT_OFF;
            tbNetworkName.Text = string.Format(AccessConnectionsResource.HOTSPOT_NETWORK_NAME, strSSID);
            tbClients.Text = string.Format(AccessConnectionsResource.HOTSPOT_CLIENTS, dwClients);
        }

        /// <summary>
        /// Shows what changed and refreshes the hotspot's state
        /// </summary>
        /// <param name="nMsg">one of CSoftAPManager's four message ids</param>
        public void UpdateSoftAPStatus(int nMsg)
        {
            if (nMsg == CSoftAPManager.InternetConnectionStatusChangeMessage)
            {
                tbLastChange.Text = AccessConnectionsResource.HOTSPOT_CHANGED_INTERNET;
            }
            else if (nMsg == CSoftAPManager.WlanRadioStateChangedMessage)
            {
                tbLastChange.Text = AccessConnectionsResource.HOTSPOT_CHANGED_WLAN_RADIO;
            }
            else if (nMsg == CSoftAPManager.SoftAPConnectStatusChangeMessage)
            {
                tbLastChange.Text = AccessConnectionsResource.HOTSPOT_CHANGED_STATE;
            }
            else if (nMsg == CSoftAPManager.SoftAPClientConnectStatusChangeMessage)
            {
                tbLastChange.Text = AccessConnectionsResource.HOTSPOT_CHANGED_CLIENTS;
            }
            UpdateUI();
        }
    }
}
