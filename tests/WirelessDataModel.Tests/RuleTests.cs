/*
 * Tests the rules and failure paths behind the jobs. These cover how the provider and the two
 * accessors treat bad names and ports, how the USB lock and the HTTP device are reached, and how
 * missing, emptied or unwritable device documents turn into results. Each test alters its own copy
 * of the device documents with Edit, File.Delete or a blocking folder before initializing. It then
 * asserts on the accessor's answers or on the documents the accessor wrote.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Com.HP.HPXML.DD;
using Com.HP.HPXML.DD.DDWifi;
using Com.HP.HPXML.DD.LEDMObjects;
using Com.HP.HPXML.DD.LEDMObjects.IOMgmt;
using Com.HP.HPXML.DeviceStandIn;
using HP.CommonTypes.CSI;
using IXVEVO.DeviceCommunication.CSI;
using Xunit;

namespace WirelessDataModel.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : DeviceTest
    {
        [Theory]
        [InlineData("")]
        [InlineData("NoSuchAccessor")]
        public void ProviderRefusesAnEmptyOrUnknownClassName(string className)
        {
            // A name DIContainer does not hold, and an empty one, both end in the same
            // ApplicationException message.
            Assert.Equal("Unable to Resolve Data Accessor.", Assert.Throws<ApplicationException>(() => Resolve(className)).Message);
        }

        [Fact]
        public void EmptyPortBecomesUsb001()
        {
            CopyDevice("USB001");
            // An empty port is read as USB001: the documents come from that folder and the lock is
            // taken there.
            IWirelessDataModel wireless = Initialized("");
            Assert.True(wireless.DoesDeviceHaveWireless);
            Assert.False(new LedmXmlObjectManager { DeviceAddress = "USB001" }.SetExclusiveUSBLock("other", 60));
        }

        [Fact]
        public void UsbLockHeldByAnotherKeyIsWaitedFor()
        {
            CopyDevice("USB001");
            // The key "other" holds the lock for 2 seconds, so initializing has to wait for it to
            // expire.
            Assert.True(new LedmXmlObjectManager { DeviceAddress = "USB001" }.SetExclusiveUSBLock("other", 2));
            Stopwatch watch = Stopwatch.StartNew();
            IWirelessDataModel wireless = Initialized("USB001");
            // The bound is kept below the 2 seconds the lock lasts, to leave room for timing.
            Assert.True(watch.Elapsed.TotalSeconds >= 1);
            // After the wait, the accessor holds the lock itself, so "other" is refused.
            Assert.False(new LedmXmlObjectManager { DeviceAddress = "USB001" }.SetExclusiveUSBLock("other", 60));
        }

        [Fact]
        public void NetworkPortReachesTheDeviceAtPort8080()
        {
            CopyDevice("network");
            HttpListener device = DeviceServer.Start("network");
            try
            {
                IWirelessDataModel wireless = Initialized("127.0.0.1");
                Assert.True(wireless.DoesDeviceHaveWireless);
                Assert.Equal(ReturnStatusType.SUCCESS, wireless.TurnOnRadio());
                // The radio set went over HTTP PUT, and DeviceServer stored it in the served
                // folder.
                Assert.True(Read<WifiRadio>("network").RadioOn);
            }
            finally
            {
                // The port is fixed at 8080, so the listener is closed even on failure, leaving
                // the address free for the next test.
                device.Close();
            }
        }

        [Fact]
        public void CallBeforeInitializeThrows()
        {
            // Any property read before InitializeWireless throws.
            Assert.Throws<ApplicationException>(() => Resolve().DoesDeviceHaveWireless);
        }

        [Fact]
        public void TicketPortWithoutSampleTicketsThrows()
        {
            Directory.Delete(Tickets, true);
            // xUnit's Assert.Throws matches the exact type, so this requires a plain Exception,
            // not a subclass.
            Assert.Throws<Exception>(() => Resolve().InitializeWireless("HPDebugFile"));
        }

        [Fact]
        public void DeviceWithoutIoMgmtHasNoWireless()
        {
            File.Delete(Path.Combine(Tickets, "IoMgmt.xml"));
            IWirelessDataModel wireless = Initialized();
            Assert.False(wireless.DoesDeviceHaveWireless);
            // Without the IoMgmt document the device counts as having no wireless, and the radio
            // set gives DEVICE_ERROR.
            Assert.Equal(ReturnStatusType.DEVICE_ERROR, wireless.TurnOnRadio());
        }

        [Fact]
        public void DeviceNotAssociatedAndSeeingNoNetwork()
        {
            // A document with no current network means not associated, and the current network
            // comes back null.
            Edit<IoMgmt>(io => io.CurrentWifiNetwork = null);
            // An empty network array yields an empty scan, not null.
            Edit<WifiNetworks>(scan => scan.WifiNetwork = new WifiNetwork[0]);
            IWirelessDataModel wireless = Initialized();
            Assert.False(wireless.IsDeviceAssociatedWithANetwork);
            Assert.Null(wireless.GetCurrentWiFiNetwork());
            Assert.Empty(wireless.InitiateUndirectedScan());
        }

        [Fact]
        public void DeviceRefusingTheSetsGivesDeviceError()
        {
            // a folder where the document goes: the device cannot store it
            Directory.CreateDirectory(Path.Combine(Tickets, "WifiRadio.xml"));
            Directory.CreateDirectory(Path.Combine(Tickets, "LedmWiFiNetworkArchitecture.xml"));
            IWirelessDataModel wireless = Initialized();
            Assert.Equal(ReturnStatusType.DEVICE_ERROR, wireless.TurnOnRadio());
            // Writing to a path that is a folder throws IOException or
            // UnauthorizedAccessException. The stub turns either into a 500 response,
            // PutTreeObject returns false, and the accessor reports DEVICE_ERROR.
            Assert.Equal(ReturnStatusType.DEVICE_ERROR, wireless.AssociateWithANetwork(wireless.GetCurrentWiFiNetwork()));
        }

        [Theory]
        [InlineData(EncryptionType.none, WiFiEncryptionType.none)]
        [InlineData(EncryptionType.WEP, WiFiEncryptionType.WEP)]
        [InlineData(EncryptionType.WPA_Enterprise, WiFiEncryptionType.WPA_Enterprise)]
        [InlineData(EncryptionType.WPA_PSK, WiFiEncryptionType.WPA_PSK)]
        [InlineData(EncryptionType.WPA2, WiFiEncryptionType.WPA2)]
        [InlineData(EncryptionType.WPA2_Enterprise, WiFiEncryptionType.WPA2_Enterprise)]
        [InlineData(EncryptionType.none, WiFiEncryptionType.Unknown)]
        public void EncryptionMapsBothWays(EncryptionType device, WiFiEncryptionType library)
        {
            // Only the first scanned network is changed, and it gets a single encryption type.
            Edit<WifiNetworks>(scan => scan.WifiNetwork[0].EncryptionType = new[] { device });
            IWirelessDataModel wireless = Initialized();
            WiFiNetworkArchitecture network = wireless.InitiateUndirectedScan()[0];
            // Unknown is only an outgoing value. For the row (none, Unknown), the scan of none is
            // not checked against it, and sending Unknown must write none.
            if (WiFiEncryptionType.Unknown != library)
            {
                Assert.Equal(library, network.AccessPointEncryptionType);
            }

            network.AccessPointEncryptionType = library;
            wireless.AssociateWithANetwork(network);
            Assert.Equal(device, Read<LedmWiFiNetworkArchitecture>().AccessPointEncryptionType);
        }

        [Fact]
        public void UnreadableSignalStrengthIsZero()
        {
            Edit<WifiNetworks>(scan => scan.WifiNetwork[0].SignalInfo.SignalStrength = "strong");
            // "strong" cannot be parsed as a number, so the strength falls back to 0.
            Assert.Equal(0, Initialized().InitiateUndirectedScan()[0].AccessPointSignalStrength);
        }

        [Fact]
        public void NetworkAttributesLeaveDisabledProtocolsEmpty()
        {
            Edit<hpLedmIoConfigDyn>(config => { config.Ipv4Enabled = false; config.Ipv6Enabled = false; });
            Installer_NetworkPrinter printer = Initialized().GetDeviceNetworkAttributes();
            // With both protocols disabled, the addresses stay at Installer_NetworkPrinter's empty
            // default while the host name is still filled.
            Assert.Equal(string.Empty, printer.IPv4Address);
            Assert.Equal(string.Empty, printer.IPv6Addresses);
            Assert.Equal("HPD3E4F5", printer.HostName);
        }

        [Fact]
        public void VsaSeveritiesMapAndBadRuleNumbersAreSkipped()
        {
            Severity[] severities = Enum.GetValues<Severity>();
            // One code per device severity, numbered by its index "0" to "5", plus "R7", which
            // cannot be parsed as a number.
            Edit<VsaCodes>(vsa => vsa.VsaCode = severities.Select((s, i) => new VsaCode { RuleNumber = i.ToString(), Severity = s })
                                                          .Append(new VsaCode { RuleNumber = "R7", Severity = Severity.Info }).ToArray());
            var codes = Initialized().GetVSACodes();
            // Only 0 to 5 come back, so the code numbered R7 was dropped.
            Assert.Equal(Enumerable.Range(0, severities.Length), codes.Select(c => c.RuleNumber));
            // Compared by name because the two enums differ in values: VSASeverity starts with
            // Unknown, so Debug is 1 there but 0 in Severity.
            Assert.Equal(severities.Select(s => s.ToString()), codes.Select(c => c.Severity.ToString()));
        }

        [Fact]
        public void LedmAccessorChecksItsPort()
        {
            IWirelessDataModel wireless = Resolve(nameof(LEDMWirelessDataModelAccessor));
            Assert.Throws<ApplicationException>(() => wireless.DoesDeviceHaveWireless);
            // Unlike the JCL accessor, which reads an empty port as USB001, the LEDM accessor
            // throws a plain Exception for it.
            Assert.Throws<Exception>(() => wireless.InitializeWireless(""));
        }
    }
}
