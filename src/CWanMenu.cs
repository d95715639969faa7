using System;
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
            Array vPnpIdList = m_objMainWindow.AcPrfMgr.GetAdptPnpIdList(ACM_ADPT_TYPE.ACM_ADPT_TYPE_WWAN);
            int nCount = (vPnpIdList != null) ? vPnpIdList.Length : 0;

            allWwanAdptsInfo.nNumOfWANAdapters = nCount;
            allWwanAdptsInfo.nCurWANAdptNdx = (nCount > 0) ? 0 : -1;
            allWwanAdptsInfo.arrayAllWANAdptInfo = new AcAdptInfo[nCount];
            for (int i = 0; i < nCount; i++)
            {
                allWwanAdptsInfo.arrayAllWANAdptInfo[i].szPnpID = (string)vPnpIdList.GetValue(i);
            }
            return allWwanAdptsInfo;
        }
    }
}
