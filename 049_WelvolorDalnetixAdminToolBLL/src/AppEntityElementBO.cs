#region Imports
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.Dalnetix.AdminTool.RPE;
#endregion

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    /// <summary>
    /// Business object for application entity elements, reached through Instance; every data access
    /// is delegated to AppEntityElementDO and any failure is rethrown as BusinessException.
    /// </summary>
    public class AppEntityElementBO : BaseBO
    {
        #region Singleton Pattern
        protected static AppEntityElementBO _instance = null;

        public static AppEntityElementBO Instance
        {
            get
            {
                // The instance is created lazily with no lock, so two threads reaching this at the
                // same time can each build one.
                if (_instance == null)
                {
                    _instance = new AppEntityElementBO();
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Filled once in the constructor and never refreshed, so FindById does not see rows added
        /// or removed through Save or Delete on this instance.
        /// </summary>
        private List<AppEntityElementVO> _list;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppEntityElementBO"/> class.
        /// </summary>
        protected AppEntityElementBO()
        {
            // The constructor runs a database query, so a failure here surfaces from the first
            // access to Instance as a BusinessException.
            _list = List();
        }

        /// <summary>
        /// Finds the app entity element by id.
        /// </summary>
        /// <param name="pId">The p id.</param>
        /// <returns></returns>
        public AppEntityElementVO FindById(int? pId)
        {
            try
            {
                // A linear scan of the cached list; a null pId matches an element whose Id is also
                // null, because Equals on nullables compares two nulls as equal.
                foreach (AppEntityElementVO vo in _list)
                {
                    if (vo.Id.Equals(pId))
                    {
                        return vo;
                    }
                }
                // Returns null rather than throwing when no element has the id.
                return null;

            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves the specified app entity element.
        /// </summary>
        /// <param name="pAppEntityElement">The p AppEntityElement.</param>
        public virtual void Save(AppEntityElementVO pAppEntityElement)
        {
            try
            {
                AppEntityElementDO.Instance.Save(pAppEntityElement);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        public virtual List<AppEntityElementVO> List()
        {
            try
            {
                return AppEntityElementDO.Instance.List();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the specified app entity element.
        /// </summary>
        /// <param name="pId">The p id.</param>
        public virtual void Delete(int? pId)
        {
            try
            {
                AppEntityElementDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Finds the specified app entity element.
        /// </summary>
        /// <param name="pAppEntityElement">The p AppEntityElement.</param>
        /// <returns></returns>
        public virtual List<AppEntityElementVO> Find(AppEntityElementVO pAppEntityElement)
        {
            try
            {
                // Unlike FindById this goes to the data layer, so it reflects the current stored
                // data rather than the cached list.
                return AppEntityElementDO.Instance.FindByData(pAppEntityElement);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
