/*
 * Serializable order instance that links a template, ordering and bill-to institutions, two
 * distributors, an owner and warehouse data to a state, a list of ToValue entries and a history of
 * ToInstanceState rows. It also carries discount, total, points and export fields. Through
 * IChangeLogObject, GetChangeLogs returns one ChangeLogElement per tracked property, holding a
 * column key, the property name and the current value, but only while SysInfoTable.ORDER_CHANGELOG
 * is on. The insert and delete log methods return null. A new property is tracked only once a
 * matching row is added to that list.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToInstance : BaseObject, IChangeLogObject
    {
        #region CTor.

        /// <summary>
        /// CTor.
        /// </summary>
        public ToInstance()
        {
            BeTypeNumber = 651;
            // Both collections start as empty lists, so a new order can be filled with Add
            // straight away. The setters still allow replacing the lists, including with null.
            Values = new List<ToValue>();
            InstanceStates = new List<ToInstanceState>();
        }

        #endregion CTor.

        #region Properties

        public virtual String Note { get; set; }

        public virtual String Note2 { get; set; }

        public virtual string Email { get; set; }

        public virtual DateTime Date { get; set; }        

        public virtual ToTemplate ToTemplate { get; set; }

        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Kept separate from Institution so the billing party can be a different institution from
        /// the ordering one. The two are logged under separate keys.
        /// </summary>
        public virtual Institution BillToInstitution { get; set; }

        /// <summary>
        /// State and the other DramerexType properties (MotivationType, DeliveryStatus, Channel,
        /// PaymentType, Platform) are passed to the change log as the referenced objects
        /// themselves, under ID_0023_ keys.
        /// </summary>
        public virtual DramerexType State { get; set; }

        public virtual Distributor Distributor { get; set; }

        public virtual User Owner { get; set; }

        public virtual WarehouseTransaction WarehouseTransaction { get; set; }

        public virtual Dalnetix.Warehouse.Dao.Contract.Domain.Warehouse Warehouse { get; set; }

        public virtual IList<ToValue> Values { get; set; }

        public virtual IList<ToInstanceState> InstanceStates { get; set; }

        /// <summary>
        /// Reference to another ToInstance. The change log receives the referenced object itself,
        /// not an id.
        /// </summary>
        public virtual ToInstance ParentOrder { get; set; }

        public virtual DateTime? ShippingDate { get; set; }

        /// <summary>
        /// OrderNumber and DistributorOrderNumber are separate strings, each with its own
        /// change-log key.
        /// </summary>
        public virtual string OrderNumber { get; set; }

        public virtual string InstDistribCode { get; set; }

        /// <summary>
        /// The second distributor and its code are separate from Distributor and InstDistribCode,
        /// and each pair is logged under its own keys.
        /// </summary>
        public virtual Distributor SecondDistributor { get; set; }

        public virtual string SecondInstDistribCode { get; set; }

        public virtual string PharmacistName { get; set; }

        public virtual string PharmacistEmail { get; set; }

        public virtual decimal MaximalDiscount { get; set; }

        /// <summary>
        /// AppliedDiscount and AppliedDiscount2 are nullable while MaximalDiscount and TotalValue
        /// are not, so an unset applied discount reads as null but an unset maximum reads as 0.
        /// </summary>
        public virtual decimal? AppliedDiscount { get; set; }

        public virtual decimal? AppliedDiscount2 { get; set; }

        /// <summary>
        /// Celková suma objednávky v EURO, aktuálne po zľave
        /// </summary>
        public virtual decimal TotalValue { get; set; }

        public virtual string PaymentDueDate { get; set; }

        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// Objednávka vyberaná.
        /// </summary>
        public virtual bool IsCollected { get; set; }

        public virtual DramerexType MotivationType { get; set; }

        public virtual string DistributorOrderNumber { get; set; }

        public virtual decimal? Profitability { get; set; }

        public virtual string Promoted { get; set; }

        /// <summary>
        /// Názov inštitúcie voľný textový formát
        /// </summary>
        public virtual string InstitutionName { get; set; }

        /// <summary>
        /// Adresa inštitúcie voľný textový formát
        /// </summary>
        public virtual string InstitutionStreet { get; set; }

        /// <summary>
        /// IČO inštitúcie
        /// </summary>
        public virtual string InstitutionIco { get; set; }

        /// <summary>
        /// The free-text institution and bill-to fields (name, street, IČO, IBAN) are not part of
        /// the GetChangeLogs list, so changes to them produce no change-log entry.
        /// </summary>
        public virtual string InstitutionIban { get; set; }

        /// <summary>
        /// Názov fakturačnnej inštitúcie voľný textový formát
        /// </summary>
        public virtual string BillToInstitutionName { get; set; }

        /// <summary>
        /// Adresa fakturačnnej inštitúcie voľný textový formát
        /// </summary>
        public virtual string BillToInstitutionStreet { get; set; }

        /// <summary>
        /// IČO fakturačnnej inštitúcie
        /// </summary>
        public virtual string BillToInstitutionIco { get; set; }

        /// <summary>
        /// IBAN fakturačnnej inštitúcie
        /// </summary>
        public virtual string BillToInstitutionIban { get; set; }

        public virtual int? PromoPackageId { get; set; }

        public virtual string Priority { get; set; }

        public virtual string ExternalId { get; set; }

        public virtual string Imported_DistributorCode { get; set; }

        public virtual string Imported_PharmacySoftware { get; set; }

        public virtual bool Deffered { get; set; }

        public virtual DramerexType DeliveryStatus { get; set; }

        public virtual DramerexType Channel { get; set; }

        public virtual DramerexType PaymentType { get; set; }

        /// <summary>
        /// The five points amounts are decimals and the two points dates are non-nullable DateTime,
        /// so an order without points data reads as 0 and DateTime.MinValue and is passed to the
        /// change log with those values.
        /// </summary>
        public virtual decimal PointsCalculated { get; set; }

        public virtual decimal PointsConfirmed { get; set; }

        public virtual decimal PointsNotAvailable { get; set; }

        public virtual decimal PointsExpired { get; set; }

        public virtual decimal PointsRedeemed { get; set; }

        public virtual DateTime PointsNotAvailableDate { get; set; }

        public virtual DateTime PointsExpiredDate { get; set; }

        /// <summary>
        /// Nullable byte, so when set the value lies between 0 and 255.
        /// </summary>
        public virtual byte? SequenceLength { get; set; }

        public virtual string ExporterFile1 { get; set; }

        public virtual string ExporterFile2 { get; set; }

        /// <summary>
        /// FtpFailureDate is not part of the GetChangeLogs list.
        /// </summary>
        public virtual DateTime FtpFailureDate { get; set; }

        public virtual string Incident { get; set; }

        public virtual bool NegativePlatform { get; set; }

        public virtual DramerexType Platform { get; set; }

        #endregion Properties

        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            // With the flag off, the method returns an empty list, not null, so callers can
            // enumerate the result directly.
            if (!SysInfoTable.ORDER_CHANGELOG)
            {
                return new List<ChangeLogElement>();
            }
            else
            {
                // Each entry holds the column key, the property name and the property's current
                // value at call time, so the list is a snapshot and has to be rebuilt after edits.
                // Scalar columns come first, then references and DramerexType fields, with
                // AppliedDiscount2, NegativePlatform and Platform appended at the end. Values,
                // InstanceStates, Warehouse and WarehouseTransaction are not listed.
                return new List<ChangeLogElement>()
            {
                new ChangeLogElement("NOTE_0651", "Note", this.Note),
                new ChangeLogElement("NOTE2_0651", "Note2", this.Note2),
                new ChangeLogElement("DATE_0651", "Date", this.Date),
                new ChangeLogElement("EMAIL_0651", "Email", this.Email),
                new ChangeLogElement("DISTRIBUTORCODE_0651", "InstDistribCode", this.InstDistribCode),
                new ChangeLogElement("INSTITUTION_DISTRIBUTOR_2_CODE_0651", "SecondInstDistribCode", this.SecondInstDistribCode),
                new ChangeLogElement("DATE_OF_SHIPPING_0651", "ShippingDate", this.ShippingDate),
                new ChangeLogElement("TONUMBER_0651", "OrderNumber", this.OrderNumber),
                new ChangeLogElement("PHARMACISTNAME_0651", "PharmacistName", this.PharmacistName),
                new ChangeLogElement("PHARMACIST_EMAIL_0651", "PharmacistEmail", this.PharmacistEmail),
                new ChangeLogElement("MAXIMALDISCOUNT_0651", "MaximalDiscount", this.MaximalDiscount),
                new ChangeLogElement("APPLIEDDISCOUNT_0651", "AppliedDiscount", this.AppliedDiscount),
                new ChangeLogElement("TOTALVALUE_0651", "TotalValue", this.TotalValue),
                new ChangeLogElement("PAYMENTDUEDATE_0651", "PaymentDueDate", this.PaymentDueDate),
                new ChangeLogElement("SEQNO_0651", "SequenceNumber", this.SequenceNumber),
                new ChangeLogElement("ISCOLLECTED_0651", "IsCollected", this.IsCollected),
                new ChangeLogElement("DISTRIBUTOR_TONUMBER_0651", "DistributorOrderNumber", this.DistributorOrderNumber),
                new ChangeLogElement("PROFITABILITY_0651", "Profitability", this.Profitability),
                new ChangeLogElement("PROMOTED_0651", "Promoted", this.Promoted),
                new ChangeLogElement("PRIORITY_0651", "Priority", this.Priority),
                new ChangeLogElement("IMPORTED_DISTRIBUTOR_CODE_0651", "Imported_DistributorCode", this.Imported_DistributorCode),
                new ChangeLogElement("IMPORTED_SOFTWARE_0651", "Imported_PharmacySoftware", this.Imported_PharmacySoftware),
                new ChangeLogElement("DEFFERED_0651", "Deffered", this.Deffered),
                new ChangeLogElement("EXTERNAL_ID_0651", "ExternalId", this.ExternalId),
                new ChangeLogElement("PROMOTIONAL_PACKAGE_ID_0651", "PromoPackageId", this.PromoPackageId),
                new ChangeLogElement("POINTS_CALCULATED_0651", "PointsCalculated", this.PointsCalculated),
                new ChangeLogElement("POINTS_CONFIRMED_0651", "PointsConfirmed", this.PointsConfirmed),
                new ChangeLogElement("POINTS_NOT_AVAILABLE_0651", "PointsNotAvailable", this.PointsNotAvailable),
                new ChangeLogElement("POINTS_EXPIRED_0651", "PointsExpired", this.PointsExpired),
                new ChangeLogElement("POINTS_REDEEMED_0651", "PointsRedeemed", this.PointsRedeemed),
                new ChangeLogElement("POINTS_NOT_AVAILABLE_DATE_0651", "PointsNotAvailableDate", this.PointsNotAvailableDate),
                new ChangeLogElement("POINTS_EXPIRED_DATE_0651", "PointsExpiredDate", this.PointsExpiredDate),
                new ChangeLogElement("SEQLENGTH_0651", "SequenceLength", this.SequenceLength),
                new ChangeLogElement("EXPORTER_FILE1_0651", "ExporterFile1", this.ExporterFile1),
                new ChangeLogElement("EXPORTER_FILE2_0651", "ExporterFile2", this.ExporterFile2),
                new ChangeLogElement("INCIDENT_0651", "Incident", this.Incident),

                new ChangeLogElement("ID_0650_TOTEMPLATE", "ToTemplate", this.ToTemplate),
                new ChangeLogElement("ID_0012_INSTITUTION", "Institution", this.Institution),
                new ChangeLogElement("ID_0012_INSTITUTION_BILL_TO", "BillToInstitution", this.BillToInstitution),
                new ChangeLogElement("ID_0023_STATE", "State", this.State),
                new ChangeLogElement("ID_5010_DISTRIBUTOR", "Distributor", this.Distributor),
                new ChangeLogElement("ID_0090_OWNER", "Owner", this.Owner),
                new ChangeLogElement("ID_5010_DISTRIBUTOR_2", "SecondDistributor", this.SecondDistributor),
                new ChangeLogElement("ID_0651_PARENT", "ParentOrder", this.ParentOrder),
                new ChangeLogElement("ID_0023_MOTIVATION", "MotivationType", this.MotivationType),
                new ChangeLogElement("ID_0023_DELIVERYSTATUS", "DeliveryStatus", this.DeliveryStatus),
                new ChangeLogElement("ID_0023_CHANNEL", "Channel", this.Channel),
                new ChangeLogElement("ID_0023_PAYMENTTYPE", "PaymentType", this.PaymentType),
                new ChangeLogElement("APPLIEDDISCOUNT2_0651", "AppliedDiscount2", this.AppliedDiscount2),
                new ChangeLogElement("NEGATIVEPLATFORM_0651", "NegativePlatform", this.NegativePlatform),
                new ChangeLogElement("ID_0023_PLATFORM", "Platform", this.Platform)
            };
            }
        }

        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            // Returns null rather than an empty list, so a caller that enumerates insert or delete
            // logs has to test for null first.
            return null;
        }
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
    }
}
