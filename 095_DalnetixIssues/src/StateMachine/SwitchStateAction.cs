/*
 * Saves an issue passed through the state machine. It loads or creates the Issue entity, copies
 * the DTO onto it and saves it. It then reconciles comments and links with those already stored,
 * deletes stored links the DTO no longer lists, and writes a state-log entry. Finally it puts the
 * refreshed DTO back on the process. The issue is saved first so that new comments, links and the
 * log can point at its id. The DAO and service properties are assigned from outside and must be
 * set before execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Domain;
using Dalnetix.Issues.Dto.Helper;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Issue = Dalnetix.Issues.Domain.Issue;
using IssueComment = Dalnetix.Issues.Domain.IssueComment;
using IssueLink = Dalnetix.Issues.Domain.IssueLink;
using IssueStateLog = Dalnetix.Issues.Domain.IssueStateLog;

namespace Dalnetix.Issues.StateMachine
{
    public class SwitchStateAction : global::Dalnetix.StateMachine.DalnetixAction<IssueProcess>
    {
        public ISecurityService SecurityService { get; set; }
        public IIssueDao IssueDao { get; set; }
        public IIssueCommentDao IssueCommentDao { get; set; }
        public IIssueLinkDao IssueLinkDao { get; set; }
        public IIssueStateLogDao IssueStateLogDao { get; set; }
        public IChangeLogService ChangeLogService { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }

        /// <summary>
        /// Spring's Transaction attribute declares this whole save sequence transactional: issue,
        /// comments, links, link deletions and state log.
        /// </summary>
        [Transaction]
        protected override async Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(IssueProcess context, CancellationToken ct = default(CancellationToken))
        {
            var dto = context.Issue;
            
            // An empty id means a new issue. A new Issue has null Comments and Links, so every
            // incoming comment and link below is treated as new.
            var iss = dto.Id != Guid.Empty
                ? await IssueDao.FindAsync(dto.Id, false, ct).ConfigureAwait(false)
                : new Issue();
            // Reporter and assignee fall back to the current user when the DTO leaves them null;
            // only their ids are kept, as User references.
            iss.ReportedBy = new User((dto.ReportedBy != null ? dto.ReportedBy.Id : SecurityService.CurrentUser.Id));
            iss.AssignedTo = new User((dto.AssignedTo != null ? dto.AssignedTo.Id : SecurityService.CurrentUser.Id));
            // Type, State, Priority and Channel are dereferenced without null checks, so the DTO
            // must carry all four here, even though IssueExt allows Priority and Channel to be
            // missing.
            iss.Type = new DramerexType(dto.Type.Id);
            iss.State = new DramerexType(dto.State.Id);
            iss.Priority = new DramerexType(dto.Priority.Id);
            iss.Channel = new DramerexType(dto.Channel.Id);
            iss.Created = dto.Created.ToUtcKindWithConverter();
            iss.Resolved = dto.Resolved.ToUtcKindWithConverter();
            iss.DueDate = dto.DueDate.ToUtcKindWithConverter();
            iss.Description = dto.Description;
            iss.IsCritical = dto.IsCritical;
            iss.InvoiceNumber = dto.InvoiceNumber;
            iss.DepositNumber = dto.DepositNumber;
            iss.IssueNumber = dto.IssueNumber;
            iss.ExternalLink = dto.ExternalLink;

            iss.IssueNumber = dto.IssueNumber;

            // When no number was supplied, one is generated from the first institution link, if
            // any, and the DTO's unconverted Created value. IssueTOrderLinkDto entries play no
            // part in it.
            if (string.IsNullOrEmpty(dto.IssueNumber))
            {
                iss.IssueNumber = GenerateIssuNumber((dto.Links ?? Array.Empty<IssueLinkDto>()).OfType<IssueInstitutionLinkDto>().FirstOrDefault(), dto.Created);
            }
            
            // Entities created below take the issue from the instance SaveAsync returns, so they
            // get its id.
            var iss1 = await IssueDao.SaveAsync(iss, ct).ConfigureAwait(false);

            //
            // Comments
            //
            var comments = new List<IssueCommentDto>();
            if (dto.Comments != null)
            {
                foreach (var item in dto.Comments)
                {
                    // Incoming comments are matched by id against those on the loaded issue. An id
                    // that is not found, or any id when the collection is null, creates a new
                    // comment.
                    var comment = iss.Comments == null
                        ? null
                        : iss.Comments.FirstOrDefault(x => x.Id == item.Id);

                    if (comment == null)
                    {
                        // new comment
                        comment = new global::Dalnetix.Issues.Domain.IssueComment
                        {
                            Issue = iss1,
                            Owner = new User(item.Owner.Id),
                            Date = item.Date,
                            Text = item.Text
                        };

                        // New comments are saved and mapped back so the result carries their
                        // assigned ids.
                        comments.Add(IssueExt.CreateDto(IssueCommentDao.Save(comment)));
                    }
                    else
                    {
                        // An existing comment is saved only if its date or text differs or it was
                        // not Active; a match always reactivates it.
                        var changed = false;

                        if (comment.Date != item.Date)
                        {
                            comment.Date = item.Date;
                            changed = true;
                        }
                        if (comment.Text != item.Text)
                        {
                            comment.Text = item.Text;
                            changed = true;
                        }
                        if (comment.Flag != ObjectState.Active)
                        {
                            comment.Flag = ObjectState.Active;
                            changed = true;
                        }

                        if (changed)
                        {
                            comment = IssueCommentDao.Save(comment);
                        }

                        comments.Add(IssueExt.CreateDto(comment));

                        // Removing the matched entity from the loaded list means a second DTO
                        // entry with the same id creates a new comment instead of matching it
                        // again.
                        iss.Comments.Remove(comment);
                    }
                }
            }

            //
            // links
            //
            var links = new List<IssueLinkDto>();
            foreach (var item in dto.Links ?? Array.Empty<IssueLinkDto>())
            {
                // Links are reconciled the same way as comments; a new link points at the saved
                // issue through an id-only Issue reference.
                var ipl = iss.Links == null
                    ? null
                    : iss.Links.FirstOrDefault(x => x.Id == item.Id);

                if (ipl == null)
                {
                    // new link
                    ipl = new global::Dalnetix.Issues.Domain.IssueLink
                    {
                        Issue = new Issue(iss1.Id)
                    };

                    // The DTO subtype decides which target is filled. Any other subtype saves a
                    // link with neither target, which IssueExt maps to null.
                    if (item is IssueInstitutionLinkDto linkInstitution)
                    {
                        ipl.Institution = new Institution(linkInstitution.Institution.Id);
                    }
                    else if (item is IssueTOrderLinkDto linkTOrder)
                    {
                        ipl.TOrderId = linkTOrder.TOrderId;
                    }

                    links.Add(IssueExt.CreateDto(IssueLinkDao.Save(ipl)));
                }
                else
                {
                    var changed = false;

                    // Updates compare against the stored link's own target. An institution DTO
                    // needs ipl.Institution set, and an IssueTOrderLinkDto needs ipl.TOrderId set,
                    // so a DTO reusing a link id must keep that link's kind.
                    if (item is IssueInstitutionLinkDto linkInstitution && linkInstitution.Institution.Id != ipl.Institution.Id)
                    {
                        ipl.Institution = new Institution(linkInstitution.Institution.Id);
                        changed = true;
                    }
                    if (item is IssueTOrderLinkDto linkTOrder)
                    {
                        if (linkTOrder.TOrderId != ipl.TOrderId.Value)
                        {
                            ipl.TOrderId = linkTOrder.TOrderId;
                            changed = true;
                        }
                    }
                    if (ipl.Flag != ObjectState.Active)
                    {
                        ipl.Flag = ObjectState.Active;
                        changed = true;
                    }

                    if (changed)
                    {
                        ipl = IssueLinkDao.Save(ipl);
                    }

                    links.Add(IssueExt.CreateDto(ipl));

                    // Removing matched links leaves only the stored links the DTO did not mention,
                    // which the deletion step below acts on.
                    iss.Links.Remove(ipl);
                }
            }

            // Delete of removed links
            if(iss.Links != null)
            {
                // Each leftover link still flagged Active is deleted, and inactive ones are left
                // alone. Example: stored links A, B and C with a DTO listing A and C leave B to be
                // deleted.
                foreach (var item in iss.Links.Where(d => d.Flag == ObjectState.Active))
                {
                    IssueLinkDao.Delete(item);
            }
            }

            // create result
            dto = iss1.CreateDto();
            // The returned comments and links are only those sent in the DTO, in DTO order, not
            // the issue's full stored collections.
            dto.Comments = comments;
            dto.Links = links;

            // save state log
            var stateLog = new global::Dalnetix.Issues.Domain.IssueStateLog
            {
                // A state-log entry is written on every execution, even when the state did not
                // change. It records the saved state, the current user and the current time.
                Issue = new Issue(iss1.Id),
                State = new DramerexType(iss1.State.Id),
                Owner = new User(SecurityService.CurrentUser.Id),
                Date = DateTime.Now.ToUtcKind(),
            };
            await IssueStateLogDao.SaveAsync(stateLog, ct).ConfigureAwait(false);

            var result = new Core.Dto.ActionResultDto<Contract.Dto.IssueDto>()
            {
                Data = dto,
            };
            // Replacing the process's issue with the saved DTO gives later steps the stored ids,
            // including a newly assigned issue id.
            context.Issue = result.Data;

            return Welvolor.StateMachine.AbstractAction.Done(dto);
        }

        /// <summary>
        /// generují se na BE pomocí funkce GenerateIssueNumber se zadáním vstupního parametru datum a institution id, 
        /// v případě pokud z portálu nedojde číslo podání.
        /// Formát vygenerovaného čísla: yyMMdd-HHmmssfff- a za ním IČO instituce, pokud je podání s institucí propojeno.
        /// </summary>
        private string GenerateIssuNumber(IssueInstitutionLinkDto issueInstitutionLinkDto, DateTime createdDate)
        {
            // The format string yields a date-time prefix that ends in a hyphen; without an
            // institution link the number ends there.
            string issueNumber =  createdDate.ToString("yyMMdd-HHmmssfff-");
            if(issueInstitutionLinkDto != null)
            {
                // The institution is loaded synchronously by id so its Ico can be appended right
                // after the prefix.
                Institution institution = InstitutionDao.Find(issueInstitutionLinkDto.Institution.Id, false);
                issueNumber += institution.Ico;
            }
            return issueNumber;
        }
    }
}
