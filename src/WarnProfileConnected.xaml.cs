using System.Windows;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Warns that connecting will disconnect the profile that is connected now.
    /// </summary>
    public partial class WarnProfileConnected : Window
    {
        /// <summary>
        /// Names the connected profile, as Window1.IsAnyProfileConnected finds it.
        /// </summary>
        public WarnProfileConnected(Window1 objMainWindow)
        {
            InitializeComponent();
            objMainWindow.IsAnyProfileConnected();
            tbWarning.Text = string.Format(AccessConnectionsResource.WARN_PROFILE_CONNECTED, objMainWindow.m_strConnectedProfileName);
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
