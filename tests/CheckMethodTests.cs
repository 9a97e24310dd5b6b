/*
 * Runs CheckMethod.CheckFunction over the sample machine file with a "powersaving 2 0" line added.
 * Each case builds a FunctionBase whose command families each hold one check. It then asserts both
 * the returned flag and which families are left in CmdFamilyList. Each family carries its starting
 * index as CommandID, so the surviving IDs show which checks passed and that their order is kept.
 * The registry case writes a real key under HKEY_LOCAL_MACHINE and removes it in a finally block.
 */
using System.Linq;
using Microsoft.Win32;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMService;
using Xunit;

namespace SPMTests
{
    /// <summary>
    /// CheckMethod over the sample machine.
    /// </summary>
    public class CheckMethodTests
    {
        /// <summary>
        /// Class GUIDs as bare text without braces; CDROM is the same text that
        /// DeviceClassGuid.GUID_DEVCLASS_CDROM is checked against in GdiAPIStaticWrapperTests.
        /// </summary>
        private const string CDROM = "4d36e965-e325-11ce-bfc1-08002be10318";
        private const string HDC = "4d36e96a-e325-11ce-bfc1-08002be10318";
        private const string BIOMETRIC = "53d29ef7-377c-4d14-864b-eb3a85769359";
        /// <summary>
        /// Subkey of HKEY_LOCAL_MACHINE that the registry case creates; the flag 7 theory row
        /// points at an Absent child of it that nothing creates, and that row passes.
        /// </summary>
        private const string RegistryPath = @"SOFTWARE\SPMTests";

        public CheckMethodTests()
        {
            TestMachine.Use(TestMachine.Sample + "powersaving 2 0\n");
        }

        /// <summary>
        /// Parameters left out become empty strings, never null, matching the theory rows.
        /// </summary>
        private static CheckItem Check(int checkFlag, string param1, string param2 = "", string param3 = "", string param4 = "")
        {
            CheckItem checkItem = new CheckItem();
            checkItem.CheckFlag = checkFlag;
            checkItem.Param1 = param1;
            checkItem.Param2 = param2;
            checkItem.Param3 = param3;
            checkItem.Param4 = param4;
            return checkItem;
        }

        /// <summary>
        /// A function with one family for each check given; each family has one command whose ID
        /// is the family's index.
        /// </summary>
        private static FunctionBase Function(params CheckItem[] checks)
        {
            FunctionBase funcBase = new FunctionBase();
            for (int i = 0; i < checks.Length; i++)
            {
                CommandFamily cmdFamily = new CommandFamily();
                cmdFamily.CheckList.Add(checks[i]);
                cmdFamily.CmdList.Add(new CommandInfo());
                // CmdList[0] is the command just added; its ID is the family's index, so callers
                // can tell which families survived.
                cmdFamily.CmdList[0].CommandID = i;
                funcBase.CmdFamilyList.Add(cmdFamily);
            }
            return funcBase;
        }

        /// <summary>
        /// Most flags get one passing and one failing row; flag 8 passes and flag 9 fails with
        /// every parameter empty.
        /// </summary>
        [Theory]
        [InlineData(1, "32", "16", "", "", true)]
        [InlineData(1, "32", "24", "", "", false)]
        [InlineData(2, "60", "40", "", "", true)]
        [InlineData(2, "60", "50", "", "", false)]
        [InlineData(3, "1", "", "", "", true)]
        [InlineData(3, "2", "", "", "", false)]
        [InlineData(3, "9", "", "", "", false)]
        [InlineData(4, HDC, "", "", "", true)]
        [InlineData(4, BIOMETRIC, "", "", "", false)]
        [InlineData(5, CDROM, "", "", "", true)]
        [InlineData(5, TestMachine.NetClass, "", "", "", false)]
        [InlineData(6, "PCI", "8086", "4229", TestMachine.NetClass, true)]
        [InlineData(6, "USB", "0B95", "7720", TestMachine.NetClass, false)]
        [InlineData(6, "PCI", "168C", "002A", TestMachine.NetClass, false)]
        [InlineData(7, @"SOFTWARE\SPMTests\Absent", "Disabled", "1", "", true)]
        [InlineData(8, "", "", "", "", true)]
        [InlineData(9, "", "", "", "", false)]
        public void CheckFunction_RunsTheCheckOfEachFlag(int checkFlag, string param1, string param2, string param3, string param4, bool supported)
        {
            FunctionBase funcBase = Function(Check(checkFlag, param1, param2, param3, param4));
            Assert.Equal(supported, new CheckMethod().CheckFunction(funcBase));
            // A failed family is removed from the list, so one family is left exactly when the
            // call returned true.
            Assert.Equal(supported ? 1 : 0, funcBase.CmdFamilyList.Count);
        }

        [Fact]
        public void CheckFunction_DropsOnlyTheFamiliesThatFail()
        {
            // Flags 8 and 1 pass, while flag 4 with the biometric class and flag 9 fail, leaving
            // IDs 0 and 2 in their first order.
            FunctionBase funcBase = Function(Check(8, ""), Check(4, BIOMETRIC), Check(1, "32", "16"), Check(9, ""));
            Assert.True(new CheckMethod().CheckFunction(funcBase));
            Assert.Equal(new[] { 0, 2 }, funcBase.CmdFamilyList.Select(family => family.CmdList[0].CommandID));
        }

        [Fact]
        public void CheckFunction_GivesTheFoundDeviceAsSpecInfoToThatFamilysCommands()
        {
            FunctionBase funcBase = Function(Check(5, CDROM), Check(6, "PCI", "8086", "4229", TestMachine.NetClass), Check(8, ""));
            Assert.True(new CheckMethod().CheckFunction(funcBase));
            // Flag 5 puts DiskController into its command's SpecInfo, flag 6 puts MainBoardNet,
            // and flag 8 leaves an empty string.
            Assert.Equal(new[] { TestMachine.DiskController, TestMachine.MainBoardNet, string.Empty },
                funcBase.CmdFamilyList.Select(family => family.CmdList[0].SpecInfo));
        }

        [Fact]
        public void CheckFunction_FailsTheRegistryCheckOnlyWhenTheValueIsSet()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath))
                {
                    key.SetValue("Disabled", 1);
                }
                // The check fails only when the value named by Param2 equals Param3: stored 1
                // against "1" fails, against "0" passes, and a missing "Other" value passes.
                Assert.False(new CheckMethod().CheckFunction(Function(Check(7, RegistryPath, "Disabled", "1"))));
                Assert.True(new CheckMethod().CheckFunction(Function(Check(7, RegistryPath, "Disabled", "0"))));
                Assert.True(new CheckMethod().CheckFunction(Function(Check(7, RegistryPath, "Other", "1"))));
            }
            finally
            {
                // Passing false keeps DeleteSubKeyTree from throwing when the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(RegistryPath, false);
            }
        }
    }
}
