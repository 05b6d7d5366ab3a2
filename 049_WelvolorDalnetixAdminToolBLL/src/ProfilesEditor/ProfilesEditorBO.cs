/*
 * Builds the profile views of the admin tool: it turns dynamic-field group and item rows read
 * through DynFldGroupBO and DynFldItemBO into DFGroupVO and DFItemVO lists and trees. The main
 * list methods share one pipeline. They normalize the link key and org unit, then read a two-table
 * DataSet of groups and items and fold repeat group rows into one VO. When asked, they overlay the
 * request's changes through ApplyChangesToList. They then clone children under each group, build
 * the hierarchy with DFGroupVO and finish with SortProfiles. The detail getters load one group or
 * item from storage and, when request data applies, let RequestObjectContainer overlay or supply
 * it. Most methods catch any exception and rethrow it as a BusinessException carrying the original
 * as inner exception.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using static TelsaVio.Core.Values.DynFldItemVO;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using PersonVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.PersonVO;


namespace Welvolor.Dalnetix.AdminTool.BLL.ProfilesEditor
{
    /// <summary>
    /// Holds no per-call state of its own; the only field is the shared instance below, so every
    /// method reads its data afresh on each call.
    /// </summary>
    public class ProfilesEditorBO : BaseBO
    {

        /// <summary>
        /// Built on the first read of Instance and reused from then on; nothing in this class
        /// resets it.
        /// </summary>
        private static ProfilesEditorBO instance;

        public static ProfilesEditorBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProfilesEditorBO();
                }
                return instance;
            }
        }
        /// <summary>
        /// acquire a list of the profiles in the system
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <param name="pLinkBEKey"></param>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pHideDeactivated"></param>
        /// <param name="pApplyRPEData">from request</param>
        /// <param name="pRemoveDuplicates">it is info form main list that here are special profile groups and subgroup items </param>
        /// <returns></returns>
        public List<DFGroupVO> ListProfiles(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated, bool pApplyRPEData, bool pRemoveDuplicates)
        {
            try
            {
                // Any other link key is replaced by null before the query, including null itself
                // and a differently cased "Person", because the comparison is ordinal and
                // case-sensitive.
                if (pLinkBEKey != "INSTITUTION" && pLinkBEKey != "PERSON")
                {
                    pLinkBEKey = null;
                }

                // Guid.Empty is mapped to null so an empty org unit ID and a missing one reach the
                // query the same way. The result is read as Tables[0] for group rows and Tables[1]
                // for item rows.
                DataSet dataSet = DynFldGroupBO.ListWithItems(
                    dateFrom,
                    dateTo,
                    pLinkBEKey,
                    (pOrgUnitID == Guid.Empty ? null : pOrgUnitID),
                    pHideDeactivated);


                List<DFGroupVO> groups = new List<DFGroupVO>();
                List<DFItemVO> items = new List<DFItemVO>();

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // One group ID can occur in several rows; the first row builds the VO and
                    // later rows only add to it. Find is a linear scan, so this pass grows with
                    // the square of the row count. A DBNull ID_0060 fails the Guid cast and ends
                    // up as a BusinessException.
                    DFGroupVO groupVO = groups.Find(delegate (DFGroupVO vo) { return vo.Id == (Guid)row["ID_0060"]; });
                    if (groupVO == null)
                    {
                        groupVO = ProfilesEditorFactory.CreateATDFGroupVO(row);
                        groups.Add(groupVO);
                    }
                    else
                    {
                        // update the group's links with people & institutions
                        if (!pRemoveDuplicates)
                        {
                            // Skipped when pRemoveDuplicates is true, so the group then keeps only
                            // what its first row carried.
                            ProfilesEditorFactory.UpdateATDFGroupVO(groupVO, row);
                        }
                    }
                }

                foreach (DataRow row in dataSet.Tables[1].Rows)
                {
                    // Items are collected flat here and only handed to Hierarchize, together with
                    // the groups, after the clone step.
                    DFItemVO itemVO = ProfilesEditorFactory.CreateATDFItemVO(row);
                    items.Add(itemVO);
                }

                // Groups and items are each passed through ApplyChangesToList and replaced by the
                // returned lists, so the clone and hierarchy steps below work on the
                // request-adjusted data.
                if (pApplyRPEData) //applying rpe changes to groups
                {
                    groups = ApplyChangesToList(groups);
                }
                if (pApplyRPEData) //applying rpe changes to items
                {
                    items = ApplyChangesToList(items);
                }

                // make copies of the groups and items and distribute them, as groups can be put into more parents
                for (int i = 0; i < groups.Count; i++)
                {
                    // The child lists are captured before groups[i] is replaced by its clone; the
                    // captured children are then cloned into the new object, each copy getting
                    // groups[i].Id as its parent ID.
                    List<DFGroupVO> copyGroups = groups[i].ChildGroups;
                    List<DFItemVO> copyItems = groups[i].ChildItems;
                    groups[i] = groups[i].Clone(true, groups[i].ParentId);

                    foreach (DFGroupVO copyGroup in copyGroups)
                    {
                        groups[i].ChildGroups.Add(copyGroup.Clone(true, groups[i].Id));
                    }

                    foreach (DFItemVO copyItem in copyItems)
                    {
                        groups[i].ChildItems.Add(copyItem.Clone(true, groups[i].Id));
                    }
                }

                // hierarize items and groups
                groups = DFGroupVO.Hierarchize(groups, items);

                // remove group that is a child of another group but it's not present in the corresponding ChildGroups_IDs
                // this situation happens when the group was not selected to be part of another group
                groups.RemoveAll(vo => vo.ParentId != Guid.Empty);

                // Sorting runs last so that the child lists built by Hierarchize are ordered as
                // well.
                SortProfiles(groups);

                return groups;
            } catch (Exception ex)
            {
                // Any failure is rethrown with the original message and the exception kept as
                // inner exception, including a missing table or a bad ID_0060 cast.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// List profiles with filtering items - for Indexes View
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <param name="pLinkBEKey"></param>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pHideDeactivated"></param>
        /// <param name="pApplyRPEData"></param>
        /// <param name="pRemoveDuplicates"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<DFGroupVO> ListProfilesFilterItems(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated, bool pApplyRPEData, bool pRemoveDuplicates, string filter)
        {
            // Follows ListProfiles up to the clone loop but reads rows through
            // ListWithItemsFilter. It narrows items by the filter and prunes the tree with
            // ClearDFGroupByFilter instead of dropping non-root groups.
            try
            {
                if (pLinkBEKey != "INSTITUTION" && pLinkBEKey != "PERSON")
                {
                    pLinkBEKey = null;
                }

                DataSet dataSet = DynFldGroupBO.ListWithItemsFilter(
                    dateFrom,
                    dateTo,
                    pLinkBEKey,
                    (pOrgUnitID == Guid.Empty ? null : pOrgUnitID),
                    pHideDeactivated, filter);


                List<DFGroupVO> groups = new List<DFGroupVO>();
                List<DFItemVO> items = new List<DFItemVO>();

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    DFGroupVO groupVO = groups.Find(delegate (DFGroupVO vo) { return vo.Id == (Guid)row["ID_0060"]; });
                    if (groupVO == null)
                    {
                        groupVO = ProfilesEditorFactory.CreateATDFGroupVO(row);
                        groups.Add(groupVO);
                    }
                    else
                    {
                        // update the group's links with people & institutions
                        if (!pRemoveDuplicates)
                        {
                            ProfilesEditorFactory.UpdateATDFGroupVO(groupVO, row);
                        }
                    }
                }

                foreach (DataRow row in dataSet.Tables[1].Rows)
                {
                    DFItemVO itemVO = ProfilesEditorFactory.CreateATDFItemVO(row);
                    items.Add(itemVO);
                }

                if (pApplyRPEData) //applying rpe changes to groups
                {
                    groups = ApplyChangesToList(groups);
                }
                if (pApplyRPEData) //applying rpe changes to items
                {
                    items = ApplyChangesToList(items);

                    // apply filtering to the items that match the filter : name or description
                    if (filter.Length > 0)
                    {
                        items = items.Where(x => (x.Name != null && x.Name.ToUpper().Contains(filter.ToUpper()))
                        || (x.Description != null && x.Description.ToUpper().Contains(filter.ToUpper()))
                        ).ToList();
                    }
                }

                // make copies of the groups and items and distribute them, as groups can be put into more parents
                for (int i = 0; i < groups.Count; i++)
                {
                    List<DFGroupVO> copyGroups = groups[i].ChildGroups;
                    List<DFItemVO> copyItems = groups[i].ChildItems;
                    groups[i] = groups[i].Clone(true, groups[i].ParentId);

                    foreach (DFGroupVO copyGroup in copyGroups)
                    {
                        groups[i].ChildGroups.Add(copyGroup.Clone(true, groups[i].Id));
                    }

                    foreach (DFItemVO copyItem in copyItems)
                    {
                        groups[i].ChildItems.Add(copyItem.Clone(true, groups[i].Id));
                    }
                }

                // hierarize items and groups
                groups = DFGroupVO.HierarchizeFilter(groups, items, filter);

                // clear groups and items unnecessary by filtering
                List<DFGroupVO> groupsToRet = new List<DFGroupVO>();
                // ClearDFGroupByFilter edits each group in place and returns the same object, so
                // groupsToRet holds the original groups minus their non-matching items and emptied
                // subgroups.
                foreach (DFGroupVO vo in groups)
                {
                    groupsToRet.Add(ClearDFGroupByFilter(vo, filter));
                }
                // remove groups without children
                groupsToRet.RemoveAll(vo => vo.ChildGroups.Count == 0 && vo.ChildItems.Count == 0);

                // Unlike ListProfiles, no ParentId-based removal is done; the only pruning of the
                // top-level list is dropping groups left with neither child groups nor items.
                SortProfiles(groupsToRet);

                return groupsToRet;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// This method is using in Repository Audit View and Repository Values View
        /// </summary>
        /// <returns></returns>
        public List<DFItemVO> ListProfilesUsedInSalesDiscounts()
        {
            // Groups and items come from two separate queries. This method has no try/catch, so
            // failures reach the caller unwrapped.
            DataSet itemsFromDB = DynFldGroupBO.ListItemsUsedInSalesDiscounts();
            DataSet groupsFromDB = DynFldGroupBO.ListGroupsUsedInSalesDiscounts();
            List<DFGroupVO> groupsVO = new List<DFGroupVO>();
            List<DFItemVO> itemsVO = new List<DFItemVO>();
            foreach (DataRow row in groupsFromDB.Tables[0].Rows)
            {
                // Only Id, Name and ParentId are filled, which is all the path building below
                // reads; a DBNull column leaves that property at its default.
                DFGroupVO groupVO = new DFGroupVO();

                if (row["ID_0060"] != DBNull.Value)
                {
                    groupVO.Id = (Guid)row["ID_0060"];
                }
                if (row["NAME_0060"] != DBNull.Value)
                {
                    groupVO.Name = (string)row["NAME_0060"];
                }
                if (row["ID_0060_PARENT"] != DBNull.Value)
                {
                    groupVO.ParentId = (Guid)row["ID_0060_PARENT"];
                }

                groupsVO.Add(groupVO);
            }
            foreach (DataRow row in itemsFromDB.Tables[0].Rows)
            {
                DFItemVO itemVO = ProfilesEditorFactory.CreateATDFItemVO(row);
                itemsVO.Add(itemVO);
            }
            //rename all items to fine name(def + soft)
            foreach (DFItemVO item in itemsVO)
            {
                // Each item name is prefixed with its ancestors' names, nearest first. Example:
                // item "Rate" sits in group C, whose parent B has root A as parent. The name
                // becomes "C/Rate", then "B/C/Rate", then "A/B/C/Rate", and the walk ends when the
                // lookup for A's ParentId finds no loaded group.
                DFGroupVO parentGroupOfItem = groupsVO.Find(delegate (DFGroupVO x) { return x.Id == item.GroupId; });
                item.Name = parentGroupOfItem.Name + "/" + item.Name;
                if (parentGroupOfItem.ParentId != Guid.Empty)
                {
                    // The do/while body runs at least once, since this branch is entered only when
                    // the item's group has a non-empty ParentId.
                    DFGroupVO parentGroupOfGroups = groupsVO.Find(delegate (DFGroupVO x) { return x.Id == parentGroupOfItem.ParentId; });

                    //if group is deeper than 2 (deallocated) (level 3 groups could be an item)
                    do
                    {
                        item.Name = parentGroupOfGroups.Name + "/" + item.Name;
                        parentGroupOfGroups = groupsVO.Find(delegate (DFGroupVO x) { return x.Id == parentGroupOfGroups.ParentId; });
                    } while (parentGroupOfGroups != null);
                }
            }

            // Only the items are returned, each with its Name rewritten to the full path; the
            // groups served just as a lookup.
            return itemsVO;
        }

        /// <summary>
        /// Calculate the dynamic Item values
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="changeUser"></param>
        public void RecalcDynamicItem(Guid itemId, string changeUser)
        {
            // Sets the item's next scheduled run to one day before the current local time, a
            // moment already past; no values are calculated in this call itself.
            DynFldItemBO.ScheduleNextRun(itemId, DateTime.Now.AddDays(-1), changeUser);
        }

        /// <summary>
        /// acquire a list of the profiles intended for institutions
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param> 
        /// <returns></returns>
        public List<DFGroupVO> GetProfilesForInstitutions(DateTime? from, DateTime? to)
        {
            // Fixed settings: no org unit filter, deactivated profiles hidden and request changes
            // applied. Repeat group rows are merged because pRemoveDuplicates is false.
            return ListProfiles(from, to, "INSTITUTION", null, true, true, false);
        }

        /// <summary>
        /// acquire a list of the profiles intended for people
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param> 
        /// <returns></returns>
        public List<DFGroupVO> GetProfilesForPeople(DateTime? from, DateTime? to)
        {
            // Same settings as GetProfilesForInstitutions, restricted by the PERSON link key
            // instead.
            return ListProfiles(from, to, "PERSON", null, true, true, false);
        }

        /// <summary>
        /// acquire a list of the analytical profiles
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param> 
        /// <returns></returns>
        public List<DFGroupVO> GetAnalyticalProfiles(DateTime? from, DateTime? to)
        {
            // A null link key means no link kind is selected in the query; the resulting tree is
            // then flattened and rebuilt from analytical items only.
            List<DFGroupVO> lVOs = ListProfiles(from, to, null, null, true, true, false);
            List<DFItemVO> items = DFGroupVO.GetItemsFromHierarchy(lVOs);
            // Keys is matched as a substring, so any Keys text containing ANALYTICAL anywhere
            // qualifies; null or empty Keys are excluded.
            items = items.Where(i => !string.IsNullOrEmpty(i.Keys) && i.Keys.Contains("ANALYTICAL")).ToList();
            // The groups are flattened and re-hierarchized with only the kept items, so groups
            // with no analytical content end up empty and can be removed below.
            lVOs = DFGroupVO.GetGroupsFromHierarchy(lVOs);
            lVOs = DFGroupVO.Hierarchize(lVOs, items);
            // remove groups with no items
            lVOs.RemoveAll(g => g.ChildItems.Count == 0 && g.ChildGroups.Count == 0); // have to run twice due to hierarchy is two level max
            lVOs.RemoveAll(g => g.ChildItems.Count == 0 && g.ChildGroups.Count == 0);
            SortProfiles(lVOs);
            return lVOs;
        }

        /// <summary>
        /// acquire a list of the profile groups corresponding to the provided link BE
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <param name="pLinkBEKey"></param>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pHideDeactivated"></param>
        /// <param name="pApplyRPEData">from request</param>
        /// <returns></returns>
        public List<DFGroupVO> ListProfileGroups(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated, bool pApplyRPEData)
        {
            // Loads groups the same way as ListProfiles, but always merges repeat rows for a
            // group. It ignores the item rows in Tables[1] and returns a flat list, with no
            // cloning or hierarchy.
            try
            {
                if (pLinkBEKey != "INSTITUTION" && pLinkBEKey != "PERSON")
                {
                    pLinkBEKey = null;
                }

                DataSet dataSet = DynFldGroupBO.ListWithItems(
                    dateFrom,
                    dateTo,
                    pLinkBEKey,
                    (pOrgUnitID == Guid.Empty ? null : pOrgUnitID),
                    pHideDeactivated
                    );

                List<DFGroupVO> groups = new List<DFGroupVO>();

                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    DFGroupVO groupVO = groups.Find(delegate (DFGroupVO vo) { return vo.Id == (Guid)row["ID_0060"]; });
                    if (groupVO == null)
                    {
                        groupVO = ProfilesEditorFactory.CreateATDFGroupVO(row);
                        groups.Add(groupVO);
                    }
                    else
                    {
                        // update the group's links with people & institutions
                        ProfilesEditorFactory.UpdateATDFGroupVO(groupVO, row);
                    }
                }

                if (pApplyRPEData) //applying changes
                {
                    groups = ApplyChangesToList(groups);
                }

                SortProfiles(groups);

                return groups;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// acquire a list of the profile items corresponding to the provided link BE
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <param name="pLinkBEKey"></param>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pHideDeactivated"></param>
        /// <param name="pApplyRPEData">from request</param>
        /// <returns></returns>
        public List<DFItemVO> ListProfileItems(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated, bool pApplyRPEData)
        {
            try
            {
                if (pLinkBEKey != "INSTITUTION" && pLinkBEKey != "PERSON")
                {
                    pLinkBEKey = null;
                }

                DataSet dataSet = DynFldGroupBO.ListWithItems(
                    dateFrom,
                    dateTo,
                    pLinkBEKey,
                    (pOrgUnitID == Guid.Empty ? null : pOrgUnitID),
                    pHideDeactivated
                    );


                List<DFItemVO> items = new List<DFItemVO>();

                // For each item row, the group rows are scanned for the item's own group and then
                // once more for that group's parent, so the cost grows with item rows times group
                // rows. Items whose group is not among the rows are still added, without parent
                // names assigned here.
                foreach (DataRow documentDataRow in dataSet.Tables[1].Rows)
                {
                    DFItemVO itemVO = ProfilesEditorFactory.CreateATDFItemVO(documentDataRow);

                    //find group and parent for that item
                    foreach (DataRow groupDataRow in dataSet.Tables[0].Rows)
                    {
                        if (itemVO.GroupId == (Guid)groupDataRow["ID_0060"])
                        {
                            //check for parent existance
                            foreach (DataRow grandParentGroupDataRow in dataSet.Tables[0].Rows)
                            {
                                // A group with a DBNull parent never matches, so its items get no
                                // GrandParentGroupName; the first matching row supplies the name.
                                if (groupDataRow["ID_0060_PARENT"] != DBNull.Value && (Guid)grandParentGroupDataRow["ID_0060"] == (Guid)groupDataRow["ID_0060_PARENT"])
                                {
                                    //if parent is found, put grand-parent name to item
                                    itemVO.GrandParentGroupName = grandParentGroupDataRow["NAME_0060"].ToString();
                                    break;
                                }
                            }

                            //put parent name to item
                            itemVO.ParentGroupName = groupDataRow["NAME_0060"].ToString();
                            // Stops at the first group row with the item's GroupId, so later
                            // repeat rows for the same group are not examined.
                            break;
                        }
                    }

                    items.Add(itemVO);
                }

                // Request changes are applied after the parent names are filled in, on the already
                // built list.
                if (pApplyRPEData)
                {
                    items = ApplyChangesToList(items);
                }

                return items;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// acquire a list of the profile items corresponding list of id 
        /// </summary>
        /// <param name="pitems"></param>
        /// <returns></returns>
        public List<DFItemVO> ListProfileItemsWithValues(List<Guid> pitems)
        {
            try
            {
                List<DFItemVO> items = new List<DFItemVO>();

                // Value rows are folded into one DFItemVO per ItemId, created the first time that
                // ID appears, so items keep the order of their first value. Each row adds one
                // ItemValueVO with its value turned into a string by ToString.
                foreach (TelsaVio.Core.Values.DynFldItemVO.ItemValue proxyObject in DynFldItemBO.ListInstitutionValues(pitems))
                {
                    DFItemVO itemVO = items.Find(delegate (DFItemVO vo) { return vo.Id == proxyObject.ItemId; });
                    if (itemVO == null)
                    {
                        itemVO = new DFItemVO(proxyObject.ItemId);
                        itemVO.Name = proxyObject.ItemName;
                        items.Add(itemVO);
                    }

                    ItemValueVO valueVO = new ItemValueVO(proxyObject.Id);

                    valueVO.ItemId = proxyObject.ItemId;
                    valueVO.OwnerId = proxyObject.OwnerId;
                    valueVO.Value = proxyObject.Value.ToString();
                    itemVO.Values.Add(valueVO);
                }

                return items;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// get a group VO for the provided ID, to display in the editing/detail page
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="pApplyRPEData">request prop</param>
        /// <returns></returns>
        public DFGroupVO GetGroupForDetail(Guid pID, bool pApplyRPEData)
        {
            try
            {
                DynFldGroupBO bo = new DynFldGroupBO();
                // Uses the lookup that also covers deactivated groups. The VO is built from
                // bo.Values together with the access rights listed for this group ID.
                bo.findIncludingDeactivated(pID);

                DFGroupVO vo = ProfilesEditorFactory.CreateATDFGroupVO(bo.Values, DynFldRightBO.list(new DynFldGroupVO.AccessListItem(pID)));
                // add BE link list
                foreach (DynFldGrouplinkVO proxyObject in DynFldGrouplinkBO.list(new DynFldGroupVO.AccessListItem(pID) ) )
                {
                    // Link keys are compared after ToUpper, so "Person" and "PERSON" both set the
                    // flag; a group linked to both kinds gets both flags.
                    if (proxyObject.LinkBEKey.ToUpper() == "PERSON")
                    {
                        vo.IsForPerson = true;
                    }
                    if (proxyObject.LinkBEKey.ToUpper() == "INSTITUTION")
                    {
                        vo.IsForInstitution = true;
                    }
                }

                bool deletedOk = false;
                if (pApplyRPEData)
                {
                    // A null VO is replaced by an empty one carrying pID before ApplyChangesToItem
                    // runs. When that call sets deletedOk to true, its result is returned as it
                    // is.
                    vo = RequestObjectContainer.ApplyChangesToItem(vo ?? new DFGroupVO(pID), out deletedOk);
                }

                if (pApplyRPEData && !deletedOk)
                {
                    // Starting from an empty list means any groups found are produced by
                    // ApplyChangesToList itself. Only the direct ChildGroups of each returned
                    // group are searched for pID, and the first hit is returned at once.
                    List<DFGroupVO> listWithGroups = ApplyChangesToList(new List<DFGroupVO>());
                    foreach (var item in listWithGroups)
                    {
                        if (item.ChildGroups.Exists(group => group.Id == pID))
                        {
                            vo = item.ChildGroups.Find(group => group.Id == pID);
                            return vo;
                        }
                    }

                    //Nothing found
                    if (vo == null)
                    {
                        vo = new DFGroupVO(pID);
                    }
                }

                // With pApplyRPEData set and deletedOk false, the result is never null by this
                // point.
                return vo;

            } catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// get a item VO for the provided ID, to display in the editing/detail page
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="pGroupID"></param>
        /// <param name="pApplyRPEData"></param>
        /// <returns></returns>
        public DFItemVO GetItemForDetail(Guid pID, Guid pGroupID, bool pApplyRPEData)
        {
            try
            {
                DynFldItemBO bo = new DynFldItemBO();
                // A failed lookup yields null instead of bo.Values, and that null is handed to the
                // factory together with pGroupID.
                DynFldItemVO result = bo.findIncludingDeactivated(pID) == false ? null : bo.Values;
                if (result != null)
                {
                    if (result.Predecessor != null)
                    {
                        // The same bo is reused to load the predecessor, and its loaded values
                        // replace the reference held in result.Predecessor.
                        bo.findIncludingDeactivated(result.Predecessor.Id);
                        result.Predecessor = bo.Values;
                    }
                }

                DFItemVO vo = ProfilesEditorFactory.CreateATDFItemVO(result, pGroupID);
                bool deletedOk = false;

                if (pApplyRPEData)
                {
                    vo = RequestObjectContainer.ApplyChangesToItem(vo ?? new DFItemVO(pID), out deletedOk);
                }

                if (pApplyRPEData && !deletedOk)
                {
                    // Same fallback as in GetGroupForDetail, but it searches the ChildItems of the
                    // groups that ApplyChangesToList returns from an empty list.
                    List<DFGroupVO> listWithGroups = ApplyChangesToList(new List<DFGroupVO>());
                    foreach (var group in listWithGroups)
                    {
                        if (group.ChildItems.Exists(itm => itm.Id == pID))
                        {
                            vo = group.ChildItems.Find(itm => itm.Id == pID);
                            return vo;
                        }
                    }

                    //Nothing found
                    if (vo == null)
                    {
                        vo = new DFItemVO(pID);
                    }
                }

                return vo;

            } catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// get a item VO for the provided ID, to display in the editing/detail page - without group id as param
        /// Is using in IndexView
        /// </summary>
        /// <param name="pID"></param>
        /// <param name="pApplyRPEData"></param>
        /// <returns></returns>
        public DFItemVO GetItemForDetailWithoutGroupId(Guid pID, bool pApplyRPEData)
        {
            try
            {
                DynFldItemBO bo = new DynFldItemBO();
                DynFldItemVO result = bo.findIncludingDeactivated(pID) == false ? null : bo.Values;
                // When storage has no such item, the request data is checked first.
                // RequestObjectContainer.ApplyChangesToList runs on an empty item list with null
                // for its other two arguments, and a match on pID is returned directly.
                if (result == null)
                {
                    if (pApplyRPEData)
                    {
                        DFItemVO itemFromRPE = RequestObjectContainer.ApplyChangesToList(new List<DFItemVO>(), null, null).FirstOrDefault(x => x.Id == pID);
                        if (itemFromRPE != null)
                        {
                            return itemFromRPE;
                        }
                    }
                    result = null;
                }
                else
                {
                    if (result.Predecessor != null)
                    {
                        bo.findIncludingDeactivated(result.Predecessor.Id);
                        result.Predecessor = bo.Values;
                    }
                }

                // The group ID comes from the stored item's Group, or is Guid.Empty when nothing
                // was loaded.
                DFItemVO vo = ProfilesEditorFactory.CreateATDFItemVO(result, result == null ? Guid.Empty : result.Group.Id);
                bool deletedOk = false;

                if (pApplyRPEData)
                {
                    vo = RequestObjectContainer.ApplyChangesToItem(vo ?? new DFItemVO(pID), out deletedOk);
                }

                if (pApplyRPEData && !deletedOk)
                {
                    List<DFGroupVO> listWithGroups = ApplyChangesToList(new List<DFGroupVO>());
                    foreach (var group in listWithGroups)
                    {
                        if (group.ChildItems.Exists(itm => itm.Id == pID))
                        {
                            vo = group.ChildItems.Find(itm => itm.Id == pID);
                            return vo;
                        }
                    }

                    //Nothing found
                    if (vo == null)
                    {
                        vo = new DFItemVO(pID);
                    }
                }

                return vo;

            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// acquire all the org. units for the select rights in the User Group page
        /// </summary>
        /// <returns></returns>
        public List<DFGroupRightVO> GetOrgUnitsWithRights()
        {
            try
            {
                List<TelsaVio.Core.Values.OrgUnitVO> orgUnitsVO = new List<TelsaVio.Core.Values.OrgUnitVO>();

                // Only DEPARTMENT org units are listed, and their order is kept through the
                // conversion to DFGroupRightVO.
                foreach (TelsaVio.Core.Values.OrgUnitVO proxyObject in TelsaVio.Core.Objects.OrgUnitBO.getList(TelsaVio.Core.Values.OrgUnitVO.OrgUnitType.DEPARTMENT))
                {
                    orgUnitsVO.Add(proxyObject);
                }

                List<DFGroupRightVO> groupRightsVO = new List<DFGroupRightVO>();

                foreach (TelsaVio.Core.Values.OrgUnitVO orgUnit in orgUnitsVO)
                {
                    DFGroupRightVO vo = ProfilesEditorFactory.CreateATDFGroupRightVO(orgUnit);
                    groupRightsVO.Add(vo);
                }

                return groupRightsVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// acquire value types for profile items
        /// </summary>
        /// <returns></returns>
        public List<string> GetDFTypes()
        {
            try
            {
                List<string> retItemsList = new List<string>();

                // Enum.GetValues returns the values sorted by their underlying numbers, so the
                // names come out in that order rather than alphabetically.
                foreach (DynFldValueType itemType in Enum.GetValues(typeof(DynFldItemVO.DynFldValueType)))
                {
                    retItemsList.Add(itemType.ToString());
                }

                return retItemsList;
            } catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// get a list of modules defined in the system profile 
        /// </summary>
        /// <returns></returns>
        public List<string> ListModules()
        {
            try
            {
                // System info is loaded into a new SystemInfoVO on every call, and its
                // DynamicProfiles_Modules list is returned as it is.
                SystemInfoBO systemInfo = new SystemInfoBO(new SystemInfoVO());
                systemInfo.load();

                return systemInfo.Values.DynamicProfiles_Modules;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// sorting profiles
        /// </summary>
        /// <param name="groups"></param>
        public void SortProfiles(List<DFGroupVO> groups)
        {
            // Sort for human-readable sorting by column. Real sorting is currently done in the GUI only!
            groups.Sort((a, b) =>
            {
                //bring profiles for institutions first
                if (a.IsForInstitution && !a.IsForPerson && b.IsForPerson && !b.IsForInstitution)
                {
                    // Link kind decides only between an institution-only group and a person-only
                    // group; a group for both kinds, or for neither, is compared by SortOrder
                    // alone. Example: an institution-only group with SortOrder 5 comes before a
                    // person-only group with SortOrder 1.
                    return -1;
                }
                // profile for person go last
                if (a.IsForPerson && !a.IsForInstitution && b.IsForInstitution && !b.IsForPerson)
                {
                    return 1;
                }

                return a.SortOrder.CompareTo(b.SortOrder);
            });
            // Below the top level, ordering is by SortOrder only and reaches two levels: the child
            // groups, their items, and the top group's own items. Deeper levels are left in the
            // order they had.
            foreach (DFGroupVO group in groups)
            {
                foreach (DFGroupVO group1 in group.ChildGroups)
                {
                    group1.ChildItems.Sort((a, b) => a.SortOrder.CompareTo(b.SortOrder));
                }
                group.ChildGroups.Sort((a, b) => a.SortOrder.CompareTo(b.SortOrder));
                group.ChildItems.Sort((a, b) => a.SortOrder.CompareTo(b.SortOrder));
            }
        }

        // get all values for single item
        public List<ItemValueVO> ListValuesForItem(Guid pItemId)
        {
            try
            {
                List<ItemValueVO> values = new List<ItemValueVO>();

                // All institutions and persons are loaded once up front, so owner names can be
                // looked up in memory for each value row.
                List<ATInstitutionVO> instituionsVOs = ATCommonBO.Instance.ListInstitutions();
                List<PersonVO> personVOs = ATCommonBO.Instance.ListPersons();

                List<welvolor.dalnetix.Core.Values.DynFldHistoryValueVO> itemValues = TelsaVio.Core.Objects.DynFldItemBO.ListValuesForItem(pItemId);

                foreach (welvolor.dalnetix.Core.Values.DynFldHistoryValueVO proxyObject in itemValues)
                {
                    ItemValueVO val = new ItemValueVO(proxyObject.Id);
                    val.ItemId = pItemId;

                    if (proxyObject.Person != null)
                    {
                        val.OwnerId = proxyObject.Person.Id;
                        PersonVO personVO = personVOs.Find(delegate (PersonVO vo) { return vo.Id == val.OwnerId; });
                        if (personVO != null)
                        {
                            val.OwnerName = personVO.SortName;
                        }
                    }
                    // The institution check runs after the person check, so a row carrying both
                    // ends up with the institution's ID and name. Owners not found in the loaded
                    // lists keep OwnerName unassigned.
                    if (proxyObject.Institution != null)
                    {
                        val.OwnerId = proxyObject.Institution.Id;

                        ATInstitutionVO institutionVO = instituionsVOs.Find(delegate (ATInstitutionVO vo) { return vo.Id == val.OwnerId; });
                        if (institutionVO != null)
                        {
                            val.OwnerName = institutionVO.FullName;
                        }
                    }
                    val.ChangeDate = proxyObject.ValueChangedDate;
                    val.Value = proxyObject.Value;
                    values.Add(val);
                }

                return values;
            } catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Prunes a group tree in place, depth first. Each child group is cleaned recursively, and
        /// children left without child groups and items are dropped. This group's items are then
        /// kept only if Name or Description contains the filter, ignoring case. Example: with
        /// filter "rate", an item named "Base Rate" stays, while one named "Limit" with no matching
        /// description is removed. The same instance is returned, and the group itself is never
        /// removed here; the caller decides that.
        /// </summary>
        private DFGroupVO ClearDFGroupByFilter(DFGroupVO vo, string f)
        {
            List<DFGroupVO> groupsToRet = new List<DFGroupVO>();
            foreach (DFGroupVO item in vo.ChildGroups)
            {
                groupsToRet.Add(ClearDFGroupByFilter(item, f));
            }

            // remove groups without children
            groupsToRet.RemoveAll(x => x.ChildGroups.Count == 0 && x.ChildItems.Count == 0);
            vo.ChildGroups = groupsToRet;

            // An item is removed only when neither field matches; a null item, name or description
            // counts as not matching.
            vo.ChildItems.RemoveAll(x => (x?.Name == null || !x.Name.ToUpper().Contains(f.ToUpper()))
            && (x?.Description == null || !x.Description.ToUpper().Contains(f.ToUpper())));

            return vo;
        }

    }
}
