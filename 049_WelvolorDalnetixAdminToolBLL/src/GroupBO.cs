/*
 * Business-layer wrapper for groups. List, Delete, FindById, Find and Save each forward to
 * GroupDO.Instance and rethrow any exception as BusinessException, keeping the original message
 * and the inner exception. The class is a lazily created singleton reached through Instance. Its
 * constructor is protected and every method except Save is virtual, so a subclass can override the
 * data calls, although Instance itself only ever creates a GroupBO.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class GroupBO : BaseBO
    {
        #region "Methods"

        public virtual List<GroupVO> List()
        {
            try
            {
                return GroupDO.Instance.List();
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
                GroupDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual GroupVO FindById(Int32? pId)
        {
            try
            {
                return GroupDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public virtual List<GroupVO> Find(GroupVO pGroup)
        {
            try
            {
                return GroupDO.Instance.FindByData(pGroup);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region "Singleton"

        /// <summary>
        /// Filled on the first read of Instance and returned on every later read; being protected,
        /// a subclass can also assign it.
        /// </summary>
        protected static GroupBO _instance;
        public static GroupBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GroupBO();

                return _instance;
            }
        }
        protected GroupBO()
        {
        }

        /// <summary>
        /// Returns the group's Id after saving, which relies on GroupDO.Save setting Id on the
        /// passed object. If Id is still null, reading Value throws, and the caller receives a
        /// BusinessException.
        /// </summary>
        public int Save(GroupVO pGroup)
        {
            try
            {
                GroupDO.Instance.Save(pGroup);
                return pGroup.Id.Value;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
}
