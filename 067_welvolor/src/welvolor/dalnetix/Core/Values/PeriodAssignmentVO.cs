/*
 * Links a period, an organisational unit and an assignment type into one record. The period and
 * unit start as new empty objects, while the type starts null.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class PeriodAssignmentVO : BaseVO
    {
        private PeriodVO _period = new PeriodVO();
        private OrgUnitVO _orgUnit = new OrgUnitVO();
        /// <summary>
        /// Has no initializer, so AssignmentType reads null until a caller sets it.
        /// </summary>
        private PeriodAssignmentTypeVO _assignmentType;

        public PeriodAssignmentTypeVO AssignmentType
        {
            get { return _assignmentType; }
            set { _assignmentType = value; }
        }

        public PeriodVO Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public OrgUnitVO OrgUnit
        {
            get { return _orgUnit; }
            set { _orgUnit = value; }
        }
    }
}
