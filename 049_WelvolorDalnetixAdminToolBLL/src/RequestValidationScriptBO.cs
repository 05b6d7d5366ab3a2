/*
 * Business-layer wrapper for request validation scripts. Each method forwards its arguments
 * unchanged to RequestValidationScriptDO.Instance and rethrows any failure as BusinessException,
 * keeping the original message and inner exception. Besides the CRUD methods Save, List, Delete,
 * FindById and Find, it lists scripts by request item id and by batch id. The class is a lazily
 * created singleton with a protected constructor, and its CRUD methods are virtual so a subclass
 * can replace them.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class RequestValidationScriptBO : BaseBO
    {
        #region "Methods"

        public virtual void Save(RequestValidationScriptVO pRequestValidationScript)
        {
            try
            {
                RequestValidationScriptDO.Instance.Save(pRequestValidationScript);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<RequestValidationScriptVO> List()
        {
            try
            {
                return RequestValidationScriptDO.Instance.List();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual void Delete(Int32? pId)
        {
            try
            {
                RequestValidationScriptDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual RequestValidationScriptVO FindById(Int32? pId)
        {
            try
            {
                return RequestValidationScriptDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<RequestValidationScriptVO> Find(RequestValidationScriptVO pRequestValidationScript)
        {
            try
            {
                return RequestValidationScriptDO.Instance.FindByData(pRequestValidationScript);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region "Singleton"

        /// <summary>
        /// Filled on the first read of Instance and shared from then on; being protected, a
        /// subclass can also assign it.
        /// </summary>
        protected static RequestValidationScriptBO _instance;
        public static RequestValidationScriptBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RequestValidationScriptBO();

                return _instance;
            }
        }
        protected RequestValidationScriptBO()
        {
        }

        /// <summary>
        /// Forwards the request item id unchanged; this layer adds no validation and no filtering
        /// of its own.
        /// </summary>
        public List<RequestValidationScriptVO> ListByRequestItemId(int requestItemId)
        {
            try
            {
                return RequestValidationScriptDO.Instance.ListByRequestItemId(requestItemId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same forwarding and wrapping as ListByRequestItemId, keyed by batch id.
        /// RequestItemBO.ListByBatchId offers the matching lookup for the items themselves.
        /// </summary>
        public List<RequestValidationScriptVO> ListByBatchId(int batchId) {
            try {
                return RequestValidationScriptDO.Instance.ListByBatchId(batchId);
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
}
