/*
 * Maps ActivityState rows of dbo table T0208_ACTIVITYSTATE, each holding a state from
 * DramerexType, the user and date that set it, and the owning activity.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ActivityStateMapping : BaseMap<ActivityState>
    {
        public ActivityStateMapping()
            : base(208)
        {
            Table("`T0208_ACTIVITYSTATE`");
            Schema("dbo");
            Map(x => x.Date, "DATE_0208").CustomType<UtcDateTimeTypeWithConversion>();
            References<DramerexType>(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            References<User>(x => x.User).Class(typeof(User)).Column("ID_0090_USER").Fetch.Select();
            // This is not-null on ID_0200_ACTIVITY, the same key Activity.States uses, so a state
            // needs its Activity set before it is saved.
            References<Activity>(x => x.Activity).Class(typeof(Activity)).Not.Nullable().Column("ID_0200_ACTIVITY").Fetch.Select();
        }
    }
}
