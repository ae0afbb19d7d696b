namespace IXVEVO.DeviceCommunication.CSI.Example
{
    using System;
    using System.Collections.Generic;
    using HP.CommonTools.CSI;
    using IXVEVO.CommonTools.CSI;
    using IXVEVO.InstallConfig.CSI;

    /// <summary>
    /// The installer's logger: writes the accessors' log lines to standard error.
    /// </summary>
    public class ConsoleLogger : ILogger
    {
        public void LogInfo(string message, int category)
        {
            Console.Error.WriteLine("INFO  [" + category + "] " + message);
        }

        public void LogError(string message, int category)
        {
            Console.Error.WriteLine("ERROR [" + category + "] " + message);
        }

        public void LogError(Exception exception, int category)
        {
            LogError(exception.ToString(), category);
        }
    }

    /// <summary>
    /// The installer's DI container: holds the data accessors under their class names.
    /// </summary>
    public class DIContainer : IDIContainer
    {
        private Dictionary<string, object> m_objects = new Dictionary<string, object>();

        public DIContainer(ILogger logger)
        {
            m_objects.Add(nameof(JCLWirelessDataModelAccessor), new JCLWirelessDataModelAccessor(logger));
            m_objects.Add(nameof(LEDMWirelessDataModelAccessor), new LEDMWirelessDataModelAccessor(logger));
        }

        public T Resolve<T>(string name)
        {
            return (T)m_objects[name];
        }
    }

    /// <summary>
    /// The installer configuration naming the communication object.
    /// </summary>
    public class InstallerConfig : IInstallerConfig
    {
        public InstallerConfig(string className)
        {
            CommunicationObjectInfo = new CommunicationObjectInfo { ClassName = className };
        }

        public CommunicationObjectInfo CommunicationObjectInfo { get; private set; }
    }
}
