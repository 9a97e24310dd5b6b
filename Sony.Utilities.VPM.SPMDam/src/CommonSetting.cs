/*
 * Reads and writes single named attributes of a CommonSettings element held in three XML profiles:
 * the powercfg profile, the default profile and the base profile. The powercfg profile is reloaded
 * from disk on every read and write, while the default and base profiles are used as their
 * singleton instances already hold them. DataManager chains the three getters: powercfg first,
 * then default, then base. The first getter that finds the attribute copies its value into the ref
 * string. Each method turns any exception into a false result, and Init copies the base
 * CommonSettings element over the default one.
 */
using System;
using System.Xml;
namespace Sony.Utilities.VPM.SPMDam
{
    internal class CommonSetting
    {
        // get CommonSettings node 
        public bool GetCommonSetting(string comInfoTag, ref string settingInfo)
        {
            bool ret = true; 
            try
            {
                XmlSPMPowercfg xmlSPMPowercfg = XmlSPMPowercfg.Instance;
                if (xmlSPMPowercfg != null)
                {
                    // Reloading on every call means a value saved by another process, or by
                    // SetCommonSetting, is seen here. A missing or unreadable file leaves only an
                    // empty root element in memory.
                    xmlSPMPowercfg.Load();
                    XmlNode xmlNodeCommonSettings = xmlSPMPowercfg.GetCommonSettingsNode();
                    // Both the node and the attribute are checked, so a missing attribute gives
                    // false without an exception, and the caller can fall through to the default
                    // profile.
                    if (xmlNodeCommonSettings != null && xmlNodeCommonSettings.Attributes[comInfoTag] != null)
                    {
                        settingInfo = xmlNodeCommonSettings.Attributes[comInfoTag].Value;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }

        public bool GetCommonSettingDefault(string comInfoTag, ref string settingInfo)
        {
            bool ret = true;

            try
            {
               
                // The default document is not reloaded here: Instance returns the copy loaded on
                // first use, or null when that load failed.
                XmlSPMDefault xmlSPMDefault = XmlSPMDefault.Instance;
                if (xmlSPMDefault != null)
                {
                    XmlNode xmlNodeCommonSettings = xmlSPMDefault.GetCommonSettingsNode();
                    if (xmlNodeCommonSettings != null)
                    {
                        // Only the node is checked. A missing attribute makes the indexer return
                        // null, and the NullReferenceException from .Value is caught below and
                        // returned as false, with settingInfo left unchanged.
                        settingInfo = xmlNodeCommonSettings.Attributes[comInfoTag].Value;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    // The default profile could not be read, so the caller falls back to the base.
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }


        public bool GetCommonSettingBase(string comInfoTag, ref string settingInfo)
        {
            bool ret = true;

            try
            {

                // As with the default profile, the base document comes from its singleton and is
                // not reread from disk here.
                XmlSPMBase xmlSPMBase = XmlSPMBase.Instance;
                if (xmlSPMBase != null)
                {
                    XmlNode xmlNodeCommonSettings = xmlSPMBase.GetCommonSettingsNode();
                    if (xmlNodeCommonSettings != null)
                    {
                        // A missing attribute throws on .Value, and the catch turns that into
                        // false, so this last fallback also fails quietly.
                        settingInfo = xmlNodeCommonSettings.Attributes[comInfoTag].Value;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }

        public bool SetCommonSetting(string comInfoTag, string settingInfo)
        {
            bool ret = true;
            try
            {
                XmlSPMPowercfg xmlSPMPowercfg = XmlSPMPowercfg.Instance;
                if (xmlSPMPowercfg != null)
                {
                    // Reloading before the change keeps attributes that others saved since the
                    // last load; only the one attribute is changed before the whole document is
                    // written back.
                    xmlSPMPowercfg.Load();
                    XmlNode xmlNodeCommonSettings = xmlSPMPowercfg.GetCommonSettingsNode();
                    if (xmlNodeCommonSettings != null)
                    {
                        xmlSPMPowercfg.SetAttributeValue(xmlNodeCommonSettings, comInfoTag, settingInfo);
                        // The result comes from Save, so when the powercfg folder does not exist
                        // the call returns false even though the in-memory document already holds
                        // the new value.
                        ret = xmlSPMPowercfg.Save();
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Replaces the CommonSettings of the default profile with a deep copy of the base one,
        /// then saves the default file. Returns false if either profile can't be read, either source
        /// node is missing or the save fails.
        /// </summary>
        public bool Init()
        {
            bool ret = false;
           
            try
            {

                XmlSPMBase profileBase = XmlSPMBase.Instance;
                XmlSPMDefault profileDefault = XmlSPMDefault.Instance;
                if (profileBase != null && profileDefault != null)
                { 

                    XmlNode xmlNodeCommonSettingsBase = profileBase.GetCommonSettingsNode();
                    XmlNode xmlNodeSPMDefault = profileDefault.GetSPMDefaultNode();
                    if ((xmlNodeCommonSettingsBase != null) && (xmlNodeSPMDefault != null))
                    {
                        // Removing the existing element first keeps a single CommonSettings child.
                        // Without this step every call would append another copy.
                        XmlNode xmlNodeCommonSettingsDefault = xmlNodeSPMDefault.SelectSingleNode("CommonSettings");
                        if (xmlNodeCommonSettingsDefault != null)
                        {
                            xmlNodeSPMDefault.RemoveChild(xmlNodeCommonSettingsDefault);
                        }
                        // ImportNode with deep set to true copies the base element with all its
                        // attributes and children into the default document. A node from another
                        // XmlDocument can't be appended directly.
                        XmlNode xmlNodeImport = xmlNodeSPMDefault.OwnerDocument.ImportNode(xmlNodeCommonSettingsBase, true);
                        xmlNodeSPMDefault.AppendChild(xmlNodeImport);
                        // The change reaches disk only here. If the save fails, the in-memory
                        // default document still holds the copied element.
                        ret = profileDefault.Save();
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }
    }
}
