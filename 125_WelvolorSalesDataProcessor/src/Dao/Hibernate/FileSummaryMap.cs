/*
 * Maps FileSummary rows, each tied to one ReportFile through ReportFileId; lengths 64 and 256
 * bound the product code and name columns.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class FileSummaryMap : ClassMap<FileSummary>
  {
    public FileSummaryMap()
    {
      Id(x => x.Id, "FileSummaryId");
      Map(x => x.ProductCode).Length(64);
      Map(x => x.ProductName).Length(256);
      Map(x => x.SummaryType);
      Map(x => x.Amount);

      References(x => x.ReportFile, "ReportFileId");
    }
  }
}
