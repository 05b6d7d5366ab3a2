/*
 * Maps CLMDataDefinition to T0351_CLMDATADEFINITION. Each row names one data item by group, frame
 * and question keys, plus action type, key, name, type and presentation version, and it points to
 * its owning CLMPresentation.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CLMDataDefinitionMapping : BaseMap<CLMDataDefinition>
    {
        public CLMDataDefinitionMapping() : base(351, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0351_CLMDATADEFINITION`");
            this.Schema("dbo");
            _ = this.Map(x => x.GroupKey).Column("GROUPKEY_0351");
            _ = this.Map(x => x.FrameKey).Column("FRAMEKEY_0351");
            _ = this.Map(x => x.QuestionKey).Column("QUESTIONKEY_0351");
            _ = this.Map(x => x.ActionType).Column("ACTIONTYPE_0351");
            // The property names differ from the column names here: DataKey, Name and DataType
            // read the ATTRIBUTE* columns, and Version reads PRESENTATIONVERSION_0351.
            _ = this.Map(x => x.DataKey).Column("ATTRIBUTEKEY_0351");
            _ = this.Map(x => x.Name).Column("ATTRIBUTENAME_0351");
            _ = this.Map(x => x.DataType).Column("ATTRIBUTETYPE_0351");
            _ = this.Map(x => x.Version).Column("PRESENTATIONVERSION_0351");
            _ = this.References(x => x.Presentation).Column("ID_0350_CLMPRESENTATION").Fetch.Select().Class(typeof(CLMPresentation));

        }
    }
}
