// Stand-in for the profile service's COM wrapper (ACCOMWrapperLib). The real wrapper comes with the
// installed service, which is a host part and is not rebuilt here. This plain stand-in keeps one
// machine state, read once from AcSvc.xml beside the exe, and answers the program's calls from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;

namespace ACCOMWrapperLib
{
    public enum ACM_ADPT_TYPE
    {
        ACM_ADPT_TYPE_UNKNOWN = 0,
        ACM_ADPT_TYPE_ETHERNET = 1,
        ACM_ADPT_TYPE_WIRELESS_LAN = 2,
        ACM_ADPT_TYPE_MODEM = 3,
        ACM_ADPT_TYPE_ADSL = 4,
        ACM_ADPT_TYPE_CABLE = 5,
        ACM_ADPT_TYPE_PPPOE = 6,
        ACM_ADPT_TYPE_WWAN = 7,
        ACM_ADPT_TYPE_WIMAX = 8,
        ACM_ADPT_TYPE_WIMAX_WLAN = 9,
        ACM_ADPT_TYPE_PROFILE = 10
    }

    public enum ACM_BIOS_RADIO_TYPE
    {
        ACM_BIOS_RADIO_TYPE_WLAN = 0,
        ACM_BIOS_RADIO_TYPE_WWAN = 1,
        ACM_BIOS_RADIO_TYPE_WIMAX = 2
    }

    public enum ACM_WL_NW_TYPE
    {
        ACM_WL_NW_TYPE_INFRASTRUCTURE = 0,
        ACM_WL_NW_TYPE_ADHOC = 1
    }

    public enum ACM_WL_AUTH_ALG
    {
        ACM_WL_AUTH_ALG_NO_AUTHENTICATION = 0,
        ACM_WL_AUTH_ALG_LEAP = 1,
        ACM_WL_AUTH_ALG_EAPFAST = 2,
        ACM_WL_AUTH_ALG_TTLS = 3
    }

    public enum ACM_WL_AUTH_MODE
    {
        ACM_WL_AUTH_MODE_NONE = 0,
        ACM_WL_AUTH_MODE_WPA = 1,
        ACM_WL_AUTH_MODE_WPA_PSK = 2,
        ACM_WL_AUTH_MODE_WPA2 = 3,
        ACM_WL_AUTH_MODE_WPA2_PSK = 4
    }

    public enum ACM_WL_ENCRY_ALG
    {
        ACM_WL_ENCRY_ALG_NONE = 0,
        ACM_WL_ENCRY_ALG_DISABLED = 1,
        ACM_WL_ENCRY_ALG_WEP40 = 2,
        ACM_WL_ENCRY_ALG_WEP104 = 3,
        ACM_WL_ENCRY_ALG_TKIP = 4,
        ACM_WL_ENCRY_ALG_AES = 5,
        ACM_WL_ENCRY_ALG_CKIP40 = 6,
        ACM_WL_ENCRY_ALG_CKIP104 = 7
    }

    public enum eMWANAdptSupportType
    {
        MWAN_ADPT_NOT_SPT = 0,
        MWAN_ADPT_GSM_SPT = 1,
        MWAN_ADPT_GSM_W_FIREWIRE_SPT = 2
    }

    public struct ACMVPNSETTINGS
    {
        public string m_szCustomDialer;
        public string m_szPhBkEntryName;
    }

    public struct ACMADPTSETTINGS
    {
        public string m_szPnpId;
        public string m_szAdptDescr;
        public ACM_ADPT_TYPE m_eAdptType;
        public uint m_dwAdptSpeed;
        public int m_bSetSecuritySettings;
        public int m_bEnableFirewall;
        public int m_bDisableFileSharing;
        public int m_bDisableInetCxnSharing;
        public int m_bEnableVpn;
        public ACMVPNSETTINGS m_VpnSettings;
    }

    public struct ACMLANSETTINGS
    {
        public int m_bEnableDot1xAuth;
        /// <summary>The addresses, as strings; never null in a returned record.</summary>
        public Array m_vStaticIp;
    }

    public struct ACMCLANSETTINGS
    {
        public ACMLANSETTINGS m_acmLANSettings;
    }

    public struct ACMPPPOESETTINGS
    {
        public string m_szRasEntryName;
    }

    public struct ACMMODEMSETTINGS
    {
        public int m_bIsManualDialer;
        public string m_szPhBkEntryName;
    }

    public struct ACMWANSETTINGS
    {
        public int m_bConnectUsingAc;
        /// <summary>The service provider this mobile broadband profile is for.</summary>
        public string m_szServiceProvider;
    }

    public struct ACMWLANSETTINGS
    {
        public string m_szSSID;
        public ACM_WL_NW_TYPE m_eNwType;
        public ACM_WL_AUTH_ALG m_eAuthAlg;
        public ACM_WL_AUTH_MODE m_eAuthMode;
        public ACM_WL_ENCRY_ALG m_eEncryAlg;
    }

    public struct ACMCWLANSETTINGS
    {
        public ACMWLANSETTINGS m_acmWLANSettings;
    }

    public struct ACMLOCATION
    {
        public int m_bIsTempProfile;
        public int m_bIsMonitorModeProfile;
        /// <summary>The PnP id of the adapter the profile is using now; "" when none.</summary>
        public string m_szActiveAdptPnpId;
        /// <summary>ACMADPTSETTINGS[]; never null in a returned record.</summary>
        public Array m_vAdptSettings;
        public ACMLANSETTINGS m_acLANSettings;
        public ACMPPPOESETTINGS m_acPPPOESettings;
        public ACMMODEMSETTINGS m_acModemSettings;
        public ACMWANSETTINGS m_acWanSettings;
        public ACMWLANSETTINGS m_acWlanSettings;
    }

    public struct ACMADAPTERINFO
    {
        public string szDescription;
        /// <summary>0 when the adapter is present and usable.</summary>
        public uint dwStatus;
        /// <summary>In units of 100 bps.</summary>
        public uint dwSpeed;
        public int bIsMiniPCICard;
    }

    public struct ACMEVENT
    {
        public uint m_dwEventId;
        public string m_szProfileName;
        /// <summary>3 connect, 4 disconnect.</summary>
        public uint m_dwEventType;
        /// <summary>2 in progress, 4 finished, 8 aborted.</summary>
        public uint m_dwProcessingFlags;
        public uint m_dwStageSize;
        /// <summary>The stages passed so far, as AcProgressHashTable.ACEVENT_STAGE_ENUM values.</summary>
        public uint[] m_dwStageId;
    }

    public struct ACMWANSTATUS
    {
        public string m_szServiceProvider;
        /// <summary>Signal strength in percent.</summary>
        public uint m_dwSignalStrength;
    }

    public struct ACM_WL_CONNECTION_STATUS
    {
        /// <summary>In units of 100 bps.</summary>
        public uint dwDataRate;
        /// <summary>Signal quality in percent.</summary>
        public uint dwSignalQuality;
    }

    /// <summary>
    /// One network found by a scan (Wi-Fi, mobile broadband or WiMAX).
    /// </summary>
    public struct ACMNETWORK
    {
        public string m_szName;
        /// <summary>Signal strength in percent.</summary>
        public uint m_dwSignalStrength;
        public int m_bSecured;
    }

    /// <summary>
    /// The service. Every instance shares one state, read once from AcSvc.xml beside the exe.
    /// </summary>
    public class ProfileManagerClass
    {
        // The numbers of Access_Connections.AcProgressHashTable.ACEVENT_STAGE_ENUM (src/AcProgressHashTable.cs).
        private const uint STAGE_START = 1;
        private const uint STAGE_ADAPTER_ENABLE = 2;
        private const uint STAGE_RADIO_ON = 3;
        private const uint STAGE_ASSOCIATE = 4;
        private const uint STAGE_DIAL = 5;
        private const uint STAGE_AUTHENTICATE = 6;
        private const uint STAGE_IP_CONFIG = 7;
        private const uint STAGE_SECURITY = 8;
        private const uint STAGE_COMPLETE = 9;

        private const int STEP_MS = 400;
        private const int SCAN_MS = 2000;

        private const string MSG_PRF_STATUS = "_AcSvcNotifyMsgForPrfStatus_";
        private const string MSG_PRF_PROGRESS = "_AcSvcNotifyMsgForPrfProgress_";
        private const string MSG_SCAN_COMPLETED = "_AcSvcNotifyMsgForWanWmaxAsyncScanCompleted_";
        private const string MSG_WIDE_SCAN_START = "_AcSvcNotifyMsgForWideScanStartOpCompleted_";
        private const string MSG_WIDE_SCAN_STOP = "_AcSvcNotifyMsgForWideScanStopOpCompleted_";

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint nMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessage(string strMessage);

        /// <summary>
        /// One adapter of the machine.
        /// </summary>
        private class AcAdapter
        {
            public string m_strPnpId;
            public ACM_ADPT_TYPE m_eType;
            public ACMADAPTERINFO m_info;
            public bool m_bMediaConnected;
            public string[] m_arrIp;
            public ACMNETWORK[] m_arrInRange;
            public ACMNETWORK[] m_arrCache = new ACMNETWORK[0];
            public eMWANAdptSupportType m_eWanSupport;
            public ACMWANSTATUS m_wanStatus;
            public ACM_WL_CONNECTION_STATUS m_wlStatus;
            /// <summary>The running mobile broadband or WiMAX scan; null when none.</summary>
            public Timer m_timerScan;
        }

        /// <summary>
        /// One location profile; it is connected while m_location.m_szActiveAdptPnpId is not "".
        /// </summary>
        private class AcProfile
        {
            public string m_strName;
            public bool m_bHidden;
            public bool m_bVpnConnected;
            public ACMLOCATION m_location;
        }

        /// <summary>
        /// The apply in progress: the stages of its adapter type and those passed so far.
        /// </summary>
        private class AcApply
        {
            public AcProfile m_profile;
            public uint[] m_arrStages;
            public List<uint> m_listPassed = new List<uint>();
            public Timer m_timer;
        }

        private static readonly object s_lock = new object();
        private static bool s_bLoaded;
        private static List<AcAdapter> s_listAdapters = new List<AcAdapter>();
        private static List<AcProfile> s_listProfiles = new List<AcProfile>();
        private static Dictionary<string, string[]> s_dictVpnIp = new Dictionary<string, string[]>();
        private static List<ACMEVENT> s_listEvents = new List<ACMEVENT>();
        private static uint s_dwPNPol;
        private static uint s_dwReserved;
        private static uint s_dwPCPSettings;
        private static bool s_bMasterPresent;
        private static bool s_bMasterOn;
        private static bool[] s_arrDeviceRadioOn = new bool[3];
        private static bool s_bHotspotOn;
        private static string s_strHotspotSsid = "";
        private static uint s_dwHotspotClients;
        private static string s_strLastActive = "";
        private static int s_nHwnd;
        private static AcApply s_apply;
        /// <summary>The running service's "started" mutex (Window1.ACSVC_STARTED_MUTEXNAME), kept for the life of the process.</summary>
        private static Mutex s_mutexStarted;

        // ---- notifications ----
        /// <summary>Stores the window that gets the progress, status, scan and wide-scan messages.</summary>
        public void RegisterNotifications(int hWnd)
        {
            lock (s_lock)
            {
                s_nHwnd = hWnd;
            }
        }

        /// <summary>Registered window message id of the profile status message (lParam = event id).</summary>
        public int GetACNotifyPrfStatusMsgID()
        {
            return (int)RegisterWindowMessage(MSG_PRF_STATUS);
        }

        /// <summary>Registered window message id of the profile progress message (lParam = event id).</summary>
        public int GetACNotifyPrfProgressMsgID()
        {
            return (int)RegisterWindowMessage(MSG_PRF_PROGRESS);
        }

        /// <summary>The event with this id; 0 = the latest event. An unknown id gives an empty event (name "").</summary>
        public ACMEVENT GetEventFromId(int nEventId)
        {
            lock (s_lock)
            {
                int nIndex = (nEventId == 0) ? s_listEvents.Count - 1 : nEventId - 1;
                if (nIndex >= 0 && nIndex < s_listEvents.Count)
                {
                    return s_listEvents[nIndex];
                }
                ACMEVENT evEmpty = new ACMEVENT();
                evEmpty.m_szProfileName = "";
                evEmpty.m_dwStageId = new uint[0];
                return evEmpty;
            }
        }

        // ---- locations ----
        /// <summary>All profile names (string[]).</summary>
        public Array GetLocationList()
        {
            lock (s_lock)
            {
                Load();
                return s_listProfiles.ConvertAll(p => p.m_strName).ToArray();
            }
        }

        /// <summary>The names of the profiles that are not hidden (string[]).</summary>
        public Array GetNonHiddenLocationList()
        {
            lock (s_lock)
            {
                Load();
                return s_listProfiles.FindAll(p => !p.m_bHidden).ConvertAll(p => p.m_strName).ToArray();
            }
        }

        /// <summary>The profile's record; an unknown name gives an empty record (strings "", no adapters).</summary>
        public ACMLOCATION GetLocation(string szName)
        {
            lock (s_lock)
            {
                Load();
                AcProfile prf = FindProfile(szName);
                ACMLOCATION loc = (prf == null) ? EmptyLocation() : prf.m_location;
                loc.m_vAdptSettings = (Array)loc.m_vAdptSettings.Clone();
                loc.m_acLANSettings.m_vStaticIp = (Array)loc.m_acLANSettings.m_vStaticIp.Clone();
                return loc;
            }
        }

        /// <summary>The last profile that connected; "" when none.</summary>
        public string GetLastActiveLocation()
        {
            lock (s_lock)
            {
                Load();
                return s_strLastActive;
            }
        }

        /// <summary>Whether the profile is connected; with bVpn true, whether its VPN is connected.</summary>
        public bool GetProfileStatus(string szName, bool bVpn)
        {
            lock (s_lock)
            {
                Load();
                AcProfile prf = FindProfile(szName);
                if (prf == null)
                {
                    return false;
                }
                return bVpn ? IsVpnUp(prf) : prf.m_location.m_szActiveAdptPnpId.Length > 0;
            }
        }

        /// <summary>Starts applying the profile; progress and status messages follow.</summary>
        public void ConnectProfile(string szName)
        {
            lock (s_lock)
            {
                Load();
                AcProfile prf = FindProfile(szName);
                // Only one apply at a time: a request while one runs is ignored.
                if (prf == null || s_apply != null)
                {
                    return;
                }
                AcApply apply = new AcApply();
                apply.m_profile = prf;
                apply.m_arrStages = GetStages(prf);
                apply.m_listPassed.Add(apply.m_arrStages[0]);
                s_apply = apply;
                AddEventAndPostProgress(prf.m_strName, 3, 2, apply.m_listPassed);
                apply.m_timer = new Timer(OnApplyStep, apply, STEP_MS, STEP_MS);
            }
        }

        /// <summary>Disconnects the profile; progress and status messages follow.</summary>
        public void DisconnectProfile(string szName)
        {
            lock (s_lock)
            {
                Load();
                AcProfile prf = FindProfile(szName);
                if (prf == null || prf.m_location.m_szActiveAdptPnpId.Length == 0)
                {
                    return;
                }
                AddEventAndPostProgress(prf.m_strName, 4, 2, new List<uint> { STAGE_START });
                SetDisconnected(prf);
                uint nEventId = AddEventAndPostProgress(prf.m_strName, 4, 4, new List<uint> { STAGE_START, STAGE_COMPLETE });
                Post(MSG_PRF_STATUS, (int)nEventId);
            }
        }

        /// <summary>Aborts the apply in progress, if any.</summary>
        public void CancelProfileApply()
        {
            lock (s_lock)
            {
                AcApply apply = s_apply;
                if (apply == null)
                {
                    return;
                }
                s_apply = null;
                apply.m_timer.Dispose();
                uint nEventId = AddEventAndPostProgress(apply.m_profile.m_strName, 3, 8, apply.m_listPassed);
                Post(MSG_PRF_STATUS, (int)nEventId);
            }
        }

        /// <summary>Creates a wired profile on the adapter; bPermanent false makes it temporary.</summary>
        public void CreateEthernetProfile(string szName, string szPnpId, bool bPermanent)
        {
            lock (s_lock)
            {
                Load();
                AcProfile prf = new AcProfile();
                prf.m_strName = szName ?? "";
                prf.m_location = EmptyLocation();
                prf.m_location.m_bIsTempProfile = bPermanent ? 0 : 1;
                ACMADPTSETTINGS settings = MakeSettings(szPnpId);
                settings.m_eAdptType = ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET;
                prf.m_location.m_vAdptSettings = new ACMADPTSETTINGS[] { settings };
                s_listProfiles.Add(prf);
            }
        }

        /// <summary>Policy words: dwPNPol (8 no create, 4096 no hotspot), dwReserved, dwPCPSettings (131072 connection sharing).</summary>
        public void ReadCCPSettings(out uint dwPNPol, out uint dwReserved, out uint dwPCPSettings)
        {
            lock (s_lock)
            {
                Load();
                dwPNPol = s_dwPNPol;
                dwReserved = s_dwReserved;
                dwPCPSettings = s_dwPCPSettings;
            }
        }

        // ---- adapters ----
        /// <summary>The PnP ids of the adapters of this type (string[]).</summary>
        public Array GetAdptPnpIdList(ACM_ADPT_TYPE eAdptType)
        {
            lock (s_lock)
            {
                Load();
                return s_listAdapters.FindAll(a => a.m_eType == eAdptType).ConvertAll(a => a.m_strPnpId).ToArray();
            }
        }

        public ACMADAPTERINFO GetAdaptersInfoFromPnpID(string szPnpId)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                if (adpt != null)
                {
                    return adpt.m_info;
                }
                // An adapter the machine does not have is not usable (status 0 means usable).
                ACMADAPTERINFO infoEmpty = new ACMADAPTERINFO();
                infoEmpty.szDescription = "";
                infoEmpty.dwStatus = 1;
                return infoEmpty;
            }
        }

        /// <summary>Whether the adapter's cable (media) is connected.</summary>
        public bool GetAdapterMediaConnectionStatus(string szPnpId)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                return adpt != null && adpt.m_bMediaConnected;
            }
        }

        /// <summary>The adapter's addresses; with bVpn true, szPnpIdOrEntry is a VPN phonebook entry.</summary>
        public ACMCLANSETTINGS GetAdaptersIpAddress(string szPnpIdOrEntry, bool bVpn)
        {
            ACMCLANSETTINGS lanSettings = new ACMCLANSETTINGS();
            lanSettings.m_acmLANSettings.m_vStaticIp = new string[0];
            lock (s_lock)
            {
                Load();
                string strKey = szPnpIdOrEntry ?? "";
                string[] arrIp = null;
                foreach (AcProfile prf in s_listProfiles)
                {
                    if (!bVpn && prf.m_location.m_szActiveAdptPnpId.Length > 0 && prf.m_location.m_szActiveAdptPnpId == strKey)
                    {
                        AcAdapter adpt = FindAdapter(strKey);
                        arrIp = (adpt == null) ? null : adpt.m_arrIp;
                        break;
                    }
                    if (bVpn && IsVpnUp(prf) && GetActiveSettings(prf).m_VpnSettings.m_szPhBkEntryName == strKey)
                    {
                        s_dictVpnIp.TryGetValue(strKey, out arrIp);
                        break;
                    }
                }
                if (arrIp != null)
                {
                    lanSettings.m_acmLANSettings.m_vStaticIp = (string[])arrIp.Clone();
                }
            }
            return lanSettings;
        }

        /// <summary>A characteristic of a Wi-Fi adapter; 0 when it has none.</summary>
        public int GetWlChar(string szPnpId, int nCharId)
        {
            // The stand-in machine records no adapter characteristics, so every query finds none.
            return 0;
        }

        public ACM_WL_CONNECTION_STATUS GetWlConnectionStatus(string szPnpId, bool bRefresh)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                if (adpt != null && adpt.m_eType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN && IsAdapterInUse(adpt.m_strPnpId))
                {
                    return adpt.m_wlStatus;
                }
                return new ACM_WL_CONNECTION_STATUS();
            }
        }

        public ACMWANSTATUS GetWanConnectionStatus(string szPnpId, bool bPoll)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                if (adpt != null)
                {
                    return adpt.m_wanStatus;
                }
                ACMWANSTATUS statusEmpty = new ACMWANSTATUS();
                statusEmpty.m_szServiceProvider = "";
                return statusEmpty;
            }
        }

        public eMWANAdptSupportType GetWanAdapterSupportType(string szPnpId)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                return (adpt == null) ? eMWANAdptSupportType.MWAN_ADPT_NOT_SPT : adpt.m_eWanSupport;
            }
        }

        // ---- radios (return 0 on success) ----
        public int IsSoftwareControlledMasterRadioSwitchPresent(out bool bPresent)
        {
            lock (s_lock)
            {
                Load();
                bPresent = s_bMasterPresent;
                return 0;
            }
        }

        public int GetSoftwareControlledMasterRadioStateFromBIOS(out bool bOn)
        {
            lock (s_lock)
            {
                Load();
                bOn = s_bMasterOn;
                return 0;
            }
        }

        public int GetSoftwareControlledDeviceRadioStateInBIOS(ACM_BIOS_RADIO_TYPE eRadioType, out bool bOn)
        {
            lock (s_lock)
            {
                Load();
                int nRadio = (int)eRadioType;
                bOn = nRadio >= 0 && nRadio < s_arrDeviceRadioOn.Length && s_arrDeviceRadioOn[nRadio];
                return 0;
            }
        }

        // ---- scans ----
        /// <summary>
        /// Starts a network search on the adapter. Wi-Fi: done at once, no message. Mobile broadband:
        /// posts the wide-scan-start message, and when done the scan-completed message (lParam 1) and
        /// the wide-scan-stop message. WiMAX: when done, the scan-completed message (lParam 2).
        /// Returns 0 when started.
        /// </summary>
        public int StartNetworkScan(string szPnpId)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                if (adpt == null || GetRadioIndex(adpt.m_eType) < 0)
                {
                    return 1;
                }
                if (adpt.m_eType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN)
                {
                    adpt.m_arrCache = GetNetworksFound(adpt);
                    return 0;
                }
                // A scan already running on the adapter reports when it is done.
                if (adpt.m_timerScan == null)
                {
                    if (adpt.m_eType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN)
                    {
                        Post(MSG_WIDE_SCAN_START, 0);
                    }
                    adpt.m_timerScan = new Timer(OnScanDone, adpt, SCAN_MS, Timeout.Infinite);
                }
                return 0;
            }
        }

        /// <summary>The networks the adapter's last finished scan found (ACMNETWORK[]); empty before one.</summary>
        public Array GetNetworkList(string szPnpId)
        {
            lock (s_lock)
            {
                Load();
                AcAdapter adpt = FindAdapter(szPnpId);
                return (adpt == null) ? new ACMNETWORK[0] : (ACMNETWORK[])adpt.m_arrCache.Clone();
            }
        }

        // ---- mobile hotspot ----
        /// <summary>The hotspot's state: on/off, its network name, the number of clients. Returns 0.</summary>
        public int GetSoftAPStatus(out bool bOn, out string szSSID, out uint dwClients)
        {
            lock (s_lock)
            {
                Load();
                bOn = s_bHotspotOn;
                szSSID = s_strHotspotSsid;
                dwClients = s_dwHotspotClients;
                return 0;
            }
        }

        // ---- private: the apply and the scans (timer threads) ----
        private static void OnApplyStep(object objApply)
        {
            lock (s_lock)
            {
                AcApply apply = (AcApply)objApply;
                if (s_apply != apply)
                {
                    return;
                }
                AcProfile prf = apply.m_profile;
                if (apply.m_listPassed.Count < apply.m_arrStages.Length)
                {
                    apply.m_listPassed.Add(apply.m_arrStages[apply.m_listPassed.Count]);
                    AddEventAndPostProgress(prf.m_strName, 3, 2, apply.m_listPassed);
                    return;
                }
                s_apply = null;
                apply.m_timer.Dispose();
                string strPnpId = GetUsableAdapter(prf);
                if (strPnpId.Length > 0)
                {
                    foreach (AcProfile prfOther in s_listProfiles)
                    {
                        if (prfOther.m_location.m_szActiveAdptPnpId == strPnpId)
                        {
                            SetDisconnected(prfOther);
                        }
                    }
                    prf.m_location.m_szActiveAdptPnpId = strPnpId;
                    // The VPN of the adapter settings comes up with the profile.
                    prf.m_bVpnConnected = GetActiveSettings(prf).m_bEnableVpn != 0;
                    s_strLastActive = prf.m_strName;
                }
                apply.m_listPassed.Add(STAGE_COMPLETE);
                uint nEventId = AddEventAndPostProgress(prf.m_strName, 3, 4, apply.m_listPassed);
                Post(MSG_PRF_STATUS, (int)nEventId);
            }
        }

        private static void OnScanDone(object objAdapter)
        {
            lock (s_lock)
            {
                AcAdapter adpt = (AcAdapter)objAdapter;
                adpt.m_timerScan.Dispose();
                adpt.m_timerScan = null;
                adpt.m_arrCache = GetNetworksFound(adpt);
                if (adpt.m_eType == ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN)
                {
                    Post(MSG_SCAN_COMPLETED, 1);
                    Post(MSG_WIDE_SCAN_STOP, 0);
                }
                else
                {
                    Post(MSG_SCAN_COMPLETED, 2);
                }
            }
        }

        // ---- private: state helpers (call under s_lock) ----
        /// <summary>
        /// Records an event and posts the progress message for it; returns the event id.
        /// </summary>
        private static uint AddEventAndPostProgress(string strName, uint nType, uint nFlags, List<uint> listStages)
        {
            ACMEVENT ev = new ACMEVENT();
            ev.m_dwEventId = (uint)s_listEvents.Count + 1;
            ev.m_szProfileName = strName;
            ev.m_dwEventType = nType;
            ev.m_dwProcessingFlags = nFlags;
            ev.m_dwStageId = listStages.ToArray();
            ev.m_dwStageSize = (uint)ev.m_dwStageId.Length;
            s_listEvents.Add(ev);
            Post(MSG_PRF_PROGRESS, (int)ev.m_dwEventId);
            return ev.m_dwEventId;
        }

        private static void Post(string strMessage, int nLParam)
        {
            if (s_nHwnd != 0)
            {
                PostMessage(new IntPtr(s_nHwnd), RegisterWindowMessage(strMessage), IntPtr.Zero, new IntPtr(nLParam));
            }
        }

        private static AcProfile FindProfile(string strName)
        {
            string strKey = strName ?? "";
            return s_listProfiles.Find(p => p.m_strName == strKey);
        }

        private static AcAdapter FindAdapter(string strPnpId)
        {
            string strKey = strPnpId ?? "";
            return s_listAdapters.Find(a => a.m_strPnpId == strKey);
        }

        private static bool IsAdapterInUse(string strPnpId)
        {
            return s_listProfiles.Exists(p => p.m_location.m_szActiveAdptPnpId == strPnpId);
        }

        private static void SetDisconnected(AcProfile prf)
        {
            prf.m_location.m_szActiveAdptPnpId = "";
            prf.m_bVpnConnected = false;
        }

        /// <summary>
        /// The adapter settings of the adapter the profile is connected on.
        /// </summary>
        private static ACMADPTSETTINGS GetActiveSettings(AcProfile prf)
        {
            foreach (ACMADPTSETTINGS settings in (ACMADPTSETTINGS[])prf.m_location.m_vAdptSettings)
            {
                if (settings.m_szPnpId == prf.m_location.m_szActiveAdptPnpId)
                {
                    return settings;
                }
            }
            return MakeSettings("");
        }

        private static bool IsVpnUp(AcProfile prf)
        {
            return prf.m_location.m_szActiveAdptPnpId.Length > 0 && prf.m_bVpnConnected && GetActiveSettings(prf).m_bEnableVpn != 0;
        }

        /// <summary>
        /// The first adapter of the profile that can connect now; "" when none.
        /// </summary>
        private static string GetUsableAdapter(AcProfile prf)
        {
            foreach (ACMADPTSETTINGS settings in (ACMADPTSETTINGS[])prf.m_location.m_vAdptSettings)
            {
                AcAdapter adpt = FindAdapter(settings.m_szPnpId);
                if (adpt != null && adpt.m_info.dwStatus == 0 && IsRadioOn(adpt)
                    && (adpt.m_eType != ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET || adpt.m_bMediaConnected))
                {
                    return adpt.m_strPnpId;
                }
            }
            return "";
        }

        /// <summary>
        /// The ACM_BIOS_RADIO_TYPE of a radio adapter type; -1 for an adapter without a radio.
        /// </summary>
        private static int GetRadioIndex(ACM_ADPT_TYPE eType)
        {
            switch (eType)
            {
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
                    return (int)ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WLAN;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
                    return (int)ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WWAN;
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX_WLAN:
                    return (int)ACM_BIOS_RADIO_TYPE.ACM_BIOS_RADIO_TYPE_WIMAX;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// True for an adapter without a radio, else when its radio and the master radio (if any) are on.
        /// </summary>
        private static bool IsRadioOn(AcAdapter adpt)
        {
            int nRadio = GetRadioIndex(adpt.m_eType);
            return nRadio < 0 || (s_arrDeviceRadioOn[nRadio] && (!s_bMasterPresent || s_bMasterOn));
        }

        private static ACMNETWORK[] GetNetworksFound(AcAdapter adpt)
        {
            return IsRadioOn(adpt) ? (ACMNETWORK[])adpt.m_arrInRange.Clone() : new ACMNETWORK[0];
        }

        private static uint[] GetStages(AcProfile prf)
        {
            ACMADPTSETTINGS[] arrSettings = (ACMADPTSETTINGS[])prf.m_location.m_vAdptSettings;
            switch (arrSettings.Length > 0 ? arrSettings[0].m_eAdptType : ACM_ADPT_TYPE.ACM_ADPT_TYPE_ETHERNET)
            {
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIRELESS_LAN:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX:
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WIMAX_WLAN:
                    return new uint[] { STAGE_START, STAGE_ADAPTER_ENABLE, STAGE_RADIO_ON, STAGE_ASSOCIATE, STAGE_AUTHENTICATE, STAGE_IP_CONFIG, STAGE_SECURITY };
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN:
                    return new uint[] { STAGE_START, STAGE_ADAPTER_ENABLE, STAGE_RADIO_ON, STAGE_ASSOCIATE, STAGE_DIAL, STAGE_IP_CONFIG, STAGE_SECURITY };
                case ACM_ADPT_TYPE.ACM_ADPT_TYPE_MODEM:
                    return new uint[] { STAGE_START, STAGE_ADAPTER_ENABLE, STAGE_DIAL, STAGE_IP_CONFIG, STAGE_SECURITY };
                default:
                    return new uint[] { STAGE_START, STAGE_ADAPTER_ENABLE, STAGE_AUTHENTICATE, STAGE_IP_CONFIG, STAGE_SECURITY };
            }
        }

        /// <summary>
        /// A profile record with every string "" and every array empty.
        /// </summary>
        private static ACMLOCATION EmptyLocation()
        {
            ACMLOCATION loc = new ACMLOCATION();
            loc.m_szActiveAdptPnpId = "";
            loc.m_vAdptSettings = new ACMADPTSETTINGS[0];
            loc.m_acLANSettings.m_vStaticIp = new string[0];
            loc.m_acPPPOESettings.m_szRasEntryName = "";
            loc.m_acModemSettings.m_szPhBkEntryName = "";
            loc.m_acWanSettings.m_szServiceProvider = "";
            loc.m_acWlanSettings.m_szSSID = "";
            return loc;
        }

        /// <summary>
        /// Adapter settings for the adapter: its type, description and speed; no security, no VPN.
        /// </summary>
        private static ACMADPTSETTINGS MakeSettings(string strPnpId)
        {
            AcAdapter adpt = FindAdapter(strPnpId);
            ACMADPTSETTINGS settings = new ACMADPTSETTINGS();
            settings.m_szPnpId = strPnpId ?? "";
            settings.m_szAdptDescr = (adpt == null) ? "" : adpt.m_info.szDescription;
            settings.m_eAdptType = (adpt == null) ? ACM_ADPT_TYPE.ACM_ADPT_TYPE_UNKNOWN : adpt.m_eType;
            settings.m_dwAdptSpeed = (adpt == null) ? 0 : adpt.m_info.dwSpeed;
            settings.m_VpnSettings.m_szCustomDialer = "";
            settings.m_VpnSettings.m_szPhBkEntryName = "";
            return settings;
        }

        // ---- private: reading AcSvc.xml ----
        /// <summary>
        /// Reads the machine the first time it is called; a missing file leaves it empty.
        /// </summary>
        private static void Load()
        {
            if (s_bLoaded)
            {
                return;
            }
            s_bLoaded = true;
            s_mutexStarted = new Mutex(false, "Global\\_AcSvc_started_MutexName");
            string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcSvc.xml");
            if (!File.Exists(strPath))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            XmlElement elRoot = doc.DocumentElement;
            s_strLastActive = Attr(elRoot, "lastActive");
            XmlElement el = Child(elRoot, "policy");
            s_dwPNPol = Num(el, "pnPol");
            s_dwReserved = Num(el, "reserved");
            s_dwPCPSettings = Num(el, "pcp");
            el = Child(elRoot, "radios");
            s_bMasterPresent = Num(el, "masterPresent") != 0;
            s_bMasterOn = Num(el, "masterOn") != 0;
            s_arrDeviceRadioOn = new bool[] { Num(el, "wlan") != 0, Num(el, "wwan") != 0, Num(el, "wimax") != 0 };
            el = Child(elRoot, "hotspot");
            s_bHotspotOn = Num(el, "on") != 0;
            s_strHotspotSsid = Attr(el, "ssid");
            s_dwHotspotClients = Num(el, "clients");
            foreach (XmlElement elVpn in elRoot.SelectNodes("vpn"))
            {
                s_dictVpnIp[Attr(elVpn, "entry")] = Words(elVpn, "ip");
            }
            foreach (XmlElement elAdpt in elRoot.SelectNodes("adapter"))
            {
                s_listAdapters.Add(ReadAdapter(elAdpt));
            }
            foreach (XmlElement elPrf in elRoot.SelectNodes("profile"))
            {
                s_listProfiles.Add(ReadProfile(elPrf));
            }
        }

        private static AcAdapter ReadAdapter(XmlElement el)
        {
            AcAdapter adpt = new AcAdapter();
            adpt.m_strPnpId = Attr(el, "pnp");
            adpt.m_eType = Enm<ACM_ADPT_TYPE>(el, "type", "ACM_ADPT_TYPE_");
            adpt.m_info.szDescription = Attr(el, "descr");
            adpt.m_info.dwStatus = Num(el, "status");
            adpt.m_info.dwSpeed = Num(el, "speed");
            adpt.m_info.bIsMiniPCICard = (int)Num(el, "miniPci");
            adpt.m_bMediaConnected = Num(el, "media") != 0;
            adpt.m_arrIp = Words(el, "ip");
            adpt.m_eWanSupport = Enm<eMWANAdptSupportType>(el, "support", "MWAN_ADPT_");
            adpt.m_wanStatus.m_szServiceProvider = Attr(el, "provider");
            adpt.m_wanStatus.m_dwSignalStrength = Num(el, "signal");
            adpt.m_wlStatus.dwDataRate = Num(el, "dataRate");
            adpt.m_wlStatus.dwSignalQuality = Num(el, "signal");
            List<ACMNETWORK> listNetworks = new List<ACMNETWORK>();
            foreach (XmlElement elNw in el.SelectNodes("network"))
            {
                ACMNETWORK nw = new ACMNETWORK();
                nw.m_szName = Attr(elNw, "name");
                nw.m_dwSignalStrength = Num(elNw, "signal");
                nw.m_bSecured = (int)Num(elNw, "secured");
                listNetworks.Add(nw);
            }
            adpt.m_arrInRange = listNetworks.ToArray();
            return adpt;
        }

        private static AcProfile ReadProfile(XmlElement el)
        {
            AcProfile prf = new AcProfile();
            prf.m_strName = Attr(el, "name");
            prf.m_bHidden = Num(el, "hidden") != 0;
            prf.m_bVpnConnected = Num(el, "vpnConnected") != 0;
            prf.m_location = EmptyLocation();
            prf.m_location.m_bIsTempProfile = (int)Num(el, "temp");
            prf.m_location.m_bIsMonitorModeProfile = (int)Num(el, "monitor");
            prf.m_location.m_szActiveAdptPnpId = Attr(el, "active");
            List<ACMADPTSETTINGS> listSettings = new List<ACMADPTSETTINGS>();
            foreach (XmlElement elSet in el.SelectNodes("settings"))
            {
                ACMADPTSETTINGS settings = MakeSettings(Attr(elSet, "pnp"));
                settings.m_bSetSecuritySettings = (int)Num(elSet, "security");
                settings.m_bEnableFirewall = (int)Num(elSet, "firewall");
                settings.m_bDisableFileSharing = (int)Num(elSet, "noFileSharing");
                settings.m_bDisableInetCxnSharing = (int)Num(elSet, "noIcs");
                settings.m_bEnableVpn = (int)Num(elSet, "vpn");
                settings.m_VpnSettings.m_szPhBkEntryName = Attr(elSet, "vpnEntry");
                settings.m_VpnSettings.m_szCustomDialer = Attr(elSet, "vpnDialer");
                listSettings.Add(settings);
            }
            prf.m_location.m_vAdptSettings = listSettings.ToArray();
            XmlElement elKind = Child(el, "lan");
            prf.m_location.m_acLANSettings.m_bEnableDot1xAuth = (int)Num(elKind, "dot1x");
            prf.m_location.m_acLANSettings.m_vStaticIp = Words(elKind, "ip");
            prf.m_location.m_acPPPOESettings.m_szRasEntryName = Attr(Child(el, "pppoe"), "entry");
            elKind = Child(el, "modem");
            prf.m_location.m_acModemSettings.m_bIsManualDialer = (int)Num(elKind, "manual");
            prf.m_location.m_acModemSettings.m_szPhBkEntryName = Attr(elKind, "entry");
            elKind = Child(el, "wan");
            prf.m_location.m_acWanSettings.m_bConnectUsingAc = (int)Num(elKind, "ac");
            prf.m_location.m_acWanSettings.m_szServiceProvider = Attr(elKind, "provider");
            elKind = Child(el, "wlan");
            prf.m_location.m_acWlanSettings.m_szSSID = Attr(elKind, "ssid");
            prf.m_location.m_acWlanSettings.m_eNwType = Enm<ACM_WL_NW_TYPE>(elKind, "nw", "ACM_WL_NW_TYPE_");
            prf.m_location.m_acWlanSettings.m_eAuthAlg = Enm<ACM_WL_AUTH_ALG>(elKind, "authAlg", "ACM_WL_AUTH_ALG_");
            prf.m_location.m_acWlanSettings.m_eAuthMode = Enm<ACM_WL_AUTH_MODE>(elKind, "authMode", "ACM_WL_AUTH_MODE_");
            prf.m_location.m_acWlanSettings.m_eEncryAlg = Enm<ACM_WL_ENCRY_ALG>(elKind, "encry", "ACM_WL_ENCRY_ALG_");
            return prf;
        }

        private static XmlElement Child(XmlElement el, string strName)
        {
            return (XmlElement)el.SelectSingleNode(strName);
        }

        /// <summary>The attribute's text; "" when it or its element is missing.</summary>
        private static string Attr(XmlElement el, string strName)
        {
            return (el == null) ? "" : el.GetAttribute(strName);
        }

        /// <summary>The attribute as a number; 0 when missing.</summary>
        private static uint Num(XmlElement el, string strName)
        {
            uint nValue;
            uint.TryParse(Attr(el, strName), out nValue);
            return nValue;
        }

        /// <summary>The attribute's space-separated words (addresses).</summary>
        private static string[] Words(XmlElement el, string strName)
        {
            return Attr(el, strName).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The attribute as the enum member prefix + text; the first member when missing.</summary>
        private static T Enm<T>(XmlElement el, string strName, string strPrefix) where T : struct
        {
            string strValue = Attr(el, strName);
            return (strValue.Length == 0) ? default(T) : (T)Enum.Parse(typeof(T), strPrefix + strValue);
        }
    }
}
