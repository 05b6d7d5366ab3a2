/*
 * Maps AddressTag rows of dbo table T0008_ADDRESSTAG, linking a tag to an address.
 */
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class AddressTagMapping : BaseMap<AddressTag>
    {
        public AddressTagMapping()
            : base(8)
        {
            Table("`T0008_ADDRESSTAG`");
            Schema("dbo");
            References<Tag>(x => x.Tag).Class(typeof(Tag)).Column("ID_0007_TAG").Fetch.Join();
            // AddressId is a bare id, not a reference, so no Address is loaded with the link.
            Map(x => x.AddressId, "ID_0011_ADDRESS");
        }
    }
}
