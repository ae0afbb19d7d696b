namespace HP.CommonTypes.CSI
{
    /// <summary>
    /// Status returned by the data model calls.
    /// </summary>
    public enum ReturnStatusType
    {
        SUCCESS,
        INITIALIZED,
        DEVICE_ERROR
    }

    /// <summary>
    /// Severity of a wireless diagnostic (VSA) code.
    /// </summary>
    public enum VSASeverity
    {
        Unknown,
        Debug,
        Error,
        Fatal,
        Info,
        StrictWarning,
        Warning
    }

    /// <summary>
    /// A wireless diagnostic (VSA) code reported by the device.
    /// </summary>
    public class WirelessVSACode
    {
        public int RuleNumber { get; set; }

        public VSASeverity Severity { get; set; }
    }

    /// <summary>
    /// Network attributes of a printer; an attribute the device does not report stays empty.
    /// </summary>
    public class Installer_NetworkPrinter
    {
        public string IPv4Address { get; set; } = string.Empty;

        public string IPv6Addresses { get; set; } = string.Empty;

        public string HardwareAddress { get; set; } = string.Empty;

        public string HostName { get; set; } = string.Empty;
    }
}
