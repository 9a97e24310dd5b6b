// Stand-in for WMI (System.Management), which Mono does not implement. It serves the class
// WmiMonitorListedSupportedSourceModes from the
// "monitor <instance name> <numerator>/<denominator> ..." lines of the machine file; any other
// class has no instances.
using System;
using System.Collections;
using System.Collections.Generic;
using SPMStubs;

namespace System.Management
{
    /// <summary>
    /// How to connect to WMI; this machine needs no options.
    /// </summary>
    public class ConnectionOptions
    {
    }

    /// <summary>
    /// The WMI namespace a query runs in.
    /// </summary>
    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    /// <summary>
    /// A WQL query: "select ... from Class".
    /// </summary>
    public class ObjectQuery
    {
        private string m_QueryString;

        public ObjectQuery(string queryString)
        {
            m_QueryString = queryString;
        }

        /// <summary>
        /// The class named after "from".
        /// </summary>
        internal string ClassName
        {
            get
            {
                string[] words = m_QueryString.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                int index = Array.FindIndex(words, word => String.Compare(word, "from", true) == 0);
                return (index >= 0 && index + 1 < words.Length) ? words[index + 1] : String.Empty;
            }
        }
    }

    /// <summary>
    /// Runs a query and gives the instances of its class.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private const string MONITOR_SOURCE_MODES = "WmiMonitorListedSupportedSourceModes";
        private ObjectQuery m_Query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            m_Query = query;
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection collection = new ManagementObjectCollection();
            if (String.Compare(m_Query.ClassName, MONITOR_SOURCE_MODES, true) == 0)
            {
                foreach (string[] words in MachineFile.Read("monitor"))
                {
                    collection.Add(CreateMonitor(words));
                }
            }
            return collection;
        }

        /// <summary>
        /// Nothing is held here to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// One monitor: its instance name and a source mode for each refresh rate fraction.
        /// </summary>
        private static ManagementObject CreateMonitor(string[] words)
        {
            ManagementObject monitor = new ManagementObject();
            ManagementBaseObject[] modes = new ManagementBaseObject[words.Length - 2];
            string[] rate = null;
            for (int i = 0; i < modes.Length; i++)
            {
                rate = words[i + 2].Split('/');
                modes[i] = new ManagementBaseObject();
                modes[i].SetPropertyValue("VerticalRefreshRateNumerator", uint.Parse(rate[0]));
                modes[i].SetPropertyValue("VerticalRefreshRateDenominator", uint.Parse(rate[1]));
            }
            monitor.SetPropertyValue("InstanceName", words[1]);
            monitor.SetPropertyValue("NumOfMonitorSourceModes", (ushort)modes.Length);
            monitor.SetPropertyValue("MonitorSourceModes", modes);
            return monitor;
        }
    }

    /// <summary>
    /// The instances a query gave.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private List<ManagementObject> m_Objects = new List<ManagementObject>();

        internal void Add(ManagementObject managementObject)
        {
            m_Objects.Add(managementObject);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Objects.GetEnumerator();
        }

        /// <summary>
        /// Nothing is held here to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An object with named properties.
    /// </summary>
    public class ManagementBaseObject
    {
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            return m_Properties[propertyName];
        }

        internal void SetPropertyValue(string propertyName, object propertyValue)
        {
            m_Properties[propertyName] = propertyValue;
        }
    }

    /// <summary>
    /// An instance of a WMI class.
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
    }
}
