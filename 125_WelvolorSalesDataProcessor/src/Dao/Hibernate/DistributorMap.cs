/*
 * Maps Distributor with key column DistributorId, plus Name and a bracket-quoted Key column.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class DistributorMap : ClassMap<Distributor>
  {
    public DistributorMap()
    {
      Id(x => x.Id).Column("DistributorId");
      Map(x => x.Name);
      Map(x => x.Key, "[Key]");

    }
  }
}
