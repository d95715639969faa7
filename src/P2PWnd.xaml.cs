/*
 * Hosts an ActiveX peer-to-peer control inside a WPF window through a WindowsFormsHost that is
 * built when the window loads. Activating the control focuses it and turns off the main window's
 * location saving through RegHlpr. The close button turns location saving back on and hides the
 * window, so the hosted control survives and can be reactivated. Status checks read the control's
 * community status code, and termination is signalled with a registered window message.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Access_Connections
{
    /// <summary>
    /// Interaction logic for P2PWnd.xaml
    /// </summary>
    public partial class P2PWnd : Window
    {
        System.Windows.Forms.Integration.WindowsFormsHost fh;
        AxP2PControlLib.AxP2PControl p2p;

        [DllImport("user32.dll")]
        public static extern uint RegisterWindowMessage(string str);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);        
            
        public P2PWnd()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The host and control are built here, not in the constructor, so p2p stays null until
            // the window has loaded, and the null checks below make calls before then do nothing.
            fh = new System.Windows.Forms.Integration.WindowsFormsHost();
            p2p = new AxP2PControlLib.AxP2PControl();
            fh.Child = p2p;
            grid3.Children.Add(fh);
            ActivateP2P(true);                
        }

        public void ActivateP2P(bool bActivate)
        {
            if (p2p != null)
            {
                p2p.OnTabSelectionChanged(bActivate);
                if (bActivate == true)
                {
                    p2p.Focus();
                    // Assumes the application's main window is a Window1; the cast throws
                    // otherwise.
                    Window1 wind = (Window1)System.Windows.Application.Current.MainWindow;
                    RegHlpr reg = new RegHlpr(wind);
                    reg.DisableSetWindowLocation();
                }
            }
        }
                
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (IsP2PActive() == true)
            {
                // Tells the control it is deselected only while its community status is nonzero.
                p2p.OnTabSelectionChanged(false);
            }            
            Window1 wind = (Window1)System.Windows.Application.Current.MainWindow;
            RegHlpr reg = new RegHlpr(wind);
            reg.EnableSetWindowLocation();
            
            Hide();
        }

        private void CancelClosingEventHander(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (p2p != null)
            {
                // Once the control exists, closing is cancelled and the window is hidden, keeping
                // the control for later reuse.
                e.Cancel = true;
                Hide();
            }
        }

        private void Frame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void OnWindowMinClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        
        public void TerminateRequested()
        {
            // RegisterWindowMessage returns the same id for the same string across processes, so
            // the control can recognise this message.
            uint terminateCalled = RegisterWindowMessage("g_nrRegMsgP2PTerminateRequested_");
            SendMessage(p2p.Handle, terminateCalled, (IntPtr)0, (IntPtr)0);
            return;
        }

        public bool IsP2PActive()
        {
            String str;
            uint status;
            // Needs WindowLoaded to have run first, since p2p is created there.
            p2p.GetCommunityStatus(out str, out status);

            // Status 0 means inactive; any other value counts as active.
            if (status == 0)
                return false;

            return true;
        }

        public bool IsConnected()
        {
            String str;
            uint status;
            p2p.GetCommunityStatus(out str, out status);

            // Only status 2 counts as connected, so other nonzero values are active but not
            // connected.
            if (status == 2)
                return true;

            return false;
        }

        public void Stop()
        {
            p2p.Stop();
        }
    }
}
