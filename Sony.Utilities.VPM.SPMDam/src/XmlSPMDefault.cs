/*
 * Holds the default profile as a singleton XML document, read from CommonPath.SPMDefaultPath once,
 * on first access to Instance. Load and Save take a named mutex, so other processes that use the
 * same name can't read or write the file at the same time. A missing file gives an in-memory
 * document with only an SPMDefault root, which Save then writes out. ReleaseInstance drops the
 * singleton, so the next Instance access reads the file again.
 */
using System.IO;
using System.Xml;
using System.Security;
using System.Security.AccessControl;
using Sony.Utilities.VPM.SPMCommon;
using System.Threading;

namespace Sony.Utilities.VPM.SPMDam
{
    internal class XmlSPMDefault : SPMProfile
    {
        private const string MUTEX_SPM_POWERDEFAULT = "XmlSPMDefaultMutex";
        private static object m_SyncObject = new object();
        private static string m_xmlPath = CommonPath.SPMDefaultPath;
        /// <summary>
        /// The field is volatile so the unlocked null check in Instance sees a fully published
        /// reference.
        /// </summary>
        private static volatile XmlSPMDefault m_Instance;

        private XmlSPMDefault()
        { 
            
        }

        public static XmlSPMDefault Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while no instance exists, and the
                // null test is repeated inside it.
                if (m_Instance == null)
                {
                    lock(m_SyncObject) 
                    {
                        if (m_Instance == null)
                        {
                            XmlSPMDefault instance = new XmlSPMDefault();
                            if (instance != null)
                            {
                                try
                                {
                                    instance.Load();
                                    // The instance is published only after Load returns, so other
                                    // threads never see a half-loaded document, and not at all
                                    // when Load throws.
                                    m_Instance = instance;
                                }
                                catch
                                {}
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
                        // Callers that already hold the old instance keep using it. The next
                        // Instance access loads a fresh copy from disk, and unsaved changes are
                        // not carried over.
                        m_Instance = null;
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the file exists but can't be read, so that Instance publishes nothing and
        /// no later Save overwrites the file.
        /// </summary>
        private void Load()
        {
            if (!File.Exists(m_xmlPath))
            {
                this.AppendChild(this.CreateXmlDeclaration("1.0", "UTF-8", null));
                this.AppendChild(this.CreateElement("SPMDefault"));
            }
            else
            {
                bool bFlag = false;

                // With initiallyOwned set to true, the creator of the mutex owns it at once. If it
                // already existed, bFlag is false and ownership is not granted, so WaitOne below
                // blocks until the current holder releases it.
                Mutex mObj = new Mutex(true, MUTEX_SPM_POWERDEFAULT, out bFlag);
                if (!bFlag)
                {
                    try
                    {
                        // WaitOne throws AbandonedMutexException when the previous owner ended
                        // without releasing. Ownership is still granted in that case, which is why
                        // the code carries on and releases it later.
                        mObj.WaitOne();
                    }
                    catch
                    { }
                }

                try
                {
                    // This calls XmlDocument.Load(string). The private parameterless Load does not
                    // hide that overload.
                    Load(m_xmlPath);
                }
                finally
                {
                    // The mutex is released even when Load throws, and the exception then reaches
                    // Instance.
                    if (mObj != null)
                    { 
                        mObj.ReleaseMutex(); 
                        mObj.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the document to the file; false when the file can't be written.
        /// </summary>
        public bool Save()
        { 
            bool ret = true;
            bool bFlag = false;

            // Same handshake as in Load: block only when another holder created the mutex first.
            Mutex mObj = new Mutex(true, MUTEX_SPM_POWERDEFAULT, out bFlag);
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
                // This calls XmlDocument.Save(string). Any exception is turned into false so the
                // mutex below is still released.
                Save(m_xmlPath);
            }
            catch
            {
                ret = false;
            }

            if (mObj != null)
            {
                mObj.ReleaseMutex();
                mObj.Close();
            }
            return ret;
        }

        public XmlNode GetSPMDefaultNode()
        {
            return GetNode(this, "SPMDefault");
        }

        public XmlNode GetCommonSettingsNode()
        {
            return GetNode(GetSPMDefaultNode(), "CommonSettings");
        }

        public XmlNode GetFunctionsNode()
        {
            return GetNode(GetSPMDefaultNode(), "Functions");
        }
    }
}
