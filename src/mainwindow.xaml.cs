/*
 * Runs the main window of a connection manager whose profiles and adapters are reached through
 * AcPrfMgr and AcPInvoke. The constructor allows one copy per session and forwards command-line
 * requests to a running copy as posted messages; OnMainWindowLoaded builds the four connection
 * views, applies UI configuration and registry preferences, and hooks MessageProc for the
 * service's registered notifications. Progress events set m_bWaitingForFinishEvent, keeping the
 * views disabled until a finished or aborted event arrives, while one-shot DispatcherTimers delay
 * and merge refresh work. BtnAdvanced's label names the view a click switches to, so a label of
 * BASIC means the advanced view is showing.
 */
using ACCOMWrapperLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Access_Connections.Resource;

namespace Access_Connections
{
	public partial class Window1 : System.Windows.Window
	{
		/// <summary>
		/// Signature of VpnStatusChanged, which m_TimerRefreshVPN_Tick raises after it has set the
		/// VPN launch button's visibility for a non-empty profile name.
		/// </summary>
		public delegate void VpnStatusChangedHandler();

		/// <summary>
		/// Kind of connection the connected profile uses, set by UpdateConnectionDetails.
		/// NOTCONNECTED means no profile is connected, and UNKNOWN covers adapter types the switch
		/// there does not map.
		/// </summary>
		public enum ePROFILECONNECTED
		{
			WLAN = 0,
			WWAN = 1,
			WIMAX = 2,
			LAN = 3,
			MODEM = 4,
			ADSL = 5,
			NOTCONNECTED = 6,
			UNKNOWN = 7
		}

		/// <summary>
		/// Event types compared with ACMEVENT.m_dwEventType in MessageProc. Only these two values
		/// enable or disable the connection views and drive the progress bar.
		/// </summary>
		public const int EVENT_PROFILE_CONNECT = 3;

		public const int EVENT_PROFILE_DISCONNECT = 4;

		/// <summary>
		/// Processing flags are matched by exact equality in MessageProc's switch, not tested as
		/// bits, so an event carrying a combination of these values matches no case and changes
		/// nothing.
		/// </summary>
		public const int ACEVENT_PROCESSING_INPROGRESS = 2;

		public const int ACEVENT_PROCESSING_FINISHED = 4;

		public const int ACEVENT_PROCESSING_ABORTED = 8;

		/// <summary>
		/// Bit in the value from RegHlpr.GetUserPreferences; when set, m_bAnimationsEnabled is
		/// true.
		/// </summary>
		public const int AC_ENABLE_ANIMATIONS_BIT = 2;

		/// <summary>
		/// Bit in the same user preferences. It selects the WiMAX page at startup, but only when a
		/// WiMAX adapter exists and no profile is connected.
		/// </summary>
		public const int AC_DISPLAY_WIMAX_DEFAULT = 8;

		/// <summary>
		/// lParam values of the scan-completed notification that tell a Mobile Broadband scan from
		/// a WiMAX scan.
		/// </summary>
		public const int LPARAM_WAN_SCAN_COMPLETED = 1;

		public const int LPARAM_WMAX_SCAN_COMPLETED = 2;

		/// <summary>
		/// Standard Win32 message ids that MessageProc compares against the incoming msg.
		/// </summary>
		private const int WM_PAINT = 15;

		/// <summary>
		/// Each WM_DEVICECHANGE restarts the ten-second device refresh timer, whatever its wParam
		/// holds.
		/// </summary>
		private const int WM_DEVICECHANGE = 537;

		private const int DBT_DEVICEARRIVAL = 32768;

		private const int DBT_DEVICEREMOVECOMPLETE = 32772;

		private const int DBT_DEVNODESCHANGED = 7;

		/// <summary>
		/// WM_USER_FINDWLAN and WM_USER_SHOW_LOCATIONTAB are WM_USER + 1 and WM_USER + 2, private
		/// ids that a second copy of the program posts to this window.
		/// </summary>
		private const int WM_USER = 1024;

		/// <summary>
		/// Besides its usual meaning, a second copy posts this message to ask this window to come
		/// to the front.
		/// </summary>
		private const int WM_SETFOCUS = 7;

		private const int WM_CLOSE = 16;

		private const int WM_USER_FINDWLAN = 1025;

		private const int WM_USER_SHOW_LOCATIONTAB = 1026;

		private const int WM_DWMCOMPOSITIONCHANGED = 798;

		private const int WM_QUERYENDSESSION = 17;

		private const int WM_USER_VPNPROC_EXIT = 3005;

		/// <summary>
		/// Policy bits read through ReadCCPSettings. The CCP values are tested in its first output
		/// and the PCP value in its third.
		/// </summary>
		public const uint CCP_DISABLE_CREATE_LOC_PRF = 8u;

		public const uint CCP_DISABLE_CHECK_FOR_UPDATES = 128u;

		public const uint CCP_ADM_DISABLE_SOFTAP = 4096u;

		public const uint PCP_SET_INET_CONN_SHARING = 131072u;

		/// <summary>
		/// Stays NOTCONNECTED until UpdateConnectionDetails finds a connected profile.
		/// </summary>
		public Window1.ePROFILECONNECTED m_eProfileConnected = Window1.ePROFILECONNECTED.NOTCONNECTED;

		public const int AC_ALLOW_ALL_USERS_TO_APPLY_BIT = 1;

		/// <summary>
		/// Tested against RegHlpr.GetNotificationOptions, not the user preferences, to decide
		/// whether the connect progress bar is shown.
		/// </summary>
		public const int AC_DISPLAY_PROGRESS_INDICATOR_BIT = 4;

		/// <summary>
		/// Service presence is judged by whether this named mutex can be opened;
		/// IsAcSvcUpandRunning never takes ownership of it.
		/// </summary>
		private const string ACSVC_STARTED_MUTEXNAME = "Global\\_AcSvc_started_MutexName";

		/// <summary>
		/// The message ids from here down to the WAN signal id are zero until OnMainWindowLoaded
		/// assigns them, the first two from the profile manager and the rest from
		/// RegisterWindowMessage, just after MessageProc is hooked.
		/// </summary>
		private int g_nAcSvcNotifyMsgForPrfStatus;

		private int g_nAcSvcNotifyMsgForPrfProgress;

		private uint g_nAcSvcNotifyMsgForWanWmaxAsyncScanCompleted;

		private uint g_nAcSvcNotifyMsgForWideScanStartOpCompleted;

		private uint g_nAcSvcNotifyMsgForWideScanStopOpCompleted;

		private uint g_nAcSvcNotifyMsgForWlanRadioStateChanged;

		private uint g_nAcSvcNotifyMsgForWlanSignalQualityChanged;

		private uint g_nAcSvcNotifyMsgForWmaxRadioStateChanged;

		private uint g_nAcSvcNotifyMsgForWanRadioStateChanged;

		private uint g_nAcSvcNotifyMsgForWanSignalQualityChanged;

		/// <summary>
		/// Set by the close button so that the Closing handler, reached again through this.Close(),
		/// does not prompt or save a second time.
		/// </summary>
		private bool m_bWindowCloseClicked;

		/// <summary>
		/// Busy flag: true between an in-progress event and its finished or aborted event. While
		/// set, the Connect button's enabled state is left alone, the progress bar cannot be
		/// dismissed and the profile list is not refreshed from the details timer.
		/// </summary>
		private bool m_bWaitingForFinishEvent;

		public bool m_bLimitedUser;

		public bool m_bExclRadCtrlEnabled;

		public bool m_bMasterRadioPresent;

		public bool m_bUserCannotCreateProfile;

		/// <summary>
		/// Set true when the user disconnects through the Connect button. SaveProfileDialog then
		/// clears it instead of offering the wizard for that profile.
		/// </summary>
		private bool m_bLaunchToWizard;

		public ViewWirelessLAN m_cViewWirelessLAN;

		public ViewWWAN m_cViewWwan;

		public ViewWiMax m_cViewWiMax;

		public ViewOtherConnections m_cViewOtherConn;

		public P2PWnd p2pWnd;

		public AcModUiConfigDetails m_objAcModUiConfigDetails = new AcModUiConfigDetails();

		public bool m_bBTEnabled = true;

		/// <summary>
		/// A System.Timers.Timer runs its Elapsed handler off the UI thread; here it is only
		/// switched off on close.
		/// </summary>
		private System.Timers.Timer m_TimerProfileStatus = new System.Timers.Timer(1000.0);

		internal ProfileManagerClass AcPrfMgr = new ProfileManagerClass();

		/// <summary>
		/// Lookup tables from progress stage ids to percentages, one table per adapter kind, read
		/// by pbConnProgress_Update.
		/// </summary>
		private AcProgressHashTable m_acProgressHashTable = new AcProgressHashTable();

		public bool m_bAnimationsEnabled = true;

		/// <summary>
		/// Every ten minutes, once started in OnMainWindowLoaded, this asks Windows to trim the
		/// process working set.
		/// </summary>
		private DispatcherTimer m_FlushMemory = new DispatcherTimer();

		/// <summary>
		/// The DispatcherTimers below run their Tick on the UI thread and are used one-shot: each
		/// Tick handler stops its own timer first, so restarting a timer before it fires only
		/// pushes the work later.
		/// </summary>
		private DispatcherTimer m_timerShowProfileSaveDialog = new DispatcherTimer();

		private DispatcherTimer m_PaintTimer = new DispatcherTimer();

		private DispatcherTimer m_timerConnDetails = new DispatcherTimer();

		private DispatcherTimer m_TimerRefreshVPN = new DispatcherTimer();

		private DispatcherTimer m_TimerRemovepbConnProgbar = new DispatcherTimer();

		private DispatcherTimer m_TimerFindWiMax = new DispatcherTimer();

		/// <summary>
		/// Profile name that m_TimerRefreshVPN_Tick uses; RefreshVpnLaunchButton overwrites it, so
		/// the last request before the tick wins.
		/// </summary>
		private string m_strRefreshVpnProfileName = "";

		/// <summary>
		/// Temporary profile waiting for the save dialog; cleared by
		/// m_timerShowProfileSaveDialog_Tick whether or not the dialog ran.
		/// </summary>
		private string m_strSaveProfileName = "";

		public string _sActiveWLadptPnpid = "";

		public string m_strIntelWiMAXdemoAppName = "Intel_wimax_demo.exe";

		public static RoutedUICommand HelpCommand;

		/// <summary>
		/// Set on every early-exit path of the constructor so that the Closing handler returns
		/// without prompting or saving.
		/// </summary>
		private bool m_bIsAppClosingDueToAnotherInstance;

		/// <summary>
		/// Delays the reaction to device changes; its Tick handler is attached in
		/// OnMainWindowLoaded, not in the constructor.
		/// </summary>
		private DispatcherTimer m_DeviceChangeNotifyRefreshTimer = new DispatcherTimer();

		/// <summary>
		/// Passed to GetWlChar, cast to int, by ShowOrHideSoftAPTab; a result of 1 keeps the SoftAP
		/// tab hidden.
		/// </summary>
		public static long ACSVCWL_ISCALPELLA_MODEL_DETECTED;

		/// <summary>
		/// Created the first time the SoftAP tab loads and reused afterwards. MessageProc forwards
		/// SoftAP and connection notifications to it only once it exists.
		/// </summary>
		private ViewSoftAP m_oViewSoftAPPage;

		/// <summary>
		/// Written by IsAnyProfileConnected on every call, together with m_strConnectedProfileName.
		/// </summary>
		public bool m_bIsAnyProfileConnected;

		/// <summary>
		/// This field and the connection fields down to m_statusAcmLocation are reset and refilled
		/// by UpdateConnectionDetails; SetSummaryListView and GetSecurityString read them
		/// afterwards, so they are only meaningful after that call.
		/// </summary>
		public ACM_ADPT_TYPE m_sAdptType;

		public bool m_bFirewallEnabled;

		public bool m_bSystemSecurityEnabled;

		public bool m_bWiredOrWLANSecurityEnabled;

		public bool m_bIsManualDialer;

		public bool m_bIsShowWANConnStatus;

		public bool m_bIsKnownWLCardUsed;

		public bool m_bIsWLAdhoc;

		/// <summary>
		/// Its content is set only when the connected profile is Ethernet, and it is then attached
		/// to the Ethernet connect button.
		/// </summary>
		public ToolTip m_ttConnDetails = new ToolTip();

		/// <summary>
		/// Name of the first connected profile found by IsAnyProfileConnected; DisconnectProfile
		/// acts on this name.
		/// </summary>
		public string m_strConnectedProfileName = "";

		public string m_strPnpID = "";

		/// <summary>
		/// IsProfileUsingActiveAdater also overwrites this field, so a call to it between
		/// UpdateConnectionDetails and SetSummaryListView changes the summary.
		/// </summary>
		public ACMADPTSETTINGS m_sCurrentAdptSettings = default(ACMADPTSETTINGS);

		public string m_szPhBkEntryName = "";

		public ACMWANSTATUS m_sWanStatus = default(ACMWANSTATUS);

		public ACMCWLANSETTINGS sAcmcWlanSettings = default(ACMCWLANSETTINGS);

		public ACMLOCATION m_statusAcmLocation = default(ACMLOCATION);

		public event VpnStatusChangedHandler VpnStatusChanged;

		/// <summary>
		/// Binds F1 to HelpCommand for the class; the CommandBinding that routes it to
		/// HelpCommandHandler is added in OnMainWindowLoaded.
		/// </summary>
		static Window1()
		{
			Window1.HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1), new InputGestureCollection(new InputGesture[]
			{
				new KeyGesture(Key.F1, ModifierKeys.None, "Help")
			}));
			Window1.ACSVCWL_ISCALPELLA_MODEL_DETECTED = 4278222848L;
		}

		/// <summary>
		/// Checks for other copies in two stages before any UI is built. A named mutex that already
		/// exists ends the process at once. Otherwise copies with the same process name are counted
		/// in this session: if another is found, command-line requests are posted to its window and
		/// this copy shuts down, and if other copies run only in other sessions the user is warned
		/// and this copy shuts down too. Every exit path returns before InitializeComponent.
		/// </summary>
		public Window1()
		{
			AcPInvoke.SetCurrentProcessExplicitAppUserModelID("Evritra.AccessConnections");
			bool bCreatedNew;
			Mutex mutex = new Mutex(true, "Access Connections", out bCreatedNew);
			// The creator owns the mutex, releases it immediately and waits one second before
			// looking at the process list.
			if (bCreatedNew)
			{
				mutex.ReleaseMutex();
				Thread.Sleep(1000);
			}
			else
			{
				this.m_bIsAppClosingDueToAnotherInstance = true;
				Application.Current.Shutdown();
				return;
			}
			// The list includes this process, so a count above 1 means another copy runs in the
			// same session. Example: three copies, two in this session, give nSameSessionCount 2
			// and the forwarding branch; one copy in this session and one in another give 1 and
			// the warning branch below.
			int nSameSessionCount = 0;
			Process[] processesByName = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
			if (processesByName.Length > 1)
			{
				Process currentProcess = Process.GetCurrentProcess();
				for (int i = 0; i < processesByName.Length; i++)
				{
					if (processesByName[i].SessionId == currentProcess.SessionId)
					{
						nSameSessionCount++;
					}
				}
			}
			if (nSameSessionCount > 1)
			{
				// Uses the first copy that reports a main window handle; hExistingWnd stays
				// IntPtr.Zero if none does.
				IntPtr hExistingWnd = IntPtr.Zero;
				for (int i = 0; i < processesByName.Length; i++)
				{
					if (processesByName[i].MainWindowHandle != IntPtr.Zero)
					{
						hExistingWnd = processesByName[i].MainWindowHandle;
						break;
					}
				}
				if (App.CommandLineArgs.Length > 0)
				{
					// Each argument is forwarded as its own message.
					for (int j = 0; j < App.CommandLineArgs.Length; j++)
					{
						if (App.CommandLineArgs[j].Equals("findwlan", StringComparison.OrdinalIgnoreCase))
						{
							// MessageProc handles every message posted here but WM_CLOSE.
							AcPInvoke.PostMessage(hExistingWnd, WM_USER_FINDWLAN, IntPtr.Zero, IntPtr.Zero);
						}
						if (App.CommandLineArgs[j].Equals("showloctab", StringComparison.OrdinalIgnoreCase))
						{
							AcPInvoke.PostMessage(hExistingWnd, WM_USER_SHOW_LOCATIONTAB, IntPtr.Zero, IntPtr.Zero);
						}
						if (App.CommandLineArgs[j].Equals("focus", StringComparison.OrdinalIgnoreCase))
						{
							AcPInvoke.PostMessage(hExistingWnd, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
						}
						if (App.CommandLineArgs[j].Equals("close", StringComparison.OrdinalIgnoreCase) || App.CommandLineArgs[j].Equals("x", StringComparison.OrdinalIgnoreCase))
						{
							AcPInvoke.PostMessage(hExistingWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
						}
					}
				}
				else
				{
					// Without arguments the running copy is only asked to come to the front.
					AcPInvoke.PostMessage(hExistingWnd, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
				}
				this.m_bIsAppClosingDueToAnotherInstance = true;
				Application.Current.Shutdown();
				return;
			}
			// Reached when other copies exist only in other sessions, since a same-session copy
			// would have taken the branch above.
			if (processesByName.Length > 1)
			{
				MessageBox.Show(AccessConnectionsResource.WARN_AC_RUNNING_OTHER_USER, AccessConnectionsResource.AccessConnections, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				this.m_bIsAppClosingDueToAnotherInstance = true;
				Application.Current.Shutdown();
				return;
			}
			// Timer handlers are attached only on the normal start-up path, after
			// InitializeComponent has created the controls they use.
			this.InitializeComponent();
			this.m_timerShowProfileSaveDialog.Tick += new EventHandler(this.m_timerShowProfileSaveDialog_Tick);
			this.m_PaintTimer.Tick += new EventHandler(this.m_PaintTimer_Tick);
			this.m_timerConnDetails.Tick += new EventHandler(this.m_timerConnDetails_Tick);
			this.m_TimerRefreshVPN.Tick += new EventHandler(this.m_TimerRefreshVPN_Tick);
			this.m_FlushMemory.Tick += new EventHandler(this.m_FlushMemory_Tick);
			this.m_TimerRemovepbConnProgbar.Tick += new EventHandler(this.m_TimerRemovepbConnProgbar_Tick);
			this.m_TimerFindWiMax.Tick += new EventHandler(this.m_TimerFindWiMax_Tick);
		}

		/// <summary>
		/// Started three seconds after a resume while the WiMAX page is shown, then runs once.
		/// </summary>
		private void m_TimerFindWiMax_Tick(object sender, EventArgs e)
		{
			this.m_TimerFindWiMax.Stop();
			this.m_cViewWiMax.FindWiMAXafterSuspendResume();
		}

		/// <summary>
		/// Fires three seconds after a finished or aborted event. The handler it calls does nothing
		/// while still busy, so a new connect that started in the meantime keeps its bar.
		/// </summary>
		private void m_TimerRemovepbConnProgbar_Tick(object sender, EventArgs e)
		{
			this.m_TimerRemovepbConnProgbar.Stop();
			this.pbConnProgress_MouseDownHandler();
		}

		/// <summary>
		/// Passing -1 for both sizes asks Windows to remove as many pages as possible from the
		/// working set; this repeats every ten minutes.
		/// </summary>
		private void m_FlushMemory_Tick(object sender, EventArgs e)
		{
			AcPInvoke.SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
		}

		/// <summary>
		/// Runs one second after the last RefreshVpnLaunchButton call. The button's Tag keeps the
		/// profile name for btnLaunchVpn_Click, and VpnStatusChanged is raised only when a name was
		/// stored.
		/// </summary>
		private void m_TimerRefreshVPN_Tick(object sender, EventArgs e)
		{
			this.m_TimerRefreshVPN.Stop();
			if (this.m_strRefreshVpnProfileName != null && !this.m_strRefreshVpnProfileName.Equals(""))
			{
				if (AcPInvoke.CanShowVpnLaunchButton(this.m_strRefreshVpnProfileName))
				{
					this.btnLaunchVpn.Visibility = Visibility.Visible;
					this.btnLaunchVpn.Tag = this.m_strRefreshVpnProfileName;
				}
				else
				{
					this.btnLaunchVpn.Visibility = Visibility.Hidden;
				}
				if (this.VpnStatusChanged != null)
				{
					this.VpnStatusChanged();
				}
			}
		}

		/// <summary>
		/// Runs 500 ms after the last profile status message. The profile list is not rebuilt while
		/// busy, because the finished branch of MessageProc rebuilds it itself.
		/// </summary>
		private void m_timerConnDetails_Tick(object sender, EventArgs e)
		{
			this.m_timerConnDetails.Stop();
			this.UpDateConnectionStatus();
			if (!this.m_bWaitingForFinishEvent)
			{
				this.RefreshComboProfileList();
			}
		}

		/// <summary>
		/// Fires once WM_PAINT messages have stopped arriving for two seconds, so a burst of paints
		/// leads to a single PaintWindowForWpf call.
		/// </summary>
		private void m_PaintTimer_Tick(object sender, EventArgs e)
		{
			this.m_PaintTimer.Stop();
			AcPInvoke.PaintWindowForWpf();
		}

		/// <summary>
		/// Runs five seconds after a temporary profile finished connecting. The name is cleared
		/// afterwards, so a later tick without a new name does nothing.
		/// </summary>
		private void m_timerShowProfileSaveDialog_Tick(object sender, EventArgs e)
		{
			this.m_timerShowProfileSaveDialog.Stop();
			if (!this.m_strSaveProfileName.Equals(""))
			{
				this.SaveProfileDialog(this.m_strSaveProfileName);
			}
			this.m_strSaveProfileName = "";
		}

		private void OnBumpedRedCircleLButDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			base.DragMove();
		}

		private void OnWindowBKLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			base.DragMove();
		}

		/// <summary>
		/// Handles closes that do not come through the close button, such as WM_CLOSE posted by a
		/// second copy. Declining to leave the peer-to-peer community cancels the close. Otherwise
		/// the current view is saved as 1 for advanced (label BASIC) or 0 for simple, and the
		/// static PowerModeChanged subscription is removed so the system event no longer holds this
		/// window.
		/// </summary>
		private void MainWindowClosingEventHander(object sender, CancelEventArgs e)
		{
			if (this.m_bIsAppClosingDueToAnotherInstance)
			{
				return;
			}
			if (this.m_bWindowCloseClicked)
			{
				return;
			}
			if (this.p2pWnd != null)
			{
				if (this.p2pWnd.IsP2PActive())
				{
					if (MessageBox.Show("Do you want to leave the peer to peer community?", "Access Connections", MessageBoxButton.YesNo) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
					this.p2pWnd.Stop();
				}
				this.p2pWnd.Close();
			}
			this.m_TimerProfileStatus.Enabled = false;
			uint dwLastAcAdvancedView = 0u;
			RegHlpr regHlpr = new RegHlpr(this);
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				dwLastAcAdvancedView = 1u;
			}
			regHlpr.SetLastAcAdvancedView(dwLastAcAdvancedView);
			SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
			Application.Current.Shutdown();
		}

		/// <summary>
		/// Sets the flag before this.Close() so the Closing handler it triggers returns at once
		/// instead of prompting and saving again; the flag is reset if the user chooses to stay in
		/// the peer-to-peer community.
		/// </summary>
		private void OnWindowCloseClick(object sender, System.Windows.RoutedEventArgs e)
		{
			this.m_bWindowCloseClicked = true;
			if (this.p2pWnd != null)
			{
				if (this.p2pWnd.IsP2PActive())
				{
					if (MessageBox.Show("Do you want to leave the peer to peer community?", "Access Connections", MessageBoxButton.YesNo) == MessageBoxResult.No)
					{
						this.m_bWindowCloseClicked = false;
						return;
					}
					this.p2pWnd.Stop();
				}
				this.p2pWnd.Close();
			}
			this.m_TimerProfileStatus.Enabled = false;
			uint dwLastAcAdvancedView = 0u;
			RegHlpr regHlpr = new RegHlpr(this);
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				dwLastAcAdvancedView = 1u;
			}
			regHlpr.SetLastAcAdvancedView(dwLastAcAdvancedView);
			SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
			this.Close();
			Application.Current.Shutdown();
		}

		private void OnWindowMinClick(object sender, System.Windows.RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		/// <summary>
		/// Every height grows by the same 30 units when the peer-to-peer tab is present among more
		/// than three tabs. Example: window 512 instead of 482, tab control 401 instead of 371,
		/// frame 340 instead of 320.
		/// </summary>
		private void AdjustLayoutForTabChange()
		{
			if (this.AcMainTabControl.Items.Count > 3 && this.AcMainTabControl.Items.Contains(this.TabP2PCommunity))
			{
				this.Height = 512.0;
				this.LayoutRoot.Height = 510.0;
				this.AcMainTabControl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
				this.AcMainTabControl.Height = 401.0;
				this.FrameConnectToInternet.Height = 340.0;
				return;
			}
			this.Height = 482.0;
			this.LayoutRoot.Height = 480.0;
			this.AcMainTabControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			this.AcMainTabControl.Height = 371.0;
			this.FrameConnectToInternet.Height = 320.0;
		}

		/// <summary>
		/// Start-up sequence. Order matters: the UI configuration is read before the views are
		/// built, the views exist before the airplane-mode and adapter checks use them, radio
		/// buttons are disabled for missing hardware before the start page is chosen, and the
		/// message hook is attached before the notification ids are fetched. The window stays
		/// hidden behind the about screen until the very end.
		/// </summary>
		private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
		{
			if (!AcPInvoke.IsValidPlatformForACRunningForWpf())
			{
				MessageBox.Show(this, AccessConnectionsResource.PLATFORM_NOT_SUPPORTED, AccessConnectionsResource.AccessConnections, MessageBoxButton.OK, MessageBoxImage.Hand);
				base.Close();
				return;
			}
			// The SoftAP manager shares this profile manager and registers its message ids here,
			// before MessageProc starts comparing messages with them.
			CSoftAPManager.COMWrapper = this.AcPrfMgr;
			CSoftAPManager.RegisterNotifyMessages();
			this.Visibility = Visibility.Hidden;
			RegHlpr regHlpr = new RegHlpr(this);
			regHlpr.ExcludeLogFileFromMSEssentials();
			AboutScreen aboutScreen = new AboutScreen();
			aboutScreen.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			aboutScreen.Show();
			// The label starts as ADVANCED, meaning the simple view; the mode handling further
			// down may switch it.
			this.BtnAdvanced.Content = this.GetAccessText(AccessConnectionsResource.ADVANCED);
			// Built-in defaults replace the configuration when the XML cannot be read or its
			// version string is not exactly "5.3".
			if (!this.m_objAcModUiConfigDetails.ReadAcUiconfigXml() || !this.m_objAcModUiConfigDetails.strAcVersion.Equals("5.3"))
			{
				this.m_objAcModUiConfigDetails.AssignDefaultAcUiConfig();
			}
			// One specific modem PnP id hides both Mobile Broadband options; the first match ends
			// the search.
			Array adptPnpIdList = this.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM);
			if (adptPnpIdList != null)
			{
				foreach (string strPnpId in adptPnpIdList)
				{
					if (strPnpId.Contains("USB\\VID_1AB7&PID_5730"))
					{
						this.m_objAcModUiConfigDetails.eMobileBroadband = AcModUiConfigDetails.ShowOrHide.Hide;
						this.m_objAcModUiConfigDetails.eMobileBroadbandTool = AcModUiConfigDetails.ShowOrHide.Hide;
						break;
					}
				}
			}
			// Only the first argument is looked at here, unlike the forwarding loop in the
			// constructor.
			bool bFindWlan = false;
			bool bShowLocTab = false;
			if (App.CommandLineArgs.Length > 0)
			{
				// When started with "close" or "x" and no other instance is running, the window
				// closes and the method stops there, as it does for an unsupported platform.
				if (App.CommandLineArgs[0].Equals("close", StringComparison.OrdinalIgnoreCase) || App.CommandLineArgs[0].Equals("x", StringComparison.OrdinalIgnoreCase))
				{
					base.Close();
					Application.Current.Shutdown();
					return;
				}
				if (App.CommandLineArgs[0].Equals("findwlan", StringComparison.OrdinalIgnoreCase))
				{
					bFindWlan = true;
				}
				if (App.CommandLineArgs[0].Equals("showloctab", StringComparison.OrdinalIgnoreCase))
				{
					bShowLocTab = true;
				}
			}
			this.CommandBindings.Add(new CommandBinding(Window1.HelpCommand, new ExecutedRoutedEventHandler(this.HelpCommandHandler)));
			bool bMasterRadio = false;
			int nResult = this.AcPrfMgr.IsSoftwareControlledMasterRadioSwitchPresent(out bMasterRadio);
			// A non-zero result means the query failed, and m_bMasterRadioPresent then keeps its
			// default of false.
			if (nResult == 0)
			{
				this.m_bMasterRadioPresent = bMasterRadio;
			}
			int nUserPreferences = regHlpr.GetUserPreferences();
			// Example: a preference value of 10 has bit 2 set, so animations are enabled, and bit
			// 8 set, so the WiMAX default page applies if a WiMAX adapter exists.
			this.m_bAnimationsEnabled = (nUserPreferences & AC_ENABLE_ANIMATIONS_BIT) > 0;
			this.m_cViewWirelessLAN = new ViewWirelessLAN(this);
			this.m_cViewWwan = new ViewWWAN(this);
			this.m_cViewWiMax = new ViewWiMax(this);
			this.m_cViewOtherConn = new ViewOtherConnections(this);
			this.ShowOrHideAirplaneMode();
			AcAllWlanAdptsInfo allWlanAdaptersInfo = this.m_cViewWirelessLAN.GetAllWlanAdaptersInfo();
			// With WLAN adapters present, the first one flagged as a mini PCI card supplies the
			// view's PnP id; if none is flagged, the id is left as it was.
			if (allWlanAdaptersInfo.nNumOfWLAdapters == 0)
			{
				this.RBtnWLAN.IsEnabled = false;
			}
			else
			{
				for (int i = 0; i < allWlanAdaptersInfo.nNumOfWLAdapters; i++)
				{
					if (allWlanAdaptersInfo.arrayIsMiniPCICard[i])
					{
						this.m_cViewWirelessLAN.m_strPnpID = allWlanAdaptersInfo.arrayAllWLAdptInfo[i].szPnpID;
						break;
					}
				}
			}
			this.m_cViewWwan._allWWAnAdptsInfo = this.m_cViewWwan.cWanMenu.GetAcAllWwanAdptsInfo();
			if (this.m_cViewWwan._allWWAnAdptsInfo.nNumOfWANAdapters == 0)
			{
				this.RBtnWWAN.IsEnabled = false;
			}
			else
			{
				string szPnpID = "";
				// The current adapter index is range-checked; if it is out of range, an empty PnP
				// id goes to IsWanSupportEventDriven.
				if (this.m_cViewWwan._allWWAnAdptsInfo.nCurWANAdptNdx < this.m_cViewWwan._allWWAnAdptsInfo.nNumOfWANAdapters && 0 <= this.m_cViewWwan._allWWAnAdptsInfo.nCurWANAdptNdx)
				{
					szPnpID = this.m_cViewWwan._allWWAnAdptsInfo.arrayAllWANAdptInfo[this.m_cViewWwan._allWWAnAdptsInfo.nCurWANAdptNdx].szPnpID;
				}
				// Only a return of 1 marks the card as event-driven; UpdateConnectionDetails
				// passes the negation of this flag to GetWanConnectionStatus.
				if (1 == AcPInvoke.IsWanSupportEventDriven(szPnpID))
				{
					this.m_cViewWwan.m_bIsSupportEventDrivenWanCard = true;
				}
				else
				{
					this.m_cViewWwan.m_bIsSupportEventDrivenWanCard = false;
				}
			}
			AcAllWiMaxAdptsInfo allWiMaxAdaptersInfo = this.m_cViewWiMax.GetAllWiMaxAdaptersInfo();
			if (allWiMaxAdaptersInfo.nNumOfWiMaxAdapters == 0)
			{
				this.RBtnWiMax.IsEnabled = false;
			}
			else
			{
				this.AddIntelWiMAXdemoTohelpMenu();
				for (int i = 0; i < allWiMaxAdaptersInfo.nNumOfWiMaxAdapters; i++)
				{
					if (allWiMaxAdaptersInfo.arrayIsMiniPCICard[i])
					{
						this.m_cViewWiMax.m_strPnpID = allWiMaxAdaptersInfo.arrayAllWiMaxAdptInfo[i].szPnpID;
						break;
					}
				}
			}
			// Hiding in the configuration overrides hardware detection: the button is both
			// disabled and collapsed even when an adapter exists.
			if (this.m_objAcModUiConfigDetails.eWifi != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.RBtnWLAN.IsEnabled = false;
				this.RBtnWLAN.Visibility = Visibility.Collapsed;
			}
			if (this.m_objAcModUiConfigDetails.eMobileBroadband != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.RBtnWWAN.IsEnabled = false;
				this.RBtnWWAN.Visibility = Visibility.Collapsed;
			}
			if (this.m_objAcModUiConfigDetails.eWiMax != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.RBtnWiMax.IsEnabled = false;
				this.RBtnWiMax.Visibility = Visibility.Collapsed;
			}
			if (this.m_objAcModUiConfigDetails.eOtherConnections != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.RBtnOtherConn.IsEnabled = false;
				this.RBtnOtherConn.Visibility = Visibility.Collapsed;
			}
			this.m_bLimitedUser = AcPInvoke.InitAcWpfUIHlprForWpf();
			if (this.m_bLimitedUser)
			{
				// For limited users, whether profiles can be applied is asked of the WLAN view;
				// the create policy below can still force it to false.
				this.m_cViewWirelessLAN.m_bUserCanApplyProfile = this.m_cViewWirelessLAN.CanLimitedUserApplyProfile();
			}
			this.m_bUserCannotCreateProfile = this.IsCreateDisabled();
			if (this.m_bUserCannotCreateProfile)
			{
				this.m_cViewWirelessLAN.m_bUserCanApplyProfile = false;
			}
			this.m_bExclRadCtrlEnabled = regHlpr.GetExclRadCtrlEnabled();
			bool bShowWiMaxDefault = false;
			if (allWiMaxAdaptersInfo.nNumOfWiMaxAdapters > 0)
			{
				bShowWiMaxDefault = (nUserPreferences & AC_DISPLAY_WIMAX_DEFAULT) > 0;
			}
			// Start page priority: the findwlan argument first, then the WiMAX preference, then
			// SelectDefaultPage.
			if (bFindWlan)
			{
				if (this.m_objAcModUiConfigDetails.eWifi == AcModUiConfigDetails.ShowOrHide.Show)
				{
					// The result is discarded; the call comes before HandleCmdLineFindWlan, which
					// reads the view's m_bIsAnyProfileConnected.
					this.m_cViewWirelessLAN.IsWlanProfileConnected();
					this.HandleCmdLineFindWlan();
				}
				else
				{
					this.SelectDefaultPage();
				}
			}
			else if (bShowWiMaxDefault)
			{
				// The WiMAX page is chosen only when nothing is connected and the WiMAX button is
				// enabled and configured as shown.
				if (!this.IsAnyProfileConnected() && this.RBtnWiMax.IsEnabled && this.m_objAcModUiConfigDetails.eWiMax == AcModUiConfigDetails.ShowOrHide.Show)
				{
					this.RBtnWiMax.IsChecked = true;
				}
				else
				{
					this.SelectDefaultPage();
				}
			}
			else
			{
				this.SelectDefaultPage();
			}
			if (bShowLocTab)
			{
				this.MyLocSettings.IsSelected = true;
			}
			this.RefreshComboProfileList();
			// In Basic mode the saved view is restored: 1 leaves the label at ADVANCED so
			// Advanced_Click_Settings switches into the advanced view, anything else sets the
			// label to BASIC so the call switches to the simple view. The two -Only modes force a
			// view and hide the switch; any other mode makes no call here.
			int lastAcAdvancedView = regHlpr.GetLastAcAdvancedView();
			if (this.m_objAcModUiConfigDetails.eMode == AcModUiConfigDetails.AcMode.Basic)
			{
				if (lastAcAdvancedView == 1)
				{
					this.Advanced_Click_Settings();
				}
				else
				{
					this.BtnAdvanced.Content = this.GetAccessText(AccessConnectionsResource.BASIC);
					this.Advanced_Click_Settings();
				}
			}
			else if (this.m_objAcModUiConfigDetails.eMode == AcModUiConfigDetails.AcMode.BasicOnly)
			{
				this.BtnAdvanced.Content = this.GetAccessText(AccessConnectionsResource.BASIC);
				this.Advanced_Click_Settings();
				this.BtnAdvanced.Visibility = Visibility.Collapsed;
				this.tbSwitchTo.Visibility = Visibility.Collapsed;
			}
			else if (this.m_objAcModUiConfigDetails.eMode == AcModUiConfigDetails.AcMode.AdvancedOnly)
			{
				this.Advanced_Click_Settings();
				this.BtnAdvanced.Visibility = Visibility.Collapsed;
				this.tbSwitchTo.Visibility = Visibility.Collapsed;
			}
			// Tabs are removed after the mode switch, which may have changed the tab list.
			if (this.m_objAcModUiConfigDetails.eLocationProfileTab != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.AcMainTabControl.Items.Remove(this.MyLocSettings);
			}
			if (this.m_objAcModUiConfigDetails.eToolsOrOptionsTab != AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.AcMainTabControl.Items.Remove(this.TabTools);
			}
			// MessageProc sees every message of this window from here on; the handle goes to
			// RegisterNotifications as a 32-bit value.
			WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
			HwndSource hwndSource = HwndSource.FromHwnd(windowInteropHelper.Handle);
			hwndSource.AddHook(new HwndSourceHook(this.MessageProc));
			this.AcPrfMgr.RegisterNotifications(hwndSource.Handle.ToInt32());
			this.g_nAcSvcNotifyMsgForPrfStatus = this.AcPrfMgr.GetACNotifyPrfStatusMsgID();
			this.g_nAcSvcNotifyMsgForPrfProgress = this.AcPrfMgr.GetACNotifyPrfProgressMsgID();
			// RegisterWindowMessage returns the same id in every process that registers the same
			// string, which is how the service and this window agree on these ids.
			this.g_nAcSvcNotifyMsgForWanWmaxAsyncScanCompleted = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWanWmaxAsyncScanCompleted_");
			this.g_nAcSvcNotifyMsgForWideScanStartOpCompleted = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWideScanStartOpCompleted_");
			this.g_nAcSvcNotifyMsgForWideScanStopOpCompleted = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWideScanStopOpCompleted_");
			this.g_nAcSvcNotifyMsgForWlanRadioStateChanged = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWlanRadioStateChanged_");
			this.g_nAcSvcNotifyMsgForWlanSignalQualityChanged = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWlanSignalQualityChanged_");
			this.g_nAcSvcNotifyMsgForWmaxRadioStateChanged = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWmaxRadioStateChanged_");
			this.g_nAcSvcNotifyMsgForWanRadioStateChanged = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWanRadioStateChanged_");
			this.g_nAcSvcNotifyMsgForWanSignalQualityChanged = AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForWanSignalQualityChanged_");
			// Removed again in both close paths, since SystemEvents is static and would otherwise
			// keep a reference to this window.
			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(this.SystemEvents_PowerModeChanged);
			this.m_DeviceChangeNotifyRefreshTimer.Tick += new EventHandler(this.m_DeviceChangeNotifyRefreshTimer_Tick);
			this.EnableDisableMainWindowAero();
			aboutScreen.Close();
			this.m_FlushMemory.Interval = new TimeSpan(0, 10, 0);
			this.m_FlushMemory.Start();
			// The progress bar is placed exactly over the profile combo box, and the profile name
			// text is inset 3 units from its left and top.
			this.pbConnProgress.Width = this.ComboProfilesList.Width;
			this.pbConnProgress.Height = this.ComboProfilesList.Height;
			this.pbConnProgress.Margin = this.ComboProfilesList.Margin;
			this.tbProgressProfileName.Width = this.ComboProfilesList.Width;
			Thickness margin = this.ComboProfilesList.Margin;
			margin.Top += 3.0;
			margin.Left += 3.0;
			this.tbProgressProfileName.Margin = margin;
			// The configured default tab is applied only when the location tab was not requested
			// on the command line, and only if that tab is still in the tab control.
			if (!bShowLocTab)
			{
				switch (this.m_objAcModUiConfigDetails.eDefaultSelectedTab)
				{
				case AcModUiConfigDetails.DefaultSelectedTab.MobileHotspot:
					if (this.AcMainTabControl.Items.Contains(this.TabSoftAP))
					{
						this.TabSoftAP.IsSelected = true;
					}
					break;
				case AcModUiConfigDetails.DefaultSelectedTab.LocationProfiles:
					if (this.AcMainTabControl.Items.Contains(this.MyLocSettings))
					{
						this.MyLocSettings.IsSelected = true;
					}
					break;
				case AcModUiConfigDetails.DefaultSelectedTab.ToolsOrOptions:
					if (this.AcMainTabControl.Items.Contains(this.TabTools))
					{
						this.TabTools.IsSelected = true;
					}
					break;
				case AcModUiConfigDetails.DefaultSelectedTab.p2p:
					if (this.AcMainTabControl.Items.Contains(this.TabP2PCommunity))
					{
						this.TabP2PCommunity.IsSelected = true;
					}
					break;
				}
			}
			// The window is shown only after every step above, so the user never sees a partly
			// set-up window.
			this.Visibility = Visibility.Visible;
			base.Activate();
		}

		/// <summary>
		/// Shows the airplane-mode panel in the three radio views when a software master radio
		/// switch exists and hides it when none does; if the query fails, visibility is left as it
		/// was.
		/// </summary>
		public void ShowOrHideAirplaneMode()
		{
			bool bMasterRadioOn = false;
			int nResult = this.AcPrfMgr.IsSoftwareControlledMasterRadioSwitchPresent(out bMasterRadioOn);
			if (nResult == 0)
			{
				this.m_bMasterRadioPresent = bMasterRadioOn;
				if (this.m_bMasterRadioPresent)
				{
					this.m_cViewWirelessLAN.spAirplaneMode.Visibility = Visibility.Visible;
					this.m_cViewWwan.spAirplaneMode.Visibility = Visibility.Visible;
					this.m_cViewWiMax.spAirplaneMode.Visibility = Visibility.Visible;
					return;
				}
				this.m_cViewWirelessLAN.spAirplaneMode.Visibility = Visibility.Hidden;
				this.m_cViewWwan.spAirplaneMode.Visibility = Visibility.Hidden;
				this.m_cViewWiMax.spAirplaneMode.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Picks the first enabled page whose kind has a connected profile, in the order WLAN,
		/// Mobile Broadband, WiMAX, other connections; with nothing connected it picks the first
		/// enabled page in the same order. The last fallback checks the other-connections button
		/// whether or not it is enabled.
		/// </summary>
		public void SelectDefaultPage()
		{
			if (this.m_cViewWirelessLAN.IsWlanProfileConnected() && this.RBtnWLAN.IsEnabled)
			{
				this.RBtnWLAN.IsChecked = true;
				return;
			}
			if (this.m_cViewWwan.IsWwanProfileConnected() && this.RBtnWWAN.IsEnabled)
			{
				this.RBtnWWAN.IsChecked = true;
				return;
			}
			if (this.m_cViewWiMax.IsWiMaxProfileConnected() && this.RBtnWiMax.IsEnabled)
			{
				this.RBtnWiMax.IsChecked = true;
				return;
			}
			if (this.m_cViewOtherConn.IsEthernetProfileConnected() || this.m_cViewOtherConn.IsModemProfileConnected())
			{
				if (this.RBtnOtherConn.IsEnabled)
				{
					this.RBtnOtherConn.IsChecked = true;
					return;
				}
			}
			if (this.RBtnWLAN.IsEnabled)
			{
				this.RBtnWLAN.IsChecked = true;
				return;
			}
			if (this.RBtnWWAN.IsEnabled)
			{
				this.RBtnWWAN.IsChecked = true;
				return;
			}
			if (this.RBtnWiMax.IsEnabled)
			{
				this.RBtnWiMax.IsChecked = true;
				return;
			}
			this.RBtnOtherConn.IsChecked = true;
		}

		/// <summary>
		/// Acts only when Wi-Fi is shown by configuration. If the WLAN page is already showing, it
		/// searches at once under a wait cursor; if a WLAN profile is connected, it switches to the
		/// page and starts the view's 200 ms timer; otherwise it only switches to the page.
		/// </summary>
		public void HandleCmdLineFindWlan()
		{
			if (this.m_objAcModUiConfigDetails.eWifi == AcModUiConfigDetails.ShowOrHide.Show)
			{
				if (this.RBtnWLAN.IsChecked.Value)
				{
					base.Cursor = System.Windows.Input.Cursors.Wait;
					this.m_cViewWirelessLAN.FindWlan();
					base.Cursor = null;
					return;
				}
				if (this.m_cViewWirelessLAN.m_bIsAnyProfileConnected)
				{
					this.RBtnWLAN.IsChecked = true;
					this.m_cViewWirelessLAN.m_timerWiFiLoaded.Interval = new TimeSpan(0, 0, 0, 0, 200);
					this.m_cViewWirelessLAN.m_timerWiFiLoaded.Start();
					return;
				}
				this.RBtnWLAN.IsChecked = true;
			}
		}

		/// <summary>
		/// Each selection change creates a new P2P page and navigates FrameP2P to it.
		/// </summary>
		private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			P2P p = new P2P(this);
			this.FrameP2P.Navigate(p);
		}

		/// <summary>
		/// Item 3 of the help menu is the WiMAX demo entry. It is shown only under the en-US or
		/// ja-JP UI culture and only when the registry gives a non-empty install path.
		/// </summary>
		public void AddIntelWiMAXdemoTohelpMenu()
		{
			ContextMenu contextMenu = this.BtnHelp.ContextMenu;
			MenuItem menuItem = (MenuItem)contextMenu.Items[3];
			if (CultureInfo.CurrentUICulture.Name.Equals("en-US") || CultureInfo.CurrentUICulture.Name.Equals("ja-JP"))
			{
				RegHlpr regHlpr = new RegHlpr(this);
				string intelWiMAXDemoInstallPath = regHlpr.GetIntelWiMAXDemoInstallPath();
				if (!intelWiMAXDemoInstallPath.Equals(""))
				{
					menuItem.Visibility = Visibility.Visible;
					return;
				}
				menuItem.Visibility = Visibility.Collapsed;
				return;
			}
			else
			{
				menuItem.Visibility = Visibility.Collapsed;
			}
		}

		public void HideIntelWiMAXdemoTohelpMenu()
		{
			ContextMenu contextMenu = this.BtnHelp.ContextMenu;
			MenuItem menuItem = (MenuItem)contextMenu.Items[3];
			menuItem.Visibility = Visibility.Collapsed;
		}

		private void mIntelWiMAXdemo_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.LaunchIntelWiMAXdemoVideo();
		}

		/// <summary>
		/// Starts whatever the registry install path points to; an empty path does nothing.
		/// </summary>
		public void LaunchIntelWiMAXdemoVideo()
		{
			RegHlpr regHlpr = new RegHlpr(this);
			string intelWiMAXDemoInstallPath = regHlpr.GetIntelWiMAXDemoInstallPath();
			if (!intelWiMAXDemoInstallPath.Equals(""))
			{
				Process.Start(intelWiMAXDemoInstallPath);
			}
		}

		/// <summary>
		/// Runs ten seconds after the last device change. Besides the radio buttons, it refreshes
		/// the WAN and WiMAX controls of the advanced tools page when that page is showing and sets
		/// the Ethernet and modem buttons from adapter presence.
		/// </summary>
		private void m_DeviceChangeNotifyRefreshTimer_Tick(object sender, EventArgs e)
		{
			this.m_DeviceChangeNotifyRefreshTimer.Stop();
			this.EnableDisableControlsOnDeviceChange();
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC) && this.TabTools.IsSelected)
			{
				ToolsAdvanced toolsAdvanced = (ToolsAdvanced)this.FrameToolsTab.Content;
				toolsAdvanced.EnableDisableWanWiMAXControls();
			}
			this.m_cViewOtherConn.BtnEthernetConn.IsEnabled = this.m_cViewOtherConn.IsEthernetAdapterFound();
			this.m_cViewOtherConn.BtnModemConn.IsEnabled = this.m_cViewOtherConn.IsModemAdapterFound();
		}

		/// <summary>
		/// Restarting the timer merges bursts: five device changes one second apart cause one
		/// refresh, ten seconds after the last of them.
		/// </summary>
		public void DeviceChangeNotifyRefreshMsgHandler()
		{
			this.m_DeviceChangeNotifyRefreshTimer.Stop();
			this.m_DeviceChangeNotifyRefreshTimer.Interval = new TimeSpan(0, 0, 10);
			this.m_DeviceChangeNotifyRefreshTimer.Start();
		}

		/// <summary>
		/// Enables or disables each radio button and its view from a fresh adapter count. Unlike
		/// start-up, it does not consult the UI configuration. It ends by recomputing the Connect
		/// button for the selected profile.
		/// </summary>
		public void EnableDisableControlsOnDeviceChange()
		{
			AcAllWlanAdptsInfo allWlanAdaptersInfo = this.m_cViewWirelessLAN.GetAllWlanAdaptersInfo();
			if (allWlanAdaptersInfo.nNumOfWLAdapters == 0)
			{
				this.RBtnWLAN.IsEnabled = false;
				this.m_cViewWirelessLAN.IsEnabled = false;
			}
			else
			{
				this.RBtnWLAN.IsEnabled = true;
				this.m_cViewWirelessLAN.IsEnabled = true;
			}
			this.m_cViewWwan._allWWAnAdptsInfo = this.m_cViewWwan.cWanMenu.GetAcAllWwanAdptsInfo();
			if (this.m_cViewWwan._allWWAnAdptsInfo.nNumOfWANAdapters == 0)
			{
				this.RBtnWWAN.IsEnabled = false;
				this.m_cViewWwan.IsEnabled = false;
			}
			else
			{
				this.RBtnWWAN.IsEnabled = true;
				this.m_cViewWwan.IsEnabled = true;
				// The tower details are reset whenever Mobile Broadband adapters are present after
				// a device change.
				this.m_cViewWwan.SetDefaultTowerDetails();
			}
			AcAllWiMaxAdptsInfo allWiMaxAdaptersInfo = this.m_cViewWiMax.GetAllWiMaxAdaptersInfo();
			RegHlpr regHlpr = new RegHlpr(this);
			if (allWiMaxAdaptersInfo.nNumOfWiMaxAdapters == 0)
			{
				this.RBtnWiMax.IsEnabled = false;
				this.m_cViewWiMax.IsEnabled = false;
				this.HideIntelWiMAXdemoTohelpMenu();
				this.m_cViewWiMax.BtnWiMAXdemo.Visibility = Visibility.Hidden;
			}
			else
			{
				this.RBtnWiMax.IsEnabled = true;
				this.m_cViewWiMax.IsEnabled = true;
				this.AddIntelWiMAXdemoTohelpMenu();
				this.m_cViewWiMax.ShowIntelWiMAXDemo();
			}
			this.ComboProfilesList_SelectionChanged_Func();
		}

		/// <summary>
		/// On resume it waits for the service, returns to the page of the last active location,
		/// refreshes status and starts the device refresh, then searches WiMAX three seconds later
		/// if that page is showing. On suspend an active peer-to-peer session is asked to end and
		/// the pending device refresh is cancelled.
		/// </summary>
		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			if (e.Mode == PowerModes.Resume)
			{
				if (!this.IsAcSvcUpandRunning())
				{
					// If the service never appears, every resume step is skipped, including the
					// device refresh.
					return;
				}
				string lastActiveLocation = this.AcPrfMgr.GetLastActiveLocation();
				if (lastActiveLocation != null && !lastActiveLocation.Equals(""))
				{
					this.SwitchToConnectedPage(lastActiveLocation);
				}
				this.UpDateConnectionStatus();
				this.m_DeviceChangeNotifyRefreshTimer.Start();
				if (this.RBtnWiMax.IsChecked.Value && this.RBtnWiMax.IsEnabled)
				{
					this.m_TimerFindWiMax.Interval = new TimeSpan(0, 0, 3);
					this.m_TimerFindWiMax.Start();
				}
				AccessText accessText = (AccessText)this.BtnAdvanced.Content;
				string text = accessText.Text;
				if (text.Equals(AccessConnectionsResource.BASIC) && this.TabTools.IsSelected)
				{
					ToolsAdvanced toolsAdvanced = (ToolsAdvanced)this.FrameToolsTab.Content;
					toolsAdvanced.EnableDisableWanWiMAXControls();
				}
			}
			else
			{
				if (e.Mode == PowerModes.Suspend)
				{
					if (this.p2pWnd != null && this.p2pWnd.IsP2PActive())
					{
						this.p2pWnd.TerminateRequested();
					}
				}
			}
			if (e.Mode == PowerModes.Suspend)
			{
				this.m_DeviceChangeNotifyRefreshTimer.Stop();
			}
		}

		/// <summary>
		/// Polls for the service's named mutex up to six times, waiting five seconds after each
		/// miss, so it gives up after about 30 seconds. Access denied counts as success, because
		/// the mutex must exist for that error. Example: a mutex created 12 seconds after the first
		/// try is found on the fourth try, at about 15 seconds.
		/// </summary>
		public bool IsAcSvcUpandRunning()
		{
			Mutex mutex = null;
			bool bNotFound = true;
			bool bAccessDenied = false;
			bool result = false;
			for (int i = 0; i < 6; i++)
			{
				bNotFound = true;
				bAccessDenied = false;
				try
				{
					mutex = Mutex.OpenExisting(ACSVC_STARTED_MUTEXNAME);
					if (mutex != null)
					{
						bNotFound = false;
					}
				}
				catch (WaitHandleCannotBeOpenedException)
				{
					bNotFound = true;
				}
				catch (UnauthorizedAccessException)
				{
					bAccessDenied = true;
				}
				if (bAccessDenied)
				{
					result = true;
					break;
				}
				if (!bNotFound)
				{
					result = true;
					break;
				}
				// Waiting on a new, never-signalled event simply blocks this thread for five
				// seconds.
				AutoResetEvent autoResetEvent = new AutoResetEvent(false);
				autoResetEvent.WaitOne(5000);
				if (mutex != null)
				{
					mutex.ReleaseMutex();
				}
			}
			if (mutex != null)
			{
				mutex.Close();
			}
			return result;
		}

		private void HelpCommandHandler(object sender, ExecutedRoutedEventArgs e)
		{
			this.LaunchAcHelp();
		}

		private void TimerProfileStatus_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
		}

		/// <summary>
		/// Resets all connection fields, then, if a profile is connected, loads it and fills them
		/// from its adapter settings. The adapter kind decides which extra fields apply, and
		/// m_eProfileConnected ends as NOTCONNECTED when nothing is connected.
		/// </summary>
		public void UpdateConnectionDetails()
		{
			this.m_strPnpID = "";
			this.m_sAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN;
			this.m_sCurrentAdptSettings = default(ACMADPTSETTINGS);
			this.m_bFirewallEnabled = false;
			this.m_bSystemSecurityEnabled = false;
			this.m_bWiredOrWLANSecurityEnabled = false;
			this.m_szPhBkEntryName = "";
			this.m_bIsManualDialer = false;
			this.m_bIsShowWANConnStatus = false;
			this.m_sWanStatus = default(ACMWANSTATUS);
			this.sAcmcWlanSettings = default(ACMCWLANSETTINGS);
			this.m_bIsKnownWLCardUsed = false;
			this.m_bIsWLAdhoc = false;
			if (this.IsAnyProfileConnected())
			{
				this.m_statusAcmLocation = this.AcPrfMgr.GetLocation(this.m_strConnectedProfileName);
				ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])this.m_statusAcmLocation.m_vAdptSettings;
				if (adptSettings != null)
				{
					if (this.m_statusAcmLocation.m_szActiveAdptPnpId != "")
					{
						// Several adapters: the one whose PnP id equals the active id is used. One
						// adapter: it is used without comparing ids. No active id: the first
						// adapter is used, and an empty list returns early, leaving
						// m_eProfileConnected at its previous value.
						if (adptSettings.Length > 1)
						{
							for (int i = 0; i < adptSettings.Length; i++)
							{
								if (adptSettings[i].m_szPnpId.CompareTo(this.m_statusAcmLocation.m_szActiveAdptPnpId) == 0)
								{
									this.m_sCurrentAdptSettings = adptSettings[i];
									break;
								}
							}
						}
						else
						{
							this.m_sCurrentAdptSettings = adptSettings[0];
						}
					}
					else
					{
						if (adptSettings.Length > 0)
						{
							this.m_sCurrentAdptSettings = adptSettings[0];
						}
						else
						{
							return;
						}
					}
				}
				// With a null adapter list or no matching id, m_sCurrentAdptSettings keeps the
				// default set at the top, so the id and type read here are default values.
				this.m_strPnpID = this.m_sCurrentAdptSettings.m_szPnpId;
				this.m_sAdptType = this.m_sCurrentAdptSettings.m_eAdptType;
				// Security flags are read only when the profile sets security. System security
				// needs both file sharing and connection sharing disabled; one alone leaves it
				// false.
				if (this.m_sCurrentAdptSettings.m_bSetSecuritySettings == 1)
				{
					this.m_bFirewallEnabled = Convert.ToBoolean(this.m_sCurrentAdptSettings.m_bEnableFirewall);
					this.m_bSystemSecurityEnabled = Convert.ToBoolean(this.m_sCurrentAdptSettings.m_bDisableFileSharing) && Convert.ToBoolean(this.m_sCurrentAdptSettings.m_bDisableInetCxnSharing);
				}
				switch (this.m_sAdptType)
				{
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.UNKNOWN;
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.LAN;
					// This flag must be set before SetSummaryListView runs on the next line,
					// because the summary's 802.1x line depends on it.
					this.m_bWiredOrWLANSecurityEnabled = Convert.ToBoolean(this.m_statusAcmLocation.m_acLANSettings.m_bEnableDot1xAuth);
					this.m_ttConnDetails.Content = this.SetSummaryListView();
					this.m_cViewOtherConn.BtnEthernetConn.ToolTip = this.m_ttConnDetails;
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ADSL:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.ADSL;
					this.m_szPhBkEntryName = this.m_statusAcmLocation.m_acPPPOESettings.m_szRasEntryName;
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.MODEM;
					this.m_bIsManualDialer = Convert.ToBoolean(this.m_statusAcmLocation.m_acModemSettings.m_bIsManualDialer);
					if (this.m_bIsManualDialer)
					{
						this.m_szPhBkEntryName = this.m_statusAcmLocation.m_acModemSettings.m_szPhBkEntryName;
					}
					else
					{
						this.m_szPhBkEntryName = "";
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.WWAN;
					this.m_bIsShowWANConnStatus = Convert.ToBoolean(this.m_statusAcmLocation.m_acWanSettings.m_bConnectUsingAc);
					if (this.m_bIsShowWANConnStatus)
					{
						// The service is asked to poll only for cards that are not event-driven,
						// hence the negated flag.
						this.m_sWanStatus = this.AcPrfMgr.GetWanConnectionStatus(this.m_sCurrentAdptSettings.m_szPnpId, !this.m_cViewWwan.m_bIsSupportEventDrivenWanCard);
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.WLAN;
					this.m_bIsKnownWLCardUsed = true;
					this.sAcmcWlanSettings.m_acmWLANSettings = this.m_statusAcmLocation.m_acWlanSettings;
					// Marks ad hoc networks by their network type.
					this.m_bIsWLAdhoc = this.sAcmcWlanSettings.m_acmWLANSettings.m_eNwType == ACM_WL_NW_TYPE.ACM_WL_NW_TYPE_ADHOC;
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.WIMAX;
					break;
				default:
					this.m_eProfileConnected = Window1.ePROFILECONNECTED.UNKNOWN;
					break;
				}
				return;
			}
			this.m_eProfileConnected = Window1.ePROFILECONNECTED.NOTCONNECTED;
		}

		/// <summary>
		/// Builds up to three lines: adapter kind with speed, IP address, and a security line for
		/// WLAN, Mobile Broadband status, or Ethernet with 802.1x. Speeds below 10000 are divided
		/// by 10 and shown in Kbps, others divided by 10000 and shown in Mbps. Example: 540000
		/// gives 54 Mbps and 5000 gives 500 Kbps.
		/// </summary>
		public string SetSummaryListView()
		{
			string strSummary = "";
			string strAdapter;
			switch (this.m_sAdptType)
			{
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET:
				strAdapter = AccessConnectionsResource.WIRED_LAN;
				break;
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM:
				strAdapter = AccessConnectionsResource.DIAL_UP;
				break;
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ADSL:
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_CABLE:
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_PPPOE:
				strAdapter = AccessConnectionsResource.WIRED_BROADBAND;
				break;
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
				strAdapter = AccessConnectionsResource.WIRELESS_WAN;
				break;
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX_WLAN:
				strAdapter = AccessConnectionsResource.WIRELESS_LAN;
				break;
			case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
				strAdapter = AccessConnectionsResource.WIMAX;
				break;
			default:
				strAdapter = AccessConnectionsResource.UNKNOWN;
				break;
			}
			// For a known WLAN card the live data rate is used; for other adapters the stored
			// speed is used, and a speed of 0 adds no speed text.
			if (this.m_bIsKnownWLCardUsed)
			{
				ACM_WL_CONNECTION_STATUS wlConnectionStatus = this.AcPrfMgr.GetWlConnectionStatus(this.m_sCurrentAdptSettings.m_szPnpId, false);
				double dSpeed = 0.0;
				if (wlConnectionStatus.dwDataRate < 10000u)
				{
					dSpeed = wlConnectionStatus.dwDataRate / 10.0;
					strAdapter = strAdapter + " - " + dSpeed.ToString() + AccessConnectionsResource.KBPS;
				}
				else
				{
					dSpeed = wlConnectionStatus.dwDataRate / 10000.0;
					strAdapter = strAdapter + " - " + dSpeed.ToString() + AccessConnectionsResource.MBPS;
				}
			}
			else
			{
				if (this.m_sCurrentAdptSettings.m_dwAdptSpeed > 0u)
				{
					double dSpeed = 0.0;
					if (this.m_sCurrentAdptSettings.m_dwAdptSpeed < 10000u)
					{
						dSpeed = this.m_sCurrentAdptSettings.m_dwAdptSpeed / 10.0;
						strAdapter = strAdapter + " - " + dSpeed.ToString() + AccessConnectionsResource.KBPS;
					}
					else
					{
						dSpeed = this.m_sCurrentAdptSettings.m_dwAdptSpeed / 10000.0;
						strAdapter = strAdapter + " - " + dSpeed.ToString() + AccessConnectionsResource.MBPS;
					}
				}
			}
			strSummary = strAdapter;
			string strIpAddress = "";
			// The IP line is the first address in the adapter's list, the not-assigned text for an
			// empty list, and an empty line when the list is null.
			ACMCLANSETTINGS adaptersIpAddress = this.AcPrfMgr.GetAdaptersIpAddress(this.m_sCurrentAdptSettings.m_szPnpId, false);
			Array vStaticIp = adaptersIpAddress.m_acmLANSettings.m_vStaticIp;
			if (vStaticIp != null)
			{
				if (vStaticIp.Length > 0)
				{
					foreach (string strIp in vStaticIp)
					{
						strIpAddress = strIp;
						break;
					}
				}
				else
				{
					strIpAddress = AccessConnectionsResource.IP_NOT_ASSIGNED;
				}
				// When the profile uses VPN through the built-in dialer (no custom dialer) and is
				// connected, the VPN connection's address replaces the adapter's; the true
				// argument asks for the address by phonebook entry name.
				bool bConnected = this.AcPrfMgr.GetProfileStatus(this.m_strConnectedProfileName, true);
				if (Convert.ToBoolean(this.m_sCurrentAdptSettings.m_bEnableVpn) && bConnected)
				{
					ACMVPNSETTINGS m_VpnSettings = this.m_sCurrentAdptSettings.m_VpnSettings;
					if (m_VpnSettings.m_szCustomDialer.Length == 0)
					{
						ACMCLANSETTINGS vpnIpAddress = this.AcPrfMgr.GetAdaptersIpAddress(m_VpnSettings.m_szPhBkEntryName, true);
						vStaticIp = vpnIpAddress.m_acmLANSettings.m_vStaticIp;
						if (vStaticIp != null && vStaticIp.Length > 0)
						{
							foreach (string strIp in vStaticIp)
							{
								strIpAddress = strIp;
								break;
							}
						}
						else
						{
							strIpAddress = AccessConnectionsResource.IP_NOT_ASSIGNED;
						}
					}
				}
			}
			strSummary = strSummary + "\n" + strIpAddress;
			string strSecurity = "";
			if (this.m_bIsKnownWLCardUsed)
			{
				// All three settings at their none values means Windows manages the network;
				// disabled encryption means an open network; any other combination is described by
				// GetSecurityString.
				if (this.sAcmcWlanSettings.m_acmWLANSettings.m_eAuthAlg == ACM_WL_AUTH_ALG.ACM_WL_AUTH_ALG_NO_AUTHENTICATION && this.sAcmcWlanSettings.m_acmWLANSettings.m_eAuthMode == ACM_WL_AUTH_MODE.ACM_WL_AUTH_MODE_NONE && this.sAcmcWlanSettings.m_acmWLANSettings.m_eEncryAlg == ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_NONE)
				{
					strSecurity = AccessConnectionsResource.CONFIGURED_BY_WINDOWS;
				}
				else
				{
					if (this.sAcmcWlanSettings.m_acmWLANSettings.m_eEncryAlg == ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_DISABLED)
					{
						strSecurity = AccessConnectionsResource.OPEN_NETWORK;
					}
					else
					{
						strSecurity = this.GetSecurityString();
					}
				}
				strSummary = strSummary + "\n" + strSecurity;
			}
			else if (this.m_bIsShowWANConnStatus)
			{
				// strSecurity is still empty here, so a Mobile Broadband status line adds only a
				// blank third line.
				strSummary = strSummary + "\n" + strSecurity;
			}
			else if (this.m_sAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET && this.m_bWiredOrWLANSecurityEnabled)
			{
				strSecurity = AccessConnectionsResource.AUTH_8021X;
				strSummary = strSummary + "\n" + strSecurity;
			}
			return strSummary;
		}

		/// <summary>
		/// Describes WLAN security from the shared settings. The cipher word comes from the
		/// encryption, with WEP for every unmatched value. PSK modes return at once, for example
		/// "WPA2-PSK / AES"; LEAP and EAP-FAST return "802.1x / LEAP / TKIP" style text. Without
		/// authentication only the encryption label is returned, or an empty string if unmatched.
		/// Otherwise the mode is WPA, WPA2 or EAP, for example "802.1x / EAP / TTLS / TKIP" or
		/// "802.1x / WPA2 / AES / EAP".
		/// </summary>
		public string GetSecurityString()
		{
			string strSecurity = "";
			string strCipher = "";
			string strAuthMode = "";
			ACM_WL_ENCRY_ALG eEncryAlg = this.sAcmcWlanSettings.m_acmWLANSettings.m_eEncryAlg;
			switch (eEncryAlg)
			{
			case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_TKIP:
				strCipher += "TKIP";
				break;
			case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_AES:
				strCipher += "AES";
				break;
			case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_CKIP40:
			case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_CKIP104:
				strCipher += "CKIP";
				break;
			default:
				strCipher += "WEP";
				break;
			}
			bool bWpaMode = false;
			switch (this.sAcmcWlanSettings.m_acmWLANSettings.m_eAuthMode)
			{
			case ACM_WL_AUTH_MODE.ACM_WL_AUTH_MODE_WPA_PSK:
				strSecurity = "WPA-PSK / " + strCipher;
				return strSecurity;
			case ACM_WL_AUTH_MODE.ACM_WL_AUTH_MODE_WPA2_PSK:
				strSecurity = "WPA2-PSK / " + strCipher;
				return strSecurity;
			case ACM_WL_AUTH_MODE.ACM_WL_AUTH_MODE_WPA:
				strAuthMode = "WPA";
				bWpaMode = true;
				break;
			case ACM_WL_AUTH_MODE.ACM_WL_AUTH_MODE_WPA2:
				strAuthMode = "WPA2";
				bWpaMode = true;
				break;
			}
			ACM_WL_AUTH_ALG eAuthAlg = this.sAcmcWlanSettings.m_acmWLANSettings.m_eAuthAlg;
			switch (eAuthAlg)
			{
			case ACM_WL_AUTH_ALG.ACM_WL_AUTH_ALG_LEAP:
				strSecurity = "802.1x / LEAP / " + strCipher;
				return strSecurity;
			case ACM_WL_AUTH_ALG.ACM_WL_AUTH_ALG_EAPFAST:
				strSecurity = "802.1x / EAP-FAST / " + strCipher;
				return strSecurity;
			}
			// Reached only when the authentication algorithm is neither LEAP nor EAP-FAST.
			if (eAuthAlg == ACM_WL_AUTH_ALG.ACM_WL_AUTH_ALG_NO_AUTHENTICATION)
			{
				switch (this.sAcmcWlanSettings.m_acmWLANSettings.m_eEncryAlg)
				{
				case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_DISABLED:
					strSecurity = AccessConnectionsResource.NONE;
					break;
				case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_WEP40:
					strSecurity = AccessConnectionsResource.WEP_40;
					break;
				case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_WEP104:
					strSecurity = AccessConnectionsResource.WEP_104;
					break;
				case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_CKIP40:
					strSecurity = AccessConnectionsResource.CKIP_40;
					break;
				case ACM_WL_ENCRY_ALG.ACM_WL_ENCRY_ALG_CKIP104:
					strSecurity = AccessConnectionsResource.CKIP_104;
					break;
				}
				return strSecurity;
			}
			// Auth modes other than WPA and WPA2 are shown as EAP.
			if (!bWpaMode)
			{
				strAuthMode = "EAP";
			}
			if (eAuthAlg == ACM_WL_AUTH_ALG.ACM_WL_AUTH_ALG_TTLS)
			{
				strSecurity = "802.1x / " + strAuthMode + " / TTLS / " + strCipher;
				return strSecurity;
			}
			strSecurity = "802.1x / " + strAuthMode + " / " + strCipher + " / EAP";
			return strSecurity;
		}

		/// <summary>
		/// Returns on the first connected profile in list order that is not a monitor-mode profile,
		/// so with several connected only the first is reported. Both fields are cleared first, so
		/// they are empty when false is returned.
		/// </summary>
		public bool IsAnyProfileConnected()
		{
			this.m_bIsAnyProfileConnected = false;
			this.m_strConnectedProfileName = "";
			Array nonHiddenLocationList = this.AcPrfMgr.GetNonHiddenLocationList();
			if (nonHiddenLocationList != null)
			{
				foreach (string strProfileName in nonHiddenLocationList)
				{
					ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(strProfileName);
					if (acmLocation.m_bIsMonitorModeProfile != 1)
					{
						if (this.AcPrfMgr.GetProfileStatus(strProfileName, false))
						{
							this.m_bIsAnyProfileConnected = true;
							this.m_strConnectedProfileName = strProfileName;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Every notification is tested with its own if, and zero is always returned without
		/// setting handled, so WPF still processes every message normally. The registered ids
		/// differ per session and are compared at run time rather than in a switch.
		/// </summary>
		private IntPtr MessageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (this.g_nAcSvcNotifyMsgForPrfProgress == msg)
			{
				// lParam carries the event id the service gives for this notification.
				ACMEVENT eventFromId = this.AcPrfMgr.GetEventFromId(lParam.ToInt32());
				string szProfileName = eventFromId.m_szProfileName;
				RegHlpr regHlpr = new RegHlpr(this);
				// The progress bar is shown only when bit 4 is set; example: options value 6 gives
				// 6 & 4 = 4, so progress is shown.
				int notificationOptions = regHlpr.GetNotificationOptions();
				bool bShowProgress = (notificationOptions & AC_DISPLAY_PROGRESS_INDICATOR_BIT) > 0;
				// Only connect and disconnect events drive the busy state. Other event types fall
				// through with no UI change.
				if (eventFromId.m_dwEventType == EVENT_PROFILE_CONNECT || eventFromId.m_dwEventType == EVENT_PROFILE_DISCONNECT)
				{
					uint dwProcessingFlags = eventFromId.m_dwProcessingFlags;
					switch (dwProcessingFlags)
					{
					// This sets m_bWaitingForFinishEvent and disables every connection view until a
					// FINISHED or ABORTED event clears the flag. If neither arrives, the views stay
					// disabled.
					case ACEVENT_PROCESSING_INPROGRESS:
						this.m_bWaitingForFinishEvent = true;
						this.Connect.IsEnabled = false;
						this.m_cViewWwan.BtnFindWAN.IsEnabled = false;
						this.m_cViewWwan.BtnConnectEvdo.IsEnabled = false;
						this.m_cViewWirelessLAN.IsEnabled = false;
						this.m_cViewWwan.IsEnabled = false;
						this.m_cViewOtherConn.IsEnabled = false;
						this.m_cViewWiMax.IsEnabled = false;
						// With progress shown, Connect is the only control re-enabled while busy;
						// its STOP label makes a click cancel the apply.
						if (eventFromId.m_dwEventType == EVENT_PROFILE_CONNECT && bShowProgress)
						{
							this.Connect.Visibility = Visibility.Visible;
							this.Connect.IsEnabled = true;
							this.Connect.Content = this.GetAccessText(AccessConnectionsResource.STOP);
							this.pbConnProgress.Visibility = Visibility.Visible;
							this.tbProgressProfileName.Visibility = Visibility.Visible;
							this.tbProgressProfileName.Text = szProfileName;
							this.pbConnProgress_Update();
						}
						break;
					// A finish that arrives with no earlier in-progress event is ignored, because
					// the flag it would clear was never set.
					case ACEVENT_PROCESSING_FINISHED:
						if (this.m_bWaitingForFinishEvent)
						{
							if (eventFromId.m_dwEventType == EVENT_PROFILE_CONNECT)
							{
								if (bShowProgress)
								{
									this.pbConnProgress.Value = 100.0;
								}
							}
							// The policy is reapplied because the in-progress branch may have made
							// Connect visible against the configuration.
							this.ApplyAcUiConfigPolicyOnMainComboBox();
							this.m_bWaitingForFinishEvent = false;
							this.Connect.IsEnabled = true;
							this.m_cViewWwan.BtnFindWAN.IsEnabled = true;
							this.m_cViewWwan.BtnConnectEvdo.IsEnabled = true;
							this.m_cViewWirelessLAN.IsEnabled = true;
							this.m_cViewWwan.IsEnabled = true;
							this.m_cViewOtherConn.IsEnabled = true;
							this.m_cViewWiMax.IsEnabled = true;
							this.RefreshComboProfileList();
							// The bar is left at 100 for three seconds before the timer removes
							// it.
							this.m_TimerRemovepbConnProgbar.Interval = new TimeSpan(0, 0, 3);
							this.m_TimerRemovepbConnProgbar.Start();
							if (this.IsProfileNameExists(eventFromId.m_szProfileName))
							{
								this.SwitchToConnectedPage(eventFromId.m_szProfileName);
								ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(eventFromId.m_szProfileName);
								// A temporary profile gets the save dialog five seconds later,
								// handled by m_timerShowProfileSaveDialog_Tick.
								if (acmLocation.m_bIsTempProfile == 1)
								{
									this.m_timerShowProfileSaveDialog.Interval = new TimeSpan(0, 0, 5);
									this.m_timerShowProfileSaveDialog.Start();
									this.m_strSaveProfileName = eventFromId.m_szProfileName;
								}
								if (eventFromId.m_dwEventType == EVENT_PROFILE_CONNECT)
								{
									// A connect that finished while the profile still reports not
									// connected opens the status pop-up as a modal dialog.
									if (!this.AcPrfMgr.GetProfileStatus(eventFromId.m_szProfileName, false))
									{
										ConnStatusPopUp connStatusPopUp = new ConnStatusPopUp(this, eventFromId.m_szProfileName);
										connStatusPopUp.Owner = this;
										connStatusPopUp.ShowDialog();
									}
								}
								if (this.m_oViewSoftAPPage != null)
								{
									this.m_oViewSoftAPPage.UpdateSoftAPStatus(CSoftAPManager.InternetConnectionStatusChangeMessage);
								}
							}
							break;
						}
						break;
					// This restores the same controls as the finished branch but does not refresh
					// the profile list or switch pages.
					case ACEVENT_PROCESSING_ABORTED:
						if (this.m_bWaitingForFinishEvent)
						{
							this.ApplyAcUiConfigPolicyOnMainComboBox();
							this.m_bWaitingForFinishEvent = false;
							this.Connect.IsEnabled = true;
							this.m_cViewWwan.BtnFindWAN.IsEnabled = true;
							this.m_cViewWwan.BtnConnectEvdo.IsEnabled = true;
							this.m_cViewWirelessLAN.IsEnabled = true;
							this.m_cViewWwan.IsEnabled = true;
							this.m_cViewOtherConn.IsEnabled = true;
							this.m_cViewWiMax.IsEnabled = true;
							if (eventFromId.m_dwEventType == EVENT_PROFILE_CONNECT)
							{
								if (bShowProgress)
								{
									this.pbConnProgress.Value = 100.0;
								}
							}
							this.m_TimerRemovepbConnProgbar.Interval = new TimeSpan(0, 0, 3);
							this.m_TimerRemovepbConnProgbar.Start();
						}
						break;
					}
				}
			}
			if (this.g_nAcSvcNotifyMsgForPrfStatus == msg)
			{
				// Any status message restarts the 500 ms details timer, so a burst of status
				// messages leads to one refresh.
				Trace.Write("AC*** status msg recd");
				this.m_timerConnDetails.Stop();
				this.m_timerConnDetails.Interval = new TimeSpan(0, 0, 0, 0, 500);
				this.m_timerConnDetails.Start();
				ACMEVENT eventFromId = this.AcPrfMgr.GetEventFromId(lParam.ToInt32());
				// Events of type 2 skip the page switch; all other types go on to check the last
				// active location.
				if (eventFromId.m_dwEventType != 2u)
				{
					string lastActiveLocation = this.AcPrfMgr.GetLastActiveLocation();
					// The page is switched only when the last active location still exists and
					// reports connected.
					if (!lastActiveLocation.Equals("") && this.IsProfileNameExists(lastActiveLocation))
					{
						if (this.AcPrfMgr.GetProfileStatus(lastActiveLocation, false))
						{
							this.SwitchToConnectedPage(lastActiveLocation);
							if (this.m_oViewSoftAPPage != null)
							{
								this.m_oViewSoftAPPage.UpdateSoftAPStatus(CSoftAPManager.InternetConnectionStatusChangeMessage);
							}
						}
					}
				}
			}
			if (this.g_nAcSvcNotifyMsgForWanWmaxAsyncScanCompleted == msg)
			{
				// If the Mobile Broadband page is not showing, the results are not fetched. The
				// view is instead flagged so it can pick up the finished scan when it is next
				// shown.
				if (LPARAM_WAN_SCAN_COMPLETED == lParam.ToInt32())
				{
					if (this.RBtnWWAN.IsChecked.Value)
					{
						this.m_cViewWwan.GetCacheGSMNetworks();
					}
					else
					{
						this.m_cViewWwan.m_bWanSearchInProgress = false;
						this.m_cViewWwan.m_bWanSearchFinishedButUInotUpdated = true;
					}
				}
				else
				{
					// Any other lParam value is ignored.
					if (LPARAM_WMAX_SCAN_COMPLETED == lParam.ToInt32())
					{
						if (this.RBtnWiMax.IsChecked.Value)
						{
							this.m_cViewWiMax.GetCacheWmaxNetowrks();
						}
						else
						{
							this.m_cViewWiMax.m_bWmaxSearchInProgress = false;
						}
					}
				}
			}
			if (this.g_nAcSvcNotifyMsgForWideScanStartOpCompleted == msg)
			{
				this.m_cViewWwan.OnWideScanStartCompleted();
			}
			if (this.g_nAcSvcNotifyMsgForWideScanStopOpCompleted == msg)
			{
				this.m_cViewWwan.OnWideScanStopCompleted();
			}
			if (this.g_nAcSvcNotifyMsgForWlanRadioStateChanged == msg)
			{
				this.m_cViewWirelessLAN.RefreshUIStatus();
				if (this.m_oViewSoftAPPage != null)
				{
					this.m_oViewSoftAPPage.UpdateSoftAPStatus(CSoftAPManager.WlanRadioStateChangedMessage);
				}
			}
			if (this.g_nAcSvcNotifyMsgForWlanSignalQualityChanged == msg)
			{
				// lParam carries the new signal quality.
				this.m_cViewWirelessLAN.RefreshUISignalStrengthStatus((uint)lParam.ToInt32());
			}
			if (this.g_nAcSvcNotifyMsgForWmaxRadioStateChanged == msg)
			{
				this.m_cViewWiMax.RefreshUIStatus();
			}
			if (this.g_nAcSvcNotifyMsgForWanRadioStateChanged == msg)
			{
				this.m_cViewWwan.RefreshUIStatus();
			}
			if (this.g_nAcSvcNotifyMsgForWanSignalQualityChanged == msg)
			{
				this.m_cViewWwan.RefreshUISignalStrengthStatus();
			}
			// These two ids belong to the SoftAP manager, registered during start-up.
			if (CSoftAPManager.SoftAPClientConnectStatusChangeMessage == msg || CSoftAPManager.SoftAPConnectStatusChangeMessage == msg)
			{
				if (this.m_oViewSoftAPPage != null)
				{
					this.m_oViewSoftAPPage.UpdateUI();
					this.m_oViewSoftAPPage.UpdateSoftAPStatus(msg);
				}
			}
			if (WM_DEVICECHANGE == msg)
			{
				this.DeviceChangeNotifyRefreshMsgHandler();
			}
			if (WM_PAINT == msg)
			{
				// Restarting on each WM_PAINT holds the repaint call back until painting has been
				// quiet for two seconds.
				this.m_PaintTimer.Stop();
				this.m_PaintTimer.Interval = new TimeSpan(0, 0, 2);
				this.m_PaintTimer.Start();
			}
			if (WM_DWMCOMPOSITIONCHANGED == msg)
			{
				// Desktop composition was switched on or off, so the background opacity is chosen
				// again.
				this.EnableDisableMainWindowAero();
			}
			// WM_SETFOCUS is also what a second instance posts to bring this window forward. If
			// Activate fails, for example because Windows refuses the foreground change, the
			// window is minimized and restored and then activated again.
			if (WM_SETFOCUS == msg)
			{
				this.WindowState = WindowState.Normal;
				if (!base.Activate())
				{
					this.WindowState = WindowState.Minimized;
					this.WindowState = WindowState.Normal;
					base.Activate();
				}
			}
			// Posted by a second copy started with findwlan: the window is restored and activated
			// before the search.
			if (WM_USER_FINDWLAN == msg)
			{
				this.WindowState = WindowState.Normal;
				base.Activate();
				this.HandleCmdLineFindWlan();
			}
			if (WM_USER_SHOW_LOCATIONTAB == msg)
			{
				this.MyLocSettings.IsSelected = true;
			}
			// At session end an active peer-to-peer session is asked to end; the end itself is not
			// blocked here.
			if (WM_QUERYENDSESSION == msg)
			{
				if (this.p2pWnd != null && this.p2pWnd.IsP2PActive())
				{
					this.p2pWnd.TerminateRequested();
				}
			}
			// WM_USER_VPNPROC_EXIT (3005) is the message id given to LaunchVpn in
			// btnLaunchVpn_Click. With no profile selected there is no VPN button to refresh.
			if (WM_USER_VPNPROC_EXIT == msg && this.ComboProfilesList.SelectedItem != null)
			{
				string profileName = this.ComboProfilesList.SelectedItem.ToString();
				this.RefreshVpnLaunchButton(profileName);
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Uses 0.75 background opacity while desktop composition is on and fully opaque otherwise.
		/// </summary>
		public void EnableDisableMainWindowAero()
		{
			bool bCompositionEnabled = AcPInvoke.DwmIsCompositionEnabled();
			if (bCompositionEnabled)
			{
				this.Background.Opacity = 0.75;
				return;
			}
			this.Background.Opacity = 1.0;
		}

		/// <summary>
		/// Finds the adapter type of a connected, non-monitor profile, using the last entry whose
		/// PnP id equals the active id when there are several. It switches the radio button only
		/// while the Connect to Internet tab is selected; other types, or a profile that is not
		/// connected, change nothing.
		/// </summary>
		public void SwitchToConnectedPage(string strActiveProfile)
		{
			ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(strActiveProfile);
			ACM_ADPT_TYPE eAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN;
			if (acmLocation.m_bIsMonitorModeProfile != 1)
			{
				if (this.AcPrfMgr.GetProfileStatus(strActiveProfile, false))
				{
					ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
					if (adptSettings.Length > 0)
					{
						if (adptSettings.Length > 1)
						{
							for (int i = 0; i < adptSettings.Length; i++)
							{
								if (adptSettings[i].m_szPnpId.Equals(acmLocation.m_szActiveAdptPnpId))
								{
									eAdptType = adptSettings[i].m_eAdptType;
								}
							}
						}
						else
						{
							eAdptType = adptSettings[0].m_eAdptType;
						}
					}
				}
			}
			if (this.TabConnToInternet.IsSelected)
			{
				switch (eAdptType)
				{
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
					this.RBtnWLAN.IsChecked = true;
					return;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
					this.RBtnWWAN.IsChecked = true;
					return;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
					this.RBtnWiMax.IsChecked = true;
					return;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET:
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM:
					this.RBtnOtherConn.IsChecked = true;
					return;
				}
			}
		}

		/// <summary>
		/// Refreshes only the view whose radio button is checked, then schedules a VPN button
		/// refresh for the selected profile.
		/// </summary>
		public void UpDateConnectionStatus()
		{
			if (this.RBtnWLAN.IsChecked.Value)
			{
				this.m_cViewWirelessLAN.RefreshUIStatus();
			}
			else
			{
				if (this.RBtnWWAN.IsChecked.Value)
				{
					this.m_cViewWwan.UpDateConnectionStatus();
				}
				else
				{
					if (this.RBtnWiMax.IsChecked.Value)
					{
						this.m_cViewWiMax.UpDateConnectionStatus();
					}
					else
					{
						if (this.RBtnOtherConn.IsChecked.Value)
						{
							this.m_cViewOtherConn.UpDateConnectionStatus();
						}
					}
				}
			}
			string profileName = (this.ComboProfilesList.SelectedItem != null) ? this.ComboProfilesList.SelectedItem.ToString() : "";
			if (profileName != null && profileName.Length != 0)
			{
				this.RefreshVpnLaunchButton(profileName);
			}
		}

		/// <summary>
		/// Called five seconds after a temporary profile connected. Still connected: the save
		/// dialog is shown. Disconnected by the user through the Connect button: the flag is just
		/// cleared. Disconnected otherwise: a WLAN profile may go to the wizard, and the wizard's
		/// result becomes the new flag value.
		/// </summary>
		private void SaveProfileDialog(string ParamstrProfileName)
		{
			if (this.AcPrfMgr.GetProfileStatus(ParamstrProfileName, false))
			{
				SaveLocProfile saveLocProfile = new SaveLocProfile(this, ParamstrProfileName);
				saveLocProfile.Owner = this;
				saveLocProfile.ShowDialog();
				this.m_bLaunchToWizard = false;
				return;
			}
			if (!this.m_bLaunchToWizard)
			{
				ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(ParamstrProfileName);
				ACM_ADPT_TYPE eAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN;
				ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
				if (adptSettings.Length > 0)
				{
					if (adptSettings.Length > 1)
					{
						for (int i = 0; i < adptSettings.Length; i++)
						{
							if (adptSettings[i].m_szPnpId.Equals(acmLocation.m_szActiveAdptPnpId))
							{
								eAdptType = adptSettings[i].m_eAdptType;
							}
						}
					}
					else
					{
						eAdptType = adptSettings[0].m_eAdptType;
					}
				}
				if (eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN)
				{
					this.m_bLaunchToWizard = this.m_cViewWirelessLAN.LaunchToWizard(ParamstrProfileName);
					return;
				}
			}
			else
			{
				if (this.m_bLaunchToWizard)
				{
					this.m_bLaunchToWizard = false;
				}
			}
		}

		/// <summary>
		/// Modal warning; the dialog result is returned.
		/// </summary>
		public bool ShowWarnProfileConnected()
		{
			WarnProfileConnected warnProfileConnected = new WarnProfileConnected(this);
			warnProfileConnected.Owner = this;
			return warnProfileConnected.ShowDialog().Value;
		}

		public bool ShowWarnExclusiveMode(ACM_BIOS_RADIO_TYPE radioType)
		{
			WarnExclusiveMode warnExclusiveMode = new WarnExclusiveMode(this, radioType);
			warnExclusiveMode.Owner = this;
			return warnExclusiveMode.ShowDialog().Value;
		}

		/// <summary>
		/// Searches the full location list, hidden profiles included, using string.CompareTo, which
		/// compares by the current culture.
		/// </summary>
		public bool IsProfileNameExists(string strProfileName)
		{
			bool result = false;
			Array locationList = this.AcPrfMgr.GetLocationList();
			if (locationList != null)
			{
				foreach (string strName in locationList)
				{
					if (strName.CompareTo(strProfileName) == 0)
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the combo box from the non-hidden profiles and selects the last active one.
		/// Without a match it selects the first item, or the profile matching the first WAN
		/// adapter's service provider when one exists. A provider profile missing from the list
		/// leaves no selection, so index 0 is set again. An empty list turns Connect into Create,
		/// enabled unless policy forbids creating profiles.
		/// </summary>
		public void RefreshComboProfileList()
		{
			Array nonHiddenLocationList = this.AcPrfMgr.GetNonHiddenLocationList();
			string lastActiveLocation = this.AcPrfMgr.GetLastActiveLocation();
			this.ComboProfilesList.Items.Clear();
			if (nonHiddenLocationList != null)
			{
				foreach (string strProfileName in nonHiddenLocationList)
				{
					this.ComboProfilesList.Items.Add(strProfileName);
					if (strProfileName.CompareTo(lastActiveLocation) == 0)
					{
						this.ComboProfilesList.SelectedItem = strProfileName;
					}
				}
			}
			if (this.ComboProfilesList.HasItems)
			{
				this.ComboProfilesList.IsEnabled = true;
				if (this.ComboProfilesList.SelectedIndex == -1)
				{
					this.ComboProfilesList.SelectedIndex = 0;
					if (this.m_cViewWwan._allWWAnAdptsInfo.nNumOfWANAdapters > 0)
					{
						string defaultProfileMatchingCurrentServiceProvider = this.m_cViewWwan.GetDefaultProfileMatchingCurrentServiceProvider(this.m_cViewWwan._allWWAnAdptsInfo.arrayAllWANAdptInfo[0].szPnpID);
						if (!defaultProfileMatchingCurrentServiceProvider.Equals(""))
						{
							this.ComboProfilesList.SelectedItem = defaultProfileMatchingCurrentServiceProvider;
							if (this.ComboProfilesList.SelectedItem == null)
							{
								this.ComboProfilesList.SelectedIndex = 0;
							}
						}
					}
				}
			}
			else
			{
				this.Connect.Content = this.GetAccessText(AccessConnectionsResource.Create);
				this.Connect.IsEnabled = (!this.IsCreateDisabled());
				this.ComboProfilesList.IsEnabled = false;
			}
		}

		/// <summary>
		/// Opens the adapter page of the profile editor for the connected profile of this adapter
		/// type, if that profile can be modified, then rebuilds the profile list; an empty name
		/// means no such profile.
		/// </summary>
		public void Think_FireWall_LeftDown(ACM_ADPT_TYPE adpType)
		{
			string connectedProfileByAdapter = this.GetConnectedProfileByAdapter(adpType);
			if ("" == connectedProfileByAdapter)
			{
				return;
			}
			bool bModifiable = AcPInvoke.IsProfileModifyableForWpf(connectedProfileByAdapter);
			if (bModifiable)
			{
				long handle = new WindowInteropHelper(this).Handle.ToInt64();
				AcPInvoke.LaunchPageOfEditPropSheetForWpf(connectedProfileByAdapter, AcPInvoke.AC_WIZARD_ACTIVE_PAGE.AC_SET_ACTIVE_ADAPTER_PAGE, handle);
				this.RefreshComboProfileList();
			}
		}

		/// <summary>
		/// AccessText turns an underscore in the resource string into an access key. The same text
		/// is compared with resource strings elsewhere to read the button's state.
		/// </summary>
		public AccessText GetAccessText(string strResString)
		{
			return new AccessText
			{
				Text = strResString
			};
		}

		private void ComboProfilesList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			this.ComboProfilesList_SelectionChanged_Func();
		}

		/// <summary>
		/// Debounced: each call restarts a one-second timer, so two calls half a second apart
		/// refresh only the second profile, one second after that call.
		/// </summary>
		private void RefreshVpnLaunchButton(string profileName)
		{
			this.m_strRefreshVpnProfileName = profileName;
			this.m_TimerRefreshVPN.Stop();
			this.m_TimerRefreshVPN.Interval = new TimeSpan(0, 0, 1);
			this.m_TimerRefreshVPN.Start();
		}

		/// <summary>
		/// Sets the Connect button for the selected profile. Monitor-mode profiles are disabled. A
		/// connected profile shows Disconnect, and a connected WWAN profile stays enabled only when
		/// it connects through this program. While busy the enabled state is left untouched, and
		/// nothing changes when no item is selected.
		/// </summary>
		private void ComboProfilesList_SelectionChanged_Func()
		{
			if (this.ComboProfilesList.HasItems)
			{
				this.ComboProfilesList.IsEnabled = true;
				if (this.ComboProfilesList.SelectedItem != null)
				{
					string strProfileName = this.ComboProfilesList.SelectedItem.ToString();
					this.RefreshVpnLaunchButton(strProfileName);
					ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(strProfileName);
					ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
					if (acmLocation.m_bIsMonitorModeProfile != 1)
					{
						bool bAppliable = AcPInvoke.IsProfileAppliableForWpf(strProfileName);
						if (!this.m_bWaitingForFinishEvent)
						{
							this.Connect.IsEnabled = bAppliable;
						}
						if (this.AcPrfMgr.GetProfileStatus(strProfileName, false))
						{
							this.Connect.Content = this.GetAccessText(AccessConnectionsResource.DisconnectAccessKey);
							if (!this.m_bWaitingForFinishEvent && adptSettings.Length > 0 && adptSettings[0].m_eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN)
							{
								this.Connect.IsEnabled = (bAppliable && Convert.ToBoolean(acmLocation.m_acWanSettings.m_bConnectUsingAc));
							}
						}
						else
						{
							this.Connect.Content = this.GetAccessText(AccessConnectionsResource.ConnectAccessKey);
						}
					}
					else
					{
						this.Connect.IsEnabled = false;
					}
				}
			}
			else
			{
				this.Connect.Content = this.GetAccessText(AccessConnectionsResource.Create);
				this.Connect.IsEnabled = (!this.IsCreateDisabled());
				this.ComboProfilesList.IsEnabled = false;
			}
		}

		/// <summary>
		/// The current label decides the action. The button is disabled first and re-enabled here
		/// only after the wizard or a failed cable check; after connect or disconnect it stays
		/// disabled until the finished or aborted event, or a selection change, enables it again.
		/// </summary>
		private void OnBtnClickConnectProfile(object sender, System.Windows.RoutedEventArgs e)
		{
			AccessText accessText = (AccessText)this.Connect.Content;
			string text = accessText.Text;
			this.Connect.IsEnabled = false;
			if (text.Equals(AccessConnectionsResource.Create))
			{
				long handle = new WindowInteropHelper(this).Handle.ToInt64();
				AcPInvoke.LaunchWizardForWpf(handle);
				this.RefreshComboProfileList();
				this.Connect.IsEnabled = true;
				return;
			}
			if (text.Equals(AccessConnectionsResource.ConnectAccessKey))
			{
				string strProfileName = this.ComboProfilesList.SelectedValue.ToString();
				if (!this.IsEthernetProfileAndCablePluggedIn(strProfileName))
				{
					this.Connect.IsEnabled = true;
					return;
				}
				this.AcPrfMgr.ConnectProfile(strProfileName);
				return;
			}
			else
			{
				if (text.Equals(AccessConnectionsResource.DisconnectAccessKey))
				{
					string strProfileName = this.ComboProfilesList.SelectedValue.ToString();
					// Set before disconnecting so that a pending save-dialog tick for this profile
					// does not start the wizard.
					this.m_bLaunchToWizard = true;
					this.AcPrfMgr.DisconnectProfile(strProfileName);
					return;
				}
				if (text.Equals(AccessConnectionsResource.STOP))
				{
					this.AcPrfMgr.CancelProfileApply();
				}
			}
		}

		/// <summary>
		/// Only a profile with exactly one Ethernet adapter is checked: when the adapter status is
		/// 0 and no cable is connected, the user is warned and false is returned. Every other
		/// profile returns true.
		/// </summary>
		public bool IsEthernetProfileAndCablePluggedIn(string strProfName)
		{
			ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(strProfName);
			ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
			if (adptSettings.Length == 1 && adptSettings[0].m_eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET)
			{
				ACMADAPTERINFO adaptersInfoFromPnpID = this.AcPrfMgr.GetAdaptersInfoFromPnpID(adptSettings[0].m_szPnpId);
				if (adaptersInfoFromPnpID.dwStatus == 0u)
				{
					bool adapterMediaConnectionStatus = this.AcPrfMgr.GetAdapterMediaConnectionStatus(adptSettings[0].m_szPnpId);
					if (!adapterMediaConnectionStatus)
					{
						MessageBox.Show(this,AccessConnectionsResource.WARN_PLUGIN_ETHERNET_CABLE, AccessConnectionsResource.AccessConnections, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						return false;
					}
				}
			}
			return true;
		}

		public void DisconnectProfile()
		{
			this.AcPrfMgr.DisconnectProfile(this.m_strConnectedProfileName);
		}

		private void OnACTextLButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			base.DragMove();
		}

		/// <summary>
		/// Shows the advanced location page when the label is BASIC (advanced view) and the simple
		/// editor when it is ADVANCED.
		/// </summary>
		private void OnMyLocSettingsLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				AdvLocSettings advLocSettings = new AdvLocSettings(this);
				this.FrameMyLocSettings.Navigate(advLocSettings);
				return;
			}
			if (text.Equals(AccessConnectionsResource.ADVANCED))
			{
				EditLocationSettings editLocationSettings = new EditLocationSettings(this);
				this.FrameMyLocSettings.Navigate(editLocationSettings);
			}
		}

		public void EditActiveProfileOnBasicMode()
		{
			this.RefreshComboProfileList();
			EditLocationSettings editLocationSettings = this.FrameMyLocSettings.Content as EditLocationSettings;
			if (editLocationSettings != null)
			{
				editLocationSettings.SelectActiveProfile();
			}
		}

		/// <summary>
		/// The peer-to-peer tab is removed when the configuration hides it, the platform lacks
		/// support or the registry disables it. Otherwise it is inserted just before the Tools tab,
		/// or appended when Tools was removed. The layout is then resized for the new tab count.
		/// </summary>
		public void ShowOrHideP2PTab()
		{
			RegHlpr regHlpr = new RegHlpr(this);
			if (this.m_objAcModUiConfigDetails.eP2PTab != AcModUiConfigDetails.ShowOrHide.Show || !AcPInvoke.IsP2PSupported() || regHlpr.IsP2PDisabled())
			{
				this.AcMainTabControl.Items.Remove(this.TabP2PCommunity);
			}
			else
			{
				if (!this.AcMainTabControl.Items.Contains(this.TabP2PCommunity))
				{
					int nToolsIndex = this.AcMainTabControl.Items.IndexOf(this.TabTools);
					if (nToolsIndex == -1)
					{
						this.AcMainTabControl.Items.Add(this.TabP2PCommunity);
					}
					else
					{
						this.AcMainTabControl.Items.Insert(nToolsIndex, this.TabP2PCommunity);
					}
				}
			}
			this.AdjustLayoutForTabChange();
		}

		/// <summary>
		/// The SoftAP tab appears only in the advanced view, and only when policy allows it,
		/// GetWlChar does not return 1 and the registry has not disabled it.
		/// </summary>
		public void ShowOrHideSoftAPTab()
		{
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				int nWlChar = this.AcPrfMgr.GetWlChar(this.m_cViewWirelessLAN.m_strPnpID, (int)Window1.ACSVCWL_ISCALPELLA_MODEL_DETECTED);
				RegHlpr regHlpr = new RegHlpr(this);
				this.__ShowSoftAPUI(this.IsSoftAPEnabledByITAdmin() && nWlChar != 1 && !regHlpr.IsSoftAPDisabled());
				return;
			}
			this.__ShowSoftAPUI(false);
		}

		/// <summary>
		/// Same label rule as the location tab: BASIC loads the advanced tools page and ADVANCED
		/// the basic one.
		/// </summary>
		private void TabTools_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				ToolsAdvanced toolsAdvanced = new ToolsAdvanced(this);
				this.FrameToolsTab.Navigate(toolsAdvanced);
				return;
			}
			if (text.Equals(AccessConnectionsResource.ADVANCED))
			{
				ToolsBasic toolsBasic = new ToolsBasic(this);
				this.FrameToolsTab.Navigate(toolsBasic);
			}
		}

		private void OnConnectToPersonalDevLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		private void btnLaunchVpn_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			string profileName = this.btnLaunchVpn.Tag as string;
			WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
			// The VPN process posts WM_USER_VPNPROC_EXIT back to this window when it exits.
			AcPInvoke.LaunchVpn(profileName, windowInteropHelper.Handle, WM_USER_VPNPROC_EXIT);
			// Refreshing after launch lets the button reflect the VPN process now running.
			this.RefreshVpnLaunchButton(profileName);
		}

		/// <summary>
		/// Toggles the view first and then saves it, so the value stored is the view now showing: 1
		/// when the new label is BASIC.
		/// </summary>
		private void Advanced_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.Advanced_Click_Settings();
			uint dwLastAcAdvancedView = 0u;
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				dwLastAcAdvancedView = 1u;
			}
			RegHlpr regHlpr = new RegHlpr(this);
			regHlpr.SetLastAcAdvancedView(dwLastAcAdvancedView);
		}

		public void ShowOrHideMainComboBox(bool bShow)
		{
			if (bShow)
			{
				this.ComboProfilesList.Visibility = Visibility.Visible;
				this.Connect.Visibility = Visibility.Visible;
				this.tbLocation.Visibility = Visibility.Visible;
				return;
			}
			this.ComboProfilesList.Visibility = Visibility.Collapsed;
			this.Connect.Visibility = Visibility.Collapsed;
			this.tbLocation.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Hide always hides the combo box, Connect button and label. BasicOnly shows them only in
		/// the simple view (label ADVANCED) and AdvancedOnly only in the advanced view (label
		/// BASIC); any other value shows them.
		/// </summary>
		public void ApplyAcUiConfigPolicyOnMainComboBox()
		{
			switch (this.m_objAcModUiConfigDetails.eMainProfileApply)
			{
			case AcModUiConfigDetails.ProfileComboBox.Hide:
				this.ShowOrHideMainComboBox(false);
				return;
			case AcModUiConfigDetails.ProfileComboBox.BasicOnly:
				{
					AccessText accessText = (AccessText)this.BtnAdvanced.Content;
					string text = accessText.Text;
					if (text.Equals(AccessConnectionsResource.ADVANCED))
					{
						this.ShowOrHideMainComboBox(true);
						return;
					}
					this.ShowOrHideMainComboBox(false);
					return;
				}
			case AcModUiConfigDetails.ProfileComboBox.AdvancedOnly:
				{
					AccessText accessText = (AccessText)this.BtnAdvanced.Content;
					string text = accessText.Text;
					if (text.Equals(AccessConnectionsResource.BASIC))
					{
						this.ShowOrHideMainComboBox(true);
						return;
					}
					this.ShowOrHideMainComboBox(false);
					return;
				}
			}
			this.ShowOrHideMainComboBox(true);
		}

		/// <summary>
		/// The label is read once, so only one branch runs even though the first branch changes it:
		/// BASIC switches to the simple view, ADVANCED switches to the advanced view. SoftAP
		/// visibility and the combo box policy are then evaluated again with the new label.
		/// </summary>
		public void Advanced_Click_Settings()
		{
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				if (this.AcMainTabControl.Items.Contains(this.TabP2PCommunity))
				{
					this.AcMainTabControl.Items.Remove(this.TabP2PCommunity);
					this.AdjustLayoutForTabChange();
				}
				if (this.AcMainTabControl.Items.Contains(this.TabSoftAP))
				{
					this.AcMainTabControl.Items.Remove(this.TabSoftAP);
				}
				this.m_cViewWirelessLAN.BtnDetails.Content = AccessConnectionsResource.DETAILS;
				this.m_cViewWirelessLAN.BtnDetails.Visibility = Visibility.Hidden;
				this.m_cViewWirelessLAN.RectDetails.Visibility = Visibility.Hidden;
				this.m_cViewWirelessLAN.LVwlanDetails.Visibility = Visibility.Hidden;
				this.m_cViewWirelessLAN.ShowDetailStatus(false);
				this.m_cViewWwan.ShowDetailStatus(false);
				this.m_cViewWiMax.ShowDetailStatus(false);
				ToolsBasic toolsBasic = new ToolsBasic(this);
				this.FrameToolsTab.Navigate(toolsBasic);
				EditLocationSettings editLocationSettings = new EditLocationSettings(this);
				this.FrameMyLocSettings.Navigate(editLocationSettings);
				this.BtnAdvanced.Content = this.GetAccessText(AccessConnectionsResource.ADVANCED);
				// Each view uses its own tab style, looked up by resource key; TryFindResource
				// returns null when the key is missing.
				this.TabTools.Style = (Style)this.TryFindResource("Options Tab");
			}
			if (text.Equals(AccessConnectionsResource.ADVANCED))
			{
				this.ShowOrHideP2PTab();
				this.ShowOrHideSoftAPTab();
				this.m_cViewWirelessLAN.BtnDetails.Visibility = Visibility.Visible;
				AdvLocSettings advLocSettings = new AdvLocSettings(this);
				this.FrameMyLocSettings.Navigate(advLocSettings);
				ToolsAdvanced toolsAdvanced = new ToolsAdvanced(this);
				this.FrameToolsTab.Navigate(toolsAdvanced);
				this.BtnAdvanced.Content = this.GetAccessText(AccessConnectionsResource.BASIC);
				this.TabTools.Style = (Style)this.TryFindResource("Tools Tab");
				this.m_cViewWirelessLAN.ShowDetailStatus(true);
				this.m_cViewWwan.ShowDetailStatus(true);
				this.m_cViewWiMax.ShowDetailStatus(true);
			}
			this.ShowOrHideSoftAPTab();
			this.ApplyAcUiConfigPolicyOnMainComboBox();
		}

		/// <summary>
		/// Each radio handler reuses the single view object created at start-up and navigates only
		/// when configuration shows that kind.
		/// </summary>
		private void RBtnWLAN_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.m_objAcModUiConfigDetails.eWifi == AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.FrameConnectToInternet.Navigate(this.m_cViewWirelessLAN);
			}
		}

		private void RBtnWWAN_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.m_objAcModUiConfigDetails.eMobileBroadband == AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.FrameConnectToInternet.Navigate(this.m_cViewWwan);
			}
		}

		private void RBtnWiMax_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.m_objAcModUiConfigDetails.eWiMax == AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.FrameConnectToInternet.Navigate(this.m_cViewWiMax);
			}
		}

		private void RBtnOtherConn_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this.m_objAcModUiConfigDetails.eOtherConnections == AcModUiConfigDetails.ShowOrHide.Show)
			{
				this.FrameConnectToInternet.Navigate(this.m_cViewOtherConn);
			}
		}

		/// <summary>
		/// Item 2 of the help menu is collapsed every time before the menu opens.
		/// </summary>
		private void BtnHelp_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			MenuItem menuItem = (MenuItem)this.BtnHelp.ContextMenu.Items.GetItemAt(2);
			menuItem.Visibility = Visibility.Collapsed;
			this.BtnHelp.ContextMenu.IsOpen = true;
		}

		private void cmHelpAChelp_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.LaunchAcHelp();
		}

		/// <summary>
		/// true opens help for the advanced view, false for the simple view.
		/// </summary>
		public void LaunchAcHelp()
		{
			AccessText accessText = (AccessText)this.BtnAdvanced.Content;
			string text = accessText.Text;
			if (text.Equals(AccessConnectionsResource.BASIC))
			{
				AcPInvoke.LaunchACHelpForWpf(true);
				return;
			}
			AcPInvoke.LaunchACHelpForWpf(false);
		}

		/// <summary>
		/// Example: a first policy value of 0x1008 has bit 8 set, so creating profiles is disabled;
		/// the same value also turns SoftAP off.
		/// </summary>
		public bool IsCreateDisabled()
		{
			uint dwPNPol = 0u;
			uint dwReserved = 0u;
			uint dwPCPSettings = 0u;
			this.AcPrfMgr.ReadCCPSettings(out dwPNPol, out dwReserved, out dwPCPSettings);
			return (dwPNPol & CCP_DISABLE_CREATE_LOC_PRF) > 0u;
		}

		/// <summary>
		/// SoftAP is allowed only when both policy bits are clear; example: a third value of
		/// 0x20000 makes this false.
		/// </summary>
		public bool IsSoftAPEnabledByITAdmin()
		{
			uint dwPNPol = 0u;
			uint dwReserved = 0u;
			uint dwPCPSettings = 0u;
			this.AcPrfMgr.ReadCCPSettings(out dwPNPol, out dwReserved, out dwPCPSettings);
			return (dwPNPol & CCP_ADM_DISABLE_SOFTAP) == 0u && (dwPCPSettings & PCP_SET_INET_CONN_SHARING) == 0u;
		}

		private void cmHelpAConWeb_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			AcPInvoke.AcOnTheWebForWpf();
		}

		private void cmHelpChkForUpdates_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			AcPInvoke.CheckForUpdatesForWpf();
		}

		private void cmHelpAboutAC_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			AboutScreen aboutScreen = new AboutScreen();
			aboutScreen.Owner = this;
			aboutScreen.ShowDialog();
		}

		/// <summary>
		/// Activation hides the dimming outline, plays the activated storyboard and sets the
		/// outline colours; deactivation below reverses each step.
		/// </summary>
		private void MainFrame_Activated(object sender, EventArgs e)
		{
			this.Outline_Deactivated.Visibility = Visibility.Hidden;
			Storyboard storyboard = (Storyboard)this.Resources["WindowActivated"];
			storyboard.Begin(this);
			SolidColorBrush solidColorBrush = new SolidColorBrush();
			solidColorBrush.Color = Color.FromRgb(11, 157, 221);
			this.Outline_Focus.Stroke = solidColorBrush;
			this.Outline.Stroke = Brushes.LightGray;
		}

		private void MainFrame_Deactivated(object sender, EventArgs e)
		{
			this.Outline_Deactivated.Visibility = Visibility.Visible;
			Storyboard storyboard = (Storyboard)this.Resources["WindowDeactivated"];
			storyboard.Begin(this);
			this.Outline_Focus.Stroke = Brushes.Silver;
			this.Outline.Stroke = Brushes.DarkGray;
		}

		/// <summary>
		/// Hovering over the dimmed outline plays the activated storyboard without changing the
		/// outline strokes.
		/// </summary>
		private void Outline_Deactivated_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			this.Outline_Deactivated.Visibility = Visibility.Hidden;
			Storyboard storyboard = (Storyboard)this.Resources["WindowActivated"];
			storyboard.Begin(this);
		}

		private void Outline_Deactivated_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
		}

		/// <summary>
		/// The dimmed look returns on mouse leave only when the window is not active.
		/// </summary>
		private void MainFrame_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (!this.MainFrame.IsActive)
			{
				this.Outline_Deactivated.Visibility = Visibility.Visible;
				Storyboard storyboard = (Storyboard)this.Resources["WindowDeactivated"];
				storyboard.Begin(this);
			}
		}

		/// <summary>
		/// Returns false for an empty, unknown or monitor-mode profile. Otherwise it picks adapter
		/// settings by the same active-id rules as UpdateConnectionDetails and compares their type.
		/// It writes m_sCurrentAdptSettings as a side effect, and when no entry matches, that field
		/// keeps its previous value, which is then compared.
		/// </summary>
		public bool IsProfileUsingActiveAdater(string sProfileName, ACM_ADPT_TYPE adapterType)
		{
			if (sProfileName == null || "" == sProfileName)
			{
				return false;
			}
			if (!this.IsProfileNameExists(sProfileName))
			{
				return false;
			}
			ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(sProfileName);
			if (acmLocation.m_bIsMonitorModeProfile != 0)
			{
				return false;
			}
			ACMADPTSETTINGS[] adptSettings = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
			if (adptSettings != null)
			{
				if (acmLocation.m_szActiveAdptPnpId != "")
				{
					if (adptSettings.Length > 1)
					{
						for (int i = 0; i < adptSettings.Length; i++)
						{
							if (adptSettings[i].m_szPnpId.CompareTo(acmLocation.m_szActiveAdptPnpId) == 0)
							{
								this.m_sCurrentAdptSettings = adptSettings[i];
								break;
							}
						}
					}
					else
					{
						this.m_sCurrentAdptSettings = adptSettings[0];
					}
				}
				else
				{
					if (adptSettings.Length > 0)
					{
						this.m_sCurrentAdptSettings = adptSettings[0];
					}
					else
					{
						return false;
					}
				}
			}
			return adapterType == this.m_sCurrentAdptSettings.m_eAdptType;
		}

		/// <summary>
		/// First profile in full list order that is connected, not temporary, not monitor-mode and
		/// uses this adapter type; an empty string when there is none.
		/// </summary>
		public string GetConnectedProfileByAdapter(ACM_ADPT_TYPE adapterType)
		{
			Array locationList = this.AcPrfMgr.GetLocationList();
			if (locationList != null)
			{
				foreach (string strProfileName in locationList)
				{
					ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(strProfileName);
					if (acmLocation.m_bIsMonitorModeProfile != 1)
					{
						if (this.AcPrfMgr.GetProfileStatus(strProfileName, false) && acmLocation.m_bIsTempProfile == 0 && this.IsProfileUsingActiveAdater(strProfileName, adapterType))
						{
							return strProfileName;
						}
					}
				}
			}
			return "";
		}

		/// <summary>
		/// Returns 0 when there is no software master switch or any query fails, 1 when the master
		/// radio or the given device radio is off in the BIOS (after offering LaunchTpFnF5App), and
		/// 2 when both are on.
		/// </summary>
		public int CheckSoftwareBIOSRadioStateAndPerformNecessaryOps(ACM_BIOS_RADIO_TYPE radioType)
		{
			int result = 0;
			bool bMasterRadioOn = false;
			int nResult = this.AcPrfMgr.IsSoftwareControlledMasterRadioSwitchPresent(out bMasterRadioOn);
			if (nResult != 0)
			{
				return 0;
			}
			if (bMasterRadioOn)
			{
				bool bMasterRadioOnInBIOS = false;
				nResult = this.AcPrfMgr.GetSoftwareControlledMasterRadioStateFromBIOS(out bMasterRadioOnInBIOS);
				if (nResult == 0)
				{
					if (!bMasterRadioOnInBIOS)
					{
						MessageBoxResult messageBoxResult = MessageBox.Show(this,AccessConnectionsResource.WARN_MASTER_OR_INDIVIDUAL_RADIO_OFF, AccessConnectionsResource.AccessConnections, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
						if (messageBoxResult == MessageBoxResult.Yes)
						{
							this.LaunchTpFnF5App();
						}
						result = 1;
					}
					else
					{
						bool bDeviceRadioOn = false;
						nResult = this.AcPrfMgr.GetSoftwareControlledDeviceRadioStateInBIOS(radioType, out bDeviceRadioOn);
						if (nResult == 0)
						{
							if (bDeviceRadioOn)
							{
								result = 2;
							}
							else
							{
								MessageBoxResult messageBoxResult = MessageBox.Show(this,AccessConnectionsResource.WARN_MASTER_OR_INDIVIDUAL_RADIO_OFF, AccessConnectionsResource.AccessConnections, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
								if (messageBoxResult == MessageBoxResult.Yes)
								{
									this.LaunchTpFnF5App();
								}
								result = 1;
							}
						}
					}
				}
			}
			return result;
		}

		public void LaunchTpFnF5App()
		{
			long handle = new WindowInteropHelper(this).Handle.ToInt64();
			AcPInvoke.LaunchTpFnF5(handle);
		}

		private void pbConnProgress_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.pbConnProgress_MouseDownHandler();
		}

		/// <summary>
		/// Hides and resets the bar only when not busy, so a click during a connect leaves it in
		/// place.
		/// </summary>
		private void pbConnProgress_MouseDownHandler()
		{
			if (!this.m_bWaitingForFinishEvent)
			{
				this.pbConnProgress.Visibility = Visibility.Hidden;
				this.tbProgressProfileName.Visibility = Visibility.Hidden;
				this.pbConnProgress.Value = 0.0;
				this.tbProgressProfileName.Text = "";
			}
		}

		/// <summary>
		/// Looks up each reported stage in the table for the profile's adapter kind: several
		/// adapters use the multi-profile table, and a GSM WWAN card uses the modem table. The bar
		/// only moves forward; example: stages mapped to 10, 40 and 25 leave it at 40. Unknown
		/// stages give 0 and change nothing. A monitor-mode profile returns before the trace is
		/// written.
		/// </summary>
		private void pbConnProgress_Update()
		{
			ACMEVENT eventFromId = this.AcPrfMgr.GetEventFromId(0);
			string strTrace = eventFromId.m_szProfileName;
			int nStage = 0;
			AcProgressHashTable.ACEVENT_STAGE_ENUM eStage = AcProgressHashTable.ACEVENT_STAGE_ENUM.ACEVENT_STAGE_UNKNOWN;
			ACM_ADPT_TYPE eAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN;
			bool bGsmWan = false;
			if (this.IsProfileNameExists(eventFromId.m_szProfileName))
			{
				ACMLOCATION acmLocation = this.AcPrfMgr.GetLocation(eventFromId.m_szProfileName);
				if (acmLocation.m_bIsMonitorModeProfile == 1)
				{
					return;
				}
				ACMADPTSETTINGS[] array = (ACMADPTSETTINGS[])acmLocation.m_vAdptSettings;
				if (array.Length > 0)
				{
					if (array.Length > 1)
					{
						eAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_PROFILE;
					}
					else
					{
						eAdptType = array[0].m_eAdptType;
						if (eAdptType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN)
						{
							eMWANAdptSupportType wanAdapterSupportType = this.AcPrfMgr.GetWanAdapterSupportType(array[0].m_szPnpId);
							if (wanAdapterSupportType == eMWANAdptSupportType.MWAN_ADPT_GSM_SPT || wanAdapterSupportType == eMWANAdptSupportType.MWAN_ADPT_GSM_W_FIREWIRE_SPT)
							{
								bGsmWan = true;
							}
						}
					}
				}
			}
			while (nStage < eventFromId.m_dwStageSize)
			{
				eStage = (AcProgressHashTable.ACEVENT_STAGE_ENUM)eventFromId.m_dwStageId[nStage];
				uint nPercent = 0u;
				switch (eAdptType)
				{
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_PROFILE:
					if (this.m_acProgressHashTable.m_HashTableMULTIPRFEVENTS.ContainsKey(eStage))
					{
						nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableMULTIPRFEVENTS[eStage]);
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET:
					if (this.m_acProgressHashTable.m_HashTableLANEVENTS.ContainsKey(eStage))
					{
						nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableLANEVENTS[eStage]);
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
					if (this.m_acProgressHashTable.m_HashTableWLANEVENTS.ContainsKey(eStage))
					{
						nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableWLANEVENTS[eStage]);
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
					if (bGsmWan)
					{
						if (this.m_acProgressHashTable.m_HashTableWANMODEMEVENTS.ContainsKey(eStage))
						{
							nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableWANMODEMEVENTS[eStage]);
						}
					}
					else if (this.m_acProgressHashTable.m_HashTableWANEVENTS.ContainsKey(eStage))
					{
						nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableWANEVENTS[eStage]);
					}
					break;
				case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
					if (this.m_acProgressHashTable.m_HashTableWIMAXEVENTS.ContainsKey(eStage))
					{
						nPercent = Convert.ToUInt32(this.m_acProgressHashTable.m_HashTableWIMAXEVENTS[eStage]);
					}
					break;
				}
				if (nPercent > this.pbConnProgress.Value)
				{
					this.pbConnProgress.Value = nPercent;
				}
				strTrace += string.Format("  AccessConnections:ProgressEvent={0:D2}", eventFromId.m_dwStageId[nStage]);
				nStage++;
			}
			Trace.Write(strTrace);
		}

		/// <summary>
		/// Any exception while creating or showing the SoftAP page is caught and ignored, leaving
		/// the tab empty.
		/// </summary>
		private void TabSoftAP_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			try
			{
				if (this.m_oViewSoftAPPage == null)
				{
					this.m_oViewSoftAPPage = new ViewSoftAP(this);
				}
				this.frameSoftAPTab.Navigate(this.m_oViewSoftAPPage);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Adds the SoftAP tab at the end of the tab list if missing, or removes it if present;
		/// exceptions are caught and ignored.
		/// </summary>
		private void __ShowSoftAPUI(bool bToShow)
		{
			try
			{
				if (bToShow)
				{
					if (!this.AcMainTabControl.Items.Contains(this.TabSoftAP))
					{
						this.AcMainTabControl.Items.Add(this.TabSoftAP);
					}
				}
				else if (this.AcMainTabControl.Items.Contains(this.TabSoftAP))
				{
					this.AcMainTabControl.Items.Remove(this.TabSoftAP);
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}
