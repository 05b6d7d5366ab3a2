/*
 * Maps ActivityStateLog rows of dbo table T0209_ACTIVITYSTATELOG. Each row is tied to one activity
 * and carries a date, a user, and a state and a status, both drawn from DramerexType. Its position
 * is stored both as longitude, latitude and accuracy values and as a spatial geometry.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using NHibernate.Spatial.Type;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ActivityStateLogMapping : BaseMap<ActivityStateLog>
    {
        public ActivityStateLogMapping()
            : base(209)
        {
            Table("`T0209_ACTIVITYSTATELOG`");
            Schema("dbo");
            Map(x => x.Date, "DATE_0209").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Longitude, "LONGITUDE_0209");
            Map(x => x.Latitutde, "LATITUDE_0209");
            Map(x => x.Accuracy, "ACCURACY_0209");
            // Nothing in this mapping keeps Location in step with the Longitude and Latitutde
            // columns.
            Map(x => x.Location, "LOCATION_0209").CustomType<GeometryType>();
            References<DramerexType>(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            References<User>(x => x.User).Class(typeof(User)).Column("ID_0090_USER").Fetch.Select();
            References<Activity>(x => x.Activity).Class(typeof(Activity)).Not.Nullable().Column("ID_0200_ACTIVITY").Fetch.Select();
            References<DramerexType>(x => x.Status).Class(typeof(DramerexType)).Column("ID_0023_STATUS").Fetch.Select();
        }
    }
}
