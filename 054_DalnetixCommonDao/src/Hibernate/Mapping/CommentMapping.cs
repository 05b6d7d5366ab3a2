/*
 * Maps comments to T0071_COMMENT with HTML and plain-text bodies, a format, a state and a sealed
 * flag. Parent, author, resolver and deleter are stored as raw ids with no reference mappings, so
 * loading a comment queries no other table.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping {
	/// <summary>
	/// Hibernate mapping class for the <see cref="Comment"/> domain class.
	/// </summary>
	public class CommentMapping : BaseMap<Comment> {

		/// <summary>Initializes a new instance of the <see cref="CommentMapping"/> class.</summary>
		public CommentMapping() : base(71, Cluster.VersionId_1) {
      this.Table("`T0071_COMMENT`");
      this.Schema("dbo");
      // This is a key into the same table, but no association is mapped, so a parent comment must
      // be fetched separately by its id.
      this.Map(x => x.ParentId).Column("ID_0071_PARENT");
      this.Map(x => x.AuthorId).Column("ID_0090_AUTHOR");
      this.Map(x => x.Format).Column("FORMAT_0071");
      this.Map(x => x.Html).Column("TEXTHTML_0071");
      this.Map(x => x.Plain).Column("TEXTPLAIN_0071");
      this.Map(x => x.State).Column("STATE_0071");
      this.Map(x => x.ResolvedById).Column("ID_0090_RESOLVEDBY");
      this.Map(x => x.ResolvedOn).Column("RESOLVEDON_0071");
      this.Map(x => x.DeletedById).Column("ID_0090_DELETEDBY");
      this.Map(x => x.DeletedOn).Column("DELETEDON_0071");
      this.Map(x => x.Sealed).Column("SEALED_0071");
    }
	}
}
