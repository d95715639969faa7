using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// The mobile broadband adapter menu behind the Mobile Broadband page.
    /// </summary>
    public class CWanMenu
    {
        private Window1 m_objMainWindow;

        public CWanMenu(Window1 objMainWindow)
        {
            m_objMainWindow = objMainWindow;
        }

        /// <summary>
        /// The service's mobile broadband adapters: count, PnP ids and the index of the adapter
        /// the page uses (0 when there is one, -1 when there is none).
        /// </summary>
        public AcAllWwanAdptsInfo GetAcAllWwanAdptsInfo()
        {
            AcAllWwanAdptsInfo allWwanAdptsInfo = new AcAllWwanAdptsInfo();
            bool[] arrIsMiniPCICard;
            allWwanAdptsInfo.arrayAllWANAdptInfo = AcPageHlpr.GetAdapters(m_objMainWindow.AcPrfMgr, ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN, out arrIsMiniPCICard);
            allWwanAdptsInfo.nNumOfWANAdapters = allWwanAdptsInfo.arrayAllWANAdptInfo.Length;
            allWwanAdptsInfo.nCurWANAdptNdx = (allWwanAdptsInfo.nNumOfWANAdapters > 0) ? 0 : -1;
            return allWwanAdptsInfo;
        }
    }
}
