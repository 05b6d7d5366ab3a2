/*
 * Reads and writes key-based settings rows by forwarding FindByKey, Save and List to SettingsDO.
 * Any data-layer exception becomes a BusinessException that keeps the original message and inner
 * exception.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class SettingsBO
    {
        private static SettingsBO _instance;

        /// <summary>
        /// Created on first access and reused after that; the private constructor forces all
        /// callers through this property.
        /// </summary>
        public static SettingsBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingsBO();
                }
                return _instance;
            }
        }

        private SettingsBO()
        {

        }

        /// <summary>
        /// Whatever SettingsDO returns for an unknown key is passed back unchanged.
        /// </summary>
        public SettingsVO FindByKey(string key)
        {
            try
            {
                return SettingsDO.Instance.FindByKey(key);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void Save(SettingsVO pSettings)
        {
            try
            {
                SettingsDO.Instance.Save(pSettings);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<SettingsVO> List()
        {
            try
            {
                return SettingsDO.Instance.List();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
