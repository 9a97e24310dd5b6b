/*
 * Exposes the power-profile data to COM clients through two interfaces. Each method checks the
 * disposed state and its arguments, then delegates to a SpecScheme, a CommonSetting or a
 * SchemeLoader helper. Most failures come back as false, and GetFuncCount reports a disposed
 * object as -1. SUSGetParam fills a cached parameter dictionary that GetFuncCurValue then reads,
 * so it has to run first for a scheme. Dispose drops two of the helpers and sets a flag, and after
 * that the guarded methods return false without calling any helper.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// AutoDispatch exposes the class to late-bound COM callers through IDispatch. The fixed Guid
    /// keeps its class identifier stable, so registered clients can find it again.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("7EF32070-957E-49d0-9E6E-2BBD5F4FADFA")]
    public class DataManager : ISPMDataManager, ISPMViewManager, IDisposable
    {
        private bool m_Disposed;
        private SpecScheme m_SpecScheme = new SpecScheme();
        private CommonSetting m_CommonSetting = new CommonSetting();
        private SchemeLoader m_SchemeLoader = new SchemeLoader();
        /// <summary>
        /// This cache stays null until the first SUSGetParam, which fills it; GetFuncCurValue only
        /// reads it.
        /// </summary>
        private Dictionary<int, FuncParamIndex> m_ParamDictionary;
               

        public DataManager()
        {

        }

        ~DataManager()
        {
            // The finalizer passes false, so only the disposed flag is set and no managed field is
            // touched from the finalizer thread.
            Dispose(false);
        }

        protected bool Disposed
        {
            get { return this.m_Disposed; }
        }

        #region IDisposable methods
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion


        #region PUBLIC MEMBER FUNCTIONS
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.m_Disposed)
            {
                // If disposing equals true, dispose managed resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    m_SpecScheme = null;
                    m_CommonSetting = null;

                }

            }
            // Once this flag is set, the methods that test Disposed stop delegating and return
            // false, or -1 in GetFuncCount.
            this.m_Disposed = true;
        }
        #endregion

        #region ISPM_INTERFACE_MEMBER_FUNCTIONS

        //ISPMDataManager

        public int GetFuncCount()
        {
            // -1 tells the caller the object is disposed, since a real count is never negative.
            int funcCount = -1;
            if (!Disposed)
            { 
                funcCount = m_SchemeLoader.GetFuncCount();
            }
            
            return funcCount;
        }

        public bool SUSGetParam(ref Guid schemeGuid)
        {
            bool ret = true ;
            if (m_ParamDictionary == null)
            {
                m_ParamDictionary = new Dictionary<int, FuncParamIndex>();
            }
            // The cache is cleared on every call, so parameters from a previously requested scheme
            // never mix with the new one.
            m_ParamDictionary.Clear();

            // get all parameters, high priority first.
            if (m_SchemeLoader.GetParameter(ref schemeGuid, m_ParamDictionary)
                || m_SchemeLoader.GetParameterDefault(ref schemeGuid, m_ParamDictionary))
            {
                // The || short-circuits: GetParameterDefault runs only when GetParameter returned
                // false, and both write into the same cache.
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        public bool GetFuncCurValue(int funcIndex, ref FuncValueInfo funcValueInfo)
        {
            bool ret = true;
            // An empty cache also fails, as when SUSGetParam was never called or loaded nothing,
            // and the loader is then never asked.
            if (m_ParamDictionary == null
                || m_ParamDictionary.Count == 0)
            {
                ret = false;
            }
            else
            {
                ret = m_SchemeLoader.GetFuncCurValue(funcIndex, m_ParamDictionary, ref funcValueInfo);
            }
            return ret;
        }

        public bool GetCommonSetting(string comInfoTag, ref string settingInfo)
        {
            bool ret = true;
            // settingInfo is an output, yet it must already be a non-null string, or the call
            // returns false at once.
            if (Disposed || comInfoTag == null || settingInfo == null)
            {
                ret = false;
            }

            if (ret)
            {
                // The fallback order is powercfg, then default, then base, and the first true
                // stops the chain. For example, if a tag is missing from powercfg but present in
                // the default profile, the second call returns its value and the base profile is
                // never read.
                ret = m_CommonSetting.GetCommonSetting(comInfoTag, ref settingInfo)
                    || m_CommonSetting.GetCommonSettingDefault(comInfoTag, ref settingInfo)
                    || m_CommonSetting.GetCommonSettingBase(comInfoTag, ref settingInfo);
            }
            return ret;
        }

        public bool SetCommonSetting(string comInfoTag, string settingInfo)
        {
            bool ret = true;
            if (Disposed || comInfoTag == null || settingInfo == null)
            {
                ret = false;
            }

            if (ret)
            {
                // Writes go only to the powercfg profile. The default and base profiles are never
                // changed by this method.
                ret = m_CommonSetting.SetCommonSetting(comInfoTag, settingInfo);
            }
            return ret;
        }

        public bool GetCommandInfo(ref Guid schemeGuid, List<CommandInfo> cmdList)
        {
            bool ret = true;

            if (Disposed || cmdList == null)
            {
                ret = false;
            }

            if (ret)
            {
                // The list is cleared only after the argument checks pass, so it is left untouched
                // when the object is disposed.
                cmdList.Clear();             
                ret = m_SchemeLoader.GetCommand(ref schemeGuid, cmdList);
            }
            return ret;
        }

        public bool GetFunctionInfo(Dictionary<int, FunctionInfo> funcDictionary)
        {
            bool ret = true;
            if (Disposed || funcDictionary == null)
            {
                ret = false;
            }

            if (ret)
            {
                funcDictionary.Clear();
                ret = m_SchemeLoader.GetFunction(funcDictionary);
            }

            return ret;
        }

        public bool GetParameter(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool ret = true;
            if (Disposed || paramDictionary == null)
            {
                ret = false;
            }

            if (ret)
            {
                paramDictionary.Clear();
                ret = m_SchemeLoader.GetParameter(ref schemeGuid, paramDictionary);
            }
            return ret;
        }

        public bool GetParameterDefault(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool ret = true;
            if (Disposed || paramDictionary == null)
            {
                ret = false;
            }

            if (ret)
            {
                paramDictionary.Clear();
                ret = m_SchemeLoader.GetParameterDefault(ref schemeGuid, paramDictionary);
            }
            return ret;
        }

        public bool SetParameter(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool ret = true;
            if (Disposed || paramDictionary == null)
            {
                ret = false;
            }

            if (ret)
            {
                // The dictionary is the input here and is not cleared, unlike in the getters
                // above.
                ret = m_SchemeLoader.SaveScheme(ref schemeGuid, paramDictionary); 
            }
            return ret;
        }

        //ResetDefault
        public bool ResetDefault()
        {
            bool ret = false;
            if (!Disposed)
            {
                // ResetDefault is delegated as a whole to the loader, with no arguments to check.
                ret = m_SchemeLoader.ResetDefault();
            }

            return ret;
        }

        /// <summary>
        /// GetSpecScheme.
        /// </summary>
        /// <param name="schemeList"></param>
        /// <returns></returns>
        public bool GetSpecScheme(List<PowerScheme> schemeList)
        {
            bool ret = true;
            if (Disposed || schemeList == null)
            {
                ret = false;
            }

            if (ret)
            {
                schemeList.Clear();
                // The list is cleared before the spec schemes are loaded. SpecScheme.GetSpecScheme
                // also clears it, and keeps the valid schemes even when it returns false.
                ret = m_SpecScheme.GetSpecScheme(schemeList);
            }
            return ret;
        }


        /// <summary>
        /// InitCommonSetting.
        /// </summary>
        /// <returns></returns>
        public bool InitCommonSetting()
        {
            bool ret = false;
            if (!Disposed)
            {
                // This overwrites the default profile's CommonSettings with the base copy.
                // GetCommonSetting's second fallback then returns the base values for any tag that
                // powercfg lacks.
                ret = m_CommonSetting.Init();
            }
            return ret;
        }

        //GetFunctionBase
        public bool GetFunctionBase(List<FunctionBase> funcBaseList)
        {
            bool ret = true;
            if (Disposed || funcBaseList == null)
            {
                ret = false;
            }

            if (ret)
            {
                funcBaseList.Clear();
                ret = m_SchemeLoader.GetFunctionBase(funcBaseList);
            }
            return ret;
        }

        //GetFunctionBaseUnSupported
        public bool GetFunctionBaseUnSupported(List<FunctionBase> funcBaseList)
        {
            bool ret = true;
            if (Disposed || funcBaseList == null)
            {
                ret = false;
            }

            if (ret)
            {
                funcBaseList.Clear();
                ret = m_SchemeLoader.GetFunctionBaseUnSupported(funcBaseList);
            }
            return ret;
        }

        //AddFunctionDefault
        public bool AddFunctionDefault(List<FunctionBase> funcBaseList)
        {
            bool ret = true;
            if (Disposed || funcBaseList == null)
            {
                ret = false;
            }

            if (ret)
            {
                // funcBaseList is the input to append, so it is passed on without being cleared.
                ret = m_SchemeLoader.AddFunctionDefault(funcBaseList);
            }

            return ret;
        }

        /// <summary>
        /// Function list in which the states are different between two schemes
        /// </summary>
        /// <param name="oldSchemeGuid"></param>
        /// <param name="newSchemeGuid"></param>
        /// <returns></returns>
        public bool GetDiffFuncList(ref Guid oldSchemeGuid, ref Guid newSchemeGuid, uint pwrState, out string labelDevLst, out string nameDevLst)
        {
            bool ret = true;
            // Both out parameters are assigned before any early exit, as C# requires for every
            // return path.
            labelDevLst = String.Empty;
            nameDevLst = String.Empty;
            if (Disposed)
            {
                ret = false;
            }

            if (ret)
            {
                ret = m_SchemeLoader.GetDiffFuncList(ref oldSchemeGuid, ref newSchemeGuid, pwrState, out labelDevLst, out nameDevLst);
                // A true result from the loader still becomes false when either list string is
                // null or empty. So true means both strings hold text.
                if (String.IsNullOrEmpty(nameDevLst) || String.IsNullOrEmpty(labelDevLst))
                {
                    ret = false;
                }
            }

            return ret;
        }
        #endregion
    }
}
