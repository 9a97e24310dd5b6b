/*
 * Describes a spec scheme as a tree of plain data. A PowerScheme owns its SubGroup list, each
 * SubGroup owns its PowerSetting list, and each PowerSetting carries one AC and one DC value
 * index. No member reads, checks or writes a profile. A caller passes an empty list of schemes to
 * GetSpecScheme and then reads the filled objects, as the example does with SchemeGUID,
 * FriendlyName and Description.
 */
using System;
using System.Collections.Generic;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// A spec scheme of the base profile and the power settings it gives.
    /// </summary>
    public class PowerScheme
    {
        #region Member Variables
        private Guid m_SchemeGUID;
        private Guid m_BaseGUID;
        private string m_FriendlyName;
        private string m_Description;
        private string m_TopDisplay;
        /// <summary>
        /// Created with the scheme and exposed without a setter, so callers add subgroups to this
        /// same list instead of replacing it; a new scheme starts with none.
        /// </summary>
        private List<SubGroup> m_SubGroups = new List<SubGroup>();
        #endregion

        #region Properties
        public Guid SchemeGUID
        {
            get { return m_SchemeGUID; }
            set { m_SchemeGUID = value; }
        }

        public Guid BaseGUID
        {
            get { return m_BaseGUID; }
            set { m_BaseGUID = value; }
        }

        public string FriendlyName
        {
            get { return m_FriendlyName; }
            set { m_FriendlyName = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string TopDisplay
        {
            get { return m_TopDisplay; }
            set { m_TopDisplay = value; }
        }

        public List<SubGroup> SubGroups
        {
            get { return m_SubGroups; }
        }
        #endregion
    }

    /// <summary>
    /// A power setting subgroup of a spec scheme.
    /// </summary>
    public class SubGroup
    {
        #region Member Variables
        private Guid m_SubGroupGUID;
        /// <summary>
        /// Same pattern as SubGroups: filled in place, and empty until a caller adds settings.
        /// </summary>
        private List<PowerSetting> m_PowerSettings = new List<PowerSetting>();
        #endregion

        #region Properties
        public Guid SubGroupGUID
        {
            get { return m_SubGroupGUID; }
            set { m_SubGroupGUID = value; }
        }

        public List<PowerSetting> PowerSettings
        {
            get { return m_PowerSettings; }
        }
        #endregion
    }

    /// <summary>
    /// One power setting with its AC and DC value indexes.
    /// </summary>
    public class PowerSetting
    {
        #region Member Variables
        private Guid m_PowerSettingGUID;
        private int m_ACValueIndex;
        /// <summary>
        /// Kept apart from the AC index, so one setting may differ between the two power sources.
        /// </summary>
        private int m_DCValueIndex;
        #endregion

        #region Properties
        public Guid PowerSettingGUID
        {
            get { return m_PowerSettingGUID; }
            set { m_PowerSettingGUID = value; }
        }

        public int ACValueIndex
        {
            get { return m_ACValueIndex; }
            set { m_ACValueIndex = value; }
        }

        public int DCValueIndex
        {
            get { return m_DCValueIndex; }
            set { m_DCValueIndex = value; }
        }
        #endregion
    }
}
