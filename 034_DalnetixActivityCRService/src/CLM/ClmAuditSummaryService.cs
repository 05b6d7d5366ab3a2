/*
 * Builds an audit summary for the CLM media items of a project contract: it lists the contract's
 * media, picks one media item and one of its versions, and returns item details, contract
 * identifiers, approval rows taken from audit records, and a comparison of questionnaire and
 * sharing settings stored with the version against the live ones. GetSummary drives the flow by
 * calling ListItems, the block fillers, LoadApprovals and BuildManifestRows in turn. The class
 * keeps no state between calls apart from the injected collaborators and the static logger.
 * GetFileAsApproved works on its own and returns the stored content of one version.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.ActivityCR.Service.CLM;

public class ClmAuditSummaryService : IClmAuditSummaryService
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ClmAuditSummaryService>();
    /// <summary>
    /// Only audit records whose section key matches this value (ignoring case) can become approval
    /// rows.
    /// </summary>
    private const string AuditSection = "CLM_MLR";

    /// <summary>
    /// Collaborators are assigned through properties, and no method checks them for null, so each
    /// one a method uses must be set before that method runs.
    /// </summary>
    public ISecurityService SecurityService { get; set; }
    public ICLMPresentationVersionDao VersionDao { get; set; }
    public IDao<CLMPresentation> PresentationDao { get; set; }
    public ICLMAttachmentDao AttachmentDao { get; set; }
    public ICLMDataDefinitionDao DataDao { get; set; }
    public IContractDao ContractDao { get; set; }
    public IAuditService AuditService { get; set; }
    public IManageActivityService ActivityService { get; set; }
    public IOrgUnitDao OrgUnitDao { get; set; }

    /// <summary>
    /// The DTO starts with empty blocks and CommentsAvailable false, so each early return still
    /// gives the caller a usable object.
    /// </summary>
    [Transaction]
    public ClmAuditSummaryDto GetSummary(Guid projectId, Guid mediaId, Guid? versionId)
    {
        var dto = new ClmAuditSummaryDto
        {
            ProjectId = projectId,
            MediaId = mediaId,
            Item = new ClmAuditItemBlockDto(),
            Identifiers = new ClmAuditIdentifiersBlockDto { ProjectContractId = projectId },
            CommentsAvailable = false
        };

        var items = ListItems(projectId);
        dto.Items = items;

        // An empty media id means "use the first listed item". If the project has no attachment
        // with a presentation, the id stays empty and only Items is returned.
        if (mediaId == Guid.Empty)
        {
            mediaId = items.FirstOrDefault()?.Id ?? Guid.Empty;
        }

        dto.MediaId = mediaId;

        if (mediaId == Guid.Empty)
        {
            return dto;
        }

        // An unknown media id returns Items and MediaId, with no versions or blocks filled in.
        var media = PresentationDao.Find(mediaId);
        if (media == null)
        {
            return dto;
        }

        var versions = VersionDao.ListForMedia(mediaId);
        var publishedId = media.PublishedVersion?.Id;

        dto.Versions = versions.Select(v => MapVersionRef(v, publishedId)).ToList();

        // The version is resolved in this order: explicit, published, the media's latest, then the
        // last entry in ListForMedia order. For example, with no explicit id, no published version
        // and LatestVersion v3, v3 is chosen.
        var resolvedVersionId = versionId
                                ?? publishedId
                                ?? media.LatestVersion?.Id
                                ?? versions.LastOrDefault()?.Id;

        dto.VersionId = resolvedVersionId;

        // The selected version can be null even when an id was resolved, if that id is not among
        // this media's versions. Approvals are still loaded for the resolved id, but the item
        // block shows only the name and the manifest is empty.
        var selected = resolvedVersionId == null
            ? null
            : versions.FirstOrDefault(v => v.Id == resolvedVersionId.Value);

        FillItemBlock(dto.Item, media, selected);
        FillIdentifiersBlock(dto.Identifiers, projectId, selected, versions);

        dto.Approvals = LoadApprovals(resolvedVersionId);
        dto.ManifestAsApproved = selected == null
            ? new List<ClmAuditManifestRowDto>()
            : BuildManifestRows(selected, media.Questionaire, media.Manifest);
        // This flag only checks the stored Size, while GetFileAsApproved reads the actual content
        // and can still return null.
        dto.FileAsApprovedAvailable = selected != null && selected.Size > 0;

        return dto;
    }

    /// <summary>
    /// Each attachment contributes only its first presentation, and attachments without one are
    /// skipped. CurrentState uses the published version's state when there is one, otherwise the
    /// media status code as text.
    /// </summary>
    public IList<ClmAuditItemRefDto> ListItems(Guid projectId)
    {
        var result = new List<ClmAuditItemRefDto>();
        var attachments = AttachmentDao.ListMediaForContract(projectId);

        foreach (var attachment in attachments)
        {
            var media = attachment.ClmPresentations?.FirstOrDefault();
            if (media == null) continue;

            result.Add(new ClmAuditItemRefDto
            {
                Id = media.Id,
                Name = media.Name,
                JobCodeRoot = media.JobCodeRoot,
                PublishedVersion = media.PublishedVersion?.Version,
                CurrentState = media.PublishedVersion?.StateCode ?? media.StatusCode.ToString()
            });
        }

        return result;
    }

    public IList<ClmAuditVersionRefDto> ListVersions(Guid mediaId)
    {
        // The published version is looked up separately so each listed version can be flagged by
        // comparing ids.
        var publishedId = VersionDao.GetPublished(mediaId)?.Id;
        return VersionDao.ListForMedia(mediaId).Select(v => MapVersionRef(v, publishedId)).ToList();
    }

    /// <summary>
    /// Returns null when the version is unknown or its content is null or empty. The file name is
    /// the version Url, or "version-{id}" when that is empty, and the MIME type comes from the
    /// extension of that name.
    /// </summary>
    public ClmAuditFileDto GetFileAsApproved(Guid versionId)
    {
        var version = VersionDao.Find(versionId);
        if (version == null)
        {
            return null;
        }

        var bytes = DataDao.GetClmVersionContent(versionId);
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }

        var fileName = string.IsNullOrEmpty(version.Url) ? $"version-{versionId}" : version.Url;
        return new ClmAuditFileDto
        {
            Content = bytes,
            FileName = fileName,
            ContentType = Dalnetix.Common.Dto.Helper.AttachmentExt.GetMimeTypeForFileExtension(fileName)
        };
    }

    /// <summary>
    /// IsPublished is true only when a published id exists and equals this version's id. A null
    /// published id leaves every version unflagged.
    /// </summary>
    private static ClmAuditVersionRefDto MapVersionRef(CLMPresentationVersion v, Guid? publishedId) => new()
    {
        Id = v.Id,
        Seq = v.Seq,
        Version = v.Version,
        IsMajor = v.IsMajor,
        StateCode = v.StateCode,
        IsPublished = publishedId.HasValue && v.Id == publishedId.Value,
        IsLegacyBaseline = v.StateCode == "LEGACY_BASELINE",
        DateOfPreparation = v.DateOfPreparation
    };

    private static void FillItemBlock(ClmAuditItemBlockDto block, CLMPresentation media, CLMPresentationVersion selected)
    {
        block.ItemName = media.Name;
        if (selected == null)
        {
            return;
        }

        block.JobCode = selected.JobCode;
        block.Version = selected.Version;
        block.DateOfPreparation = selected.DateOfPreparation;
        block.CurrentState = selected.StateCode;
        block.IsLegacyBaseline = selected.StateCode == "LEGACY_BASELINE";
        // ApprovedOn reuses DateOfPreparation only for PUBLISHED or SUPERSEDED versions and is
        // null for any other state.
        block.ApprovedOn = (selected.StateCode == "PUBLISHED" || selected.StateCode == "SUPERSEDED")
            ? selected.DateOfPreparation
            : null;
    }

    /// <summary>
    /// Contract identifiers are filled even when no version is selected. The parent label appends
    /// the type name in parentheses when one exists, so a number "P-100" with type "Master" gives
    /// "P-100 (Master)".
    /// </summary>
    private void FillIdentifiersBlock(ClmAuditIdentifiersBlockDto block, Guid projectId,
                                      CLMPresentationVersion selected, IList<CLMPresentationVersion> versions)
    {
        block.ProjectContractId = projectId;
        block.DigiSignRef = selected?.DigiSignRef;

        var contract = ContractDao.GetDetail(projectId);
        if (contract != null)
        {
            block.ProjectNumber = contract.Number;
            if (contract.ParentContract != null)
            {
                var parent = contract.ParentContract;
                var type = parent.Type?.Name;
                block.ParentReferenceProject = new ClmAuditRefLinkDto
                {
                    Id = parent.Id,
                    Label = string.IsNullOrEmpty(type) ? parent.Number : parent.Number + " (" + type + ")"
                };
            }
        }

        if (selected == null)
        {
            return;
        }

        // The previous version is searched for only within this media's version list, so a
        // ReplacesId pointing elsewhere leaves no link.
        if (selected.ReplacesId.HasValue)
        {
            var previous = versions.FirstOrDefault(v => v.Id == selected.ReplacesId.Value);
            if (previous != null)
            {
                block.PreviousVersion = new ClmAuditVersionLinkDto { VersionId = previous.Id, Version = previous.Version };
            }
        }

        // The next version is the first one whose ReplacesId points at the selected version. Only
        // one is linked even if several replace it.
        var next = versions.FirstOrDefault(v => v.ReplacesId.HasValue && v.ReplacesId.Value == selected.Id);
        if (next != null)
        {
            block.NextVersion = new ClmAuditVersionLinkDto { VersionId = next.Id, Version = next.Version };
        }
    }

    /// <summary>
    /// An empty list is returned when no version id was resolved.
    /// </summary>
    private IList<ClmAuditApprovalRowDto> LoadApprovals(Guid? versionId)
    {
        var rows = new List<ClmAuditApprovalRowDto>();
        if (versionId == null)
        {
            return rows;
        }

        IList<AuditRecordDto> records;
        try
        {
            records = AuditService.Search(new AuditSearchFilterDto
            {
                Key = "VersionId",
                Value = versionId.Value.ToString()
            });
        }
        catch (Exception ex)
        {
            // A failing audit search is logged and yields no rows, so the rest of the summary is
            // still returned.
            Log.Warning(ex, "Audit Summary: cteni Approvals pro verzi {VersionId} se nezdarilo", versionId);
            return rows;
        }

        // A null result from the search is treated as no records.
        foreach (var r in records ?? Enumerable.Empty<AuditRecordDto>())
        {
            if (!string.Equals(r.Section?.Key, AuditSection, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            var verdict = VerdictFromAction(r.Action?.Key);
            if (verdict == null)
            {
                continue;
            }

            // The approver comes from the record item "ApproverUserId" when that parses as a Guid,
            // otherwise from the record's User. Guid.Empty leaves both the id and the name null,
            // and an unknown user leaves only the name null.
            var approver = GuidItem(r, "ApproverUserId") ?? r.User;
            rows.Add(new ClmAuditApprovalRowDto
            {
                Verdict = verdict,
                ApproverUserId = approver == Guid.Empty ? null : approver,
                Approver = approver == Guid.Empty ? null : SecurityService.GetUser(approver)?.Name,
                ActedOn = r.Date,
                Note = StringItem(r, "Note"),
                Role = null,
                ToState = null
            });
        }

        // Rows are ordered by ActedOn, oldest first, regardless of the order of the search
        // results.
        return rows.OrderBy(x => x.ActedOn).ToList();
    }

    /// <summary>
    /// Matching is case-sensitive, and any other action key returns null, so that record is
    /// skipped.
    /// </summary>
    private static string VerdictFromAction(string actionKey) => actionKey switch
    {
        "VERSION_SUBMIT" => "SUBMITTED",
        "VERSION_APPROVE" => "APPROVED",
        "VERSION_REJECT" => "REJECTED",
        "VERSION_PUBLISH" => "PUBLISHED",
        _ => null
    };

    /// <summary>
    /// Uses the first item whose key matches exactly. A missing item, or a value that is not a
    /// Guid, gives null.
    /// </summary>
    private static Guid? GuidItem(AuditRecordDto r, string key)
    {
        var item = r.Items?.FirstOrDefault(i => i.Key == key);
        return Guid.TryParse(item?.Value?.ToString(), out var g) ? g : null;
    }

    private static string StringItem(AuditRecordDto r, string key)
    {
        var item = r.Items?.FirstOrDefault(i => i.Key == key);
        return item?.Value?.ToString();
    }

    /// <summary>
    /// Compares settings captured on the version (the Qnr* fields and its manifest) with the live
    /// questionnaire and the live manifest. Rows are added in a fixed order, grouped by the first
    /// argument.
    /// </summary>
    private IList<ClmAuditManifestRowDto> BuildManifestRows(CLMPresentationVersion snap, StdQuestionaire live, string liveManifest)
    {
        var rows = new List<ClmAuditManifestRowDto>();

        void Add(string group, string setting, string atApproval, string current)
        {
            // The comparison is ordinal, with null treated as empty. For example, "Yes" at
            // approval and "No" now gives ChangedSinceApproval true and CurrentValue "No", while
            // equal values leave CurrentValue null.
            rows.Add(new ClmAuditManifestRowDto
            {
                Group = group,
                Setting = setting,
                ValueAtApproval = atApproval,
                ChangedSinceApproval = !string.Equals(atApproval ?? "", current ?? "", StringComparison.Ordinal),
                CurrentValue = string.Equals(atApproval ?? "", current ?? "", StringComparison.Ordinal) ? null : current
            });
        }

        const string validity = "Validity";
        // When there is no live questionnaire, every current value is empty, so any non-empty
        // snapshot value is reported as changed.
        Add(validity, "Active from", Date(snap.QnrActiveFrom), Date(live?.ActiveFrom));
        Add(validity, "Active to", Date(snap.QnrActiveTo), Date(live?.ActiveTo));

        // Activity type names are loaded once per call. ToDictionary throws if two types share an
        // id, and an unknown id resolves to null, which makes the raw token show.
        var activityTypeNames = ActivityService.GetAvailableActivity().ToDictionary(a => a.Id, a => a.Name);

        const string targeting = "Target restrictions";
        Add(targeting, "Org units",
            IdListWithNames(snap.QnrOrgUnitList, id => OrgUnitDao.Find(id)?.Name),
            IdListWithNames(live?.OrgUnitList, id => OrgUnitDao.Find(id)?.Name));
        Add(targeting, "Specializations",
            IdListWithNames(snap.QnrSpecializationList, id => AbstractEnumerationTable<Specializations, OrderedKeyNameWithExtIdDto>.ET.FindById(id)?.Name),
            IdListWithNames(live?.SpecializationList, id => AbstractEnumerationTable<Specializations, OrderedKeyNameWithExtIdDto>.ET.FindById(id)?.Name));
        Add(targeting, "Activity types",
            IdListWithNames(snap.QnrActivityTypeList, id => activityTypeNames.GetValueOrDefault(id)),
            IdListWithNames(live?.ActivityTypeList, id => activityTypeNames.GetValueOrDefault(id)));
        Add(targeting, "DRAMEREX types",
            IdListWithNames(snap.QnrDramerexTypeList, id => AbstractEnumerationTable<CLMPersonTypes, DramerexTypeDto>.ET.FindById(id)?.Name),
            IdListWithNames(live?.DramerexTypeList, id => AbstractEnumerationTable<CLMPersonTypes, DramerexTypeDto>.ET.FindById(id)?.Name));
        // Person types are tried first and institution types only when no person type matches.
        string PersonOrInstitutionName(Guid id) =>
            AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET.FindById(id)?.Name
            ?? AbstractEnumerationTable<UprInstitutionTypes, DramerexTypeDto>.ET.FindById(id)?.Name;
        // Visit frequency tokens are shown as stored, without name lookup.
        Add(targeting, "Visit frequency", IdList(snap.QnrVisitFrequencyList), IdList(live?.VisitFrequencyList));

        const string userTargeting = "User restrictions";
        Add(userTargeting, "Person / institution types",
            IdListWithNames(snap.QnrPersonOrInstitutionTypeList, PersonOrInstitutionName),
            IdListWithNames(live?.PersonOrInstitutionTypeList, PersonOrInstitutionName));
        Add(userTargeting, "Mandatory", YesNo(snap.QnrMandatory), YesNo(live?.Mandatory));
        Add(userTargeting, "Closed", YesNo(snap.QnrClosed), YesNo(live?.Closed));
        Add(userTargeting, "Active flag", YesNo(snap.QnrActive), YesNo(live?.Active));

        // Both manifests go through the same parser, so missing or broken XML on either side
        // compares as default values.
        var s1 = ParseSharing(snap.Manifest);
        var s2 = ParseSharing(liveManifest);

        const string sharing = "Sharing";
        Add(sharing, "Sharing enabled", Bool(s1.Enabled), Bool(s2.Enabled));
        Add(sharing, "Download link - copy", Bool(s1.CopyLink), Bool(s2.CopyLink));
        Add(sharing, "Download link - email", Bool(s1.ServerEmail), Bool(s2.ServerEmail));
        Add(sharing, "Native device share", Bool(s1.NativeDevice), Bool(s2.NativeDevice));
        Add(sharing, "Landing site - copy link", LsDays(s1.LandingSiteCopyLink), LsDays(s2.LandingSiteCopyLink));
        Add(sharing, "Landing site - server email", LsDays(s1.LandingSiteServerEmail), LsDays(s2.LandingSiteServerEmail));

        return rows;
    }

    /// <summary>
    /// Dates use the invariant culture and a year-month-day format, so the comparison does not
    /// depend on the server locale. Null gives an empty string.
    /// </summary>
    private static string Date(DateTime? d) => d?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// Splits on ';', trims each token and drops empty ones, then prefixes the count, so "a; b;;"
    /// becomes "2: a; b" and an empty input gives "".
    /// </summary>
    private static string IdList(string raw)
    {
        var tokens = (raw ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        return tokens.Length == 0 ? "" : $"{tokens.Length}: {string.Join("; ", tokens)}";
    }

    /// <summary>
    /// Tokens that parse as Guids are replaced by their resolved name when one is found. Any other
    /// token is kept as written, and the count prefix counts every token.
    /// </summary>
    private static string IdListWithNames(string raw, Func<Guid, string> resolveName)
    {
        var tokens = (raw ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (tokens.Length == 0)
        {
            return "";
        }

        var names = tokens.Select(s => Guid.TryParse(s, out var g) ? resolveName(g) ?? s : s);
        return $"{tokens.Length}: {string.Join("; ", names)}";
    }

    /// <summary>
    /// A null value gives an empty string, zero gives "No" and any other number gives "Yes".
    /// </summary>
    private static string YesNo(int? v) => v.HasValue ? (v.Value != 0 ? "Yes" : "No") : "";

    private static string Bool(bool v) => v ? "Yes" : "No";

    /// <summary>
    /// A negative value reads as "off", zero as "unlimited", and for example 7 as "7 days".
    /// </summary>
    private static string LsDays(int v) => v < 0 ? "off" : (v == 0 ? "unlimited" : $"{v} days");

    private struct SharingSnapshot
    {
        public bool Enabled, CopyLink, ServerEmail, NativeDevice, OnlineDirectDownload;
        public int LandingSiteCopyLink, LandingSiteServerEmail;
    }

    private static SharingSnapshot ParseSharing(string manifestXml)
    {
        // Landing-site values start at -1 so that missing elements show as "off" rather than
        // "unlimited".
        var s = new SharingSnapshot { LandingSiteCopyLink = -1, LandingSiteServerEmail = -1 };
        if (string.IsNullOrWhiteSpace(manifestXml))
        {
            return s;
        }

        try
        {
            // The manifest must have a root element clm-app with a settings child, otherwise all
            // defaults are returned.
            var settings = XDocument.Parse(manifestXml).Element("clm-app")?.Element("settings");
            if (settings == null)
            {
                return s;
            }

            // Without a sharing element, only the flat allow-sharing and allow-link-sharing
            // settings are read, and the other flags stay false.
            var sharing = settings.Element("sharing");
            if (sharing != null)
            {
                s.Enabled = IsTrue(sharing.Attribute("enabled")?.Value);
                s.CopyLink = IsTrue(sharing.Element("copy-link")?.Value);
                s.ServerEmail = IsTrue(sharing.Element("server-email")?.Value);
                s.NativeDevice = IsTrue(sharing.Element("default-native")?.Value);
                s.OnlineDirectDownload = IsTrue(sharing.Element("online-direct-download")?.Value);
                s.LandingSiteCopyLink = ParseInt(sharing.Element("ls-copy-link")?.Value, -1);
                s.LandingSiteServerEmail = ParseInt(sharing.Element("ls-server-email")?.Value, -1);
            }
            else
            {
                s.Enabled = IsTrue(settings.Element("allow-sharing")?.Value);
                s.CopyLink = IsTrue(settings.Element("allow-link-sharing")?.Value);
            }
        }
        catch (Exception ex)
        {
            // When the XML cannot be parsed, the defaults are returned after the warning is
            // logged.
            Log.Warning(ex, "Audit Summary: manifest se nepodarilo naparsovat (sharing blok vynechan)");
        }

        return s;
    }

    /// <summary>
    /// Only "true", in any letter case, counts as set, so "1" or "yes" read as false.
    /// </summary>
    private static bool IsTrue(string v) => string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// A missing or non-numeric value falls back to the given default, which is -1 in this file.
    /// </summary>
    private static int ParseInt(string v, int fallback) => int.TryParse(v, out var i) ? i : fallback;
}
