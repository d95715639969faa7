using System.Windows;
using System.Windows.Interop;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for SaveLocProfile.xaml: the temporary profile is connected; Yes opens
    /// its settings so that it can be saved, No closes.
    /// </summary>
    public partial class SaveLocProfile : Window
    {
        private Window1 m_objMainWindow;
        private string m_strProfileName;

        public SaveLocProfile(Window1 objMainWindow, string strProfileName)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            m_strProfileName = strProfileName;
            tbMessage.Text = string.Format(AccessConnectionsResource.ASK_SAVE_TEMP_PROFILE, strProfileName);
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            long hwnd = new WindowInteropHelper(this).Handle.ToInt64();
            AcPInvoke.LaunchPageOfEditPropSheetForWpf(m_strProfileName, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_GENERAL_PAGE, hwnd);
            m_objMainWindow.RefreshComboProfileList();
            Close();
        }
    }
}
