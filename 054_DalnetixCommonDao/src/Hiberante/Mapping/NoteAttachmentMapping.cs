/*
 * Maps NoteAttachment onto dbo T0179_NOTE_ATTACHMENT: a name, an optional Note reference, and the
 * binary data id kept as a plain value rather than a mapped reference.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class NoteAttachmentMapping : BaseMap<NoteAttachment>
	{
		public NoteAttachmentMapping()
			: base(179u, Cluster.VersionId_1, true, true)
		{
			Table("`T0179_NOTE_ATTACHMENT`");
			base.Schema("dbo");
			Map(x => x.BinaryDataId, "ID_9140_BINARYDATA");
			Map(x => x.Name, "NAME_0179");
			References(x => x.Note).Class(typeof(Note))
				.Column("ID_0070_NOTE")
				.Fetch.Select();
		}
	}
}
