/*
 * Gives every test its own temporary working directory, filled with a copy of the sample ticket
 * documents, and builds wireless accessors the same way the example caller does. The constructor
 * switches the process's current directory into that folder and copies sample_tickets into it.
 * Dispose switches back and deletes the folder along with everything the test wrote. Folder
 * arguments such as Tickets or USB001 are relative, so Read, Edit and CopyDevice act on the
 * current test's copy and work only between construction and Dispose.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using HP.CommonTools.CSI;
using IXVEVO.DeviceCommunication.CSI;
using IXVEVO.DeviceCommunication.CSI.Example;
using Xunit;

// Each test works in a working directory of its own, which is process wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WirelessDataModel.Tests
{
    /// <summary>
    /// Runs each test in a fresh working directory holding a copy of sample_tickets, joined as the example joins the library.
    /// </summary>
    public abstract class DeviceTest : IDisposable
    {
        protected const string Tickets = "sample_tickets";
        protected readonly ILogger Logger = new ConsoleLogger();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory in
        /// use before the switch below.
        /// </summary>
        private readonly string m_previousDirectory = Directory.GetCurrentDirectory();
        private readonly string m_workDirectory = Directory.CreateTempSubdirectory().FullName;

        protected DeviceTest()
        {
            Directory.SetCurrentDirectory(m_workDirectory);
            CopyDevice(Tickets);
        }

        /// Copies the sample device's documents into a folder of the working directory.
        protected static void CopyDevice(string folder)
        {
            string sample = AppContext.BaseDirectory;
            // Walks up from the build output folder until an ancestor holds sample_tickets. The
            // trailing slash is trimmed first because GetDirectoryName of a path ending in a
            // separator returns that same folder.
            while (!Directory.Exists(Path.Combine(sample, Tickets)))
            {
                sample = Path.GetDirectoryName(sample.TrimEnd('/'));
            }
            Directory.CreateDirectory(folder);
            foreach (string document in Directory.GetFiles(Path.Combine(sample, Tickets), "*.xml"))
            {
                // File.Copy without overwrite throws if the document already exists, so each
                // folder can be copied only once per test.
                File.Copy(document, Path.Combine(folder, Path.GetFileName(document)));
            }
        }

        protected IWirelessDataModel Resolve(string className = nameof(JCLWirelessDataModelAccessor))
        {
            // The class name picks the accessor through the key it is registered under in
            // DIContainer, as in the example caller.
            return new DataModelAccessorProvider(Logger, new DIContainer(Logger), new InstallerConfig(className)).ResolveWirelessDataAccessor();
        }

        protected IWirelessDataModel Initialized(string port = "HPDebugFile")
        {
            IWirelessDataModel wireless = Resolve();
            wireless.InitializeWireless(port);
            return wireless;
        }

        protected static T Read<T>(string folder = Tickets)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(folder, typeof(T).Name + ".xml")))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        protected static void Edit<T>(Action<T> change, string folder = Tickets)
        {
            T document = Read<T>(folder);
            change(document);
            // The whole document is rewritten, and File.Create truncates, so no old XML is left
            // after a shorter new one.
            using (FileStream stream = File.Create(Path.Combine(folder, typeof(T).Name + ".xml")))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, document);
            }
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_previousDirectory);
            Directory.Delete(m_workDirectory, true);
        }
    }
}
