using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for P2P.xaml, the Peer to Peer tab: it opens the peer-to-peer window
    /// </summary>
    public partial class P2P : Page
    {
        private Window1 m_objMainWindow;

        public P2P(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
        }

        /// <summary>
        /// Creates the peer-to-peer window once and shows it; its first Loaded creates and
        /// activates the control, so only a window loaded before is activated here.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            bool bLoadedBefore = m_objMainWindow.p2pWnd != null;
            if (!bLoadedBefore)
            {
                m_objMainWindow.p2pWnd = new P2PWnd();
            }
            m_objMainWindow.p2pWnd.Show();
            if (bLoadedBefore)
            {
                m_objMainWindow.p2pWnd.ActivateP2P(true);
            }
        }

        /// <summary>
        /// The tab is left: the control is told that it is no longer selected.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_objMainWindow.p2pWnd != null)
            {
                m_objMainWindow.p2pWnd.ActivateP2P(false);
            }
        }
    }
}
