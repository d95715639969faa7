using System.Windows;
using System.Windows.Controls;
using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for ToolsBasic.xaml, the Options tab: the user's options as check boxes
    /// </summary>
    public partial class ToolsBasic : Page
    {
        private Window1 m_objMainWindow;

        public ToolsBasic(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;

            RegHlpr regHlpr = new RegHlpr(m_objMainWindow);
            int nUserPreferences = regHlpr.GetUserPreferences();
            ChkAnimations.IsChecked = (nUserPreferences & Window1.AC_ENABLE_ANIMATIONS_BIT) > 0;
            ChkWiMaxFirst.IsChecked = (nUserPreferences & Window1.AC_DISPLAY_WIMAX_DEFAULT) > 0;
            ChkProgressIndicator.IsChecked = (regHlpr.GetNotificationOptions() & Window1.AC_DISPLAY_PROGRESS_INDICATOR_BIT) > 0;
        }

        /// <summary>
        /// Sets or clears the clicked option's bit and writes it back; the animations option
        /// also takes effect in the main window at once.
        /// </summary>
        private void Option_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkOption = (CheckBox)sender;
            bool bChecked = chkOption.IsChecked == true;
            RegHlpr regHlpr = new RegHlpr(m_objMainWindow);
            if (chkOption == ChkProgressIndicator)
            {
                regHlpr.SetNotificationOptions(SetOrClearBit(regHlpr.GetNotificationOptions(), Window1.AC_DISPLAY_PROGRESS_INDICATOR_BIT, bChecked));
                return;
            }
            int nBit = (chkOption == ChkAnimations) ? Window1.AC_ENABLE_ANIMATIONS_BIT : Window1.AC_DISPLAY_WIMAX_DEFAULT;
            regHlpr.SetUserPreferences(SetOrClearBit(regHlpr.GetUserPreferences(), nBit, bChecked));
            if (chkOption == ChkAnimations)
            {
                m_objMainWindow.m_bAnimationsEnabled = bChecked;
            }
        }

        private static int SetOrClearBit(int nValue, int nBit, bool bSet)
        {
            return bSet ? (nValue | nBit) : (nValue & ~nBit);
        }
    }
}
