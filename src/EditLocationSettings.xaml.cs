using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for EditLocationSettings.xaml, the Location Profiles tab in basic mode
    /// </summary>
    public partial class EditLocationSettings : Page
    {
        private Window1 m_objMainWindow;

        public EditLocationSettings(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            SelectActiveProfile();
        }

        /// <summary>
        /// refill the list of the non-hidden profiles and select the last active one
        /// </summary>
        public void SelectActiveProfile()
        {
            FillProfileList();
            LbProfiles.SelectedItem = m_objMainWindow.AcPrfMgr.GetLastActiveLocation();
        }

        /// <summary>
        /// tell whether the profile's settings may be edited
        /// </summary>
        /// <param name="acmLocation">the profile's record</param>
        /// <returns>false for a temporary or monitor-mode profile, else true</returns>
        public bool IsProfileModifyable(ACMLOCATION acmLocation)
        {
            return acmLocation.m_bIsTempProfile != 1 && acmLocation.m_bIsMonitorModeProfile != 1;
        }

        /// <summary>
        /// refill the list of the non-hidden profiles, keeping the selected one
        /// </summary>
        private void FillProfileList()
        {
            object objSelected = LbProfiles.SelectedItem;
            LbProfiles.Items.Clear();
            Array vLocationList = m_objMainWindow.AcPrfMgr.GetNonHiddenLocationList();
            if (vLocationList != null)
            {
                foreach (string strProfileName in vLocationList)
                {
                    LbProfiles.Items.Add(strProfileName);
                }
            }
            LbProfiles.SelectedItem = objSelected;
        }

        private void LbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strProfileName = LbProfiles.SelectedItem as string;
            BtnEdit.IsEnabled = strProfileName != null && IsProfileModifyable(m_objMainWindow.AcPrfMgr.GetLocation(strProfileName));
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            long hwnd = new WindowInteropHelper(m_objMainWindow).Handle.ToInt64();
            AcPInvoke.LaunchPageOfEditPropSheetForWpf((string)LbProfiles.SelectedItem, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_GENERAL_PAGE, hwnd);
            m_objMainWindow.RefreshComboProfileList();
            FillProfileList();
        }
    }
}
