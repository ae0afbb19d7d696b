/*
 * Implements the wireless data model over a stored device port. Initialize or InitializeWireless
 * must run first with a non-empty port. Every query and action then calls CheckIfPortDefined,
 * which throws if no port is stored. Each of those members logs entry and exit and, once the check
 * passes, returns a fixed result: false for the flags, SUCCESS for actions, and newly built
 * objects for scans, attributes, codes and the current network. Any exception inside, including
 * the port check, is logged and replaced by an ApplicationException with a member-specific
 * message. The two lock members throw NotSupportedException without checking the port.
 */
namespace IXVEVO.DeviceCommunication.CSI
{
    using System;
    using System.Collections.Generic;
    using HP.CommonTools.CSI;
    using IXVEVO.DeviceCommunication.CSI;
    using HP.CommonTypes.CSI;
    using Com.HP.HPXML.DD.LEDMObjects;

    /// <summary>
    /// Implementing both interfaces lets a caller holding either IDataModel or IWirelessDataModel
    /// set the same port, since InitializeWireless forwards to Initialize.
    /// </summary>
    public class LEDMWirelessDataModelAccessor : IWirelessDataModel, IDataModel
    {
        /// <summary>
        /// Used by every member for entry, exit and error logging; the constructor dereferences it
        /// at once, so a null logger fails with NullReferenceException during construction.
        /// </summary>
        protected ILogger                m_logger = null;
        protected LedmXmlObjectManager   m_ledmObjectManager = null;
        protected string                 m_className = string.Empty;

        /// <summary>
        /// Empty until Initialize stores a port; CheckIfPortDefined treats null or empty here as
        /// uninitialized, and each later successful Initialize call overwrites it.
        /// </summary>
        protected string m_port = string.Empty;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger"></param>
        public LEDMWirelessDataModelAccessor(ILogger logger)
        {
            m_logger = logger;
            m_logger.LogInfo("Entry.", LogCat.Construction);
            m_ledmObjectManager = new LedmXmlObjectManager();
            m_className = this.GetType().Name;
        }

         public bool DoesDeviceHaveWireless
        {
            get
            {
                try
                {
                    m_logger.LogInfo("Entering DoesDeviceHaveWireless.", LogCat.DeviceCommunication);
                    // Throws when no port is stored; the catch below turns that into the
                    // property-specific ApplicationException, so the port-check message reaches
                    // only the log.
                    CheckIfPortDefined();
                    
                    m_logger.LogInfo("Exiting DoesDeviceHaveWireless.", LogCat.DeviceCommunication);
                    // Once the port check passes the result is a constant false; the value does
                    // not depend on the device.
                    return false;
                }
                catch (Exception exc)
                {
                    // Only the caught exception's message is logged; the ApplicationException
                    // thrown next does not carry it as an inner exception.
                    m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                    m_logger.LogError("Determining if device has wireless", LogCat.DeviceCommunication);
                    throw new ApplicationException("Unable to determine if device has wireless.");
                }
            }
        }
        
        public bool IsEthernetCableConnected
        {
            get
            {
                try
                {
                    m_logger.LogInfo("Entering IsEthernetCableConnected.", LogCat.DeviceCommunication);
                    // Same guard, constant false and exception translation as
                    // DoesDeviceHaveWireless.
                    CheckIfPortDefined();

                    m_logger.LogInfo("Exiting IsEthernetCableConnected.", LogCat.DeviceCommunication);
                    return false;
                }
                catch (Exception exc)
                {
                    m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                    m_logger.LogError("Determining if Ethernet is connected.", LogCat.DeviceCommunication);
                    throw new ApplicationException("Unable to determine if Ethernet is connected.");
                }
            }
        }
        
        public bool IsDeviceAssociatedWithANetwork
        {
            get
            {
                try
                {
                    m_logger.LogInfo("Entering IsDeviceAssociatedWithANetwork.", LogCat.DeviceCommunication);
                    CheckIfPortDefined();

                    m_logger.LogInfo("Exiting IsDeviceAssociatedWithANetwork.", LogCat.DeviceCommunication);
                    return false;
                }
                catch (Exception exc)
                {
                    m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                    m_logger.LogError("Determining if device is associated with a network.", LogCat.DeviceCommunication);
                    throw new ApplicationException("Unable to determine if device is associated with a network.");
                }
            }
        }
       
        public bool DoesSSIDExist
        {
            get
            {
                try
                {
                    m_logger.LogInfo("Entering DoesSSIDExist.", LogCat.DeviceCommunication);
                    // As with the other flags, an accessor without a port yields
                    // ApplicationException rather than false.
                    CheckIfPortDefined();

                   
                    m_logger.LogInfo("Exiting DoesSSIDExist.", LogCat.DeviceCommunication);
                    return false;
                }
                catch (Exception exc)
                {
                    m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                    m_logger.LogError("Determining if device has a SSID.", LogCat.DeviceCommunication);
                    throw new ApplicationException("Unable to determine if SSID exists.");
                }
            }
        }
      
        public bool IsSSIDValid
        {
            get
            {
                try
                {
                    m_logger.LogInfo("Entering IsSSIDValid.", LogCat.DeviceCommunication);
                    CheckIfPortDefined();

                    m_logger.LogInfo("Exiting IsSSIDValid.", LogCat.DeviceCommunication);
                    return false;
                }
                catch (Exception exc)
                {
                    m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                    m_logger.LogError("Determining if SSID is valid.", LogCat.DeviceCommunication);
                    throw new ApplicationException("Unable to determine if device SSID is valid.");
                }
            }
        }

        /// <summary>
        /// Throws NotSupportedException on every call, before any logging or port check, so it
        /// fails even after Initialize.
        /// </summary>
        public ReturnStatusType ReLockPort()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Same unconditional NotSupportedException as ReLockPort, with no logging.
        /// </summary>
        public void ReleaseExclusiveLock()
        {
            throw new System.NotSupportedException();
        }

        public ReturnStatusType TurnOnRadio()
        {
            try
            {
                m_logger.LogInfo("Entering TurnOnRadio.", LogCat.DeviceCommunication);
                CheckIfPortDefined();

                m_logger.LogInfo("Exiting TurnOnRadio.", LogCat.DeviceCommunication);
                // SUCCESS is returned whenever a port is stored; nothing in this method reads the
                // radio state.
                return ReturnStatusType.SUCCESS;
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Exception turning on the radio.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to turn on radio.");
            }
        }
      
        public List<WiFiNetworkArchitecture> InitiateUndirectedScan()
        {
            try
            {
                m_logger.LogInfo("Entering InitiateUndirectedScan.", LogCat.DeviceCommunication);
                CheckIfPortDefined();


                m_logger.LogInfo("Exiting InitiateUndirectedScan.", LogCat.DeviceCommunication);
                // A new empty list is built on each call, so a caller that iterates the result
                // sees no networks and may modify it freely.
                return new List<WiFiNetworkArchitecture>();
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to initiate an undirected scan.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to initiate an undirected scan.");
            }
        }

        public List<WiFiNetworkArchitecture> InitiateDirectedScan(String SSID)
        {
            try
            {
                m_logger.LogInfo("Entering InitiateDirectedScan.", LogCat.DeviceCommunication);
                // The SSID argument is not read; the result is the same empty list as for the
                // undirected scan, even when SSID is null.
                CheckIfPortDefined();

                m_logger.LogInfo("Exiting InitiateDirectedScan.", LogCat.DeviceCommunication);
                return new List<WiFiNetworkArchitecture>();
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to initiate a directed scan.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to initiate a directed scan.");
            }
        }

        public Installer_NetworkPrinter GetDeviceNetworkAttributes()
        {
            try
            {
                m_logger.LogInfo("Entering GetDeviceNetworkAttributes.", LogCat.DeviceCommunication);
                CheckIfPortDefined();

                m_logger.LogInfo("Exiting GetDeviceNetworkAttributes.", LogCat.DeviceCommunication);
                // Returns a newly constructed Installer_NetworkPrinter holding whatever its
                // parameterless constructor sets.
                return new Installer_NetworkPrinter();
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to device IP address.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to get device IP address.");
            }
        }
        
        public ReturnStatusType AssociateWithANetwork(WiFiNetworkArchitecture accessPointCredentials)
        {
            try
            {
                m_logger.LogInfo("Entering AssociateWithANetwork.", LogCat.DeviceCommunication);
                // accessPointCredentials is not read, so even a null argument yields SUCCESS once
                // a port is stored.
                CheckIfPortDefined();

                m_logger.LogInfo("Exiting AssociateWithANetwork.", LogCat.DeviceCommunication);
                return ReturnStatusType.SUCCESS;
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to device IP address.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to get device IP address.");
            }
        }

        public List<WirelessVSACode> GetVSACodes()
        {
            try
            {
                m_logger.LogInfo("Entering GetVSACodes.", LogCat.DeviceCommunication);
                CheckIfPortDefined();

                m_logger.LogInfo("Exiting GetVSACodes.", LogCat.DeviceCommunication);
                // An empty code list is returned on each call that passes the port check.
                return new List<WirelessVSACode>();
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to device IP address.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to get device IP address.");
            }
        }
       
        public WiFiNetworkArchitecture GetCurrentWiFiNetwork()
        {
            try
            {
                m_logger.LogInfo("Entering GetCurrentWiFiNetwork.", LogCat.DeviceCommunication);
                CheckIfPortDefined();
                
                m_logger.LogInfo("Exiting GetCurrentWiFiNetwork.", LogCat.DeviceCommunication);
                // The new object carries the field defaults of WiFiNetworkArchitecture: an empty
                // SSID, for which IsSSIDHidden returns true, infrastructure mode, WPA_PSK
                // authentication, WPA authorization and AESOrTKIP encryption.
                return new WiFiNetworkArchitecture(m_logger);
            }
            catch (Exception exc)
            {
                m_logger.LogError("Exception caught:  " + exc.Message, LogCat.DeviceCommunication);
                m_logger.LogError("Trying to get current wifi network.", LogCat.DeviceCommunication);
                throw new ApplicationException("Unable to get current wifi network.");
            }
        }

        public ReturnStatusType InitializeWireless(string Port)
        {
            // Forwards to Initialize, so the wireless and generic entry points share one port
            // field and the same validation.
            return Initialize(Port);
        }

        /// <summary>
        /// Stores the device port used by the accessor.
        /// </summary>
        /// <param name="Port"></param>
        /// <returns>ReturnStatusType</returns>
        public ReturnStatusType Initialize(String Port)
        {
            // IsNullOrEmpty rejects only null and ""; a port of " " passes and is stored, after
            // which every port check succeeds.
            if (String.IsNullOrEmpty(Port) != true)
            {
                m_logger.LogInfo("Entering Initialize.", LogCat.DeviceCommunication);
                m_port = Port;
                
                m_logger.LogInfo("Exiting Initialize.", LogCat.DeviceCommunication);
                return ReturnStatusType.INITIALIZED;
            }
            else
            {
                m_logger.LogError("DataAccessor Initialize Failed.", LogCat.DeviceCommunication);
                // This is a plain Exception, unlike the ApplicationException used elsewhere, and
                // m_port keeps its previous value, so an earlier valid port stays in effect.
                throw new Exception("DataAccessor Not Initialized.  Port Value Must Be A Valid String.");
            }
        }
        
        //
        //Internal Class functions
        //
        private void CheckIfPortDefined()
        {
            // Each query and action member calls this first; it is the only check that Initialize
            // has run before use.
            if (String.IsNullOrEmpty(m_port) == true)
            {
                m_logger.LogError("Device port not defined.", LogCat.DeviceCommunication);
                throw new ApplicationException("Device port undefined.");
            }
        }
    }
}
