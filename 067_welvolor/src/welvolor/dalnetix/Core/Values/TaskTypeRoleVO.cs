/*
 * Pairs a role with a TaskVO stored under the name TaskType. Both start null, and there is no Guid
 * constructor.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class TaskTypeRoleVO: BaseVO
    {
        private RoleVO _Role;

        private TaskVO _TaskType;

        public RoleVO Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        public TaskVO TaskType
        {
            get { return _TaskType; }
            set { _TaskType = value; }
        }

    }
}
