// Stand-in for the device tree that SetupAPI gives on the real machine. It serves the
// "device <class guid> <device id> <parent device id or -> <1 enabled | 0 disabled>" lines of the
// machine file: the tree is read once and read again by a rescan, and enabling or disabling a
// device writes its flag back to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SPMStubs;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// Finds devices by setup class, by the mainboard's subsystem ID and by hardware ID, and
    /// enables or disables them.
    /// </summary>
    public class DeviceManager
    {
        #region Member Variables
        private const string DEVICE = "device";
        private const int WORD_CLASS = 1;
        private const int WORD_ID = 2;
        private const int WORD_PARENT = 3;
        private const int WORD_ENABLED = 4;
        private static readonly Regex m_SubsysPattern = new Regex("SUBSYS_[0-9A-F]{8}", RegexOptions.IgnoreCase);
        private static object m_SyncObject = new object();
        /// <summary>The device lines as last scanned, each split into its words</summary>
        private static List<string[]> m_Devices;
        #endregion

        private DeviceManager()
        {
        }

        #region Public Methods
        /// <summary>
        /// Gives the SUBSYS_xxxxxxxx part of the id of the System-class device that carries one.
        /// </summary>
        public static bool GetMBSubsysIDVID(ref string subsysID)
        {
            bool ret = false;
            Match match = null;
            foreach (string[] device in FindDevices(DeviceClassGuid.GUID_DEVCLASS_SYSTEM))
            {
                match = m_SubsysPattern.Match(device[WORD_ID]);
                if (!ret && match.Success)
                {
                    subsysID = match.Value;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// True when a device of the class has an id that holds the mainboard's subsystem ID.
        /// </summary>
        public static bool HasDeviceClassAtMB(ref Guid classGuid, string mbSubsysID)
        {
            bool ret = false;
            foreach (string[] device in FindDevices(classGuid))
            {
                ret = ret || Holds(device[WORD_ID], mbSubsysID);
            }
            return ret;
        }

        /// <summary>
        /// True when a device of the class hangs on a parent whose id holds the mainboard's
        /// subsystem ID; gives that parent's id.
        /// </summary>
        public static bool GetDevAtMainBoardByParent(ref Guid classGuid, string mbSubsysID, ref string parentDeviceID)
        {
            bool ret = false;
            foreach (string[] device in FindDevices(classGuid))
            {
                if (!ret && Holds(device[WORD_PARENT], mbSubsysID))
                {
                    parentDeviceID = device[WORD_PARENT];
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives the id of the device of the class whose id starts with name\ and holds the
        /// vendor and product IDs (VEN_vvvv&amp;DEV_pppp, or VID_vvvv&amp;PID_pppp for USB);
        /// null when there is none.
        /// </summary>
        public static string GetDeviceID(ref Guid classGuid, string name, int vid, int pid)
        {
            string deviceID = null;
            string format = (String.Compare(name, "USB", true) == 0) ? "VID_{0:X4}&PID_{1:X4}" : "VEN_{0:X4}&DEV_{1:X4}";
            string ids = String.Format(format, vid, pid);
            foreach (string[] device in FindDevices(classGuid))
            {
                if (deviceID == null
                    && device[WORD_ID].StartsWith(name + "\\", StringComparison.OrdinalIgnoreCase)
                    && Holds(device[WORD_ID], ids))
                {
                    deviceID = device[WORD_ID];
                }
            }
            return deviceID;
        }

        /// <summary>
        /// The ids of every device of the class.
        /// </summary>
        public static List<string> GetClassDeviceIDs(ref Guid classGuid)
        {
            List<string> list = new List<string>();
            foreach (string[] device in FindDevices(classGuid))
            {
                list.Add(device[WORD_ID]);
            }
            return list;
        }

        /// <summary>
        /// Enables or disables the device with that id; false when there is no such device.
        /// </summary>
        public static bool EnableDevice(string deviceID, bool enable)
        {
            bool ret = false;
            lock (m_SyncObject)
            {
                string flag = enable ? "1" : "0";
                foreach (string[] device in Devices)
                {
                    if (String.Compare(device[WORD_ID], deviceID, true) == 0)
                    {
                        device[WORD_ENABLED] = flag;
                        ret = true;
                    }
                }
                if (ret)
                {
                    string[] lines = MachineFile.ReadAllLines();
                    string[] words = null;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        words = MachineFile.Split(lines[i], DEVICE);
                        if (words != null && words.Length > WORD_ENABLED && String.Compare(words[WORD_ID], deviceID, true) == 0)
                        {
                            words[WORD_ENABLED] = flag;
                            lines[i] = String.Join(" ", words);
                        }
                    }
                    File.WriteAllLines(MachineFile.Path, lines);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the device tree again.
        /// </summary>
        public static bool ScanDevices()
        {
            lock (m_SyncObject)
            {
                m_Devices = null;
            }
            return Devices != null;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// The device tree, read on first use.
        /// </summary>
        private static List<string[]> Devices
        {
            get
            {
                lock (m_SyncObject)
                {
                    if (m_Devices == null)
                    {
                        m_Devices = MachineFile.Read(DEVICE).FindAll(device => device.Length > WORD_ENABLED);
                    }
                    return m_Devices;
                }
            }
        }

        private static List<string[]> FindDevices(Guid classGuid)
        {
            return Devices.FindAll(device => new Guid(device[WORD_CLASS]) == classGuid);
        }

        private static bool Holds(string deviceID, string part)
        {
            return deviceID.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        #endregion
    }
}
