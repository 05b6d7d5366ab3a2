/*
 * Holds one activity instance: owner, type, spec, geo unit, several dates, notes, closing state
 * and links to business entities. The referenced and related entities are stored as separate id
 * properties. Read-only synchronized properties pick the first non-empty id from them and a
 * numeric code that goes with it. Completed and Closed expose the boolean state as the integers 0
 * or 1. Clone copies the stored fields, and the derived values follow from them.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    [SynchronizationId("Id")]
    [EntityLocalizableKey("Activity Instance")]
    [Serializable]
    public class ActivityInstanceVO : BEVO
    {
        public ActivityInstanceVO()
        {
            this.Id = Guid.NewGuid();
        }

        public ActivityInstanceVO(Guid pId)
        {
            this.Id = pId;
        }

        [Synchronization]
        public Guid OwnerId { get; set; }

        /// <summary>
        /// The first non-empty Id wins, in the order person, institution, user. The result is
        /// Guid.Empty if none is set.
        /// </summary>
        [Synchronization]
        public Guid RefBEId => this.RefBEPersonId != Guid.Empty ? this.RefBEPersonId : this.RefBEInstId != Guid.Empty ? this.RefBEInstId : (this.RefBEUserId != Guid.Empty ? this.RefBEUserId : Guid.Empty);

        /// <summary>
        /// Returns the code paired with the id that RefBEId picks, checking in the same order. With
        /// a person id set the result is 10, even if an institution id is also set. A user id alone
        /// gives 90, and no id gives null.
        /// </summary>
        [Synchronization]
        public int? RefBENo
        {
            get
            {
                if (this.RefBEPersonId != Guid.Empty)
                {
                    return 10;
                }

                if (this.RefBEInstId != Guid.Empty)
                {
                    return 12;
                }

                if (this.RefBEUserId != Guid.Empty)
                {
                    return 90;
                }

                return null;
            }
        }

        /// <summary>
        /// Has no synchronization attribute of its own; its value reaches synchronization through
        /// RefBEId and RefBENo.
        /// </summary>
        public Guid RefBEUserId { get; set; }

        public Guid RefBEInstId { get; set; }

        public Guid RefBEPersonId { get; set; }

        /// <summary>
        /// The workplace id wins over the address id; the result is Guid.Empty when neither is set.
        /// </summary>
        [Synchronization]
        public Guid RelBe1Id => this.RelBEWorkplaceId != Guid.Empty ? this.RelBEWorkplaceId : (this.RelBEAddressId != Guid.Empty ? this.RelBEAddressId : Guid.Empty);

        public Guid RelBEWorkplaceId { get; set; }

        public Guid RelBEAddressId { get; set; }

        /// <summary>
        /// Unlike the first related entity, the second is stored directly, together with its code
        /// RelBe2No.
        /// </summary>
        [Synchronization]
        public Guid RelBe2Id { get; set; }

        /// <summary>
        /// Code for the id that RelBe1Id picks: 17 with a workplace id, otherwise 11 with an
        /// address id, otherwise null.
        /// </summary>
        [Synchronization]
        public int? RelBe1No => this.RelBEWorkplaceId != Guid.Empty ? 17 : this.RelBEAddressId != Guid.Empty ? 11 : null;

        [Synchronization]
        public int? RelBe2No { get; set; }

        [Synchronization]
        public Guid TypeId { get; set; }

        [Synchronization]
        public Guid SpecId { get; set; }

        [Synchronization]
        public Guid GeoUnitId { get; set; }

        [Synchronization]
        public Guid ScheduleDayId { get; set; }

        [Synchronization]
        public DateTime From { get; set; }

        [Synchronization]
        public DateTime To { get; set; }

        [Synchronization]
        public DateTime Start { get; set; }

        [Synchronization]
        public DateTime End { get; set; }

        [Synchronization]
        public string Range { get; set; }

        [Synchronization]
        public string Note { get; set; }

        [Synchronization]
        public string PlanNote { get; set; }

        /// <summary>
        /// Integer view of IsComplete. It reads 1 or 0. Writing any positive value sets it true,
        /// and zero or a negative value sets it false, so writing 5 and then reading gives 1.
        /// </summary>
        [Synchronization]
        public int Completed
        {
            get => this.IsComplete ? 1 : 0;
            set => this.IsComplete = (value > 0);
        }

        public bool IsComplete { get; set; }

        /// <summary>
        /// Same integer mapping as Completed, applied to IsClosed.
        /// </summary>
        [Synchronization]
        public int Closed
        {
            get => this.IsClosed ? 1 : 0;
            set => this.IsClosed = (value > 0);
        }

        public bool IsClosed { get; set; }

        [Synchronization]
        public Guid PlanActivityId { get; set; }

        [Synchronization]
        public DateTime DateClosed { get; set; }

        [Synchronization]
        public string ActRepStatus { get; set; }

        /// <summary>
        /// Copies the stored ids rather than the derived RefBE and RelBe1 values, which the copy
        /// recomputes. Completed and Closed round-trip through their integer form. Without pCloneId
        /// the copy keeps its constructor's new Guid.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            var c = new ActivityInstanceVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.OwnerId = this.OwnerId;
            c.RefBEUserId = this.RefBEUserId;
            c.RefBEInstId = this.RefBEInstId;
            c.RefBEPersonId = this.RefBEPersonId;
            c.RelBEWorkplaceId = this.RelBEWorkplaceId;
            c.RelBEAddressId = this.RelBEAddressId;
            c.RelBe2Id = this.RelBe2Id;
            c.RelBe2No = this.RelBe2No;
            c.TypeId = this.TypeId;
            c.SpecId = this.SpecId;
            c.GeoUnitId = this.GeoUnitId;
            c.ScheduleDayId = this.ScheduleDayId;
            c.From = this.From;
            c.To = this.To;
            c.Start = this.Start;
            c.End = this.End;
            c.Range = this.Range;
            c.Note = this.Note;
            c.PlanNote = this.PlanNote;
            c.Completed = this.Completed;
            c.DateClosed = this.DateClosed;
            c.PlanActivityId = this.PlanActivityId;
            c.Closed = this.Closed;
            c.ActRepStatus = this.ActRepStatus;

            return c;
        }
    }
}
