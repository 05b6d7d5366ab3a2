/*
 * Maps ToInstanceState to table T0654_TOINSTANCESTATE in dbo: each row holds a date stored through
 * UtcDateTimeTypeWithConversion, its owning ToInstance and a DramerexType state.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToInstanceStateMapping : BaseMap<ToInstanceState>
    {
        public ToInstanceStateMapping()
            : base(654u, Cluster.VersionId_1, true, true)
        {
            Table("`T0654_TOINSTANCESTATE`");
            Schema("dbo");

            #region Property
            Map(x => x.Date).Column("DATE_0654").CustomType<UtcDateTimeTypeWithConversion>();
            #endregion

            #region Reference
            // This reference writes ID_0651_TOINSTANCE; the InstanceStates collection on
            // ToInstance is mapped inverse over the same column and relies on it.
            References(x => x.ToInstance).Class(typeof(ToInstance)).Column("ID_0651_TOINSTANCE").Fetch.Select();
            References(x => x.State).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_STATE").Fetch.Select();
            #endregion
        }
    }
}
