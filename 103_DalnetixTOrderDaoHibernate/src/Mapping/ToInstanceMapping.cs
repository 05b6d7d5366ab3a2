/*
 * Describes to NHibernate, through Fluent NHibernate, how ToInstance entities are stored in the
 * quoted table T0651_TOINSTANCE in schema dbo. The constructor does all the work. It passes the
 * number 651 to BaseMap along with a cluster version and two flags; 651 also appears in the table
 * name and in the _0651 suffix of each property column. It then maps scalar properties to columns,
 * many-to-one references to foreign-key columns and two one-to-many collections. Every reference
 * and collection here loads with a separate select rather than a join. The InstanceStates
 * collection is the inverse side of the ToInstance reference mapped by ToInstanceStateMapping.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;
using NHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToInstanceMapping : BaseMap<ToInstance>
    {
        public ToInstanceMapping()
            : base(651u, Cluster.VersionId_1, true, true)
        {
            // The backticks make NHibernate quote the table name with the dialect's quoting
            // characters, so the name is sent exactly as written.
            Table("`T0651_TOINSTANCE`");
            // Setting the schema makes the table name schema-qualified as dbo rather than relying
            // on the connection's default schema.
            Schema("dbo");

            #region Property
            Map(x => x.Note).Column("NOTE_0651");
            Map(x => x.Note2).Column("NOTE2_0651");
            // Date and the other columns given UtcDateTimeTypeWithConversion are read and written
            // through that custom NHibernate type; columns without it, such as PaymentDueDate, get
            // NHibernate's default type for their property.
            Map(x => x.Date).Column("DATE_0651").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Email).Column("EMAIL_0651");
            // InstDistribCode and SecondInstDistribCode are plain code columns, kept apart from
            // the Distributor and SecondDistributor entity references mapped below.
            Map(x => x.InstDistribCode).Column("DISTRIBUTORCODE_0651");
            Map(x => x.SecondInstDistribCode).Column("INSTITUTION_DISTRIBUTOR_2_CODE_0651");
            Map(x => x.ShippingDate).Column("DATE_OF_SHIPPING_0651").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.OrderNumber).Column("TONUMBER_0651");
            Map(x => x.PharmacistName).Column("PHARMACISTNAME_0651");
            Map(x => x.PharmacistEmail).Column("PHARMACIST_EMAIL_0651");
            Map(x => x.MaximalDiscount).Column("MAXIMALDISCOUNT_0651");
            Map(x => x.AppliedDiscount).Column("APPLIEDDISCOUNT_0651");
            Map(x => x.TotalValue).Column("TOTALVALUE_0651");
            Map(x => x.PaymentDueDate).Column("PAYMENTDUEDATE_0651");
            Map(x => x.SequenceNumber).Column("SEQNO_0651");
            Map(x => x.IsCollected).Column("ISCOLLECTED_0651");
            Map(x => x.DistributorOrderNumber).Column("DISTRIBUTOR_TONUMBER_0651");
            Map(x => x.Profitability).Column("PROFITABILITY_0651");
            Map(x => x.Promoted).Column("PROMOTED_0651");
            Map(x => x.Priority).Column("PRIORITY_0651");
            Map(x => x.Imported_DistributorCode).Column("IMPORTED_DISTRIBUTOR_CODE_0651");
            Map(x => x.Imported_PharmacySoftware).Column("IMPORTED_SOFTWARE_0651");
            Map(x => x.Deffered).Column("DEFFERED_0651");
            Map(x => x.InstitutionName).Column("INSTITUTION_NAME_0651");
            Map(x => x.InstitutionStreet).Column("INSTITUTION_STREET_0651");
            Map(x => x.InstitutionIco).Column("INSTITUTION_ICO_0651");
            Map(x => x.InstitutionIban).Column("INSTITUTION_IBAN_0651");
            Map(x => x.BillToInstitutionName).Column("BILL_TO_INST_NAME_0651");
            Map(x => x.BillToInstitutionStreet).Column("BILL_TO_INST_STREET_0651");
            Map(x => x.BillToInstitutionIco).Column("BILL_TO_INST_ICO_0651");
            Map(x => x.BillToInstitutionIban).Column("BILL_TO_INST_IBAN_0651");
            Map(x => x.ExternalId).Column("EXTERNAL_ID_0651");
            Map(x => x.PromoPackageId).Column("PROMOTIONAL_PACKAGE_ID_0651");
            Map(x => x.PointsCalculated).Column("POINTS_CALCULATED_0651");
            Map(x => x.PointsConfirmed).Column("POINTS_CONFIRMED_0651");
            Map(x => x.PointsNotAvailable).Column("POINTS_NOT_AVAILABLE_0651");
            Map(x => x.PointsExpired).Column("POINTS_EXPIRED_0651");
            Map(x => x.PointsRedeemed).Column("POINTS_REDEEMED_0651");
            Map(x => x.PointsNotAvailableDate).Column("POINTS_NOT_AVAILABLE_DATE_0651").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.PointsExpiredDate).Column("POINTS_EXPIRED_DATE_0651").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.SequenceLength).Column("SEQLENGTH_0651");
            Map(x => x.ExporterFile1).Column("EXPORTER_FILE1_0651");
            Map(x => x.ExporterFile2).Column("EXPORTER_FILE2_0651");
            Map(x => x.FtpFailureDate).Column("FTPFAILDATE_0651").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Incident).Column("INCIDENT_0651");
            Map(x => x.NegativePlatform).Column("NEGATIVEPLATFORM_0651");
            Map(x => x.AppliedDiscount2).Column("APPLIEDDISCOUNT2_0651");
            #endregion

            #region Reference
            // Fetch.Select on each reference means the related row is loaded by its own SELECT,
            // not joined into the query that loads the instance.
            References(x => x.ToTemplate).Class(typeof(ToTemplate)).Column("ID_0650_TOTEMPLATE").Fetch.Select();
            References(x => x.Institution).Class(typeof(Dalnetix.Common.Domain.Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
            // BillToInstitution uses its own column next to ID_0012_INSTITUTION, so one order can
            // name two different Institution rows.
            References(x => x.BillToInstitution).Class(typeof(Dalnetix.Common.Domain.Institution)).Column("ID_0012_INSTITUTION_BILL_TO").Fetch.Select();
            // State, MotivationType, DeliveryStatus, Channel, PaymentType and Platform all
            // reference DramerexType, each through its own ID_0023_ column, so they are separate
            // values of the same type.
            References(x => x.State).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            References(x => x.Distributor).Class(typeof(Dalnetix.Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
            References(x => x.Owner).Class(typeof(Dalnetix.Common.Domain.User)).Column("ID_0090_OWNER").Fetch.Select();
            References(x => x.WarehouseTransaction).Class(typeof(Dalnetix.Warehouse.Dao.Contract.Domain.WarehouseTransaction)).Column("ID_3710_WHTRANSACTION").Fetch.Select();
            References(x => x.Warehouse).Class(typeof(Dalnetix.Warehouse.Dao.Contract.Domain.Warehouse)).Column("ID_3700_WAREHOUSE").Fetch.Select();
            // SecondDistributor reads ID_5010_DISTRIBUTOR_2, so it can point to a different
            // Distributor than the one above.
            References(x => x.SecondDistributor).Class(typeof(Dalnetix.Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR_2").Fetch.Select();
            // ParentOrder points back to ToInstance itself through ID_0651_PARENT, so one order
            // can reference another row of the same table.
            References(x => x.ParentOrder).Class(typeof(ToInstance)).Column("ID_0651_PARENT").Fetch.Select();
            References(x => x.MotivationType).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_MOTIVATION").Fetch.Select();
            #endregion

            #region Set
            // Inverse means NHibernate does not write ID_0651_TOINSTANCE when this collection
            // changes; the key is written from the child's own mapping. AsBag maps it as an
            // unordered collection that allows duplicates.
            HasMany(x => x.Values).KeyColumn("ID_0651_TOINSTANCE").Inverse().Fetch.Select().AsBag();
            // This key column is the one ToInstanceStateMapping maps as its ToInstance reference,
            // which is the side that writes it.
            HasMany(x => x.InstanceStates).KeyColumn("ID_0651_TOINSTANCE").Inverse().Fetch.Select().AsBag();
            References(x => x.DeliveryStatus).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_DELIVERYSTATUS").Fetch.Select();
            References(x => x.Channel).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_CHANNEL").Fetch.Select();
            References(x => x.PaymentType).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_PAYMENTTYPE").Fetch.Select();
            References(x => x.Platform).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_PLATFORM").Fetch.Select();
            #endregion
        }
    }
}
