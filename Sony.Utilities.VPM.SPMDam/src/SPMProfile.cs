/*
 * Extends XmlDocument with three helpers: find-or-create a child node, set an attribute (creating
 * it if absent), and read an attribute. Each helper catches every exception and turns it into null
 * or false, so callers only test return values. GetNode is virtual so derived profiles can change
 * how nodes are looked up. XmlSPMBase overrides it so that missing nodes are not created.
 */
using System.Xml;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// クラスSPMProfile
    /// </summary>
    internal class SPMProfile : XmlDocument
    {
        /// <summary>
        /// XMLノードを取得する
        /// 指定したノードが存在しない場合は作成する
        /// </summary>
        /// <param name="xmlNodeRoot">取得するノードのルートノード</param>
        /// <param name="stringNodeName">取得するノードの名前</param>
        /// <returns>指定した名前のノード</returns>
        public virtual XmlNode GetNode(XmlNode xmlNodeRoot, string stringNodeName)
        {
            // Stays null when the root is null, so a null root returns null without throwing.
            XmlNode xmlNode = null;
            try
            {
                if (xmlNodeRoot != null)
                {
                    // ノードを取得する
                    xmlNode = xmlNodeRoot.SelectSingleNode(stringNodeName);
                    // The name is used as an XPath expression by SelectSingleNode and as an
                    // element name by CreateElement. A name that is valid XPath but not a valid
                    // element name makes CreateElement throw, which is caught and gives null.
                    // AppendChild also throws if the root belongs to another document.
                    if (xmlNode == null)
                    {
                        // 指定したノードが存在しない場合は作成する
                        xmlNode = xmlNodeRoot.AppendChild(CreateElement(stringNodeName));
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure, including a bad XPath, yields null rather than a partly built node.
                xmlNode = null;
            }
            return xmlNode;
        }

        /// <summary>
        /// XML属性を設定する
        /// 指定した属性が存在しない場合は作成する
        /// </summary>
        /// <param name="xmlNodeRoot">属性値を設定するノード</param>
        /// <param name="stringAttributeName">設定する属性の名前</param>
        /// <param name="stringAttributeValue">設定する属性の値</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool SetAttributeValue(XmlNode xmlNodeRoot, string stringAttributeName, string stringAttributeValue)
        {
            // Starts true, so a null root returns true even though nothing was written.
            bool isSuccess = true;
            try
            {
                if (xmlNodeRoot != null)
                {
                    // 属性名を取得する
                    XmlAttribute attribute = xmlNodeRoot.Attributes[stringAttributeName];
                    // XmlNode.Attributes is null for non-element nodes. The indexer above then
                    // throws, which is caught below and returns false.
                    if (attribute == null)
                    {
                        // 指定した属性が存在しない場合は作成する
                        attribute = xmlNodeRoot.Attributes.Append(CreateAttribute(stringAttributeName));
                    }
                    // 属性値を設定する
                    attribute.Value = stringAttributeValue;
                }
            }
            catch (System.Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// XML属性を取得する
        /// </summary>
        /// <param name="xmlNodeRoot">属性を取得するノード</param>
        /// <param name="stringAttributeName">取得する属性の名前</param>
        /// <param name="stringAttributeValue">取得した属性の値</param>
        /// <returns>[true]正常に終了する </br>[false] 異常終了</returns>
        public bool GetAttributeValue(XmlNode xmlNodeRoot, string stringAttributeName, ref string stringAttributeValue)
        {
            // Starts true, so a null root returns true and leaves the ref value untouched.
            bool isSuccess = true;
            try
            {
                if (xmlNodeRoot != null)
                {
                    XmlAttribute attribute = xmlNodeRoot.Attributes[stringAttributeName];
                    if (attribute == null)
                    {
                        // A missing attribute returns false and leaves the caller's value
                        // unchanged. For example, a caller that preset "0" still holds "0".
                        isSuccess = false;
                    }
                    else
                    {
                        stringAttributeValue = attribute.Value;
                    }
                }
            }
            catch (System.Exception)
            {
                // Also covers non-element nodes, whose Attributes is null.
                isSuccess = false;
            }
            return isSuccess;
        }

    }
}
