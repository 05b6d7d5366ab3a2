/*
 * Maps Workplace to dbo.T0017_WORKPLACE; the constructor sets table and schema and then calls
 * MapProperties, which holds every column and reference mapping. Each workplace ties a Person to
 * an Institution at an Address, with an optional unit, a position and up to three specializations,
 * all loaded by separate selects.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class WorkplaceMapping : BaseMap<Workplace> 
    {
        public WorkplaceMapping() : base(17, Cluster.VersionId_1, true, true) 
        {
            this.Table("`T0017_WORKPLACE`");
            this.Schema("dbo");
            this.MapProperties();
        }

        protected void MapProperties() 
        {
            this.Map(x => x.Data).Column("DATA_0017");
            this.Map(x => x.Idno1).Column("IDNO01_0017");
            this.Map(x => x.Idno2).Column("IDNO02_0017");
            this.Map(x => x.Idno3).Column("IDNO03_0017");
            this.Map(x => x.Primary).Column("PRIMARY_0017");
            this.Map(x => x.Sorder).Column("SORDER_0017");
            // These pass the column name as the second argument of References instead of calling
            // Column; all three point at Specialization rows.
            this.References(x => x.Spec1, "ID_1001_SPEC1").Class(typeof(Specialization)).Fetch.Select();
            this.References(x => x.Spec2, "ID_1001_SPEC2").Class(typeof(Specialization)).Fetch.Select();
            this.References(x => x.Spec3, "ID_1001_SPEC3").Class(typeof(Specialization)).Fetch.Select();
            // Address, Institution and Person are required, InstUnit is explicitly nullable, and
            // Position is left at the default.
            this.References(x => x.Address).Class(typeof(Address)).Not.Nullable().Column("ID_0011_ADDRESS").Fetch.Select();
            this.References(x => x.Institution).Class(typeof(Institution)).Not.Nullable().Column("ID_0012_INSTITUTION").Fetch.Select();
            this.References(x => x.InstUnit).Class(typeof(InstitutionUnit)).Nullable().Column("ID_0014_INSTUNIT").Fetch.Select();
            this.References(x => x.Person).Class(typeof(Person)).Not.Nullable().Column("ID_0010_PERSON").Fetch.Select();
            this.References(x => x.Position).Class(typeof(Position)).Column("ID_0015_POSITION").Fetch.Select();
        }
    }
}
