/*
 * Binding list that tracks item state: added items are marked New, removing a New item drops it,
 * and removing any other item only marks it Deleted while it stays in the list.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	public class VOBindingList<TVO> : BindingList<TVO> where TVO : IStateVO
	{
		public VOBindingList()
			: base()
		{ }

		public VOBindingList(IList<TVO> list)
			: base(list)
		{ }

		#region Overrides
		protected override void InsertItem(int index, TVO item)
		{
			// Adding an item already in the list inserts no duplicate; if it was Deleted it goes
			// back to Default.
			if (Contains(item))
			{
				if (item.State == State.Deleted)
					item.State = State.Default;
				return;
			}
			item.State = State.New;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			TVO item = this[index];
			if (item.State == State.New)
			{
				base.RemoveItem(index);
				return;
			}
			item = this[index];
			item.State = State.Deleted;
		}

		/// <summary>
		/// Same rule as InsertItem; when the item is already in the list, the slot at index is left
		/// unchanged.
		/// </summary>
		protected override void SetItem(int index, TVO item)
		{
			if (Contains(item))
			{
				if (item.State == State.Deleted)
					item.State = State.Default;
				return;
			}
			item.State = State.New;
			base.SetItem(index, item);
		}
		#endregion
	}
}
