/*
 * Business-layer wrapper for SQL entities. Save, List, Delete, FindById and Find each forward
 * unchanged to SqlEntityDO.Instance and rethrow any exception as BusinessException, keeping the
 * original as the inner exception so callers see one exception type. The class is reached through
 * a lazily created Instance; its constructor is protected and every data method is virtual, so a
 * subclass can override them.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class SqlEntityBO : BaseBO
    {
        #region "Methods"

        public virtual void Save(SqlEntityVO pSqlEntity)
        {
            try
            {
                SqlEntityDO.Instance.Save(pSqlEntity);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<SqlEntityVO> List()
        {
            try
            {
                return SqlEntityDO.Instance.List();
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
                SqlEntityDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual SqlEntityVO FindById(Int32? pId)
        {
            try
            {
                return SqlEntityDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<SqlEntityVO> Find(SqlEntityVO pSqlEntity)
        {
            try
            {
                return SqlEntityDO.Instance.FindByData(pSqlEntity);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region "Singleton"

        /// <summary>
        /// Shared by every caller once the first read of Instance has created it; being protected,
        /// a subclass can also assign it.
        /// </summary>
        protected static SqlEntityBO _instance;
        public static SqlEntityBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SqlEntityBO();

                return _instance;
            }
        }
        protected SqlEntityBO()
        {
        }
        #endregion
    }
}
