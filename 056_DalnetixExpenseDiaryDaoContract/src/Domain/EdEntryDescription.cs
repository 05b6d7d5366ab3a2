using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntryDescription : BaseObject
    {
        public EdEntryDescription()
        {
            BeTypeNumber = 3006;
        }

        /// <summary>
        /// The entry type is held as a bare Guid and not as a DramerexType reference, so nothing in the
        /// type system checks that it matches.
        /// </summary>
        public virtual Guid EntryType { get; set; }
        public virtual string Description { get; set; }
        /// <summary>
        /// Sorder is the sort order within one entry type.
        /// </summary>
        public virtual int Sorder { get; set; }
    }
}
