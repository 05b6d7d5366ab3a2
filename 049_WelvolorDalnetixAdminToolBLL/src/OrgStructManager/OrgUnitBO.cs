/*
 * Business layer over the core org-unit objects: it reads org units, unit types, preferred types
 * and assignments from TelsaVio.Core, turns them into admin-tool value objects through the
 * factories, and can overlay pending changes through the RPE extension methods. Child lookups and
 * root detection are built on ListOrgUnits, and DeactivateOrgUnit combines GetOrgUnit,
 * GetChildOrgUnits and GetOrgUnitAssignments to delete a unit, its subtree and their assignments
 * through RequestBO. Most methods rethrow any failure as a BusinessException carrying the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using TelsaVio.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager
{
    public class OrgUnitBO : BaseBO
    {
        #region ISingleton implementation
        /// <summary>
        /// Shared instance, created on the first access to Instance and reused afterwards.
        /// </summary>
        protected static OrgUnitBO _instance;

        public static OrgUnitBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new OrgUnitBO();
                return _instance;
            }
        }


        /// <summary>
        /// closed contructor
        /// </summary>
        protected OrgUnitBO()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Loads the type list once and hands it to the factory for each tree node; with
        /// pApplyRpeData the list goes through ApplyChangesToList and then
        /// ApplyChangesFromRequestItems, in that order.
        /// </summary>
        public List<OrgUnitVO> ListOrgUnits(bool pApplyRpeData = true)
        {
            try
            {
                var orgUnitTypes = TelsaVio.Core.Objects.OrgUnitBO.getOrgUnitTypesList();
                List<OrgUnitVO> retVal = new List<OrgUnitVO>();
                foreach (var node in TelsaVio.Core.Objects.OrgUnitBO.getOrgUnitTreeList(true, false))
                {
                    retVal.Add(OrgUnitFactory.CreateOrgUnitVO(node, orgUnitTypes));
                }
                if (pApplyRpeData)
                {
                    retVal = retVal.ApplyChangesToList();
                    retVal = retVal.ApplyChangesFromRequestItems();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

		/// <summary>
		/// Unlike ListOrgUnits, this reads the core list that includes deactivated units and builds
		/// each VO without the type list; applyChanges is passed to the ApplyChanges helper.
		/// </summary>
		public List<OrgUnitVO> ListOrgUnitsWithDeactivated(bool applyChanges = true)
		{
			try
            {
                return TelsaVio.Core.Objects.OrgUnitBO.ListWithDeactivated()
                        .Select(ou =>
                        {
                            return OrgUnitFactory.CreateOrgUnitVO(ou);
                        })
                        .ApplyChanges(applyChanges)
                        .ToList();
            }
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}
		
		public List<PreferredTypeVO> ListPreferredTypes(bool pApplyRpeData)
        {
            try
            {
                List<PreferredTypeVO> retVal = new List<PreferredTypeVO>();
                foreach (var pt in OrgUnitPreferredTypeBO.List())
                {
                    retVal.Add(OrgUnitFactory.CreatePreferredTypeVO(pt));
                }
                if (pApplyRpeData)
                {
                    retVal = retVal.ApplyChangesToList();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unit types are only mapped; no change overlay is applied to them.
        /// </summary>
        public List<OrgUnitTypeVO> ListOrgUnitTypes()
        {
            try
            {
                var retVal = new List<OrgUnitTypeVO>();
                foreach (var org in TelsaVio.Core.Objects.OrgUnitBO.getOrgUnitTypesList())
                {
                    retVal.Add(OrgUnitFactory.CreateOrgUnitTypeVO(org));
                }

                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// When the tree lookup finds nothing, a bare OrgUnitVO carrying the requested id is used
        /// instead of null, and pending changes are still applied to it.
        /// </summary>
        public OrgUnitVO GetOrgUnit(Guid pOrgUnitId, bool pApplyRpeData)
        {
            try
            {
                var orgTypes = TelsaVio.Core.Objects.OrgUnitBO.getOrgUnitTypesList();

                var org = TelsaVio.Core.Objects.OrgUnitBO.getOrgUnitTree(pOrgUnitId, true);

                OrgUnitVO retVal = new OrgUnitVO(pOrgUnitId);
                if (org != null)
                {
                    retVal = OrgUnitFactory.CreateOrgUnitVO(org, orgTypes);
                }

                if (pApplyRpeData)
                {
                    retVal = retVal.ApplyChangesToItem();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ApplyChanges honours applyChanges, but ApplyChangesToList and
        /// ApplyChangesFromRequestItems run whatever the flag says.
        /// </summary>
        public List<BEOrgUnitVO> GetOrgUnitAssignments(bool applyChanges = true)
        {
			return TelsaVio.Core.Objects.OrgUnitBO.ListAssignments().Select(UsrManagerFactory.CreateBeOrgUnit).ApplyChanges(applyChanges).ToList().ApplyChangesToList().ApplyChangesFromRequestItems();
        }

		/// <summary>
		/// Builds a core org unit around a value holding only the id and maps its related items,
		/// passing false to getRelatedItemsList.
		/// </summary>
		public List<BEOrgUnitVO> GetOrgUnitAssignments(Guid orgUnitId, bool applyChanges = true)
		{
			return new TelsaVio.Core.Objects.OrgUnitBO(new TelsaVio.Core.Values.OrgUnitVO(orgUnitId))
				.getRelatedItemsList(false)
				.Select(UsrManagerFactory.CreateBeOrgUnit)
				.ApplyChanges(applyChanges)
				.ToList();
		}
        

		/// <summary>
		/// Each call reloads the whole org unit list and filters it by ParentId; the nested calls
		/// always pass true for applyRpe.
		/// </summary>
		public List<OrgUnitVO> GetChildOrgUnits(Guid orgUnitId, bool applyRpe = true, bool recursive = false)
        {
            List<OrgUnitVO> item = ListOrgUnits(applyRpe)
                .Where(ou => ou.ParentId == orgUnitId)
                .ToList();

            if (recursive)
            {
                // ToList materialises the descendants before AddRange, since adding to item while
                // SelectMany is still enumerating it would fail. For a root R with children A and
                // B, where A has child C, the result is A, B, C.
                item.AddRange(item.SelectMany(ou =>
                {
                    return GetChildOrgUnits(ou.Id, true, recursive);
                }).ToList());
            }

            return item;
        }

        /// <summary>
        /// Same pattern as GetOrgUnit: a preferred type that is not found yields a VO holding only
        /// the requested id.
        /// </summary>
        public PreferredTypeVO GetPreferredType(Guid pPreferredTypeId, bool pApplyRpeData)
        {
            try
            {
                var preferredType = OrgUnitPreferredTypeBO.GetPreferredType(pPreferredTypeId);

                PreferredTypeVO retVal = new PreferredTypeVO(pPreferredTypeId);
                if (preferredType != null)
                {
                    retVal = OrgUnitFactory.CreatePreferredTypeVO(preferredType);
                }

                if (pApplyRpeData)
                {
                    retVal = retVal.ApplyChangesToItem();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// ListOrgUnits is always called with changes applied; applyRpe only affects the final
        /// GetOrgUnit call.
        /// </summary>
        public OrgUnitVO FindRootOrgUnit(bool applyRpe)
        {
            try
            {

                var rootList = ListOrgUnits(true);
                if (rootList == null || rootList.Count == 0)
                {
                    return new OrgUnitVO(Guid.Empty);
                }

                // The root is the first unit whose ParentId is null or Guid.Empty; when there is
                // none, or its id is empty, a placeholder OrgUnitVO with Guid.Empty is returned.
                Guid? rootId = rootList
                    .Where(tree => tree.ParentId == null || tree.ParentId == Guid.Empty)
                    .Select(tree => tree.Id)
                    .FirstOrDefault();

                return (!rootId.HasValue || rootId.Value == Guid.Empty) ? new OrgUnitVO(Guid.Empty) : GetOrgUnit(rootId.Value, applyRpe);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Collects the unit and, with deactivateChildren, its whole subtree plus the assignments
        /// of every collected unit, then deletes each item through RequestBO.
        /// </summary>
        public void DeactivateOrgUnit(Guid orgUnitId, bool deactivateChildren)
        {
            try
            {
                OrgUnitVO ou = GetOrgUnit(orgUnitId, true);

                if (ou == null)
                    return;

                var list = new List<BEVO>();
                list.Add(ou);
                if (deactivateChildren)
                {
                    list.AddRange(GetChildOrgUnits(ou.Id, true, deactivateChildren));
                    // The assignment query is materialised before AddRange for the same reason as
                    // in GetChildOrgUnits; only the units already in the list at this point are
                    // queried.
                    list.AddRange(list.SelectMany(ou => GetOrgUnitAssignments(ou.Id, applyChanges: true)).ToList());
                }

                // Every item is checked before any is deleted, so a single item that may not be
                // deleted stops the whole operation; callers receive the RequestLockedException
                // wrapped in the BusinessException below.
                if (list.Any(obj => !RequestBO.Instance.GetObjectEditInfo(obj.GetType(), obj.Id).DeleteAllowed))
                {
                    throw new RequestLockedException();
                }

                foreach(var item in list)
                {
                    RequestBO.Instance.DeleteObject(item);
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
