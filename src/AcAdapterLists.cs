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
}
