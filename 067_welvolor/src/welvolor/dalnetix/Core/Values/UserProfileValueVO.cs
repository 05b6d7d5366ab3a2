using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// The value of one user profile item for its owner, optionally bound to a car, a period, an
    /// event or attendee, a product, an expense diary entry, a gross-to-net discount, an activity
    /// detail or a report. Changes of the value and note mark it dirty while MonitorDirty is on.
    /// </summary>
    public class UserProfileValueVO : BaseVO
    {
        private string _value;
        private string _note;

        public UserProfileItemVO UPItem { get; set; }
        public UserProfileGroupVO UPGroup { get; set; }
        public UserVO Owner { get; set; }

        public string Value
        {
            get { return _value; }
            set { UpdateDirty(_value, value); _value = value; }
        }

        public string Note
        {
            get { return _note; }
            set { UpdateDirty(_note, value); _note = value; }
        }

        public UserProfileValueBinaryDataVO Data { get; set; }
        public PeriodVO Period { get; set; }
        public ProductVO Product { get; set; }
        public Guid? CarId { get; set; }
        public Guid? EventId { get; set; }
        public Guid? EventAttendeeId { get; set; }
        public Guid? EDEntryId { get; set; }
        public Guid? G2NDiscountId { get; set; }
        public Guid? ActivityDetailId { get; set; }
        public Guid? ReportId { get; set; }

        /// <summary>
        /// Set when a new file was picked for a binary item, so its data is uploaded on save.
        /// </summary>
        public bool DataChanged { get; set; }

        /// <summary>
        /// Marks a value its owner is to delete on the next save instead of storing it.
        /// </summary>
        public bool IsForDelete { get; set; }

        /// <summary>
        /// The value as a person reads it: checklist choices joined by commas, the file name of a
        /// binary item, otherwise the stored value.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                var value = Value ?? "";
                switch (UPItem?.Type?.TypeKey)
                {
                    case "CHECKLIST":
                        return string.Join(", ", value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
                    case "BINARY":
                        return System.IO.Path.GetFileName(value);
                    default:
                        return value;
                }
            }
        }

        public UserProfileValueVO() : base() { }
        public UserProfileValueVO(Guid pId) : base(pId) { }

        /// <summary>
        /// Copy of the value; with pNewId it gets a new id, so it can be saved beside the
        /// original. The profile item is an id-only object, so loading it does not touch the
        /// original's item.
        /// </summary>
        public UserProfileValueVO Clone(bool pNewId)
        {
            UserProfileValueVO vo = new UserProfileValueVO();
            Clone(vo);
            if (pNewId)
            {
                vo.Id = Guid.NewGuid();
            }
            vo.UPItem = UPItem == null ? null : new UserProfileItemVO(UPItem.Id) { Type = UPItem.Type };
            vo.UPGroup = UPGroup;
            vo.Owner = Owner;
            vo.Value = Value;
            vo.Note = Note;
            vo.Data = Data;
            vo.Period = Period;
            vo.Product = Product;
            vo.CarId = CarId;
            vo.EventId = EventId;
            vo.EventAttendeeId = EventAttendeeId;
            vo.EDEntryId = EDEntryId;
            vo.G2NDiscountId = G2NDiscountId;
            vo.ActivityDetailId = ActivityDetailId;
            vo.ReportId = ReportId;
            return vo;
        }
    }
}
