/*
 * Maps ToPrintTemplate to table T0656_TOPRINTTEMPLATE in dbo, tying a ToTemplate and an FsmType
 * DramerexType value to a print template key.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToPrintTemplateMapping : BaseMap<ToPrintTemplate>
    {
        public ToPrintTemplateMapping()
            : base(656u, Cluster.VersionId_1, true, true)
        {
            Table("`T0656_TOPRINTTEMPLATE`");
            Schema("dbo");

            #region Property
            // The print template is stored as a raw ID_0150_PRINTTEMPLATE value via Map, not as an
            // entity reference, so nothing further is loaded for it.
            Map(x => x.PrintTemplateId).Column("ID_0150_PRINTTEMPLATE");
            #endregion

            #region Reference
            References(x => x.ToTemplate).Class(typeof(ToTemplate)).Column("ID_0650_TOTEMPLATE").Fetch.Select();
            References(x => x.FsmType).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0023_FSMTYPE").Fetch.Select();
            #endregion
        }
    }
}
