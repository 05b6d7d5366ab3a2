/*
 * Singleton front for recalculating dynamic user profiles: each call logs at information level and
 * hands the user to UserProfilesDynamicRecalculatorDO, returning its DataTable. The event-args
 * class turns such a table into UserProfileValueVO objects lazily, on the first read of
 * ChangedProfiles.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Core.Objects
{
	public class UserProfilesDynamicRecalculatorBO
	{
		public static UserProfilesDynamicRecalculatorBO Instance { get; } = new UserProfilesDynamicRecalculatorBO();
		private UserProfilesDynamicRecalculatorBO()
		{
		}

		private static readonly ILogger Log = Serilog.Log.ForContext<UserProfilesDynamicRecalculatorBO>();
		public DataTable Recalculate(UserVO pUser)
		{
			Log.Information("Recalculating some user profiles");
			return UserProfilesDynamicRecalculatorDO.Instance.Recalculate(pUser);
		}

		public DataTable RecalculateAll(UserVO pUser)
		{
			Log.Information("Recalculating all user profiles");
			return UserProfilesDynamicRecalculatorDO.Instance.RecalculateAll(pUser);
		}
	}

	public class DynamicUserProfilesRecalculatedEventArgs : EventArgs
	{
		private List<UserProfileValueVO> _changedProfiles;
		private readonly DataTable _tableOfChanges;
		/// <summary>
		/// The first read builds the list through PopulateChanges; later reads return that same
		/// list.
		/// </summary>
		public List<UserProfileValueVO> ChangedProfiles { get { if (_changedProfiles == null) PopulateChanges(); return _changedProfiles; } private set { _changedProfiles = value; } }

		private void PopulateChanges()
		{
			_changedProfiles = new List<UserProfileValueVO>();
			// A null table yields an empty list, so ChangedProfiles never returns null.
			if (_tableOfChanges == null) return;
			foreach (DataRow row in _tableOfChanges.Rows)
			{
				var vo = new UserProfileValueVO();
				// Each row is mapped with the value data object's own populateVO, so the columns
				// must match what it expects.
				UserProfileValueDO.Instance.populateVO(vo, row);
				_changedProfiles.Add(vo);
			}
		}

		public DynamicUserProfilesRecalculatedEventArgs(DataTable tableOfChanges)
		{
			_tableOfChanges = tableOfChanges;
		}
	}
}
