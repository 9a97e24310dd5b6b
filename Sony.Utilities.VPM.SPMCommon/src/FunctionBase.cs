using System;
using System.Collections.Generic;
using System.Xml;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// A function definition of the base profile: its attributes, its Display and Default nodes,
    /// and its command families with the checks that decide whether this machine supports them.
    /// </summary>
    public class FunctionBase
    {
        #region Member Variables
        private int m_ID;
        private string m_Group;
        private int m_Flag;
        private string m_Name;
        private int m_Type;
        /// <summary>Display node of the base profile</summary>
        private XmlNode m_DisplayNode;
        /// <summary>Default node of the base profile</summary>
        private XmlNode m_DefaultNode;
        private List<CommandFamily> m_CmdFamilyList = new List<CommandFamily>();
        #endregion

        #region Properties
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        public int Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public XmlNode DisplayNode
        {
            get { return m_DisplayNode; }
            set { m_DisplayNode = value; }
        }

        public XmlNode DefaultNode
        {
            get { return m_DefaultNode; }
            set { m_DefaultNode = value; }
        }

        public List<CommandFamily> CmdFamilyList
        {
            get { return m_CmdFamilyList; }
        }
        #endregion
    }

    /// <summary>
    /// Commands that are written together, when every one of their checks passes.
    /// </summary>
    public class CommandFamily
    {
        #region Member Variables
        private List<CommandInfo> m_CmdList = new List<CommandInfo>();
        private List<CheckItem> m_CheckList = new List<CheckItem>();
        #endregion

        #region Properties
        public List<CommandInfo> CmdList
        {
            get { return m_CmdList; }
        }

        public List<CheckItem> CheckList
        {
            get { return m_CheckList; }
        }
        #endregion
    }

    /// <summary>
    /// One check of a command family. CheckFlag selects the test; the meaning of the parameters
    /// depends on it.
    /// </summary>
    public class CheckItem
    {
        #region Member Variables
        private int m_CheckFlag;
        private string m_Param1;
        private string m_Param2;
        private string m_Param3;
        private string m_Param4;
        #endregion

        #region Properties
        public int CheckFlag
        {
            get { return m_CheckFlag; }
            set { m_CheckFlag = value; }
        }

        public string Param1
        {
            get { return m_Param1; }
            set { m_Param1 = value; }
        }

        public string Param2
        {
            get { return m_Param2; }
            set { m_Param2 = value; }
        }

        public string Param3
        {
            get { return m_Param3; }
            set { m_Param3 = value; }
        }

        public string Param4
        {
            get { return m_Param4; }
            set { m_Param4 = value; }
        }
        #endregion
    }

    /// <summary>
    /// A command: in a definition, Param1 and Param2 say whether the AC or the DC value is sent;
    /// in a scheme's command list, they hold those values.
    /// </summary>
    public class CommandInfo
    {
        #region Member Variables
        private int m_CommandID;
        private UInt32 m_Event;
        private int m_Flag;
        private UInt32 m_State;
        private int m_Param1;
        private int m_Param2;
        private string m_SpecInfo = string.Empty;
        #endregion

        #region Properties
        public int CommandID
        {
            get { return m_CommandID; }
            set { m_CommandID = value; }
        }

        public UInt32 Event
        {
            get { return m_Event; }
            set { m_Event = value; }
        }

        public int Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public UInt32 State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public int Param1
        {
            get { return m_Param1; }
            set { m_Param1 = value; }
        }

        public int Param2
        {
            get { return m_Param2; }
            set { m_Param2 = value; }
        }

        public string SpecInfo
        {
            get { return m_SpecInfo; }
            set { m_SpecInfo = value; }
        }
        #endregion
    }
}
