/*
 * Maps TempInstitution onto the Institution table with key column InstitutionId, puts the code,
 * name, address parts, Ico and sale date in columns named after their properties, and references
 * the report file and distributor through ReportFileId and DistributorId.
 */
using Antlr.Runtime;
using Welvolor.SalesDataProcessor.Domain;
using FluentNHibernate.Mapping;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class TempInstitutionMap : ClassMap<TempInstitution>
    {
        public TempInstitutionMap()
        {
            Table("Institution");
            Id(x => x.Id).Column("InstitutionId");
            Map(x => x.Code);
            Map(x => x.Name);
            Map(x => x.Street);
            Map(x => x.ZipCode);
            Map(x => x.City);
            Map(x => x.District);
            Map(x => x.Ico);
            Map(x => x.DateOfSale);
            References(x => x.File).Column("ReportFileId");
            References(x => x.Distributor).Column("DistributorId");
        }
    }
}
