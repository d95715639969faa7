/*
 * Reads the named profile's adapter settings from the service, asks the service for each adapter's
 * status and, for Ethernet, its cable state, and adds one three-column row per adapter to the
 * list.
 */
using System.Windows;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ConnStatusPopUp.xaml: the profile did not connect; lists what the
    /// service says of each of its adapters. The OK button closes.
    /// </summary>
    public partial class ConnStatusPopUp : Window
    {
        public ConnStatusPopUp(Window1 objMainWindow, string strProfileName)
        {
            InitializeComponent();
            tbMessage.Text = string.Format(AccessConnectionsResource.PROFILE_NOT_CONNECTED, strProfileName);
            foreach (ACMADPTSETTINGS sAdptSettings in objMainWindow.AcPrfMgr.GetLocation(strProfileName).m_vAdptSettings)
            {
                // A dwStatus of 0 counts as available; any other value shows as not available.
                string strStatus = (objMainWindow.AcPrfMgr.GetAdaptersInfoFromPnpID(sAdptSettings.m_szPnpId).dwStatus == 0)
                    ? AccessConnectionsResource.ADAPTER_AVAILABLE : AccessConnectionsResource.ADAPTER_NOT_AVAILABLE;
                // Adapters other than Ethernet keep this empty cable column, so every row still
                // has three entries.
                string strCable = "";
                if (sAdptSettings.m_eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET)
                {
                    strCable = objMainWindow.AcPrfMgr.GetAdapterMediaConnectionStatus(sAdptSettings.m_szPnpId)
                        ? AccessConnectionsResource.CABLE_PLUGGED_IN : AccessConnectionsResource.CABLE_UNPLUGGED;
                }
                LvAdapters.Items.Add(new string[] { sAdptSettings.m_szAdptDescr, strStatus, strCable });
            }
        }
    }
}
