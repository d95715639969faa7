using System.Windows;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Warns that exclusive radio control is on, so connecting with one radio turns the others off.
    /// </summary>
    public partial class WarnExclusiveMode : Window
    {
        /// <summary>
        /// Names the radio (Wi-Fi, Mobile Broadband or WiMAX) that the connection will use.
        /// </summary>
        public WarnExclusiveMode(Window1 objMainWindow, ACM_BIOS_RADIO_TYPE eRadioType)
        {
            InitializeComponent();
            string strRadio = AccessConnectionsResource.WIRELESS_LAN;
            if (eRadioType == ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN)
            {
                strRadio = AccessConnectionsResource.WIRELESS_WAN;
            }
            else if (eRadioType == ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WIMAX)
            {
                strRadio = AccessConnectionsResource.WIMAX;
            }
            tbWarning.Text = string.Format(AccessConnectionsResource.WARN_EXCLUSIVE_MODE, strRadio);
        }

        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
