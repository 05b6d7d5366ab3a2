/*
 * Maps OpeStockInfo as plain scalar columns: an id, institution and product values, and a piece
 * count. No table name is set.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class OpeStockInfoMapping : ClassMap<OpeStockInfo>
    {

        public OpeStockInfoMapping()
        {
            Id(x => x.Id, "Id");
            Map(x => x.InstitutionId, "ID_0012");
            Map(x => x.ProductId, "ID_0600");
            Map(x => x.Kusy, "Kusy");
        }
    }
}
