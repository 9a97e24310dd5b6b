using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// Reads and writes the profiles: the service builds the default profile through it, and the
    /// user interface reads and saves the schemes and common settings. The per-function view
    /// (GetFuncCount, SUSGetParam, GetFuncCurValue) stands in ISPMViewManager.
    /// </summary>
    [Guid("4C3BF7DD-9CAE-4BF4-A704-FC54B945A557")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISPMDataManager
    {
        bool GetCommonSetting(string comInfoTag, ref string settingInfo);
        bool SetCommonSetting(string comInfoTag, string settingInfo);
        bool GetCommandInfo(ref Guid schemeGuid, List<CommandInfo> cmdList);
        bool GetFunctionInfo(Dictionary<int, FunctionInfo> funcDictionary);
        bool GetParameter(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary);
        bool GetParameterDefault(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary);
        bool SetParameter(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary);
        bool ResetDefault();
        bool GetSpecScheme(List<PowerScheme> schemeList);
        bool InitCommonSetting();
        bool GetFunctionBase(List<FunctionBase> funcBaseList);
        bool GetFunctionBaseUnSupported(List<FunctionBase> funcBaseList);
        bool AddFunctionDefault(List<FunctionBase> funcBaseList);
        /// <summary>
        /// Lists the functions whose setting for pwrState differs between the two schemes.
        /// </summary>
        bool GetDiffFuncList(ref Guid oldSchemeGuid, ref Guid newSchemeGuid, uint pwrState, out string labelDevLst, out string nameDevLst);
    }
}
