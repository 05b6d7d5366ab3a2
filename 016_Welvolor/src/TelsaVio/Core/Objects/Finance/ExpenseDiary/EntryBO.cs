/*
 * Wraps one expense diary entry value object and carries its business logic. Loading goes through
 * EntryDO, and each successful find replaces the entry's reference stubs with cached static-list
 * items via linkReferencedObjects. Derived properties compute gross, net and VAT amounts from the
 * stored figures, where VAT is a percentage. Other members manage the entry's person and
 * institution targets and its cost-centre rows, clone one entry into another, and group payment
 * type rows. They also filter user profile rights by the entry's type and description. The static
 * helpers list, save and query entries without needing an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Seltevan.Common.Utils;
using Dalnetix.Core.Dao.Hibernate;

using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

using dalnetix.Core.Values.Budget;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;

namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    public class EntryBO : IBusinessObject
    {
		/// <summary>
		/// Both constructors leave this non-null, but the Values setter can still assign null.
		/// </summary>
		private EntryVO _vo = new EntryVO();

		#region Constructors

		/// <summary>
        /// Default konstruktor tejto triedy
        /// </summary>
        public EntryBO() { }
        /// <summary>
        /// Konstruktor tejto triedy, nastavi value object.
        /// </summary>
        /// <param name="pVO">Entita</param>
        public EntryBO(EntryVO pVO)
        {
            // A null argument is replaced with a fresh entity so the other members can dereference
            // _vo.
            _vo = pVO == null ? new EntryVO() : pVO;
        }
		#endregion

		#region Public properties

		/// <summary>
        /// Entita
        /// </summary>
        public EntryVO Values
        {
            get { return _vo; }
            // Unlike the constructor, this accepts null as given.
            set { _vo = value; }
        }

        /// <summary>
        /// Entita
        /// </summary>
        public TelsaVio.Core.Values.IValueObject ValuesVO
        {
            // Returns the same instance as Values, typed as the generic value object interface.
            get { return _vo; }
        }

        public bool IsDateInPeriodRange
        {
            get
            {
                // An entry with no diary or no period counts as out of range instead of throwing.
                if (_vo.Diary == null || _vo.Diary.Period == null) return false;
                return (new PeriodBO(_vo.Diary.Period)).IsDateInPeriodRange(_vo.Date);
            }
        }

        public double CalculatedGrossAmount
        {
            get
            {
                // Treats VAT as a percentage, for example net 100 at VAT 20 gives 100 * 1.2 = 120.
                return _vo.AmountNet * (1 + _vo.VAT / 100);
            }
        }
        public double CalculatedNetAmount
        {
            get
            {
                // Inverse of CalculatedGrossAmount, for example gross 120 at VAT 20 gives 120 /
                // 1.2 = 100.
                return _vo.AmountGross / (1 + _vo.VAT / 100);
            }
        }
        public double CalculatedVatAmount
        {
            get
            {
                // A positive stored net is used directly. A zero or negative net falls back to the
                // net derived from gross, so gross 120 at VAT 20 gives 100 * 0.2 = 20.
                if (_vo.AmountNet > 0) return _vo.AmountNet * (_vo.VAT / 100);
                return (CalculatedNetAmount * (_vo.VAT / 100));
            }
        }
        /// <summary>
        /// Compares doubles exactly with no rounding, whereas AreAmountsCorrect rounds to two
        /// places.
        /// </summary>
        public bool IsGrossAmountValid => _vo.AmountGross == CalculatedGrossAmount;
        public bool IsNetAmountValid => _vo.AmountNet == CalculatedNetAmount;

        /// <summary>
        /// UseGrossAmount decides which stored amount is reported, gross when set and net
        /// otherwise.
        /// </summary>
        public double ReportingAmount
        {
            get
            {
                if (!_vo.UseGrossAmount) return _vo.AmountNet;
                return _vo.AmountGross;
            }
        }

        /// <summary>
        /// Null means no profiles are attached, and HasFilledProfile then reports true.
        /// </summary>
        public List<UserProfileValueVO> UniversalProfiles { get; set; }

        #endregion


        #region Public methods
		/// <summary>
        /// Nacita entitu, ak nie je nacitana.
        /// </summary>
        /// <returns>Vrati ci boa nacitana</returns>
        public bool ensureLoaded()
        {
            // A new entity has nothing stored yet, so no lookup is attempted.
            if (_vo.IsNew)
                return false;

            // find is called only when the entity is not yet loaded.
            return (_vo.IsLoaded || this.find());
        }

        /// <summary>
        /// Nacita entitu, ak nie je nacitana.
        /// </summary>
        /// <param name="pLoadTargets">parameter ci ma nacitat entity typu target</param>
        /// <returns>Vrati ci boa nacitana</returns>
        public bool ensureLoaded(bool pLoadTargets)
        {
            var result = this.ensureLoaded();

            // Targets are loaded only when the entry itself loaded and the flag is set. The exact
            // runtime type must match PersonVO or InstitutionVO, and any other target type is
            // skipped.
            if (result & pLoadTargets)
                foreach (IValueObject vo in _vo.Targets)
                {
                    if (typeof(PersonVO).Equals(vo.GetType()))
                        (new PersonBO((PersonVO)vo)).ensureLoaded(false, false, false);
                    else if (typeof(InstitutionVO).Equals(vo.GetType()))
                        (new InstitutionBO((InstitutionVO)vo)).ensureLoaded();
                }
            return result;
        }

        /// <summary>
        /// Nacita entitu pre zadani id.
        /// </summary>
        /// <param name="pId">ID hladanej entity</param>
        /// <returns>True - ak bola nacitana</returns>
        public bool find(Guid pId)
        {
            // Discards the current values and keeps only the id for the lookup.
            _vo = new EntryVO(pId);
            return this.find();
        }

        /// <summary>
        /// Nacita entitu.
        /// </summary>
        /// <returns>True - ak bola nacitana</returns>
        public bool find()
        {
            // On success the data layer fills _vo, and only then are reference stubs swapped for
            // cached list items.
            if (EntryDO.Instance.find(_vo))
            {
                this.linkReferencedObjects();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ulozi zadanu entitu.
        /// </summary>
        /// <param name="pChangeUser">zmenujuci pouzivat</param>
        /// <returns>true - ak bla ulozena</returns>
        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            // Complete is called only when the save reports success; otherwise the scope is
            // disposed without it.
            using (NHibernateTransactionScope lScope = new NHibernateTransactionScope())
            {
                bool result = EntryDO.Instance.save(_vo, pChangeUser, pChangeLog);
                if (result)
                    lScope.Complete();
                return result;
            }
        }

        /// <summary>
        /// Static pass-throughs to the data layer that do no reference linking.
        /// </summary>
        public static bool SyncSave(EntryVO pVO)
        {
            return EntryDO.Instance.SyncSave(pVO);
        }
        public static bool SyncSave(DataRow pData)
        {
            return EntryDO.Instance.SyncSave(pData);
        }

        /// <summary>
        /// Vymaze zadanu entitu.
        /// </summary>
        /// <param name="pChangeUser">zmenujuci pouzivat</param>
        /// <returns>true - ak bola vymazana</returns>
        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {
            // Runs without the transaction scope that save uses.
            bool result = EntryDO.Instance.delete(_vo, pChangeUser, pChangeLog);
            return result;
        }

        /// <summary>
        /// Vrati zoznam vsetkych zaznamov dennika
        /// </summary>
        /// <returns>zoznam zaznamov</returns>
        public static List<EntryVO> List(DiaryVO pDiary)
        {
            // The result is sorted by EntrySortComparer, and each entry gets its references linked
            // and its Diary set to the passed instance.
            List<EntryVO> lResult = EntryDO.Instance.List(pDiary, true, true);
            lResult.Sort(new EntryVO.EntrySortComparer());

            foreach (EntryVO lEntry in lResult)
            {
                new EntryBO(lEntry).linkReferencedObjects();
                lEntry.Diary = pDiary;
            }

            return lResult;
        }
        public static List<EntryVO> ListForDiary(DiaryVO pDiary)
        {
            // Unlike List, this neither sorts nor links references, and it passes false as the
            // second flag.
            List<EntryVO> lResult = EntryDO.Instance.List(pDiary, false, true).ToList();

            foreach (EntryVO lEntry in lResult)
            {
                lEntry.Diary = pDiary;
            }
            return lResult;

        }

        /// <summary>
        /// Sets status and review note, records the changing user as reviewer, then persists.
        /// </summary>
        public bool updateStatus(EntryVO.EntryStatus pNewStatus, string pReviewNote, UserVO pChangeUser, bool pChangeLog)
		{
			_vo.Status = pNewStatus;
			_vo.ReviewNote = pReviewNote;
			_vo.Reviewer = pChangeUser;
			return updateStatus(pChangeUser, pChangeLog);
		}
		public bool updateStatus(UserVO pChangeUser, bool pChangeLog)
		{
			// Persists whatever status, note and reviewer _vo currently holds.
			return EntryDO.Instance.updateStatus(_vo, pChangeUser, pChangeLog);
		}


		/// <summary>
		/// Replaces each referenced object with the instance held by its static list, looked up by
		/// Id. New (unsaved) references are left as they are. Reviewer and approver are loaded in
		/// place rather than replaced. PaymentType and PaymentDueDate are looked up whenever they
		/// are non-null, without the IsNew check.
		/// </summary>
		public void linkReferencedObjects()
        {
			if (_vo.CostCenter != null && !_vo.CostCenter.IsNew)
                _vo.CostCenter = CostCenterSL.Instance.getItemById(_vo.CostCenter.Id);

			if (_vo.Type != null && !_vo.Type.IsNew)
                _vo.Type = ExpenseDiaryEntryTypeSL.Instance.getItemById(_vo.Type.Id);

            if (_vo.Product != null && !_vo.Product.IsNew)
                _vo.Product = ProductSL.Instance.getItemById(_vo.Product.Id);

            if (_vo.Brand != null && !_vo.Brand.IsNew)
                _vo.Brand = ProductBrandSL.Instance.getItemById(_vo.Brand.Id);

            if (_vo.Reviewer != null && !_vo.Reviewer.IsNew) new UserBO(_vo.Reviewer).ensureLoaded();
            if (_vo.ApprovedBy != null && !_vo.ApprovedBy.IsNew) new UserBO(_vo.ApprovedBy).ensureLoaded();

            if (_vo.PaymentType != null)
                _vo.PaymentType = EDPaymentTypeSL.Instance.getItemById(_vo.PaymentType.Id);   
            if (_vo.PaymentDueDate != null)
                _vo.PaymentDueDate = PaymentDueDateSL.Instance.getItemById(_vo.PaymentDueDate.Id);

            // Each cost-centre row keeps its own object, but its CostCenter is swapped for the
            // cached item.
            if (Values.CostCentersList != null)
            {
                foreach (EntryCostCenterVO ecc in Values.CostCentersList)
                {
                    ecc.CostCenter = CostCenterSL.Instance.getItemById(ecc.CostCenter.Id);
                }
            }
        }


        /// <summary>
        /// Duplicates are detected by referenced object id and return true without adding, so
        /// callers cannot tell a duplicate from a new addition.
        /// </summary>
        public bool addTarget (EntryTargetVO pTarget)
		{
			if (pTarget == null) return false;
			if (_vo.IsTargetOnList(pTarget.ReferencedObject.Id)) return true;

			_vo.Targets.Add(pTarget);
			// Back-reference so the target knows the entry it belongs to.
			pTarget.DiaryEntry = _vo;
			return true;
		}
		/// <summary>
		/// The target is added first, and its Name and IdNo1 are then filled on the same object
		/// after the person is loaded. IdNo1 takes the workplace address name.
		/// </summary>
		public bool addTarget (PersonBO pPerson)
		{
			EntryTargetVO target = new EntryTargetVO(pPerson.Values);
			if (!addTarget(target))
				return false;
			pPerson.ensureLoaded(false,false,false);
			target.Name = pPerson.Values.DisplayName;
			if (pPerson.Workplace != null)
			{
				pPerson.Workplace.ensureLoaded(false, false, true , false);
				target.IdNo1 = pPerson.Workplace.getAddressName();
			}
			target.ReferencedObject = pPerson.Values;
			return true;
		}
		/// <summary>
		/// Same flow as the person overload, but IdNo1 comes from the institution's own address.
		/// </summary>
		public bool addTarget (InstitutionBO pInstitution)
		{
			EntryTargetVO target = new EntryTargetVO(pInstitution.Values);
			if (!addTarget(target))
				return false;
			pInstitution.ensureLoaded();
			target.Name = pInstitution.Values.DisplayName;
			if (pInstitution.Values.Address != null)
			{
				(new AddressBO(pInstitution.Values.Address)).ensureLoaded();
				target.IdNo1 = pInstitution.Values.Address.DisplayName;
			}
			target.ReferencedObject = pInstitution.Values;
			return true;
		}
		/// <summary>
		/// Matching uses the referenced object id, so a different target instance that points at
		/// the same object removes the listed one.
		/// </summary>
		public bool removeTarget (EntryTargetVO pTarget)
		{
			if (pTarget == null) return false;
			if (getTargetByRefObjId(pTarget.ReferencedObject.Id) != null)
			{
				_vo.Targets.Remove(getTargetByRefObjId(pTarget.ReferencedObject.Id));
				return true;
			}
			else return false;
		}
		/// <summary>
		/// Returns the first target whose referenced object has this id, or null when none does.
		/// </summary>
		public EntryTargetVO getTargetByRefObjId (Guid pRefObjId)
		{
			foreach (EntryTargetVO target in _vo.Targets)
			{
				if (target.ReferencedObject.Id.Equals(pRefObjId)) return target;
			}
			return null;
		}
		/// <summary>
		/// Matches on the target's own id, not on the referenced object's id.
		/// </summary>
		public EntryTargetVO getTargetById (Guid pTargetId)
		{
			foreach (EntryTargetVO target in _vo.Targets)
			{
				if (target.Id.Equals(pTargetId)) return target;
			}
			return null;
		}

		/// <summary>
		/// Joins names with "; ", and no separator is added before the first. Targets "A" and "B"
		/// give "A; B". Empty names are included, unlike in the two methods below.
		/// </summary>
		public string getTargetNames ()
		{
			string result = "";
			if (_vo.Targets.Count > 0)
			{
				foreach (EntryTargetVO target in _vo.Targets)
				{
					result += (result.Equals("")?"":"; ") + target.Name;
				}
			}
			return result;
		}

		/// <summary>
		/// Same joining as getTargetNames, but targets whose IdNo1 is empty are skipped.
		/// </summary>
		public string getTargetIdNo1s ()
		{
			string result = "";
			if (_vo.Targets.Count > 0) 
			{
				foreach (EntryTargetVO target in _vo.Targets) 
				{
					if (!target.IdNo1.Equals(""))
						result += (result.Equals("")?"":"; ") + target.IdNo1;
				}
			}
			return result;
		}
		/// <summary>
		/// Same joining, skipping targets with an empty Ico.
		/// </summary>
		public string getTargetIcos ()
		{
			string result = "";
			if (_vo.Targets.Count > 0) 
			{
				foreach (EntryTargetVO target in _vo.Targets) 
				{
					if (!target.Ico.Equals(""))
						result += (result.Equals("")?"":"; ") + target.Ico;
				}
			}
			return result;
		}

		public static bool AreAmountsCorrect(double pGrossAmount, double pNetAmount, double pVAT)
		{
			// Double.Equals treats NaN as equal to NaN, which == would not, so this test does
			// detect NaN inputs.
			if (pGrossAmount.Equals(Double.NaN) || pNetAmount.Equals(Double.NaN) || pVAT.Equals(Double.NaN))
				return false;
            // With zero VAT, gross and net must match exactly, without rounding.
            if(pVAT == 0)
                return pGrossAmount == pNetAmount;

			// Both sides go through MathHelper.roundnum with 2. Net 10 at VAT 20 gives 12, which
			// is compared with the rounded gross.
			return (MathHelper.roundnum(pNetAmount * (1 + (pVAT / 100)), 2) == MathHelper.roundnum(pGrossAmount, 2));
		}

		/// <summary>
		/// Gross is returned only for expense types when the flag is set; every other case returns
		/// Amount.
		/// </summary>
		public double GetAmount(bool pED_PL_Customisation)
		{
			if (_vo.Type.IsExpense && pED_PL_Customisation)
				return _vo.AmountGross;

			return _vo.Amount;
		}

		/// <summary>
		/// Non-expense entries contribute 0. A Slovakia territory with UseGrossAmount returns
		/// gross; otherwise a non-zero net wins, and Amount is the last fallback. For example, a
		/// net of 0 and an Amount of 50 return 50.
		/// </summary>
		public double GetBudgetExpenseAmount (SystemInfoVO.Teritories pTeritory)
		{
			if (!_vo.Type.IsExpense)
				return 0;

            if (pTeritory.Equals(SystemInfoVO.Teritories.Slovakia) && _vo.UseGrossAmount)
                return _vo.AmountGross;
            else if (_vo.AmountNet != 0)
                return _vo.AmountNet;

            return _vo.Amount;
		}
        /// <summary>
        /// Records the approval state and the changing user as approver, then persists.
        /// </summary>
        public bool approve (EntryVO.EntryApproved pApproved, UserVO pChangeUser)
		{
			_vo.Approved = pApproved;
			_vo.ApprovedBy = pChangeUser;
			return approve(pChangeUser);
		}
		/// <summary>
		/// Persists the approval fields currently held in _vo.
		/// </summary>
		public bool approve (UserVO pChangeUser)
		{
			return EntryDO.Instance.approve(_vo, pChangeUser);
		}


		/// <summary>
		/// A null type yields an empty list without querying; otherwise the descriptions are sorted
		/// by EntryDescriptionSortComparer.
		/// </summary>
		public List<EntryDescriptionVO> getDescriptionsListForEntry (EntryTypeVO pType)
		{
			if (pType == null) return new List<EntryDescriptionVO>();
			
				List<EntryDescriptionVO> lResult = EntryDescriptionDO.Instance.findForEntryType(pType);
				lResult.Sort(new EntryDescriptionVO.EntryDescriptionSortComparer());

				return lResult;
			
		}
		/// <summary>
		/// Returns the data layer list unsorted.
		/// </summary>
		public static List<EntryDescriptionVO> getDescriptionsList ()
		{
			
				return EntryDescriptionDO.Instance.getList();
			
		}

		/// <summary>
		/// Pass-through to the data layer with the owner, budget and period start range.
		/// </summary>
		public static List<EntryVO> listBudgetedExpenses (UserVO pOwner, BudgetVO pBudget, DateTime pPeriodDateStartFrom, DateTime pPeriodDateStartTo)
		{
			return EntryDO.Instance.listBudgetedExpenses(pOwner, pBudget, pPeriodDateStartFrom, pPeriodDateStartTo);
		}

        public static List<PaymentTypeExpenseVO> loadPaymentTypeExpenses ( Guid pExpenseTypeId)
        {
             // Filters the raw rows by expense type id, and these rows are not linked to the
             // static lists.
             return EntryDO.Instance.loadPaymentTypeExpensesDictionary().FindAll(vo => (vo.ExpenseType.Id == pExpenseTypeId));
        }

        /// <summary>
        /// Resolves expense and payment types from the static lists, then groups rows by payment
        /// type key. Within a group, only the first row for each expense type key is kept.
        /// </summary>
        public static Dictionary<string, List<PaymentTypeExpenseVO>> loadPaymentTypeExpensesDictionary()
        {
            var paymentTypeExpenses = EntryDO.Instance.loadPaymentTypeExpensesDictionary();
            var result = new Dictionary<string, List<PaymentTypeExpenseVO>>();
            foreach (var vo in paymentTypeExpenses)
            {
                if (vo.ExpenseType != null)
                    vo.ExpenseType = ExpenseDiaryEntryTypeSL.Instance.getItemById(vo.ExpenseType.Id);
                if (vo.PaymentType != null)
                    vo.PaymentType = EDPaymentTypeSL.Instance.getItemById(vo.PaymentType.Id);

                // Grouped by payment type key; a row with no payment type is skipped.
                if (vo.PaymentType == null)
                    continue;
                if (!result.ContainsKey(vo.PaymentType.TypeKey))
                {
                    result.Add(vo.PaymentType.TypeKey, new List<PaymentTypeExpenseVO>());
                }


                var isFound = false;
                // Linear scan of the group for an existing row with the same expense type key.
                foreach (var current in result[vo.PaymentType.TypeKey])
                {
                    if (current.ExpenseType.TypeKey == vo.ExpenseType.TypeKey)
                    {
                        isFound = true;
                        break;
                    }
                }
                if (!isFound)
                    result[vo.PaymentType.TypeKey].Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Copies scalar fields and shares the reference objects without cloning them. Targets and
        /// cost-centre rows are appended as clones with Guid.Empty ids so they count as new rows of
        /// this entry. Existing targets and rows are not cleared first.
        /// </summary>
        public void CloneFrom(EntryVO entry)
        {
            this.Values.Amount = entry.Amount;
            this.Values.AmountGross = entry.AmountGross;
            this.Values.AmountNet = entry.AmountNet;
            this.Values.VAT = entry.VAT;
            this.Values.AmountVAT = entry.AmountVAT;
            this.Values.PaidVisa = entry.PaidVisa;
            this.Values.UseGrossAmount = entry.UseGrossAmount;
            

            this.Values.Brand = entry.Brand;
            this.Values.CostCenter = entry.CostCenter;
            this.Values.Currency = entry.Currency;
            this.Values.Date = entry.Date;
            this.Values.Description = entry.Description;
            this.Values.Product = entry.Product;
            this.Values.EdField_PL_ActType = entry.EdField_PL_ActType;

            if (entry.Targets != null)
            {
                foreach (var t in entry.Targets)
                {
                    var clone = t.Clone();
                    // Guid.Empty marks the clone as not yet stored.
                    clone.Id = Guid.Empty;
                    clone.DiaryEntry.Id = this.Values.Id;
                    this.Values.Targets.Add(clone);
                }
            }

            
            this.Values.PaymentType = entry.PaymentType;
            this.Values.Type = entry.Type;
            this.Values.SupplierNo = entry.SupplierNo;
            this.Values.InvoiceNo = entry.InvoiceNo;
            this.Values.InvoiceDate = entry.InvoiceDate;
            this.Values.PaymentDueDate = entry.PaymentDueDate;
            this.Values.GeoUnit = entry.GeoUnit;
            this.Values.EntryDescription = entry.EntryDescription;
            this.Values.Supplier = entry.Supplier;
            this.Values.ZIPCode = entry.ZIPCode;

            if (entry.CostCentersList != null)
            {
                // Select is lazy, so the clones are created as the loop below enumerates it.
                var t = entry.CostCentersList.Select(i => i.Clone());
                foreach (var v in t)
                {
                    var x = v;
                    x.Id = Guid.Empty;
                    x.EntryId = this.Values.Id;
                    this.Values.CostCentersList.Add(x);
                }
            }
        }

        /// <summary>
        /// Rows whose cost centre is absent from the list are flagged for deletion, not removed, so
        /// they stay in CostCentersList until saved. Rows present in the list are unflagged.
        /// </summary>
        public void ProcessSelectedCostCenters(List<CostCenterVO> list)
        {
            foreach (var ecc in this.Values.CostCentersList)
            {
                if (!list.Any(p => p.Id.Equals(ecc.CostCenter.Id)))
                {
                    ecc.IsForDelete = true;
                }
                else
                {
                    ecc.IsForDelete = false;
                }
            }

            // Adds a new row for each selected cost centre that has no row yet, tied to this
            // entry's id.
            foreach (var cc in list)
            {
                // A flagged row whose cost centre is chosen again was unflagged above and no new
                // row is added.
                if (!this.Values.CostCentersList.Any(p => p.CostCenter.Id.Equals(cc.Id)))
                {
                    this.Values.CostCentersList.Add(new EntryCostCenterVO
                    {
                        CostCenter = cc,
                        EntryId = this.Values.Id
                    });
                }
            }
        }

        /// <summary>
        /// Shortcut to Values.SupplierNo.
        /// </summary>
        public string SupplierNo
        {
            get { return this.Values.SupplierNo; }
            set { this.Values.SupplierNo = value; }
        }

        /// <summary>
        /// Loads the owner's rights for expense diary entry groups, then keeps the rights whose
        /// group is mapped to this entry's type. The mapping must also have no description or match
        /// the entry's description. An empty list is returned when the entry has no type, no groups
        /// exist, or no mappings exist.
        /// </summary>
        public List<UserProfileRightVO> FilterUPRightsForEntry(UserBO owner)
        {
            var result = new List<UserProfileRightVO>();

            if (this == null || this.Values == null)
                return result;

            List<UserProfileRightVO> upRights = UserProfileRightBO.ListForOwnerAndUserWithUPGroups(owner, owner.Values, UserProfileGroupTypeVO.GroupTypeEnum.ExpenseDiaryEntry);
            EntryTypeVO expType = this.Values.Type; 
            EntryDescriptionVO desc = this.Values.EntryDescription;

            var upGroup = upRights.Select(q => q.UPGroup).ToList();
            List<EDEntryTypeUPGroupVO> eDEntryTypeUPGroups = EDEntryTypeUPGroupBO.List().ToList();
            if (expType == null || upGroup.Count == 0 || eDEntryTypeUPGroups.Count == 0)
                return result;

            // When the entry has no description, Guid.Empty is compared, so only mappings without
            // a description or with an empty id match.
            var eDEntryTypeUPGroupVOs = eDEntryTypeUPGroups.Where(q => upGroup.Select(g => g.Id).Contains(q.ProfileGroup.Id) && q.EntryType.Id == expType.Id && (q.EntryDescription == null || q.EntryDescription.Id == (desc== null? Guid.Empty : desc.Id))).ToList();
            result = upRights.Where(q => eDEntryTypeUPGroupVOs.Select(g => g.ProfileGroup.Id).ToList().Contains(q.UPGroup.Id)).ToList();
            return result;

        }

        /// <summary>
        /// Null profiles count as filled. Any null or empty value makes the profile incomplete.
        /// </summary>
        public bool HasFilledProfile()
        {
            if (UniversalProfiles == null) return true;
            foreach (UserProfileValueVO up in UniversalProfiles)
            {
                if(string.IsNullOrEmpty(up.Value))
                    return false;
            }

            return true;
        }

        #endregion
    }

}
