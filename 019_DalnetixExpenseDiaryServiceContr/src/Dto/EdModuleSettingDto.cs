/*
 * Holds the expense diary module's settings as one transferable object. It covers toggles for
 * which entry fields are shown or mandatory, and default payment, income and expense types. It
 * also carries type lists marked hidden, manager-only, car-related, cash or money transfer, and
 * per-type rules stored as key-value pairs. EntryTypeSetting adds attachment and
 * multiple-cost-center switches for one entry type, referenced by both TypeId and TypeKey.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
	public class EdModuleSettingDto
	{
		/// <summary>
		/// Only these four lists start empty. The key-value lists, MoneyTransfer, Cash and
		/// DisableGeounitForExpenseTypes stay null until assigned, so readers must check them
		/// before enumerating.
		/// </summary>
		public EdModuleSettingDto()
		{
			CarRelatedExpenseTypes = new List<DramerexTypeDto>();
            HiddenExpenseTypes = new List<DramerexTypeDto>();
            ManagerOnlyExpenseTypes = new List<DramerexTypeDto>();
            EntryTypeSettings = new List<EntryTypeSetting>();
        }
        public Boolean TrackingDiaryEnabled { get; set; }
        public IList<DramerexTypeDto> CarRelatedExpenseTypes { get; set; }
        public DramerexTypeDto DefaultPaymentType { get; set; }
        public DramerexTypeDto DefaultIncomeType { get; set; }
        public DramerexTypeDto DefaultExpenseType { get; set; }
        /// <summary>
        /// This list is keyed by String, while the DisableAdd lists key by Guid. Being lists of
        /// pairs rather than dictionaries, all of them allow duplicate keys, and a lookup must
        /// choose among matches itself.
        /// </summary>
        public IList<KeyValuePair<String, DramerexTypeDto>> MandatoryTargetForExpenseTypeCcType { get; set; }
        public IList<KeyValuePair<Guid, DramerexTypeDto>> DisableAddPerson { get; set; }
        public IList<KeyValuePair<Guid, DramerexTypeDto>> DisableAddInstitution { get; set; }
        public IList<KeyValuePair<Guid, DramerexTypeDto>> DisableEditDescText { get; set; }
        public IList<DramerexTypeDto> HiddenExpenseTypes { get; set; }
        public IList<DramerexTypeDto> ManagerOnlyExpenseTypes { get; set; }
        public Boolean ShowDueDate { get; set; }
        public Boolean ShowInvoiceNumber { get; set; }
        public Boolean ShowInvoiceNumberOnCash { get; set; }
        public IList<DramerexTypeDto> MoneyTransfer { get; set; }
        public IList<DramerexTypeDto> Cash { get; set; }
        public Boolean ShowPaymentType { get; set; }
        public Boolean CreateMirrorIncome { get; set; }
        public DramerexTypeDto MirrorIncomeType { get; set; }
        public IList<KeyValuePair<String, DramerexTypeDto>> PreselectedCcTypeFormExpenseType { get; set; }
        public Boolean ShowGeounit { get; set; }
        public Boolean GeounitIsMandatory { get; set; }
        public IList<DramerexTypeDto> DisableGeounitForExpenseTypes { get; set; }
        public Int32 PeriodHistoryCount { get; set; }
        public Boolean ShowSupplierName { get;  set; }
        public Boolean IsMandatorySupplierName { get;  set; }
        public Boolean ShowApprovedBy { get; set; }
        public Boolean ShowApprovedDate { get; set; }
        public Boolean ShowApproved { get; set; }
        public Boolean ShowReviewedBy { get; set; }
        public Boolean ShowReviewedDate { get; set; }
        public Boolean ShowReviewedNote { get; set; }
        public Boolean ShowStatus { get; set; }
        public IList<EntryTypeSetting> EntryTypeSettings { get; set; }
    }

    public class EntryTypeSetting
    {
        public Guid TypeId { get; set; }
        public String TypeKey { get; set; }
        public Boolean AttachmentEnabled { get; set; }
        public Boolean AttachmentMandatory { get; set; }

        public Boolean AllowMultiCC { get; set; }
    }
}
