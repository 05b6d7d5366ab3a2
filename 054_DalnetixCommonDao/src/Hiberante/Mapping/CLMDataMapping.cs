/*
 * Maps CLMData to T0352_CLMPRESENTATIONDATA, which stores a value and a run for one activity
 * against one CLMDataDefinition.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CLMDataMapping : BaseMap<CLMData>
    {
        public CLMDataMapping() : base(352, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0352_CLMPRESENTATIONDATA`");
            this.Schema("dbo");
            _ = this.Map(x => x.Value).Column("VALUE_0352");
            _ = this.Map(x => x.Run).Column("RUN_0352");
            // Both references are many-to-one, and each is loaded by a separate select when it is
            // used.
            _ = this.References(x => x.Activity).Class(typeof(Activity)).Column("ID_0200_ACTIVITY").Fetch.Select();
            _ = this.References(x => x.Definition).Class(typeof(CLMDataDefinition)).Column("ID_0351_CLMDATADEFINITION").Fetch.Select();

        }
    }
}
