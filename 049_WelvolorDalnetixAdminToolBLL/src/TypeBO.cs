/*
 * Business-layer wrapper over TypeDO for types. Each method forwards to TypeDO.Instance and
 * rethrows any failure as a BusinessException with the original message and exception. Only
 * FindByKeyAndGroupKey adds a rule of its own, turning a missing result into an error rather than
 * a null.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class TypeBO : BaseBO
    {
        /// <summary>
        /// Backing field for Instance, filled on first access.
        /// </summary>
        protected static TypeBO _instance;
        #region Methods

        public virtual void Save(TypeVO pType)
        {
            try
            {
                TypeDO.Instance.Save(pType);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<TypeVO> List()
        {
            try
            {
                return TypeDO.Instance.List();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual void Delete(int? pId)
        {
            try
            {
                TypeDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual TypeVO FindById(int? pId)
        {
            try
            {
                return TypeDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<TypeVO> Find(TypeVO pType)
        {
            try
            {
                // Delegates to FindByData, so the match rules are those of TypeDO.
                return TypeDO.Instance.FindByData(pType);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Always builds a plain TypeBO; the virtual members and protected constructor leave room
        /// for subclasses, but Instance never creates one.
        /// </summary>
        public static TypeBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TypeBO();
                }
                return _instance;
            }
        }
        #endregion

        #region CTor
        protected TypeBO()
            : base()
        { }
        #endregion

        public virtual TypeVO FindByKeyAndGroupKey(string pKey, string pGroupKey)
        {
            try
            {
                TypeVO tmp = TypeDO.Instance.FindByKeyAndGroupKey(pKey, pGroupKey);
                // The "Cannot find betype." exception is raised inside the try, so the catch below
                // wraps it again: the caller gets a BusinessException with the same message whose
                // inner exception is the first one.
                if (tmp == null)
                {
                    throw new BusinessException("Cannot find betype.");
                }
                return tmp;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Not virtual, unlike the other data methods here, so subclasses cannot override it.
        /// </summary>
        public List<TypeVO> ListForGroupKey(string pGroupKey)
        {
            try
            {
                return TypeDO.Instance.ListForGroupKey(pGroupKey);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
