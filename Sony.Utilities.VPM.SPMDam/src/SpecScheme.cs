/*
 * Builds PowerScheme objects from the base profile's SpecSchemes element, each holding SubGroup
 * lists that in turn hold PowerSetting lists. Each level reads its required attributes through the
 * base profile's GetAttributeValue. An element that lacks one is skipped and makes its level
 * return false, while its siblings are still read, so partial results survive. A bad GUID or
 * number inside a sub group only rejects that scheme. At the top level, any exception empties the
 * whole list.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Sony.Utilities.VPM.SPMCommon;


namespace Sony.Utilities.VPM.SPMDam
{
    internal class SpecScheme
    {
        /// <summary>
        /// Load Spec Scheme.
        /// </summary>
        /// <param name="listPowerScheme"></param>
        /// <returns></returns>
        public bool GetSpecScheme(List<PowerScheme> listPowerScheme)
        {
            bool ret = true;
            PowerScheme scheme;
            try
            {
                string schemeGUID = string.Empty;
                string baseGUID = string.Empty;
                string friendlyName = string.Empty;
                string description = string.Empty;
                string topDisplay = string.Empty;

                // The list is cleared first, so it holds only the schemes read by this call.
                listPowerScheme.Clear();

                XmlSPMBase xmlSPMBase = XmlSPMBase.Instance;
                if (xmlSPMBase != null)
                {
                    // When GetSpecSchemesNode gives no node, the NullReferenceException lands in
                    // the catch, which empties the list.
                    foreach (XmlNode xmlNodeScheme in xmlSPMBase.GetSpecSchemesNode().SelectNodes("SchemeItem"))
                    {
                        scheme = new PowerScheme();
                        // Each item starts again from empty strings, so nothing read for the
                        // previous SchemeItem carries over.
                        schemeGUID = string.Empty;
                        baseGUID = string.Empty;
                        friendlyName = string.Empty;
                        description = string.Empty;
                        topDisplay = string.Empty;

                        // The && short-circuits, so GetSubGroup runs only after all five
                        // attributes were read. The sub groups it adds to a scheme that is later
                        // rejected are discarded along with that scheme.
                        if (xmlSPMBase.GetAttributeValue(xmlNodeScheme, "SchemeGUID", ref schemeGUID)
                            && xmlSPMBase.GetAttributeValue(xmlNodeScheme, "BaseGUID", ref baseGUID)
                            && xmlSPMBase.GetAttributeValue(xmlNodeScheme, "FriendlyName", ref friendlyName)
                            && xmlSPMBase.GetAttributeValue(xmlNodeScheme, "Description", ref description)
                            && xmlSPMBase.GetAttributeValue(xmlNodeScheme, "TopDisplay", ref topDisplay)
                            && GetSubGroup(xmlNodeScheme, scheme.SubGroups))
                        {
                            // new Guid throws FormatException on malformed text. Here that escapes
                            // to the outer catch and empties the whole list, not just this item.
                            scheme.SchemeGUID = new Guid(schemeGUID);
                            scheme.BaseGUID = new Guid(baseGUID);
                            scheme.FriendlyName = friendlyName;
                            scheme.Description = description;
                            scheme.TopDisplay = topDisplay;
                            listPowerScheme.Add(scheme);
                        }
                        else
                        {
                            // The bad item is skipped and the loop goes on, so the caller gets the
                            // valid schemes together with false.
                            ret = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                listPowerScheme.Clear();
                ret = false;
            }
            return ret;
        }



        private bool GetSubGroup(XmlNode xmlNodeScheme, List<SubGroup> listSubGroup)
        {
            bool ret = true;
            try
            {
                string subGroupGUID = string.Empty;
                SubGroup subGrp;
                XmlSPMBase xmlSPMBase = XmlSPMBase.Instance;
                if (xmlSPMBase != null)
                {
                    foreach (XmlNode xmlNodeSubGrp in xmlNodeScheme.SelectNodes("SubGroup"))
                    {
                        subGroupGUID = string.Empty;
                        subGrp = new SubGroup();
                        // A sub group with a single bad PowerSetting is dropped whole, together
                        // with its valid settings, because GetPowerSetting then returns false.
                        if (xmlSPMBase.GetAttributeValue(xmlNodeSubGrp, "SubGroupGUID", ref subGroupGUID) && GetPowerSetting(xmlNodeSubGrp, subGrp.PowerSettings))
                        {
                            // A malformed GUID here is caught inside this method and returns
                            // false, which rejects only the enclosing scheme.
                            subGrp.SubGroupGUID = new Guid(subGroupGUID);
                            listSubGroup.Add(subGrp);
                        }
                        else
                        { 
                            ret = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }
            return ret;
        }

        private bool GetPowerSetting(XmlNode xmlNodeSubGroup, List<PowerSetting> listPowerSetting)
        {
            bool ret = true;
            try
            {
                string powerSettingGUID = string.Empty;
                string aCValue = string.Empty;
                string dCValue = string.Empty;
                XmlSPMBase xmlSPMBase = XmlSPMBase.Instance;
                if (xmlSPMBase != null)
                { 
                    PowerSetting powerSetting;
                    foreach (XmlNode xmlNodePower in xmlNodeSubGroup.SelectNodes("PowerSetting"))
                    {
                        powerSettingGUID = string.Empty;
                        aCValue = string.Empty;
                        dCValue = string.Empty;
                        powerSetting = new PowerSetting();
                        if (xmlSPMBase.GetAttributeValue(xmlNodePower, "PowerSettingGUID", ref powerSettingGUID) && 
                            xmlSPMBase.GetAttributeValue(xmlNodePower, "ACValue", ref aCValue) &&
                            xmlSPMBase.GetAttributeValue(xmlNodePower, "DCValue", ref dCValue))
                        {
                            powerSetting.PowerSettingGUID = new Guid(powerSettingGUID);
                            // int.Parse throws on non-numeric text. The local catch returns false,
                            // which rejects the sub group and therefore its scheme.
                            powerSetting.ACValueIndex = int.Parse(aCValue);
                            powerSetting.DCValueIndex = int.Parse(dCValue);
                            listPowerSetting.Add(powerSetting);
                        }
                        else
                        { 
                            ret = false;
                        }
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
