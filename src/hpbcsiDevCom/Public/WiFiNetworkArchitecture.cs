namespace IXVEVO.DeviceCommunication.CSI
{
    using System.Runtime.Serialization;
    using HP.CommonTools.CSI;
    
    /// <summary>
    /// IMPORTANT NOTE:  These strings are used to match against values in configuration files.
    /// Changing the strings here will break functionality, and so changes should be coordinated
    /// accordingly.
    /// </summary>
    public enum WiFiEncryptionType
    {
        /// <summary>
        /// Unknown is the first member, so default(WiFiEncryptionType) and a cast from 0 both yield
        /// Unknown. Inserting a member ahead of it changes that.
        /// </summary>
        Unknown,
        none,
        WEP,
        WPA2,
        WPA_Enterprise,
        WPA2_Enterprise,
        WPA_PSK
    }

    /// <summary>
    /// IMPORTANT NOTE:  These strings are used to match against values in configuration files.
    /// Changing the strings here will break functionality, and so changes should be coordinated
    /// accordingly.
    /// </summary>
    public enum WiFiCompatibility
    {
        /// <summary>
        /// UnSupported has value 0 and is therefore the default(WiFiCompatibility).
        /// </summary>
        UnSupported,
        Supported
    }

    /// <summary>
    /// IMPORTANT NOTE:  These strings are used to match against values in configuration files.
    /// Changing the strings here will break functionality, and so changes should be coordinated
    /// accordingly.
    /// </summary>
    public enum WiFiCommunicationMode
    {
        /// <summary>
        /// adHoc has value 0, so default(WiFiCommunicationMode) is adHoc, even though the field
        /// initializer in WiFiNetworkArchitecture picks infrastructure.
        /// </summary>
        adHoc,
        infrastructure
    }
   
    /// <summary>
    /// Possible authentication modes for an associated network, obtained from the network itself.
    /// </summary>
    public enum WiFiAuthenticationMode
    {
        open,
        openThenShared,
        shared,
        WPA_PSK
    }

    /// <summary>
    /// IMPORTANT NOTE:  These strings are used to match against values in configuration files.
    /// Changing the strings here will break functionality, and so changes should be coordinated
    /// accordingly.
    /// </summary>
    public enum WiFiRsnAuthorization
    {
        autoWPA,
        WPA,
        WPA2
    }
    
    /// <summary>
    /// Possible encryption types for an associated network, obtained from the network itself.
    /// </summary>
    public enum WiFiRsnEncryption
    {
        AES,
        AESOrTKIP,
        none,
        TKIP,
        WEP
    }

    public enum WiFiWEPBitDepth
    {
        WEP40,
        WEP104
    }

    public enum WiFiWEPKeyIndex
    {
        /// <summary>
        /// auto is 0 and indexN has numeric value N, for example (int)WiFiWEPKeyIndex.index3 == 3.
        /// Inserting a member shifts these values.
        /// </summary>
        auto,
        index1,
        index2,
        index3,
        index4
    }

    /// <summary>
    /// Class to house WIFI Network Access Details
    /// </summary>
    [DataContract]
    public class WiFiNetworkArchitecture
    {
        /// <summary>
        /// DataContractSerializer creates instances without running the constructor or these field
        /// initializers. After deserialization m_logger and m_className are null. Any member
        /// missing from the payload holds default(T): null for strings, 0 for ints, and the
        /// zero-valued enum member (Unknown, UnSupported, adHoc, open, autoWPA, AES, WEP40, auto)
        /// rather than the values set here.
        /// </summary>
        private ILogger m_logger = null;
        private string m_className = string.Empty;

        // this is the SSID as obtained DIRECTLY from workstation.
        private string m_SSID = string.Empty;
        
        // this is the SSID as displayed OR specified BY USER.  Identical to what would be displayed
        // in the UI.  This is the unhidden SSID that the user sees, masks SSID is m_SSID.
        private string m_SSIDDisplayString = string.Empty;

        private string m_BSSID = string.Empty;
        private int m_signalStrength = 0;
        
        // The encryption is based on the RSN information from the workstation only.
        private WiFiEncryptionType m_encryptionType = WiFiEncryptionType.Unknown;  // represents returned IE data, otherwise "unknown"
        
        // this helps identify the "type" of encryption.  If there is no RSN Information Element
        // data available and the WPA string is present, this will be used to get information for
        // updates to devices
        private string m_encryptionTypeString = null;
        
        private WiFiCompatibility m_compatibilityMode = WiFiCompatibility.UnSupported;  // Using nothing at present.

        private string m_Password = string.Empty;
        private WiFiCommunicationMode m_CommunicationMode = WiFiCommunicationMode.infrastructure;
        private WiFiAuthenticationMode m_AuthenticationMode = WiFiAuthenticationMode.WPA_PSK;
        private WiFiRsnAuthorization m_RsnAuthorization = WiFiRsnAuthorization.WPA;
        private WiFiRsnEncryption m_RsnEncryption = WiFiRsnEncryption.AESOrTKIP;
        private WiFiWEPBitDepth m_WEPBitDepth = WiFiWEPBitDepth.WEP40;
        private WiFiWEPKeyIndex m_WEPKeyIndex = WiFiWEPKeyIndex.auto;
        /// <summary>
        /// Stored as a string defaulting to "1". It is independent of m_WEPKeyIndex, so setting one
        /// never updates the other.
        /// </summary>
        private string m_WEPKeyArrayIndex = "1";


        /// <summary>
        /// Runs only for direct construction. A null logger is stored as is.
        /// </summary>
        public WiFiNetworkArchitecture(ILogger logger)
        {
            m_logger = logger;
            m_className = this.GetType().Name;
        }

        /// <summary>
        /// The SSID of the Access point.  This SSID is directly from the Access Point and can be hidden.
        /// </summary>
        [DataMember]
        public string AccessPointSSID
        {
            // Stored raw, without trimming or validation. IsSSIDHidden reads this value, not
            // SSIDDisplayString.
            set { m_SSID = value; }
            get { return m_SSID; }
        }
        
        /// <summary>
        /// Access Point BSSID
        /// </summary>
        [DataMember]
        public string AccessPointBSSID
        {
            set { m_BSSID = value; }
            get { return m_BSSID; }
        }

        /// <summary>
        /// Signal strength of the network
        /// </summary>
        [DataMember]
        public int AccessPointSignalStrength
        {
            // No range is enforced; any int is stored as given.
            set { m_signalStrength = value; }
            get { return m_signalStrength; }
        }
        
        /// <summary>
        /// Access Point encryption type.  If this comes from parsing an 802.11 beacon it will contain
        /// the type of encryption as is available from the beacon.
        /// </summary>
        [DataMember]
        public WiFiEncryptionType AccessPointEncryptionType
        {
            set { m_encryptionType = value; }
            get { return m_encryptionType; }
        }

       /// <summary>
        /// Tells if the SSID associated with the Access Point has a hidden SSID or not.
        /// </summary>
        /// <returns>True if the network SSID is empty or consists only of null characters, false otherwise</returns>
        public bool IsSSIDHidden()
        {
            // Null and empty both count as hidden.
            if (string.IsNullOrEmpty(m_SSID))
            {
                return true;
            }

            bool isHidden = true;

            // Hidden means every character is U+0000, whatever the length. For example, "\0\0\0"
            // is hidden, while "\0A" and " " are not.
            foreach (char c in m_SSID)
            {
                if (c != 0)
                {
                    isHidden = false;
                    break;
                }
            }

            if (isHidden)
            {
                return true;
            }           
            return false;
        }
       
        /// <summary>
        /// Access Point Compatibility Mode - Not Used Presently
        /// </summary>
        [DataMember]
        public WiFiCompatibility AccessPointCompatibility
        {
            set { m_compatibilityMode = value; }
            get { return m_compatibilityMode; }
        }
       
        /// <summary>
        /// Access Point password
        /// </summary>
        [DataMember]
        public string AccessPointPassword
        {
            set { m_Password = value; }
            get { return m_Password; }
        }
       
        /// <summary>
        /// Access Point Communication Mode
        /// </summary>
        [DataMember]
        public WiFiCommunicationMode AccessPointCommunicationMode
        {
            set { m_CommunicationMode = value; }
            get { return m_CommunicationMode; }
        }

        /// <summary>
        /// Access Point Authentication Mode
        /// </summary>
        [DataMember]
        public WiFiAuthenticationMode AccessPointAuthenticationMode
        {
            set { m_AuthenticationMode = value; }
            get { return m_AuthenticationMode; }
        }

        /// <summary>
        /// Access Point RSN Authorization
        /// </summary>
        [DataMember]
        public WiFiRsnAuthorization AccessPointRsnAuthorization
        {
            set { m_RsnAuthorization = value; }
            get { return m_RsnAuthorization; }
        }

        /// <summary>
        /// Access Point RSN Encryption Mode
        /// </summary>
        [DataMember]
        public WiFiRsnEncryption AccessPointRsnEncryption
        {
            set { m_RsnEncryption = value; }
            get { return m_RsnEncryption; }
        }

        /// <summary>
        /// Access Point WEP Encryption Bit Depth
        /// </summary>
        [DataMember]
        public WiFiWEPBitDepth AccessPointWEPBitDepth
        {
            set { m_WEPBitDepth = value; }
            get { return m_WEPBitDepth; }
        }
        
        /// <summary>
        /// Access Point WEP key index specification
        /// </summary>
        [DataMember]
        public WiFiWEPKeyIndex AccessPointWEPKeyIndex
        {
            set { m_WEPKeyIndex = value; }
            get { return m_WEPKeyIndex; }
        }

        /// <summary>
        /// Access Point WEP Encryption key index.
        /// </summary>
        [DataMember]
        public string AccessPointWEPKeyArrayIndex
        {
            set { m_WEPKeyArrayIndex = value; }
            get { return m_WEPKeyArrayIndex; }
        }

        /// <summary>
        /// Returns the "display" SSID represented by what the user typed sometimes called unmasked SSID.
        /// If the user typed a cloaked SSID it is always preferred here so that it is fully compatible 
        /// with the UI.  This always contains the FULL SSID, not a masked SSID.
        /// </summary>
        public string SSIDDisplayString
        {
            // Not a DataMember, so it is not serialized and reads null on a deserialized instance.
            set { m_SSIDDisplayString = value; }
            get { return m_SSIDDisplayString; }
        }

        public string AccessPointEncryptionTypeString
        {
            // Defaults to null, unlike the other string members, and is not a DataMember, so
            // readers must check for null.
            set { m_encryptionTypeString = value; }
            get { return m_encryptionTypeString; }
        }
    }
}
