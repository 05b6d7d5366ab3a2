/*
 * Layers CLM contract rules over a generic comment engine: contract-level permissions, anchor
 * validation, author dispositions and auditing. Each root comment is tied to a contract, optional
 * version, slide and position through a binding row. Methods working on existing comments look
 * that row up, via the thread root for replies, to find the contract whose owner drives
 * authorization. Local checks go through Evaluate, which combines the owner from Binding with the
 * fixed CLM role set. The engine also receives a per-action role through AuthFor. Successful
 * writes other than Resolve and Reopen end with an Audit call whose failures are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.ActivityCR.Service.CLM
{
    /// <summary>
    /// Ciselnik dispozici autora: hodnota sloupce Disposition je plain
    /// string, konstanty proto hlidame v kodu.
    /// </summary>
    public class ClmCommentService : IClmCommentService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ClmCommentService>();

        /// <summary>
        /// Accepted disposition values; SetDisposition compares them by exact, case-sensitive
        /// equality, so "declined" is rejected.
        /// </summary>
        private const string DispositionIncorporated = "INCORPORATED";
        private const string DispositionDeclined = "DECLINED";
        private const string DispositionDeferred = "DEFERRED";

        /// <summary>
        /// Collaborators are assigned through properties and must be set before any method runs;
        /// only AuditService is tolerated as null.
        /// </summary>
        public ICommentService CommentService { get; set; }
        public ClmVersionCommentBinding Binding { get; set; }
        public IClmCommentDao ClmCommentDao { get; set; }
        public IClmCommentDispositionDao DispositionDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public Dalnetix.Audit.Contract.IAuditService AuditService { get; set; }

        #region IClmCommentService - ctena

        /// <summary>
        /// Missing Read permission yields an empty list rather than an exception. Root ids come
        /// from the binding table filtered by the scope, and each thread is re-joined to its
        /// binding row so the DTO carries its anchor and the caller's flags; a thread without a row
        /// gets a null anchor.
        /// </summary>
        [Transaction]
        public IList<ClmCommentDto> List(ClmCommentScope scope, bool includeResolved = true)
        {
            var permissions = Evaluate(scope.ContractId);
            if (!permissions.HasFlag(CommentPermissions.Read))
                return new List<ClmCommentDto>();

            var roots = ClmCommentDao.ListRootIds(scope.ContractId, scope.VersionId, scope.SlideId);
            return CommentService
                .GetThreads(roots, includeResolved, AuthFor(scope.ContractId, ClmVersionCommentBinding.RoleView))
                .Select(t =>
                {
                    var clm = ClmCommentDao.FindByCommentId(t.Id);
                    return new ClmCommentDto(t, ToAnchor(clm), permissions);
                })
                .ToList();
        }

        #endregion

        #region IClmCommentService - zapisovaci (anchor validace + audit COMMENT_*)

        [Transaction]
        public ClmCommentDto Add(ClmCommentAnchor anchor, CommentInput input)
        {
            // Validation runs before the permission check, so a malformed anchor fails the same
            // way for every caller.
            ValidateAnchor(anchor);
            var permissions = Evaluate(anchor.ContractId);
            if (!permissions.HasFlag(CommentPermissions.Comment))
                throw new UnauthorizedAccessException($"Chybi opravneni {CommentPermissions.Comment} pro tuto CLM komentarovou operaci.");

            // The thread is created first because its generated id is the key under which Bind
            // stores the anchor row.
            var dto = CommentService.CreateThread(input, CommentEditorMode.HtmlOnly, AuthFor(anchor.ContractId, ClmVersionCommentBinding.RoleComment));
            Binding.Bind(dto.Id, anchor);
            Audit("COMMENT_CREATE", anchor, dto.Id);
            return new ClmCommentDto(dto, anchor, permissions);
        }

        /// <summary>
        /// parentId itself must have a binding row, and Add binds only roots, so passing a reply id
        /// throws here. No local flag check runs; the engine receives RoleComment for the contract
        /// owner through AuthFor.
        /// </summary>
        [Transaction]
        public CommentDto Reply(Guid parentId, CommentInput input)
        {
            var parentClm = ClmCommentDao.FindByCommentId(parentId);
            if (parentClm == null)
                throw new InvalidOperationException($"Komentar {parentId} nema CLM vazbu.");

            var dto = CommentService.Reply(parentId, input, CommentEditorMode.HtmlOnly, AuthFor(parentClm.ContractId, ClmVersionCommentBinding.RoleComment));
            Audit("COMMENT_REPLY", ToAnchor(parentClm), dto.Id);
            return dto;
        }

        [Transaction]
        public CommentDto Edit(Guid commentId, CommentInput input)
        {
            // GetRootId maps a reply to its root, since only roots carry a binding row.
            var clm = ClmCommentDao.FindByCommentId(CommentService.GetRootId(commentId));
            if (clm == null)
                throw new InvalidOperationException($"Komentar {commentId} nema CLM vazbu.");
            // Blocks only an author lacking both EditOwn and EditAny; for someone else's comment
            // it returns and the engine checks RoleEditAny.
            RequireOwnPermissionIfAuthor(commentId, clm, CommentPermissions.EditOwn, CommentPermissions.EditAny);

            var dto = CommentService.Edit(commentId, input, CommentEditorMode.HtmlOnly,
                AuthFor(clm.ContractId, ClmVersionCommentBinding.RoleEditAny));
            Audit("COMMENT_EDIT", ToAnchor(clm), commentId);
            return dto;
        }

        [Transaction]
        public void Delete(Guid commentId)
        {
            // The binding is read before deletion, so the audit entry still has the contract and
            // version after the comment is gone.
            var clm = ClmCommentDao.FindByCommentId(CommentService.GetRootId(commentId));
            if (clm == null)
                throw new InvalidOperationException($"Komentar {commentId} nema CLM vazbu.");
            RequireOwnPermissionIfAuthor(commentId, clm, CommentPermissions.DeleteOwn, CommentPermissions.DeleteAny);

            CommentService.Delete(commentId, AuthFor(clm.ContractId, ClmVersionCommentBinding.RoleDeleteAny));
            Audit("COMMENT_DELETE", ToAnchor(clm), commentId);
        }

        /// <summary>
        /// Resolve and Reopen share RoleResolve and write no audit entry.
        /// </summary>
        [Transaction]
        public void Resolve(Guid commentId)
        {
            var clm = ClmCommentDao.FindByCommentId(CommentService.GetRootId(commentId));
            if (clm == null)
                throw new InvalidOperationException($"Komentar {commentId} nema CLM vazbu.");
            CommentService.Resolve(commentId, AuthFor(clm.ContractId, ClmVersionCommentBinding.RoleResolve));
        }

        [Transaction]
        public void Reopen(Guid commentId)
        {
            var clm = ClmCommentDao.FindByCommentId(CommentService.GetRootId(commentId));
            if (clm == null)
                throw new InvalidOperationException($"Komentar {commentId} nema CLM vazbu.");
            CommentService.Reopen(commentId, AuthFor(clm.ContractId, ClmVersionCommentBinding.RoleResolve));
        }

        #endregion

        #region IClmCommentService - autorska dispozice

        [Transaction]
        public void SetDisposition(Guid rootCommentId, Guid preparedVersionId, string disposition, string reason = null)
        {
            // An id without a binding row gives a null anchor, which RequirePermission treats as
            // missing permission, so unknown ids fail with UnauthorizedAccessException rather than
            // a not-found error.
            var clm = ClmCommentDao.FindByCommentId(rootCommentId);
            // Dispozici ridi autor - bez opravneni nelze.
            RequirePermission(ToAnchor(clm), CommentPermissions.Dispose);

            if (disposition != DispositionIncorporated
                && disposition != DispositionDeclined
                && disposition != DispositionDeferred)
            {
                // Plain-string konstanty v DB nic nehlida - hlida to kod.
                throw new InvalidOperationException($"Neznama dispozice '{disposition}'.");
            }
            // Only DECLINED needs a reason; whitespace counts as missing.
            if (disposition == DispositionDeclined && string.IsNullOrWhiteSpace(reason))
                throw new InvalidOperationException("REASON je povinny pro dispozici DECLINED.");

            // The row for this root comment and prepared version is reused when found, so a second
            // call replaces the earlier disposition instead of adding another.
            var existing = DispositionDao.Find(rootCommentId, preparedVersionId);
            var row = existing ?? new ClmCommentDisposition
            {
                CommentId = rootCommentId,
                VersionId = preparedVersionId,
            };
            row.Disposition = disposition;
            // Reason is always overwritten, so switching from DECLINED to INCORPORATED without a
            // reason clears the old text.
            row.Reason = reason;
            // The caller becomes the author, replacing any earlier author on update.
            row.AuthorId = SecurityService.CurrentUser.Id;
            // Existujici radek = update.
            DispositionDao.Save(row);

            // The prepared version is audited as RoundId; a null reason is dropped because Audit
            // skips null values.
            Audit("COMMENT_DISPOSITION", ToAnchor(clm), rootCommentId,
                new Dictionary<string, object>
                {
                    { "RoundId", preparedVersionId },
                    { "Disposition", disposition },
                    { "Reason", reason },
                });
        }

        #endregion

        #region IClmCommentService - doplnkove

        [Transaction]
        public CommentPermissions GetPermissions(ClmCommentScope scope)
        {
            return Evaluate(scope.ContractId);
        }

        [Transaction]
        public IList<ClmCommentDispositionDto> GetDispositions(Guid preparedVersionId)
        {
            // A disposition is kept only if the caller has Read on the contract of its bound
            // comment, so rows whose comment has no binding are dropped. An unknown author yields
            // a null name, and a null Adddate becomes DateTime.MinValue.
            return DispositionDao.ListForVersion(preparedVersionId)
                .Where(d => HasPermission(ToAnchor(ClmCommentDao.FindByCommentId(d.CommentId)), CommentPermissions.Read))
                .Select(d => new ClmCommentDispositionDto(
                    d.Id, d.CommentId, d.VersionId, d.Disposition, d.Reason, d.AuthorId,
                    SecurityService.GetUser(d.AuthorId)?.Name, d.Adddate ?? DateTime.MinValue))
                .ToList();
        }

        [Transaction]
        public void SealRound(Guid contractId)
        {
            // The caller gets no signal of failure; only the warning log records it.
            try
            {
                // Version and slide are passed as null, the same call IsSealed in the binding uses
                // to pick a contract's roots.
                var roots = ClmCommentDao.ListRootIds(contractId, null, null);
                CommentService.Seal(roots);
                // The anchor carries only the contract id and no comment id is given, so the entry
                // holds ContractId and CommentCount.
                Audit("COMMENT_SEALED",
                    new ClmCommentAnchor(contractId, null, null, null, null, null, null),
                    null,
                    new Dictionary<string, object> { { "CommentCount", roots.Count } });
            }
            catch (Exception e)
            {
                // Zapeceti je best-effort: selhani nesmi shodit submit.
                Log.Warning(e, "SealRound pro kontrakt {ContractId} selhalo", contractId);
            }
        }

        #endregion

        #region Interni utility

        /// <summary>
        /// Enforces the chain position, then slide, then version. For example, PosX 10 without a
        /// SlideId throws, as does a SlideId without a VersionId; a contract-only anchor passes.
        /// </summary>
        private static void ValidateAnchor(ClmCommentAnchor anchor)
        {
            if (anchor.SlideId != null && !anchor.VersionId.HasValue)
                throw new InvalidOperationException("SlideId vyzaduje vyplnenou verzi.");
            if ((anchor.PosX.HasValue || anchor.PosY.HasValue) && anchor.SlideId == null)
                throw new InvalidOperationException("Souradnice vyzaduji vyplneny SlideId.");
        }

        private bool HasPermission(ClmCommentAnchor anchor, CommentPermissions required)
        {
            // A null anchor, meaning no binding row, always counts as lacking permission.
            return anchor != null && Evaluate(anchor.ContractId).HasFlag(required);
        }

        /// <summary>Opravneni aktualniho uzivatele ke komentarum kontraktu.</summary>
        private CommentPermissions Evaluate(Guid contractId)
        {
            // The owner is null when the contract or its owner is missing, and is passed to the
            // engine unchanged.
            return CommentService.Evaluate(Binding.ResolveOwner(contractId), ClmVersionCommentBinding.Roles);
        }

        private void RequirePermission(ClmCommentAnchor anchor, CommentPermissions required)
        {
            if (!HasPermission(anchor, required))
                throw new UnauthorizedAccessException($"Chybi opravneni {required} pro tuto CLM komentarovou operaci.");
        }

        /// <summary>
        /// Autorovi vlastniho komentare staci EDIT_OWN / DELETE_OWN nebo *_ANY;
        /// cizi komentar overuje engine pres roli *_ANY.
        /// </summary>
        private void RequireOwnPermissionIfAuthor(Guid commentId, ClmComment root, CommentPermissions ownFlag, CommentPermissions anyFlag)
        {
            // Only the thread root and its direct Replies are searched. A comment not found there,
            // or written by someone else, returns without a check and leaves the decision to the
            // engine role.
            var thread = CommentService.GetThread(commentId, null);
            var node = thread == null ? null : (thread.Id == commentId ? thread : thread.Replies.FirstOrDefault(r => r.Id == commentId));
            if (node == null || node.AuthorId != SecurityService.CurrentUser.Id)
                return;

            var anchor = ToAnchor(root);
            var permissions = anchor == null ? CommentPermissions.None : Evaluate(anchor.ContractId);
            // Either flag suffices, so an author with EditAny but no EditOwn may still edit; the
            // message names only the own flag.
            if (!permissions.HasFlag(ownFlag) && !permissions.HasFlag(anyFlag))
                throw new UnauthorizedAccessException($"Chybi opravneni {ownFlag} pro tuto CLM komentarovou operaci.");
        }

        private CommentActionAuthorization AuthFor(Guid contractId, string role)
        {
            return new CommentActionAuthorization(Binding.ResolveOwner(contractId), role);
        }

        /// <summary>
        /// A null row maps to a null anchor, which HasPermission turns into a failed check.
        /// </summary>
        private static ClmCommentAnchor ToAnchor(ClmComment row)
        {
            return row == null
                ? null
                : new ClmCommentAnchor(row.ContractId, row.VersionId, row.SlideId,
                    row.PosX, row.PosY, row.PosW, row.PosH);
        }

        /// <summary>
        /// Audit operaci nad komentari (COMMENT_*); selhani auditu operaci neshodi.
        /// </summary>
        private void Audit(string action, ClmCommentAnchor anchor, Guid? commentId, IDictionary<string, object> extra = null)
        {
            // Everything, including reading a null anchor, sits inside the try, so auditing never
            // aborts the operation; a null AuditService skips the write.
            try
            {
                var data = new Dictionary<string, object>
                {
                    { "ContractId", anchor.ContractId },
                };
                // Optional keys are added only when present. Extra entries overwrite base keys of
                // the same name, and null values are skipped; for example, a null Reason never
                // appears.
                if (commentId.HasValue) data["CommentId"] = commentId.Value;
                if (anchor.VersionId.HasValue) data["VersionId"] = anchor.VersionId.Value;
                if (anchor.SlideId != null) data["SlideId"] = anchor.SlideId;
                if (extra != null)
                    foreach (var kv in extra)
                        if (kv.Value != null) data[kv.Key] = kv.Value;

                AuditService?.Audit(Binding.AuditSection, action, data);
            }
            catch (Exception e)
            {
                Log.Warning(e, "ClmComment audit {Action} se nezdaril", action);
            }
        }

        #endregion
    }
}
