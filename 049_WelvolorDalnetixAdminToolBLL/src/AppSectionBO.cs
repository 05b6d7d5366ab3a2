/*
 * Passes app section reads and writes through to the section data object from one lazily created
 * instance, rewrapping every failure as a BusinessException. List also fills in each section's
 * parent name from the same result. ListForDataImport appends a synthetic Other entry with id 0.
 * The per-user methods read, set and remove a user's default and favorite sections, identified by
 * user and section id, and leave all storage work to the data object.
 */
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
    public class AppSectionBO : BaseBO
    {
        #region Singleton Pattern
        protected static AppSectionBO _instance = null;

        /// <summary>
        /// Creates the single instance on first read; later reads return the same object.
        /// </summary>
        public static AppSectionBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppSectionBO();
                } 
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        public List<AppSectionVO> List()
        {
            try
            {
                // Resolves parent names from within the same result. For example, section 5 whose
                // parent has Id 2 takes the Name of section 2 in this list.
                var result = AppSectionDO.Instance.List();

                foreach (var appSec in result)
                {
                    if (appSec.ParentSection != null)
                    {
                        // Parents without an Id are left as they are, with no name lookup.
                        if (appSec.ParentSection.Id != null)
                        {
                            // The lookup only reads this result, so the parent section must be
                            // part of it for its Name to be read.
                            appSec.ParentSection.Name = result.Find(vo => vo.Id == appSec.ParentSection.Id).Name;
                        }
                    }

                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ListByUser
        /// </summary>
        public List<AppSectionVO> ListByUser(UserVO user)
        {
            try
            {
                // Returns the sections that the data object lists for the given user.
                return AppSectionDO.Instance.ListByUser(user);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ListDefaultByUser
        /// </summary>
        public List<AppSectionVO> ListDefaultByUser(UserVO user)
        {
            try
            {
                // Returns the sections stored as defaults for the given user.
                return AppSectionDO.Instance.ListDefaultByUser(user);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ListFavoriteByUser
        /// </summary>
        public List<AppSectionVO> ListFavoriteByUser(UserVO user)
        {
            try
            {
                // Returns the sections stored as favorites for the given user.
                return AppSectionDO.Instance.ListFavoriteByUser(user);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// SetDefaultForUser
        /// </summary>
        public void SetDefaultForUser(UserVO user, int sectionId)
        {
            try
            {
                // Marks the section with sectionId as a default for the user.
                AppSectionDO.Instance.SetDefaultForUser(user, sectionId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// RemoveDefaultForUser
        /// </summary>
        public void RemoveDefaultForUser(UserVO user, int sectionId)
        {
            try
            {
                // Removes the default mark from the section with sectionId for the user.
                AppSectionDO.Instance.RemoveDefaultForUser(user, sectionId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }


        /// <summary>
        /// SetFavoriteForUser
        /// </summary>
        public void SetFavoriteForUser(UserVO user, int sectionId)
        {
            try
            {
                // Marks the section with sectionId as a favorite for the user.
                AppSectionDO.Instance.SetFavoriteForUser(user, sectionId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// RemoveFavoriteForUser
        /// </summary>
        public void RemoveFavoriteForUser(UserVO user, int sectionId)
        {
            try
            {
                // Removes the favorite mark from the section with sectionId for the user.
                AppSectionDO.Instance.RemoveFavoriteForUser(user, sectionId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ListForDataImport
        /// </summary>
        public List<AppSectionVO> ListForDataImport()
        {
            try
            {
                List<AppSectionVO> result = AppSectionDO.Instance.ListForDataImport();
                // Appended after the data-layer rows, the Other entry with id 0 is always the last
                // item; the returned list is the data layer's own list with this item added.
                result.Add(new AppSectionVO(0) { Name = "Other" });
                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves the specified app section.
        /// </summary>
        /// <param name="pAppSection">The p AppSection.</param>
        public virtual void Save(AppSectionVO pAppSection)
        {
            try
            {
                // Persists the section through the data object.
                AppSectionDO.Instance.Save(pAppSection);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the specified app section.
        /// </summary>
        /// <param name="pId">The p id.</param>
        public virtual void Delete(int? pId)
        {
            try
            {
                // Deletes the section with the given id through the data object.
                AppSectionDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Finds the app section by id.
        /// </summary>
        /// <param name="pId">The p id.</param>
        /// <returns></returns>
        public virtual AppSectionVO FindById(int? pId)
        {
            try
            {
                // Loads a single section by id straight from the data object, without the
                // parent-name step that List performs.
                return AppSectionDO.Instance.FindById(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Finds the specified app section.
        /// </summary>
        /// <param name="pAppSection">The p AppSection.</param>
        /// <returns></returns>
        public virtual List<AppSectionVO> Find(AppSectionVO pAppSection)
        {
            try
            {
                // Returns the sections that the data object matches against the fields of the
                // given value object.
                return AppSectionDO.Instance.FindByData(pAppSection);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }


    }
}
