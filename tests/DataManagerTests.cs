/*
 * Covers DataManager over the profiles TestMachine builds: a base profile, a default profile of
 * supported functions, and a user profile at CommonPath.SPMPowercfgPath that takes the writes.
 * Common settings are looked up in the user profile first, then the default, then the base.
 * Parameters are read and written per scheme GUID, and unknown or partial schemes are filled from
 * defaults and written back. Several cases break the default profile file, call
 * XmlSPMDefault.ReleaseInstance and build a new DataManager, so that the broken file is what gets
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMDam;
using Xunit;

namespace SPMTests
{
    /// <summary>
    /// DataManager as the user interface and the service call it, over the profiles the service
    /// builds.
    /// </summary>
    public class DataManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each case, so every case gets freshly built profiles and
        /// its own DataManager.
        /// </summary>
        private readonly DataManager m_DataManager = TestMachine.BuildProfiles();
        /// <summary>
        /// Not readonly because the scheme GUIDs are passed by ref.
        /// </summary>
        private Guid m_Balanced = TestMachine.SchemeBalanced;
        private Guid m_Battery = TestMachine.SchemeBattery;
        private readonly string NL = Environment.NewLine;

        private static XmlDocument Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            return document;
        }

        private static FuncParamIndex Param(int acIndex, int dcIndex)
        {
            FuncParamIndex param = new FuncParamIndex();
            param.ACIndex = acIndex;
            param.DCIndex = dcIndex;
            return param;
        }

        [Fact]
        public void GetFuncCount_CountsTheDefaultProfile()
        {
            // Five matches the five function IDs, 0 and 2 to 5, that an unknown scheme is given
            // further down.
            Assert.Equal(5, m_DataManager.GetFuncCount());
        }

        [Fact]
        public void GetFuncCurValue_GivesTheValuesOfTheScheme()
        {
            FuncValueInfo value = new FuncValueInfo();
            // SUSGetParam loads the battery scheme's values; without it GetFuncCurValue fails, as
            // the next case shows.
            Assert.True(m_DataManager.SUSGetParam(ref m_Battery));

            Assert.True(m_DataManager.GetFuncCurValue(0, ref value));
            Assert.Equal((int)FunctionId.OPERATION_SPEED, value.funcID);
            Assert.Equal(40, value.acValue);
            Assert.Equal(40, value.dcValue);
            Assert.True(m_DataManager.GetFuncCurValue(1, ref value));
            // Index 1 is function 2 with 32 on AC and 16 on DC; index 5 is past the five functions
            // (0 to 4) and fails.
            Assert.Equal(new[] { 2, 32, 16 }, new[] { value.funcID, value.acValue, value.dcValue });
            Assert.False(m_DataManager.GetFuncCurValue(5, ref value));
        }

        [Fact]
        public void GetFuncCurValue_FailsBeforeSUSGetParam()
        {
            FuncValueInfo value = new FuncValueInfo();
            Assert.False(m_DataManager.GetFuncCurValue(0, ref value));
        }

        [Fact]
        public void GetCommonSetting_ReadsTheDefaultProfile()
        {
            string setting = string.Empty;
            // In the fresh profiles, DefaultScheme names the Balanced scheme.
            Assert.True(m_DataManager.GetCommonSetting("DefaultScheme", ref setting));
            Assert.Equal(m_Balanced, new Guid(setting));
        }

        [Fact]
        public void SetCommonSetting_WritesTheUserProfileOnly()
        {
            string setting = string.Empty;
            Assert.True(m_DataManager.SetCommonSetting("DefaultScheme", m_Battery.ToString()));

            Assert.True(m_DataManager.GetCommonSetting("DefaultScheme", ref setting));
            Assert.Equal(m_Battery.ToString(), setting);
            // Reads the default profile file directly to show it still names Balanced after the
            // write.
            XmlNode defaultSettings = Load(CommonPath.SPMDefaultPath).SelectSingleNode("/SPMDefault/CommonSettings");
            Assert.Equal(m_Balanced, new Guid(defaultSettings.Attributes["DefaultScheme"].Value));
        }

        [Fact]
        public void GetCommonSetting_FallsThroughToTheDefaultAndTheBaseProfile()
        {
            string setting = string.Empty;
            m_DataManager.SetCommonSetting("DefaultScheme", m_Battery.ToString());
            // The user profile holds only DefaultScheme, so ShowOpticalDlg comes from the default
            // profile, edited here to "0".
            TestMachine.EditDefaultProfile(document =>
                document.SelectSingleNode("//CommonSettings/@ShowOpticalDlg").Value = "0");
            Assert.True(m_DataManager.GetCommonSetting("ShowOpticalDlg", ref setting));
            Assert.Equal("0", setting);

            // With CommonSettings removed from the default profile, the lookup reaches the base
            // profile, which holds "1"; a name found in no profile gives false.
            TestMachine.EditDefaultProfile(document =>
                document.DocumentElement.RemoveChild(document.SelectSingleNode("//CommonSettings")));
            Assert.True(m_DataManager.GetCommonSetting("ShowOpticalDlg", ref setting));
            Assert.Equal("1", setting);
            Assert.False(m_DataManager.GetCommonSetting("NoSuchSetting", ref setting));
        }

        [Fact]
        public void GetCommandInfo_ReplacesTheParamsByTheCurrentValues()
        {
            List<CommandInfo> cmdList = new List<CommandInfo>();
            Assert.True(m_DataManager.GetCommandInfo(ref m_Balanced, cmdList));

            // Command IDs run 1 to 6 in order; the first command's Param1 and Param2 become 60 and
            // 40, and the third's become 1 and 0, with Event 2.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, cmdList.Select(cmd => cmd.CommandID));
            Assert.Equal(new[] { 60, 40 }, new[] { cmdList[0].Param1, cmdList[0].Param2 });
            Assert.Equal(new[] { 1, 0 }, new[] { cmdList[2].Param1, cmdList[2].Param2 });
            Assert.Equal(2u, cmdList[2].Event);
        }

        [Fact]
        public void GetFunctionInfo_TranslatesNamesGroupsAndLabels()
        {
            Dictionary<int, FunctionInfo> funcDictionary = new Dictionary<int, FunctionInfo>();
            Assert.True(m_DataManager.GetFunctionInfo(funcDictionary));
            // A second call on the same dictionary also succeeds, so keys already present are not
            // an error.
            Assert.True(m_DataManager.GetFunctionInfo(funcDictionary));

            FunctionInfo cpuControl = funcDictionary[(int)FunctionId.CPU_CONTROL];
            Assert.Equal("Processor speed", cpuControl.Name);
            Assert.Equal("Performance", cpuControl.Group);
            // Display items are indexed by parameter index; index 1 of processor speed reads
            // "Power saving" on AC and carries 40 on DC.
            Assert.Equal("Power saving", cpuControl.ACDisplayItems[1].Label);
            Assert.Equal(40, cpuControl.DCDisplayItems[1].Value);
        }

        [Fact]
        public void GetParameter_GivesTheDefaultsThenTheSavedValues()
        {
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();
            // Battery's defaults for function 0 are index 1 on both AC and DC.
            Assert.True(m_DataManager.GetParameterDefault(ref m_Battery, paramDictionary));
            Assert.Equal(new[] { 1, 1 }, new[] { paramDictionary[0].ACIndex, paramDictionary[0].DCIndex });

            Assert.True(m_DataManager.GetParameter(ref m_Balanced, paramDictionary));
            Assert.Equal(new[] { 0, 1 }, new[] { paramDictionary[3].ACIndex, paramDictionary[3].DCIndex });
            paramDictionary[3].ACIndex = 1;
            Assert.True(m_DataManager.SetParameter(ref m_Balanced, paramDictionary));

            // A new DataManager reads the saved file, so ACIndex 1 shows the write was kept.
            Assert.True(new DataManager().GetParameter(ref m_Balanced, paramDictionary));
            Assert.Equal(1, paramDictionary[3].ACIndex);
        }

        [Fact]
        public void GetParameter_WritesTheDefaultsBackForAnUnknownScheme()
        {
            Guid unknownScheme = Guid.NewGuid();
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();
            // An unknown GUID gets the default indexes for all five functions, and the scheme is
            // written to the user profile with one Function node for each.
            Assert.True(m_DataManager.GetParameter(ref unknownScheme, paramDictionary));

            Assert.Equal(new[] { 0, 2, 3, 4, 5 }, paramDictionary.Keys);
            Assert.Equal(1, paramDictionary[5].DCIndex);
            XmlNode scheme = Load(CommonPath.SPMPowercfgPath).SelectSingleNode(
                string.Format("//PowerSchemes/PowerScheme[@GUID='{0}']", unknownScheme));
            Assert.Equal(5, scheme.SelectNodes("Function").Count);
        }

        [Fact]
        public void GetParameter_FillsInAFunctionMissingFromTheSavedScheme()
        {
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();
            paramDictionary.Add(3, Param(1, 0));
            // Saves Balanced with function 3 only.
            Assert.True(m_DataManager.SetParameter(ref m_Balanced, paramDictionary));

            Assert.True(m_DataManager.GetParameter(ref m_Balanced, paramDictionary));
            // The saved entry keeps its place first; the four missing functions are appended with
            // their defaults, such as 0 and 1 for function 0, and the file then holds five
            // Function nodes.
            Assert.Equal(new[] { 3, 0, 2, 4, 5 }, paramDictionary.Keys);
            Assert.Equal(new[] { 1, 0 }, new[] { paramDictionary[3].ACIndex, paramDictionary[3].DCIndex });
            Assert.Equal(new[] { 0, 1 }, new[] { paramDictionary[0].ACIndex, paramDictionary[0].DCIndex });
            Assert.Equal(5, Load(CommonPath.SPMPowercfgPath).SelectNodes("//PowerScheme/Function").Count);
        }

        [Fact]
        public void GetParameter_ResetsCpuControlWhenTheDisplayLacksItsRates()
        {
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();
            paramDictionary.Add(0, Param(1, 0));
            // Saves AC index 1 and DC index 0 for function 0, then narrows the display list to one
            // 32-bit 60 Hz line.
            m_DataManager.SetParameter(ref m_Balanced, paramDictionary);
            TestMachine.Use("display 32 60\n");
            Assert.True(m_DataManager.GetParameter(ref m_Balanced, paramDictionary));

            // Function 0 comes back with its default indexes, 0 and 1, instead of the saved 1 and
            // 0.
            Assert.Equal(new[] { 0, 1 }, new[] { paramDictionary[0].ACIndex, paramDictionary[0].DCIndex });
        }

        [Fact]
        public void ResetDefault_EmptiesTheUserProfile()
        {
            string setting = string.Empty;
            m_DataManager.SetCommonSetting("DefaultScheme", m_Battery.ToString());
            Assert.True(m_DataManager.ResetDefault());

            // ResetDefault leaves the user profile root with no children, so DefaultScheme falls
            // back to Balanced.
            Assert.False(Load(CommonPath.SPMPowercfgPath).DocumentElement.HasChildNodes);
            m_DataManager.GetCommonSetting("DefaultScheme", ref setting);
            Assert.Equal(m_Balanced, new Guid(setting));
        }

        [Fact]
        public void GetSpecScheme_ReadsTheSchemesOfTheBaseProfile()
        {
            List<PowerScheme> schemeList = new List<PowerScheme>();
            Assert.True(m_DataManager.GetSpecScheme(schemeList));

            // The two schemes come in base profile order; the battery scheme's first setting in
            // its first subgroup has DC index 120.
            Assert.Equal(new[] { m_Balanced, m_Battery }, schemeList.Select(scheme => scheme.SchemeGUID));
            Assert.Equal("Balanced", schemeList[0].FriendlyName);
            Assert.Equal(120, schemeList[1].SubGroups[0].PowerSettings[0].DCValueIndex);
        }

        [Fact]
        public void InitCommonSetting_CopiesTheBaseSettingsIntoTheDefaultProfile()
        {
            TestMachine.EditDefaultProfile(document =>
                document.DocumentElement.RemoveChild(document.SelectSingleNode("//CommonSettings")));
            // A new DataManager is needed so that the edited default profile is read;
            // InitCommonSetting fills CommonSettings from the base values.
            Assert.True(new DataManager().InitCommonSetting());

            XmlNode settings = Load(CommonPath.SPMDefaultPath).SelectSingleNode("/SPMDefault/CommonSettings");
            Assert.Equal(m_Balanced, new Guid(settings.Attributes["DefaultScheme"].Value));
            Assert.Equal("1", settings.Attributes["ShowOpticalDlg"].Value);
        }

        [Fact]
        public void GetFunctionBaseUnSupported_GivesTheFunctionsMissingFromTheDefaultProfile()
        {
            List<FunctionBase> funcBaseList = new List<FunctionBase>();
            Assert.True(m_DataManager.GetFunctionBase(funcBaseList));
            // Functions 0 and 2 to 5; function 4 has two families, and the first check of its
            // first family has Param2 "8086".
            Assert.Equal(new[] { 0, 2, 3, 4, 5 }, funcBaseList.Select(funcBase => funcBase.ID));
            Assert.Equal(2, funcBaseList[3].CmdFamilyList.Count);
            Assert.Equal("8086", funcBaseList[3].CmdFamilyList[0].CheckList[0].Param2);

            // Writing only the first three functions as the default profile leaves 4 and 5
            // unsupported for a new DataManager.
            m_DataManager.AddFunctionDefault(funcBaseList.Take(3).ToList());
            Assert.True(new DataManager().GetFunctionBaseUnSupported(funcBaseList));
            Assert.Equal(new[] { 4, 5 }, funcBaseList.Select(funcBase => funcBase.ID));
        }

        [Fact]
        public void AddFunctionDefault_WritesOnlyFunctionsWithCommandsDisplayAndDefault()
        {
            List<FunctionBase> funcBaseList = new List<FunctionBase>();
            m_DataManager.GetFunctionBase(funcBaseList);
            // Function 2 loses its commands, 3 its display node and 4 its default node, so only 0
            // and 5 are written.
            funcBaseList[1].CmdFamilyList.Clear();
            funcBaseList[2].DisplayNode = null;
            funcBaseList[3].DefaultNode = null;
            Assert.True(m_DataManager.AddFunctionDefault(funcBaseList));

            Dictionary<int, FunctionInfo> funcDictionary = new Dictionary<int, FunctionInfo>();
            new DataManager().GetFunctionInfo(funcDictionary);
            Assert.Equal(new[] { 0, 5 }, funcDictionary.Keys);
        }

        [Fact]
        public void AddFunctionDefault_FailsWhenTheDefaultProfileCantBeWritten()
        {
            List<FunctionBase> funcBaseList = new List<FunctionBase>();
            m_DataManager.GetFunctionBase(funcBaseList);
            // A directory at the profile path makes both writes fail; the finally block removes
            // it.
            File.Delete(CommonPath.SPMDefaultPath);
            Directory.CreateDirectory(CommonPath.SPMDefaultPath);
            XmlSPMDefault.ReleaseInstance();
            try
            {
                DataManager dataManager = new DataManager();
                Assert.False(dataManager.AddFunctionDefault(funcBaseList));
                Assert.False(dataManager.InitCommonSetting());
            }
            finally
            {
                Directory.Delete(CommonPath.SPMDefaultPath);
            }
        }

        [Fact]
        public void GetFuncCount_FailsAndNothingOverwritesAnUnreadableDefaultProfile()
        {
            string setting = string.Empty;
            // With truncated XML, the function count is -1 and InitCommonSetting fails, yet
            // DefaultScheme still resolves through the base profile and the file text is left
            // unchanged.
            File.WriteAllText(CommonPath.SPMDefaultPath, "<SPMDefault><Functions>");
            XmlSPMDefault.ReleaseInstance();
            DataManager dataManager = new DataManager();

            Assert.Equal(-1, dataManager.GetFuncCount());
            Assert.True(dataManager.GetCommonSetting("DefaultScheme", ref setting));
            Assert.Equal(m_Balanced, new Guid(setting));
            Assert.False(dataManager.InitCommonSetting());
            Assert.Equal("<SPMDefault><Functions>", File.ReadAllText(CommonPath.SPMDefaultPath));
        }

        [Fact]
        public void GetFuncCount_FailsWhenACommandItemIsBad()
        {
            // Dropping the Event attribute of function 4's first command item is enough to make
            // the count -1.
            TestMachine.EditDefaultProfile(document =>
                document.SelectSingleNode("//Function[@ID='4']//CommandItem").Attributes.RemoveNamedItem("Event"));
            Assert.Equal(-1, new DataManager().GetFuncCount());
        }

        [Fact]
        public void GetDiffFuncList_ListsTheFunctionsThatDifferBetweenTwoSchemes()
        {
            string labels;
            string names;
            // On AC, processor speed and optical drive differ; each name gets a "- " prefix, and
            // labels hold one line per name in the same order.
            Assert.True(m_DataManager.GetDiffFuncList(ref m_Balanced, ref m_Battery, (uint)PowerState.AC, out labels, out names));
            Assert.Equal("- Processor speed" + NL + "- Optical drive" + NL, names);
            Assert.Equal("Power saving" + NL + "Off" + NL, labels);

            // On DC, display colors and wireless LAN differ instead.
            Assert.True(m_DataManager.GetDiffFuncList(ref m_Balanced, ref m_Battery, (uint)PowerState.DC, out labels, out names));
            Assert.Equal("- Display colors" + NL + "- Wireless LAN" + NL, names);
            Assert.Equal("Medium (16 bit)" + NL + "Off" + NL, labels);
        }

        [Fact]
        public void GetDiffFuncList_FollowsSetParameterForACAndForDC()
        {
            string labels;
            string names;
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();
            m_DataManager.GetParameter(ref m_Balanced, paramDictionary);
            // Battery gets Balanced's values except function 4's DC index, so AC shows no
            // difference and returns false with empty names, while DC lists only the wireless LAN.
            paramDictionary[4].DCIndex = 1;
            m_DataManager.SetParameter(ref m_Battery, paramDictionary);

            Assert.False(m_DataManager.GetDiffFuncList(ref m_Balanced, ref m_Battery, (uint)PowerState.AC, out labels, out names));
            Assert.Equal(string.Empty, names);
            Assert.True(m_DataManager.GetDiffFuncList(ref m_Balanced, ref m_Battery, (uint)PowerState.DC, out labels, out names));
            Assert.Equal("- Wireless LAN" + NL, names);
            Assert.Equal("Off" + NL, labels);
        }

        [Fact]
        public void Dispose_MakesLaterCallsFail()
        {
            string setting = string.Empty;
            // After Dispose, calls give -1 or false rather than throwing.
            m_DataManager.Dispose();

            Assert.Equal(-1, m_DataManager.GetFuncCount());
            Assert.False(m_DataManager.GetCommonSetting("DefaultScheme", ref setting));
            Assert.False(m_DataManager.ResetDefault());
            Assert.False(m_DataManager.InitCommonSetting());
        }
    }
}
