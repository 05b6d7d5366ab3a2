/*
 * Maps InstitutionUnit rows in T0014_INSTUNIT. A unit has three identifiers, a name, and three
 * required references to its Address, its Institution and its unit type, each loaded with a
 * separate select. Workplaces form an inverse bag keyed on ID_0014.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class InstituionUnitMapping : BaseMap<InstitutionUnit>
    {
        public InstituionUnitMapping() : base(14, Cluster.VersionId_1, true, true)
        {
            Table("`T0014_INSTUNIT`");
            Schema("dbo");
            Map(x => x.Idno1).Column("IDNO1_0014");
            Map(x => x.Idno2).Column("IDNO2_0014");
            Map(x => x.Idno3).Column("IDNO3_0014");
            Map(x => x.Name).Column("NAME_0014");
            // All three references are Not.Nullable, so a unit cannot be saved until its Address,
            // Institution and unit type are set.
            References(x => x.Address).Class(typeof(Address)).Not.Nullable().Column("ID_0011_ADDRESS").Fetch.Select();
            References(x => x.Institution).Class(typeof(Institution)).Not.Nullable().Column("ID_0012_INSTITUTION").Fetch.Select();
            // The unit type is a DramerexType row read from the 0023 column.
            References(x => x.InstitutionUnitType).Class(typeof(DramerexType)).Not.Nullable().Column("ID_0023_UNITTYPE").Fetch.Select();
            // Because the bag is inverse, each workplace writes ID_0014 itself; adding a workplace
            // to this bag does not store the link by itself.
            HasMany(x => x.Workplaces).Inverse().Fetch.Select().AsBag().KeyColumn("ID_0014");
        }
    }
}
