/*
 * Maps the StateShift entity to the quoted T0025_STATESHIFT table in the dbo schema and passes the
 * StateShift object-type number to the base map. Six scalar properties map to their own columns.
 * StateFrom and StateTo each reference a DramerexType row through a separate foreign-key column
 * and load it with a separate select.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.StateMachine.Domain;

namespace Dalnetix.StateMachine.Dao.Hibernate.Mapping
{

    public class StateShiftMapping : BaseMap<StateShift>
    {
        public StateShiftMapping()
            : base((int)StateMachine.Enums.ObjectTypeEnum.StateShift)
        {
            Table("`T0025_STATESHIFT`");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0025");
            Map(x => x.Key).Column("KEY_0025");
            Map(x => x.IconName).Column("ICONNAME_0025");
            Map(x => x.Sorder).Column("SORDER_0025");
            Map(x => x.ShiftActionKey).Column("SHIFT_ACTION_KEY_0025");
            Map(x => x.PreConditionKey).Column("PRECONDITION_KEY_0025");
            References<Dalnetix.Common.Domain.DramerexType>(x => x.StateFrom).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_STATEFROM").Fetch.Select();
            References<Dalnetix.Common.Domain.DramerexType>(x => x.StateTo).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_STATETO").Fetch.Select();
            // The rights are a bag in T0026_STATESHIFTRIGHT, keyed by the shift id. Cascade.All
            // saves and deletes them together with their shift.
            HasManyActive(x => x.StateShiftsRight)
                .AsBag()
                .Fetch.Select()
                .Cascade.All()
                .KeyColumn("ID_0025_STATESHIFT")
                .Table("`T0026_STATESHIFTRIGHT`");

        }
    }
}
