/*
 * Business-layer wrapper for request items. Every method forwards its arguments unchanged to
 * RequestItemDO.Instance and turns any exception into a BusinessException with the original as the
 * inner exception, so callers handle a single exception type. Besides Save, List, Delete, FindById
 * and Find, it lists the items that belong to one request or to one batch. Instances come only
 * from the lazily created Instance property; the constructor is protected and the CRUD methods are
 * virtual.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class RequestItemBO : BaseBO
    {
        #region "Methods"

        public virtual void Save(RequestItemVO pRequestItem)
        {
            try
            {
                RequestItemDO.Instance.Save(pRequestItem);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<RequestItemVO> List()
        {
            try
            {
                return RequestItemDO.Instance.List();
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
                RequestItemDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual RequestItemVO FindById(Int32? pId)
        {
            try
            {
                return RequestItemDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<RequestItemVO> Find(RequestItemVO pRequestItem)
        {
            try
            {
                return RequestItemDO.Instance.FindByData(pRequestItem);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region "Singleton"

        /// <summary>
        /// Shared by every caller once created; being protected, a subclass can assign it, but
        /// Instance only ever creates a RequestItemBO.
        /// </summary>
        protected static RequestItemBO _instance;
        public static RequestItemBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RequestItemBO();

                return _instance;
            }
        }
        protected RequestItemBO()
        {
        }

        /// <summary>
        /// Passes the request id straight to the data layer with no checks of its own; any empty or
        /// invalid id is left for RequestItemDO to handle.
        /// </summary>
        public List<RequestItemVO> ListByRequestId(int requestId)
        {
            try
            {
                return RequestItemDO.Instance.ListByRequestId(requestId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Works the same way as ListByRequestId, keyed by batch id instead of request id.
        /// </summary>
        public List<RequestItemVO> ListByBatchId(int batchId)
        {
            try
            {
                return RequestItemDO.Instance.ListByBatchId(batchId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
}
