using System;
using System.IO;
using System.Xml;

namespace Access_Connections
{
    /// <summary>
    /// The UI configuration in AcUiconfig.xml beside the exe: which connection types, tabs and
    /// tools are shown, the mode the window starts in, where the profile combo box shows, and the
    /// tab selected at start.
    /// </summary>
    public class AcModUiConfigDetails
    {
        public const string AC_UICONFIG_FILE_NAME = "AcUiconfig.xml";

        public enum ShowOrHide
        {
            Show = 0,
            Hide = 1
        }

        public enum AcMode
        {
            Basic = 0,
            BasicOnly = 1,
            AdvancedOnly = 2
        }

        public enum ProfileComboBox
        {
            Show = 0,
            Hide = 1,
            BasicOnly = 2,
            AdvancedOnly = 3
        }

        public enum DefaultSelectedTab
        {
            ConnectToInternet = 0,
            LocationProfiles = 1,
            ToolsOrOptions = 2,
            p2p = 3,
            MobileHotspot = 4
        }

        public string strAcVersion = "";

        public ShowOrHide eWifi;

        public ShowOrHide eMobileBroadband;

        public ShowOrHide eWiMax;

        public ShowOrHide eOtherConnections;

        public ShowOrHide eMobileBroadbandTool;

        public ShowOrHide eLocationProfileTab;

        public ShowOrHide eToolsOrOptionsTab;

        public ShowOrHide eP2PTab;

        public AcMode eMode;

        public ProfileComboBox eMainProfileApply;

        public DefaultSelectedTab eDefaultSelectedTab;

        /// <summary>
        /// Reads AcUiconfig.xml beside the exe. Returns false when the file is missing, is not
        /// well-formed, or lacks an entry or holds a value that is not one of its names.
        /// </summary>
        public bool ReadAcUiconfigXml()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AC_UICONFIG_FILE_NAME));
                XmlElement root = doc.DocumentElement;
                strAcVersion = root.GetAttribute("version");
                eWifi = ReadEntry<ShowOrHide>(root, "Wifi");
                eMobileBroadband = ReadEntry<ShowOrHide>(root, "MobileBroadband");
                eWiMax = ReadEntry<ShowOrHide>(root, "WiMax");
                eOtherConnections = ReadEntry<ShowOrHide>(root, "OtherConnections");
                eMobileBroadbandTool = ReadEntry<ShowOrHide>(root, "MobileBroadbandTool");
                eLocationProfileTab = ReadEntry<ShowOrHide>(root, "LocationProfileTab");
                eToolsOrOptionsTab = ReadEntry<ShowOrHide>(root, "ToolsOrOptionsTab");
                eP2PTab = ReadEntry<ShowOrHide>(root, "P2PTab");
                eMode = ReadEntry<AcMode>(root, "Mode");
                eMainProfileApply = ReadEntry<ProfileComboBox>(root, "MainProfileApply");
                eDefaultSelectedTab = ReadEntry<DefaultSelectedTab>(root, "DefaultSelectedTab");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Everything shown, basic mode, the profile combo box in both modes, and the Connect to
        /// the Internet tab selected.
        /// </summary>
        public void AssignDefaultAcUiConfig()
        {
            strAcVersion = "5.3";
            eWifi = ShowOrHide.Show;
            eMobileBroadband = ShowOrHide.Show;
            eWiMax = ShowOrHide.Show;
            eOtherConnections = ShowOrHide.Show;
            eMobileBroadbandTool = ShowOrHide.Show;
            eLocationProfileTab = ShowOrHide.Show;
            eToolsOrOptionsTab = ShowOrHide.Show;
            eP2PTab = ShowOrHide.Show;
            eMode = AcMode.Basic;
            eMainProfileApply = ProfileComboBox.Show;
            eDefaultSelectedTab = DefaultSelectedTab.ConnectToInternet;
        }

        private static T ReadEntry<T>(XmlElement root, string strName) where T : struct
        {
            string strValue = root[strName].InnerText.Trim();
            if (!Enum.IsDefined(typeof(T), strValue))
            {
                throw new FormatException(strName);
            }
            return (T)Enum.Parse(typeof(T), strValue);
        }
    }
}
