/*
 * Checks each job of the wireless data model once through the JCL accessor and the ticket
 * documents copied from sample_tickets, and checks the LEDM accessor's fixed answers. Most tests
 * initialize on the default port, then read a property or call a job. Tests that set something on
 * the device read back the XML document the set wrote into sample_tickets, to see what reached the
 * device.
 */
using System.Linq;
using Com.HP.HPXML.DD.DDWifi;
using Com.HP.HPXML.DD.LEDMObjects;
using Com.HP.HPXML.DD.LEDMObjects.IOMgmt;
using HP.CommonTypes.CSI;
using IXVEVO.DeviceCommunication.CSI;
using Xunit;

namespace WirelessDataModel.Tests
{
    /// <summary>
    /// One test for each job, on the sample device's documents.
    /// </summary>
    public class JobTests : DeviceTest
    {
        [Fact]
        public void ResolvesTheAccessorNamedInTheConfiguration()
        {
            // With no class name, Resolve asks for the JCL accessor.
            Assert.IsType<JCLWirelessDataModelAccessor>(Resolve());
        }

        [Fact]
        public void InitializeConnectsToTheTicketDevice()
        {
            IWirelessDataModel wireless = Resolve();
            Assert.Equal(ReturnStatusType.SUCCESS, wireless.InitializeWireless("HPDebugFile"));
            Assert.True(wireless.IsDeviceAssociatedWithANetwork);
        }

        [Fact]
        public void HoldsAndReleasesTheUsbPort()
        {
            // A USB device is the folder named after the port, so the sample documents are copied
            // into USB001.
            CopyDevice("USB001");
            // A manager that holds no lock plays a second program competing for the same port.
            LedmXmlObjectManager otherProgram = new LedmXmlObjectManager { DeviceAddress = "USB001" };
            IWirelessDataModel wireless = Initialized("USB001");
            // Initializing on a USB port takes the exclusive lock under the accessor's own key, so
            // an unexpired lock refuses the key "other".
            Assert.False(otherProgram.SetExclusiveUSBLock("other", 60));

            wireless.ReleaseExclusiveLock();
            // Once released, the lock file is gone and the other program can take it for 60
            // seconds.
            Assert.True(otherProgram.SetExclusiveUSBLock("other", 60));
            // The other program lets go again so that ReLockPort finds the port free.
            Assert.True(otherProgram.ReleaseExclusiveUSBLock("USB001", "other"));

            Assert.Equal(ReturnStatusType.SUCCESS, wireless.ReLockPort());
            Assert.False(otherProgram.SetExclusiveUSBLock("other", 60));
        }

        [Fact]
        public void TellsTheDeviceHasWireless()
        {
            Assert.True(Initialized().DoesDeviceHaveWireless);
        }

        [Fact]
        public void TellsAnEthernetCableIsConnected()
        {
            // Set explicitly so the test does not depend on the sample's value.
            Edit<IoMgmt>(io => io.EthernetCableConnected = true);
            Assert.True(Initialized().IsEthernetCableConnected);
        }

        [Fact]
        public void TellsTheDeviceIsAssociated()
        {
            Assert.True(Initialized().IsDeviceAssociatedWithANetwork);
        }

        [Fact]
        public void GetsTheCurrentNetwork()
        {
            WiFiNetworkArchitecture network = Initialized().GetCurrentWiFiNetwork();
            // All five values come from CurrentWifiNetwork in the IoMgmt document. The document's
            // WPA2 and compatible become the library's WPA2 and Supported.
            Assert.Equal("HomeNet", network.AccessPointSSID);
            Assert.Equal("a0:b1:c2:d3:e4:01", network.AccessPointBSSID);
            Assert.Equal(WiFiEncryptionType.WPA2, network.AccessPointEncryptionType);
            Assert.Equal(4, network.AccessPointSignalStrength);
            Assert.Equal(WiFiCompatibility.Supported, network.AccessPointCompatibility);
        }

        [Fact]
        public void TurnsTheRadioOn()
        {
            Assert.Equal(ReturnStatusType.SUCCESS, Initialized().TurnOnRadio());
            // PutTreeObject wrote WifiRadio.xml into sample_tickets, so reading it shows what the
            // device received.
            Assert.True(Read<WifiRadio>().RadioOn);
        }

        [Fact]
        public void ListsTheNetworksTheDeviceSees()
        {
            var networks = Initialized().InitiateUndirectedScan();
            // The third network's SSID is six NUL characters, the form a hidden network takes.
            Assert.Equal(new[] { "HomeNet", "CoffeeShop", "\0\0\0\0\0\0" }, networks.Select(n => n.AccessPointSSID));
            // compatible, not specified, incompatible
            Assert.Equal(new[] { WiFiCompatibility.Supported, WiFiCompatibility.Supported, WiFiCompatibility.UnSupported },
                         networks.Select(n => n.AccessPointCompatibility));
        }

        [Fact]
        public void LooksForOneSsid()
        {
            IWirelessDataModel wireless = Initialized();
            // A directed scan keeps only networks whose decoded SSID equals the one asked for. An
            // unknown SSID gives an empty list.
            Assert.Equal("a0:b1:c2:d3:e4:02", Assert.Single(wireless.InitiateDirectedScan("CoffeeShop")).AccessPointBSSID);
            Assert.Empty(wireless.InitiateDirectedScan("Nowhere"));
        }

        [Fact]
        public void GetsTheNetworkAttributes()
        {
            // Addresses and host name come from the hpLedmIoConfigDyn document, as the rule test
            // that disables both protocols shows.
            Installer_NetworkPrinter printer = Initialized().GetDeviceNetworkAttributes();
            Assert.Equal("192.168.1.23", printer.IPv4Address);
            Assert.Equal("fe80::a2b1:c2ff:fed3:e4f5", printer.IPv6Addresses);
            Assert.Equal("a0:b1:c2:d3:e4:f5", printer.HardwareAddress);
            Assert.Equal("HPD3E4F5", printer.HostName);
        }

        [Fact]
        public void AssociatesWithANetwork()
        {
            IWirelessDataModel wireless = Initialized();
            WiFiNetworkArchitecture network = wireless.InitiateDirectedScan("HomeNet")[0];
            // The password is added to the scanned network before association.
            network.AccessPointPassword = "secret";
            Assert.Equal(ReturnStatusType.SUCCESS, wireless.AssociateWithANetwork(network));

            // The association is stored as LedmWiFiNetworkArchitecture.xml, with the password sent
            // as AccessPointPassPhrase.
            LedmWiFiNetworkArchitecture sent = Read<LedmWiFiNetworkArchitecture>();
            Assert.Equal("HomeNet", sent.AccessPointSSID);
            Assert.Equal(EncryptionType.WPA2, sent.AccessPointEncryptionType);
            Assert.Equal("secret", sent.AccessPointPassPhrase);
        }

        [Fact]
        public void GetsTheVsaCodes()
        {
            var codes = Initialized().GetVSACodes();
            // Rule numbers are strings in the VsaCodes document and arrive as integers. Severities
            // carry over by name.
            Assert.Equal(new[] { 1001, 2002 }, codes.Select(c => c.RuleNumber));
            Assert.Equal(new[] { VSASeverity.Warning, VSASeverity.Error }, codes.Select(c => c.Severity));
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("\0\0\0", true)]
        [InlineData("HomeNet", false)]
        public void TellsAHiddenSsid(string ssid, bool hidden)
        {
            // Both the empty string and an all-NUL string count as hidden.
            Assert.Equal(hidden, new WiFiNetworkArchitecture(Logger) { AccessPointSSID = ssid }.IsSSIDHidden());
        }

        [Fact]
        public void LedmAccessorAnswersItsDefaults()
        {
            IWirelessDataModel wireless = Resolve(nameof(LEDMWirelessDataModelAccessor));
            // The LEDM accessor answers INITIALIZED rather than SUCCESS here, and the checks below
            // show it reports no wireless and no networks while still answering SUCCESS to the
            // radio.
            Assert.Equal(ReturnStatusType.INITIALIZED, wireless.InitializeWireless("HPDebugFile"));
            Assert.False(wireless.DoesDeviceHaveWireless);
            Assert.Empty(wireless.InitiateUndirectedScan());
            Assert.Equal(ReturnStatusType.SUCCESS, wireless.TurnOnRadio());
        }
    }
}
