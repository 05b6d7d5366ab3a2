/*
 * Carries one expense diary entry between the service and its callers: amounts and VAT, invoice
 * data, approval and review data, cost centers, targets and tracking values. Cost centers can
 * arrive both as the single CostCenter and as the CostCenters list. The private
 * CostCentersAggregated merges the two sources, and CostCenterName and CostCenterIds are
 * recomputed from that merge on every read. TypeAbbrev classifies the entry by checking Type
 * against the income type table.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TrackingDiary.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdEntryDto : ObjectWithIdDto
	{
		public virtual Guid DiaryId { get; set; }
		public virtual DiaryStatus DiaryState { get; set; }
		public virtual UserDto Owner { get; set; }
		public virtual DramerexTypeDto Type { get; set; }
		public virtual DateTime Date { get; set; }
		public virtual EntryState Status { get; set; }
		public virtual CostCenterDto CostCenter { get; set; }
        public virtual List<CostCenterDto> CostCenters { get; set; }
        public virtual int No { get; set; }
		public virtual decimal? Amount { get; set; }
		public virtual String Currency { get; set; }
		public virtual String Description { get; set; }
		public virtual String RevisionNote { get; set; }
    	public virtual decimal? Vat { get; set; }
		public virtual decimal? AmountNet { get; set; }
		public virtual decimal? AmountGross { get; set; }
		public virtual int UseGrossAmt { get; set; }
		public virtual String InVoiceNo { get; set; }
		public virtual DateTime? InVoiceDate { get; set; }
        public virtual String SupplNo { get; set; }
		public virtual decimal? AmountVat { get; set; }
        public virtual String ReviewByName { get; set; }
        public virtual DateTime? ReviewDate { get; set; }
        public virtual String SapAccount { get; set; }
        public virtual String Approved { get; set; }
        public virtual String ApprovedByName { get; set; }
        public virtual DateTime? ApprovedDate { get; set; }
        public virtual Boolean PaidVisa { get; set; }
        public virtual DramerexTypeDto PaymentType { get; set; }
        public virtual GeoUnitDto GeoUnit { get; set; }
        public virtual String Supplier { get; set; }
        public virtual IList<EdEntryTargetDto> Targets { get; set; }
        public virtual String TypeAbbrev
        {
            get
            {
                // Yields "INC" when the income type table's list contains Type, otherwise "EXP".
                // Any type missing from that table therefore counts as an expense.
                return EdEntryIncTypes.ET.ToList().Contains(Type) ? "INC" : "EXP";
            }
        }
        public virtual Guid CarId { get; set; }
        public virtual IList<TrackingValueDto> TrackingValues { get; set; }
        public virtual IList<EdUpValueDto> UpValues { get; set; }

        public virtual string CostCenterName
        {
            get
            {
                // Joins names with "; " in merged order, so CostCenters A, B plus a distinct
                // CostCenter C give "A; B; C". The Any check returns an empty string instead,
                // because Aggregate throws on an empty sequence.
                var ccs = CostCentersAggregated;
                var names = ccs.Any() ? ccs.Select(x => x.Name) : null;
                return names == null ? "" : names.Aggregate((i, j) => i + "; " + j);
            }
        }
        public virtual List<Guid> CostCenterIds
        {
            get
            {
                // Ids come in merged order, and the result is an empty list, not null, when
                // neither cost center source is set.
                var ccs = CostCentersAggregated;
                return !ccs.Any() ? new List<Guid>() : ccs.Select(x => x.Id).ToList();
            }
        }

        /// <summary>
        /// Builds a fresh list on each read: a copy of CostCenters, then CostCenter appended unless
        /// an entry with the same Id is already present. Copying keeps the Add from changing the
        /// caller's CostCenters list.
        /// </summary>
        List<CostCenterDto> CostCentersAggregated
        {
            get
            {
                var list = new List<CostCenterDto>();
                if (CostCenters != null && CostCenters.Any())
                    list = new List<CostCenterDto>(CostCenters);

                if (CostCenter != null && !list.Any(x => x.Id == CostCenter.Id))
                    list.Add(CostCenter);

                return list;
            }
        }
    }
}
