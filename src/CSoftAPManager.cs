using ACCOMWrapperLib;

namespace Access_Connections
{
    /// <summary>
    /// The mobile hotspot's link to the service: the COM wrapper that Window1 hands it, and the
    /// window messages that tell of hotspot changes.
    /// </summary>
    public static class CSoftAPManager
    {
        public static ProfileManagerClass COMWrapper;

        public static int InternetConnectionStatusChangeMessage;

        public static int WlanRadioStateChangedMessage;

        public static int SoftAPConnectStatusChangeMessage;

        public static int SoftAPClientConnectStatusChangeMessage;

        /// <summary>
        /// Registers the four message ids; the same string gives the same id in every process.
        /// </summary>
        public static void RegisterNotifyMessages()
        {
            InternetConnectionStatusChangeMessage = (int)AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForInternetConnectionStatusChange_");
            WlanRadioStateChangedMessage = (int)AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForSoftAPWlanRadioStateChanged_");
            SoftAPConnectStatusChangeMessage = (int)AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForSoftAPConnectStatusChange_");
            SoftAPClientConnectStatusChangeMessage = (int)AcPInvoke.RegisterWindowMessage("_AcSvcNotifyMsgForSoftAPClientConnectStatusChange_");
        }
    }
}
