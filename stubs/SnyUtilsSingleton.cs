// Stand-in for the firmware utility library, which only the real machine's firmware serves. It
// answers from the "powersaving <device type number> <value>" lines of the machine file.
namespace Sony.Utilities.SSL
{
    /// <summary>
    /// Device types of the power saving call; the number is the device type.
    /// </summary>
    public enum SuPSDevTypeEnum : uint
    {
    }

    /// <summary>
    /// Kinds of the power saving call.
    /// </summary>
    public enum SuPSCallTypeEnum : uint
    {
    }
}

namespace Sony.Utilities.VPM.SPMCommon
{
    using Sony.Utilities.SSL;
    using SPMStubs;

    /// <summary>
    /// The one instance through which the firmware utility library is called.
    /// </summary>
    public class SnyUtilsSingleton
    {
        private static readonly SnyUtilsSingleton m_Instance = new SnyUtilsSingleton();

        private SnyUtilsSingleton()
        {
        }

        public static SnyUtilsSingleton Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Gives the power saving value of the device type; false when the machine does not
        /// list the type.
        /// </summary>
        public bool SuCallPowerSaving(SuPSDevTypeEnum devType, SuPSCallTypeEnum callType, ref uint powerSaving)
        {
            bool ret = false;
            foreach (string[] words in MachineFile.Read("powersaving"))
            {
                if (!ret && words.Length > 2 && uint.Parse(words[1]) == (uint)devType)
                {
                    powerSaving = uint.Parse(words[2]);
                    ret = true;
                }
            }
            return ret;
        }
    }
}
