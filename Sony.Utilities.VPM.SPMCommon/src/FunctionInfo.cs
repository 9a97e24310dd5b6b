using System.Collections.Generic;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// One function of a profile as the user interface shows it, with its AC and DC choices.
    /// </summary>
    public class FunctionInfo
    {
        #region Member Variables
        /// <summary>Flag</summary>
        private int m_Flag;
        /// <summary>Operation type</summary>
        private int m_Type;
        /// <summary>Name, a string table key until translated</summary>
        private string m_Name;
        /// <summary>Group, a string table key until translated</summary>
        private string m_Group;
        /// <summary>AC choices</summary>
        private List<DisplayItem> m_ACDisplayItems = new List<DisplayItem>();
        /// <summary>DC choices</summary>
        private List<DisplayItem> m_DCDisplayItems = new List<DisplayItem>();
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FunctionInfo()
        {
        }

        /// <summary>
        /// Copy constructor. The display items are copied too, so changing the copy leaves the
        /// source untouched.
        /// </summary>
        public FunctionInfo(FunctionInfo source)
        {
            m_Flag = source.Flag;
            m_Type = source.Type;
            m_Name = source.Name;
            m_Group = source.Group;
            CopyDisplayItems(source.ACDisplayItems, m_ACDisplayItems);
            CopyDisplayItems(source.DCDisplayItems, m_DCDisplayItems);
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Appends a copy of every item of source to target.
        /// </summary>
        private static void CopyDisplayItems(List<DisplayItem> source, List<DisplayItem> target)
        {
            DisplayItem copy = null;
            foreach (DisplayItem item in source)
            {
                copy = new DisplayItem();
                copy.Label = item.Label;
                copy.Value = item.Value;
                target.Add(copy);
            }
        }
        #endregion

        #region Properties
        public int Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public int Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        public List<DisplayItem> ACDisplayItems
        {
            get { return m_ACDisplayItems; }
        }

        public List<DisplayItem> DCDisplayItems
        {
            get { return m_DCDisplayItems; }
        }
        #endregion
    }

    /// <summary>
    /// One choice of a function: its label and the value its commands are sent with.
    /// </summary>
    public class DisplayItem
    {
        #region Member Variables
        /// <summary>Label, a string table key until translated</summary>
        private string m_Label;
        /// <summary>Value</summary>
        private int m_Value;
        #endregion

        #region Properties
        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        public int Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        #endregion
    }
}
