/*
 * Business-layer wrapper for SQL entity parameter mappings. Every method forwards to
 * SqlEntityParamMappingDO.Instance and rethrows any exception as BusinessException, keeping the
 * original message and the inner exception. Besides the virtual CRUD methods Save, List, Delete,
 * FindById and Find, it lists the mappings for one attribute. Access goes through the lazily
 * created Instance singleton, with a protected constructor so a subclass can extend the class.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class SqlEntityParamMappingBO : BaseBO
    {
        #region "Methods"

        public virtual void Save(SqlEntityParamMappingVO pSqlEntityParamMapping)
        {
            try
            {
                SqlEntityParamMappingDO.Instance.Save(pSqlEntityParamMapping);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<SqlEntityParamMappingVO> List()
        {
            try
            {
                return SqlEntityParamMappingDO.Instance.List();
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
                SqlEntityParamMappingDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual SqlEntityParamMappingVO FindById(Int32? pId)
        {
            try
            {
                return SqlEntityParamMappingDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<SqlEntityParamMappingVO> Find(SqlEntityParamMappingVO pSqlEntityParamMapping)
        {
            try
            {
                return SqlEntityParamMappingDO.Instance.FindByData(pSqlEntityParamMapping);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region "Singleton"

        /// <summary>
        /// Created on the first read of Instance and reused afterwards; being protected, a subclass
        /// can also assign it.
        /// </summary>
        protected static SqlEntityParamMappingBO _instance;
        public static SqlEntityParamMappingBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SqlEntityParamMappingBO();

                return _instance;
            }
        }
        protected SqlEntityParamMappingBO()
        {
        }

        /// <summary>
        /// Passes the attribute id unchanged to SqlEntityParamMappingDO.ListForAttribute and
        /// returns that method's list as is. Unlike the CRUD methods, it is not virtual.
        /// </summary>
        public List<SqlEntityParamMappingVO> ListForAttribute(int pAttributeId)
        {
            try
            {
                return SqlEntityParamMappingDO.Instance.ListForAttribute(pAttributeId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
}
