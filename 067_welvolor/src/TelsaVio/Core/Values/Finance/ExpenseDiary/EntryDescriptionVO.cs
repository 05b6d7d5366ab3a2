/*
 * Holds one predefined entry description with its position in a list, its entry type and an
 * optional expense type detail. A nested comparer orders descriptions by that position.
 */
using System;
using System.Collections.Generic;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class EntryDescriptionVO: BaseVO
    {
        private int _sorder;
        private String _description = "";
        private EntryTypeVO _entryType;

        #region Helper classes
        /// <summary>
        /// Sorts ascending by SortOrder. Equal orders compare as 0, and List.Sort is not stable, so
        /// their relative order is not kept. A null argument throws NullReferenceException.
        /// </summary>
        public class EntryDescriptionSortComparer : IComparer<EntryDescriptionVO>
        {
            public int Compare(EntryDescriptionVO o1, EntryDescriptionVO o2)
            {
                return o1.SortOrder.CompareTo(o2.SortOrder);
            }
        }
        #endregion
        #region Constructors and Initialization

        public EntryDescriptionVO()
        {
        }

        public EntryDescriptionVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public int SortOrder
        {
            get { return _sorder; }
            set { _sorder = value; }
        }

        public EntryTypeVO EntryType
        {
            get { return _entryType; }
            set { _entryType = value; }
        }

        public ExpenseTypeDetailVO Detail { get; set; }
    }
}
