/*
 * Serves IDeviceOperation by turning device enable and disable requests into DeviceManager calls.
 * The constructor reads the mainboard's subsystem ID once. The plain methods pass each device
 * through IsAtMainBoard, the General ones skip that test, and the two class methods share
 * EnableClass. Every public method catches any exception and returns false instead.
 */
using System;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMService
{
    /// <summary>
    /// Enables and disables devices for the user interface. Without "General" only devices on the
    /// mainboard are set, those whose id holds the mainboard's subsystem ID; with "General" any
    /// device is.
    /// </summary>
    public class DeviceOperation : IDeviceOperation
    {
        #region Private Members
        private string m_MBSubsysID = string.Empty;
        #endregion

        #region Constructor
        public DeviceOperation()
        {
            if (DeviceManager.GetMBSubsysIDVID(ref m_MBSubsysID) == false)
            {
                // Resets the ID when the lookup fails, so a partly set value cannot match devices;
                // with it empty, every mainboard-only call returns false.
                m_MBSubsysID = String.Empty;
            }
        }
        #endregion

        #region IDeviceOperation
        public bool EnableDeviceClass(Guid guidClass, bool devEnable)
        {
            return EnableClass(guidClass, devEnable, true);
        }

        public bool EnableDeviceClassGeneral(Guid guidClass, bool devEnable)
        {
            return EnableClass(guidClass, devEnable, false);
        }

        public bool EnableDevice(string deviceId, bool devEnable)
        {
            bool ret = false;
            try
            {
                // The && keeps off-board devices untouched: IsAtMainBoard is tested first, and
                // EnableDevice runs only when it holds.
                ret = IsAtMainBoard(deviceId) && DeviceManager.EnableDevice(deviceId, devEnable);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        public bool EnableDeviceGeneral(string deviceId, bool devEnable)
        {
            bool ret = false;
            try
            {
                ret = DeviceManager.EnableDevice(deviceId, devEnable);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        public bool ScanDevList()
        {
            bool ret = false;
            try
            {
                ret = DeviceManager.ScanDevices();
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Sets every device of the class, or only those on the mainboard; true when at least
        /// one was set.
        /// </summary>
        private bool EnableClass(Guid guidClass, bool devEnable, bool atMainBoardOnly)
        {
            bool ret = false;
            try
            {
                // An exception part-way through the loop makes the result false even if earlier
                // devices were already set.
                foreach (string deviceID in DeviceManager.GetClassDeviceIDs(ref guidClass))
                {
                    if ((!atMainBoardOnly || IsAtMainBoard(deviceID))
                        && DeviceManager.EnableDevice(deviceID, devEnable))
                    {
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        private bool IsAtMainBoard(string deviceID)
        {
            // The length test is needed because IndexOf with an empty string returns 0, which
            // would match every device. Example: the ID SUBSYS_12345678 matches
            // PCI\VEN_1234&DEV_5678&subsys_12345678&REV_01, since case is ignored.
            return m_MBSubsysID.Length > 0 && deviceID.IndexOf(m_MBSubsysID, StringComparison.OrdinalIgnoreCase) >= 0;
        }
        #endregion
    }
}
