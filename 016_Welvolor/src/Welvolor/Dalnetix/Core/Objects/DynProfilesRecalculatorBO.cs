/*
 * Singleton entry point for recalculating dynamic profiles. Each method logs an information
 * message and returns the DataTable of changed profiles produced by DynProfilesRecalculatorDO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Serilog;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
	public class DynProfilesRecalculatorBO
	{
		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(DynProfilesRecalculatorBO));

        /// <summary>
        /// Created once when the type initializes; the private constructor leaves Instance as the
        /// only way to get it.
        /// </summary>
        private static readonly DynProfilesRecalculatorBO _instance = new DynProfilesRecalculatorBO();

		private DynProfilesRecalculatorBO() {

		}

		public static DynProfilesRecalculatorBO Instance
        {
			get {
				return _instance;
			}
		}

        public DataTable Recalculate(UserVO pUser)
        {
            Log.Information("Recalculate some dynamic profiles");
			var changedProfiles = DynProfilesRecalculatorDO.Instance.Recalculate(pUser);
			return changedProfiles;
		}

        /// <summary>
        /// profiles and forceRefresh are passed through unchanged, and the data object decides what
        /// they do.
        /// </summary>
        public DataTable RecalculateAll(UserVO pUser, List<Guid> profiles, bool forceRefresh)
        {
            Log.Information("Recalculate all dynamic profiles");
            var changedProfiles = DynProfilesRecalculatorDO.Instance.RecalculateAll(pUser, profiles, forceRefresh);
            return changedProfiles;
        }
    }
}
