/*
 * Keeps a list of local users unique by Id and tags each newly added entry with State.New. Adding
 * an item whose Id is already present leaves the list unchanged. In that case the only effect is
 * that a Deleted match is turned back to Default.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    public class LocalUserVOBindingList : VOBindingList<LocalUserVO>
    {
        public LocalUserVOBindingList() : base() { }
        public LocalUserVOBindingList(IList<LocalUserVO> list) : base(list) { }

        protected override void InsertItem(int index, LocalUserVO item)
        {
            var taxRegimeItem = FindByAssignedEntityId(item);
            if (taxRegimeItem != null)
            {
                if (taxRegimeItem.State == State.Deleted)
                    taxRegimeItem.State = State.Default;
                return;
            }
            item.State = State.New;

            base.InsertItem(index, item);
        }

        /// <summary>
        /// Replacing by index follows the same rule. Putting back an item whose Id is already at
        /// that index leaves the slot unchanged.
        /// </summary>
        protected override void SetItem(int index, LocalUserVO item)
        {
            var taxRegimeItem = FindByAssignedEntityId(item);
            if (taxRegimeItem != null)
            {
                if (taxRegimeItem.State == State.Deleted)
                    taxRegimeItem.State = State.Default;
                return;
            }
            item.State = State.New;
            base.SetItem(index, item);
        }

        /// <summary>
        /// A null item throws here when its Id is read.
        /// </summary>
        public LocalUserVO FindByAssignedEntityId(LocalUserVO item)
        {
            return FindByAssignedEntityId(item.Id);
        }

        /// <summary>
        /// Scans the list in order and returns the first entry with that Id, or null if there is
        /// none.
        /// </summary>
        public LocalUserVO FindByAssignedEntityId(Guid id)
        {
            foreach (var tax in this)
            {
                if (tax.Id == id) return tax;
            }
            return null;
        }
    }
}
