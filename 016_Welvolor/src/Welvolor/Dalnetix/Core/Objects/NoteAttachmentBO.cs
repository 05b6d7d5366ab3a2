using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for attachments to notes.
    /// </summary>
    public class NoteAttachmentBO : BaseBO<NoteAttachmentVO, NoteAttachmentDO>
    {
        public NoteAttachmentBO() : base() { }

		public NoteAttachmentBO(NoteAttachmentVO pVO) : base(pVO) { }
		/// <summary>
		/// Lista sva naimanja za određenu belešku
        /// </summary>
        /// <param name="note">objekat beleška za koju se traže svi prileži naimanja</param>
        /// <returns>Lista sa svim prilozi naimanja koji su vezani za određenu belešku</returns>
        public static IEnumerable<NoteAttachmentVO> ListForNote(NoteVO note)
        {
            return NoteAttachmentDO.Instance.ListForNote(note);
        }

    }
}
