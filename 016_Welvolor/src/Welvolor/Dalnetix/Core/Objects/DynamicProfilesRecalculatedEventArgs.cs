/*
 * Holds a table of recalculated profile rows and turns it into ItemValue objects only when
 * ChangedProfiles is first read.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
	public class DynamicProfilesRecalculatedEventArgs : EventArgs
	{
		private List<DynFldItemVO.ItemValue> _changedProfiles;

		/// <summary>
		/// The first get builds the list and caches it, and later gets return that same list, so
		/// changes made to the table afterwards are not seen.
		/// </summary>
		public List<DynFldItemVO.ItemValue> ChangedProfiles
		{
			get
			{
				if (_changedProfiles == null)
				{
					PopulateChanges();
				}
				return _changedProfiles;
			}
			private set { _changedProfiles = value; }
		}

		private readonly DataTable _tableOfChanges;

		#region Private methods
		/// <summary>
		/// A null table yields an empty but non-null list, so it is not rebuilt. Each row is filled
		/// in by DynFldItemDO.populateVO.
		/// </summary>
		private void PopulateChanges()
		{
			_changedProfiles = new List<DynFldItemVO.ItemValue>();
			if (_tableOfChanges == null)
			{
				return;
			}
			foreach (var row in _tableOfChanges.Rows)
			{
				var val = new DynFldItemVO.ItemValue();
				DynFldItemDO.Instance.populateVO(val, (DataRow)row);
				_changedProfiles.Add(val);
			}
		}
		#endregion

		public DynamicProfilesRecalculatedEventArgs(DataTable tableOfChanges)
		{
			_tableOfChanges = tableOfChanges;
		}
	}
}
