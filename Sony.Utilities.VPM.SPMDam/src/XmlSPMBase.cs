/*
 * Provides one lazily created, process-wide document loaded from CommonPath.SPMBasePath, and
 * read-only access to its root, common-settings, function-list and spec-scheme nodes. Its GetNode
 * override does not create missing nodes, so each section getter returns null when that section is
 * absent. Callers such as SchemeLoader.GetFunctionBase check for that null. Instance uses
 * double-checked locking on a volatile field. A failed load leaves the instance null so the next
 * access tries again. ReleaseInstance drops the document so the next Instance reloads the file.
 */
using System;
using System.Xml;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// クラスXmlSPMBase
    /// </summary>
    internal class XmlSPMBase : SPMProfile
    {
        #region 変数一覧
        /// <summary>
        /// XMLファイルパス
        /// </summary>
        static private string m_xmlPath = CommonPath.SPMBasePath;

        /// <summary>同期オブジェクト用排他クラスのインスタンス</summary>
        static private object m_SyncObject = new object();

        /// <summary>XmlSPMBaseのインスタンス</summary>
        static private volatile XmlSPMBase m_Instance;

        #endregion

        #region メソッドのオーバーライド

        #region コンストラクタ

        #region XmlSPMBase
        /// <summary>
        /// XmlSPMBaseクラスのデフォルトコンストラクタ(他クラスからの参照不許可)
        /// 単一のXmlSPMBaseのインスタンスを作成する
        /// </summary>
        private XmlSPMBase()
        {
        }
        #endregion

        #endregion

        #region GetNode
        /// <summary>
        /// XMLノードを取得する
        /// </summary>
        /// <param name="xmlNodeRoot">取得するノードのルートノード</param>
        /// <param name="stringNodeName">取得するノードの名前</param>
        /// <returns>指定した名前のノード</returns>
        public override XmlNode GetNode(XmlNode xmlNodeRoot, string stringNodeName)
        {
            // Unlike SPMProfile.GetNode, an absent node is returned as null and never appended.
            // Because GetNode is virtual, this also holds for the section getters below.
            XmlNode xmlNode = null;
            try
            {
                if (xmlNodeRoot != null)
                {
                    // ノードを取得する
                    xmlNode = xmlNodeRoot.SelectSingleNode(stringNodeName);
                }
            }
            catch (System.Exception)
            {
                xmlNode = null;
            }
            return xmlNode;
        }
        #endregion

        #endregion

        #region インスタンスメソッド

        #region インスタンスの制御
        /// <summary>
        /// XmlSPMBaseインスタンスの取得
        /// </summary>
        static public XmlSPMBase Instance
        {
            get
            {
                // The first check avoids the lock once the document exists. The second one, inside
                // the lock, stops two threads that both saw null from loading the file twice.
                if (m_Instance == null)
                {
                    lock (m_SyncObject)
                    {
                        if (m_Instance == null)
                        {
                            XmlSPMBase xmlSPMBase = new XmlSPMBase();
                            if (xmlSPMBase != null)
                            {
                                try
                                {
                                    // m_Instance is assigned only after Load succeeds, so a
                                    // half-loaded document is never published. A load failure is
                                    // swallowed and the property returns null.
                                    xmlSPMBase.Load(m_xmlPath);
                                    m_Instance = xmlSPMBase;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// XmlSPMBaseインスタンスの解放
        /// </summary>
        static public void ReleaseInstance()
        {
            if (m_Instance != null)
            {
                lock (m_SyncObject)
                {
                    if (m_Instance != null)
                    {
                        // Later Instance calls load a fresh document from disk. Callers that still
                        // hold the old reference keep using it.
                        m_Instance = null;
                    }
                }
            }
        }
        #endregion

        #region SPMBaseの更新

        #region GetSPMBaseNode
        /// <summary>
        /// SPMBaseのルートノードを返す
        /// </summary>
        /// <returns>SPMBaseのルートノード</returns>
        public XmlNode GetSPMBaseNode()
        {
            // Null if the document has no root element. GetNode then receives a null root and
            // returns null.
            return this.DocumentElement;
        }
        #endregion

        #region GetCommonSettingsNode
        /// <summary>
        /// SPMBaseの共通設定ノードを返す
        /// </summary>
        /// <returns>SPMBaseの共通設定ノード</returns>
        public XmlNode GetCommonSettingsNode()
        {
            // Looks up a direct child of the root by name. An absent section yields null rather
            // than a new element.
            return GetNode(GetSPMBaseNode(), SPMDamDef.PK_COMMON_SETTING_ROOT);
        }
        #endregion

        #region GetFunctionsNode
        /// <summary>
        /// SPMBaseのファンクションリストノードを返す
        /// </summary>
        /// <returns>SPMBaseのファンクションリストノード</returns>
        public XmlNode GetFunctionsNode()
        {
            return GetNode(GetSPMBaseNode(), SPMDamDef.PK_FUNC_ROOT);
        }
        #endregion

        #region GetSpecSchemesNode
        /// <summary>
        /// SPMBaseの仕様スキームノードを返す
        /// </summary>
        /// <returns>SPMBaseの仕様スキームノード</returns>
        public XmlNode GetSpecSchemesNode()
        {
            return GetNode(GetSPMBaseNode(), SPMDamDef.PK_SPECSCHEME_ROOT);
        }
        #endregion
        #endregion

        #endregion

    }
}
