/*
 * Business-layer front for group rights. It reads rights and section assignments through
 * GroupRightDO and AppSectionDO, and wraps every failure in a BusinessException that carries the
 * original message and exception. The two read methods load the full section list once per call.
 * They then swap each right's partial AppSection, and that section's ParentSection, for the
 * matching full entry from that list. The add and remove methods pass straight through to
 * GroupRightDO.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class GroupRightBO
    {
        #region Attributes

        /// <summary>
        /// Shared instance, created on the first read of Instance and reused afterwards.
        /// </summary>
        protected static GroupRightBO _instance;
        #endregion //Attributes

        #region Operations

        public static GroupRightBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GroupRightBO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Protected, so callers outside the class hierarchy go through Instance.
        /// </summary>
        protected GroupRightBO()
            : base()
        { }

        public List<GroupRightVO> GetRightsForGroup(int groupId)
        {
            try
            {
                List<AppSectionVO> allSections = AppSectionDO.Instance.List();
                List<GroupRightVO> grpRights = GroupRightDO.Instance.GetRightsForGroup(groupId);
                foreach (GroupRightVO grpRight in grpRights)
                {
                    // List.Find returns null when no section has this id; the next line then
                    // dereferences null, and the catch turns that into a BusinessException.
                    grpRight.AppSection = allSections.Find(vo => vo.Id == grpRight.AppSection.Id);
                    // The parent is only replaced when it carries an id; a parent with a null id
                    // stays as loaded.
                    if (grpRight.AppSection.ParentSection != null && grpRight.AppSection.ParentSection.Id != null)
                        grpRight.AppSection.ParentSection = allSections.Find(vo => vo.Id == grpRight.AppSection.ParentSection.Id);
                }
                return grpRights;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public List<GroupRightVO> GetAssignedRights(int userId)
        {
            try
            {
                List<AppSectionVO> allSections = AppSectionDO.Instance.List();
                List<GroupRightVO> grpRights = GroupRightDO.Instance.GetAssignedRights(userId);
                foreach (GroupRightVO grpRight in grpRights)
                {
                    grpRight.AppSection = allSections.Find(vo => vo.Id == grpRight.AppSection.Id);
                    // Only a null parent is skipped here; the parent's id is not checked before
                    // the lookup.
                    if (grpRight.AppSection.ParentSection != null)
                        grpRight.AppSection.ParentSection = allSections.Find(vo => vo.Id == grpRight.AppSection.ParentSection.Id);
                }
                return grpRights;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void AddAssignedGroup(int sectionId, int groupId)
        {
            try
            {
                GroupRightDO.Instance.AddAssignedGroup(sectionId, groupId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void RemoveAssignedGroup(int sectionId, int groupId)
        {
            try
            {
                GroupRightDO.Instance.RemoveAssignedGroup(sectionId, groupId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion //Operations
    }
}
