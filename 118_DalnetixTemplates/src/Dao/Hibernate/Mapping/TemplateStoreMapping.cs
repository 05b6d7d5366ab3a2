/*
 * Maps TemplateStore to table T0150_PRINTTEMPLATE with its bytes, name, extension, compression
 * flag and a type reference to DramerexType.
 */
using System;
using System.Linq;
using Dalnetix.Templates.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Templates.Dao.Hibernate.Mapping
{
    public class TemplateStoreMapping : Dalnetix.Core.Dao.Hibernate.BaseMap<TemplateStore>
    {
        public TemplateStoreMapping()
            : base(150, Dalnetix.Core.Dao.Hibernate.Cluster.VersionId_1, true, true)
        {
            Table("`T0150_PRINTTEMPLATE`");
            Schema("dbo");
            Map(x => x.Data, "DATA_0150");
            Map(x => x.Name, "NAME_0150");
            Map(x => x.Extension, "EXTENSION_0150");
            Map(x => x.Compressed, "COMPRESSED_0150");
            References(x => x.Type)
             .Class(typeof(DramerexType))
             .Column("ID_0023_PRINTTEMPLATETYPE")
             .Fetch.Select();
            // Inverse: the key column is written from each PrintTemplateRole's PrintTemplate
            // reference, not from this unordered bag, which loads by separate select.
            HasMany(x => x.PrintTemplateRoles)
            .KeyColumn("ID_0150_PRINTTEMPLATE")
            .Inverse()
            .Fetch.Select()
            .AsBag();
        }
    }
}
