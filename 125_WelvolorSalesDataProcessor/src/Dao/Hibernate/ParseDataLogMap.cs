/*
 * Maps ParseDataLog entries, each holding a message, a creation time, and the row index and data
 * it concerns, linked to a ReportFile through ReportFileId.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class ParseDataLogMap : ClassMap<ParseDataLog>
  {
    public ParseDataLogMap()
    {
      Id(x => x.Id).Column("ParseDataLogItemId");
      Map(x => x.Message);
      Map(x => x.Created);
      Map(x => x.RowIndex);
      Map(x => x.RowData);
      References(x => x.ReportFile).Column("ReportFileId");
    }
  }
}
