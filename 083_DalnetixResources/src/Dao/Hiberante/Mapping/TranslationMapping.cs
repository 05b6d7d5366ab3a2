/*
 * Maps the Translation entity to the quoted T0040_TRANSLATION table in schema dbo, binding Key,
 * Value and Language to their _0040 columns.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Resources.Domain;

namespace Dalnetix.Resources.Dao.Hiberante.Mapping
{
    public class TranslationMapping : BaseMap<Translation>
    {
        public TranslationMapping()
            : base(40, Cluster.VersionId_1, true, true)
        {
            Table("`T0040_TRANSLATION`");
            Schema("dbo");

            Map(x => x.Key, "KEY_0040");
            Map(x => x.Value, "VALUE_0040");
            Map(x => x.Language, "LANGUAGE_0040");

        }
    }
}
