/*
 * Binds EventExpenseTargetVO to its data object through the shared base, with only the two
 * standard constructors.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.EventManagement;

namespace dalnetix.Core.Objects.EventManagement
{
    public class EventExpenseTargetBO : welvolor.dalnetix.Core.Objects.BaseBO<EventExpenseTargetVO, dalnetix.Data.Sql.EventManagement.EventExpenseTargetDO>
    {
        public EventExpenseTargetBO() : base() { }
        public EventExpenseTargetBO(EventExpenseTargetVO values) : base(values) { }
    }
}
