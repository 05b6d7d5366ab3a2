/*
 * Maps CharGroup to T0197_CHARGROUP, a named set of characters with a flag saying whether the
 * characters are treated as a regex. This is the only map here that passes false as the base map's
 * first flag.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CharGroupMapping : BaseMap<CharGroup>
    {

        public CharGroupMapping() : base(197, Cluster.VersionId_1, false, true)
        {
            this.Table("`T0197_CHARGROUP`");
            this.Schema("dbo");

            _ = this.Map(x => x.Name).Column("NAME_0197");
            _ = this.Map(x => x.Description).Column("DESC_0197");
            _ = this.Map(x => x.Characters).Column("CHARS_0197");
            _ = this.Map(x => x.IsRegex).Column("ISREGEX_0197");
        }
    }
}
