/*
 * Maps ParsedSales onto the ParsedData table with key ParsedDataSaleId, linking each sale to its
 * report file, distributor branch, and temporary institution and product rows, and storing the
 * row's values including the generic Info1 to Info9 columns.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class ParsedSalesMap : ClassMap<ParsedSales>
  {
    public ParsedSalesMap()
    {
      Table("ParsedData");
      Id(x => x.Id).Column("ParsedDataSaleId");
      References(x => x.ReportFile).Column("ReportFileId");
      References(x => x.DistributorBranch).Column("DistributorBranchId");
      Map(x => x.PharmacyVdl);
      Map(x => x.DalnetixProductId);
      Map(x => x.Units);
      Map(x => x.Date);
      // Price and Discount use the SQL Server money type, so both are stored as fixed-point
      // amounts.
      Map(x => x.Price).CustomSqlType("money");
      Map(x => x.Discount).CustomSqlType("money");
      Map(x => x.PlaceCode);
      Map(x => x.ProductCode);
      Map(x => x.Info1);
      Map(x => x.Info2);
      Map(x => x.Info3);
      Map(x => x.Info4);
      Map(x => x.Info5);
      Map(x => x.Batch);
      Map(x => x.ExpiryDate);
      Map(x => x.Info6);
      Map(x => x.Info7);
      Map(x => x.Info8);
      Map(x => x.Info9);
      Map(x => x.Ico);

      References(x => x.TempInstitution).Column("TempInstitutionId");
      References(x => x.TempProduct).Column("TempProductId");
    }
  }
}
