/*
 * Value object pairing a RoleVO with an ActivityTypeVO, plus a Default flag and an integer Sorder,
 * each kept in a private backing field behind a plain get and set.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ActivityTypeRoleVO : BaseVO
    {
        private RoleVO _Role;
        public RoleVO Role
        {
            get { return _Role; }
            set { _Role = value; }
        }

        private ActivityTypeVO _ActivityType;
        public ActivityTypeVO ActivityType
        {
            get { return _ActivityType; }
            set { _ActivityType = value; }
        }

        private bool _Default;
        public bool Default
        {
            get { return _Default; }
            set { _Default = value; }
        }

        /// <summary>
        /// Sorder is stored as given; nothing here checks its range or that it is unique.
        /// </summary>
        private int _Sorder;
        public int Sorder
        {
            get { return _Sorder; }
            set { _Sorder = value; }
        }
    }
}
