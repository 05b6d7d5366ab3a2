/*
 * Reads user profile rights, items, groups, values and print templates through the core business
 * objects and converts each record with UserProfilesFactory into the view objects used here. On
 * request, and in some methods regardless of the flag, the result passes through
 * RequestObjectContainer to apply RPE changes. Groups and items are joined by FillUPItems, which
 * loads the items for a date range and hands both lists to
 * UserProfilesHelper.hierarchizeDFGroupList to attach items to their group and sort both levels.
 * The class holds no state besides the lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using welvolor.dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO.UserProfiles;
using welvolor.dalnetix.Core.Values;

using welvolor.dalnetix.Core.Objects.TransferOrder;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Activities;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using System.Linq;
using System.Text.RegularExpressions;

namespace Welvolor.Dalnetix.AdminTool.BLL.UserProfiles
{
    /// <summary>
    /// Provides access to BLL business logic for User Profile methods
    /// </summary>
    public class UserProfilesBO
    {
        #region Private Fields

        /// <summary>
        /// Shared instance, created on the first read of Instance and returned on every later read.
        /// </summary>
        private static UserProfilesBO instance = null;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Protected constructor. Creates a new instance of UserProfilesBO.
        /// </summary>
        protected UserProfilesBO()
        {
        }

        /// <summary>
        /// Returns the UserProfilesBO singleton instance.
        /// </summary>
        public static UserProfilesBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UserProfilesBO();
                }
                return instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the rights of one user group from the records
        /// UserProfileRightBO.ListWithRelatedEntitiesFiltered returns for pUserGroupId, converting
        /// each in the order returned; RPE changes are applied only when pApplyRPEData is true.
        /// </summary>
        public List<UPRightVO> ListRights(Guid pUserGroupId, bool pApplyRPEData)
        {
            try
            {
                List<UPRightVO> rightsList = new List<UPRightVO>();


                foreach (UserProfileRightVO upRightVO in UserProfileRightBO.ListWithRelatedEntitiesFiltered(pUserGroupId))
                {

                    UPRightVO rightVO = UserProfilesFactory.CreateUPRightVO(upRightVO);
                    rightsList.Add(rightVO);
                }

                if (pApplyRPEData)
                {
                    rightsList = RequestObjectContainer.ApplyChangesToList<UPRightVO>(rightsList, null, null);
                }

                return rightsList;
            }
            catch (Exception ex)
            {
                // Any failure, including one raised in the RPE step, surfaces as a
                // BusinessException with the original message and the original exception as inner
                // exception; each public method ends with this same pattern.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads one right by id for a detail view, converts it with the factory and, on request,
        /// applies RPE changes to that single item.
        /// </summary>
        public UPRightVO GetRightForDetail(Guid pUserGroupRightId, bool pApplyRPEData)
        {
            try
            {
                UserProfileRightBO userGroupRightBO = new UserProfileRightBO(new UserProfileRightVO(pUserGroupRightId));

                userGroupRightBO.findWithRelatedEntities();

                // Substituting an empty record means the factory always receives a record, so an
                // unknown id yields a right built from a blank UserProfileRightVO.
                if (userGroupRightBO.Values == null)
                {
                    // right does not exist in this customer => create new
                    userGroupRightBO.Values = new UserProfileRightVO();
                }

                UPRightVO returnUPRightVO = UserProfilesFactory.CreateUPRightVO(userGroupRightBO.Values);

                if (pApplyRPEData)
                {
                    returnUPRightVO = RequestObjectContainer.ApplyChangesToItem<UPRightVO>(returnUPRightVO);
                }

                return returnUPRightVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists every item from UserProfileItemBO.List() with no date restriction, unlike
        /// FillUPItems; RPE changes are applied unless the caller passes false, since applyRPE
        /// defaults to true.
        /// </summary>
        public List<UPItemVO> ListUserProfileItems(bool applyRPE = true)
        {
            try
            {
                UserProfileItemBO upItemBO = new UserProfileItemBO();

                List<UPItemVO> itemsList = new List<UPItemVO>();

                foreach (UserProfileItemVO upItemVO in upItemBO.List())
                {
                    itemsList.Add(UserProfilesFactory.CreateUPItemVO(upItemVO));
                }

                if (applyRPE)
                {
                    itemsList = RequestObjectContainer.ApplyChangesToList<UPItemVO>(itemsList, null, null);
                }

                return itemsList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        /// <summary>
        /// returns a list of all existing Usergroups. Optional an emptyGroup can be added.
        /// </summary>
        /// <param name="pAddEmptyItem">if true an item named ALL is added with the GUID Guid.Empty</param>
        /// <returns></returns>
        public List<UPGroupVO> ListUPGroups(bool pAddEmptyItem)
        {
            try
            {
                List<UPGroupVO> groupList = new List<UPGroupVO>();

                UserProfileGroupBO upGroupBO = new UserProfileGroupBO();
                IList<UserProfileGroupVO> upGroupVOs = upGroupBO.List();

                foreach (UserProfileGroupVO upGroupVO in upGroupVOs)
                {
                    UPGroupVO groupVO = UserProfilesFactory.CreateUPGroupVO(upGroupVO);
                    groupList.Add(groupVO);
                }

                // RPE changes are applied here whatever the caller wants; this method has no flag
                // for it.
                groupList = RequestObjectContainer.ApplyChangesToList<UPGroupVO>(groupList, null, null);
                // The placeholder is inserted after the RPE step, so that step never touches it,
                // and at index 0 so it heads the list: groups [G1, G2] become [All, G1, G2].
                if (pAddEmptyItem)
                {
                    UPGroupVO emptyGroupVO = new UPGroupVO(Guid.Empty);

                    emptyGroupVO.Name = "All";

                    groupList.Insert(0, emptyGroupVO);
                }

                return groupList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }
        
        /// <summary>
        /// Loads all groups, attaches the items dated between pDateFrom and pDateTo, and then hands
        /// the flag itself to RpeExtenstions.ApplyChanges for the final RPE step.
        /// </summary>
        public List<UPGroupVO> ListUPGroupsWithItems(DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            try
            {
                List<UPGroupVO> groupList = new List<UPGroupVO>();

                UserProfileGroupBO upGroupBO = new UserProfileGroupBO();
                IList<UserProfileGroupVO> upGroupVOs = upGroupBO.List();

                foreach (UserProfileGroupVO upGroupVO in upGroupVOs)
                {
                    UPGroupVO groupVO = UserProfilesFactory.CreateUPGroupVO(upGroupVO);
                    groupList.Add(groupVO);
                }

                // Passed by ref because FillUPItems replaces the list with a new one sorted by
                // SortOrder; without ref this method would keep its original, unsorted list.
                FillUPItems(ref groupList, pDateFrom, pDateTo, pApplyRPEData);

                groupList = RpeExtenstions.ApplyChanges(groupList, pApplyRPEData).ToList();

                return groupList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

       
        /// <summary>
        /// Attaches the items dated between pDateFrom and pDateTo to the given groups and replaces
        /// the caller's list with the list hierarchizeDFGroupList returns.
        /// </summary>
        private void FillUPItems(ref List<UPGroupVO> groups,DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {

            // A null or empty list returns at once without loading any item, and the caller's
            // reference is left unchanged.
            if (groups == null || groups.Count == 0) return;
           
            List<UPItemVO> ItemList = new List<UPItemVO>();
            IList<UserProfileItemVO> itemVOs = UserProfileItemBO.ListByDates(pDateFrom, pDateTo);
            foreach (UserProfileItemVO upItemVO in itemVOs)
            {
                UPItemVO itemVO = UserProfilesFactory.CreateUPItemVO(upItemVO);
                ItemList.Add(itemVO);
            }
            // RPE changes go onto both lists before they are joined, so an item's GroupId after
            // those changes decides which group receives it.
            if (pApplyRPEData) {
                groups = RequestObjectContainer.ApplyChangesToList<UPGroupVO>(groups, null, null);
                ItemList = RequestObjectContainer.ApplyChangesToList<UPItemVO>(ItemList, null, null);
             }
            groups = UserProfilesHelper.hierarchizeDFGroupList(groups, ItemList);           
        } 
        
        /// <summary>
        /// Loads one item for a detail view; when the lookup succeeds, the Predacessor and Parent
        /// references, if set, are replaced by records loaded separately by their Id.
        /// </summary>
        public UPItemVO GetItemForDetail(Guid pUserProfileItemId, bool pApplyRPEData)
        {
            try
            {
                UserProfileItemBO userProfileItemBO = new UserProfileItemBO(new UserProfileItemVO(pUserProfileItemId));

                if (userProfileItemBO.find())
                {     
                    if (userProfileItemBO.Values.Predacessor != null) // if already widget(Field) exists get full object for datatype eventually from join
                    {
                        UserProfileItemBO upib = new UserProfileItemBO(new UserProfileItemVO(userProfileItemBO.Values.Predacessor.Id));
                        upib.find();
                        userProfileItemBO.Values.Predacessor = upib.Values; 
                    }
                    if (userProfileItemBO.Values.Parent != null) // if already widget(Field) exists get full object for datatype eventually from join
                    {
                        UserProfileItemBO upib = new UserProfileItemBO(new UserProfileItemVO(userProfileItemBO.Values.Parent.Id));
                        upib.find();
                        userProfileItemBO.Values.Parent = upib.Values;
                    }
                }
            
                // When find() returns false, Values goes to the factory as it stands; the
                // null-coalescing below substitutes a blank UPItemVO with the requested id if the
                // factory result is null.
                UPItemVO returnUPItemVO = UserProfilesFactory.CreateUPItemVO(userProfileItemBO.Values);

                // Stays false when RPE is not applied; the block below also checks pApplyRPEData,
                // so it runs only in the RPE case.
                bool notDeleted = false;
                if (pApplyRPEData)
                {
                    returnUPItemVO = RequestObjectContainer.ApplyChangesToItem<UPItemVO>(returnUPItemVO ?? new UPItemVO(pUserProfileItemId), out notDeleted);
                }

                // Runs when ApplyChangesToItem reports false through notDeleted: the groups
                // produced from RPE changes alone (an empty input list) are searched, and the
                // first group whose ChildItems holds pUserProfileItemId supplies the item; if no
                // group does, the earlier result is kept.
                if (pApplyRPEData && !notDeleted)
                {   //the Item was renamed and the user did not apply yet Or the item might be empty regardless ... 
                    //Since this is a rename action, we will see it in the group list..
                    List<UPGroupVO> _groups = RequestObjectContainer.ApplyChangesToList<UPGroupVO>(new List<UPGroupVO>(), null, null);
                    foreach (UPGroupVO GroupVO in _groups)
                    {
                        if (GroupVO.ChildItems.Exists(itm => itm.Id == pUserProfileItemId))
                        {
                            returnUPItemVO = GroupVO.ChildItems.Find(itm => itm.Id == pUserProfileItemId);
                            break; // the right item was found, we'll break
                        }
                    }
                    //if the item is still null, since we ened to return is, we will return it new....
                    if (returnUPItemVO == null) returnUPItemVO = new UPItemVO(pUserProfileItemId);
                }

                return returnUPItemVO;
               
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public UPGroupVO GetGroupForDetail(Guid pUserProfileGroupId, bool pApplyRPEData)
        {
            try
            {
                UserProfileGroupBO userProfileGroupBO = new UserProfileGroupBO(new UserProfileGroupVO(pUserProfileGroupId));

                userProfileGroupBO.find();

                UPGroupVO returnUPGroupVO = UserProfilesFactory.CreateUPGroupVO(userProfileGroupBO.Values);

                if (pApplyRPEData)
                {
                    returnUPGroupVO = RequestObjectContainer.ApplyChangesToItem<UPGroupVO>(returnUPGroupVO);
                }

                return returnUPGroupVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Collects the ids from each filter list and asks UserProfileValueBO.ListValuesFiltered
        /// for the matching values; activities contribute Detail.Id rather than their own Id, and
        /// the fifth filter position, between periods and activities, is passed as null.
        /// </summary>
        public List<UPValueVO> ListUPValues(bool pApplyRPEData, List<UPItemVO> items, List<CarVO> cars, List<ATUserVO> users, List<ATPeriodVO> periods,List<ActivityVO> activities, List<ReportVO> reports)
        {
            try
            {
                List<Guid> itemsGUID = new List<Guid>();
                List<Guid> carsGUID = new List<Guid>();
                List<Guid> usersGUID = new List<Guid>();
                List<Guid> periodsGUID = new List<Guid>();
                List<Guid> activitiesGUID = new List<Guid>();
                List<Guid> reportsGUID = new List<Guid>();

                // Each list must be non-null: a null argument makes its foreach throw, and the
                // exception ends as a BusinessException.
                foreach (UPItemVO item in items) { itemsGUID.Add(item.Id); }
                foreach (CarVO car in cars) { carsGUID.Add(car.Id); }
                foreach (ATUserVO user in users) { usersGUID.Add(user.Id); }
                foreach (ATPeriodVO period in periods) { periodsGUID.Add(period.Id); }
                foreach (ActivityVO activity in activities) { activitiesGUID.Add(activity.Detail.Id); }
                foreach (ReportVO report in reports) { reportsGUID.Add(report.Id); }

                List<UPValueVO> valueList = new List<UPValueVO>();
                foreach (UserProfileValueVO upValueVO in UserProfileValueBO.ListValuesFiltered(itemsGUID, carsGUID, usersGUID, periodsGUID,null, activitiesGUID, reportsGUID))
                {
                    UPValueVO valueVO = UserProfilesFactory.CreateUPValueVO(upValueVO);
                    // Values whose Value is null or empty are dropped here, so they never reach
                    // the RPE step.
                    if (!string.IsNullOrEmpty(valueVO.Value))
                    {
                        valueList.Add(valueVO);
                    }
                }

                if (pApplyRPEData)
                {
                    valueList = RequestObjectContainer.ApplyChangesToList<UPValueVO>(valueList, null, null);
                }
                return valueList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists the print templates from UserProfileItemBO.ListUPprintTemplates, converting each
        /// core BinaryDataVO into the BinaryDataVO type of this layer through the factory.
        /// </summary>
        public List<BinaryDataVO> ListTemplates(bool pApplyRPEData)
        {
            try
            {
                List<BinaryDataVO> templates = new List<BinaryDataVO>();

                IList<TelsaVio.Core.Values.BinaryDataVO> bdvList = UserProfileItemBO.ListUPprintTemplates().ToList();
                foreach (TelsaVio.Core.Values.BinaryDataVO upItemVO in bdvList)
                {
                    BinaryDataVO binaryDataVO = UserProfilesFactory.CreateBinaryDataVO(upItemVO);
                    templates.Add(binaryDataVO);
                }

                if (pApplyRPEData)
                {
                    templates = RequestObjectContainer.ApplyChangesToList<BinaryDataVO>(templates, null, null);
                }
                return templates;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// This function is used to get the group ids, that contain the Productgroup in their UP in the ITEMS in the group.
        /// </summary>
        /// <param name="pApplyRPEData"></param>
        /// <returns></returns>
        public List<UPGroupVO> GetAllProductGroupUPGroups(DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            try
            {
                try
                {
                    List<UPGroupVO> groupList = new List<UPGroupVO>(); //the list we pass out

                    UserProfileGroupBO upGroupBO = new UserProfileGroupBO();
                    IList<UserProfileGroupVO> upGroupVOs = upGroupBO.List(); //loading the List with the UP Groups into our list.


                    foreach (UserProfileGroupVO upGroupVO in upGroupVOs) 
                    {//we look at each group in the value object
                        UPGroupVO groupVO = UserProfilesFactory.CreateUPGroupVO(upGroupVO); //converting VO to UP structure
                        // RPE changes are applied to each group before the ProductGroupId check,
                        // independent of pApplyRPEData, so the value after those changes decides
                        // whether the group is kept.
                        groupVO = RequestObjectContainer.ApplyChangesToItem<UPGroupVO>(groupVO); //applying RPE Changes

                        if (groupVO.ProductGroupId != null) //if the group HAS a ProductGroup
                            groupList.Add(groupVO); //we add the group to the list

                    }

                    // Only the kept groups receive items; items whose group was filtered out are
                    // dropped by hierarchizeDFGroupList. With pApplyRPEData the group list goes
                    // through ApplyChangesToList once more inside FillUPItems.
                    FillUPItems(ref groupList, pDateFrom, pDateTo, pApplyRPEData);

                    return groupList;
                }
                catch (Exception ex)
                {
                    throw new BusinessException(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // An exception from the inner block arrives here as a BusinessException and is
                // wrapped once more, keeping its message.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Used to get the Group ids The items inside of it.
        /// </summary>
        /// <param name="pApplyRPEData"></param>

        public List<UPGroupVO> GetAllProductGroupUPGroupsEvenWithoutPG(DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            // Works like GetAllProductGroupUPGroups without the ProductGroupId filter: every group
            // is kept, has RPE changes applied unconditionally and receives its date-filtered
            // items.
            try
            {
                try
                {
                    List<UPGroupVO> groupList = new List<UPGroupVO>(); //the list we pass out

                    UserProfileGroupBO upGroupBO = new UserProfileGroupBO();
                    IList<UserProfileGroupVO> upGroupVOs = upGroupBO.List(); //loading the List with the UP Groups into our list.


                    foreach (UserProfileGroupVO upGroupVO in upGroupVOs)
                    {//we look at each group in the value object
                        UPGroupVO groupVO = UserProfilesFactory.CreateUPGroupVO(upGroupVO); //converting VO to UP structure
                        groupVO = RequestObjectContainer.ApplyChangesToItem<UPGroupVO>(groupVO); //applying RPE Changes
                        groupList.Add(groupVO); //we add the group to the list
                    }

                    FillUPItems(ref groupList, pDateFrom, pDateTo, pApplyRPEData);

                    return groupList;
                }
                catch (Exception ex)
                {
                    throw new BusinessException(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }


        #endregion Public Methods

    }

}
