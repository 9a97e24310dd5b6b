using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceProcess;
using Sony.Utilities.VPM.SPMCommon;
using Sony.Utilities.VPM.SPMDam;

namespace Sony.Utilities.VPM.SPMService
{
    /// <summary>
    /// The service. At start it builds the default profile from the base profile, with only the
    /// functions and command families that this machine supports, and hosts IDeviceOperation.
    /// </summary>
    public class PowerService : ServiceBase
    {
        #region Member Variables
        /// <summary>Host of IDeviceOperation; its endpoint is in App.config</summary>
        private ServiceHost m_Host;
        #endregion

        #region Constructor
        public PowerService()
        {
            this.ServiceName = "SPMService";
        }
        #endregion

        /// <summary>
        /// Runs the service.
        /// </summary>
        public static void Main()
        {
            ServiceBase.Run(new PowerService());
        }

        #region ServiceBase methods
        protected override void OnStart(string[] args)
        {
            Directory.CreateDirectory(CommonPath.SPMCfgFolder);
            BuildDefaultProfile();

            m_Host = new ServiceHost(typeof(DeviceOperation));
            m_Host.Open();
        }

        protected override void OnStop()
        {
            if (m_Host != null)
            {
                m_Host.Close();
                m_Host = null;
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Writes the base functions that pass CheckMethod into the default profile, then copies
        /// the base common settings there.
        /// </summary>
        private bool BuildDefaultProfile()
        {
            bool ret = false;
            using (DataManager dataManager = new DataManager())
            {
                List<FunctionBase> funcBaseList = new List<FunctionBase>();
                if (dataManager.GetFunctionBase(funcBaseList))
                {
                    CheckMethod checkMethod = new CheckMethod();
                    List<FunctionBase> supportedList = funcBaseList.FindAll(checkMethod.CheckFunction);
                    ret = dataManager.AddFunctionDefault(supportedList)
                        && dataManager.InitCommonSetting();
                }
            }
            return ret;
        }
        #endregion
    }
}
