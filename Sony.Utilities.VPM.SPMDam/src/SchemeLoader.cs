/*
 * Loads function definitions and their base commands from the default profile into two
 * dictionaries keyed by function ID, and keeps them cached for the life of the instance. It
 * combines them with per-scheme AC/DC parameter indices read from the powercfg profile. Init is
 * the lazy load that most public methods run first. GetParameter reads a scheme's indices, falls
 * back to defaults, fills in functions the scheme lacks and saves the result. CreateCommand and
 * GetFuncCurValue then turn those indices into concrete values by picking display items from the
 * cached functions. GetFuncCurValue does not call Init and relies on an earlier call having filled
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// SchemeLoader クラス
    /// スキームファイル取得クラス
    /// </summary>
    class SchemeLoader
    {
        #region 変数一覧

        /// <summary>ファンクションリストディクショナリ</summary>
        private Dictionary<int, FunctionInfo> m_FuncDictionary = new Dictionary<int, FunctionInfo>();
        /// <summary>コマンドリストディクショナリ</summary>
        private Dictionary<int, List<CommandBase>> m_CmdDictionary = new Dictionary<int, List<CommandBase>>();
        /// <summary>ファンクションローダー</summary>
        private FunctionLoader m_FunctionLoader = new FunctionLoader();
        /// <summary>パラメタローダー</summary>
        private ParamLoader m_ParamLoader = new ParamLoader();

        #endregion

    #region インスタンスメソッド

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public SchemeLoader() { }
        
        #endregion

        #region GetFuncCount

        /// <summary>
        /// ファンクションカウントを取得する
        /// </summary>
        /// <returns>ファンクションカウント</returns>
        public int GetFuncCount()
        {
            // Distinguishes a load failure (-1) from a loaded function count, which can itself be
            // zero.
            int funcCount = 0;

            if (Init())
            {
                funcCount = m_FuncDictionary.Count;
            }
            else
            {
                funcCount = -1;
            }
            return funcCount;
        }
        #endregion

        #region GetFuncCurValue
        /// <summary>
        /// インデックスからファンクションのIDとカレント値を取得する
        /// </summary>
        /// <param name="funcIndex">インデックス</param>
        /// <param name="paramDictionary">パラメタディクショナリ</param>
        /// <param name="funcValueInfo">ファンクションカレント値情報</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetFuncCurValue(int funcIndex, Dictionary<int, FuncParamIndex> paramDictionary, ref FuncValueInfo funcValueInfo)
        {
            bool isSuccess = true;
            try
            {
                // funcIndex is a position in the dictionary's enumeration order, not a function
                // ID. For example, funcIndex 2 makes one MoveNext here and two in the loop,
                // landing on the third entry. An index at or past the count makes MoveNext return
                // false and the method returns false. A negative index skips the loop and uses the
                // first entry.
                Dictionary<int, FunctionInfo>.Enumerator dicEnum = m_FuncDictionary.GetEnumerator();
                isSuccess = dicEnum.MoveNext();
                while (funcIndex > 0 && isSuccess != false)
                {
                    isSuccess = dicEnum.MoveNext();
                    funcIndex--;
                }

                if (isSuccess)
                {
                    int funcID;
                    int acIndex;
                    int dcIndex;

                    KeyValuePair<int, FunctionInfo> p = dicEnum.Current;
                    funcID = p.Key;
                    // Throws KeyNotFoundException if the scheme's parameters lack this function;
                    // the catch below turns that into false.
                    acIndex = paramDictionary[funcID].ACIndex;
                    dcIndex = paramDictionary[funcID].DCIndex;

                    // CPU_CONTROL is reported under the OPERATION_SPEED ID. The swap comes after
                    // the parameter lookup, so the indices and display items still come from the
                    // CPU_CONTROL entry.
                    if (Convert.ToInt32(FunctionId.CPU_CONTROL) == funcID)
                    {
                        funcID = Convert.ToInt32(FunctionId.OPERATION_SPEED);
                    }
                    // funcValueInfo is written field by field. If a display-item index below is
                    // out of range, funcID has already been changed before the method returns
                    // false.
                    funcValueInfo.funcID = funcID;
                    funcValueInfo.acValue = dicEnum.Current.Value.ACDisplayItems[acIndex].Value;
                    funcValueInfo.dcValue = dicEnum.Current.Value.DCDisplayItems[dcIndex].Value;
                }
            }
            catch
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion

        #region GetCommand
        /// <summary>
        /// スキームのガイドを取得する
        /// </summary>
        /// <param name="schemeGuid">スキームのガイド</param>
        /// <param name="cmdList">コマンド格納先</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetCommand(ref Guid schemeGuid, List<CommandInfo> cmdList)
        {
            // GetParameter runs Init again, which is cheap once the cache is full.
            bool isSuccess = Init();
            Dictionary<int, FuncParamIndex> paramDictionary = new Dictionary<int, FuncParamIndex>();

            // 最新のパラメタを取得
            if (isSuccess)
            {
                isSuccess = GetParameter(ref schemeGuid, paramDictionary);
            }

            // コマンドを生成する
            if (isSuccess)
            {
                // Appends to cmdList without clearing it. If a later step fails, the commands
                // already added stay in the list.
                isSuccess = CreateCommand(m_CmdDictionary, paramDictionary, cmdList);
            }

            return isSuccess;
        }
        #endregion

        #region GetDiffFuncList
        /// <summary>
        /// 取消ダイアログのファンクションリストを取得する
        /// </summary>
        /// <param name="oldSchemeGuid">変更前スキームのガイド</param>
        /// <param name="newSchemeGuid">変更後スキームのガイド</param>
        /// <param name="pwrState">電源状態</param>
        /// <param name="labelDevLst">表示ファンクションリスト</param>
        /// <param name="nameDevLst">ファンクションリスト</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetDiffFuncList(ref Guid oldSchemeGuid, ref Guid newSchemeGuid, uint pwrState, out string labelDevLst, out string nameDevLst)
        {
            // Set first so both outputs are defined on every return path, including failure.
            labelDevLst = string.Empty;
            nameDevLst = string.Empty;
            bool isSuccess = false;
            Dictionary<int, FuncParamIndex> oldParamDic = new Dictionary<int, FuncParamIndex>();
            Dictionary<int, FuncParamIndex> newParamDic = new Dictionary<int, FuncParamIndex>();
            StringTable sTable = new StringTable();
            StringBuilder sbLstName = new StringBuilder();
            StringBuilder sbLstLabel = new StringBuilder();
            bool isChanged = false;
            string stringValue = string.Empty;
            int funcId = 0;
            int paramIndex = 0;

            // 変更前／変更後の現在値情報を取得する
            if (GetParameter(ref oldSchemeGuid, oldParamDic) && GetParameter(ref newSchemeGuid, newParamDic))
            {
                // Walks the new scheme's functions. Functions present only in the old scheme are
                // ignored.
                Dictionary<int, FuncParamIndex>.Enumerator dicEnum = newParamDic.GetEnumerator();
                while (dicEnum.MoveNext())
                {
                    KeyValuePair<int, FuncParamIndex> p = dicEnum.Current;

                    funcId = p.Key;
                    if (oldParamDic.ContainsKey(funcId))
                    {
                        isChanged = false;
                        stringValue = string.Empty;
                        paramIndex = 0;

                        try
                        {
                            // A pwrState that is neither AC nor DC matches no case, so isChanged
                            // stays false and nothing is listed.
                            switch (pwrState)
                            {
                                // Ac電源
                                case (uint)PowerState.AC:
                                    paramIndex = p.Value.ACIndex;
                                    if (paramIndex != oldParamDic[funcId].ACIndex)
                                    {
                                        isChanged = true;
                                    }
                                    // Label is a string-resource name that is resolved through
                                    // StringTable below. An unknown function ID or an out-of-range
                                    // index throws here and is treated as unchanged.
                                    stringValue =  m_FuncDictionary[funcId].ACDisplayItems[paramIndex].Label;
                                    break;

                                // DC電源
                                case (uint)PowerState.DC:
                                    // Current.Value is the same entry as p.Value above.
                                    paramIndex = dicEnum.Current.Value.DCIndex;
                                    if (paramIndex != oldParamDic[funcId].DCIndex)
                                    {
                                        isChanged = true;
                                    }
                                    stringValue = m_FuncDictionary[funcId].DCDisplayItems[paramIndex].Label;
                                    break;
                            }
                        }
                        catch
                        {
                            isChanged = false;
                        }

                        // 表示ファンクションリストに追加する
                        if (isChanged && m_FuncDictionary.ContainsKey(funcId))
                        {
                            // Each changed function adds one line to both builders in the same
                            // order, so line n of the names matches line n of the labels. For
                            // example, two changes give "- A", "- B" and "a1", "b1".
                            sbLstName.AppendFormat("- {0}{1}",
                                sTable.GetString(m_FuncDictionary[funcId].Name), System.Environment.NewLine);
                            sbLstLabel.AppendFormat("{0}{1}",
                                sTable.GetString(stringValue), System.Environment.NewLine);
                        }
                    }
                }
            }

            // True only when at least one function differs. A scheme pair with no differences
            // returns false, just as a load failure does.
            if (sbLstName.Length > 0 && sbLstLabel.Length > 0)
            {
                nameDevLst = sbLstName.ToString();
                labelDevLst = sbLstLabel.ToString();
                isSuccess = true;
            }
            return isSuccess;
        }
        #endregion


        #region GetFunction
        /// <summary>
        /// ファンクションリストを取得する
        /// </summary>
        /// <param name="funcDictionary">ファンクションディクショナリ</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetFunction(Dictionary<int, FunctionInfo> funcDictionary)
        {
            // Each function is stored under its cached key. Add throws if the caller's dictionary
            // already holds that key, and this is not caught here.
            bool isSuccess = Init();
            FunctionInfo funcInfo;
            if (isSuccess)
            {
                foreach (int key in m_FuncDictionary.Keys)
                {
                    // LoadMUIResource receives a FunctionInfo newly constructed from the cached
                    // one, not the cached object itself.
                    funcInfo = new FunctionInfo(m_FuncDictionary[key]);

                    funcDictionary.Add(
                        key,
                        m_FunctionLoader.LoadMUIResource(funcInfo)
                        );
                }
            }
            return isSuccess;
        }
        #endregion

        #region GetParameter
        /// <summary>
        /// パラメータを取得する
        /// 見つからない場合はデフォルトから取得する
        /// </summary>
        /// <param name="schemeGuid">取得するスキームのGUID</param>
        /// <param name="paramDictionary">パラメタディクショナリ</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetParameter(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            // Init's result gates the read below. The powercfg profile is still fetched and loaded
            // even when Init failed.
            bool isSuccess = Init();
            try
            {
                XmlSPMPowercfg xmlPowercfg = XmlSPMPowercfg.Instance;
                if (xmlPowercfg != null)
                {
                    xmlPowercfg.Load();
                    XmlNode xmlNodeScheme = xmlPowercfg.GetPowerSchemesNode();
                    if (isSuccess && xmlNodeScheme != null)
                    {
                        // If LoadParam fails, whatever it partly added is cleared before the
                        // defaults are loaded. The defaults are then written back to the scheme. A
                        // failed save does not change isSuccess.
                        isSuccess = m_ParamLoader.LoadParam(ref schemeGuid, xmlNodeScheme, paramDictionary);

                        // スキームのパラメタ読込に失敗した場合はデフォルトのパラメタを取得する
                        if (!isSuccess)
                        {
                            paramDictionary.Clear();
                            isSuccess = GetParameterDefault(ref schemeGuid, paramDictionary);
                            if (isSuccess && m_ParamLoader.SaveParam(ref schemeGuid, xmlNodeScheme, paramDictionary))
                            {
                                xmlPowercfg.Save();
                            }
                        }
                    }
                    else
                    {
                        isSuccess = false;
                    }

                    if (isSuccess)
                    {

                        //ファンクションリストの更新対応
                        //現在のXMLから足りないパラメータがないか検索する
                        //足りないパラメータはデフォルトで追加する

                        Dictionary<int, FuncParamIndex> defFunc = null;
                        FuncParamIndex itemFunc = null;
                        bool isAdded = false;
                        int hzMAX = 0;
                        int percentMAX = 0;

                        // Ensures every cached function ID ends up with an entry, so CreateCommand
                        // and GetFuncCurValue find parameters for all of them.
                        foreach( int key in m_FuncDictionary.Keys ){

                            // For these two IDs, the first two AC display values are passed to the
                            // refresh-rate check. When it fails, the entry is dropped here and added
                            // again with its default indices below, and the scheme is saved.
                            if (System.Convert.ToInt32(FunctionId.CPU_CONTROL) == key
                                || System.Convert.ToInt32(FunctionId.OPERATION_SPEED) == key)
                            {
                                // With fewer than two AC display items the check is skipped and
                                // the existing entry is kept.
                                if (m_FuncDictionary[key].ACDisplayItems.Count > 1)
                                {
                                    hzMAX = m_FuncDictionary[key].ACDisplayItems[0].Value;
                                    percentMAX = m_FuncDictionary[key].ACDisplayItems[1].Value;

                                    if ( !GdiAPIStaticWrapper.CheckRefreshRate(hzMAX, percentMAX) )
                                    {
                                        // いったん消して再生成させる
                                        paramDictionary.Remove(key);
                                    }
                                }
                            }

                            // 同じファンクションの判定
                            if (!paramDictionary.ContainsKey(key))
                            {
                                // ファンクション追加(DefaultParam)
                                if (defFunc == null)
                                {
                                    // Defaults are loaded at most once per call, on the first
                                    // missing key, and their result is not checked. A key absent
                                    // from the defaults makes defFunc[key] throw
                                    // KeyNotFoundException, and the outer catch fails the whole
                                    // call.
                                    defFunc = new Dictionary<int, FuncParamIndex>();
                                    GetParameterDefault(ref schemeGuid, defFunc);
                                }

                                // ファンクションを追加
                                itemFunc = new FuncParamIndex();
                                itemFunc.ACIndex = defFunc[key].ACIndex;
                                itemFunc.DCIndex = defFunc[key].DCIndex;

                                // Modifying paramDictionary is allowed here because the loop
                                // enumerates m_FuncDictionary, not this dictionary.
                                paramDictionary.Add(key, itemFunc);
                                // 新規ファンクションを追加したら、ファンクションを保存しなおす必要がある
                                isAdded = true;
 
                            }

                        }

                        // Saves only when a function was added, which includes one that the
                        // refresh-rate check dropped.
                        if ( isAdded ){

                            // ファンクションを保存
                            isSuccess = SaveScheme(ref schemeGuid, paramDictionary);
                            
                        }

                    }
                }
            }
            catch (System.Exception)
            {
                // Any exception, including a missing default key, returns false. paramDictionary
                // may already have been partly changed by then.
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion

        #region GetParameterDefault
        /// <summary>
        /// デフォルトのパラメータを取得する
        /// </summary>
        /// <param name="schemeGuid">スキームのガイド</param>
        /// <param name="paramDictionary">パラメタディクショナリ</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetParameterDefault(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            // Reads from the default profile's Functions node, with the scheme GUID passed through
            // to LoadParamDefault. A null profile instance returns false.
            bool isSuccess = false;
            XmlSPMDefault xmlSPMDefault = XmlSPMDefault.Instance;
            if (xmlSPMDefault != null)
            {
                XmlNode xmlNodeFunctions = xmlSPMDefault.GetFunctionsNode();
                if (xmlNodeFunctions != null)
                {
                    isSuccess = m_ParamLoader.LoadParamDefault(ref schemeGuid, xmlNodeFunctions, paramDictionary);
                }
                else
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }
        #endregion

        #region SaveScheme
        /// <summary>
        /// スキームを保存する
        /// </summary>
        /// <param name="schemeGuid">スキームのガイド</param>
        /// <param name="paramDictionary">パラメタディクショナリ</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool SaveScheme(ref Guid schemeGuid, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            // Loads the powercfg profile before writing, and saves only after SaveParam succeeds.
            // The result of Save becomes the return value.
            bool isSuccess = false;
            XmlSPMPowercfg xmlPowercfg = XmlSPMPowercfg.Instance;
            if (xmlPowercfg != null)
            {
                xmlPowercfg.Load();
                XmlNode xmlNodeScheme = xmlPowercfg.GetPowerSchemesNode();
                if (xmlNodeScheme != null)
                {
                    isSuccess = m_ParamLoader.SaveParam(ref schemeGuid, xmlNodeScheme, paramDictionary);
                }
                else
                {
                    isSuccess = false;
                }

                if (isSuccess)
                {
                    isSuccess = xmlPowercfg.Save();
                }
            }
            return isSuccess;
        }
        #endregion

        #region GetFunctionBase
        /// <summary>
        /// ファンクションベースリストを取得する
        /// </summary>
        /// <param name="funcBaseList">ファンクションベースリスト格納先</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetFunctionBase(List<FunctionBase> funcBaseList)
        {
            // Reads from the base profile, not the default one, and does not need Init.
            bool isSuccess = false;
            XmlSPMBase xmlBase = XmlSPMBase.Instance;
            if (xmlBase != null)
            {
                XmlNode xmlNodeFuncs = xmlBase.GetFunctionsNode();
                if (xmlNodeFuncs != null)
                {
                    isSuccess = m_FunctionLoader.GetFunctionBase(xmlNodeFuncs, funcBaseList);
                }
                else
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }
        #endregion

        #region GetFunctionBaseUnSupported
        /// <summary>
        /// 対応していないファンクションのファンクションベースリストを取得する
        /// </summary>
        /// <param name="funcBaseList">ファンクションベースリスト格納先</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetFunctionBaseUnSupported(List<FunctionBase> funcBaseList)
        {
            // Init is required because the filter below compares against the cached function IDs.
            bool isSuccess = Init();
            if (isSuccess && funcBaseList != null)
            {
                // The list is emptied before filling, so earlier contents never leak into the
                // result.
                funcBaseList.Clear();
                isSuccess = GetFunctionBase(funcBaseList);
            }

            if (isSuccess)
            {
                // Walks backwards so that RemoveAt does not shift entries still to be visited. For
                // example, IDs [1,2,3] with 2 supported: i=2 keeps 3, i=1 removes 2, i=0 keeps 1,
                // giving [1,3].
                for (int i = funcBaseList.Count - 1; i >= 0; i--)
                {
                    if (m_FuncDictionary.ContainsKey(funcBaseList[i].ID))
                    {
                        funcBaseList.RemoveAt(i);
                    }
                }
            }
            else
            {
                // On failure the caller receives an empty list rather than a partial one.
                funcBaseList.Clear();
            }
            return isSuccess;
        }
        #endregion

        #region AddFunctionDefault
        /// <summary>
        /// デフォルトのベースファンクションを書き出す
        /// 新規・差分のベースファンクションを追加する。
        /// </summary>
        /// <param name="funcBaseList">ファンクションベースリスト</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool AddFunctionDefault(List<FunctionBase> funcBaseList)
        {
            bool isSuccess = false;

            XmlSPMDefault xmlSPMDefault = XmlSPMDefault.Instance;
            if (xmlSPMDefault != null)
            {
                XmlNode xmlNodeFunctions = xmlSPMDefault.GetFunctionsNode();
                if (xmlNodeFunctions != null)
                {
                    // ファンクションノードを初期化する
                    xmlNodeFunctions.RemoveAll();

                    // デフォルトのベースファンクションを書き出す
                    isSuccess = m_FunctionLoader.AddFunctionDefault(xmlNodeFunctions, funcBaseList);
                    // Save is evaluated first, so the file is written even when AddFunctionDefault
                    // failed. The cached dictionaries are not cleared here, and Init reloads only
                    // when one of them is empty.
                    isSuccess = xmlSPMDefault.Save() && isSuccess;
                }
                else
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }
        #endregion

        #region ResetDefault
        /// <summary>
        /// 構造化ストレージのデフォルトスキームを削除して初期化する
        /// </summary>
        public bool ResetDefault()
        {
            bool isSuccess = true;
            try
            {
                XmlSPMPowercfg xmlPowercfg = XmlSPMPowercfg.Instance;
                if (xmlPowercfg != null)
                {
                    // Success requires both Init and Save on the powercfg profile. A null instance
                    // still returns true.
                    isSuccess = xmlPowercfg.Init();
                    if (isSuccess)
                    {
                        isSuccess = xmlPowercfg.Save();
                    }
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion

        #endregion

        #region インスタンスメソッド

        #region CreateCommand
        /// <summary>
        /// カレント値で置き換えられたコマンドを作成する
        /// </summary>
        /// <param name="cmdBaseDictionary">ベースコマンドディクショナリ</param>
        /// <param name="paramDictionary">パラメタディクショナリ</param>
        /// <param name="cmdList">成形コマンドリスト</param>
        private bool CreateCommand(Dictionary<int, List<CommandBase>> cmdBaseDictionary,
                                  Dictionary<int, FuncParamIndex> paramDictionary,
                                  List<CommandInfo> cmdList)
        {
            // Only functions that have both base commands and a parameter entry produce commands.
            // An exception midway leaves the commands already added in cmdList and returns false.
            bool isSuccess = true;
            try
            {
                foreach (int funcid in cmdBaseDictionary.Keys)
                {
                    if (paramDictionary.ContainsKey(funcid))
                    {
                        foreach (CommandBase Cmdbase in cmdBaseDictionary[funcid])
                        {
                            CommandInfo cmdInfo = new CommandInfo();

                            cmdInfo.CommandID = Cmdbase.CommandID;
                            cmdInfo.Event = Cmdbase.Event;
                            cmdInfo.Flag = Cmdbase.Flag;
                            cmdInfo.SpecInfo = Cmdbase.SpecInfo1;
                            cmdInfo.State = Cmdbase.State;

                            // Both indices are read for every command, even though each command
                            // uses only the ones its selectors pick.
                            int acIndex = paramDictionary[funcid].ACIndex;
                            int dcIndex = paramDictionary[funcid].DCIndex;

                            // ACDCパラメタに置き換える
                            if (Cmdbase.ParamIndex1 == CommandBase.IndexAC)
                            {
                                cmdInfo.Param1 = m_FuncDictionary[funcid].ACDisplayItems[acIndex].Value;
                            }
                            else
                            {
                                cmdInfo.Param1 = m_FuncDictionary[funcid].DCDisplayItems[dcIndex].Value;
                            }

                            if (Cmdbase.ParamIndex2 == CommandBase.IndexAC)
                            {
                                cmdInfo.Param2 = m_FuncDictionary[funcid].ACDisplayItems[acIndex].Value;
                            }
                            else
                            {
                                cmdInfo.Param2 = m_FuncDictionary[funcid].DCDisplayItems[dcIndex].Value;
                            }

                            cmdList.Add(cmdInfo);
                        }
                    }
                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }
        #endregion

        #region Init

        /// <summary>
        /// データを初期化する
        /// </summary>
        private bool Init()
        {
            // Starts false, so a null profile instance fails without throwing.
            bool isSuccess = false;
            // Reloads when either dictionary is empty, so a default profile with no commands
            // triggers a reload on every call. Once both hold entries they stay cached, because no
            // shown code clears them.
            if (m_FuncDictionary.Count == 0 || m_CmdDictionary.Count == 0)
            {
                // リストをクリアする
                m_FuncDictionary.Clear();
                m_CmdDictionary.Clear();

                try
                {
                    XmlSPMDefault xmlSPMDefault = XmlSPMDefault.Instance;
                    if (xmlSPMDefault != null)
                    {
                        XmlNode xmlNodeFunctions = xmlSPMDefault.GetFunctionsNode();
                        if (xmlNodeFunctions != null)
                        {
                            isSuccess = m_FunctionLoader.LoadFunctionInfo(xmlNodeFunctions,
                                                                          m_FuncDictionary, m_CmdDictionary);
                        }
                        else
                        {
                            isSuccess = false;
                        }
                    }
                }
                catch (Exception)
                {
                    isSuccess = false;
                }
            }
            else
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        #endregion
    }

    #endregion
}
