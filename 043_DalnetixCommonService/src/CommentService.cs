/*
 * Manages two-level comment threads: it reads them as trees with counts and edit history, creates
 * roots and replies, edits with history snapshots, resolves, reopens, soft-deletes and seals. Most
 * write operations follow the same path. They load the comment through CommentDao, reject sealed
 * threads via IsSealed, and check the caller against the optional role in
 * CommentActionAuthorization. They then normalise the body through ApplyBody where there is one,
 * save, and write an audit entry. Reads take a flat list from the DAO, and BuildTree groups it
 * into roots whose replies are ordered by Adddate. The sealed flag lives on the root, so a reply's
 * lock is read from its parent.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Ganss.Xss;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Service;

public class CommentService : ICommentService
{
    private static readonly ILogger Log = Serilog.Log.ForContext<CommentService>();
    /// <summary>
    /// Section name passed with every entry written by Audit.
    /// </summary>
    private const string AuditSection = "COMMENT";

    /// <summary>
    /// Stored values of the entity's Format field; MapNode maps anything other than FormatHtml to
    /// text.
    /// </summary>
    private const string FormatText = "TEXT";
    private const string FormatHtml = "HTML";
    /// <summary>
    /// The only State values set here; GetThreads and GetCounts compare against StateResolved.
    /// </summary>
    private const string StateOpen = "OPEN";
    private const string StateResolved = "RESOLVED";

    /// <summary>Max delka textu komentare (znaky).</summary>
    private const int MaxLength = 32000;

    /// <summary>
    /// Dependencies are set through properties; all except AuditService are used without null
    /// checks.
    /// </summary>
    public ICommentDao CommentDao { get; set; }
    public ICommentHistoryDao CommentHistoryDao { get; set; }
    public Security.Service.Contract.ISecurityService SecurityService { get; set; }
    public IAuditService AuditService { get; set; }
    public HtmlSanitizer Sanitizer { get; set; }

    #region Cteni

    /// <summary>
    /// Duplicate ids collapse in the set before both the DAO query and tree building.
    /// </summary>
    [Transaction]
    public IList<CommentDto> GetThreads(IEnumerable<Guid> rootIds, bool includeResolved = true, CommentActionAuthorization auth = null)
    {
        EnsureAuthorized(auth);
        var roots = new HashSet<Guid>(rootIds);
        var flat = CommentDao.ListThreads(roots);
        var result = BuildTree(flat, roots, MapNode);
        // Filtering happens after the tree is built, so a resolved root is dropped together with
        // all its replies.
        if (!includeResolved)
        {
            result = result.Where(t => t.State != StateResolved).ToList();
        }

        return result;
    }

    [Transaction]
    public CommentDto GetThread(Guid commentId, CommentActionAuthorization auth = null)
    {
        // Any comment id, root or reply, resolves to its root; the whole thread is returned
        // including resolved ones, or null if the root is not in the DAO result.
        var rootId = GetRootId(commentId);
        return GetThreads([rootId], true, auth).FirstOrDefault();
    }

    [Transaction]
    public Guid GetRootId(Guid commentId)
    {
        var rootId = CommentDao.FindRootId(commentId);
        // A null from FindRootId means the id is treated as its own root.
        return rootId ?? commentId;
    }

    /// <summary>
    /// View acts as a gate: with no owner or no View right the result is None whatever the other
    /// roles allow. Each further role adds its flag independently, and Comment grants both Comment
    /// and EditOwn. Example: View and Resolve only gives Read | Resolve.
    /// </summary>
    public CommentPermissions Evaluate(Guid? owner, CommentRoles roles)
    {
        if (!owner.HasValue || !SecurityService.IsAuthorized(roles.View, owner.Value))
        {
            return CommentPermissions.None;
        }

        var permissions = CommentPermissions.Read;
        if (SecurityService.IsAuthorized(roles.Comment, owner.Value))
        {
            permissions |= CommentPermissions.Comment | CommentPermissions.EditOwn;
        }

        if (SecurityService.IsAuthorized(roles.Resolve, owner.Value))
        {
            permissions |= CommentPermissions.Resolve;
        }

        if (SecurityService.IsAuthorized(roles.Dispose, owner.Value))
        {
            permissions |= CommentPermissions.Dispose;
        }

        if (SecurityService.IsAuthorized(roles.EditAny, owner.Value))
        {
            permissions |= CommentPermissions.EditAny;
        }

        if (SecurityService.IsAuthorized(roles.DeleteAny, owner.Value))
        {
            permissions |= CommentPermissions.DeleteAny;
        }

        return permissions;
    }

    [Transaction]
    public IList<CommentHistoryDto> GetHistory(Guid commentId, CommentActionAuthorization auth = null)
    {
        EnsureAuthorized(auth);
        // Format is inferred from Html being non-null, which matches ApplyBody clearing Html for
        // text. An unknown author gives a null name, and a missing Adddate becomes the default
        // DateTime.
        return CommentHistoryDao.ListForComment(commentId).Select(h => new CommentHistoryDto(
            h.Id,
            h.Html != null ? CommentFormat.Html : CommentFormat.Text,
            h.Html,
            h.Plain,
            SecurityService.GetUser(h.AuthorId)?.Name,
            h.Adddate.GetValueOrDefault())).ToList();
    }

    [Transaction]
    public CommentCounts GetCounts(IEnumerable<Guid> rootIds, CommentActionAuthorization auth = null)
    {
        EnsureAuthorized(auth);
        var roots = new HashSet<Guid>(rootIds);
        // Only rows whose own id was requested are counted, so replies returned by ListThreads are
        // excluded. Example: 3 roots with 1 resolved gives CommentCounts(3, 2, 1), the middle
        // value being total minus resolved.
        var list = CommentDao.ListThreads(roots).Where(c => roots.Contains(c.Id)).ToList();
        var total = list.Count;
        var resolved = list.Count(c => c.State == StateResolved);
        return new CommentCounts(total, total - resolved, resolved);
    }

    #endregion Cteni

    #region Zapis - editor komentare (deleguje do SAO CommentEditor, typy shodne)

    [Transaction]
    public CommentDto CreateThread(CommentInput input, CommentEditorMode allowed = CommentEditorMode.Both, CommentActionAuthorization auth = null)
    {
        // Authorization runs before anything is built; the new root belongs to the current user,
        // is open and is unsealed.
        EnsureAuthorized(auth);
        var comment = new Domain.Comment
        {
            ParentId = null,
            AuthorId = SecurityService.CurrentUser.Id,
            State = StateOpen,
            Sealed = false
        };
        // The body is validated and sanitised before the first save, so a rejected body saves
        // nothing.
        ApplyBody(comment, input, allowed);
        comment = CommentDao.Save(comment);
        Audit("COMMENT_CREATE", comment);
        // A new comment has no replies, so the mapped node simply gets an empty list.
        return MapNode(comment) with { Replies = new List<CommentDto>() };
    }

    [Transaction]
    public CommentDto Reply(Guid parentId, CommentInput input, CommentEditorMode allowed = CommentEditorMode.Both, CommentActionAuthorization auth = null)
    {
        // The parent must exist and be a root. This keeps threads at two levels, which BuildTree
        // and IsSealed rely on.
        var parent = CommentDao.Find(parentId);
        if (parent is null)
        {
            throw new InvalidOperationException($"Komentar {parentId} neexistuje.");
        }

        if (parent.ParentId.HasValue)
        {
            throw new InvalidOperationException("Odpoved lze pripojit jen ke koreni vlakna - vlakno ma jen 2 urovne.");
        }

        // Existence and level are checked first, so a bad parent reports InvalidOperationException
        // before any UnauthorizedAccessException.
        EnsureAuthorized(auth);
        // The lock is read from the parent, which here is always the thread root.
        EnsureNotSealed(parent);
        var comment = new Domain.Comment
        {
            ParentId = parentId,
            AuthorId = SecurityService.CurrentUser.Id,
            State = StateOpen,
            Sealed = false
        };
        ApplyBody(comment, input, allowed);
        comment = CommentDao.Save(comment);
        Audit("COMMENT_REPLY", comment);
        return MapNode(comment) with { Replies = new List<CommentDto>() };
    }

    [Transaction]
    public CommentDto Edit(Guid commentId, CommentInput input, CommentEditorMode allowed = CommentEditorMode.Both, CommentActionAuthorization auth = null)
    {
        var comment = CommentDao.Find(commentId);
        if (comment is null)
        {
            throw new InvalidOperationException($"Komentar {commentId} neexistuje.");
        }

        // Sealed is checked before authorship; the author may edit without the role in auth.
        EnsureNotSealed(comment);
        EnsureIsAuthorOrAuthorized(comment, auth);

        // Puvodni verze jde do historie vzdycky.
        var snapshot = new Domain.CommentHistory
        {
            CommentId = comment.Id,
            AuthorId = comment.AuthorId,
            Html = comment.Html,
            Plain = comment.Plain
        };
        // The old body is saved as history before ApplyBody overwrites it; GetHistory and
        // MapNode's previous-versions flag read these rows.
        CommentHistoryDao.Save(snapshot);

        ApplyBody(comment, input, allowed);
        comment = CommentDao.Save(comment);
        Audit("COMMENT_EDIT", comment);
        return MapNode(comment) with { Replies = new List<CommentDto>() };
    }

    #endregion

    #region Zapis - stav a stromova post-akce vlakna (dispose/resolve/delete)

    /// <summary>
    /// Only roots can be resolved; the resolver and time are recorded and later cleared by Reopen.
    /// </summary>
    [Transaction]
    public void Resolve(Guid commentId, CommentActionAuthorization auth = null)
    {
        var comment = CommentDao.Find(commentId);
        if (comment is null)
        {
            throw new InvalidOperationException($"Komentar {commentId} neexistuje.");
        }

        if (comment.ParentId.HasValue)
        {
            throw new InvalidOperationException("Resolvovat lze jen koren vlakna.");
        }

        EnsureAuthorized(auth);
        EnsureNotSealed(comment);
        comment.State = StateResolved;
        comment.ResolvedById = SecurityService.CurrentUser.Id;
        comment.ResolvedOn = DateTime.Now.ToUtcKind();
        CommentDao.Save(comment);
        Audit("COMMENT_RESOLVE", comment);
    }

    [Transaction]
    public void Reopen(Guid commentId, CommentActionAuthorization auth = null)
    {
        var comment = CommentDao.Find(commentId);
        if (comment is null)
        {
            throw new InvalidOperationException($"Komentar {commentId} neexistuje.");
        }

        if (comment.ParentId.HasValue)
        {
            throw new InvalidOperationException("Znovuotevrit lze jen koren vlakna.");
        }

        EnsureAuthorized(auth);
        EnsureNotSealed(comment);
        comment.State = StateOpen;
        comment.ResolvedById = null;
        comment.ResolvedOn = null;
        CommentDao.Save(comment);
        Audit("COMMENT_REOPEN", comment);
    }

    /// <summary>
    /// This is a soft delete: the row stays and only DeletedById and DeletedOn are set, replies are
    /// untouched, and MapNode still returns the node with a deleted flag.
    /// </summary>
    [Transaction]
    public void Delete(Guid commentId, CommentActionAuthorization auth = null)
    {
        var comment = CommentDao.Find(commentId);
        if (comment is null)
        {
            throw new InvalidOperationException($"Komentar {commentId} neexistuje.");
        }

        EnsureNotSealed(comment);
        EnsureIsAuthorOrAuthorized(comment, auth);
        comment.DeletedById = SecurityService.CurrentUser.Id;
        comment.DeletedOn = DateTime.Now.ToUtcKind();
        CommentDao.Save(comment);
        Audit("COMMENT_DELETE", comment);
    }

    #endregion

    #region API klienta (serverove volane operace nad stromy)

    /// <summary>
    /// Neither authorization nor the sealed state is checked, so sealing an already sealed root
    /// saves and audits it again. Unknown ids are skipped, but a reply id throws after the earlier
    /// roots in the loop have already been saved.
    /// </summary>
    [Transaction]
    public void Seal(IEnumerable<Guid> rootIds)
    {
        foreach (var rootId in rootIds)
        {
            var comment = CommentDao.Find(rootId);
            if (comment is null)
            {
                continue;
            }

            if (comment.ParentId.HasValue)
            {
                throw new InvalidOperationException("Zamknout lze jen koren vlakna.");
            }

            comment.Sealed = true;
            CommentDao.Save(comment);
            Audit("COMMENT_SEAL", comment);
        }
    }

    /// <summary>
    /// An unknown id returns false. A reply returns its parent's flag, or false if that parent is
    /// missing, and a root returns its own flag; one lookup is enough because threads have two
    /// levels.
    /// </summary>
    [Transaction]
    public bool IsSealed(Guid commentId)
    {
        var comment = CommentDao.Find(commentId);
        if (comment is null)
        {
            return false;
        }

        if (comment.ParentId.HasValue)
        {
            return CommentDao.Find(comment.ParentId.Value)?.Sealed == true;
        }

        return comment.Sealed;
    }

    #endregion

    #region Auth

    /// <summary>
    /// Each format must be allowed by the mode: Text by Both or TextOnly, Html by HtmlOnly or Both,
    /// and any other format value is rejected. Example: Html with TextOnly throws.
    /// </summary>
    private void ApplyBody(Domain.Comment comment, CommentInput input, CommentEditorMode allowed)
    {
        if (input is null)
        {
            throw new ArgumentNullException(nameof(input));
        }

        var supported = input.Format switch
        {
            CommentFormat.Text => allowed == CommentEditorMode.Both || allowed == CommentEditorMode.TextOnly,
            CommentFormat.Html => allowed == CommentEditorMode.HtmlOnly || allowed == CommentEditorMode.Both,
            _ => false
        };
        if (!supported)
        {
            throw new InvalidOperationException($"Format {input.Format} neni pro tohle misto povoleny ({allowed}).");
        }

        if (input.Format == CommentFormat.Html)
        {
            // Plain text is derived from the sanitised markup, so both stored fields come from the
            // cleaned HTML.
            var sanitized = CommentTextTools.Sanitize(Sanitizer, input.Body);
            var plain = CommentTextTools.DerivePlainText(sanitized);
            comment.Format = FormatHtml;
            comment.Html = sanitized;
            comment.Plain = plain;
        }
        else
        {
            comment.Format = FormatText;
            comment.Html = null;
            // A null text body is stored as empty, and Html is cleared so the stored format and
            // the nullness of Html agree.
            comment.Plain = input.Body ?? string.Empty;
        }

        // The limit is checked after sanitising and applies to each field separately; an HTML body
        // of 32001 characters is rejected even if its plain text is short.
        if ((comment.Html?.Length ?? 0) > MaxLength || (comment.Plain?.Length ?? 0) > MaxLength)
        {
            throw new InvalidOperationException($"Text komentare presahuje maximalni delku {MaxLength} znaku.");
        }
    }

    /// <summary>
    /// IsSealed reloads by id, so for a reply the root's flag decides.
    /// </summary>
    private void EnsureNotSealed(Domain.Comment node)
    {
        if (IsSealed(node.Id))
        {
            throw new InvalidOperationException("Vlakno je zamcene, zmena neni mozna.");
        }
    }

    /// <summary>
    /// The current user's id becomes the owner when auth names no related owner.
    /// </summary>
    private void EnsureAuthorized(CommentActionAuthorization auth)
    {
        var watcherId = SecurityService.CurrentUser.Id;
        if (!IsActionAllowed(watcherId, auth, (role, owner) => SecurityService.IsAuthorized(role, owner)))
        {
            throw new UnauthorizedAccessException($"Chybi opravneni '{auth?.RoleName}' pro tuto komentarovou operaci.");
        }
    }

    /// <summary>
    /// Editovat/smazat muze autor vlastniho komentare bez dalsiho opravneni.
    /// Komentar jineho uzivatele vyzaduje opravneni predane v <paramref name="auth"/>.
    /// </summary>
    private void EnsureIsAuthorOrAuthorized(Domain.Comment comment, CommentActionAuthorization auth)
    {
        var watcherId = SecurityService.CurrentUser.Id;
        if (comment.AuthorId == watcherId)
        {
            return;
        }

        EnsureAuthorized(auth);
    }

    /// <summary>
    /// A null auth or a null RoleName allows the action. Otherwise the role is checked against
    /// RelatedEntityOwner, or against watcherId when that is null; for example role "X" with no
    /// owner calls isAuthorized("X", watcherId). The check is passed in as a delegate, so the
    /// method needs no instance.
    /// </summary>
    public static bool IsActionAllowed(Guid watcherId, CommentActionAuthorization auth, Func<string, Guid, bool> isAuthorized)
    {
        if (auth?.RoleName is null)
        {
            return true;
        }

        var owner = auth.RelatedEntityOwner ?? watcherId;
        return isAuthorized(auth.RoleName, owner);
    }

    #endregion

    #region Mapovani a sestaveni stromu

    /// <summary>
    /// Each node costs up to three user lookups and one history query, so a tree of N nodes makes N
    /// history queries.
    /// </summary>
    private CommentDto MapNode(Domain.Comment c)
    {
        var authorName = SecurityService.GetUser(c.AuthorId)?.Name;
        var deletedByName = c.DeletedById.HasValue ? SecurityService.GetUser(c.DeletedById.Value)?.Name : null;
        var resolvedByName = c.ResolvedById.HasValue ? SecurityService.GetUser(c.ResolvedById.Value)?.Name : null;
        var previousVersions = CommentHistoryDao.ListForComment(c.Id).Count > 0;
        return new CommentDto(
            c.Id,
            c.ParentId,
            c.AuthorId,
            authorName,
            c.Format == FormatHtml ? CommentFormat.Html : CommentFormat.Text,
            c.Html,
            c.Plain,
            c.State,
            c.ResolvedById,
            resolvedByName,
            c.ResolvedOn,
            c.DeletedById.HasValue,
            deletedByName,
            c.Sealed,
            previousVersions,
            c.Adddate.GetValueOrDefault(),
            new List<CommentDto>());
    }

    /// <summary>
    /// Sestavi stromy komentaru - koreny seradi v poradi predanych id, odpovedi k nim
    /// podle Adddate (nejstarsi prvni). Koreny, ktere v seznamu chybi, se preskoci.
    /// </summary>
    public static IList<CommentDto> BuildTree(
        IList<Comment> flat,
        IEnumerable<Guid> rootIds,
        Func<Comment, CommentDto> mapNode)
    {
        // ToDictionary throws if flat holds the same root id twice. Replies are sorted ascending
        // by Adddate, and a null Adddate sorts first.
        var roots = flat.Where(c => c.ParentId == null).ToDictionary(c => c.Id);
        var repliesByParent = flat
            .Where(c => c.ParentId != null)
            .GroupBy(c => c.ParentId!.Value)
            .ToDictionary(g => g.Key, g => g.OrderBy(c => c.Adddate).ToList());

        var result = new List<CommentDto>();
        // Output follows the enumeration of rootIds. Requested ids that are not roots in flat are
        // skipped, and replies whose parent was not requested never appear.
        foreach (var rootId in rootIds)
        {
            if (!roots.TryGetValue(rootId, out var root))
            {
                continue;
            }

            var replies = repliesByParent.TryGetValue(rootId, out var list)
                ? list.Select(mapNode).ToList()
                : new List<CommentDto>();
            // Replies are mapped first and then replace the empty list that MapNode gives the
            // root.
            result.Add(mapNode(root) with { Replies = replies });
        }

        return result;
    }
    #endregion

    #region Audit

    /// <summary>
    /// Audit failures are logged as a warning and not rethrown, so they never fail the write
    /// itself; a null AuditService skips auditing, and ParentId is added only for replies.
    /// </summary>
    private void Audit(string action, Domain.Comment comment)
    {
        try
        {
            var data = new Dictionary<string, object>
            {
                { "CommentId", comment.Id },
                { "AuthorId", comment.AuthorId },
                { "Action", action }
            };
            if (comment.ParentId.HasValue)
            {
                data["ParentId"] = comment.ParentId.Value;
            }

            AuditService?.Audit(AuditSection, action, data);
        }
        catch(Exception ex)
        {
            Log.Warning(ex, "Comment {CommentId}: audit {Action} se nezdaril", comment.Id, action);
        }
    }

    #endregion
}
