/*
 * Builds presentation action instances and parses CLM package manifests into cached configuration
 * objects. GetConfig reads the manifest's settings block and derives compression, single-file,
 * sharing, group and pagination values from it. It stores the result per presentation id, so later
 * calls skip parsing. GetAction resolves an action implementation by name and feeds it the
 * parameters and expressions from its config entry. CreateContext copies caller data into a fresh
 * execution context.
 */
using System.IO.Compression;
using System.Xml.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;

namespace Dalnetix.ActivityCR.Service.CLM;

public class PresentationActionFactory : IPresentationActionFactory
{
    private readonly ICLMDataDefinitionDao _clmDataDefinitionDao;
    private readonly IResolver _resolver;

    /// <summary>
    /// Parsed configs keyed by presentation id; an entry stays until ClearConfigFromCache removes
    /// it, so a changed manifest is not seen before then.
    /// </summary>
    private readonly Dictionary<Guid, PresentationConfigDto> _configCache = new Dictionary<Guid, PresentationConfigDto>();

    public PresentationActionFactory(ICLMDataDefinitionDao clmDataDefinitionDao, IResolver resolver)
    {
        _clmDataDefinitionDao = clmDataDefinitionDao;
        _resolver = resolver;
    }

    public IPresentationExecutionContext CreateContext(PresentationActionConfigDto actionconfig,
        IDictionary<string, object>? data)
    {
        var context = new PresentationExecutionContext();

        // Each entry is copied into the context's own Data, so null data yields an empty context.
        if (data != null)
        {
            foreach (var key in data.Keys)
            {
                context.Data[key] = data[key];
            }
        }

        return context;
    }

    public IPresentationAction GetAction(PresentationActionConfigDto key)
    {
        // Implementations are registered under the manifest class name plus the
        // _PRESENTATIONACTION suffix.
        var action = _resolver.Resolve<IPresentationAction>(key.Action + "_PRESENTATIONACTION");
        // Only BaseAction subclasses receive the configured parameters and expressions; any other
        // implementation is returned as resolved.
        if (action is BaseAction baseAction)
        {
            baseAction.SetParameters(key.Parameters);
            baseAction.SetExpressions(key.Expressions);
        }
        return action;
    }

    public void ClearConfigFromCache(Guid presId)
    {
        _configCache.Remove(presId);
    }
    
    public PresentationConfigDto GetConfig(Guid presId, string manifest)
    {
        // On a cache hit the manifest argument is ignored and the earlier parsed object is
        // returned.
        if (_configCache.ContainsKey(presId))
        {
            return _configCache[presId];
        }

        var result = new PresentationConfigDto();
        // The clm-app root, settings, actions, url and runner-class elements are required; if any
        // is missing, the null-forgiving access throws.
        var root = XDocument.Parse(manifest).Element("clm-app")!;
        
        var settings = root.Element("settings")!;
        var actions = settings.Element("actions")!;

        result.Url = settings.Element("url")!.Value;
        result.Runner = settings.Element("runner-class")!.Value;
        result.Sha1 = settings.Element("sha1")?.Value;
        result.Actions = ParseActions(actions);

        var compressedElement = settings.Element("compressed");
        var isSingleFileElement = settings.Element("is-single-file");

        // A missing compressed element counts as compressed; a present one must hold text that
        // bool.Parse accepts, or it throws.
        result.Compressed = compressedElement == null || bool.Parse(compressedElement.Value);

        // An uncompressed package is single file; otherwise an explicit is-single-file wins;
        // otherwise the stored package is opened and its entries counted, e.g. 3 entries give
        // false, while 0 or 1 give true.
        if (!result.Compressed)
        {
            result.IsSingleFile = true;
        }
        else if (isSingleFileElement != null)
        {
            result.IsSingleFile = bool.Parse(isSingleFileElement.Value);
        }
        else
        {
            // Only this branch loads the package content from the DAO.
            using (var zipMem = new MemoryStream(_clmDataDefinitionDao.GetClmContent(presId)))
            {
                using (var packageZip = new ZipArchive(zipMem))
                {
                    result.IsSingleFile = packageZip.Entries.Count <= 1;
                }
            }
        }

        var sharingElement = settings.Element("sharing");

        // With a sharing block, bulk sharing needs both the enabled attribute and the server-email
        // element to parse as true; unparsable or absent values leave it unset.
        if (sharingElement != null)
        {
            if (bool.TryParse(sharingElement.Attribute("enabled")?.Value, out var sharingEnabled))
            {
                if (bool.TryParse(sharingElement.Element("server-email")?.Value, out var serverEmailEnabled))
                {
                    if (sharingEnabled && serverEmailEnabled)
                    {
                        result.SupportBulkSharing = true;
                    }
                }
            }
        }
        else
        {
            // Without a sharing block, both legacy flags must equal true, ignoring case.
            var allowSharing = settings.Element("allow-sharing");
            var allowLinkSharing = settings.Element("allow-link-sharing");

            if (allowSharing?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) == true
                && allowLinkSharing?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                result.SupportBulkSharing = true;
            }
        }

        var group = settings.Element("group");

        if (group != null)
        {
            result.Group = group.Value;
        }

        var sharing = settings.Element("sharing");

        // Each boolean flag is true only when its text equals true, ignoring case; the
        // landing-site values default to -1 when their element is absent, and non-numeric text
        // makes int.Parse throw.
        result.SharingSettings = sharing != null
            ? new Dalnetix.ActivityCR.Service.Contract.Dto.Sharing
            {
                Active = sharing.Attribute("enabled")?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false,
                NativeDevice = sharing.Element("default-native")?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false,
                OnlineDirectDownload = sharing.Element("online-direct-download")?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false,
                DownloadLinkEmail = sharing.Element("server-email")?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false,
                DownloadLinkCopy = sharing.Element("copy-link")?.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false,
                LandingSiteCopyLink = int.Parse(sharing.Element("ls-copy-link")?.Value ?? "-1"),
                LandingSiteServerEmail = int.Parse(sharing.Element("ls-server-email")?.Value ?? "-1"),
            }
            : new Dalnetix.ActivityCR.Service.Contract.Dto.Sharing();

        var paginateElem = settings.Element("show-bar");
        
        if (paginateElem != null)
        {
            // An empty show-bar element yields false instead of reaching bool.Parse; when the
            // element is absent, Paginate is not assigned here.
            result.Paginate = (!paginateElem.IsEmpty && bool.Parse(paginateElem.Value));
        }
        
        // The id is set and the result cached only after every parse step has succeeded, so a
        // manifest that throws leaves nothing cached.
        result.Id = presId.ToString();
        _configCache[presId] = result;
        return result;
    }
    
    /// <summary>
    /// Turns each action child into a config entry; a null element yields an empty list.
    /// </summary>
    private List<PresentationActionConfigDto> ParseActions(XElement? acts)
    {
        var actions = new List<PresentationActionConfigDto>();

        if (acts != null)
        {
            foreach (var act in acts.Elements("action").ToList())
            {
                var actionDto = new PresentationActionConfigDto();

                // The class, is-initial-action and id elements are required for each action;
                // is-final-action is optional and otherwise left unassigned.
                actionDto.Action = act.Element("class")!.Value;
                actionDto.IsInitialAction = bool.Parse(act.Element("is-initial-action")!.Value);

                if (act.Element("is-final-action") != null)
                {
                    actionDto.IsFinalAction = bool.Parse(act.Element("is-final-action")!.Value);
                }

                actionDto.Id = act.Element("id")!.Value;

                actions.Add(actionDto);
            }
        }

        return actions;
    }
}
