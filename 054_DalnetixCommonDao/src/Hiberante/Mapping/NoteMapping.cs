/*
 * Maps Note onto dbo T0070_NOTE with text, sending and related-type columns and a required note
 * type. A discriminator on ID_0002_REFBE picks the subclass for each row.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class NoteMapping : BaseMap<Note>
	{
		public NoteMapping() : base(70u, Cluster.VersionId_1, true, true)
		{
			Table("`T0070_NOTE`");
			base.Schema("dbo");
			Map((Note x) => x.Caption, "CAPTION_0070");
			Map((Note x) => x.IsEditable, "EDITABLE_0070");
			Map((Note x) => x.TextPlain, "TEXTPLAIN_0070");
			Map((Note x) => x.TextRtf, "TEXTRTF_0070");
			// Both related object types are stored as plain values, not references.
			Map((Note x) => x.RelObject1Type, "ID_0002_RELBE1");
			Map((Note x) => x.RelObject2Type, "ID_0002_RELBE2");
			Map((Note x) => x.IdNo1, "IDNO1_0070");
			// SentDate goes through the UtcDateTimeTypeWithConversion custom type instead of
			// NHibernate's default date mapping.
			Map((Note x) => x.SentDate, "SENTDATE_0070").CustomType<UtcDateTimeTypeWithConversion>();
			Map((Note x) => x.SentTo, "SENTTO_0070");
			References((Note x) => x.NoteType).Class(typeof(DramerexType)).Not.Nullable()
				.Column("ID_0023_NOTETYPE")
				.Fetch.Select();
			DiscriminateSubClassesOnColumn("ID_0002_REFBE");
		}
	}
}
