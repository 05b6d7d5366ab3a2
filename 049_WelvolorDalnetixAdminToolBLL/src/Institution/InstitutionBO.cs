/*
 * Lists, searches and loads institutions and institution units for the admin tool through a lazily
 * created singleton. Each method fetches core business objects from TelsaVio.Core.Objects or
 * TelsaVio.Data.Sql and maps them with InstitutionFactory. The listing methods can pass the result
 * through ApplyChangesToList when their RPE flag is set. Every method catches any exception and
 * rethrows it as a BusinessException with the same message and the original as inner exception.
 * Institution listing can also attach units: it loads all units once and lets four parallel tasks
 * share the join work.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.Dalnetix.AdminTool.BLL.Institution
{
    public class InstitutionBO : BaseBO
    {
        #region Singleton
        private static InstitutionBO instance;

        public static InstitutionBO Instance
        {
            get
            {
                // Created on first access; the protected constructor lets subclasses reuse it.
                if (instance == null) { instance = new InstitutionBO(); }
                return instance;
            }
        }

        protected InstitutionBO() { }
        #endregion

        #region Public Methods
        public List<InstitutionVO> ListInstitutions(bool pApplyRPEData, bool pLoadInstUnits)
        {
            try {
                var instVOs = new List<InstitutionVO>();
                var instBOs = TelsaVio.Core.Objects.InstitutionBO.ListWithAddresses();

                foreach (var instBO in instBOs) {
                    var instVO = InstitutionFactory.CreateInstitutionVO(instBO);
                    instVOs.Add(instVO);
                }

                // Units are always loaded with RPE changes applied, whatever pApplyRPEData says.
                // They are joined before the institutions' own RPE step runs.
                if (pLoadInstUnits) {
                    // Load volatile entities
                    var instUnits = this.ListInstitutionUnits(true);

                    // Join VOs and find all units for institution...
                    IEnumerable<InstitutionVO> vos = instVOs;
                    // Four tasks walk the same sequence. Each institution not yet Loaded is filled
                    // by whichever task wins its monitor, and the others skip it. No unit list is
                    // added twice, and once WaitAll returns every institution is Loaded.
                    var tasks = new List<Task>();
                    for (int i = 0; i < 4; ++i) {
                        tasks.Add(Task.Factory.StartNew(
                            () => joinUnits(vos, instUnits)
                            ));
                    }
                    // WaitAll rethrows a failing task as an AggregateException, which the outer
                    // catch wraps like any other error.
                    Task.WaitAll(tasks.ToArray());
                    // ToList builds a new list that holds the same, now filled VO objects.
                    instVOs = vos.ToList();
                }

                if (pApplyRPEData) {
                    instVOs = ApplyChangesToList<InstitutionVO>(instVOs);
                }

                return instVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<ATInstitutionVO> ListInstitutionUsedInSalesDiscounts()
        {
            try {
                var atInstitutionVOs = new List<ATInstitutionVO>();

                var instBOs = TelsaVio.Data.Sql.InstitutionDO.Instance.ListUsedInSalesDiscounts();

                foreach (var inst in instBOs) {
                    // Built directly instead of through InstitutionFactory. Name comes from
                    // SortName and City from the address's City, along with Id and VDL.
                    var instVO = new ATInstitutionVO() { Id = inst.Id, Name = inst.SortName, City = inst.Address.City, VDL = inst.VDL };
                    atInstitutionVOs.Add(instVO);
                }

                return atInstitutionVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<InstitutionVO> ListInstitutionsForType(Guid pInstTypeId, bool pApplyRPEData)
        {
            try {
                var instVOs = new List<InstitutionVO>();
                // Same flow as the full listing, but filtered by institution type and without unit
                // loading.
                var instBOs = TelsaVio.Core.Objects.InstitutionBO.ListForTypeWithAddresses(pInstTypeId);

                foreach (var instBO in instBOs) {
                    var instVO = InstitutionFactory.CreateInstitutionVO(instBO);
                    instVOs.Add(instVO);
                }

                if (pApplyRPEData) {
                    instVOs = this.ApplyChangesToList<InstitutionVO>(instVOs);
                }

                return instVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<InstitutionVO> ListInstitutions(string pName, string pAddress)
        {
            try {
                var instVOs = new List<InstitutionVO>();
                // Search by name and address; no RPE changes are applied here.
                var instBOs = TelsaVio.Core.Objects.InstitutionBO.findByNameWithAddress(pName, pAddress);

                foreach (var instBO in instBOs) {
                    var instVO = InstitutionFactory.CreateInstitutionVO(instBO);
                    instVOs.Add(instVO);
                }

                return instVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs concurrently over the shared list, and each institution VO itself serves as its
        /// lock object.
        /// </summary>
        private void joinUnits(IEnumerable<InstitutionVO> pInst, List<InstUnitVO> pinstUnits)
        {
            try {                
                foreach (var institution in pInst) {
                    // Loaded is read outside the monitor, so it only skips work already done; the
                    // claim itself is the TryEnter and the recheck of Loaded inside it.
                    if (!institution.Loaded) {
                        // TryEnter does not wait: if another task holds this institution, it is
                        // skipped, because that task fills it.
                        if (Monitor.TryEnter(institution)) {
                            // FindAll scans the whole unit list for each institution. With 200
                            // institutions and 5,000 units, the tasks together make 200 scans of
                            // 5,000 entries.
                            if (!institution.Loaded) { institution.InstitutionUnits.AddRange(pinstUnits.FindAll(u => u.InstitutionId == institution.Id)); }
                            // Set even when no unit matched, so institutions without units are not
                            // revisited.
                            institution.Loaded = true;
                            Monitor.Exit(institution);
                        }
                    }
                }
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<InstitutionVO> SearchInstitutions(string pName, string pAddress, string pCity, string pId, List<Guid> pUsers, string zipCode = null, string pSearchText = null, List<Guid> pTargetGroups = null)
        {
            try {
                var instVOs = new List<InstitutionVO>();
                // The optional filters are passed through as given, and results are mapped with
                // CreateInstitutionVOExt rather than CreateInstitutionVO.
                var instBOs = TelsaVio.Core.Objects.InstitutionBO.SearchAT(pName, pAddress, pCity, pId, pUsers, zipCode, pSearchText, pTargetGroups);

                foreach (var instBO in instBOs) {
                    var instVO = InstitutionFactory.CreateInstitutionVOExt(instBO);
                    instVOs.Add(instVO);
                }

                return instVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public InstitutionVO GetInstitution(Guid pId)
        {
            try {
                // The business object is created with only the id. find() loads it, and its Values
                // are what get mapped.
                var boInstitution = new TelsaVio.Core.Objects.InstitutionBO(pId);
                boInstitution.find();
                return InstitutionFactory.CreateInstitutionVO(boInstitution.Values);
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public InstitutionVO GetInstitutionForIdNo(string pIdNo1)
        {
            try {
                // Only IdNo1 is passed; the other two lookup arguments are null.
                var boInstitution = TelsaVio.Core.Objects.InstitutionBO.findByIdNoWithAddress(pIdNo1, null, null);
                return InstitutionFactory.CreateInstitutionVO(boInstitution);
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<InstUnitVO> ListInstitutionUnits(bool pApplyRPEData)
        {
            try {
                var instUnitVOs = new List<InstUnitVO>();
                var instUnitBOs = TelsaVio.Core.Objects.InstitutionUnitBO.ListWithAddresses();

                foreach (var instUnitBO in instUnitBOs) {
                    var instUnitVO = InstitutionFactory.CreateInstUnitVO(instUnitBO);
                    instUnitVOs.Add(instUnitVO);
                }

                if (pApplyRPEData) {
                    instUnitVOs = this.ApplyChangesToList<InstUnitVO>(instUnitVOs);
                }

                return instUnitVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public InstUnitVO GetInstitutionUnitForIdNo(string pIdNo1)
        {
            try {
                var instUnitBO = TelsaVio.Core.Objects.InstitutionUnitBO.findByIdNoWithAddress(pIdNo1, null, null);
                return InstitutionFactory.CreateInstUnitVO(instUnitBO);
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// List all institution units of the specified institution
        /// </summary>
        /// <param name="pInstitutionId">Id of the institution for which to list all institution units</param>
        /// <returns></returns>
        public List<InstUnitVO> GetInstitutionUnitsForInstitution(Guid pInstitutionId)
        {
            try {
                var instUnitVOs = new List<InstUnitVO>();
                // The overload taking an institution id limits the units to that institution, and
                // no RPE changes apply.
                var instUnitBOs = TelsaVio.Core.Objects.InstitutionUnitBO.ListWithAddresses(pInstitutionId);

                foreach (var instUnitBO in instUnitBOs) {
                    var instUnitVO = InstitutionFactory.CreateInstUnitVO(instUnitBO);
                    instUnitVOs.Add(instUnitVO);
                }

                return instUnitVOs;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public DataSet ListInstitutionsIdsDataset()
        {
            try {
                // The DataSet from the data layer is returned as is.
                var dataset = TelsaVio.Data.Sql.InstitutionDO.Instance.ListInstitutionsIdsDataset();
                return dataset;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
    }
}
