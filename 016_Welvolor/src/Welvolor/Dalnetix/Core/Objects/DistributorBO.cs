/*
 * Wraps a DistributorVO and passes its loading, saving and queries to the DistributorDO singleton.
 * Instances act on the one distributor in Values, while the static methods return lists, and List
 * also links each Parent to the matching object inside the same result.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects {
    public class DistributorBO : IBusinessObject {
        #region Public variables
		public DistributorVO Values { get; set; }

		public IValueObject ValuesVO {
			get { return Values; }
		}
		#endregion

		public DistributorBO() {
            Values = new DistributorVO();
		}

		/// <summary>
		/// A null argument falls back to a fresh empty DistributorVO, so Values is never null after
		/// construction.
		/// </summary>
		public DistributorBO(DistributorVO distributor) {
            Values = distributor ?? new DistributorVO();
		}

		public bool IsNew {
			get { return Values.IsNew; }
		}
		
		public bool IsLoaded {
			get { return Values.IsLoaded; }
		}

		/// <summary>
		/// A new record returns false without a lookup, and an already loaded record returns true
		/// with no database call because the || stops before Find runs.
		/// </summary>
		public bool ensureLoaded() {
			if(Values.IsNew) {
				return false;
			}

			return (Values.IsLoaded || Find());
		}

		public bool Save(UserVO changeUser) {
			return DistributorDO.Instance.Save(Values, changeUser);
		}

        public bool Find() {
            return DistributorDO.Instance.Find(Values);
		}

		public static bool SaveSync(DataRow row) {
			return DistributorDO.Instance.SaveSync(row);
		}

        public static List<DistributorVO> List() {
            return List(false);
		}

        /// <summary>
        /// Each distributor whose Parent is set gets that Parent replaced by the list entry with
        /// the same Id, so both share one object; e.g. B with Parent.Id 7 ends up pointing at the
        /// entry whose Id is 7. An unmatched Parent keeps its own object, and a null list is
        /// returned as is.
        /// </summary>
        public static List<DistributorVO> List(bool loadInstitution) {

            List<DistributorVO> res = DistributorDO.Instance.List(loadInstitution);
            if (res != null)
            {
                foreach (DistributorVO d in res)
                {
                    if (d.Parent != null)
                    {
                        foreach (DistributorVO dd in res)
                        {
                            if (dd.Id == d.Parent.Id)
                            {
                                d.Parent = dd;
                                break;
                            }
                        }
                    }
                }
            }

            return res;
		}
		public static List<DistributorVO> ListAT(bool pHideDeactivated) {
			return DistributorDO.Instance.ListAT(pHideDeactivated);
		}

        public static List<Guid> ListDistributorsFromTOTemplates(Guid IdTemplates)
        {
            return DistributorDO.Instance.FindDistributors(IdTemplates);
		}
	}
}
