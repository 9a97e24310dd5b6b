/*
 * Holds one command definition: an ID, event and state values, two parameter selectors, a flag and
 * a spec string, kept as plain get/set properties with no checks on the values. IndexAC and
 * IndexDC are the values the selectors are meant to hold. When SchemeLoader.CreateCommand builds
 * commands, a selector equal to IndexAC takes the AC display value of its function, and any other
 * value takes the DC one.
 */
using System;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// CommandBase クラス
    /// </summary>
    class CommandBase
    {
        #region 定数
        /// <summary>ACのインデックス定数</summary>
        public const int IndexAC = 0;
        /// <summary>DCインデックス定数</summary>
        public const int IndexDC = 1;

        #endregion

        #region メンバ変数
        /// <summary>ID</summary>
        private int m_CommandID;
        /// <summary>イベント ガイド</summary>
        private UInt32 m_Event;
        /// <summary>状態 ガイド</summary>
        private UInt32 m_State;
        /// <summary>パラメタインデックス</summary>
        private int m_ParamIndex1;
        /// <summary>パラメタインデックス2</summary>
        private int m_ParamIndex2;
        /// <summary>フラグ</summary>
        private int m_Flag;
        /// <summary>スペックフラグ</summary>
        private string m_SpecInfo1;
        #endregion

        #region プロパティ
        /// <summary>
        /// コマンドIDのゲッター/セッター
        /// </summary>
        public int CommandID
        {
            get { return m_CommandID; }
            set { m_CommandID = value; }
        }
        /// <summary>
        /// イベントのゲッター/セッター
        /// </summary>
        public UInt32 Event
        {
            get { return m_Event; }
            set { m_Event = value; }
        }

        /// <summary>
        /// 状態のゲッター/セッター
        /// </summary>
        public UInt32 State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        ///　パラメタ1のゲッター/セッター
        /// </summary>
        public int ParamIndex1
        {
            // Compared only with IndexAC when commands are built. So 0 picks the AC value, while 1
            // (IndexDC), 2 or -1 all pick the DC value.
            get { return m_ParamIndex1; }
            set { m_ParamIndex1 = value; }
        }

        /// <summary>
        /// パラメタ2のゲッター/セッター
        /// </summary>
        public int ParamIndex2
        {
            get { return m_ParamIndex2; }
            set { m_ParamIndex2 = value; }
        }

        /// <summary>
        /// スペック情報のゲッター/セッター
        /// </summary>
        public string SpecInfo1
        {
            // Null until set. CreateCommand assigns it as is to CommandInfo.SpecInfo.
            get { return m_SpecInfo1; }
            set { m_SpecInfo1 = value; }
        }

        /// <summary>
        /// コマンドフラグのゲッター/セッター
        /// </summary>
        public int Flag
        {
            // Passed straight through to CommandInfo.Flag when commands are built.
            get { return m_Flag; }
            set { m_Flag = value; }
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CommandBase()
        {
        }
        #endregion
    }
}
