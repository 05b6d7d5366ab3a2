/*
 * Holds one transfer order: header data on the institution, distributors, owner, state and dates,
 * a list of item DTOs, and stored money, discount, summary and points figures. Most money,
 * discount and identification properties are written through the inherited SetAndRaiseIfChanged,
 * and the rest are plain auto-properties. No totals are computed here, so every summary figure is
 * whatever a caller assigned. Eq compares two orders by template, date, distributors, pharmacist,
 * institution and items, while Hash sums codes from part of the same header fields. DeepClone
 * gives a copy whose item list can be edited without touching the source.
 */
#region

using System;
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Core;
using System.Linq;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderDto : ObjectWithIdDto
    {
        /// <summary>
        /// Backing fields for the properties that go through SetAndRaiseIfChanged; _template is the
        /// one whose property assigns it directly.
        /// </summary>
        private TransferOrderTemplateDto _template;
        private decimal _summaryBruto;
        private decimal _summaryDiscountParcial1;
        private decimal _summaryDiscountParcial2;
        private decimal _summaryDiscountParcialPercentage1;
        private decimal _summaryDiscountParcialPercentage2;
        private decimal _averageDiscount;
        private decimal _summaryTotalLeveled;
        private decimal _summaryNeto;
        private decimal _summaryTotalPieces;
        private decimal _summaryTotalFreePieces;
        private decimal _summaryTotalPaidPieces;
        private decimal _summaryAppliedDiscount1;
        private decimal _summaryAppliedDiscount2;
        private decimal _summaryTotalDiscount2;
        private string _templateName;
        private DramerexTypeDto _state;
        private string _orderNumber;
        private string _distribInstCode;
        private decimal _totalPrice;
        private decimal _totalCashDiscount;
        private bool _isAppliedDiscountNull;
        private decimal _appliedDiscount;
        private decimal? _appliedDiscount2;
        private decimal _maximalDiscount;
        private InstitutionDto _billToInstitution;
        private decimal _totalDiscount;
        private List<KeyValuePairSerializable<string, string>> _detailProfiles;
        private string _distributorOrderNumber;
        private decimal? _profitability;
        private decimal _totalProfit;
        private decimal _summaryTotalNetProfit;
        private decimal _summaryTotalDiscountPercentage;
        private string _calculatorMessage;

        public string Name { get; set; }
        /// <summary>
        /// Date may carry only a calendar day, in which case DateCombined takes the time of day
        /// from AddDate.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Joins the calendar day in Date with the time of day from AddDate, recomputed on every
        /// read. If Date already has a non-zero hour or minute, it is returned unchanged. Otherwise
        /// AddDate's hours, minutes and seconds are added, but only when AddDate falls on the same
        /// day. Example: Date at 00:00 and AddDate on the same day at 14:30:15 give that day at
        /// 14:30:15. An AddDate on another day, or a null AddDate, gives Date as is. Milliseconds
        /// of AddDate are not carried over.
        /// </summary>
        public DateTime DateCombined
        {
            get
            {
                if (Date.Hour > 0 || Date.Minute > 0)
                    return Date;
                if (AddDate.HasValue && Date.Date == AddDate.Value.Date)
                    return Date.Add(new TimeSpan(AddDate.Value.Hour, AddDate.Value.Minute, AddDate.Value.Second));
                return Date;
            }
        }

        public DramerexTypeDto Type { get; set; }
        public DramerexTypeDto FSMType { get; set; }

        public Guid InstitutionId { get; set; }
        /// <summary>
        /// InstitutionId and Institution are not kept in step here; Eq accepts a match on either
        /// the id or on Institution.Id when both objects are present.
        /// </summary>
        public InstitutionDto Institution { get; set; }
        /// <summary>
        /// BillToInstitution and BillToInstitutionId are separate values, so setting the object
        /// does not change the id.
        /// </summary>
        public InstitutionDto BillToInstitution
        {
            get { return _billToInstitution; }
            set { SetAndRaiseIfChanged(ref _billToInstitution, value); }
        }
        public Guid? BillToInstitutionId { get; set; }

        public Guid TemplateId { get; set; }
        public string TemplateName
        {
            get { return _templateName; }
            set {SetAndRaiseIfChanged(ref _templateName, value); }
        }

        public DramerexTypeDto State
        {
            get { return _state; }
            set { SetAndRaiseIfChanged(ref _state, value); }
        }

        public Guid? DistributorId { get; set; }
        public string DistributorName { get; set; }
        public string DistributorEmail { get; set; }

        public Guid Owner { get; set; }
        public string OwnerName { get; set; }
        public string OwnerLastName { get; set; }
        /// <summary>
        /// OwnerWholeName is stored on its own and is not built from OwnerName and OwnerLastName.
        /// </summary>
        public string OwnerWholeName { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }

        public Guid WhTransId { get; set; }

        public string Note { get; set; }
        public string Note2 { get; set; }

        /// <summary>
        /// TotalPrice, TotalCashDiscount and TotalDiscount hold values set from outside, and
        /// nothing in this class recomputes them when Items change.
        /// </summary>
        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set { SetAndRaiseIfChanged(ref _totalPrice, value); }
        }

        public decimal TotalCashDiscount
        {
            get { return _totalCashDiscount; }
            set { SetAndRaiseIfChanged(ref _totalCashDiscount, value); }
        }

        public decimal TotalDiscount
        {
            get { return _totalDiscount; }
            set { SetAndRaiseIfChanged(ref _totalDiscount, value); }
        }

        /// <summary>
        /// Items is virtual, so a subclass may override it. Eq returns false whenever this list is
        /// null on either side, and DeepClone replaces it with a fresh list.
        /// </summary>
        public virtual IList<TransferOrderItemDto> Items { get; set; }

        public Guid? ParentOrderId { get; set; }

        public string DistribInstCode
        {
            get { return _distribInstCode; }
            set { SetAndRaiseIfChanged(ref _distribInstCode, value); }
        }

        public DateTime? ShippingDate { get; set; }

        public string OrderNumber
        {
            get { return _orderNumber; }
            set { SetAndRaiseIfChanged(ref _orderNumber, value); }
        }

        public Guid? SecondDistributorId { get; set; }
        public string SecondDistributorName { get; set; }
        public string SecondDistributorEmail { get; set; }
        public string SecondDistribInstCode { get; set; }
        public string PharmacistName { get; set; }
        public string PharmacistEmail { get; set; }
        /// <summary>
        /// IsValid and IsEditable are stored flags that nothing in this class derives.
        /// </summary>
        public bool IsValid { get; set; }
        public bool IsEditable { get; set; }
        /// <summary>
        /// DeepClone hands this same list reference to the copy, so actions are shared between an
        /// order and its clones.
        /// </summary>
        public IList<ActionDto> AvailableActions { get; set; }
        public List<KeyValuePairSerializable<string, string>> DetailProfiles
        {
            get { return _detailProfiles; }
            set { SetAndRaiseIfChanged(ref _detailProfiles, value); }
        }

        /// <summary>
        /// This setter writes the field directly and does not call SetAndRaiseIfChanged, unlike the
        /// properties around it.
        /// </summary>
        public TransferOrderTemplateDto Template
        {
            get { return _template; }
            set { _template = value; }
        }

        public decimal MaximalDiscount
        {
            get { return _maximalDiscount; }
            set { SetAndRaiseIfChanged(ref _maximalDiscount, value); }
        }

        /// <summary>
        /// AppliedDiscount is a non-nullable decimal, so this flag is held as a separate value next
        /// to it; AppliedDiscount2 is nullable and has no such flag.
        /// </summary>
        public bool IsAppliedDiscountNull
        {
            get { return _isAppliedDiscountNull; }
            set { SetAndRaiseIfChanged(ref _isAppliedDiscountNull, value); }
        }

        public decimal AppliedDiscount
        {
            get { return _appliedDiscount; }
            set { SetAndRaiseIfChanged(ref _appliedDiscount, value); }
        }

        public decimal? AppliedDiscount2
        {
            get { return _appliedDiscount2; }
            set { SetAndRaiseIfChanged(ref _appliedDiscount2, value); }
        }

        public string PaymentDueDate { get; set; }
        public int SequenceNumber { get; set; }
        public bool IsCollected { get; set; }

        public string MotivationTypeKey { get; set; }
        public Guid? MotivationTypeId { get; set; }
        public string MotivationTypeName { get; set; }

        /// <summary>
        /// Within this class, AddDate is read only by DateCombined.
        /// </summary>
        public DateTime? AddDate { get; set; }
        public string DistributorOrderNumber
        {
            get { return _distributorOrderNumber; }
            set { SetAndRaiseIfChanged(ref _distributorOrderNumber, value); }
        }

        public string DistributorChain { get; set; }

        public decimal? Profitability
        {
            get { return _profitability; }
            set { SetAndRaiseIfChanged(ref _profitability, value); }
        }

        public decimal TotalProfit
        {
            get { return _totalProfit; }
            set { SetAndRaiseIfChanged(ref _totalProfit, value); }
        }

        public string Promoted { get; set; }

        public decimal SummaryTotalNetProfit
        {
            get { return _summaryTotalNetProfit; }
            set { SetAndRaiseIfChanged(ref _summaryTotalNetProfit, value); }
        }

        public decimal SummaryTotalDiscountPercentage
        {
            get { return _summaryTotalDiscountPercentage; }
            set { SetAndRaiseIfChanged(ref _summaryTotalDiscountPercentage, value); }
        }

        public string CalculatorMessage
        {
            get { return _calculatorMessage; }
            set { SetAndRaiseIfChanged(ref _calculatorMessage, value); }
        }
        /// <summary>
        /// The Summary values and AverageDiscount are plain stored figures written through
        /// SetAndRaiseIfChanged. No relation between them, such as neto against bruto or paid plus
        /// free pieces against total pieces, is checked here.
        /// </summary>
        public decimal SummaryNeto
        {
            get { return _summaryNeto; }
            set { SetAndRaiseIfChanged(ref _summaryNeto, value); }
        }
        public decimal SummaryTotalPieces
        {
            get { return _summaryTotalPieces; }
            set { SetAndRaiseIfChanged(ref _summaryTotalPieces, value); }
        }
        public decimal SummaryTotalPaidPieces
        {
            get { return _summaryTotalPaidPieces; }
            set { SetAndRaiseIfChanged(ref _summaryTotalPaidPieces, value); }
        }
        public decimal SummaryTotalFreePieces
        {
            get { return _summaryTotalFreePieces; }
            set { SetAndRaiseIfChanged(ref _summaryTotalFreePieces, value); }
        }
        public decimal SummaryBruto
        {
            get { return _summaryBruto; }
            set { SetAndRaiseIfChanged(ref _summaryBruto, value); }
        }
        public decimal SummaryDiscountParcial1
        {
            get { return _summaryDiscountParcial1; }
            set { SetAndRaiseIfChanged(ref _summaryDiscountParcial1, value); }
        }
        public decimal SummaryDiscountParcial2
        {
            get { return _summaryDiscountParcial2; }
            set { SetAndRaiseIfChanged(ref _summaryDiscountParcial2, value); }
        }
        public decimal SummaryTotalLeveled
        {
            get { return _summaryTotalLeveled; }
            set { SetAndRaiseIfChanged(ref _summaryTotalLeveled, value); }
        }
        public decimal SummaryDiscountParcialPercentage1
        {
            get { return _summaryDiscountParcialPercentage1; }
            set { SetAndRaiseIfChanged(ref _summaryDiscountParcialPercentage1, value); }
        }
        public decimal SummaryDiscountParcialPercentage2
        {
            get { return _summaryDiscountParcialPercentage2; }
            set { SetAndRaiseIfChanged(ref _summaryDiscountParcialPercentage2, value); }
        }
        public decimal AverageDiscount
        {
            get { return _averageDiscount; }
            set { SetAndRaiseIfChanged(ref _averageDiscount, value); }
        }
        public decimal SummaryAppliedDiscount1
        {
            get { return _summaryAppliedDiscount1; }
            set { SetAndRaiseIfChanged(ref _summaryAppliedDiscount1, value); }
        }
        public decimal SummaryAppliedDiscount2
        {
            get { return _summaryAppliedDiscount2; }
            set { SetAndRaiseIfChanged(ref _summaryAppliedDiscount2, value); }
        }
        public decimal SummaryTotalDiscount2
        {
            get { return _summaryTotalDiscount2; }
            set { SetAndRaiseIfChanged(ref _summaryTotalDiscount2, value); }
        }

        public int? PromoPackageId { get; set; }
        public List<TransferOrderDeliveryDto> Deliveries { get; set; }

        /// <summary>
        /// Compares this order to dto and folds each check into eq with &amp;=, so every header
        /// check runs even after one has failed. dto must not be null. The item lists must have the
        /// same length. Each item here must then match some item in dto by TransferOrderItemDto.Eq.
        /// Matches are not paired off, so one item in dto can satisfy several items here.
        /// </summary>
        public bool Eq(TransferOrderDto dto)
        {
            var eq = true;
            eq &= this.TemplateId == dto.TemplateId;
            eq &= this.Date == dto.Date;
            eq &= this.DistributorId == dto.DistributorId;
            eq &= this.DistribInstCode == dto.DistribInstCode;
            eq &= this.SecondDistributorId == dto.SecondDistributorId;
            eq &= this.SecondDistribInstCode == dto.SecondDistribInstCode;
            eq &= this.PharmacistName == dto.PharmacistName;
            eq &= this.PharmacistEmail == dto.PharmacistEmail;
            // Institution counts as equal when InstitutionId matches or, failing that, when both
            // Institution objects are present with the same Id.
            eq &= this.InstitutionId == dto.InstitutionId || (this.Institution != null && dto.Institution != null && this.Institution.Id == dto.Institution.Id);
            // This check runs before Count is read, so a null list never gets dereferenced, and
            // two null lists also give false.
            if (dto.Items == null || Items == null)
                return false;
            eq &= this.Items.Count == dto.Items.Count;
            // Items are compared only when every earlier check and the count agree.
            if (eq)
            {
                foreach (var item in this.Items)
                {
                    eq &= dto.Items.Any(x => x.Eq(item));
                    // Stops at the first item here that has no match in dto.
                    if (!eq)
                        break;
                }
            }
            return eq;
        }

        /// <summary>
        /// Starts from the hash codes of TemplateId, Date and DistributorId. DistribInstCode,
        /// SecondDistributorId and SecondDistribInstCode are added only when they are set, so a
        /// null or empty value contributes nothing. Institution and Items take no part, so orders
        /// that differ only in those fields can share a hash.
        /// </summary>
        public override int Hash()
        {
            var hash = 0;
            hash += this.TemplateId.GetHashCode();
            hash += this.Date.GetHashCode();
            // A DistributorId with no value has a hash code of 0, so it adds nothing to the sum.
            hash += this.DistributorId.GetHashCode();
            if (!string.IsNullOrEmpty(this.DistribInstCode))
                hash += this.DistribInstCode.GetHashCode();
            if (this.SecondDistributorId.HasValue)
                hash += this.SecondDistributorId.GetHashCode();
            if (!string.IsNullOrEmpty(this.SecondDistribInstCode))
                hash += this.SecondDistribInstCode.GetHashCode();
            if (!string.IsNullOrEmpty(this.PharmacistName))
                hash &= this.PharmacistName.GetHashCode();
            if (!string.IsNullOrEmpty(this.PharmacistEmail))
                hash &= this.PharmacistEmail.GetHashCode();
            return hash;
        }

        /// <summary>
        /// MemberwiseClone copies every field, so Institution, Template, DetailProfiles,
        /// Deliveries, Attachments and the other references stay shared with the source. Only Items
        /// is rebuilt, with each item copied through its own DeepClone. A null Items here gives the
        /// clone an empty list, never null.
        /// </summary>
        public TransferOrderDto DeepClone()
        {
            // The as cast cannot give null, because MemberwiseClone returns an object of this
            // instance's runtime type, which is TransferOrderDto or a subclass of it.
            var dto = base.MemberwiseClone() as TransferOrderDto;
            var items = new List<TransferOrderItemDto>();
            if (this.Items != null)
            {
                foreach (var item in this.Items)
                {
                    var itemClone = item.DeepClone();
                    items.Add(itemClone);
                }
            }

            dto.Items = items;
            dto.AvailableActions = this.AvailableActions;

            return dto;
        }

        public string Priority { get; set; }

        public string Imported_DistributorCode { get; set; }
        public string Imported_PharmacySoftware { get; set; }
        public string ExternalId { get; set; }
        public bool Deffered { get; set; }
        
        public DramerexTypeDto DeliveryStatus { get; set; }
        public DramerexTypeDto Channel { get; set; }
        public DramerexTypeDto PaymentType { get; set; }
        /// <summary>
        /// Points figures are stored values. The point dates and FtpFailureDate are non-nullable
        /// DateTime fields, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public decimal PointsCalculated { get; set; }
        public decimal PointsConfirmed { get; set; }
        public decimal PointsNotAvailable { get; set; }
        public decimal PointsExpired { get; set; }
        public decimal PointsRedeemed { get; set; }
        public DateTime PointsNotAvailableDate { get; set; }
        public DateTime PointsExpiredDate { get; set; }

        /// <summary>
        /// SequenceLength is either null or a value from 0 to 255.
        /// </summary>
        public byte? SequenceLength { get; set; }

        public IList<AttachmentDto> Attachments { get; set; }

        public string ExporterFile1 { get; set; }
        public string ExporterFile2 { get; set; }
        public string Incident { get; set; }
        public DateTime FtpFailureDate { get; set; }
        public bool NegativePlatform { get; set; }
        public DramerexTypeDto Platform { get; set; }
        public bool SendingFromWinClient { get; set; }
        /// <summary>
        /// UsePrimaryExporterOnly and UseAdditionalExporterOnly are independent flags, and nothing
        /// here keeps both from being true.
        /// </summary>
        public bool UsePrimaryExporterOnly { get; set; }
        public bool UseAdditionalExporterOnly { get; set; }
    }
}
