using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Service
{
    /// <summary>
    /// Service class for handling operations related to notes.
    /// </summary>
    public class NoteSearchService : INoteSearchService
    {
        /// <summary>
        /// Gets or sets the person note DAO.
        /// </summary>
        /// <remarks> 
        /// Should be injectected by Idao interpreter.
        /// </remarks>
        public IPersonNoteDao PersonNoteDao { get; set; }

        /// <summary>
        /// Gets or sets the user data access object.
        /// </summary>
        /// <remarks> 
        /// Should be injectected by Idao interpreter.
        /// </remarks>
        public IUserDao UserDao { get; set; }

        /// <summary>
        /// Gets or sets the Person Data Access Object.
        /// </summary>
        /// <remarks> 
        /// Should be injectected by Idao interpreter.
        /// </remarks>
        public IPersonDao PersonDao { get; set; }

        /// <summary>
        /// Gets or sets the institution DAO.
        /// </summary>
        /// <remarks> 
        /// Should be injectected by Idao interpreter.
        /// </remarks>
        public IInstitutionDao InstitutionDao { get; set; }

        /// <summary>
        /// Gets or sets the institution note DAO.
        /// </summary>
        /// <remarks> 
        /// Should be injectected by Idao interpreter.
        /// </remarks>
        public IInstitutionNoteDao InstitutionNoteDao { get; set; }

        /// <summary>
        /// Gets or sets the security service.
        /// </summary>
        /// <returns>
        /// The ISecurityService object representing the security service.
        /// </returns>
        /// <remarks>
        /// Should be injected by Idao interpreter.
        /// </remarks>
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Gets or sets the DAO for note attachments.
        /// </summary>
        /// <value>The DAO for note attachments.</value>
        /// <remarks> Should be injectected by Idao interpreter.</remarks>
        public INoteAttachmentDao NoteAttachmentDao { get; set; }

        /// <summary>
        /// Gets or sets the data access object for binary data.
        /// </summary>
        /// <remarks>
        /// Should be injected by the IDao interpreter.
        /// </remarks>
        public IBinaryDataDao BinaryDataDao { get; set; }

        /// <summary>
        /// Retrieves a note with the specified ID and type, using the owner ID for security checks.
        /// </summary>
        /// <param name="id">The ID of the note to retrieve.</param>
        /// <param name="type">The type of the note to retrieve.</param>
        /// <param name="ownerid">The optional owner ID used for security checks. If not provided, the current user is used.</param>
        /// <returns>The note with the specified ID and type.</returns>
        [Transaction]
        public NoteDto GetNote(Guid id, NoteType type, Guid? ownerid = null)
        {
            if (type == NoteType.ToPerson)
            {
                var pnote = PersonNoteDao.Find(id);
                var ret = pnote.CreateDto();
                // Editable only if the stored flag, the ownership match and the edit role all
                // hold. ownerid replaces the current user for the ownership match only; the view
                // check below still uses the current user.
                ret.IsEditable = ret.IsEditable & (pnote.Owner.Id == (ownerid ?? SecurityService.CurrentUser.Id) &&
                                 SecurityService.IsUserInRole("MobileWeb.PersonDetail.EditNotes"));
                var userid = SecurityService.CurrentUser.Id;
                // Null is returned only when the rights were evaluated and the current user may
                // not view notes of this note's owner. If EnsureRightsAreEvaluated returns false,
                // the note is returned unchecked.
                if (SecurityService.EnsureRightsAreEvaluated("All.PersonDetail.ViewNotes", userid) &&
                    !SecurityService.IsAuthorized("All.PersonDetail.ViewNotes", pnote.Owner.Id))
                    {
                        return null;
                    }
                return ret;
            }
            
            if (type == NoteType.ToInstitution)
            {
                var pnote = InstitutionNoteDao.Find(id);
                var ret = pnote.CreateDto();
                // Same rule as the person branch, with the institution edit role.
                ret.IsEditable = ret.IsEditable & (pnote.Owner.Id == (ownerid ?? SecurityService.CurrentUser.Id) &&
                                 SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.EditNotes"));
                var userid = SecurityService.CurrentUser.Id;
                // Mirrors the person branch: null only when rights were evaluated and viewing is
                // refused for the owner.
                if (SecurityService.EnsureRightsAreEvaluated("All.InstitutionDetail.ViewNotes", userid) &&
                    !SecurityService.IsAuthorized("All.InstitutionDetail.ViewNotes", pnote.Owner.Id))
                    {
                        return null;
                    }
                return ret;
            }
            // Any other note type gives null rather than an exception.
            return null;
        }

        /// <summary>
        /// Retrieves a list of notes for a specific target.
        /// </summary>
        /// <param name="targetid">The ID of the target.</param>
        /// <param name="pi">The paging information.</param>
        /// <param name="si">The sorting information.</param>
        /// <param name="t">The type of note to retrieve.</param>
        /// <returns>A paged data transfer object containing the list of notes.</returns>
        [Transaction]
        public PagedDataDto<NoteDto> GetNoteList(Guid targetid, PagingInfoDto pi, SortingInfoDto si, NoteType t)
        {
            // These run before the type is checked, so a null paging or sorting argument throws
            // even for a type that would return null.
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");
            if (t == NoteType.ToPerson)
            {
                // The rights info goes to the DAO, so filtering happens in the query and
                // TotalItems counts only notes the user may view.
                var rightsInfo = SecurityService.GetRightsInfo("All.PersonDetail.ViewNotes");

                var paged = PersonNoteDao.GetNotesByPersonId(targetid, pi.PageIndex, pi.PageSize, si.SortingColumn,
                                                             si.SortDirection, rightsInfo);

                var ret = new List<NoteDto>();

                // The role is looked up once per page, not once per note.
                var userCanEditNotes = SecurityService.IsUserInRole("MobileWeb.PersonDetail.EditNotes");
                foreach (var item in paged.CurrentData)
                {
                    var nr = item.CreateDto();
                    // There is no ownerid override here: only notes owned by the current user can
                    // be editable, and only if the stored flag is set.
                    nr.IsEditable &= userCanEditNotes && nr.OwnerUserId == SecurityService.CurrentUser.Id;
                    ret.Add(nr);
                }

                return new PagedDataDto<NoteDto>(ret, paged.TotalItems);
            }
            
            if (t == NoteType.ToInstitution)
            {
                var rightsInfo = SecurityService.GetRightsInfo("All.InstitutionDetail.ViewNotes");

                var paged = InstitutionNoteDao.GetNotesByInstitutionId(targetid, pi.PageIndex, pi.PageSize,
                                                                       si.SortingColumn, si.SortDirection, rightsInfo);
                var ret = new List<NoteDto>();
                var userCanEditNotes = SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.EditNotes");
                foreach (var item in paged.CurrentData)
                {
                    var nr = item.CreateDto();
                    nr.IsEditable &= userCanEditNotes && nr.OwnerUserId == SecurityService.CurrentUser.Id;
                    ret.Add(nr);
                }
                return new PagedDataDto<NoteDto>(ret, paged.TotalItems);
            }
            return null;
        }

        /// <summary>
        /// Saves a note with the given parameters.
        /// </summary>
        /// <param name="Id">The ID of the note.</param>
        /// <param name="targetId">The ID of the target.</param>
        /// <param name="stdresultid">The ID of the standard result.</param>
        /// <param name="caption">The caption of the note.</param>
        /// <param name="textPlain">The plain text of the note.</param>
        /// <param name="t">The type of the note.</param>
        /// <param name="notetype">The note type.</param>
        /// <param name="extid">The optional external identifier of the note.</param>
        /// <returns>The saved note as a NoteDto.</returns>
        [Transaction]
        public NoteDto SaveNote(Guid? Id, Guid targetId, Guid? stdresultid, string caption,
                                string textPlain, NoteType t, Guid? notetype = null, string extid = null)
        {
            if (t == NoteType.ToPerson)
            {
                // A new note starts editable, is owned by the current user and defaults to the
                // General note type when none is given.
                var pnote = Id.HasValue
                                ? PersonNoteDao.Find(Id.Value)
                                : new PersonNote
                                {
                                    IsEditable = true,
                                    Owner = UserDao.Find(SecurityService.CurrentUser.Id),
                                    Person = PersonDao.Find(targetId),
                                    NoteType = new DramerexType(notetype ?? NoteTypes.General.Id)
                                };
                // The edit check applies only to existing notes. A refused edit returns null
                // without saving anything.
                if (Id.HasValue && !(pnote.IsEditable && pnote.Owner.Id == SecurityService.CurrentUser.Id &&
                                     SecurityService.IsUserInRole("MobileWeb.PersonDetail.EditNotes")))
                    return null;
                pnote.Caption = caption;
                pnote.TextPlain = textPlain;
                // A null or empty extid keeps the existing IdNo1 instead of clearing it.
                if (!string.IsNullOrEmpty(extid))
                    pnote.IdNo1 = extid;
                // Without stdresultid the existing Result is kept.
                if (stdresultid.HasValue)
                    pnote.Result = new StdQnrResult(stdresultid.Value);
                // The DTO is built from the instance Save returns, not from the one passed in.
                pnote = PersonNoteDao.Save(pnote);
                return pnote.CreateDto();
            }
            
            if (t == NoteType.ToInstitution)
            {
                // Same defaults as a new person note, tied to the institution instead.
                var pnote = Id.HasValue
                                ? InstitutionNoteDao.Find(Id.Value)
                                : new InstitutionNote
                                {
                                    IsEditable = true,
                                    Owner = UserDao.Find(SecurityService.CurrentUser.Id),
                                    Institution = InstitutionDao.Find(targetId),
                                    NoteType = new DramerexType(notetype ?? NoteTypes.General.Id)
                                };
                // Same edit rule as the person branch, with the institution edit role.
                if (Id.HasValue && !(pnote.IsEditable && pnote.Owner.Id == SecurityService.CurrentUser.Id &&
                                     SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.EditNotes")))
                    return null;
                pnote.Caption = caption;
                pnote.TextPlain = textPlain;
                if (stdresultid.HasValue)
                    pnote.Result = new StdQnrResult(stdresultid.Value);
                if (!string.IsNullOrEmpty(extid))
                    pnote.IdNo1 = extid;
                pnote = InstitutionNoteDao.Save(pnote);
                return pnote.CreateDto();
            }
            return null;
        }

        /// <summary>
        /// Deletes a note with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the note to be deleted.</param>
        /// <param name="type">The type of the note to figure out which repository to use for deletion</param>
        /// <returns>True if the note is successfully deleted, false otherwise.</returns>
        [Transaction]
        public bool DeleteNote(Guid id, NoteType type)
        {
            if (type == NoteType.ToPerson)
            {
                var note = PersonNoteDao.Find(id);
                // The permission check runs only when the note is found; a missing note goes
                // straight to Delete.
                if (note != null && !(note.IsEditable && note.Owner.Id == SecurityService.CurrentUser.Id &&
                                      SecurityService.IsUserInRole("MobileWeb.PersonDetail.EditNotes")))
                    return false;
                // This is reached only after the check passes or when no note was found.
                PersonNoteDao.Delete(id);
            }
            else if (type == NoteType.ToInstitution)
            {
                var note = InstitutionNoteDao.Find(id);
                if (note != null && !(note.IsEditable && note.Owner.Id == SecurityService.CurrentUser.Id &&
                                      SecurityService.IsUserInRole("MobileWeb.InstitutionDetail.EditNotes")))
                    return false;
                InstitutionNoteDao.Delete(id);
            }
            // True is also returned for a type with neither branch, where nothing is deleted.
            return true;
        }

        /// <summary>
        /// Retrieves the attachments for a specified note.
        /// </summary>
        /// <param name="noteid">The ID of the note for which to retrieve the attachments.</param>
        /// <returns>An IList of NoteAttachmentDto representing the attachments of the specified note.</returns>
        [Transaction]
        public IList<NoteAttachmentDto> GetNoteAttachments(Guid noteid)
        {
            // ToList materialises the filtered rows, so the projection, which calls
            // Path.GetExtension and GetAttachmentType, runs on the in-memory list. Name fills both
            // FileName and Name as a fallback.
            var na = NoteAttachmentDao.GetActive()
                .Where(x => x.Note.Id == noteid)
                .ToList()
                .Select(x => new NoteAttachmentDto
                             {
                                 FileName = x.Name,
                                 Name = x.Name,
                                 Id = x.Id,
                                 NoteId = x.Note.Id,
                                 Type = AttachmentDto.GetAttachmentType(Path.GetExtension(x.Name)),
                                 BinaryDataId = x.BinaryDataId,
                                 Added = x.Adddate,
                                 Updated = x.Changedate,
                                 Adduser = x.Adduser,
                                 Changeuser = x.Changeuser
                             }).ToList();
            // One BinaryDataDao lookup is made per attachment. BinaryDataId.Value throws if an
            // attachment has no binary data id.
            foreach (var item in na)
            {
                var bd = BinaryDataDao.Find(item.BinaryDataId.Value);
                // When the binary record exists, its file name replaces the attachment name and
                // the type is recomputed from it, e.g. "scan.pdf" gives ".pdf". Otherwise the
                // Name-based values stay.
                if (bd != null)
                {
                    item.FileName = bd.FileName;
                    item.Type = AttachmentDto.GetAttachmentType(Path.GetExtension(bd.FileName));
                }
            }
            return na;
        }
    }
}
