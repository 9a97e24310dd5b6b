namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// Function IDs with a rule of their own. CPU_CONTROL is the ID the profiles use, and the
    /// user interface shows it as OPERATION_SPEED.
    /// </summary>
    public enum FunctionId
    {
        CPU_CONTROL,
        OPERATION_SPEED
    }

    /// <summary>
    /// The power source a setting applies to.
    /// </summary>
    public enum PowerState
    {
        AC,
        DC
    }
}
