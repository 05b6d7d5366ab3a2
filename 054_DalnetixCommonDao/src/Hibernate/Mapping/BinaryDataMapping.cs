/*
 * Maps stored binary content with a plain ClassMap instead of BaseMap. It declares an assigned id,
 * lazy loading, UTC timestamp conversion and two values the database computes from the stored
 * bytes.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using System;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{


public class BinaryDataMapping : FluentNHibernate.Mapping.ClassMap<BinaryData>
    {
        public BinaryDataMapping()
        {
            Table("`T9140_BINARYDATA`");
            Schema("dbo");

            LazyLoad();

            // Assigned ids mean the caller must set Id before saving; NHibernate generates none.
            Id(x => x.Id, "ID_9140").GeneratedBy.Assigned();

            // Int32.MaxValue length lets the column hold large blobs, and LazyLoad keeps the bytes
            // out of the query until the property is read.
            Map(x => x.CompressedData, "COMPRESSEDDATA_9140").Length(Int32.MaxValue).LazyLoad();
            Map(x => x.FileName, "FILENAME_9140");
            Map(x => x.Adddate, "ADDDATE_9140").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Changedate, "CHANGEDATE_9140").CustomType<UtcDateTimeTypeWithConversion>();

            // Crc and FileSize are formulas evaluated by SQL Server over COMPRESSEDDATA_9140.
            // Convert style 2 renders the hash as 32 hex characters without a 0x prefix, and
            // ReadOnly keeps both out of writes.
            Map(x => x.Crc).ReadOnly().LazyLoad().Formula("convert(char(32), master.sys.fn_repl_hash_binary(COMPRESSEDDATA_9140), 2)");
            Map(x => x.FileSize).ReadOnly().LazyLoad().Formula("len(COMPRESSEDDATA_9140)");
            Map(x => x.ExternalUrl, "EXTERNALURL_9140");
        }
    }




}
