/*
 * Maps WarehouseTransaction to table T3710_WHTRANSACTION: dates, status and receipt flags, a
 * required operation, an optional source warehouse, and two child collections, items and targets,
 * both keyed back through ID_3710_WHTRANSACTION.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class WarehouseTransactionMapping : BaseMap<WarehouseTransaction>
    {
        public WarehouseTransactionMapping()
            : base(3710u, Cluster.VersionId_1, true, true)
        {
            Table("`T3710_WHTRANSACTION`");
            Schema("dbo");

            Map(x => x.CreateDate, "CREATEDATE_3710").CustomType(typeof(UtcDateTimeTypeWithConversion));
            Map(x => x.MultipletransId, "MULTIPLETRANSID_3710");
            // Status is stored through DescribedEnumStringType over TransactionStatus rather than
            // the default enum mapping.
            Map(x => x.Status, "STATUS_3710").CustomType(typeof(DescribedEnumStringType<TransactionStatus>));
            Map(x => x.StatusDate, "STATUSDATE_3710");
            Map(x => x.TransferDate, "TRANSFERDATE_3710").CustomType(typeof(UtcDateTimeTypeWithConversion));
            Map(x => x.TrnNo, "TRNNO_3710");
            Map(x => x.ReceiptConfirmed1, "RECEIPTCONFIRMED1_3710");
            Map(x => x.ReceiptConfirmed2, "RECEIPTCONFIRMED2_3710");
            Map(x => x.Description, "DESC_3710");

            // Unlike the operation link below, this reference is not marked Not.Nullable, so a
            // transaction may have no source warehouse.
            References(x => x.SourceWarehouse).Class(typeof(Warehouse.Dao.Contract.Domain.Warehouse)).Column("ID_3700_SRCWAREHOUSE").Fetch.Select();
            References(x => x.Operation).Class(typeof(WarehouseOperation)).Not.Nullable().Column("ID_3730_WHOPERATION").Fetch.Select();
            // Inverse leaves the foreign key to the child side: an item's own WarehouseTransaction
            // reference writes ID_3710_WHTRANSACTION, so it must be set for the link to persist.
            HasMany(x => x.Items).KeyColumn("ID_3710_WHTRANSACTION").Inverse().Fetch.Select().AsBag();
            HasMany(x => x.WarehouseTransactionTargets).KeyColumn("ID_3710_WHTRANSACTION").Inverse().Fetch.Select().AsBag();
        }
    }
}
