/*
 * Maps the update request domain object to the T0500_UPDATEREQUEST table in the dbo schema,
 * binding each property to one column. Both dates go through a UTC custom type, the two enum
 * fields through a string enum type, and the request type is a nullable many-to-one loaded by its
 * own query.
 */
using System;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;


namespace Dalnetix.UpdateRequest.Dao.Hibernate.Mapping
{
    /// <summary>
    /// Mapping for the <see cref="Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest"/> domain object.
    /// </summary>
    public class UpdateRequestMapping : BaseMap<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>
    {
        /// <summary>
        /// Constructor. Constructs a new instance of <see
        /// cref="UpdateRequestMapping"/> class.
        /// </summary>
        public UpdateRequestMapping()
            : base(500, Cluster.VersionId_1, true, true)
        {
            // The backticks make NHibernate quote the table name in the SQL it generates.
            Table("`T0500_UPDATEREQUEST`");
            Schema("dbo");

            Map(x => x.DateClosed, "DATECLOSED_0500")
               .CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.DateCreated, "DATECREATED_0500")
                .CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Closed, "CLOSED_0500");
            // StringClob with the NTEXT SQL type stores Data as large text instead of a
            // length-limited string column.
            Map(x => x.Data, "DATA_0500").CustomType("StringClob").CustomSqlType("NTEXT");
            Map(x => x.Note, "NOTE_0500");
            Map(x => x.OpNote, "OPNOTE_0500");
            Map(x => x.ServerTime, "SERVERTIME_0500");
            Map(x => x.Owner, "ID_0090_OWNER");

            // This is a many-to-one to DramerexType through ID_0023_UPDREQTYPE. Nullable lets a
            // request have no type, and Fetch.Select loads the type with a separate SELECT rather
            // than a join.
            References(x => x.UpdReqType)
                .Class(typeof(Dalnetix.Common.Domain.DramerexType))
                .Nullable()
                .Column("ID_0023_UPDREQTYPE")
                .Fetch.Select();
            // Both enums are persisted through DescribedEnumStringType, each closed over its own
            // enum type.
            Map(x => x.ReqActKey, "REQACTIONKEY_0500")
               .CustomType<DescribedEnumStringType<Dalnetix.UpdateRequest.Service.Contract.Dto.ReqActKey>>();
            Map(x => x.ReqStatus, "STATUS_0500")
               .CustomType<DescribedEnumStringType<Dalnetix.UpdateRequest.Service.Contract.Dto.ReqStatus>>();
            // RefBe and RefBeType are plain mapped values, not references, so no related entity is
            // loaded for them.
            Map(x => x.RefBe, "ID_0001_REFBE");
            Map(x => x.RefBeType, "ID_0002_REFBE");
        }
    }
}
