/*
 * Wraps a CostCenterVO and routes loading, saving, deleting and listing of cost centers through
 * the CostCenterDO singleton, adding object linking on top of it. After a record is read,
 * linkReferencedObjects swaps the cost center's Group for the instance held in CostCenterGroupSL.
 * The allocation lists also swap each RelType for the RelTypeSL instance, so callers work with the
 * cached objects. Person and product classification is passed on to CostCenterGroupBO through the
 * group. Yearly contract sequence counters are kept as ExtraData records owned by the cost center:
 * getMaxContractSequentialNumber reads them and updateMaxContractSequentialNumber writes them
 * after its range checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

using TelsaVio.Data.Sql.Finance;
using TelsaVio.Core.Objects.StaticLists;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Core.Objects.Finance
{
	public class CostCenterBO: IBusinessObject {

		/// <summary>
		/// The constructor falls back to an empty VO for a null argument, so a freshly built object
		/// always has a VO; the Values setter, however, stores whatever is assigned.
		/// </summary>
		private CostCenterVO _vo=new CostCenterVO();

		public CostCenterBO() { }
		public CostCenterBO(CostCenterVO pVO) {
			_vo=pVO==null ? new CostCenterVO() : pVO;
		}

		public CostCenterVO Values {
			get { return _vo; }
			set { _vo=value; }
		}

		#region interface IBusinessObject Members
		public IValueObject ValuesVO {
			get { return _vo; }
		}
		#endregion
		
		/// <summary>
		/// True only when the cost center has a group whose No begins with PERNS in any letter
		/// case; a missing group gives false.
		/// </summary>
		public bool IsPersonCC {
			get {
				if(_vo.Group == null)
					return false;

				CostCenterGroupBO cc = new CostCenterGroupBO(_vo.Group);
				return cc.IsPersonCCG;
			}
		}

        public bool IsProductCC {
            get {
                if (_vo.Group == null)
                    return false;

                CostCenterGroupBO cc = new CostCenterGroupBO(_vo.Group);
                return cc.IsProductCCG;
            }
        }

		/// <summary>
		/// An unsaved object reports false without going to the database, a loaded one returns true
		/// at once, and otherwise find reads the record and links its group.
		/// </summary>
		public bool ensureLoaded() {
			if(_vo.IsNew)
				return false;
			return (_vo.IsLoaded ? true : find());
		}

		/// <summary>
		/// Only groups that already have an id are swapped, and an unsaved group object is left as
		/// is. The reference itself is replaced, so the VO ends up pointing at whatever
		/// CostCenterGroupSL returns for that id.
		/// </summary>
		public void linkReferencedObjects() {
			if(_vo.Group != null && !_vo.Group.IsNew)
				_vo.Group = CostCenterGroupSL.Instance.getItemById(_vo.Group.Id);
		}

		/// <summary>
		/// Replaces the current VO with a fresh one carrying only the id, so values from an earlier
		/// load are dropped before the lookup.
		/// </summary>
		public bool find(Guid pId) {
			_vo=new CostCenterVO(pId);
			return find();
		}

		public bool find() {
            if (CostCenterDO.Instance.find(_vo))
            {
                linkReferencedObjects();
                return true;
            }
            return false;
		}

		/// <summary>
		/// Same flow as find, but through the data layer's lookup for deactivated records, and the
		/// group is linked on success.
		/// </summary>
		public bool findDeactivated() {
			if(CostCenterDO.Instance.findDeactivated(_vo)) {
				linkReferencedObjects();
				return true;
			}
			return false;
		}

		public bool save(UserVO pChangeUser) {
			return CostCenterDO.Instance.save(_vo, pChangeUser);
		}

		/// <summary>
		/// Passes null as the first argument of the data layer's history save, followed by this VO,
		/// the update request, the reviewer and the change user.
		/// </summary>
		public bool saveWithHISTORY(UpdateRequestVO pUpdateRequest, UserVO pReviewer, UserVO pChangeUser) {
			return CostCenterDO.Instance.saveWithHISTORY(null, _vo, pUpdateRequest, pReviewer, pChangeUser);
		}

		/// <summary>
		/// Static and stateless: the given VO or row goes straight to the data layer, and nothing
		/// is linked.
		/// </summary>
		public static bool SyncSave(CostCenterVO pVO){
			return CostCenterDO.Instance.SyncSave(pVO);
		}
		public static bool SyncSave(DataRow pData){
			return CostCenterDO.Instance.SyncSave(pData);
		}

		public bool delete(UserVO pChangeUser) {
			return CostCenterDO.Instance.delete(_vo, pChangeUser);
		}
		
		/// <summary>
		/// Each returned VO is linked in place through a throwaway BO, so the list elements
		/// themselves end up referencing the cached groups.
		/// </summary>
		public static List<CostCenterVO> listAll() {
			List<CostCenterVO> list = CostCenterDO.Instance.listAll();
			foreach(CostCenterVO cc in list)
				new CostCenterBO(cc).linkReferencedObjects();
			return list;
		}

        public static ArrayList listAllWithNoActive()
        {            
            ArrayList list = CostCenterDO.Instance.listAllWithNoValid();
            foreach(CostCenterVO cc in list)
                new CostCenterBO(cc).linkReferencedObjects();
            return list;
        }

		public static ArrayList listAllDuplicates(string pNo) {
			ArrayList list = CostCenterDO.Instance.listAllDuplicates(pNo);
			foreach(CostCenterVO cc in list)
				new CostCenterBO(cc).linkReferencedObjects();
			return list;
		}
		
		/// <summary>
		/// Unlike listAll, both list overloads return the data layer's results without linking
		/// groups.
		/// </summary>
		public static ArrayList list(CostCenterGroupVO pGroup) {
			return CostCenterDO.Instance.list(pGroup);
		}

		public static List<CostCenterVO> list(OrgUnitVO pBU, CostCenterGroupVO pGroup) {
			return CostCenterDO.Instance.list(pBU, pGroup);
		}

        /// <summary>
        /// Povratna lista cc alokacija za prosledjeni objekat.
        /// </summary>
        /// <param name="pRefObj"></param>
        /// <returns></returns>
        public static ArrayList listAllocatedForRefObj(IValueObject pRefObj)
        {
            return listAllocatedForRefObj(pRefObj, (DateTime?)null);
        }
        /// <summary>
        /// AT => All Traceable - upotrebljava se za cost center alokacije koje su aktivne (na osnovu datuma)
        /// ili su bile aktivne u nekom prethodnom periodu. 
        /// </summary>
        /// <param name="costCenter"></param>
        /// <returns></returns>
        public static ArrayList listAllocatedForRefObjAT(IValueObject costCenter)
        {
            // Each allocation's cost center is linked in place, and a non-null RelType is replaced
            // by the RelTypeSL instance with the same id.
            ArrayList list = CostCenterDO.Instance.listAllocatedForRefObjAT(costCenter);
            foreach (BERelationCCALLOCVO alloc in list)
            {
                new CostCenterBO(alloc.CostCenter).linkReferencedObjects();
                if (alloc.RelType != null)
                    alloc.RelType = RelTypeSL.Instance.getItemById(alloc.RelType.Id);
            }

            return list;
        }
        /// <summary>
        /// Returned as read from the data layer, without the CostCenter and RelType linking that
        /// the other allocation lists do.
        /// </summary>
        public static ArrayList listAllocatedForRefObj_HistoricalOnly(IValueObject pRefObj)
        {
            return CostCenterDO.Instance.listAllocatedForRefObj_HistoricalOnly(pRefObj);
        }

        /// <summary>
        /// Povratna lista cc alokacija za prosledjeni objekat i referentni datum.
        /// </summary>
        /// <param name="pRefObj">Referentni objekat</param>
        /// <param name="pReferenceDate">Datum validnosti cc alokacije - najcesce financijski datum</param>
        /// <returns></returns>
        public static ArrayList listAllocatedForRefObj(IValueObject pRefObj, DateTime? pReferenceDate)
        {
            ArrayList list = CostCenterDO.Instance.listAllocatedForRefObj(pRefObj, pReferenceDate);
            foreach (BERelationCCALLOCVO alloc in list)
            {
                new CostCenterBO(alloc.CostCenter).linkReferencedObjects();
                if (alloc.RelType != null)
                    alloc.RelType = RelTypeSL.Instance.getItemById(alloc.RelType.Id);
            }

            return list;
        }

        /// <summary>
        /// Povratna lista cc alokacija za prosledjeni objekat, za grupu, u okviru pDateFrom i pDateTo
        /// </summary>
        /// <param name="pRefObj">Referentni objekat</param>
        /// <param name="pGroup">Grupa CC</param>
        /// <param name="pDateFrom">Valid From</param>
        /// <param name="pDateTo">Valid To</param>
        /// <returns></returns>
        public static ArrayList listAllocatedForRefObj(IValueObject pRefObj, CostCenterGroupVO pGroup, DateTime? pDateFrom, DateTime? pDateTo)
        {
            // The data layer filters by date range only; the group filter is applied here after
            // linking. Allocations whose cost center belongs to another group are left out of the
            // new list.
            ArrayList list = CostCenterDO.Instance.listAllocatedForRefObj(pRefObj, pDateFrom, pDateTo);
            ArrayList theList = new ArrayList();
            foreach (BERelationCCALLOCVO alloc in list)
            {
                new CostCenterBO(alloc.CostCenter).linkReferencedObjects();
                if (alloc.RelType != null)
                    alloc.RelType = RelTypeSL.Instance.getItemById(alloc.RelType.Id);

                if (pGroup.IsIdEqual(alloc.CostCenter.Group))
                {
                    theList.Add(alloc);
                }
            }

            return theList;
        }
        
		/// <summary>
		/// Builds on the undated overload, which passes a null reference date. It keeps allocations
		/// whose cost center group has pGroup's id and returns their cost centers. Distinct relies
		/// on CostCenterVO equality to drop repeats.
		/// </summary>
		public static List<CostCenterVO> listAllocatedForRefObj(IValueObject pRefObj, CostCenterGroupVO pGroup) {
			return 
				listAllocatedForRefObj(pRefObj)
				.Cast<BERelationCCALLOCVO>()
				.Where(cc => cc.CostCenter.Group != null && cc.CostCenter.Group.IsIdEqual(pGroup))
				.Select(cc => cc.CostCenter)
				.Distinct()
				.ToList();
		}

        /// <summary>
        /// Returns 0 when no record exists for the year, or when the stored Data does not parse as
        /// an integer, because the parse exception is swallowed. A stored "007" parses to 7.
        /// </summary>
        public int getMaxContractSequentialNumber(int year)
        {
            int ret = 0;
            string valkey = string.Format("MAX_SEQCONUM_{0}", year.ToString());
            ExtraDataBO val = new ExtraDataBO();
            if (val.find(this.Values, valkey))
            {
                try
                {
                    ret = int.Parse(val.Values.Data);
                }
                catch (Exception)
                {

                }
            }

            return ret;
        }

        public void updateMaxContractSequentialNumber(int year, int seqNumber, UserVO pChangeUser, bool pChangeLog)
        {
            int maxValue = this.getMaxContractSequentialNumber(year);
            // A value equal to the current max passes, so saving the same number again is allowed;
            // only a decrease is rejected.
            if (maxValue > seqNumber)
                throw new ArgumentOutOfRangeException("seqNum",
                    string.Format("An attempt to set a lower sequence number {3} when the max sequence contract number is already {0} for cost center {1} in year {2}. ",
                    maxValue.ToString(),
                    Values.No,
                    year.ToString(),
                    seqNumber.ToString())
                );
            // This is checked after the decrease test, so a number that is both lower than the max
            // and out of range raises the decrease error. Values 0 through 999 pass, which fit the
            // three-digit format written below.
            if (seqNumber > 999 || seqNumber < 0)
                throw new ArgumentOutOfRangeException("seqNum",
                    string.Format("Sequence number {3} must be between 1 and 999.The max sequence contract number is already {0} for cost center {1} in year {2}. ",
                    maxValue.ToString(),
                    Values.No,
                    year.ToString(),
                    seqNumber.ToString())
                );


            string valkey = string.Format("MAX_SEQCONUM_{0}", year.ToString());
            ExtraDataBO val = new ExtraDataBO();
            // The find result is not checked: whether or not a record was found, the assignments
            // below set owner, key and data before save.
            val.find(this.Values, valkey);
            val.Values.Owner = this.Values;
            // Zero-padded to three digits, e.g. 7 becomes "007" and 45 becomes "045".
            val.Values.Data = seqNumber.ToString("000");
            val.Values.Key = valkey;
            val.save(pChangeUser, pChangeLog);
        }

        public static CostCenterVO GetParent(CostCenterVO costCenter)
        {
            return CostCenterDO.Instance.GetParent(costCenter);
        }
    }
}
