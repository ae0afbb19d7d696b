/*
 * Drives the wireless accessor from the command line. The first argument becomes the installer
 * configuration's class name, and the provider, given that configuration, the logger and a
 * container holding both accessors, returns the wireless accessor. Main then calls it in a fixed
 * order: it initializes on the port argument before any query, then scans, associates with the
 * given SSID and password, and reads the network attributes and diagnostic codes. Each result is
 * printed, and any exception ends the run with exit code 1.
 */
namespace IXVEVO.DeviceCommunication.CSI.Example
{
    using System;
    using System.Collections.Generic;
    using HP.CommonTools.CSI;
    using HP.CommonTypes.CSI;

    /// <summary>
    /// The library's caller: resolves the accessor named in the installer configuration and runs each call.
    /// Arguments: CLASSNAME PORT SSID PASSWORD
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // All four arguments are read by index below, so fewer than four would throw; this
            // check stops the run early with exit code 1 instead.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("Usage: WirelessExample CLASSNAME PORT SSID PASSWORD");
                return 1;
            }

            try
            {
                ILogger logger = new ConsoleLogger();
                DataModelAccessorProvider provider = new DataModelAccessorProvider(logger, new DIContainer(logger), new InstallerConfig(args[0]));
                IWirelessDataModel wireless = provider.ResolveWirelessDataAccessor();

                Console.WriteLine("InitializeWireless: " + wireless.InitializeWireless(args[1]));
                Console.WriteLine("DoesDeviceHaveWireless: " + wireless.DoesDeviceHaveWireless);
                Console.WriteLine("IsEthernetCableConnected: " + wireless.IsEthernetCableConnected);
                Console.WriteLine("IsDeviceAssociatedWithANetwork: " + wireless.IsDeviceAssociatedWithANetwork);
                Console.WriteLine("GetCurrentWiFiNetwork:");
                Print(wireless.GetCurrentWiFiNetwork());
                Console.WriteLine("TurnOnRadio: " + wireless.TurnOnRadio());
                Console.WriteLine("InitiateUndirectedScan:");
                wireless.InitiateUndirectedScan().ForEach(Print);
                Console.WriteLine("InitiateDirectedScan " + args[2] + ":");
                List<WiFiNetworkArchitecture> found = wireless.InitiateDirectedScan(args[2]);
                found.ForEach(Print);

                // The first directed-scan result is used when there is one, which keeps its
                // scanned details. For SSID "Home" with no results, a bare network carrying only
                // that SSID is built instead, and the password is then set on whichever network
                // was chosen.
                WiFiNetworkArchitecture network = found.Count > 0 ? found[0] : new WiFiNetworkArchitecture(logger) { AccessPointSSID = args[2] };
                network.AccessPointPassword = args[3];
                Console.WriteLine("AssociateWithANetwork: " + wireless.AssociateWithANetwork(network));

                Installer_NetworkPrinter printer = wireless.GetDeviceNetworkAttributes();
                Console.WriteLine("GetDeviceNetworkAttributes: IPv4 " + printer.IPv4Address + ", IPv6 " + printer.IPv6Addresses +
                                  ", hardware address " + printer.HardwareAddress + ", host name " + printer.HostName);
                Console.WriteLine("GetVSACodes:");
                foreach (WirelessVSACode code in wireless.GetVSACodes())
                {
                    Console.WriteLine("  rule " + code.RuleNumber + ", severity " + code.Severity);
                }

                // The port match ignores case, so "usb001" is treated as a USB port; the relock
                // comes before the lock release.
                if (args[1].ToUpperInvariant().Contains("USB"))
                {
                    Console.WriteLine("ReLockPort: " + wireless.ReLockPort());
                    wireless.ReleaseExclusiveLock();
                    Console.WriteLine("ReleaseExclusiveLock: done");
                }
                return 0;
            }
            catch (Exception ex)
            {
                // This prints to standard output and returns the same exit code as the usage
                // error.
                Console.WriteLine(ex.GetType().Name + ": " + ex.Message);
                return 1;
            }
        }

        private static void Print(WiFiNetworkArchitecture network)
        {
            if (null == network)
            {
                Console.WriteLine("  none");
                return;
            }
            // Any NUL characters in the SSID are shown as dots so the line stays readable.
            Console.WriteLine("  SSID " + network.AccessPointSSID.Replace('\0', '.') + ", BSSID " + network.AccessPointBSSID +
                              ", encryption " + network.AccessPointEncryptionType + ", signal " + network.AccessPointSignalStrength +
                              ", compatibility " + network.AccessPointCompatibility + ", hidden " + network.IsSSIDHidden());
        }
    }
}
