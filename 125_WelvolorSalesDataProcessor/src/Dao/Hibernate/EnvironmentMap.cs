/*
 * Maps the Environment settings entity with key column EnvironmentId; both export scripts are
 * read-only, so NHibernate loads them but never writes them back.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class EnvironmentMap : ClassMap<Domain.Environment>
  {
    public EnvironmentMap()
    {
      Id(x => x.Id).Column("EnvironmentId");
      Map(x => x.CustomSalesExportScript).ReadOnly();
      Map(x => x.CustomDiscountExportScript).ReadOnly();
      Map(x => x.NotificationEmails);
      Map(x => x.MailBox);
      Map(x => x.MailPassword);
      // ExportModeString is stored in the ExportMode column.
      Map(x => x.ExportModeString, "ExportMode");
      Map(x => x.ExportClass);
      Map(x => x.NotificationRoleGroupId);
      Map(x => x.ProcessErrorNotificationEmails);
    }
  }
}
