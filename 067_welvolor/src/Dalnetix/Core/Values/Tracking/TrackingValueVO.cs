/*
 * Holds one named field and its string value for a tracking entry, together with an order value,
 * and can copy itself through Clone.
 */
using TelsaVio.Core.Values;
using System;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    public class TrackingValueVO : BaseVO
    {
        public override string SyncName
        {
            get { return "TrackingValue"; }
        }

        public TrackingValueVO()
        {
            Id = Guid.Empty;
        }

        public TrackingValueVO(Guid pId)
        {
            Id = pId;
        }

        #region Properties

        public TrackingEntryVO Entry { get; set; }

        public string Field { get; set; }

        public string Value { get; set; }

        public int Sorder { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds a copy with the same Id, runs the inherited Clone overload on it, then copies
        /// Field, Value and Sorder. Entry is replaced by a new TrackingEntryVO made from the
        /// original's Id, so the copy does not share the Entry object; a null Entry stays null.
        /// </summary>
        public TrackingValueVO Clone()
        {
            TrackingValueVO result = new TrackingValueVO(Id);
            Clone(result);
            result.Field = Field;
            result.Value = Value;
            result.Sorder = Sorder;
            result.Entry = Entry != null ? new TrackingEntryVO(Entry.Id) : null;
            return result;
        }

        #endregion Methods
    }
}
