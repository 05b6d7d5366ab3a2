/*
 * Exposes the validation results for one batch's requests, fetched by batch id from
 * RequestValidationResultDO and returned unchanged; data-layer exceptions become
 * BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class RequestValidationResultBO
    {
        protected static RequestValidationResultBO _instance;

        /// <summary>
        /// Created on first access and then reused; the constructor is protected, so only this
        /// class or a subclass can build instances.
        /// </summary>
        public static RequestValidationResultBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RequestValidationResultBO();
                }

                return _instance;
            }
        }

        protected RequestValidationResultBO() { }

        public List<RequestValidationResultVO> ListByBatchId(int batchId)
        {
            try
            {
                return RequestValidationResultDO.Instance.ListByBatchId(batchId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
