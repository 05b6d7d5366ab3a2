/*
 * A serializable record of one change: who made it, when, the change type, the column affected,
 * and the old and new values as strings. Clone copies each property into a new instance.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Class <c>HistoryDto</c> represents a history record
    /// </summary>
    [Serializable]
    public class HistoryDto : ICloneable
    {
        #region ENUM
        /// <summary>
        /// Record act type
        /// </summary>
        public enum ChngType
        {
            /// <summary>
            /// Members are numbered 0 to 4 in declared order, so Merge is 4. Inserting a member
            /// anywhere but the end renumbers the later ones, which matters wherever the numeric
            /// value is stored.
            /// </summary>
            Insert,
            Update,
            Delete,
            Unknown,
            Merge
        }
        #endregion ENUM

        #region DEFAULT
        public virtual Guid Id { get; set; }

        public virtual String ChangeUser { get; set; }

        public virtual DateTime ChangeDate { get; set; }

        public virtual ChngType ChangeType { get; set; }

        public virtual String ColumnName { get; set; }

        public virtual String ValueOld { get; set; }
        public virtual String ValueNew { get; set; }

        public HistoryDto() { }
        #endregion

        #region OVERRIDE
        /// <summary>
        /// Copies every property into a new HistoryDto. The strings are shared, which cannot leak
        /// changes because strings are immutable. The result is typed object and must be cast back.
        /// </summary>
        public object Clone()
        {
            return new HistoryDto()
            {
                Id = this.Id,
                ChangeUser = this.ChangeUser,
                ChangeDate = this.ChangeDate,
                ChangeType = this.ChangeType,
                ColumnName = this.ColumnName,
                ValueOld = this.ValueOld,
                ValueNew = this.ValueNew,
            };
        }
        #endregion
    }
}
