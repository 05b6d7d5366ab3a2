/*
 * Maps DistributorBranch for Fluent NHibernate: the key column is DistributorBranchId, each listed
 * property goes to a same-named column, and the Distributor link is a many-to-one through
 * DistributorId.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
  public class DistributorBranchMap : ClassMap<DistributorBranch>
  {
    public DistributorBranchMap()
    {
      Id(x => x.Id).Column("DistributorBranchId");
      Map(x => x.Name);
      // Key is bracketed so SQL Server reads it as a column name, not a reserved word.
      Map(x => x.Key).Column("[Key]");
      Map(x => x.FileBranchKey);
      Map(x => x.ModifiedActor);
      Map(x => x.ModifiedDate);
      Map(x => x.ProviderClass);
      Map(x => x.Period);
      Map(x => x.EmailSubject);
      Map(x => x.SalesFile);
      Map(x => x.AddressFile);
      Map(x => x.ProductFile);

      Map(x => x.IgnoredFiles);
      // relations
      References(x => x.Distributor).Column("DistributorId");
    }
  }
}
