/*
 * Value object for an activity's closing state: the closed and completed flags, the closing date
 * and the changing user's login, all marked with synchronization attributes and keyed on Id. Both
 * Clone overloads produce a copy that carries this instance's Id and ChangeUser along with its own
 * properties.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [Serializable]
    public class Activity2VO : BEVO
    {
        public Activity2VO()
        {
            this.Id = Guid.NewGuid();
        }

        public Activity2VO(Guid pId)
        {
            this.Id = pId;
        }

        [Synchronization]
        public string ChangeUserLogin { get; set; }

        [Synchronization]
        public DateTime? DateClosed { get; set; }

        [Synchronization]
        public bool Closed { get; set; }

        [Synchronization]
        public bool Completed { get; set; }

        /// <summary>
        /// pCloneId is not read here, so the result always carries this instance's Id.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return this.Clone();
        }
        public Activity2VO Clone()
        {
            // The object initializer runs after the constructor, so the Guid the constructor
            // generates is replaced by this Id.
            var c = new Activity2VO
            {
                Id = this.Id,
                ChangeUser = this.ChangeUser,
                ChangeUserLogin = this.ChangeUserLogin,
                DateClosed = this.DateClosed,
                Closed = this.Closed,
                Completed = this.Completed
            };

            return c;
        }
    }
}
