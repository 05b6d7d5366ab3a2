using System.Linq.Expressions;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Server;
using FluentNHibernate.Mapping;

namespace Dalnetix.Core.Dao.Hibernate
{
	/// <summary>
	/// Mapping of a BaseObject table: T{number} columns carry the table number as a suffix
	/// (ID_0096, FLAG_0096, ...). The cluster says which of the common columns the table holds:
	/// 0 only the id, 1 also the add/change stamps, flag and origin, 2 and 3 also the validity
	/// (VALIDFROM_0001, VALIDTO_0001). A table mapped a second time for reading is not mutable.
	/// </summary>
	public abstract class BaseMap<T> : ClassMap<T> where T : BaseObject
	{
		protected BaseMap(uint tableNumber, int cluster = Cluster.VersionId_1, bool lazy = true, bool mutable = true, bool caching = false)
		{
			var suffix = tableNumber.ToString("0000");

			Id(x => x.Id).Column("ID_" + suffix).GeneratedBy.Assigned();

			if (cluster >= Cluster.VersionId_1)
			{
				Map(x => x.Adddate).Column("ADDDATE_" + suffix);
				Map(x => x.Adduser).Column("ADDUSER_" + suffix);
				Map(x => x.Changedate).Column("CHANGEDATE_" + suffix);
				Map(x => x.Changeuser).Column("CHANGEUSER_" + suffix);
				Map(x => x.Flag).Column("FLAG_" + suffix).CustomType<DescribedEnumStringType<ObjectState>>();
				Map(x => x.Origin).Column("ORIGIN_" + suffix).CustomType<DescribedEnumStringType<ObjectOrigin>>();
			}

			if (cluster >= Cluster.VersionId_2)
			{
				Map(x => x.ValidFrom).Column("VALIDFROM_0001");
				Map(x => x.ValidTo).Column("VALIDTO_0001");
			}

			if (!lazy)
				Not.LazyLoad();

			if (!mutable)
				ReadOnly();

			if (caching)
				Cache.ReadWrite();
		}

		/// <summary>
		/// One-to-many of the child rows whose flag is Active. The child table number defaults to
		/// the child's BeTypeNumber (its flag column is FLAG_{number}).
		/// </summary>
		protected OneToManyPart<TChild> HasManyActive<TChild>(Expression<Func<T, IEnumerable<TChild>>> memberExpression, string keyColumn = null, uint tableNumber = 0)
			where TChild : BaseObject, new()
		{
			if (tableNumber == 0)
				tableNumber = (uint)new TChild().BeTypeNumber;

			var part = HasMany(memberExpression)
				.Where($"FLAG_{tableNumber:0000} = '{DescribedEnumHelper<ObjectState>.GetDescriptionOf(ObjectState.Active)}'");
			if (keyColumn != null)
				part.KeyColumn(keyColumn);
			return part;
		}
	}
}
