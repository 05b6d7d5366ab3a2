using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// A former value of a user profile value, kept with the same bindings as the value itself.
    /// </summary>
    public class UserProfileValueHistoryVO : BaseVO
    {
        public UserProfileValueVO UPValue { get; set; }
        public UserProfileItemVO UPItem { get; set; }
        public UserVO Owner { get; set; }
        public string Value { get; set; }
        public string Note { get; set; }
        public UserProfileValueBinaryDataVO Data { get; set; }
        public PeriodVO Period { get; set; }
        public ProductVO Product { get; set; }
        public Guid? CarId { get; set; }
        public Guid? EventId { get; set; }
        public Guid? EventAttendeeId { get; set; }
        public Guid? EDEntryId { get; set; }
        public Guid? G2NDiscountId { get; set; }
        public Guid? ActivityId { get; set; }
        public Guid? ReportId { get; set; }

        public UserProfileValueHistoryVO() : base() { }
        public UserProfileValueHistoryVO(Guid pId) : base(pId) { }
    }
}
