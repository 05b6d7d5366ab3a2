/*
 * Exposes the list of validation script templates through one lazily created instance. It passes
 * the call to the data object and rethrows any exception as a BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class ValidationScriptTemplateBO : BaseBO
    {
        private static ValidationScriptTemplateBO _instance;

        public static ValidationScriptTemplateBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ValidationScriptTemplateBO();
                }

                return _instance;
            }
        }

        private ValidationScriptTemplateBO()
        {
        }

        public List<ValidationScriptTemplateVO> List()
        {
            try
            {
                return ValidationScriptTemplateDO.Instance.List();
            }
            catch (Exception ex)
            {
                // Keeps the original message and the original exception as the inner exception.
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
