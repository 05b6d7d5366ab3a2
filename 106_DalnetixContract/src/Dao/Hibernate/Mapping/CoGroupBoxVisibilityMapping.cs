/*
 * Maps CoGroupBoxVisibility, which places a group box in a grid cell by row, column and spans and
 * says whether it is editable, for a given state right and CoType.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.StateMachine.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoGroupBoxVisibilityMapping : BaseMap<CoGroupBoxVisibility>
{
    public CoGroupBoxVisibilityMapping()
        : base(3113, Cluster.VersionId_1, true, true)
    {
        Table("`T3113_COGROUPBOXVISIBILITY`");
        Schema("dbo");

        Map(x => x.IsEditable, "ENABLEEDIT_3113");
        Map(x => x.Column, "COLUMN_3113");
        Map(x => x.Row, "ROW_3113");
        Map(x => x.ColumnSpan, "COLUMNSPAN_3113");
        Map(x => x.RowSpan, "ROWSPAN_3113");

        References(x => x.StateRight).Class(typeof(StateRight)).Column("ID_0027_STATERIGHT").Fetch.Select();
        // ID_3112_GROUPBOX must stay the same as the key column given for CoGroupBoxMapping's
        // Visibility collection.
        References(x => x.GroupBox).Class(typeof(CoGroupBox)).Column("ID_3112_GROUPBOX").Fetch.Select();
        References(x => x.CoType).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();
    }
}
