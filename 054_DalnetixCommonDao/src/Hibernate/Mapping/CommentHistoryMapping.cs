using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping {
	/// <summary>
	/// Hibernate mapping class for the <see cref="CommentHistory"/> domain class.
	/// </summary>
	public class CommentHistoryMapping : BaseMap<CommentHistory> {

		/// <summary>Initializes a new instance of the <see cref="CommentHistoryMapping"/> class.</summary>
		public CommentHistoryMapping() : base(72, Cluster.VersionId_1) {
      this.Table("`T0072_COMMENTHISTORY`");
      this.Schema("dbo");
      // Only ids are mapped here, with no references, so loading a history row never loads the
      // comment or the author.
      this.Map(x => x.CommentId).Column("ID_0071_COMMENT");
      this.Map(x => x.AuthorId).Column("ID_0090_AUTHOR");
      this.Map(x => x.Html).Column("TEXTHTML_0072");
      this.Map(x => x.Plain).Column("TEXTPLAIN_0072");
    }
	}
}
