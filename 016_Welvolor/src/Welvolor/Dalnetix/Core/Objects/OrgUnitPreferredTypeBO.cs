using System;
using System.Collections.Generic;
using System.Linq;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using System.Collections;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Static lookups of the types allowed for organisation units and of the preferred type set up
    /// for a unit.
    /// </summary>
    public class OrgUnitPreferredTypeBO
    {
        #region Static methods
        /// <summary>
        /// Lists the type of an organisation unit and it's parent
        /// </summary>
        /// <param name="orgUnit"></param>
        public static List<TypeVO> List(OrgUnitVO orgUnit)
        {
            // A single unit is wrapped in a one-item list so that every overload ends in the same
            // data-object query.
            return List(new List<OrgUnitVO>(new OrgUnitVO[] { orgUnit }));
        }
		/// <summary>
		/// Lists the types of the given organisation units and their parents
		/// </summary>
		/// <param name="beOrgUnitList"></param>
        public static List<TypeVO> List(ArrayList beOrgUnitList)
        {
            // The untyped list is first turned into organisation unit values by OrgUnitBO.List.
            return List(OrgUnitBO.List(beOrgUnitList));
        }
		/// <summary>
		/// Lists the types of the given organisation units and their parents from the database
		/// </summary>
		/// <param name="orgUnits"></param>
        public static List<TypeVO> List(List<OrgUnitVO> orgUnits)
        {
            return OrgUnitPreferredTypeDO.Instance.List(orgUnits);
        }

        /// <summary>
        /// Lists every preferred-type entry, with no filter by unit.
        /// </summary>
        public static List<OrgUnitPreferredTypeVO> List()
        {
            return OrgUnitPreferredTypeDO.Instance.List();
        }

		/// <summary>
		/// Returns the preferred type if configured for this orgunit.
		/// </summary>
		/// <param name="pId"></param>
        public static OrgUnitPreferredTypeVO GetPreferredType(Guid pId)
        {
			return OrgUnitPreferredTypeDO.Instance.GetPreferredType(pId);
        }
        #endregion Static methods
    }
}
