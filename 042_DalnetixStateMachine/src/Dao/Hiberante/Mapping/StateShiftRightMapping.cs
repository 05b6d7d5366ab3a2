/*
 * Maps StateShiftRight to the table T0026_STATESHIFTRIGHT in schema dbo as a link row between a
 * Role and a StateShift. Both references are loaded with separate selects rather than joins.
 */
namespace Dalnetix.StateMachine.Dao.Hiberante.Mapping;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.StateMachine.Domain;
using Dalnetix.Common.Domain;

public class StateShiftRightMapping : BaseMap<StateShiftRight>
{
    public StateShiftRightMapping()
        : base(26, Cluster.VersionId_1, true)
    {
        Table("`T0026_STATESHIFTRIGHT`");
        Schema("dbo");
        References<Role>(x => x.Role)
            .Class(typeof(Role))
            .Column("ID_0096_ROLE")
            .Fetch.Select();
        References<StateShift>(x => x.StateShift)
            .Class(typeof(StateShift))
            .Column("ID_0025_STATESHIFT")
            .Fetch.Select();
    }
}
