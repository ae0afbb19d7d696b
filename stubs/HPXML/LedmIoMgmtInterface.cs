// Stand-in for the HPXML device library's IO management interface (Com.HP.HPXML.DD.LEDMObjects.IOMgmt).
// Every value comes from the device's documents through LedmXmlObjectManager: IoMgmt (wireless, Ethernet,
// current network, hardware address), WifiNetworks (scans) and VsaCodes; the radio (WifiRadio) and the
// association (LedmWiFiNetworkArchitecture) are written to the device as documents.
using System.Linq;
using System.Text;
using Com.HP.HPXML.DD.DDWifi;

namespace Com.HP.HPXML.DD.LEDMObjects.IOMgmt
{
    public class LedmIoMgmtInterface
    {
        private LedmXmlObjectManager m_objectManager;

        public LedmIoMgmtInterface(LedmXmlObjectManager objectManager)
        {
            m_objectManager = objectManager;
        }

        /// Whether the device answers its IoMgmt document
        public bool Supported
        {
            get { return null != IoMgmtDocument(); }
        }

        public bool GetIsWirelessSupported()
        {
            return IoMgmtDocument().WirelessSupported;
        }

        public bool GetIsEthernetCableConnected()
        {
            return IoMgmtDocument().EthernetCableConnected;
        }

        public bool GetIsDeviceAssociatedWithANetwork()
        {
            return null != IoMgmtDocument().CurrentWifiNetwork;
        }

        public WifiNetwork GetCurrentWiFiNetwork()
        {
            return IoMgmtDocument().CurrentWifiNetwork;
        }

        public string GetCurrentWiFiHardwareAddress()
        {
            return IoMgmtDocument().WifiHardwareAddress;
        }

        public bool SetWifiAdapterRadioOn()
        {
            return m_objectManager.PutTreeObject(new WifiRadio { RadioOn = true });
        }

        public WifiNetworks GetWifiNetworks()
        {
            return (WifiNetworks)m_objectManager.GetTreeObject(typeof(WifiNetworks));
        }

        /// Directed scan: the device's networks whose SSID matches
        public WifiNetworks GetWifiNetworksSSID(string ssid)
        {
            WifiNetworks networks = GetWifiNetworks();
            if (null != networks && null != networks.WifiNetwork)
            {
                networks.WifiNetwork = networks.WifiNetwork.Where(n => Encoding.UTF8.GetString(n.SSID) == ssid).ToArray();
            }
            return networks;
        }

        public bool SetWifiNetworkAssociation(LedmWiFiNetworkArchitecture network)
        {
            return m_objectManager.PutTreeObject(network);
        }

        public VsaCodes GetVSAErrorCodes()
        {
            return (VsaCodes)m_objectManager.GetTreeObject(typeof(VsaCodes));
        }

        private IoMgmt IoMgmtDocument()
        {
            return (IoMgmt)m_objectManager.GetTreeObject(typeof(IoMgmt));
        }
    }

    /// The device's IO management document; the device is associated while it names a current network
    public class IoMgmt
    {
        public bool WirelessSupported { get; set; }
        public bool EthernetCableConnected { get; set; }
        public WifiNetwork CurrentWifiNetwork { get; set; }
        public string WifiHardwareAddress { get; set; }
    }

    /// The Wi-Fi radio state written to the device
    public class WifiRadio
    {
        public bool RadioOn { get; set; }
    }

    /// The association written to the device
    public class LedmWiFiNetworkArchitecture
    {
        public string AccessPointSSID { get; set; }
        public EncryptionType AccessPointEncryptionType { get; set; }
        public string AccessPointPassPhrase { get; set; }
    }
}
