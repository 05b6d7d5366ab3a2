/*
 * Reads module settings from the core ModuleSettingBO and converts them into admin-tool VOs with
 * ModuleSettingsFactory. GetModuleSettings loads one entry by key and sets the Section and
 * Application TypeKey to "Other" before converting. It can then also parse the configuration and
 * apply pending RPE request changes. GetSettingValue uses it with both steps turned on and reads
 * one XML element from the data. Listing keeps only managed entries, with an optional empty
 * placeholder first. Every method rethrows failures as a BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.ModuleSettings
{
    public class ModuleSettingsBO : IModuleSettingsBO
    {
        /// <summary>
        /// Global instance for code access
        /// </summary>
        private static ModuleSettingsBO instance;

        /// <summary>
        /// Creates the single instance on the first read and returns that same object on later
        /// reads.
        /// </summary>
        public static ModuleSettingsBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModuleSettingsBO();
                }
                return ModuleSettingsBO.instance;
            }
        }

        private ModuleSettingsBO()
        {
        }

        /// <summary>
        /// Get the ModuleSettings with the specified key
        /// </summary>
        public  ModuleSettingsVO GetModuleSettings(string pKey, bool pParse, bool pApplyRPEData)
        {
            // Loads the entry through FindByKey, then changes the loaded Values before conversion,
            // so the returned VO always shows "Other" as the section and application type,
            // whatever is stored.
            try
            {
                ModuleSettingBO boModuleSettingsBO = new ModuleSettingBO();
                boModuleSettingsBO.FindByKey(pKey);

                if (boModuleSettingsBO.Values.Section !=null)
                {
                    boModuleSettingsBO.Values.Section.TypeKey = "Other";
                }
                if (boModuleSettingsBO.Values.Application != null)
                {
                    boModuleSettingsBO.Values.Application.TypeKey = "Other";
                }

                ModuleSettingsVO vo = ModuleSettingsFactory.CreateModuleSettingsVO(boModuleSettingsBO.Values);

                if (pParse)
                    vo = ModuleSettingsHelper.parseConfig(vo);

                if (pApplyRPEData)
                {
                    // Applies pending request-container changes to the VO, so the caller sees
                    // edits that are not yet saved.
                    vo = RPE.RequestObjectContainer.ApplyChangesToItem(vo);
                }

                return vo;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Get a specifik setting value from the ModuleSettings with the specified key
        /// </summary>
        public string GetSettingValue(string pModuleSettingsKey, string pSettingKey)
        {
            try
            {
                // Both flags are true, so the value read comes from parsed data with RPE changes
                // applied.
                ModuleSettingsVO vo = GetModuleSettings(pModuleSettingsKey, true, true);

                // Empty or null data returns an empty string without parsing any XML.
                if (string.IsNullOrEmpty(vo.Data))
                    return string.Empty;

                XmlDocument xmlSettings = new XmlDocument();
                xmlSettings.Load(new StringReader(vo.Data));

                // The key is put directly into an XPath expression that searches the whole
                // document: "Timeout" becomes "//Timeout", and the first matching element's
                // InnerText is returned. No match gives an empty string, and a key that is not
                // valid XPath throws.
                XmlNode setting = xmlSettings.SelectSingleNode("//" + pSettingKey);
                if (setting != null)
                    return setting.InnerText;
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs the command text through DataImportBO.GetPrefillData and converts each row of the
        /// first result table into an ElementValueVO, in row order.
        /// </summary>
        public List<ElementValueVO> GetObjects(string pCommandText)
        {
            try
            {
                List<ElementValueVO> returnList = new List<ElementValueVO>();

                DataSet lObjectDataSet = DataImportBO.GetPrefillData(pCommandText);
                foreach (DataRow row in lObjectDataSet.Tables[0].Rows)
                {
                    ElementValueVO vo = ModuleSettingsFactory.CreateElementValueVO(row);
                    returnList.Add(vo);
                }
                return returnList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Get List of all managed ModuleSettings
        /// </summary>
        public List<ModuleSettingsVO> ListModuleSettings(bool pAddEmptyItem)
        {
            try
            {
                List<ModuleSettingsVO> returnList = new List<ModuleSettingsVO>();

                List<ModuleSettingVO> lVOs = ModuleSettingBO.List().ToList();
                foreach (ModuleSettingVO vo in lVOs)
                {
                    // Only entries marked Managed are returned; the others are skipped.
                    if (vo.Managed)
                    {
                        ModuleSettingsVO value = ModuleSettingsFactory.CreateModuleSettingsVO(vo);
                        returnList.Add(value);
                    }
                }
                // With two managed entries the result has three items: the placeholder with
                // Guid.Empty and empty key and description, inserted at index 0, then the two
                // entries.
                if (pAddEmptyItem)
                {
                    ModuleSettingsVO lEmptyVO = new ModuleSettingsVO(Guid.Empty);
                    lEmptyVO.Description = string.Empty;
                    lEmptyVO.Key = string.Empty;

                    returnList.Insert(0, lEmptyVO);
                }
                return returnList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<welvolor.dalnetix.Core.Values.ModuleSettings.ModuleSettingsSearchVO> SearchModuleSettings(string pSearch)
        {
            try
            {
                // Uses a new, unloaded ModuleSettingBO and sets the same "Other" type keys as
                // GetModuleSettings. The search results are returned as core search VOs, with no
                // factory conversion.
                ModuleSettingBO boModuleSettingsBO = new ModuleSettingBO();

                if (boModuleSettingsBO.Values.Section != null)
                {
                    boModuleSettingsBO.Values.Section.TypeKey = "Other";
                }
                if (boModuleSettingsBO.Values.Application != null)
                {
                    boModuleSettingsBO.Values.Application.TypeKey = "Other";
                }

                return boModuleSettingsBO.FindBySearchParameter(pSearch);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
