namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// The AC and DC setting indexes of one function in a power scheme.
    /// </summary>
    public class FuncParamIndex
    {
        #region Member Variables
        /// <summary>AC setting index</summary>
        private int m_ACIndex;
        /// <summary>DC setting index</summary>
        private int m_DCIndex;
        #endregion

        #region Properties
        /// <summary>
        /// Index of the AC display item.
        /// </summary>
        public int ACIndex
        {
            get { return m_ACIndex; }
            set { m_ACIndex = value; }
        }

        /// <summary>
        /// Index of the DC display item.
        /// </summary>
        public int DCIndex
        {
            get { return m_DCIndex; }
            set { m_DCIndex = value; }
        }
        #endregion
    }
}
