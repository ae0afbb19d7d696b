// Stand-in for the HPXML device library's object managers (Com.HP.HPXML, Com.HP.HPXML.DD.LEDMObjects).
// The device behind it is not rebuilt: it is a set of XML documents, one per class, as XmlSerializer writes
// them, named after the class (IoMgmt.xml, WifiNetworks.xml, ...). CONNECTION_TICKET reads and writes them
// in TestFileLocation; CONNECTION_USBBULK in the folder named after the port (DeviceAddress less "[key]");
// CONNECTION_TCP with HTTP GET and PUT at http://DeviceAddress:DevicePort/.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;

namespace Com.HP.HPXML
{
    public class XmlObjectManager
    {
        public enum ConnectionType
        {
            CONNECTION_TCP,
            CONNECTION_USBBULK,
            CONNECTION_TICKET
        }
    }
}

namespace Com.HP.HPXML.DD.LEDMObjects
{
    public class LedmXmlObjectManager : XmlObjectManager
    {
        // The device's record of the exclusive USB lock: "key expiry-ticks".
        private const string LockDocument = "ExclusiveUSBLock";

        public ConnectionType DeviceConnectionType { get; set; }
        public string DeviceAddress { get; set; }
        public string DevicePort { get; set; }
        public string TestFileLocation { get; set; }
        public int ConnectionPollingInterval { get; set; }
        public int ConnectionTimeout { get; set; } = 30000;
        public bool InitiateLogging { get; set; }

        /// Status of the last exchange with the device
        public int CurrentResponseCode { get; private set; }
        public string CurrentResponseCodeMessage { get; private set; }

        /// Loads each named class from the device's document of that name; a missing document gives null.
        public Hashtable GetMultipleTreeObjects(ArrayList classNames)
        {
            Hashtable objects = new Hashtable();
            foreach (string className in classNames)
            {
                Type type = GetType().Assembly.GetTypes().First(t => t.Name == className);
                objects[className] = GetTreeObject(type);
            }
            return objects;
        }

        /// Granted unless another key holds the lock and its seconds have not run out.
        public bool SetExclusiveUSBLock(string key, ulong seconds)
        {
            string folder = DeviceFolder(DeviceAddress);
            string[] held = ReadLock(folder);
            if (!Directory.Exists(folder) || (held != null && held[0] != key && DateTime.UtcNow.Ticks < long.Parse(held[1])))
            {
                return false;
            }
            File.WriteAllText(Path.Combine(folder, LockDocument), key + " " + DateTime.UtcNow.AddSeconds(seconds).Ticks);
            return true;
        }

        /// Released only for the key that holds the lock.
        public bool ReleaseExclusiveUSBLock(string port, string key)
        {
            string folder = DeviceFolder(port);
            string[] held = ReadLock(folder);
            if (held == null || held[0] != key)
            {
                return false;
            }
            File.Delete(Path.Combine(folder, LockDocument));
            return true;
        }

        internal object GetTreeObject(Type type)
        {
            byte[] document = null;
            if (DeviceConnectionType == ConnectionType.CONNECTION_TCP)
            {
                using (HttpClient client = NewClient())
                using (HttpResponseMessage response = client.GetAsync(DocumentUrl(type.Name)).Result)
                {
                    SetResponse((int)response.StatusCode, response.ReasonPhrase);
                    if (response.IsSuccessStatusCode)
                    {
                        document = response.Content.ReadAsByteArrayAsync().Result;
                    }
                }
            }
            else
            {
                string path = DocumentPath(type.Name);
                if (File.Exists(path))
                {
                    document = File.ReadAllBytes(path);
                    SetResponse(200, "OK");
                }
                else
                {
                    SetResponse(404, "Not Found");
                }
            }
            return document == null ? null : new XmlSerializer(type).Deserialize(new MemoryStream(document));
        }

        internal bool PutTreeObject(object treeObject)
        {
            MemoryStream document = new MemoryStream();
            new XmlSerializer(treeObject.GetType()).Serialize(document, treeObject);
            string name = treeObject.GetType().Name;
            if (DeviceConnectionType == ConnectionType.CONNECTION_TCP)
            {
                using (HttpClient client = NewClient())
                using (HttpResponseMessage response = client.PutAsync(DocumentUrl(name), new ByteArrayContent(document.ToArray())).Result)
                {
                    SetResponse((int)response.StatusCode, response.ReasonPhrase);
                }
            }
            else
            {
                try
                {
                    File.WriteAllBytes(DocumentPath(name), document.ToArray());
                    SetResponse(200, "OK");
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    SetResponse(500, e.Message);
                }
            }
            return CurrentResponseCode == 200;
        }

        private void SetResponse(int code, string message)
        {
            CurrentResponseCode = code;
            CurrentResponseCodeMessage = message;
        }

        private HttpClient NewClient()
        {
            return new HttpClient { Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout) };
        }

        private string DocumentUrl(string name)
        {
            return string.Format("http://{0}:{1}/{2}.xml", DeviceAddress, DevicePort, name);
        }

        private string DocumentPath(string name)
        {
            string folder = DeviceConnectionType == ConnectionType.CONNECTION_TICKET ? TestFileLocation : DeviceFolder(DeviceAddress);
            return Path.Combine(folder, name + ".xml");
        }

        /// The USB device is the folder named after the port, less the "[key]" appended once the lock is held.
        private static string DeviceFolder(string port)
        {
            int keyStart = port.IndexOf('[');
            return keyStart < 0 ? port : port.Substring(0, keyStart);
        }

        private static string[] ReadLock(string folder)
        {
            string path = Path.Combine(folder, LockDocument);
            return File.Exists(path) ? File.ReadAllText(path).Split(' ') : null;
        }
    }

    /// Dynamic IO configuration of the device
    public class hpLedmIoConfigDyn
    {
        public bool Ipv4Enabled { get; set; }
        public string Ipv4Address { get; set; }
        public bool Ipv6Enabled { get; set; }
        public string Ipv6PreferredIpAddress { get; set; }
        public string CurrentHostname { get; set; }
    }
}
