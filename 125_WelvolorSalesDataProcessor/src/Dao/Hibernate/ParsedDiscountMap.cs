/*
 * Maps ParsedDiscount to the ParsedDiscount table, linking each discount to its report file and to
 * temporary institution and product rows by foreign key.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Cfg;
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;
using Environment = Welvolor.SalesDataProcessor.Domain.Environment;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class ParsedDiscountMap : ClassMap<ParsedDiscount>
  {
    public ParsedDiscountMap()
    {
      Table("ParsedDiscount");
      Id(x => x.Id, "ParsedDiscountId");
      References(x => x.ReportFile, "ReportFileId");
      Map(x => x.PharmacyVdl);
      Map(x => x.PharmacyCode);
      Map(x => x.Amount);
      Map(x => x.DalnetixProductId);
      // Discount is declared as the SQL Server money type, a fixed-point currency column.
      Map(x => x.Discount).CustomSqlType("money");
      Map(x => x.SheetName);

      References(x => x.TempInstitution).Column("TempInstitutionId");
      References(x => x.TempProduct).Column("TempProductId");

      FluentNHibernate.Automapping.AutoMap.AssemblyOf<ParsedDiscountMap>().Override<ParsedDiscount>(map => { map.IgnoreProperty(x => x.Date); });
    }
  }
}
