using System;
using System.IO;

namespace Sony.Utilities.VPM.SPMCommon
{
    /// <summary>
    /// Where the profiles lie. The base profile ships beside the running program; the default
    /// profile and the user power configuration lie in a folder that the service and the user
    /// interface share.
    /// </summary>
    public class CommonPath
    {
        private CommonPath()
        {
        }

        /// <summary>
        /// The base profile, in the running program's folder.
        /// </summary>
        public static string SPMBasePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SPMBase.xml"); }
        }

        /// <summary>
        /// The folder shared by the service and the user interface.
        /// </summary>
        public static string SPMCfgFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SPM"); }
        }

        /// <summary>
        /// The default profile, built by the service.
        /// </summary>
        public static string SPMDefaultPath
        {
            get { return Path.Combine(SPMCfgFolder, "SPMDefault.xml"); }
        }

        /// <summary>
        /// The user power configuration.
        /// </summary>
        public static string SPMPowercfgPath
        {
            get { return Path.Combine(SPMCfgFolder, "SPMPowercfg.xml"); }
        }
    }
}
