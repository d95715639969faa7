using System.Collections;
using System.Windows;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for SelectLocation.xaml: the user picks one of several profiles to
    /// connect or, in disconnect mode, to disconnect. The Cancel button closes with false.
    /// </summary>
    public partial class SelectLocation : System.Windows.Window
    {
        private Window1 m_objMainWindow;
        /// <summary>
        /// true: BtnConnect disconnects the chosen profile instead of connecting it
        /// </summary>
        public bool m_bDisconnect;

        public SelectLocation(Window1 objMainWindow, ArrayList arrProfiles)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            foreach (object objProfileName in arrProfiles)
            {
                LbProfiles.Items.Add(objProfileName.ToString());
            }
            LbProfiles.SelectedIndex = 0;
        }

        private void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            string strProfileName = LbProfiles.SelectedItem as string;
            if (strProfileName == null)
            {
                return;
            }
            if (m_bDisconnect)
            {
                m_objMainWindow.AcPrfMgr.DisconnectProfile(strProfileName);
            }
            else
            {
                m_objMainWindow.AcPrfMgr.ConnectProfile(strProfileName);
            }
            DialogResult = true;
        }
    }
}
