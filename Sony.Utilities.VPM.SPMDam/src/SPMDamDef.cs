namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// SPMDamDef クラス
    /// </summary>
    class SPMDamDef
    {
        #region 構造化ストレージキー
        /// <summary>
        /// 共通化
        /// </summary>
        public const string PK_COMMON_SETTING_ROOT = "CommonSettings";
        /// <summary>
        /// デフォルトスキーム
        /// </summary>
        public const string PK_DEFAULT_SCHEME = "DefaultScheme";
        /// <summary>
        /// 光学ドライブ確認ダイアログ
        /// </summary>
        public const string PK_SHOWOPTICALDLG = "ShowOpticalDlg";
        /// <summary>
        /// SonyPowerCfg
        /// </summary>
        public const string PK_SONYPOWERCFG = "SonyPowerCfg";
        /// <summary>
        /// SPMデフォルト
        /// </summary>
        public const string PK_SPMDEFAULT = "SPMDefault";
        /// <summary>
        /// パワースキームリスト
        /// /CommonSettings/PowerSchemes/PowerScheme
        /// </summary>
        public const string PK_POWERSCHEME_ROOT = "PowerSchemes";
        /// <summary>
        /// パワースキーム
        /// /CommonSettings/PowerSchemes/PowerScheme
        /// </summary>
        public const string PK_POWERSCHEME = "PowerScheme";
        /// <summary>
        /// ガイド
        /// /CommonSettings/PowerSchemes/PowerScheme/@GUID
        /// </summary>
        public const string PK_GUID = "GUID";
        /// <summary>
        /// AC
        /// /CommonSettings/PowerSchemes/PowerScheme/@AC
        /// </summary>
        public const string PK_AC = "AC";
        /// <summary>
        /// DC
        /// /CommonSettings/PowerSchemes/PowerScheme/@DC
        /// </summary>
        public const string PK_DC = "DC";
        /// <summary>
        /// ファンクションリスト
        /// /SPMBase/SPMDefault/Functions
        /// </summary>
        public const string PK_FUNC_ROOT = "Functions";
        /// <summary>
        /// ファンクション
        /// /SPMBase/SPMDefault/Functions/Function
        /// </summary>
        public const string PK_FUNC = "Function";
        /// <summary>
        /// ID
        /// /SPMBase/SPMDefault/Functions/Function/@ID
        /// </summary>
        public const string PK_FUNC_ID = "ID";
        /// <summary>
        /// ガイド
        /// /SPMBase/SPMDefault/Functions/Function/@Name
        /// </summary>
        public const string PK_FUNC_NAME = "Name";
        /// <summary>
        /// 操作名
        /// /SPMBase/SPMDefault/Functions/Function/@Type
        /// </summary>
        public const string PK_FUNC_TYPE = "Type";
        /// <summary>
        /// 電源グループ
        /// /SPMBase/SPMDefault/Functions/Function/@Group
        /// </summary>
        public const string PK_FUNC_GROUP = "Group";
        /// <summary>
        /// フラグ
        /// /SPMBase/SPMDefault/Functions/Function/@Flag
        /// </summary>
        public const string PK_FUNC_FLAG = "Flag";
        /// <summary>
        /// 表示
        /// /SPMBase/SPMDefault/Functions/Function/Display
        /// </summary>
        public const string PK_DISPLAY_ROOT = "Display";
        /// <summary>
        /// 表示アイテム
        /// /SPMBase/SPMDefault/Functions/Function/Display/DisplayItem
        /// </summary>
        public const string PK_DISPLAYITEM = "DisplayItem";
        /// <summary>
        /// 表示名
        /// /SPMBase/SPMDefault/Functions/Function/Display/DisplayItem/@Label
        /// </summary>
        public const string PK_DISPLAY_LABEL = "Label";
        /// <summary>
        /// 表示オプション
        /// /SPMBase/SPMDefault/Functions/Function/Display/DisplayItem/@Option
        /// </summary>
        public const string PK_DISPLAY_OPTION = "Option";
        /// <summary>
        /// デフォルト
        /// /SPMBase/SPMDefault/Functions/Function/Default
        /// </summary>
        public const string PK_DEF_ROOT = "Default";
        /// <summary>
        /// デフォルト鍵
        /// /SPMBase/SPMDefault/Functions/Function/Default/DefaultItem
        /// </summary>
        public const string PK_DEF_ITEM = "DefaultItem";
        /// <summary>
        /// AC
        /// /SPMBase/SPMDefault/Functions/Function/Default/DefaultItem/@ACParamIndex
        /// </summary>
        public const string PK_ACPARAMINDEX = "ACParamIndex";
        /// <summary>
        /// DC
        /// /SPMBase/SPMDefault/Functions/Function/Default/DefaultItem/@DCParamIndex
        /// </summary>
        public const string PK_DCPARAMINDEX = "DCParamIndex";
        /// <summary>
        /// コマンド
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands
        /// </summary>
        public const string PK_CMD_ROOT = "Commands";
        /// <summary>
        /// コマンド
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command
        /// </summary>
        public const string PK_CMD = "Command";
        /// <summary>
        /// ID
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@ID
        /// </summary>
        public const string PK_CMD_ID = "ID";
        /// <summary>
        /// Event
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Event
        /// </summary>
        public const string PK_CMD_EVENT = "Event";
        /// <summary>
        /// State
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@State
        /// </summary>
        public const string PK_CMD_STATE = "State";
        /// <summary>
        /// FLAG
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Flag
        /// </summary>
        public const string PK_CMD_FLAG = "Flag";
        /// <summary>
        /// IndexParam1
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@ParamIndex1
        /// </summary>
        public const string PK_CMD_PARAMINDEX_1 = "ParamIndex1";
        /// <summary>
        /// IndexParam2
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@ParamIndex2
        /// </summary>
        public const string PK_CMD_PARAMINDEX_2 = "ParamIndex2";
        /// <summary>
        /// CommandFamily
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@CommandFamily
        /// </summary>
        public const string PK_CMD_FAMILY = "CommandFamily";
        /// <summary>
        /// コマンドアイテム
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/CommandItem
        /// </summary>
        public const string PK_CMD_ITEM = "CommandItem";
        /// <summary>
        /// CheckExistItem
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/CommandItem/@CheckExistItem
        /// </summary>
        public const string PK_CMD_CHECK = "CheckExistItem";
        /// <summary>
        /// SpecInfo1
        /// </summary>
        public const string PK_CMD_SPECINFO_1 = "SpecInfo1";
        /// <summary>
        /// CheckFlag
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/CommandItem/@CheckFlag
        /// </summary>
        public const string PK_CMD_CHECKFLAG = "CheckFlag";
        /// <summary>
        /// Param1
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Param1
        /// </summary>
        public const string PK_CMD_PARAM_1 = "Param1";
        /// <summary>
        /// Param2
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Param2
        /// </summary>
        public const string PK_CMD_PARAM_2 = "Param2";
        /// <summary>
        /// Param3
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Param3
        /// </summary>
        public const string PK_CMD_PARAM_3 = "Param3";
        /// <summary>
        /// Param4
        /// /SPMBase/SPMDefault/Functions/Function/Default/Commands/Command/@Param4
        /// </summary>
        public const string PK_CMD_PARAM_4 = "Param4";
        /// <summary>
        /// 仕様スキーム
        /// /SPMBase/SPMDefault/SpecSchemes
        /// </summary>
        public const string PK_SPECSCHEME_ROOT = "SpecSchemes";
        /// <summary>
        /// 仕様スキーム
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem
        /// </summary>
        public const string PK_SCHEME_ITEM = "SchemeItem";
        /// <summary>
        /// 仕様スキーム
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/@SchemeGUID
        /// </summary>
        public const string PK_SCHEME_GUID = "SchemeGUID";
        /// <summary>
        /// 仕様スキーム
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/@BaseGUID
        /// </summary>
        public const string PK_BASE_GUID = "BaseGUID";
        /// <summary>
        /// 仕様スキーム 表示上のスキーム名を格納 
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/@FriendlyName
        /// </summary>
        public const string PK_FRIENDLY_NAME = "FriendlyName";
        /// <summary>
        /// 仕様スキーム スキームの説明を格納 
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/@Description
        /// </summary>
        public const string PK_DESCRIPTION = "Description";
        /// <summary>
        /// 仕様スキーム トップディスプレイのスキーム名を格納する 
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/@TopDisplay
        /// </summary>
        public const string PK_TOPDISPLAY = "TopDisplay";
        /// <summary>
        /// サブグループ
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup
        /// </summary>
        public const string PK_SUBGROUP = "SubGroup";
        /// <summary>
        /// サブグループ
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup/@SubGroupGUID
        /// </summary>
        public const string PK_SUBGROUP_GUID = "SubGroupGUID";
        /// <summary>
        /// パワー
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup/@PowerSetting
        /// </summary>
        public const string PK_POWER_SETTING = "PowerSetting";
        /// <summary>
        /// ガイド
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup/@PowerSettingGUID
        /// </summary>
        public const string PK_POWER_SETTING_GUID = "PowerSettingGUID";
        /// <summary>
        /// パワー
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup/@PowerSettingGUID/@ACValue
        /// </summary>
        public const string PK_ACVALUE = "ACValue";
        /// <summary>
        /// パワー
        /// /SPMBase/SPMDefault/SpecSchemes/SchemeItem/SubGroup/@DCValue
        /// </summary>
        public const string PK_DCVALUE = "DCValue";

        #endregion
    }
}
