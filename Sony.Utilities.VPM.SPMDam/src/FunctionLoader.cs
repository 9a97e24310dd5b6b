/*
 * Parses function definitions from XML into FunctionInfo, CommandBase and FunctionBase objects,
 * and writes FunctionBase lists back into the default profile as Function elements.
 * LoadFunctionInfo is all or nothing: the first Function that fails to parse empties both output
 * dictionaries. GetFunctionBase reads the fuller form, with CommandFamily groups and
 * CheckExistItem entries. AddFunctionDefault flattens those families into one Commands element per
 * function. Numeric attributes go through int.Parse or uint.Parse, so a missing attribute or
 * non-numeric text throws, and each method's catch turns that into false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Sony.Utilities.VPM.SPMCommon;

namespace Sony.Utilities.VPM.SPMDam
{
    /// <summary>
    /// FunctionLoader
    /// </summary>
    internal class FunctionLoader
    {

        /// <summary>
        /// The string table is created on the first LoadMUIResource call and reused after that.
        /// </summary>
        private StringTable m_StringTable;

        public bool LoadFunctionInfo(XmlNode xmlNodeFunctions, Dictionary<int, FunctionInfo> dictionaryFunction,
                Dictionary<int, List<CommandBase>> dictionaryCommandBase)
        {
            bool ret = true;
            int funId = -1;
            FunctionInfo info = null;
            List<CommandBase> commandBaseList = null;
            try
            {
                // Both outputs are cleared first, so they hold only the functions under this node.
                dictionaryFunction.Clear();
                dictionaryCommandBase.Clear();
                // A null xmlNodeFunctions throws here, and the catch returns false with both
                // dictionaries empty.
                foreach (XmlNode xmlNodeFunction in xmlNodeFunctions.SelectNodes("Function"))
                {
                    info = new FunctionInfo();
                    commandBaseList = new List<CommandBase>();
                    funId = GetSingleFunction(xmlNodeFunction, info);
                    // A parsed ID below zero counts as failure, because GetSingleFunction returns
                    // -1 to signal an error. A function without a Commands child also fails, since
                    // GetFunctionCommandsBase then returns false.
                    if ((funId >= 0) && GetFunctionCommandsBase(xmlNodeFunction.SelectSingleNode("Commands"), commandBaseList))
                    {
                        // A repeated ID makes Dictionary.Add throw, so the method returns false
                        // through the catch, which clears both dictionaries too.
                        dictionaryFunction.Add(funId, info);
                        dictionaryCommandBase.Add(funId, commandBaseList);
                    }
                    else {
                        // Stopping at the first failure discards the functions already added. For
                        // example, if the third Function has no Commands child, the first two are
                        // removed too and the method returns false.
                        ret = false;
                        dictionaryFunction.Clear();
                        dictionaryCommandBase.Clear();
                        break;            
                    }                    
                }
            }
            catch (Exception ex)
            {                
                ret = false;
                dictionaryFunction.Clear();
                dictionaryCommandBase.Clear();
            }
            return ret;
        }

        public bool GetFunctionCommandsBase(XmlNode xmlNodeCommandBase, List<CommandBase> listCommandBase)
        {
            bool ret = true;
            CommandBase commandBase = null;

            try
            {
                // A null node, which is what a Function without a Commands child passes in, throws
                // here and makes the result false. Items parsed before a failing one stay in
                // listCommandBase, but LoadFunctionInfo discards that list anyway.
                foreach (XmlNode xmlNodeCommand in xmlNodeCommandBase.SelectNodes("CommandItem"))
                {
                    commandBase = new CommandBase();
                    // uint.Parse rejects a leading minus sign, so Event and State must be
                    // non-negative. Flag, ID and the two parameter indexes are parsed as int and
                    // accept negative values.
                    commandBase.Event      = uint.Parse(xmlNodeCommand.Attributes["Event"].Value);
                    commandBase.Flag       = int.Parse(xmlNodeCommand.Attributes["Flag"].Value);
                    commandBase.CommandID  = int.Parse(xmlNodeCommand.Attributes["ID"].Value);
                    commandBase.State      = uint.Parse(xmlNodeCommand.Attributes["State"].Value);
                    commandBase.ParamIndex1 = int.Parse(xmlNodeCommand.Attributes["ParamIndex1"].Value);
                    commandBase.ParamIndex2 = int.Parse(xmlNodeCommand.Attributes["ParamIndex2"].Value);
                    // SpecInfo1 is kept as raw text, but the attribute must still exist, or the
                    // null value throws.
                    commandBase.SpecInfo1   = xmlNodeCommand.Attributes["SpecInfo1"].Value;
                    listCommandBase.Add(commandBase);
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            
            return ret;
        }


        public bool GetFunctionBase(System.Xml.XmlNode xmlNodeFuncBase, List<FunctionBase> listFuncBase)
        {
            bool ret = true;

            try
            {
                XmlNode xmlNode = null;
                FunctionBase funcCell = null;
                CommandFamily cmdFamily = null;
                CheckItem checkItem = null;
                CommandInfo cmdInfo = null;

                // This list is neither cleared at the start nor on failure, so functions appended
                // before a bad one remain after false is returned. DataManager clears the list
                // before calling.
                foreach (XmlNode xmlNodeFunc in xmlNodeFuncBase.SelectNodes("Function"))
                {
                    funcCell = new FunctionBase();
                    funcCell.ID = int.Parse(xmlNodeFunc.Attributes["ID"].Value);
                    funcCell.Group = xmlNodeFunc.Attributes["Group"].Value;
                    funcCell.Flag = int.Parse(xmlNodeFunc.Attributes["Flag"].Value);
                    funcCell.Name = xmlNodeFunc.Attributes["Name"].Value;
                    funcCell.Type = int.Parse(xmlNodeFunc.Attributes["Type"].Value);
                    // SelectSingleNode returns null when Display or Default is absent. The nodes
                    // are kept as references into the source document, and AddFunctionDefault
                    // later imports copies of them.
                    funcCell.DisplayNode = xmlNodeFunc.SelectSingleNode("Display");
                    funcCell.DefaultNode = xmlNodeFunc.SelectSingleNode("Default");

                    xmlNode = xmlNodeFunc.SelectSingleNode("Commands");
                    // A function without a Commands child gives a null node here; the throw that
                    // follows makes the whole call return false.
                    foreach (XmlNode xmlNodeCommand in xmlNode.SelectNodes("CommandFamily"))
                    {
                        cmdFamily = new CommandFamily();
                        foreach (XmlNode xmlNodeCmdItem in xmlNodeCommand.SelectNodes("CommandItem"))
                        {
                            cmdInfo = new CommandInfo();
                            cmdInfo.CommandID = int.Parse(xmlNodeCmdItem.Attributes["ID"].Value);
                            cmdInfo.Event = uint.Parse(xmlNodeCmdItem.Attributes["Event"].Value);
                            cmdInfo.Flag = int.Parse(xmlNodeCmdItem.Attributes["Flag"].Value);
                            cmdInfo.State = uint.Parse(xmlNodeCmdItem.Attributes["State"].Value);
                            cmdInfo.Param1 = int.Parse(xmlNodeCmdItem.Attributes["ParamIndex1"].Value);
                            cmdInfo.Param2 = int.Parse(xmlNodeCmdItem.Attributes["ParamIndex2"].Value);
                            cmdInfo.SpecInfo = xmlNodeCmdItem.Attributes["SpecInfo1"].Value;
                            cmdFamily.CmdList.Add(cmdInfo);
                        }

                        // CheckExistItem entries are collected for each family, next to that
                        // family's command items, in document order.
                        foreach (XmlNode xmlNodeCheckItem in xmlNodeCommand.SelectNodes("CheckExistItem"))
                        {
                            checkItem = new CheckItem();
                            checkItem.CheckFlag = int.Parse(xmlNodeCheckItem.Attributes["CheckFlag"].Value);
                            checkItem.Param1 = xmlNodeCheckItem.Attributes["Param1"].Value;
                            checkItem.Param2 = xmlNodeCheckItem.Attributes["Param2"].Value;
                            checkItem.Param3 = xmlNodeCheckItem.Attributes["Param3"].Value;
                            checkItem.Param4 = xmlNodeCheckItem.Attributes["Param4"].Value;
                            cmdFamily.CheckList.Add(checkItem);
                        }
                        funcCell.CmdFamilyList.Add(cmdFamily);
                    }
                    listFuncBase.Add(funcCell);
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;

        }


        /// <summary>
        /// Add Functions that have commands into the Profile.
        /// </summary>
        /// <param name="xmlNodeFunctionRoot"></param>
        /// <param name="listFunctionBase"></param>
        /// <returns></returns>
        public bool AddFunctionDefault(System.Xml.XmlNode xmlNodeFunctionRoot, List<FunctionBase> listFunctionBase)
        {
            bool ret = true;
            try
            {
                // The profile is used only to create elements. xmlNodeFunctionRoot must belong to
                // the same document, because appending an element created in another XmlDocument
                // throws, and that throw ends in false.
                XmlSPMDefault profDefault = XmlSPMDefault.Instance;
                if (profDefault != null)
                {
                    XmlNode xmlNodeFunctionChild = null;
                    XmlNode xmlNodeCommands = null;
                    XmlNode xmlNodeCmdItem = null;
                    foreach (FunctionBase funcBase in listFunctionBase)
                    {
                        // A function without Display or Default could not be loaded back from the
                        // profile, so it is skipped like one without command items.
                        if (funcBase.DisplayNode == null || funcBase.DefaultNode == null)
                        {
                            continue;
                        }
                        xmlNodeFunctionChild = profDefault.CreateElement("Function");
                        profDefault.SetAttributeValue(xmlNodeFunctionChild, "ID", funcBase.ID.ToString());
                        profDefault.SetAttributeValue(xmlNodeFunctionChild, "Flag", funcBase.Flag.ToString());
                        profDefault.SetAttributeValue(xmlNodeFunctionChild, "Type", funcBase.Type.ToString());
                        profDefault.SetAttributeValue(xmlNodeFunctionChild, "Name", funcBase.Name);
                        profDefault.SetAttributeValue(xmlNodeFunctionChild, "Group", funcBase.Group);
                        // The Display and Default nodes belong to the source document, so deep
                        // copies are imported before they are appended.
                        xmlNodeFunctionChild.AppendChild(xmlNodeFunctionChild.OwnerDocument.ImportNode(funcBase.DisplayNode, true));
                        xmlNodeFunctionChild.AppendChild(xmlNodeFunctionChild.OwnerDocument.ImportNode(funcBase.DefaultNode, true));

                        xmlNodeCommands = profDefault.CreateElement("Commands");
                        // All families are flattened into one Commands element, and CheckList
                        // entries are not written. For example, two families holding 2 and 1
                        // command items give one Commands element with 3 CommandItem children.
                        foreach (CommandFamily cmdFamily in funcBase.CmdFamilyList)
                        {
                            foreach (CommandInfo cmdInfo in cmdFamily.CmdList)
                            {
                                xmlNodeCmdItem = profDefault.CreateElement("CommandItem");
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "ID", cmdInfo.CommandID.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "Event", cmdInfo.Event.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "Flag", cmdInfo.Flag.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "State", cmdInfo.State.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "ParamIndex1", cmdInfo.Param1.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "ParamIndex2", cmdInfo.Param2.ToString());
                                profDefault.SetAttributeValue(xmlNodeCmdItem, "SpecInfo1", cmdInfo.SpecInfo.ToString());
                                xmlNodeCommands.AppendChild(xmlNodeCmdItem);
                            }                         
                        }

                        // A function reaches the root only when at least one CommandItem was
                        // written; otherwise the built element is dropped. Nothing is saved here,
                        // so the caller must save the profile, and functions appended before an
                        // exception stay in place.
                        if (xmlNodeCommands.ChildNodes.Count > 0)
                        {
                            xmlNodeFunctionChild.AppendChild(xmlNodeCommands);
                            xmlNodeFunctionRoot.AppendChild(xmlNodeFunctionChild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;

        }

        #region Private Functions

        // load resource string
        public FunctionInfo LoadMUIResource(FunctionInfo functionInfo)
        {
            try
            {
                if (m_StringTable == null)
                {
                    m_StringTable = new StringTable();
                }
                // Group, Name and every AC and DC label are replaced by whatever
                // StringTable.GetString returns for them.
                functionInfo.Group = m_StringTable.GetString(functionInfo.Group);
                functionInfo.Name = m_StringTable.GetString(functionInfo.Name);

                foreach (DisplayItem label in functionInfo.ACDisplayItems)
                {
                    label.Label = m_StringTable.GetString(label.Label);
                }

                foreach (DisplayItem label in functionInfo.DCDisplayItems)
                {
                    label.Label = m_StringTable.GetString(label.Label);
                }
            }
            catch (Exception ex)
            {
            }
            // A failure part way through returns the same object with only the fields translated
            // so far.
            return functionInfo;
        }

        private bool GetFunctionDisplayItems(XmlNode xmlNodeDispItem, List<DisplayItem> listDisplayItem)
        {
            bool ret = true;
            DisplayItem displayItem = null;

            try
            {
                // A null node, when AC or DC is missing, throws here. The catch clears the list
                // and returns false.
                foreach (XmlNode xmlNodeItem in xmlNodeDispItem.SelectNodes("DisplayItem"))
                {
                    displayItem = new DisplayItem();
                    displayItem.Label = xmlNodeItem.Attributes["Label"].Value;
                    displayItem.Value = int.Parse(xmlNodeItem.Attributes["Option"].Value);
                    listDisplayItem.Add(displayItem);
                }
            }
            catch (Exception ex)
            {
                listDisplayItem.Clear();
                ret = false;
            }

            return ret;

        }

        private int GetSingleFunction(XmlNode xmlNodeFunction, FunctionInfo functionInfo)
        {
            int funId = -1;

            try
            {
                // If any later step throws, the ID is reset to -1, so a partly filled FunctionInfo
                // never counts as parsed.
                funId = int.Parse(xmlNodeFunction.Attributes["ID"].Value);
                functionInfo.Flag = int.Parse(xmlNodeFunction.Attributes["Flag"].Value);
                functionInfo.Type = int.Parse(xmlNodeFunction.Attributes["Type"].Value);               
                functionInfo.Name = xmlNodeFunction.Attributes["Name"].Value;
                functionInfo.Group = xmlNodeFunction.Attributes["Group"].Value;

                XmlNode xmlNodeDisplay = xmlNodeFunction.SelectSingleNode("Display");
                // The results for AC and DC are ignored, so a missing or bad section leaves that
                // list empty while the function still loads. A missing Display element throws
                // instead and fails the function.
                GetFunctionDisplayItems(xmlNodeDisplay.SelectSingleNode("AC"), functionInfo.ACDisplayItems);

                GetFunctionDisplayItems(xmlNodeDisplay.SelectSingleNode("DC"), functionInfo.DCDisplayItems);

            }
            catch (Exception ex)
            {	
                funId = -1;
            }

            return funId;
        }
        #endregion
    } // end class
}
