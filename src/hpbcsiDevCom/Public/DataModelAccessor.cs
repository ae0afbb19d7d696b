/*
 * Declares the contracts the accessor implements. IDataModel's Initialize supplies a port, and
 * IWirelessDataModel adds wireless queries and actions, which the accessor in this document
 * rejects until a port is set. IDataModelAccessorProvider hands out an IWirelessDataModel.
 */
namespace IXVEVO.DeviceCommunication.CSI
{
    using System;
    using System.Collections.Generic;
    using HP.CommonTypes.CSI;
    using HP.CommonTools.CSI;
    using IXVEVO.DeviceCommunication.CSI;


    public interface IDataModel
    {
        ReturnStatusType Initialize(String Port);
    }

    public interface IWirelessDataModel
    {
        bool DoesDeviceHaveWireless { get; }

        bool IsEthernetCableConnected { get; }

        bool IsDeviceAssociatedWithANetwork { get; }
        
        /// <summary>
        /// In the accessor shown this forwards to Initialize, so calling either one sets the port.
        /// </summary>
        ReturnStatusType InitializeWireless(String Port);

        ReturnStatusType ReLockPort();

        void ReleaseExclusiveLock();

        ReturnStatusType TurnOnRadio();

        List<WiFiNetworkArchitecture> InitiateUndirectedScan();

        List<WiFiNetworkArchitecture> InitiateDirectedScan(String SSID);

        Installer_NetworkPrinter GetDeviceNetworkAttributes();

        ReturnStatusType AssociateWithANetwork(WiFiNetworkArchitecture accessPointCredentials);
       
        List<WirelessVSACode> GetVSACodes();

        WiFiNetworkArchitecture GetCurrentWiFiNetwork();
    }

    public interface IDataModelAccessorProvider
    {
        IWirelessDataModel ResolveWirelessDataAccessor();
    }
}
