/*
 * Contract for notes on persons, institutions or contracts; the NoteType argument selects which
 * kind a get, list, save or delete acts on. Attachments are read by note id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

public interface INoteSearchService
{
    NoteDto GetNote(Guid id, NoteType type, Guid? ownerid = null);
    PagedDataDto<NoteDto> GetNoteList(Guid targetid, PagingInfoDto pi, SortingInfoDto si, NoteType t);

    NoteDto SaveNote(Guid? id, Guid targetId, Guid? stdresultid, string caption, string textPlain, NoteType t,
        Guid? notetype = null, string extid=null);

    bool DeleteNote(Guid id, NoteType type);

    IList<NoteAttachmentDto> GetNoteAttachments(Guid noteid);
}
