/*
 * Holds the powercfg profile at CommonPath.SPMPowercfgPath as a singleton XML document. Unlike the
 * default profile, Instance only constructs it, and callers call Load before each use. Load reads
 * the file again, or, when the file is missing or unreadable, resets the document to a declaration
 * and an empty root element. File access in Load and Save is serialized with a named mutex, and
 * Save writes only when the config folder already exists. The accessors walk from the root element
 * to CommonSettings and PowerSchemes.
 */
using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Security.AccessControl;
using Sony.Utilities.VPM.SPMCommon;
using System.Threading;

namespace Sony.Utilities.VPM.SPMDam
{
    internal class XmlSPMPowercfg : SPMProfile
    {       
        private const string MUTEX_SPM_POWERCFG = "XmlSPMPowercfgMutex";
        /// <summary>
        /// Both paths are copied from CommonPath when the single instance is constructed.
        /// </summary>
        private readonly string m_xmlPath = CommonPath.SPMPowercfgPath;
        private readonly string m_xmlFolder = CommonPath.SPMCfgFolder;

        private static object m_SyncObject = new object();
        private static volatile XmlSPMPowercfg m_Instance;

        private XmlSPMPowercfg()
        {          
            
        }

        public static XmlSPMPowercfg Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    lock (m_SyncObject)
                    {
                        if (m_Instance == null)
                        {
                            XmlSPMPowercfg instance = new XmlSPMPowercfg();
                            if (instance != null)
                            {                              
                               // No Load happens here, so the published instance is empty until a
                               // caller loads it.
                               m_Instance = instance;                              
                            }
                        }
                    }
                }
                return m_Instance;
            }
        }

        public static void ReleaseInstance()
        {
            if (m_Instance != null)
            {
                lock (m_SyncObject)
                {
                    if (m_Instance != null)
                    {
                        m_Instance = null;
                    }
                }
            }            
        }

        public void Load()
        {
            bool bFlag = false;
            Mutex mObj = null;

            if (File.Exists(m_xmlPath))
            { 
                // The mutex is taken only when the file exists. A missing file goes straight to
                // Init without locking, and mObj stays null, so the release below is skipped.
                mObj = new Mutex(true,MUTEX_SPM_POWERCFG, out bFlag);
                if (!bFlag)
                {               
                    try
                    {
                        mObj.WaitOne();
                    }
                    catch
                    { }
                }
                try
                {
                    // base.Load calls XmlDocument.Load(string), because this class's own Load
                    // takes no parameters.
                    base.Load(m_xmlPath);
                }
                catch (Exception ex)
                {
                    // An unreadable or malformed file is replaced only in memory by an empty root.
                    // The file itself changes only if Save is called later.
                    Init();
                }
            }
            else
            { 
               Init();
            }

            if (mObj != null)
            {
                mObj.ReleaseMutex(); 
                mObj.Close();
            }
        }

        public bool Init()
        {
            bool ret = true;
            try
            {
                // RemoveAll drops the old declaration and root first. XmlDocument refuses a second
                // document element, so without this a later Init would fail.
                this.RemoveAll();
                this.AppendChild(this.CreateXmlDeclaration("1.0", "UTF-8", null));
                this.AppendChild(this.CreateElement("SonyPowerCfg"));

            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;

        }


        /// <summary>
        /// Writes the document to the file; false when the file is not written.
        /// </summary>
        public bool Save()
        {            
           bool ret = false;
           bool bFlag = false;
           // Same handshake as in Load: the creator owns the mutex, and anyone else waits on it.
           Mutex mObj = new Mutex(true, MUTEX_SPM_POWERCFG, out bFlag);
           if (!bFlag)
           {               
                try
                {
                    mObj.WaitOne();
                }
                catch
                { }
           }
           // The file is written only if its folder already exists. Save never creates the folder,
           // and otherwise writes nothing and returns false.
           if (Directory.Exists(m_xmlFolder))
           { 
                try
                {
                    Save(m_xmlPath);
                    ret = true;
                }
                catch
                { }
           }
           // Release happens after the guarded write. Save(m_xmlPath)'s exceptions are caught
           // above, so this point is reached even when writing fails.
           mObj.ReleaseMutex();
           mObj.Close();
           return ret;
        }

        //Get SonyPowerCfg Node
        public XmlNode GetPowercfgNode()
        {
            return GetNode(this, "SonyPowerCfg");
        }

        /// <summary>
        /// CommonSettings
        /// </summary>
        public XmlNode GetCommonSettingsNode()
        {
            return GetNode(GetPowercfgNode(), "CommonSettings");
        }

        //Get PowerSchemes
        public XmlNode GetPowerSchemesNode()
        {
            return GetNode(GetPowercfgNode(), "PowerSchemes");
        }

       
    }
}
