using System;
using System.Windows.Controls;
using ACCOMWrapperLib;
using Access_Connections.Resource;

namespace Access_Connections
{
    /// <summary>
    /// One adapter in an adapter list.
    /// </summary>
    public struct AcAdptInfo
    {
        public string szPnpID;
    }

    /// <summary>
    /// The Wi-Fi adapters, as ViewWirelessLAN.GetAllWlanAdaptersInfo returns them.
    /// </summary>
    public struct AcAllWlanAdptsInfo
    {
        public int nNumOfWLAdapters;
        public AcAdptInfo[] arrayAllWLAdptInfo;
        public bool[] arrayIsMiniPCICard;
    }

    /// <summary>
    /// The mobile broadband adapters, as CWanMenu.GetAcAllWwanAdptsInfo returns them.
    /// </summary>
    public struct AcAllWwanAdptsInfo
    {
        public int nNumOfWANAdapters;
        /// <summary>The index of the adapter the page uses.</summary>
        public int nCurWANAdptNdx;
        public AcAdptInfo[] arrayAllWANAdptInfo;
    }

    /// <summary>
    /// The WiMAX adapters, as ViewWiMax.GetAllWiMaxAdaptersInfo returns them.
    /// </summary>
    public struct AcAllWiMaxAdptsInfo
    {
        public int nNumOfWiMaxAdapters;
        public AcAdptInfo[] arrayAllWiMaxAdptInfo;
        public bool[] arrayIsMiniPCICard;
    }

    /// <summary>
    /// What the connection pages (Wi-Fi, Mobile Broadband, WiMAX) ask the service in the same way.
    /// </summary>
    internal static class AcPageHlpr
    {
        /// <summary>
        /// The service's adapters of this type, with their Mini PCI flags.
        /// </summary>
        internal static AcAdptInfo[] GetAdapters(ProfileManagerClass acPrfMgr, ACM_ADPT_TYPE eAdptType, out bool[] arrIsMiniPCICard)
        {
            Array vPnpIdList = acPrfMgr.GetAdptPnpIdList(eAdptType) ?? new string[0];
            AcAdptInfo[] arrAdptInfo = new AcAdptInfo[vPnpIdList.Length];
            arrIsMiniPCICard = new bool[vPnpIdList.Length];
            for (int i = 0; i < vPnpIdList.Length; i++)
            {
                arrAdptInfo[i].szPnpID = (string)vPnpIdList.GetValue(i);
                arrIsMiniPCICard[i] = acPrfMgr.GetAdaptersInfoFromPnpID(arrAdptInfo[i].szPnpID).bIsMiniPCICard == 1;
            }
            return arrAdptInfo;
        }

        /// <summary>
        /// The PnP id the page was given, or the first adapter's while it is "".
        /// </summary>
        internal static string GetPnpIdOrFirst(string strPnpID, AcAdptInfo[] arrAdptInfo)
        {
            if (strPnpID != "" || arrAdptInfo.Length == 0)
            {
                return strPnpID;
            }
            return arrAdptInfo[0].szPnpID;
        }

        /// <summary>
        /// The first connected non-hidden profile, monitor mode profiles left out, whose adapter has
        /// this type; in a multi-adapter profile the active adapter decides. "" when there is none.
        /// </summary>
        internal static string GetConnectedProfile(ProfileManagerClass acPrfMgr, ACM_ADPT_TYPE eAdptType)
        {
            Array vLocationList = acPrfMgr.GetNonHiddenLocationList();
            if (vLocationList == null)
            {
                return "";
            }
            foreach (string strProfileName in vLocationList)
            {
                ACMLOCATION acmLocationInfo = acPrfMgr.GetLocation(strProfileName);
                if (acmLocationInfo.m_bIsMonitorModeProfile == 1 || !acPrfMgr.GetProfileStatus(strProfileName, false))
                {
                    continue;
                }
                ACMADPTSETTINGS[] aAdptSettings = (ACMADPTSETTINGS[])acmLocationInfo.m_vAdptSettings;
                foreach (ACMADPTSETTINGS sAdptSettings in aAdptSettings)
                {
                    if ((aAdptSettings.Length == 1 || sAdptSettings.m_szPnpId.Equals(acmLocationInfo.m_szActiveAdptPnpId))
                        && sAdptSettings.m_eAdptType == eAdptType)
                    {
                        return strProfileName;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// The connection line: connected to the profile, or not connected.
        /// </summary>
        internal static string GetConnectionText(string strConnectedProfileName)
        {
            return (strConnectedProfileName != "") ? string.Format(AccessConnectionsResource.CONNECTED_TO, strConnectedProfileName) : AccessConnectionsResource.NOT_CONNECTED;
        }

        /// <summary>
        /// The radio line of this radio; "" when the service cannot tell.
        /// </summary>
        internal static string GetRadioText(ProfileManagerClass acPrfMgr, ACM_BIOS_RADIO_TYPE eRadioType)
        {
            bool bOn;
            if (acPrfMgr.GetSoftwareControlledDeviceRadioStateInBIOS(eRadioType, out bOn) != 0)
            {
                return "";
            }
            return bOn ? AccessConnectionsResource.RADIO_ON : AccessConnectionsResource.RADIO_OFF;
        }

        /// <summary>
        /// The airplane mode line: airplane mode is on when the master radio is off; "" when the
        /// service cannot tell.
        /// </summary>
        internal static string GetAirplaneModeText(ProfileManagerClass acPrfMgr)
        {
            bool bMasterRadioOn;
            if (acPrfMgr.GetSoftwareControlledMasterRadioStateFromBIOS(out bMasterRadioOn) != 0)
            {
                return "";
            }
            return bMasterRadioOn ? AccessConnectionsResource.AIRPLANE_MODE_OFF : AccessConnectionsResource.AIRPLANE_MODE_ON;
        }

        /// <summary>
        /// Lists the networks (ACMNETWORK) a search found: Name, Signal and Secured columns. Returns
        /// how many.
        /// </summary>
        internal static int FillNetworkList(ListView lvNetworks, Array vNetworkList)
        {
            lvNetworks.Items.Clear();
            foreach (ACMNETWORK acmNetwork in vNetworkList ?? new ACMNETWORK[0])
            {
                lvNetworks.Items.Add(new
                {
                    Name = acmNetwork.m_szName,
                    Signal = acmNetwork.m_dwSignalStrength + "%",
                    Secured = (acmNetwork.m_bSecured != 0) ? AccessConnectionsResource.YES : AccessConnectionsResource.NO
                });
            }
            return lvNetworks.Items.Count;
        }
    }
}
