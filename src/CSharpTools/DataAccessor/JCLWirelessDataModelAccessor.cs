/*
 * Sets up and queries a device's wireless network link through one shared LedmXmlObjectManager.
 * Initialize reads the port string and picks a route: a local debug ticket folder, an exclusive
 * USB lock, or TCP. After that, most query and command methods check the port, build a fresh
 * LedmIoMgmtInterface over the manager, and map its replies into the program's own types. The USB
 * lock key, the backed-up port and the lock flag are shared between Initialize, ReLockPort and
 * ReleaseExclusiveLock. Errors are logged and rethrown as ApplicationException with a fixed
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Com.HP.HPXML;
using Com.HP.HPXML.DD;
using Com.HP.HPXML.DD.DDWifi;
using Com.HP.HPXML.DD.LEDMObjects;
using Com.HP.HPXML.DD.LEDMObjects.IOMgmt;
using HP.CommonTools.CSI;
using HP.CommonTypes.CSI;


namespace IXVEVO.DeviceCommunication.CSI
{
    /// <summary>
    /// Keeps one LedmXmlObjectManager for its whole life and changes its settings in place. The
    /// port, lock key, port backup and lock flag fields carry state between Initialize,
    /// GetExclusiveLock and ReleaseExclusiveLock.
    /// </summary>
    public class JCLWirelessDataModelAccessor : IWirelessDataModel
    {
        #region uninitialized values
        /// <summary>
        /// Initialize uses this when the port is null or empty. Because the name contains "USB", an
        /// empty port always takes the exclusive USB lock route.
        /// </summary>
        private const string DefaultUSBPortName = "USB001";
        protected ILogger m_logger;
        /// <summary>
        /// Set to the runtime type name in the constructor, so a subclass gets its own name here.
        /// </summary>
        protected String m_className = String.Empty;
        //The port path through which the connection to the device is established
        protected String m_port = String.Empty;
        //Exclusive USB Lock Backup
        protected String m_exclusiveUSBPortBackup = String.Empty;
        //Exclusive USB Lock Key
        protected String m_exclusiveUSBKey = String.Empty;
        //Exclusive USB Lock Duration
        protected ulong m_exclusiveUSBDuration = 180;
        /// <summary>
        /// Sent as DevicePort only on the TCP route. The USB and ticket routes set DevicePort to an
        /// empty string instead.
        /// </summary>
        protected string m_devicePort = "8080";

        /// <summary>
        /// Created in the constructor. Every device call goes through this one instance, and
        /// Initialize changes its connection settings rather than replacing it.
        /// </summary>
        protected LedmXmlObjectManager m_ledmObjectManager = null;
        /// <summary>
        /// True only after a successful SetExclusiveUSBLock and until a successful release.
        /// ReleaseExclusiveLock does nothing while it is false, so a second release call sends no
        /// request.
        /// </summary>
        private bool m_exclusiveAccess = false;
        #endregion uninitialized values

        /// Constructor
        public JCLWirelessDataModelAccessor(ILogger logger)
        {
            m_logger = logger;
            m_logger.LogInfo("Entry.", LogCat.DATA_ACCESSOR);
            // The manager is built before any port is known. Its connection type and address keep
            // their library defaults until Initialize runs, which is why the queries call
            // CheckIfPortDefined first.
            m_ledmObjectManager = new LedmXmlObjectManager();
            // Initialize does not reset these three settings, so they apply to whichever route it
            // later chooses.
            m_ledmObjectManager.ConnectionPollingInterval = 500;
            m_ledmObjectManager.ConnectionTimeout = 30000;
            m_ledmObjectManager.InitiateLogging = true;
            m_className = GetType().Name;
        }

        /// <summary>
        /// Releases the lock using the port saved before the key was appended, because the keyed
        /// name in m_port would not match the device entry. m_port and m_exclusiveUSBKey are left
        /// unchanged, so a later ReLockPort reuses the same key and rebuilds the same keyed
        /// address.
        /// </summary>
        public void ReleaseExclusiveLock()
        {
            m_logger.LogInfo("JCLWirelessDataModelAccessor ReleaseExclusiveLock called.", LogCat.WIRELESS);
            // Calling this without a held lock, or twice in a row, is a silent no-op apart from
            // the entry log line.
            if (true == m_exclusiveAccess)
            {
                m_logger.LogInfo("Calling ReleaseExclusiveUSBBlock.", LogCat.WIRELESS);
                m_logger.LogInfo("Port: " + m_exclusiveUSBPortBackup, LogCat.WIRELESS);
                m_logger.LogInfo("Key: " + m_exclusiveUSBKey, LogCat.WIRELESS);
                // On a false result the flag stays true, so a later call retries the release with
                // the same port and key.
                bool result = m_ledmObjectManager.ReleaseExclusiveUSBLock(m_exclusiveUSBPortBackup, m_exclusiveUSBKey);
                if (true == result)
                {
                    m_logger.LogInfo("Exclusive USB lock released.", LogCat.WIRELESS);
                    m_exclusiveAccess = false;
                }
                else 
                {
                    m_logger.LogInfo("Exclusive USB lock failed. Lock not released.", LogCat.WIRELESS);
                }
            }
        }

        #region prototyped methods

        ///Check if the device is a Wireless unit
        public bool DoesDeviceHaveWireless 
        {
            // Returns false without error when the IO management interface reports itself
            // unsupported. Only a thrown exception turns into ApplicationException.
            get
            {
                bool wirelessdeviceFound = false;
                try
                {
                    m_logger.LogInfo("Entering DoesDeviceHaveWireless.", LogCat.WIRELESS);
                    // Throws when no port has been set outside ticket mode. That exception is
                    // caught below and rewrapped like any other failure.
                    CheckIfPortDefined();
                    //Retrieve IO Configuration
                    if (null != m_ledmObjectManager)
                    {
                        m_logger.LogInfo("DoesDeviceHaveWireless: Object Manager is instantiated", LogCat.WIRELESS);
                        // A new interface object is built on each call over the shared manager, so
                        // nothing from an earlier query is reused here.
                        LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);

                        if (null != myLEDMioMgmtData)
                        {
                            m_logger.LogInfo("DoesDeviceHaveWireless: LEDM interface is instantiated", LogCat.WIRELESS);

                            if (myLEDMioMgmtData.Supported)
                            {
                                wirelessdeviceFound = myLEDMioMgmtData.GetIsWirelessSupported();
                                m_logger.LogInfo("DoesDeviceHaveWireless results = " + wirelessdeviceFound, LogCat.WIRELESS);
                            }

                            // Check if we got a valid response answer
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                            m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                        }
                    }
                    m_logger.LogInfo("Exiting DoesDeviceHaveWireless with result = " + wirelessdeviceFound + ".", LogCat.WIRELESS);
                    return wirelessdeviceFound;
                }
                catch (Exception ex)
                {
                    m_logger.LogError("Exception caught:  " + ex.Message, LogCat.WIRELESS);
                    m_logger.LogError("Determining if device has wireless", LogCat.WIRELESS);
                    // The original exception is only logged, not attached as an inner exception,
                    // so callers see just this fixed message.
                    throw new ApplicationException("Unable to determine if device has wireless.");
                }
            }
        }

        /// IsEthernetCableConnected
        public bool IsEthernetCableConnected 
        {
            // Follows the same pattern as DoesDeviceHaveWireless: false when the interface is
            // unsupported, and the device response code is logged only after a real device call.
            get
            {
                bool ethernetstatus = false;
                //Retrieve IO Configuration
                try
                {
                    m_logger.LogInfo("Entering IsEthernetCableConnected.", LogCat.WIRELESS);
                    CheckIfPortDefined();
                    if (null != m_ledmObjectManager)
                    {
                        LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);

                        if (null != myLEDMioMgmtData)
                        {
                            if (myLEDMioMgmtData.Supported)
                            {
                                // The response code is read from the manager right after this
                                // call, so it reflects this request and not an earlier one.
                                ethernetstatus = myLEDMioMgmtData.GetIsEthernetCableConnected();
                                m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                            }
                        }
                    }
                    m_logger.LogInfo("Exiting IsEthernetCableConnected with result = " + ethernetstatus + ".", LogCat.WIRELESS);
                    return ethernetstatus;
                }
                catch (Exception ex)
                {
                    m_logger.LogError("Exception caught:  " + ex.Message, LogCat.WIRELESS);
                    m_logger.LogError("Determining if Ethernet is connected.", LogCat.WIRELESS);
                    throw new ApplicationException("Unable to determine if Ethernet is connected.");
                }
            }
        }

        //Is the device associated with a network
        public bool IsDeviceAssociatedWithANetwork 
        {
            // Gives false both when the interface is unsupported and when the device says it is
            // not associated. Callers cannot tell these two cases apart from the result.
            get
            {
                bool associatedwithnetwork = false;

                try
                {
                    m_logger.LogInfo("Entering IsDeviceAssociatedWithANetwork.", LogCat.WIRELESS);
                    CheckIfPortDefined();
                    if (null != m_ledmObjectManager)
                    {
                        LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);

                        if (null != myLEDMioMgmtData)
                        {
                            if (myLEDMioMgmtData.Supported)
                            {
                                // GetCurrentWiFiNetwork makes this same association call before it
                                // reads the current network.
                                associatedwithnetwork = myLEDMioMgmtData.GetIsDeviceAssociatedWithANetwork();
                                m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                            }
                        }
                    }
                    m_logger.LogInfo("Exiting IsDeviceAssociatedWithANetwork with result = " + associatedwithnetwork + ".", LogCat.WIRELESS);
                    return associatedwithnetwork;
                }
                catch (Exception ex)
                {
                    m_logger.LogError("Exception caught:  " + ex.Message, LogCat.WIRELESS);
                    m_logger.LogError("Determining if device is associated with a network.", LogCat.WIRELESS);
                    throw new ApplicationException("Unable to determine if device is associated with a network.");
                }
            }
        }

        //Get Current WiFi Network
        public WiFiNetworkArchitecture GetCurrentWiFiNetwork()
        {
            // Stays null unless the interface is supported and the device reports an association.
            // Callers should read null as "no current network", not as an error.
            WiFiNetworkArchitecture currentNetwork = null;
            try
            {
                m_logger.LogInfo("Entering GetCurrentWiFiNetwork.", LogCat.WIRELESS);
                CheckIfPortDefined();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {                            
                            // First check if the device is associated with a network.
                            m_logger.LogInfo("Checking if device is associated with a network.", LogCat.WIRELESS);
                            // This takes two device round trips. The association check comes
                            // first, so the current-network request is made only when there is a
                            // network to read.
                            bool deviceIsAssociatedWithANetwork = myLEDMioMgmtData.GetIsDeviceAssociatedWithANetwork();
                            if (true == deviceIsAssociatedWithANetwork)
                            {
                                m_logger.LogInfo("Device is indeed associated with a network.", LogCat.WIRELESS);
                                m_logger.LogInfo("Getting current WiFiNetwork structure.", LogCat.WIRELESS);
                                WifiNetwork tempNetwork = myLEDMioMgmtData.GetCurrentWiFiNetwork();
                                if (null != tempNetwork)
                                {
                                    m_logger.LogInfo("Valid WiFiNetwork structure found.", LogCat.WIRELESS);
                                }
                                else
                                {
                                    m_logger.LogInfo("WiFiNetwork structure is null.", LogCat.WIRELESS);
                                }

                                // Mapping runs even when tempNetwork is null.
                                // MapWiFiNetworkStructure returns null for null input, so the
                                // result is null in that case too.
                                currentNetwork = MapWiFiNetworkStructure(tempNetwork);
                            }
                        }
                    }
                }

                m_logger.LogInfo("Exiting GetCurrentWiFiNetwork.", LogCat.WIRELESS);
                return currentNetwork;
            }
            catch (Exception ex)
            {
                m_logger.LogError("Exception caught:  " + ex.Message, LogCat.WIRELESS);
                m_logger.LogError("Obtaining current WiFiNetwork structure.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to obtain current WiFiNetwork structure.");
            }
        }

        //Turn on Radio
        public ReturnStatusType TurnOnRadio()
        {
            // Starts as DEVICE_ERROR, so an unsupported interface and a false reply from
            // SetWifiAdapterRadioOn both report DEVICE_ERROR. Only a true reply gives SUCCESS.
            ReturnStatusType result = ReturnStatusType.DEVICE_ERROR;
            try
            {
                m_logger.LogInfo("Entering TurnOnRadio.", LogCat.WIRELESS);
                CheckIfPortDefined();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {
                            bool tempResult = myLEDMioMgmtData.SetWifiAdapterRadioOn();
                            // The response code is logged before the result is checked, so a
                            // failed radio-on request still leaves the device's code in the log.
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                            if (true == tempResult)
                            {
                                result = ReturnStatusType.SUCCESS;
                            }
                        }
                    }
                }
                m_logger.LogInfo("Exiting TurnOnRadio", LogCat.WIRELESS);
                return result;
            }
            catch (Exception e)
            {
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                m_logger.LogError("Exception turning on the radio.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to turn on radio.");
            }
        }

        ///Wireless Scanning: Undirected 
        public List<WiFiNetworkArchitecture> InitiateUndirectedScan()
        {
            try
            {
                m_logger.LogInfo("Entering InitiateUndirectedScan.", LogCat.WIRELESS);
                // Created before any device call, so every path that does not throw returns a
                // list. It is empty when the interface is unsupported or the device lists no
                // networks.
                List<WiFiNetworkArchitecture> networks = new List<WiFiNetworkArchitecture>();
                CheckIfPortDefined();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {
                            m_logger.LogInfo("Getting Wifi Networks.", LogCat.WIRELESS);
                            WifiNetworks wifiNetworks = myLEDMioMgmtData.GetWifiNetworks();                            
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                            m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                            if (null != wifiNetworks)
                            {
                                // A null container and a null or empty array all lead to the same
                                // log line and an empty list.
                                if ((null != wifiNetworks.WifiNetwork) && (wifiNetworks.WifiNetwork.Length > 0))
                                {
                                    WifiNetwork[] availableNetworks = wifiNetworks.WifiNetwork;
                                    WiFiNetworkArchitecture network = null;
                                    for (int i = 0; i < availableNetworks.Length; i++)
                                    {
                                        m_logger.LogInfo("Mapping WiFiNetwork structure for network " + i, LogCat.WIRELESS);
                                        // Entries that map to null are skipped, so the list can be
                                        // shorter than the device array. With this mapper that
                                        // happens only for null array elements; for example, three
                                        // entries with one null give two results.
                                        network = MapWiFiNetworkStructure(availableNetworks[i]);
                                        if (null != network)
                                            networks.Add(network);
                                    }
                                }
                                else
                                    m_logger.LogInfo("No wifi networks returned by device", LogCat.WIRELESS);
                            }
                            else
                                m_logger.LogInfo("No wifi networks returned by device", LogCat.WIRELESS);
                        }
                    }
                }

                m_logger.LogInfo("Exiting InitiateUndirectedScan", LogCat.WIRELESS);
                return networks;
            }
            catch (Exception e)
            {
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                m_logger.LogError("Trying to initiate an undirected scan.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to initiate an undirected scan.");
            }
        }

        ///Wireless Scanning: directed 
        public List<WiFiNetworkArchitecture> InitiateDirectedScan(String SSID)
        {
            try
            {
                m_logger.LogInfo("Entering InitiateDirectedScan.", LogCat.WIRELESS);
                // The SSID is passed unchanged to GetWifiNetworksSSID. The results go through the
                // same null checks and mapping as the undirected scan.
                List<WiFiNetworkArchitecture> networks = new List<WiFiNetworkArchitecture>();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {
                            // The device does the filtering by SSID. No SSID comparison is made on
                            // the returned entries here.
                            WifiNetworks wifiNetworks = myLEDMioMgmtData.GetWifiNetworksSSID(SSID);                            
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                            if (null != wifiNetworks)
                            {
                                if ((null != wifiNetworks.WifiNetwork) && (wifiNetworks.WifiNetwork.Length > 0))
                                {
                                    WifiNetwork[] availableNetworks = wifiNetworks.WifiNetwork;
                                    WiFiNetworkArchitecture network = null;
                                    for (int i = 0; i < availableNetworks.Length; i++)
                                    {
                                        m_logger.LogInfo("Mapping WiFiNetwork structure for network " + i, LogCat.WIRELESS);
                                        network = MapWiFiNetworkStructure(availableNetworks[i]);
                                        if (null != network)
                                            networks.Add(network);
                                    }
                                }
                                else
                                    m_logger.LogInfo("No wifi networks returned by device", LogCat.WIRELESS);
                            }
                            else
                                m_logger.LogInfo("No wifi networks returned by device", LogCat.WIRELESS);
                            
                        }
                    }
                }
                m_logger.LogInfo("Exiting InitiateDirectedScan", LogCat.WIRELESS);
                return networks;
            }
            catch (Exception e)
            {
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                m_logger.LogError("Trying to initiate a directed scan.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to initiate a directed scan.");
            }
        }

        ///GetCurrentDeviceIPAddressv4
        ///GetCurrentDeviceIPAddressv6
        public Installer_NetworkPrinter GetDeviceNetworkAttributes()
        {
            // Created up front so an object is returned even when the config tree object is
            // missing. Its fields then keep whatever the new object holds.
            Installer_NetworkPrinter result = new Installer_NetworkPrinter();

            try
            {
                m_logger.LogInfo("Entering GetDeviceNetworkAttributes.", LogCat.WIRELESS);
                CheckIfPortDefined();
                //Retrieve IO Configuration
                if (null != m_ledmObjectManager)
                {
                    // GetMultipleTreeObjects takes a list of class names and returns a table keyed
                    // by those names. Only one class is requested here.
                    ArrayList IoConfigFileClasses = new ArrayList();
                    IoConfigFileClasses.Add("hpLedmIoConfigDyn");
                    Hashtable returnedObjects = m_ledmObjectManager.GetMultipleTreeObjects(IoConfigFileClasses);
                    m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                        m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                    // A missing key yields null from the Hashtable indexer, which skips the block
                    // below. An entry of another type throws on this cast and ends in the catch.
                    hpLedmIoConfigDyn ioConfigData = (hpLedmIoConfigDyn)returnedObjects["hpLedmIoConfigDyn"];
                    if (null != ioConfigData)
                    {
                        // Each address is copied only when its protocol is enabled. For example,
                        // IPv4 on and IPv6 off fills IPv4Address and leaves IPv6Addresses
                        // untouched.
                        if (true == ioConfigData.Ipv4Enabled)
                        {                            
                            result.IPv4Address = ioConfigData.Ipv4Address;
                        }

                        if (true == ioConfigData.Ipv6Enabled)
                        {
                            result.IPv6Addresses = ioConfigData.Ipv6PreferredIpAddress;
                        }

                        // Set to empty first, so an unsupported interface gives an empty hardware
                        // address instead of the object's initial value.
                        result.HardwareAddress = string.Empty;
                        LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                        if (null != myLEDMioMgmtData)
                        {
                            if (myLEDMioMgmtData.Supported)
                            {
                                // The hardware address comes from the wireless adapter through the
                                // IO management interface, not from the config tree read above.
                                result.HardwareAddress = myLEDMioMgmtData.GetCurrentWiFiHardwareAddress();
                            }
                        }
                        result.HostName = ioConfigData.CurrentHostname;
                    }
                }

                m_logger.LogInfo("IPv4Address = " + result.IPv4Address, LogCat.WIRELESS);
                m_logger.LogInfo("IPv6Addresses = " + result.IPv6Addresses, LogCat.WIRELESS);
                m_logger.LogInfo("HardwareAddress = " + result.HardwareAddress, LogCat.WIRELESS);
                m_logger.LogInfo("HostName = " + result.HostName, LogCat.WIRELESS);
                m_logger.LogInfo("Exiting GetDeviceNetworkAttributes", LogCat.WIRELESS);
                return result;
            }
            catch (Exception e)
            {
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                m_logger.LogError("Trying to get device IP address.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to get device IP address.");
            }
        }

        ///AssociateWithANetwork
        public ReturnStatusType AssociateWithANetwork(WiFiNetworkArchitecture accessPointCredentials)
        {
            // Defaults to none. Unknown and any value without its own case also map to none, so
            // such a network is sent with no encryption type.
            EncryptionType encryption = EncryptionType.none;

            try
            {
                m_logger.LogInfo("Entering AssociateWithANetwork.", LogCat.WIRELESS);
                bool result = false;
                CheckIfPortDefined();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {
                            // accessPointCredentials is first dereferenced here, inside the
                            // Supported check. A null argument therefore fails only when the
                            // interface is supported, and it then surfaces as the wrapped
                            // ApplicationException.
                            m_logger.LogInfo("SSID equals " + accessPointCredentials.AccessPointSSID, LogCat.WIRELESS);

                            // Maps the program's WiFiEncryptionType one to one onto the library's
                            // EncryptionType. MapWiFiNetworkStructure does the reverse mapping,
                            // where unknown library values become WiFiEncryptionType.Unknown.
                            switch (accessPointCredentials.AccessPointEncryptionType)
                            {
                                case WiFiEncryptionType.none:
                                    encryption = EncryptionType.none;
                                    m_logger.LogInfo("WiFi Encryption NONE.", LogCat.WIRELESS);
                                    break;

                                case WiFiEncryptionType.WEP:
                                    encryption = EncryptionType.WEP;
                                    m_logger.LogInfo("WiFi Encryption WEP.", LogCat.WIRELESS);
                                    break;

                                case WiFiEncryptionType.WPA_Enterprise:
                                    encryption = EncryptionType.WPA_Enterprise;
                                    m_logger.LogInfo("WiFi Encryption WPA ENTERPRISE.", LogCat.WIRELESS);
                                    break;

                                case WiFiEncryptionType.WPA_PSK:
                                    encryption = EncryptionType.WPA_PSK;
                                    m_logger.LogInfo("WiFi Encryption WPA_PSK.", LogCat.WIRELESS);
                                    break;

                                case WiFiEncryptionType.WPA2:
                                    encryption = EncryptionType.WPA2;
                                    m_logger.LogInfo("WiFi Encryption WPA2.", LogCat.WIRELESS);
                                    break;

                                case WiFiEncryptionType.WPA2_Enterprise:
                                    encryption = EncryptionType.WPA2_Enterprise;
                                    m_logger.LogInfo("WiFi Encryption WPA2 Enterprise.", LogCat.WIRELESS);
                                    break;
                                case WiFiEncryptionType.Unknown:
                                    encryption = EncryptionType.none;
                                    m_logger.LogInfo("WiFi Encryption UNKNOWN.", LogCat.WIRELESS);
                                    break;

                                default:
                                    encryption = EncryptionType.none;
                                    m_logger.LogInfo("WiFi Encryption DEFAULT.", LogCat.WIRELESS);
                                    break;                                
                            }
                            
                            // The caller's password is sent as the pass phrase, and the SSID is
                            // passed unchanged.
                            LedmWiFiNetworkArchitecture ledmNetworkCredentials = new LedmWiFiNetworkArchitecture();
                            ledmNetworkCredentials.AccessPointSSID = accessPointCredentials.AccessPointSSID;
                            ledmNetworkCredentials.AccessPointEncryptionType = encryption;
                            ledmNetworkCredentials.AccessPointPassPhrase = accessPointCredentials.AccessPointPassword;
                            result = myLEDMioMgmtData.SetWifiNetworkAssociation(ledmNetworkCredentials);
                            
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);

                        }
                    }
                } 
                m_logger.LogInfo("Exiting AssociateWithANetwork with result = " + result.ToString(), LogCat.WIRELESS);
                     
                // A false result covers both an unsupported interface and a rejected association,
                // and both come back as DEVICE_ERROR.
                if (true == result)
                    return ReturnStatusType.SUCCESS;

                return ReturnStatusType.DEVICE_ERROR;
            }
            catch (Exception e)
            {
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                m_logger.LogError("Trying to associate with a network.", LogCat.WIRELESS);               
                throw new ApplicationException("Unable to associate with a network.");
            }
        }

        public List<WirelessVSACode> GetVSACodes()
        {
            try
            {
                m_logger.LogInfo("Entering GetVSACodes.", LogCat.WIRELESS);
                // Created before any device call, so a supported device with no codes and an
                // unsupported interface both return an empty list.
                List<WirelessVSACode> codes = new List<WirelessVSACode>();
                CheckIfPortDefined();
                if (null != m_ledmObjectManager)
                {
                    LedmIoMgmtInterface myLEDMioMgmtData = new LedmIoMgmtInterface(m_ledmObjectManager);
                    if (null != myLEDMioMgmtData)
                    {
                        if (myLEDMioMgmtData.Supported)
                        {
                            VsaCodes vsaCodes = myLEDMioMgmtData.GetVSAErrorCodes();                            
                            m_logger.LogInfo("Device Response =  " + m_ledmObjectManager.CurrentResponseCode + " " +
                                 m_ledmObjectManager.CurrentResponseCodeMessage, LogCat.WIRELESS);
                             // A null container or a null array logs the null message. An empty
                             // array gives an empty list without that log line.
                             if((null != vsaCodes) && (null != vsaCodes.VsaCode))
                            {
                                for (int i = 0; i < vsaCodes.VsaCode.Length; i++)
                                {
                                    WirelessVSACode code = new WirelessVSACode();
                                    // Each code has its own try block. A rule number that fails to
                                    // convert drops only that code, and the loop goes on with the
                                    // next.
                                    try
                                    {
                                        code.RuleNumber = Convert.ToInt32(vsaCodes.VsaCode[i].RuleNumber);
                                        m_logger.LogInfo("VSA rule number: " + code.RuleNumber, LogCat.WIRELESS);
                                        // Each library Severity maps to the VSASeverity of the
                                        // same name. Any other value becomes Unknown rather than
                                        // failing.
                                        switch (vsaCodes.VsaCode[i].Severity)
                                        {
                                            case Severity.Debug:
                                                code.Severity = VSASeverity.Debug;
                                                m_logger.LogInfo("VSA severity code equals debug.", LogCat.WIRELESS);
                                                break;
                                            case Severity.Error:
                                                code.Severity = VSASeverity.Error;
                                                m_logger.LogInfo("VSA severity code equals error.", LogCat.WIRELESS);
                                                break;
                                            case Severity.Fatal:
                                                code.Severity = VSASeverity.Fatal;
                                                m_logger.LogInfo("VSA severity code equals fatal.", LogCat.WIRELESS);
                                                break;
                                            case Severity.Info:
                                                code.Severity = VSASeverity.Info;
                                                m_logger.LogInfo("VSA severity code equals info.", LogCat.WIRELESS);
                                                break;
                                            case Severity.StrictWarning:
                                                code.Severity = VSASeverity.StrictWarning;
                                                m_logger.LogInfo("VSA severity code equals strict warning.", LogCat.WIRELESS);
                                                break;
                                            case Severity.Warning:
                                                code.Severity = VSASeverity.Warning;
                                                m_logger.LogInfo("VSA severity code equals warning.", LogCat.WIRELESS);
                                                break;
                                            default:
                                                code.Severity = VSASeverity.Unknown;
                                                m_logger.LogInfo("VSA severity code unknown.", LogCat.WIRELESS);
                                                break;
                                        }
                                        // Added only after the conversion and the mapping succeed,
                                        // so a skipped code leaves no half-filled entry in the
                                        // list.
                                        codes.Add(code);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_logger.LogError("Exception caught:  " + ex.Message, LogCat.WIRELESS);
                                        m_logger.LogError(ex, LogCat.WIRELESS);
                                        m_logger.LogError("Trying to get VSA code rule number.", LogCat.WIRELESS);
                                    }
                                }
                            }
                             else
                             {
                                 m_logger.LogInfo("Device VSA codes are null.", LogCat.WIRELESS);
                             }
                        }
                    }
                }

                m_logger.LogInfo("Exiting GetVSACodes.", LogCat.WIRELESS);
                return codes;
            }
            catch (Exception e)
            {
                // Failures outside the per-code loop are logged under INSTALLER_DM, unlike the
                // WIRELESS category used elsewhere in this method.
                m_logger.LogError("Exception caught:  " + e.Message, LogCat.INSTALLER_DM);
                m_logger.LogError(e, LogCat.INSTALLER_DM);
                m_logger.LogError("Trying to get VSA codes.", LogCat.INSTALLER_DM);                
                throw new ApplicationException("Unable to get VSA codes.");
            }
        }
        #endregion prototyped methods

        #region IWirelessDataModel Members

        /// <summary>
        /// Forwards to Initialize unchanged, so both entry points choose the route the same way.
        /// </summary>
        public ReturnStatusType InitializeWireless(string Port)
        {
            return Initialize(Port);
        }

        /// <summary>
        /// Reports SUCCESS whatever GetExclusiveLock achieved. m_exclusiveAccess is the only record
        /// of whether the lock was actually taken.
        /// </summary>
        public ReturnStatusType ReLockPort()
        {
            GetExclusiveLock();
            return ReturnStatusType.SUCCESS;
        }

        /// <summary>
        /// Tries to take the USB lock. On success it rewrites m_port to include the key, so later
        /// requests go through the locked address. If every attempt fails, it returns normally with
        /// m_exclusiveAccess false and m_port unchanged.
        /// </summary>
        private void GetExclusiveLock()
        {
            m_logger.LogInfo("USB path being followed.", LogCat.WIRELESS);
            //Generate a key
            if (string.IsNullOrEmpty(m_exclusiveUSBKey))
            {
                Guid sharedKey = Guid.NewGuid();
                m_exclusiveUSBKey = sharedKey.ToString();
            }

            //Attempt to connect to the device through USBBULK
            m_ledmObjectManager.DeviceConnectionType = XmlObjectManager.ConnectionType.CONNECTION_USBBULK;
            // On a relock m_port already holds the keyed name, such as USB001[k], so the lock
            // request is sent to that address.
            m_ledmObjectManager.DeviceAddress = m_port;
            m_ledmObjectManager.DevicePort = string.Empty;
            m_ledmObjectManager.TestFileLocation = string.Empty;
            // Makes up to 15 tries with a one-second pause after each failure. A lock held
            // elsewhere is waited on for about 15 seconds plus call time before this gives up.
            for (int i = 0; i < 15; i++)
            {
                // The key and m_exclusiveUSBDuration (180 unless changed) are sent together. A
                // true result ends the loop at once.
                m_exclusiveAccess = m_ledmObjectManager.SetExclusiveUSBLock(m_exclusiveUSBKey, m_exclusiveUSBDuration);
                if (true == m_exclusiveAccess)
                {
                    m_logger.LogInfo("Exclusive USB Lock received.", LogCat.WIRELESS);
                    m_logger.LogInfo("Exclusive USB Key: " + m_exclusiveUSBKey, LogCat.WIRELESS);
                    /*
                    Back up the initial port so it can be restored at a later point.
                    When we unlock the port there will be [m_exclusiveUSBKey] deeply
                    imbedded in m_port, and the device manager entry will not match.
                    */
                    if (string.Empty == m_exclusiveUSBPortBackup)
                    {
                        m_exclusiveUSBPortBackup = m_port;
                    }
                    // Always built from the backup, not from m_port, so repeated locks do not
                    // stack keys: USB001 with key k gives USB001[k] each time.
                    m_port = string.Format("{0}[{1}]", m_exclusiveUSBPortBackup, m_exclusiveUSBKey);
                    m_ledmObjectManager.DeviceAddress = m_port;

                    m_logger.LogInfo("Exclusive USB Port: " + m_port, LogCat.WIRELESS);

                    // Exit the loop
                    break;
                }
                else
                {
                    // We have failed to get exclusive lock
                    m_logger.LogInfo("Exclusive USB Lock not received.", LogCat.WIRELESS);
                    // Attempts are counted from 0, so the last failed try is logged as 14.
                    m_logger.LogInfo("Try: " + i, LogCat.WIRELESS);
                    // Sleep a second to allow for blockage to be unlocked.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Chooses the route by checking the port string in a fixed order: debug ticket folder
        /// first, then USB, then TCP. It returns SUCCESS on every path that does not throw,
        /// including a USB path where no lock was obtained.
        /// </summary>
        public ReturnStatusType Initialize(string port)
        {
            m_logger.LogInfo(string.Format("Entering Initialize. Port {0}.", port), LogCat.WIRELESS);            
            // A null or empty port becomes USB001, which then takes the USB branch below.
            if (string.IsNullOrEmpty(port))
            {
                // If COM port is not selected, default to DefaultUSBPortName to make USB as default connection type for wireless discovery
                port = DefaultUSBPortName;
                m_logger.LogError(string.Format("Port is uninitialized. Defaulting to {0}",port), LogCat.WIRELESS);
            }

            m_port = port;

            // This check is case-sensitive and runs before the USB check. A port containing both
            // HPDebugFile and USB therefore uses the ticket folder.
            if (true == m_port.Contains("HPDebugFile"))
            {
                // We are looking for a sample_ticket directory to exist...
                if (true == Directory.Exists("sample_tickets"))
                {
                    // sample_tickets is looked up relative to the process working directory. The
                    // manager is pointed at it through TestFileLocation, with no address or port.
                    m_ledmObjectManager.DeviceConnectionType = XmlObjectManager.ConnectionType.CONNECTION_TICKET;
                    m_ledmObjectManager.DeviceAddress = string.Empty;
                    m_ledmObjectManager.DevicePort = string.Empty;
                    m_ledmObjectManager.TestFileLocation = "sample_tickets";
                }
                else
                {
                    m_logger.LogError("DataAccessor Initialize Failed.", LogCat.WIRELESS);
                    // This throws a plain Exception, not the ApplicationException the other
                    // methods throw, and nothing in this method catches it.
                    throw new Exception("DataAccessor Not Initialized.  Port Value Must Be A Valid String.");
                }
            }
            else if (true == m_port.ToUpperInvariant().Contains("USB"))
            {
                // The USB test upper-cases the port first, so usb001 and USB001 both take this
                // branch.
                GetExclusiveLock();
            }
            else
            {
                // Any other string, such as a host name, is used as the TCP address together with
                // m_devicePort.
                m_logger.LogInfo("Network path being followed.", LogCat.WIRELESS);
                //Attempt to connect to the device through TCP
                m_ledmObjectManager.DeviceConnectionType = XmlObjectManager.ConnectionType.CONNECTION_TCP;
                m_ledmObjectManager.DeviceAddress = m_port;
                m_ledmObjectManager.DevicePort = m_devicePort;
                m_ledmObjectManager.TestFileLocation = string.Empty;
            }
            m_logger.LogInfo("Exiting Initialize.", LogCat.WIRELESS);
            return ReturnStatusType.SUCCESS;
        }

        #endregion

        /// <summary>
        /// Throws only when no port is set and the manager is not in ticket mode. After Initialize,
        /// m_port is never empty because an empty argument is replaced by USB001, so this can fire
        /// only before Initialize runs.
        /// </summary>
        private void CheckIfPortDefined()
        {
            if (string.IsNullOrEmpty(m_port))
            {
                // Ticket mode needs no address, so an empty port is accepted there and only logged
                // below.
                if (m_ledmObjectManager.DeviceConnectionType != XmlObjectManager.ConnectionType.CONNECTION_TICKET)
                {
                    m_logger.LogError("Device port not defined.", LogCat.WIRELESS);
                    throw new ApplicationException("Device port undefined.");
                }
            }
            m_logger.LogInfo("CheckIfPortDefined port: " + m_port, LogCat.WIRELESS);
        }

        /// <summary>
        /// Converts one library WifiNetwork into the program's WiFiNetworkArchitecture. Null input
        /// gives null, which the scan loops skip and GetCurrentWiFiNetwork returns as is.
        /// </summary>
        private WiFiNetworkArchitecture MapWiFiNetworkStructure(WifiNetwork currentNetwork)
        {
            WiFiNetworkArchitecture toReturn = null;
            m_logger.LogInfo("Entering MapWiFiNetworkStructure.", LogCat.WIRELESS);
            if (null != currentNetwork)
            {
                WiFiNetworkArchitecture network = new WiFiNetworkArchitecture(m_logger);
                network.AccessPointBSSID = currentNetwork.BSSID;
                m_logger.LogInfo("BSSID = " + network.AccessPointBSSID, LogCat.WIRELESS);
                // Only the first entry of the EncryptionType array is used. An empty array throws
                // here; this method does not catch it, so the caller's catch turns it into that
                // caller's ApplicationException.
                switch (currentNetwork.EncryptionType[0])
                {
                    case EncryptionType.none:
                        network.AccessPointEncryptionType = WiFiEncryptionType.none;
                        m_logger.LogInfo("Encryption type = none", LogCat.WIRELESS);
                        break;
                    case EncryptionType.WEP:
                        network.AccessPointEncryptionType = WiFiEncryptionType.WEP;
                        m_logger.LogInfo("Encryption type = WEP", LogCat.WIRELESS);
                        break;
                    case EncryptionType.WPA_Enterprise:
                        network.AccessPointEncryptionType = WiFiEncryptionType.WPA_Enterprise;
                        m_logger.LogInfo("Encryption type = WPA Enterprise", LogCat.WIRELESS);
                        break;
                    case EncryptionType.WPA_PSK:
                        network.AccessPointEncryptionType = WiFiEncryptionType.WPA_PSK;
                        m_logger.LogInfo("Encryption type = WPA PSK", LogCat.WIRELESS);
                        break;
                    case EncryptionType.WPA2:
                        network.AccessPointEncryptionType = WiFiEncryptionType.WPA2;
                        m_logger.LogInfo("Encryption type = WPA2", LogCat.WIRELESS);
                        break;
                    case EncryptionType.WPA2_Enterprise:
                        network.AccessPointEncryptionType = WiFiEncryptionType.WPA2_Enterprise;
                        m_logger.LogInfo("Encryption type = WPA2 Enterprise", LogCat.WIRELESS);
                        break;
                    default:
                        network.AccessPointEncryptionType = WiFiEncryptionType.Unknown;
                        m_logger.LogInfo("Encryption type = Unknown", LogCat.WIRELESS);
                        break;
                }
                try
                {
                    // A missing SignalInfo or a value that will not convert sets the strength to 0
                    // instead of failing the whole network.
                    network.AccessPointSignalStrength = Convert.ToInt32(currentNetwork.SignalInfo.SignalStrength);
                    m_logger.LogInfo("Signal Strength = " + network.AccessPointSignalStrength, LogCat.WIRELESS);
                }
                catch (Exception e)
                {
                    network.AccessPointSignalStrength = 0;
                    m_logger.LogError("Exception caught:  " + e.Message, LogCat.WIRELESS);
                    m_logger.LogError("Trying to get access point signal strength.", LogCat.WIRELESS);
                }

                // The SSID arrives as bytes and is decoded as UTF-8. A null array throws here, and
                // this method does not catch it.
                network.AccessPointSSID = Encoding.UTF8.GetString(currentNetwork.SSID);
                m_logger.LogInfo("SSID = " + network.AccessPointSSID, LogCat.WIRELESS);

                // Only an explicit incompatible value marks the access point UnSupported. Any
                // other value, or no value at all, counts as Supported.
                if (false != currentNetwork.CompatibilitySpecified)
                {
                    if (Compatibility.incompatible == currentNetwork.Compatibility)
                    {
                        network.AccessPointCompatibility = WiFiCompatibility.UnSupported;
                        m_logger.LogInfo("Access Point Compatibility = Unsupported", LogCat.WIRELESS);
                    }
                    else
                    {
                        network.AccessPointCompatibility = WiFiCompatibility.Supported;
                        m_logger.LogInfo("Access Point Compatibility = Supported", LogCat.WIRELESS);
                    }
                }
                else
                {
                    network.AccessPointCompatibility = WiFiCompatibility.Supported;
                    m_logger.LogInfo("Access Point Compatibility = Supported (not specified)", LogCat.WIRELESS);
                }

                toReturn = network;
            }
            m_logger.LogInfo("Exiting MapWiFiNetworkStructure.", LogCat.WIRELESS);
            return toReturn;
        }
    }
}
