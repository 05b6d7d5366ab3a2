/*
 * Maps LocalBinaryData to dbo.T0006_BINARYDATA, storing the bytes along with a name, a type, an
 * extension and a description.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class LocalBinaryDataMapping : BaseMap<LocalBinaryData>
    {
        public LocalBinaryDataMapping() : base(6, Cluster.VersionId_2, true, true)
        {
            Table("`T0006_BINARYDATA`");
            Schema("dbo");
            // Assigned means NHibernate never generates the key, so the caller sets Id before
            // saving; the key column here is ID_0006.
            Id(x => x.Id, "ID_0006").GeneratedBy.Assigned();
            // Length(int.MaxValue) sizes the column for large payloads rather than for a
            // default-sized value.
            Map(x => x.Data, "BINARYDATA_0006").Length(int.MaxValue);
            Map(x => x.Name, "NAME_0006");
            // Type maps to a 0023 column as a plain value, not as a DramerexType reference.
            Map(x => x.Type, "ID_0023_FILETYPE");
            Map(x => x.Extension, "EXTENSION_0006");
            Map(x => x.Description, "DESCRIPTION_0006");
        }
    }
}
