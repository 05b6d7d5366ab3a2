/*
 * Finds a geo unit's parent by looking up the tree link whose Child is the given unit and
 * returning that link's Parent, or null when no link exists.
 */
using System;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class GeoUnitTreeDao : HibernateDao<GeoUnitTree>, IGeoUnitTreeDao
    {
        public GeoUnit GetParentGeounit(Guid geounitId,  DateTime? date = null, bool activeonly = false)
        {
            var crit  =  DoGetSession()
                .CreateCriteria<GeoUnitTree>();

            crit.Add(Restrictions.Where<GeoUnitTree>(x => x.Child.Id == geounitId));

            if( activeonly)
            {
                crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
                // This filter is built only when activeonly is set, and reading date.Value here
                // needs a non-null date; a null ValidFrom or ValidTo counts as an open end.
                crit.Add(Restrictions.Where<GeoUnitTree>(x => ((x.ValidFrom <= date.Value) || (x.ValidFrom == null)) &&
                                                             ((x.ValidTo >= date.Value) || (x.ValidTo == null))));

            }

            crit.CreateCriteria("Parent");

            return crit.UniqueResult<GeoUnitTree>()?.Parent;
        }
    }
}
