/*
 * Serializable row describing one recorded change: the table and the kind of change as numeric
 * codes, the column and product name involved, the old and new values as strings, and when and
 * under which user name the change happened.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToChangeLog : BaseObject
    {
        public ToChangeLog()
        {
            // Takes the type number from the BeTypes.ChangeLog enum value instead of a literal.
            BeTypeNumber = (int)BeTypes.ChangeLog;
        }

        public ToChangeLog(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// 440 - Vrátený tovar, 441 - Akcia.
        /// </summary>
        public virtual int Table { get; set; }

        /// <summary>
        /// 340 - vkladanie, 341 - Previazanie, 342 - odpojenie, 360 - editácia.
        /// </summary>
        public virtual int ChangeType { get; set; }

        public virtual string ColumnName { get; set; }

        public virtual string ProductName { get; set; }

        public virtual string OldValue { get; set; }

        public virtual string NewValue { get; set; }

        public virtual DateTime Changed { get; set; }

        public virtual string UserName { get; set; }
    }
}
