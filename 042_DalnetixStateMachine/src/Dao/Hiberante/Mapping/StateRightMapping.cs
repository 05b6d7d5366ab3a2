/*
 * Maps StateRight to the table T0027_STATERIGHT in schema dbo. Each row links a Role to a
 * DramerexType state through two foreign-key columns, and each reference is loaded with its own
 * select.
 */
using Dalnetix.StateMachine.Domain;

namespace Dalnetix.StateMachine.Dao.Hiberante.Mapping;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

public class StateRightMapping : BaseMap<StateRight>
{
    public StateRightMapping()
        : base(27, Cluster.VersionId_1, true)
    {
        Table("`T0027_STATERIGHT`");
        Schema("dbo");
        References<Role>(x => x.Role)
            .Class(typeof(Role))
            .Column("ID_0096_ROLE")
            .Fetch.Select();
        References<DramerexType>(x => x.State)
            .Class(typeof(DramerexType))
            .Column("ID_0023_STATE")
            .Fetch.Select();
    }
}
