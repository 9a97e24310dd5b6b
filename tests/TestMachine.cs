using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMDam;

// The tests share the profile files and the machine file.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SPMTests
{
    /// <summary>
    /// The machine that the stand-ins serve during a test, and the profiles as the service
    /// leaves them.
    /// </summary>
    internal static class TestMachine
    {
        public static readonly Guid SchemeBalanced = new Guid("c65e4332-6ebf-4221-89df-1f55f28ce821");
        public static readonly Guid SchemeBattery = new Guid("8ceeaded-df3d-4278-b539-be176b68a6a8");
        public const string NetClass = "4d36e972-e325-11ce-bfc1-08002be10318";
        public const string DiskController = @"PCI\VEN_8086&DEV_2929&SUBSYS_0A1B1234&REV_03\3&21436425&0&FA";
        public const string MainBoardNet = @"PCI\VEN_8086&DEV_4229&SUBSYS_0A1B1234&REV_61\4&2B3C4D5E&0&00E1";
        public const string UsbNet = @"USB\VID_0B95&PID_7720\000001";
        public static readonly string FilePath = Path.Combine(Path.GetTempPath(), "spm-test-machine.txt");

        /// <summary>
        /// The sample machine, stubs/machine.txt.
        /// </summary>
        public static string Sample
        {
            get { return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.txt")); }
        }

        /// <summary>
        /// Makes the stand-ins serve this machine from now on.
        /// </summary>
        public static void Use(string machine)
        {
            File.WriteAllText(FilePath, machine);
            Environment.SetEnvironmentVariable("SPM_MACHINE", FilePath);
            DeviceManager.ScanDevices();
        }

        /// <summary>
        /// The enabled flag of a device in the machine file.
        /// </summary>
        public static string DeviceFlag(string deviceID)
        {
            return File.ReadAllLines(FilePath).Single(line => line.Contains(" " + deviceID + " ")).Split(' ').Last();
        }

        /// <summary>
        /// The current display mode in the machine file.
        /// </summary>
        public static string CurrentDisplay()
        {
            return File.ReadAllLines(FilePath).First(line => line.StartsWith("display"));
        }

        /// <summary>
        /// Serves the sample machine and builds the default profile as the service does, here with
        /// every base function; the user profile is empty.
        /// </summary>
        public static DataManager BuildProfiles()
        {
            Use(Sample);
            Directory.CreateDirectory(CommonPath.SPMCfgFolder);
            File.Delete(CommonPath.SPMDefaultPath);
            File.Delete(CommonPath.SPMPowercfgPath);
            XmlSPMDefault.ReleaseInstance();
            DataManager dataManager = new DataManager();
            List<FunctionBase> funcBaseList = new List<FunctionBase>();
            dataManager.GetFunctionBase(funcBaseList);
            dataManager.AddFunctionDefault(funcBaseList);
            dataManager.InitCommonSetting();
            return dataManager;
        }

        /// <summary>
        /// Changes the default profile file as another program might, and makes this process read
        /// it again.
        /// </summary>
        public static void EditDefaultProfile(Action<System.Xml.XmlDocument> edit)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(CommonPath.SPMDefaultPath);
            edit(document);
            document.Save(CommonPath.SPMDefaultPath);
            XmlSPMDefault.ReleaseInstance();
        }
    }
}
