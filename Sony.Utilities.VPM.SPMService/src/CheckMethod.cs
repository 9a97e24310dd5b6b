/*
 * Filters a function's command families down to those whose configured hardware and settings
 * checks all pass on this machine. CheckFunction walks the families, CheckCommandFamily runs one
 * family's checks in order until one fails, and DoCheck sends each check by its numeric flag to a
 * method that parses the check's string parameters and queries WMI, the registry or helper
 * classes. The motherboard subsystem ID read once in the constructor is shared by the device
 * checks, and a string some checks fill in is copied onto every command of a passing family. The
 * file also declares a WCF contract and Win32 security interop types.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.ServiceModel;

using Microsoft.Win32;
using System.Management;


using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMService
{
    /// <summary>
    /// Each check method takes string parameters from a CheckItem and turns any parse or query
    /// exception into a failed check, except the registry check, where an exception leaves the
    /// check passing.
    /// </summary>
    public class CheckMethod
    {
        #region Member Variables
        /// <summary>
        /// Values matched against CheckItem.CheckFlag in DoCheck; a flag outside 1 to 8 fails the
        /// check.
        /// </summary>
        private const int CHECK_FLAG_COLOR_QUALITY = 1;
        private const int CHECK_FLAG_REFRESH_RATE = 2;
        private const int CHECK_FLAG_POWERSAVING = 3;
        private const int CHECK_FLAG_DEVICE_CLASS = 4;
        private const int CHECK_FLAG_PARENT = 5;        
        private const int CHECK_FLAG_PNPID = 6;
        private const int CHECK_FLAG_REGHKLMNOTPRESENCE = 7;
        private const int CHECK_FLAG_REFRESH_RATE_SPECIAL = 8;

        /// <summary>
        /// Tolerance in whole hertz: a target of 60 accepts any truncated mode rate from 59 to 61.
        /// </summary>
        private const int REFRESH_RATE_DEVIATION = 1;

        /// <summary>
        /// Base 16, so a PnP parameter such as "1A2B" parses to 6699.
        /// </summary>
        private const int PNPID_RADIX = 16;
        #endregion

        #region Private Members
        /// <summary>
        /// Read by the device class, parent and PnP ID checks to limit matches to motherboard
        /// devices; left empty when the constructor's read fails.
        /// </summary>
        private string m_MBSubsysID = string.Empty;
        #endregion

        #region Constructor/Destructor
        public CheckMethod()
        {
            // マザーボードのSubsysIDおよびVIDを読み込む。
            if (DeviceManager.GetMBSubsysIDVID(ref m_MBSubsysID) == false)
            {
                // Resets the field after a failed read so that it does not keep whatever the call
                // left in it.
                m_MBSubsysID = String.Empty;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Removes from funcBase every family that fails, so the caller's list is changed in place,
        /// and reports whether any family is left.
        /// </summary>
        public bool CheckFunction(FunctionBase funcBase)
        {
            bool retOk = true;

            // Walks backwards so that RemoveAt only shifts entries that have already been visited.
            for (int i = funcBase.CmdFamilyList.Count - 1; i >= 0; --i )
            {
                if (!this.CheckCommandFamily(funcBase.CmdFamilyList[i]))
                {
                    funcBase.CmdFamilyList.RemoveAt(i);
                }
            }

            // An empty list, whether it started empty or every family failed, makes the whole
            // function fail.
            if (0 == funcBase.CmdFamilyList.Count)
            {
                retOk = false;
            }
            return retOk;
        }
        #endregion

        /// <summary>
        /// All checks must pass; an empty CheckList passes. Checks share one spec string, so when
        /// several write it, the last writer's value wins.
        /// </summary>
        private bool CheckCommandFamily(CommandFamily cmdFamily)
        {
            bool retOk = true;
            string stringSpecInfo = String.Empty;

            foreach (CheckItem it in cmdFamily.CheckList)
            {
                // Stops at the first failure, so later checks, and any spec info they would write,
                // are skipped.
                if (!this.DoCheck(it, ref stringSpecInfo))
                {
                    retOk = false;
                    break;
                }
            }

            //Specだったら、対象ファミリーのコマンドに対して、Specを設置する
            if (retOk && (stringSpecInfo.Length > 0))
            {
                // Runs only when all checks passed and at least one of them produced a non-empty
                // value.
                foreach (CommandInfo it in cmdFamily.CmdList)
                {
                    it.SpecInfo = stringSpecInfo;
                }
            }
            return retOk;
        }

        #region CheckMethod
        /// <summary>
        /// The shared spec string is passed through so the parent and PnP ID checks can fill it in.
        /// </summary>
        private bool DoCheck(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = true;

            switch (checkItem.CheckFlag)
            {
                case CHECK_FLAG_COLOR_QUALITY:
                    retOk = this.CheckColorQuality(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_REFRESH_RATE:
                    retOk = this.CheckRefreshRate(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_POWERSAVING:
                    retOk = this.CheckPowerSaving(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_DEVICE_CLASS:
                    retOk = this.CheckDeviceClass(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_PARENT:
                    retOk = this.CheckParent(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_PNPID:
                    retOk = this.CheckPnpID(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_REGHKLMNOTPRESENCE:
                    retOk = this.CheckRegHKLMNotExisted(checkItem, ref stringSpecInfo);
                    break;

                case CHECK_FLAG_REFRESH_RATE_SPECIAL:
                    retOk = this.CheckRefreshRateSpecial(checkItem, ref stringSpecInfo);
                    break;

                // An unknown flag fails the check, which removes its family in CheckFunction.
                default:
                    retOk = false;
                    break;

            }
            return retOk;
        }

        /// <summary>
        /// Param1 and Param2 are parsed as integers, the low and high quality bounds; non-numeric
        /// text fails the check.
        /// </summary>
        private bool CheckColorQuality(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            try
            {
                int lowQuality = int.Parse(checkItem.Param1);
                int highQuality = int.Parse(checkItem.Param2);

                retOk = GdiAPIStaticWrapper.CheckColorQuality(lowQuality, highQuality);
            }
            catch
            {
                retOk = false;
            }

            return retOk;
        }

        /// <summary>
        /// Param1 is the rate to be set and Param2 the rate to be supported; both must appear among
        /// the source modes of the first display that passes the name filter.
        /// </summary>
        private bool CheckRefreshRate(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            ManagementObjectSearcher oObjectSearcher = null;
            ManagementObjectCollection oObjectCollection = null;
            try
            {
                int refreshRateSet = int.Parse(checkItem.Param1);
                int refreshRateSupported = int.Parse(checkItem.Param2);

                ConnectionOptions oConnection = new ConnectionOptions();

                // Queries the local root\wmi namespace for the monitor source mode lists.
                ManagementScope oManagementScope = new ManagementScope(@"\\localhost\root\wmi", oConnection);
                ObjectQuery oQuery = new ObjectQuery("select InstanceName, NumOfMonitorSourceModes, MonitorSourceModes from WmiMonitorListedSupportedSourceModes");
                oObjectSearcher = new ManagementObjectSearcher(oManagementScope, oQuery);
                oObjectCollection = oObjectSearcher.Get();

                bool matchGet = false;
                bool matchSet = false;
                foreach (ManagementObject oReturn in oObjectCollection)
                {                    
                    // 関係ないDisplay情報は除外 //
                    // No. | Device ID | Device Description|
                    // 1.	Device\MS_NDISWANBH
                    // 2.	DISPLAY\SNY0888\5&32B56E54&0&UID33024
                    bool isMatch = false;
                    // A missing InstanceName throws here, and the catch fails the check.
                    string displayDeviceID = oReturn["InstanceName"].ToString();
                    if (!String.IsNullOrEmpty(displayDeviceID))
                    {
                        // go on with unknown & mirror driver devices //
                        if (displayDeviceID.Contains("MS_") == true)
                        {
                            // "MS_" names are accepted without any further test.
                            isMatch = true;
                        }
                        else
                        {
                            // go on with Sony's & NVIDIA's Display devices //
                            if (displayDeviceID.Contains("SNY") == true)
                            {     
                                // because N217DXT1R127900_P1 and N217DXT1R127900_P2 has the same define,                                             
                                // so need the filter to pick out GPU driver device
                                if (displayDeviceID.Contains("FA") == true)
                                {
                                    // A name containing "SNY" is accepted only if it also contains
                                    // "FA"; otherwise it falls to the next result without testing
                                    // for "NVD".
                                    isMatch = true;
                                }
                            } 
                            else
                            {
                                if (displayDeviceID.Contains("NVD") == true)
                                {
                                    isMatch = true;
                                }
                            }
                        }
                    }
                    
                    // Names that match none of the filters are skipped, and the loop goes on to
                    // the next result.
                    if (isMatch == false)
                    {
                        continue;
                    }

                    // for GPU Driver XP device //
                    Int16 iModeCount2 = System.Convert.ToInt16(oReturn["NumOfMonitorSourceModes"]);
                    // The loop runs to NumOfMonitorSourceModes, so a count larger than the returned
                    // array throws and fails the check.
                    ManagementBaseObject[] moReturn2 = (ManagementBaseObject[])(oReturn["MonitorSourceModes"]);

                    // matchGet and matchSet are never reset inside the loop, so two different
                    // modes can meet the two targets between them.
                    for (int i = 0; i < iModeCount2; i++)
                    {
                        // A zero denominator throws on the division below, and the catch fails the
                        // check.
                        Int64 iRefreshRate2DEN = System.Convert.ToInt64(moReturn2[i].GetPropertyValue("VerticalRefreshRateDenominator"));
                        Int64 iRefreshRate2NUM = System.Convert.ToInt64(moReturn2[i].GetPropertyValue("VerticalRefreshRateNumerator"));
                        // Integer division truncates, e.g. 60000 / 1001 gives 59, which is within
                        // the deviation of a 60 target.
                        Int64 iRefreshRate2 = iRefreshRate2NUM / iRefreshRate2DEN;

                        if (Math.Abs(iRefreshRate2 - refreshRateSupported) <= REFRESH_RATE_DEVIATION)
                        {
                            matchGet = true;
                        }

                        if (Math.Abs(iRefreshRate2 - refreshRateSet) <= REFRESH_RATE_DEVIATION)
                        {
                            matchSet = true;
                        }

                        retOk = (matchGet && matchSet);
                        if (retOk)
                        {
                            break;
                        }
                    }

                    // Only the first display that passes the filter is examined; if none pass, the
                    // result stays false.
                    break;
                }
            }
            catch
            {
                retOk = false;
            }
            finally
            {
                // The WMI results are released on every path.
                if (oObjectCollection != null)
                {
                    oObjectCollection.Dispose();
                }
                if (oObjectSearcher != null)
                {
                    oObjectSearcher.Dispose();
                }
            }

            return retOk;
        }

        /// <summary>
        /// Passes in every case and writes no spec info.
        /// </summary>
        private bool CheckRefreshRateSpecial(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = true;

            return retOk;
        }

        /// <summary>
        /// Param1 is parsed as an unsigned number and cast to the device type; call type 0 is used.
        /// The check passes only when the call succeeds and reports a value of 1.
        /// </summary>
        private bool CheckPowerSaving(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            try
            {
                SnyUtilsSingleton snySingle = SnyUtilsSingleton.Instance;
                // A null singleton leaves the result false.
                if (snySingle != null)
                {
                    Sony.Utilities.SSL.SuPSDevTypeEnum devType = (Sony.Utilities.SSL.SuPSDevTypeEnum)uint.Parse(checkItem.Param1);
                    Sony.Utilities.SSL.SuPSCallTypeEnum callType = (Sony.Utilities.SSL.SuPSCallTypeEnum)0;
                    uint powerSaving = 0;

                    bool ucResult = snySingle.SuCallPowerSaving(devType, callType, ref powerSaving);

                    if (ucResult)
                    {
                        retOk = (powerSaving==1);
                    }
                }
            }
            catch
            {
                retOk = false;
            }

            return retOk;
        }

        /// <summary>
        /// Param1 must be GUID text; malformed text throws and fails the check. The class is looked
        /// up among the devices for the stored motherboard ID.
        /// </summary>
        private bool CheckDeviceClass(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            try
            {
                Guid guidFilter = new Guid(checkItem.Param1);
                retOk = DeviceManager.HasDeviceClassAtMB(ref guidFilter, m_MBSubsysID);
            }
            catch 
            {
                retOk = false;
            }
            

            return retOk;
        }

        /// <summary>
        /// Same GUID parameter as the device class check; on success the parent device ID becomes
        /// the family's spec info.
        /// </summary>
        private bool CheckParent(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            try
            {
                Guid guidFilter = new Guid(checkItem.Param1);
                string parentDeviceID = String.Empty;
                retOk = DeviceManager.GetDevAtMainBoardByParent(ref guidFilter, m_MBSubsysID, ref parentDeviceID);

                if(retOk)
                {
                    // Written only on success, so a failed lookup leaves any earlier check's value
                    // in place.
                    stringSpecInfo = parentDeviceID;
                }
            }
            catch
            {
                retOk = false;
            }
            

            return retOk;
        }

        /// <summary>
        /// Param1 is a name, Param2 and Param3 are hexadecimal vendor and product IDs, and Param4
        /// is a class GUID.
        /// </summary>
        private bool CheckPnpID(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = false;
            try
            {
                string name = checkItem.Param1;
                int vid = System.Convert.ToInt32(checkItem.Param2, PNPID_RADIX);
                int pid = System.Convert.ToInt32(checkItem.Param3, PNPID_RADIX);
                Guid guid = new Guid(checkItem.Param4);

                string strHWHardwareID = DeviceManager.GetDeviceID(ref guid, name, vid, pid);
                // The returned hardware ID must contain the motherboard subsystem ID; the matched
                // ID is then handed back as spec info.
                if (strHWHardwareID.Contains(m_MBSubsysID))
                {
                    stringSpecInfo = strHWHardwareID;
                    retOk = true;
                }
            }
            catch
            {
                retOk = false;
            }
            
            return retOk;
        }

        /// <summary>
        /// Passes unless the HKLM value named by Param2 under the key path in Param1 exists and
        /// equals the unsigned number in Param3.
        /// </summary>
        private bool CheckRegHKLMNotExisted(CheckItem checkItem, ref string stringSpecInfo)
        {
            bool retOk = true;
            RegistryKey key = null;

            try
            {
                string regPath = checkItem.Param1;
                string regItem = checkItem.Param2;
                // A bad Param3 throws before the key is opened, and the empty catch leaves the
                // result true.
                uint value = uint.Parse(checkItem.Param3);

                key = Registry.LocalMachine.OpenSubKey(regPath);
                // A missing key or value counts as not present, so the check passes.
                if (key != null)
                {
                    object obj = key.GetValue(regItem);
                    if (obj != null)
                    {
                        // A stored value that does not parse as an unsigned number throws into the
                        // empty catch, so the check passes.
                        if (uint.Parse(obj.ToString()) == value)
                        {
                            retOk = false;
                        }
                    }
                }
            }
            catch
            {
                // NG
            }
            finally
            {
                // Closes the key on every path, including after an exception.
                if (key != null)
                {
                    key.Close();
                }
            }

            return retOk;
        }

        #endregion
    }

    #region Interface IDeviceOperation
    /// <summary>
    /// WCF service contract; every operation returns a bool and takes either a device class GUID or
    /// a device ID string, plus the state to apply.
    /// </summary>
    [ServiceContract(Namespace = "http://Sony.Utilities.VPM.SPMService")]
    interface IDeviceOperation
    {
        [OperationContract]
        bool EnableDeviceClass(System.Guid guidClass, bool devEnable);

        [OperationContract]
        bool EnableDeviceClassGeneral(System.Guid guidClass, bool devEnable);

        [OperationContract]
        bool EnableDevice(string deviceId, bool devEnable);

        [OperationContract]
        bool EnableDeviceGeneral(string deviceId, bool devEnable);

        [OperationContract]
        bool ScanDevList();
    }
    #endregion

    #region AccessToken
    /// <summary>
    /// Win32 access mask bits. The STANDARD_RIGHTS_READ, WRITE and EXECUTE members all equal
    /// READ_CONTROL, so they are aliases of one value.
    /// </summary>
    [Flags]
    public enum DirectoryAccessType : uint
    {
        DELETE = 0x10000,
        READ_CONTROL = 0x20000,
        WRITE_DAC = 0x40000,
        WRITE_OWNER = 0x80000,
        SYNCHRONIZE = 0x100000,
        STANDARD_RIGHTS_REQUIRED = 0xF0000,
        STANDARD_RIGHTS_READ = 0x00020000,
        STANDARD_RIGHTS_WRITE = 0x00020000,
        STANDARD_RIGHTS_EXECUTE = 0x00020000,
        STANDARD_RIGHTS_ALL = 0x001F0000,
        SPECIFIC_RIGHTS_ALL = 0x0000FFFF,
        ACCESS_SYSTEM_SECURITY = 0x01000000,
        MAXIMUM_ALLOWED = 0x02000000,
        GENERIC_READ = 0x80000000,
        GENERIC_WRITE = 0x40000000,
        GENERIC_EXECUTE = 0x20000000,
        GENERIC_ALL = 0x10000000,
        FILE_LIST_DIRECTORY = 0x00000001,
        FILE_ADD_FILE = 0x00000002,
        FILE_ADD_SUBDIRECTORY = 0x00000004,
        FILE_READ_EA = 0x00000008,
        FILE_WRITE_EA = 0x00000010,
        FILE_TRAVERSE = 0x00000020,
        FILE_DELETE_CHILD = 0x00000040,
        FILE_READ_ATTRIBUTES = 0x00000080,
        FILE_WRITE_ATTRIBUTES = 0x00000100,
        /// <summary>
        /// Works out to 0xF0000 | 0x100000 | 0x1FF = 0x1F01FF.
        /// </summary>
        FILE_ALL_ACCESS =
            STANDARD_RIGHTS_REQUIRED | SYNCHRONIZE | 0x1FF,
        /// <summary>
        /// Works out to 0x20000 | 0x1 | 0x80 | 0x8 | 0x100000 = 0x120089.
        /// </summary>
        FILE_GENERIC_READ =
            STANDARD_RIGHTS_READ | FILE_LIST_DIRECTORY | FILE_READ_ATTRIBUTES | FILE_READ_EA | SYNCHRONIZE,
        FILE_GENERIC_WRITE =
            STANDARD_RIGHTS_WRITE | FILE_WRITE_ATTRIBUTES | FILE_WRITE_EA | FILE_ADD_FILE | FILE_ADD_SUBDIRECTORY | SYNCHRONIZE,
        FILE_GENERIC_EXECUTE =
            STANDARD_RIGHTS_EXECUTE | FILE_READ_ATTRIBUTES | FILE_TRAVERSE | SYNCHRONIZE,

    }
    /// <summary>
    /// Values are numbered implicitly from 0, so reordering members changes the numbers passed to
    /// native code.
    /// </summary>
    internal enum SE_OBJECT_TYPE : uint
    {
        SE_UNKNOWN_OBJECT_TYPE = 0,
        SE_FILE_OBJECT,
        SE_SERVICE,
        SE_PRINTER,
        SE_REGISTRY_KEY,
        SE_LMSHARE,
        SE_KERNEL_OBJECT,
        SE_WINDOW_OBJECT,
        SE_DS_OBJECT,
        SE_DS_OBJECT_ALL,
        SE_PROVIDER_DEFINED_OBJECT,
        SE_WMIGUID_OBJECT,
        SE_REGISTRY_WOW64_32KEY
    }
    /// <summary>
    /// Implicit numbering from 0, as above, so the order of members must stay fixed.
    /// </summary>
    internal enum ACCESS_MODE : uint
    {
        NOT_USED_ACCESS = 0,
        GRANT_ACCESS,
        SET_ACCESS,
        DENY_ACCESS,
        REVOKE_ACCESS,
        SET_AUDIT_SUCCESS,
        SET_AUDIT_FAILURE
    }
    /// <summary>
    /// Sequential layout keeps the field order used when the struct is marshaled, so fields must
    /// not be reordered.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct EXPLICIT_ACCESS
    {
        public DirectoryAccessType grfAccessPermissions;
        public ACCESS_MODE grfAccessMode;
        /// <summary>
        /// Inheritance flags are kept as a raw unsigned value; this file defines no named constants
        /// for them.
        /// </summary>
        public uint grfInheritance;
        public TRUSTEE Trustee;
    }
    /// <summary>
    /// Sequential layout, as above; the pointer fields take the platform's pointer size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TRUSTEE
    {
        public IntPtr pMultipleTrustee;
        public MULTIPLE_TRUSTEE_OPERATION MultipleTrusteeOperation;
        public TRUSTEE_FORM TrusteeForm;
        public TRUSTEE_TYPE TrusteeType;
        /// <summary>
        /// What this pointer refers to is set by TrusteeForm, for example a SID when the form is
        /// TRUSTEE_IS_SID.
        /// </summary>
        public IntPtr ptstrName;
    }
    internal enum MULTIPLE_TRUSTEE_OPERATION : uint
    {
        NO_MULTIPLE_TRUSTEE = 0,
        TRUSTEE_IS_IMPERSONATE
    }
    /// <summary>
    /// Implicit numbering from 0, so TRUSTEE_IS_SID is 0 and the order of members must stay.
    /// </summary>
    internal enum TRUSTEE_FORM : uint
    {
        TRUSTEE_IS_SID = 0,
        TRUSTEE_IS_NAME,
        TRUSTEE_BAD_FORM,
        TRUSTEE_IS_OBJECTS_AND_SID,
        TRUSTEE_IS_OBJECTS_AND_NAME
    }
    internal enum TRUSTEE_TYPE : uint
    {
        TRUSTEE_IS_UNKNOWN = 0,
        TRUSTEE_IS_USER,
        TRUSTEE_IS_GROUP,
        TRUSTEE_IS_DOMAIN,
        TRUSTEE_IS_ALIAS,
        TRUSTEE_IS_WELL_KNOWN_GROUP,
        TRUSTEE_IS_DELETED,
        TRUSTEE_IS_INVALID,
        TRUSTEE_IS_COMPUTER
    }
    /// <summary>
    /// Bit values that can be combined with OR, even though the enum carries no Flags attribute.
    /// </summary>
    internal enum SECURITY_INFORMATION : uint
    {
        OWNER_SECURITY_INFORMATION = 0X00000001,
        GROUP_SECURITY_INFORMATION = 0X00000002,
        DACL_SECURITY_INFORMATION = 0X00000004,
        SACL_SECURITY_INFORMATION = 0X00000008,
        PROTECTED_DACL_SECURITY_INFORMATION = 0x80000000,
        PROTECTED_SACL_SECURITY_INFORMATION = 0x40000000,
        UNPROTECTED_DACL_SECURITY_INFORMATION = 0x20000000,
        UNPROTECTED_SACL_SECURITY_INFORMATION = 0x10000000,
    }
    #endregion

}
