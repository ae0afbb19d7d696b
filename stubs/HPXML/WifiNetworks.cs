// Stand-in for the HPXML device library's Wi-Fi and VSA document types (Com.HP.HPXML.DD.DDWifi,
// Com.HP.HPXML.DD): plain classes that XmlSerializer reads from and writes to the device's documents.
namespace Com.HP.HPXML.DD.DDWifi
{
    public enum EncryptionType
    {
        none,
        WEP,
        WPA_Enterprise,
        WPA_PSK,
        WPA2,
        WPA2_Enterprise
    }

    public enum Compatibility
    {
        compatible,
        incompatible
    }

    public class WifiNetworks
    {
        public WifiNetwork[] WifiNetwork { get; set; }
    }

    public class WifiNetwork
    {
        public string BSSID { get; set; }
        public EncryptionType[] EncryptionType { get; set; }
        public SignalInfo SignalInfo { get; set; }
        /// SSID bytes: a hidden network's are empty or all NUL
        public byte[] SSID { get; set; }
        public Compatibility Compatibility { get; set; }
        /// Whether the document gives Compatibility (XmlSerializer sets it when the element is present)
        public bool CompatibilitySpecified { get; set; }
    }

    public class SignalInfo
    {
        public string SignalStrength { get; set; }
    }
}

namespace Com.HP.HPXML.DD
{
    public enum Severity
    {
        Debug,
        Error,
        Fatal,
        Info,
        StrictWarning,
        Warning
    }

    public class VsaCodes
    {
        public VsaCode[] VsaCode { get; set; }
    }

    public class VsaCode
    {
        public string RuleNumber { get; set; }
        public Severity Severity { get; set; }
    }
}
