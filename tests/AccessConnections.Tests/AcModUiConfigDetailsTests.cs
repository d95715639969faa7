/*
 * Checks how AcModUiConfigDetails.ReadAcUiconfigXml reads the UI config file beside the test
 * binaries. A shipped copy must read as the values AssignDefaultAcUiConfig sets, a hand-written
 * file must read back field by field, and missing, truncated, incomplete or badly valued files
 * must make it return false. xUnit makes a new instance for each test and calls Dispose after it,
 * so each test starts with no file at that path.
 */
using System;
using System.IO;
using Access_Connections;
using Xunit;

namespace AccessConnections.Tests
{
    /// <summary>
    /// The UI config that startup reads from AcUiconfig.xml beside the exe. Every test writes that
    /// one file, so they run in this one class, one after another.
    /// </summary>
    public class AcModUiConfigDetailsTests : IDisposable
    {
        /// <summary>
        /// Built from the run's base directory, so it is the same file the reader is expected to
        /// open; it is static because each test gets its own instance.
        /// </summary>
        private static readonly string s_strConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcModUiConfigDetails.AC_UICONFIG_FILE_NAME);

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, so this also ends cleanly after
            // tests that never wrote it.
            File.Delete(s_strConfigPath);
        }

        [Fact]
        public void ShippedFileReadsAsTheDefaults()
        {
            // The third argument overwrites any copy already at the target path.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shipped", AcModUiConfigDetails.AC_UICONFIG_FILE_NAME), s_strConfigPath, true);
            AcModUiConfigDetails config = new AcModUiConfigDetails();
            // A second instance filled by AssignDefaultAcUiConfig gives the expected values, so
            // the test follows the defaults wherever they are defined.
            AcModUiConfigDetails defaults = new AcModUiConfigDetails();
            defaults.AssignDefaultAcUiConfig();

            Assert.True(config.ReadAcUiconfigXml());

            Assert.Equal("5.3", config.strAcVersion);
            // Comparing two arrays covers all twelve fields in one assert, and a failure reports
            // the index of the first field that differs.
            Assert.Equal(
                new object[] { defaults.strAcVersion, defaults.eWifi, defaults.eMobileBroadband, defaults.eWiMax, defaults.eOtherConnections, defaults.eMobileBroadbandTool, defaults.eLocationProfileTab, defaults.eToolsOrOptionsTab, defaults.eP2PTab, defaults.eMode, defaults.eMainProfileApply, defaults.eDefaultSelectedTab },
                new object[] { config.strAcVersion, config.eWifi, config.eMobileBroadband, config.eWiMax, config.eOtherConnections, config.eMobileBroadbandTool, config.eLocationProfileTab, config.eToolsOrOptionsTab, config.eP2PTab, config.eMode, config.eMainProfileApply, config.eDefaultSelectedTab });
            // These pin a few defaults to fixed values, so a change made to both the defaults and
            // the shipped file together still fails here.
            Assert.Equal(AcModUiConfigDetails.AcMode.Basic, config.eMode);
            Assert.Equal(AcModUiConfigDetails.ProfileComboBox.Show, config.eMainProfileApply);
            Assert.Equal(AcModUiConfigDetails.DefaultSelectedTab.ConnectToInternet, config.eDefaultSelectedTab);
        }

        [Fact]
        public void FileThatHidesEntriesAndPicksModesReadsAsWritten()
        {
            // Every element is present, with some hidden and each mode set to a non-default value,
            // so a field that is ignored or mapped to the wrong element shows up.
            File.WriteAllText(s_strConfigPath,
                "<AcUiConfig version=\"5.3\"><Wifi>Show</Wifi><MobileBroadband>Hide</MobileBroadband><WiMax>Hide</WiMax>"
                + "<OtherConnections>Show</OtherConnections><MobileBroadbandTool>Hide</MobileBroadbandTool>"
                + "<LocationProfileTab>Hide</LocationProfileTab><ToolsOrOptionsTab>Show</ToolsOrOptionsTab><P2PTab>Hide</P2PTab>"
                + "<Mode>AdvancedOnly</Mode><MainProfileApply>BasicOnly</MainProfileApply><DefaultSelectedTab>MobileHotspot</DefaultSelectedTab></AcUiConfig>");
            AcModUiConfigDetails config = new AcModUiConfigDetails();

            Assert.True(config.ReadAcUiconfigXml());

            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Show, config.eWifi);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Hide, config.eMobileBroadband);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Hide, config.eWiMax);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Show, config.eOtherConnections);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Hide, config.eMobileBroadbandTool);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Hide, config.eLocationProfileTab);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Show, config.eToolsOrOptionsTab);
            Assert.Equal(AcModUiConfigDetails.ShowOrHide.Hide, config.eP2PTab);
            Assert.Equal(AcModUiConfigDetails.AcMode.AdvancedOnly, config.eMode);
            Assert.Equal(AcModUiConfigDetails.ProfileComboBox.BasicOnly, config.eMainProfileApply);
            Assert.Equal(AcModUiConfigDetails.DefaultSelectedTab.MobileHotspot, config.eDefaultSelectedTab);
        }

        /// <summary>
        /// The cases in order: no file at all, a root element that is never closed, a closed root
        /// with only Wifi, and a complete file whose Wifi value is neither Show nor Hide.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("<AcUiConfig version=\"5.3\"><Wifi>Show</Wifi>")]
        [InlineData("<AcUiConfig version=\"5.3\"><Wifi>Show</Wifi></AcUiConfig>")]
        [InlineData("<AcUiConfig version=\"5.3\"><Wifi>Maybe</Wifi><MobileBroadband>Show</MobileBroadband><WiMax>Show</WiMax>"
            + "<OtherConnections>Show</OtherConnections><MobileBroadbandTool>Show</MobileBroadbandTool>"
            + "<LocationProfileTab>Show</LocationProfileTab><ToolsOrOptionsTab>Show</ToolsOrOptionsTab><P2PTab>Show</P2PTab>"
            + "<Mode>Basic</Mode><MainProfileApply>Show</MainProfileApply><DefaultSelectedTab>ConnectToInternet</DefaultSelectedTab></AcUiConfig>")]
        public void MissingOrMalformedFileReadsFalse(string strContent)
        {
            // Deleting first means the null case reads with no file present.
            File.Delete(s_strConfigPath);
            if (strContent != null)
            {
                File.WriteAllText(s_strConfigPath, strContent);
            }

            Assert.False(new AcModUiConfigDetails().ReadAcUiconfigXml());
        }
    }
}
