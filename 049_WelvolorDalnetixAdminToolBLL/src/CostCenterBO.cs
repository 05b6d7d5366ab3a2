/*
 * Assembles cost centre data for the admin tool from the core finance objects, converting each
 * record through CostCenterFactory. CostCenterList is the central routine: it loads all cost
 * centres, attaches their active relations, can overlay pending changes from
 * RequestObjectContainer, keeps only relations valid at a given date and fills in group names.
 * CostCenterListForGroup filters that list. ListBECostCenters calls it to add group data to user
 * allocations, and GetCostCenterForDetail calls ListBECostCenters and then adds each user's org
 * units. Most methods catch any exception and rethrow it as a BusinessException, with the original
 * kept as the inner exception.
 */
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using TelsaVio.Core.Objects.Finance;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using welvolor.dalnetix.Core.Objects.Finance;
using CoreCostCenterBO = TelsaVio.Core.Objects.Finance.CostCenterBO;
using CoreCostCenterVO = TelsaVio.Core.Values.Finance.CostCenterVO;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class CostCenterBO
    {
        /// <summary>
        /// Shared instance that Instance creates on first read and returns on every later read.
        /// </summary>
        static CostCenterBO instance = null;
        public static CostCenterBO Instance
        {
            get
            {

                if (instance == null)
                {
                    instance = new CostCenterBO();
                }

                return instance;

            }
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        protected CostCenterBO()
        {
        }

        /// <summary>
        /// Method for getting all cost centres data
        /// </summary>
        /// <returns>List of all cost centres</returns>
        public List<CostCenterVO> CostCenterList(bool applyRpeData, DateTime pDate)
        {
            try
            {
                // Groups are keyed by Id so each cost centre can find its group directly;
                // ToDictionary throws on a duplicate Id, which surfaces as a BusinessException.
                var groupDic = CostCenterGroupList().ToDictionary(ccg=>ccg.Id);
                var lsRes = new List<CostCenterVO>();
                var lsRelations = new List<CostCenterRelationVO>();
                foreach (CoreCostCenterVO itm in CoreCostCenterBO.listAll())
                {
                    lsRes.Add(CostCenterFactory.CreateCostCenterVO(itm));
                }
                foreach (var itm in welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.Finance.CostCenterRelationVO, welvolor.dalnetix.Data.Sql.Finance.CostCenterRelationDO>.List())
                {
                    // Only relations flagged "A" are used; relations with any other flag are
                    // skipped before they are attached.
                    if (itm.Flag != "A") continue;
                    lsRelations.Add(CostCenterFactory.CreateCostCenterRelationVO(itm));
                }
                foreach (var itm in lsRes)
                {
                    // Each cost centre receives the relations whose ParentCCId equals its
                    // CostCenterId, so a relation whose parent is not in the list is never
                    // attached.
                    itm.Relations.AddRange(lsRelations.FindAll(vo => vo.ParentCCId == itm.CostCenterId));
                }
                if (applyRpeData)
                {
                    // Pending changes are applied in three passes: first to the list of cost
                    // centres, then to each centre's Users and Relations lists, skipping any list
                    // that is null.
                    lsRes = RequestObjectContainer.ApplyChangesToList(lsRes);
                    if (lsRes != null)
                    {
                        foreach (CostCenterVO itm in lsRes)
                        {
                            if (itm.Users != null)
                            {
                                itm.Users = RequestObjectContainer.ApplyChangesToList(itm.Users);
                            }
                            if (itm.Relations != null)
                            {
                                itm.Relations = RequestObjectContainer.ApplyChangesToList(itm.Relations);
                            }
                        }
                    }
                }
                List<CostCenterVO> lsNewRes = new List<CostCenterVO>();
                foreach (var itm in lsRes)
                {
                    // Each centre is cloned before its relations are filtered, and the clone is
                    // what gets returned.
                    var vo = (CostCenterVO)itm.Clone(true);
                    // A relation is kept when its start is null or on or before pDate, and its end
                    // is null or after pDate, so the end bound is exclusive. A relation ending
                    // exactly on pDate is removed, while one starting exactly on pDate is kept.
                    vo.Relations.RemoveAll(vo=> !((vo.DateValidFrom <= pDate || vo.DateValidFrom == null) && (vo.DateValidTo > pDate || vo.DateValidTo == null))) ;
                    // A centre whose GroupId is not among the loaded groups is still returned,
                    // with CcGroupName and CcGroupNumber left as they were.
                    if (groupDic.ContainsKey(vo.GroupId))
                    {
                        var group = groupDic[itm.GroupId];
                        vo.CcGroupName = group.GroupName;
                        vo.CcGroupNumber = group.GroupNumber;
                    }
                    lsNewRes.Add(vo);
                }
                return lsNewRes;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        public List<CostCenterVO> CostCenterListForGroup(bool applyChanges, DateTime date, Guid costCenterGroupId)
        {
            // Guid.Empty turns the filter off and returns every cost centre; any other id keeps
            // only the centres in that group.
            return CostCenterList(applyChanges, date).Where(cc => costCenterGroupId == Guid.Empty || cc.GroupId == costCenterGroupId).ToList();
        }

        /// <summary>
        /// Method for getting one cost centre data
        /// </summary>
        /// <param name="pId">Cost centre Id</param>
        /// <returns>Cost centre value object</returns>
        public CostCenterVO GetCostCenterForName(Guid pId, bool applyRpeData)
        {
            try
            {
                // The core object is built from the id alone, and find() fills in its Values
                // before conversion.
                CoreCostCenterBO costCenter = new CoreCostCenterBO(new CoreCostCenterVO(pId));
                costCenter.find();
                CostCenterVO result = CostCenterFactory.CreateCostCenterVO(costCenter.Values);
                if (applyRpeData)
                {
                    // The pending-change overlay is applied to this single item only; related
                    // lists are not loaded or changed here.
                    result = RequestObjectContainer.ApplyChangesToItem(result);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        /// <summary>
        /// Method for getting one cost centre data
        /// </summary>
        /// <param name="pId">Cost centre Id</param>
        /// <returns>Cost centre value object</returns>
        public CostCenterVO GetCostCenterForDetail(Guid pId, bool applyRpeData)
        {
            try
            {
                CoreCostCenterBO costCenter = new CoreCostCenterBO(new CoreCostCenterVO(pId));
                costCenter.find();
                CostCenterVO result = CostCenterFactory.CreateCostCenterVO(costCenter.Values);
                // Relations come directly from CostCenterRelationBO.List for this id. Unlike
                // CostCenterList, there is no flag check and no date filter here.
                foreach (var itm in CostCenterRelationBO.List(pId))
                {
                    result.Relations.Add(CostCenterFactory.CreateCostCenterRelationVO(itm));
                }
                // ListBECostCenters itself calls CostCenterList, so loading one centre's detail
                // also reads the full cost centre list.
                var beCostCenters = ListBECostCenters(true, result);
                if (beCostCenters != null)
                {
                    // Only allocations whose CostCenterId equals this centre's Id are kept as its
                    // users.
                    result.Users = beCostCenters.Where(beCostCenter => beCostCenter.CostCenterId == result.Id).ToList();
                }
                if (applyRpeData)
                {
                    result = RequestObjectContainer.ApplyChangesToItem(result);
                    if (result != null)
                    {
                        if (result.Users != null)
                        {
                            result.Users = RequestObjectContainer.ApplyChangesToList(result.Users);
                        }
                        if (result.Relations != null)
                        {
                            result.Relations = RequestObjectContainer.ApplyChangesToList(result.Relations);
                        }
                    }
                }
                // Each allocated user costs one extra GetUserForDetail call, and that user's org
                // unit names are joined with ", ". For example, units named X and Y give "X, Y".
                foreach (var itm in result.Users)
                {
                    var user = UsrManagerBO.Instance.GetUserForDetail(itm.UserId, applyRpeData, true);
                    itm.UserOrgUnits = String.Join(", ", user.OrgUnits.Select(s => s.OrgUnitName).ToArray());
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method for getting all cost centre group data
        /// </summary>
        /// <returns>List of all cost centre groups</returns>
        public List<CostCenterGroupVO> CostCenterGroupList()
        {
            try
            {
                List<CostCenterGroupVO> lsRes = new List<CostCenterGroupVO>();
                // Each core group value is converted into the admin-tool group value object, in
                // the order listAllocated returns them.
                foreach (TelsaVio.Core.Values.Finance.CostCenterGroupVO itm in CostCenterGroupBO.listAll())
                {
                    lsRes.Add(CostCenterFactory.CreateCostCenterGroupVO(itm));
                }
                return lsRes;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Method for getting the user allocations of cost centres
        /// </summary>
        /// <returns>List of cost centre user allocations</returns>
        public List<BERelationCCALLOCVO> ListBECostCenters(bool pApplyRPE, CostCenterVO costCenter = null)
        {
            try
            {
                // With no costCenter, null is passed to listAllocatedForRefObjAT. Each returned
                // entry is cast to the core allocation type, and the cast throws if an entry has a
                // different type.
                List<TelsaVio.Core.Values.BERelationCCALLOCVO> lsData = CoreCostCenterBO.listAllocatedForRefObjAT(costCenter == null ? null : new CoreCostCenterVO(costCenter.Id)).Cast<TelsaVio.Core.Values.BERelationCCALLOCVO>().ToList();
                var lsResults = lsData == null ? null : lsData.Select(beCostCenter => UsrManagerFactory.CreateATBERelationCCALLOCVO(beCostCenter)).ToList();
                // Group data is looked up in today's cost centre list, with pending changes
                // applied.
                var ccDic = CostCenterList(true, DateTime.Today).ToDictionary(cc => cc.Id);
                foreach (var itm in lsResults)
                {
                    // Allocations whose cost centre is missing from that list keep their group
                    // fields unchanged.
                    if (ccDic.ContainsKey(itm.CostCenterId))
                    {
                        var cc = ccDic[itm.CostCenterId];
                        itm.CcGroupName = cc.CcGroupName;
                        itm.CcGroupNumber = cc.CcGroupNumber;
                    }
                }
                return lsResults;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
