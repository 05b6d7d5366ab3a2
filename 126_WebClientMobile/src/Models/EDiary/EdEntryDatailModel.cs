/*
 * Models one diary entry for a detail view: type, payment, date, cost centers, amount, status,
 * targets, periods and attachments, plus review and approval data. It also holds the small target
 * record used by ExpenseTargets. No member is initialised, so the collections are null until
 * assigned.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.TrackingDiary.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.EDiary
{
    public class EdEntryDetailModel
    {
        public Guid Id { get; set; }
        public Guid TypeId { get; set; }
        public Guid? DiaryId { get; set; }
        public Guid PaymentTypeId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Kept beside CostCenterIds and not synchronised with it here, so a value written to one
        /// does not show up in the other.
        /// </summary>
        [Obsolete("Use CostCenterIds instead.")]
        public Guid CostCenterId { get; set; }
        public List<Guid> CostCenterIds { get; set; }
        /// <summary>
        /// Nullable, so a missing amount stays distinct from zero.
        /// </summary>
        public decimal? Amount { get; set; }
        public string Description { get; set; }
        public EntryState Status { get; set; }
        public string InvoiceNumber { get; set; }
        public string Currency { get; set; }
        public bool PaidByVisa { get; set; }
        public IList<EdEntryTargetModel> ExpenseTargets { get; set; }
        public IList<EdPeriodDto> Period { get; set; }
        public bool CanEdit { get; set; }
        public string TypeAbbrev { get; set; }
        public Guid GeoUnitId { get; set; }
        public string Supplier { get; set; }
        //Extra values...
        public string Owner { get; set; }
        public string ReviewBy { get; set; }
        /// <summary>
        /// The review and approval dates are nullable while Date is not, so only Date always holds
        /// a value.
        /// </summary>
        public DateTime? ReviewDate { get; set; }
        public string ReviewNote { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string Approved { get; set; }
        public Guid CarId { get; set; }
        public IList<TrackingValueDto> TrackingValues { get; set; }
        public IList<EdUpValueDto> EdUpValues { get; set; }
        public IList<AttachmentDto> Attachments { get; set; }
    }

    public class EdEntryTargetModel
    {
        public Guid Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
    }
}
