/*
 * Maps BeGeoUnit rows of dbo table T0113_BEGEOUNIT, linking a person to a geo unit under a
 * required relation type.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class BeGeoUnitMapping : BaseMap<BeGeoUnit>
    {
        public BeGeoUnitMapping()
            : base(113, Cluster.VersionId_2)
        {
            Table("`T0113_BEGEOUNIT`");
            Schema("dbo");
            // Person and RelationType are read in the same query by join, while GeoUnit takes a
            // separate select. Of these three references, only Person may be null.
            References<Person>(x => x.Person).Class(typeof(Person)).Column("ID_0001_BE").Fetch.Join();
            References<RelationType>(x => x.RelationType).Class(typeof(RelationType)).Not.Nullable().Column("ID_0020_RELTYPE").Fetch.Join();
            References<GeoUnit>(x => x.GeoUnit).Class(typeof(GeoUnit)).Not.Nullable().Column("ID_0110_GEOUNIT").Fetch.Select();
        }
    }
}
