using IXVEVO.CommonTools.CSI;
using HP.CommonTools.CSI;
using IXVEVO.InstallConfig.CSI;

namespace IXVEVO.DeviceCommunication.CSI
{
    #region DataModelAccessorProvider

    /// <summary>
    /// This class implements the IDataModelAccessorProvider interface. It is the device specific
    /// data accessor provider.
    /// </summary>
    /// <remarks>This class assumes a specific constructor signature
    /// that accepts three parameters that it is expecting to be registered in the
    /// DI container. This allows the injection of the logger, the DI container and
    /// the installer configuration.</remarks>
    public class DataModelAccessorProvider : IDataModelAccessorProvider
    {
        #region Class Members

        /// <summary>
        /// Logger object reference for our class
        /// </summary>
        protected ILogger m_logger;

        /// <summary>
        /// DI container reference - this is used to resolve the
        /// data model named in the installer configuration
        /// </summary>
        private IDIContainer m_diContainer;

        /// <summary>
        /// Installer configuration instance that contains the
        /// communication object information
        /// </summary>
        private IInstallerConfig m_installerConfig;

        /// <summary>
        /// String var to hold the class name
        /// </summary>
        protected string m_className = string.Empty;

        #endregion Class Members

        #region Constructors

        /// <summary>
        /// The logger is used at once, so a null logger fails here. The container and configuration
        /// are only stored; they are first used in ResolveWirelessDataAccessor.
        /// </summary>
        public DataModelAccessorProvider(ILogger logger, IDIContainer diContainer, IInstallerConfig installerConfig)
        {
            m_logger = logger;
            m_logger.LogInfo("Entry.", LogCat.INITIALIZATION);
            // GetType() gives the runtime type, so a derived provider records its own class name.
            m_className = GetType().Name;

            m_diContainer = diContainer;
            m_installerConfig = installerConfig;
        }

        #endregion Constructors

        #region IDataModelAccessorProvider implementation

        /// <summary>
        /// This method resolves the device specific object model to be used by
        /// this data accessor provider.
        /// </summary>
        public IWirelessDataModel ResolveWirelessDataAccessor()
        {
            IWirelessDataModel wConfigModel = null;

            try
            {
                m_logger.LogInfo("Entering ResolveWirelessDataAccessor.", LogCat.COMMUNICATION);

                // An empty or null class name is refused before the container is asked. The throw
                // lands in the catch below, so the caller gets the same exception as for a name
                // the container cannot resolve.
                if (!string.IsNullOrEmpty(m_installerConfig.CommunicationObjectInfo.ClassName))
                {
                    wConfigModel = m_diContainer.Resolve<IWirelessDataModel>(m_installerConfig.CommunicationObjectInfo.ClassName);
                    m_logger.LogInfo("Exiting ResolveWirelessDataAccessor.", LogCat.COMMUNICATION);
                }
                else
                {
                    throw new System.Exception("Undefined CommunicationModel classname.");
                }
            }
            catch (System.Exception ex)
            {
                m_logger.LogError("Exception caught:  " + ex.Message, LogCat.COMMUNICATION);
                m_logger.LogError("Obtaining data accessor from InstallerConfig.xml file.", LogCat.COMMUNICATION);
                // Every failure leaves as an ApplicationException with this fixed text, including
                // the throw above. The cause survives only in the two log lines.
                throw new System.ApplicationException("Unable to Resolve Data Accessor.");
            }

            // Reached only after a successful resolve, so this is null only if the container
            // returns null.
            return wConfigModel;
        }

        #endregion IDataModelAccessorProvider implementation
    }
    #endregion DataModelAccessorProvider
}
