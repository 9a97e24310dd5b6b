/*
 * Keeps a map from function IDs to AC and DC parameter indexes for one power scheme, read from and
 * written to XML. LoadParam reads the Function children of the PowerScheme element whose GUID
 * attribute matches. LoadParamDefault builds the same map from a separate Function list, taking a
 * scheme-specific DefaultItem when one matches and the Default element's own attributes otherwise.
 * SaveParam finds or creates the scheme element and hands it to SaveSchemeParam, which updates
 * existing Function nodes and appends the rest. Every method catches all exceptions and returns
 * false, so the caller's dictionary may be left partly filled.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMDam
{
    class ParamLoader
    {
        /// <summary>
        /// Returns true only when a matching scheme is found and all its Function nodes parse; a
        /// missing attribute, a non-integer value or an ID already in the dictionary makes
        /// Dictionary.Add or int.Parse throw, giving false.
        /// </summary>
        public bool LoadParam(ref Guid guidScheme, XmlNode xmlNodeSchemeRoot, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool bRet = false;

            try
            {
                String strScheme = String.Empty;
                FuncParamIndex funcParam = null;
                foreach (XmlNode xmlNodeScheme in xmlNodeSchemeRoot.SelectNodes("PowerScheme"))
                {
                    strScheme = xmlNodeScheme.Attributes["GUID"].Value;
                    // Guid.ToString() yields the hyphenated form without braces, compared ignoring
                    // case, so a braced GUID attribute never matches.
                    if (String.Compare(guidScheme.ToString(), strScheme, true) == 0)
                    {
                        int funcID = -1;
                        foreach (XmlNode xmlNodeFunc in xmlNodeScheme.SelectNodes("Function"))
                        {
                            funcParam = new FuncParamIndex();

                            funcID = int.Parse(xmlNodeFunc.Attributes["ID"].Value);
                            funcParam.ACIndex = int.Parse(xmlNodeFunc.Attributes["ACParamIndex"].Value);
                            funcParam.DCIndex = int.Parse(xmlNodeFunc.Attributes["DCParamIndex"].Value);

                            paramDictionary.Add(funcID, funcParam);
                        }
                        // Only the first matching scheme is read, and a matching scheme with no
                        // Function children still returns true.
                        bRet = true;
                        break;
                    }
                }
                                
            }
            catch (Exception)
            {
                bRet = false;
            }

            return bRet;
        }

        public bool LoadParamDefault(ref Guid guidScheme, XmlNode xmlNodeFunctionRoot, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            // Starts true, so a root with no Function nodes succeeds with nothing added.
            bool bRet = true;
            try
            {
                bool bSchemeFind = false;
                int iFuncID = -1;
                XmlNode xmlFuncDefaultNode = null;
                FuncParamIndex funcParam = null;
                string strSchemeDefault = string.Empty;
                foreach (XmlNode xmlNodeFuncNode in xmlNodeFunctionRoot.SelectNodes("Function"))
                {
                    bSchemeFind = false;
                    funcParam = new FuncParamIndex();
                    iFuncID = int.Parse(xmlNodeFuncNode.Attributes["ID"].Value);
                    // A Function without a Default child yields null here, so the next loop throws
                    // and the method returns false.
                    xmlFuncDefaultNode = xmlNodeFuncNode.SelectSingleNode("Default");
                    foreach (XmlNode xmlSchemeDefaultNode in xmlFuncDefaultNode.SelectNodes("DefaultItem"))
                    {
                        strSchemeDefault = xmlSchemeDefaultNode.Attributes["GUID"].Value;
                        if (string.Compare(guidScheme.ToString(), strSchemeDefault, true) == 0)
                        {
                            funcParam.ACIndex = int.Parse(xmlSchemeDefaultNode.Attributes["ACParamIndex"].Value);
                            funcParam.DCIndex = int.Parse(xmlSchemeDefaultNode.Attributes["DCParamIndex"].Value);
                            bSchemeFind = true;
                            break;
                        }
                    }
                    // For example, with DefaultItems for two other schemes only, the indexes come
                    // from the ACParamIndex and DCParamIndex attributes on Default itself.
                    if (!bSchemeFind)
                    {
                        funcParam.ACIndex = int.Parse(xmlFuncDefaultNode.Attributes["ACParamIndex"].Value);
                        funcParam.DCIndex = int.Parse(xmlFuncDefaultNode.Attributes["DCParamIndex"].Value);
                    }
                    paramDictionary.Add(iFuncID, funcParam);
                }
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Writes into the first PowerScheme whose GUID matches, ignoring case; the result is
        /// whatever SaveSchemeParam returns.
        /// </summary>
        public bool SaveParam(ref Guid guidScheme, XmlNode xmlNodeSchemeRoot, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool bRet = true;

            try
            {
                XmlNode xmlNodeScheme = null;
                String strScheme = String.Empty;
                foreach (XmlNode xmlNodeSchemeTemp in xmlNodeSchemeRoot.SelectNodes("PowerScheme"))
                {
                    strScheme = xmlNodeSchemeTemp.Attributes["GUID"].Value;
                    if (String.Compare(guidScheme.ToString(), strScheme, true) == 0)
                    {
                        xmlNodeScheme = xmlNodeSchemeTemp;
                        break;
                    }
                }

                if (xmlNodeScheme == null)
                {
                    xmlNodeScheme = xmlNodeSchemeRoot.OwnerDocument.CreateElement("PowerScheme");
                    XmlAttribute xmlAttribute = xmlNodeSchemeRoot.OwnerDocument.CreateAttribute("GUID");
                    // Stored in the same Guid.ToString() form that the load methods compare
                    // against, so a later LoadParam finds this scheme.
                    xmlAttribute.Value = guidScheme.ToString();
                    xmlNodeScheme.Attributes.Append(xmlAttribute);
                    xmlNodeSchemeRoot.AppendChild(xmlNodeScheme);
                }

                bRet = SaveSchemeParam(xmlNodeScheme, paramDictionary);

            }
            catch (Exception)
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// If XmlSPMPowercfg.Instance is null, nothing is written and true is returned.
        /// </summary>
        bool SaveSchemeParam(XmlNode xmlNodeScheme, Dictionary<int, FuncParamIndex> paramDictionary)
        {
            bool bRet = true;
            try
            {
                // Collects the IDs updated in place so the second pass appends only keys with no
                // existing node; for example, nodes 1 and 2 with keys 2 and 3 update node 2, leave
                // node 1 untouched and append node 3.
                List<int> callSuccessList = new List<int>();
                XmlSPMPowercfg xmlSPMPowercfg = XmlSPMPowercfg.Instance;
                if (xmlSPMPowercfg != null)
                {
                    int iFuncID = -1;
                    string strValue = string.Empty;
                    foreach (XmlNode xmlNodeFunc in xmlNodeScheme.SelectNodes("Function"))
                    {
                        iFuncID = int.Parse(xmlNodeFunc.Attributes["ID"].Value);
                        if (paramDictionary.ContainsKey(iFuncID))
                        {
                            callSuccessList.Add(iFuncID);

                            strValue = paramDictionary[iFuncID].ACIndex.ToString();
                            // An existing Function node lacking this attribute makes the indexer
                            // return null and the assignment throw, returning false with earlier
                            // updates already applied.
                            xmlNodeFunc.Attributes["ACParamIndex"].Value = strValue;

                            strValue = paramDictionary[iFuncID].DCIndex.ToString();
                            xmlNodeFunc.Attributes["DCParamIndex"].Value = strValue;
                        }
                    }

                    XmlNode FuncNode = null;
                    foreach (int iFuncIDTemp in paramDictionary.Keys)
                    {
                        if (!callSuccessList.Contains(iFuncIDTemp))
                        {
                            // New Function elements are built through the XmlSPMPowercfg singleton
                            // before being appended under the scheme node.
                            FuncNode = xmlSPMPowercfg.CreateElement("Function");
                            xmlSPMPowercfg.SetAttributeValue(FuncNode, "ID", iFuncIDTemp.ToString());

                            xmlSPMPowercfg.SetAttributeValue(FuncNode, "ACParamIndex", paramDictionary[iFuncIDTemp].ACIndex.ToString());
                            xmlSPMPowercfg.SetAttributeValue(FuncNode, "DCParamIndex", paramDictionary[iFuncIDTemp].DCIndex.ToString());      
                            xmlNodeScheme.AppendChild(FuncNode);
                        }
                    }
                }
            }
            catch (Exception)
            {
                bRet = false;
            }
            return bRet;
        }
    }
}
