/*
 * Manages CLM presentations and the questionnaires they are linked to. It stores each activity's
 * interaction data in numbered runs and summarises topic coverage from the latest run. It lists
 * presentations for reps and admins, caching one DTO per questionnaire. It uploads or replaces
 * presentation files, keeping questionnaire, manifest and stored content in step, and validates
 * hand-edited manifests. It also resolves share recipients and runs the actions a manifest
 * declares. The DAO and service properties are set from outside after construction. Writes clear
 * the cached list DTOs and manifest configs, so later reads rebuild them.
 */
using PRIVONOR.Core;
using Dalnetix.ActivityCR.Service.CLM;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Clm;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Dalnetix.Common.Service.Contract.Exception;

namespace Dalnetix.ActivityCR.Service
{
    /// <summary>
    /// CLM service implementation
    /// </summary>
    public class ManageCLMService : IManageCLMService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ManageCLMService>();
        /// <summary>
        /// Matches whitespace between a closing and an opening angle bracket, so "&gt;\n   &lt;"
        /// collapses to "&gt;&lt;" and stored manifests carry no formatting whitespace.
        /// </summary>
        private static readonly Regex WhitespaceBetweenElements =
            new Regex(@">\s+<", RegexOptions.Compiled);
        /// <summary>
        /// Holds the compiled manifest XSD. It is loaded on the first SetClmManifest call that
        /// validates against the schema, and every later call reuses it.
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> ManifestSchema =
            new Lazy<XmlSchemaSet>(LoadManifestSchema);
        /// <summary>
        /// Holds ClmAppDto entries under ClmCacheKeys.Rep and ClmCacheKeys.Admin keys derived from
        /// the questionnaire id. SetClm removes both after a write, so the list methods rebuild
        /// them.
        /// </summary>
        private readonly ICacheService _cacheService;
        /// <summary>
        /// Parses manifests into configs cached per presentation id, resolves action
        /// implementations and builds their contexts. ClearConfigFromCache must be called whenever
        /// a stored manifest changes.
        /// </summary>
        private readonly IPresentationActionFactory _manifestFactory;
        /// <summary>
        /// Used by GetRecipient for the person-based recipient lookups.
        /// </summary>
        private readonly IPersonSearchService _personSearchService;
        /// <summary>
        /// Used by GetRecipient as the fallback lookup when no person matches the target id.
        /// </summary>
        private readonly IInstitutionSearchService _institutionSearchService;

        /// <inheritdoc />
        public IDao<CLMPresentation> CLMPresentationDao { get; set; }
        /// <inheritdoc />
        public ICLMDataDao CLMDataDao { get; set; }
        /// <inheritdoc />
        public IPersonDao PersonDao { get; set; }
        /// <inheritdoc />
        public IUserDao UserDao { get; set; }
        /// <inheritdoc />
        public ICLMDataDefinitionDao CLMDataDefinitionDao { get; set; }
        /// <inheritdoc />
        public IClmVersionService ClmVersionService { get; set; }
        /// <inheritdoc />
        public ISQLRunnerDao SqlRunnerDao { get; set; }
        /// <inheritdoc />
        public IQuestionaireDao QuestionaireDao { get; set; }
        /// <inheritdoc />
        public Dalnetix.Security.Service.Contract.ISecurityService SecurityService { get; set; }
        /// <inheritdoc />
        public IManageActivityService ActivityService { get; set; }
        /// <inheritdoc />
        public IDramerexTypeDao DramerexTypeDao { get; set; }

        /// <summary>
        /// Creates an instance of <see cref="ManageCLMService"/>.
        /// </summary>
        /// <param name="cacheService">The Cache service.</param>
        /// <param name="manifestFactory"></param>
        /// <param name="personSearchService"></param>
        /// <param name="institutionSearchService"></param>
        public ManageCLMService(
            ICacheService cacheService,
            IPresentationActionFactory manifestFactory,
            IPersonSearchService personSearchService, IInstitutionSearchService institutionSearchService)
        {
            // Only these four collaborators come through the constructor; the DAO and service
            // properties above must be assigned before any method runs.
            _cacheService = cacheService;
            _manifestFactory = manifestFactory;
            _personSearchService = personSearchService;
            _institutionSearchService = institutionSearchService;
        }

        #region IManageCLMService implementation

        /// <inheritdoc />
        [Transaction]
        public PresentationDto GetPresentation(Guid guid, Guid? actid, bool loaddata = false)
        {
            // The presentation DTO is always built; its captured data is attached only when
            // loaddata is true.
            var presentation = CLMPresentationDao.Find(guid, false).CreateDto();
            if (loaddata)
            {
                // An activity id is required only when data is requested, because stored data is
                // scoped to one presentation and one activity.
                AssertUtils.ArgumentNotNull(actid, "Activity");
                IList<CLMData> data = CLMDataDao.FindForPresentation(guid, actid.Value);
                if (data != null && data.Count > 0)
                {
                    // Each Store call writes a whole batch under one run number, so only the
                    // newest batch is returned. For example, with rows in runs 1, 2 and 3, only
                    // the run 3 rows are kept; older runs stay stored.
                    var maxrun = data.Max(x => x.Run);
                    data = data.Where(x => x.Run == maxrun).ToList();

                    // When no rows exist, CLMData keeps whatever CreateDto produced instead of
                    // becoming an empty list.
                    presentation.CLMData = new List<ClmDataDto>();
                    foreach (CLMData row in data)
                    {
                        var dataDto = row.CreateDto();
                        // The row DTO carries the value and run. The definition then fills in its
                        // group, frame, action, question and data keys, so the caller sees what
                        // the value belongs to.
                        row.Definition.PopulateDto(dataDto);
                        presentation.CLMData.Add(dataDto);
                    }
                }
            }
            return presentation;
        }

        /// <inheritdoc />
        [Transaction]
        void IManageCLMService.Store(Guid actid, PresentationDto presentation)
        {
            // The presentation must be non-null and carry at least one data item; otherwise these
            // asserts throw before anything is read or written.
            AssertUtils.ArgumentNotNull(presentation, "presentation");
            PRIVONORAssertUtils.ArgumentHasItems(presentation.CLMData, "data");

            var me = SecurityService.CurrentUser;

            // in order not to use IDatabaseService define 1 as default run, meaning first run where there is no data in db
            var next = 1;

            // The next run number is one above the highest stored run for this presentation and
            // activity. For example, existing runs 1 and 2 give 3, so GetPresentation's max-run
            // filter later returns exactly this batch.
            IList<CLMData> data = CLMDataDao.FindForPresentation(presentation.Id, actid);
            if (data != null && data.Count > 0)
            {
                next = data.Max(x => x.Run) + 1;
            }

            // Every item in this call shares the same run number, which is what groups them into
            // one submission.
            foreach (var dataDto in presentation.CLMData)
            {
                CLMData clmData = null;
                //find existing clm data definition
                var dataDef = CLMDataDefinitionDao.Find(
                    dataDto.GroupKey, dataDto.FrameKey, dataDto.ActionType,
                    dataDto.QuestionKey, dataDto.DataKey, presentation.Id, dataDto.PresentationVersion);
                // A definition is reused when all seven key parts match, including presentation
                // version. An item with a new combination creates one, and later stores of the
                // same combination find it.
                if (dataDef == null)
                {
                    //if there is no existing clm data definition
                    dataDef = CreateDefinition(
                        dataDto.GroupKey, dataDto.FrameKey, dataDto.ActionType,
                        dataDto.QuestionKey, dataDto.DataKey, dataDto.DataType,
                        presentation.Id, dataDto.PresentationVersion);
                }
                // The activity is referenced by id only; no activity is loaded here.
                clmData = new CLMData
                {
                    Definition = dataDef,
                    Value = dataDto.Value,
                    Run = next,
                    Activity = new Activity(actid)
                };

                // The saved entity is kept so its generated id can be written back into the
                // caller's DTO on the next line.
                clmData = CLMDataDao.Save(clmData);

                dataDto.Id = clmData.Id;
            }
        }

        /// <summary>
        /// Creates the <see cref="CLMDataDefinition"/>.
        /// </summary>
        private CLMDataDefinition CreateDefinition(
            string grpkey,
            string frmkey,
            string acttype,
            string qstkey,
            string datakey,
            string datatype,
            Guid presid,
            int version)
        {
            // The presentation is attached as a stub that carries only its id, which is enough for
            // the reference to be saved.
            var definition = new CLMDataDefinition
            {
                GroupKey = grpkey,
                FrameKey = frmkey,
                ActionType = acttype,
                QuestionKey = qstkey,
                DataKey = datakey,
                DataType = datatype,
                Presentation = new CLMPresentation { Id = presid },
                Version = version,
            };
            // The saved definition is returned so Store can attach it to the new CLMData row.
            return CLMDataDefinitionDao.Save(definition);
        }

        /// <inheritdoc />
        [Transaction(ReadOnly = true)]
        public IList<ClmTopicSummaryDto> GetTopicSummary(Guid presId, Guid actId)
        {
            var me = SecurityService.CurrentUser;

            // Version stays 0 when the activity has no data, so the filters below then look only
            // at version-0 definitions.
            var version = 0;
            IList<CLMData> data = CLMDataDao.FindForPresentation(presId, actId);
            // Only START-action topic definitions become summary rows, giving one row per topic
            // start frame.
            IList<CLMDataDefinition> defs = CLMDataDefinitionDao.FindTopicsForPresentation(presId).Where(x => x.ActionType == "START").ToList();
            if (data != null && data.Count > 0)
            {
                // Only data recorded against the highest definition version counts. For example,
                // rows under versions 1 and 2 leave only the version 2 rows.
                version = data.Max(x => x.Definition.Version);
            }
            var dataOfVersion = data.Where(x => x.Definition.Version == version);

            // START and END rows come from frames whose key contains "_TOPIC_". A topic counts as
            // presented only when both a START and an END row exist for its frame key, compared
            // case-insensitively.
            var dataFrames = dataOfVersion.Where(x => !string.IsNullOrEmpty(x.Definition.FrameKey)
                && x.Definition.FrameKey.Contains("_TOPIC_") && !string.IsNullOrEmpty(x.Definition.ActionType)
                && x.Definition.ActionType == "START");
            var dataEnds = dataOfVersion.Where(x => !string.IsNullOrEmpty(x.Definition.FrameKey)
                && x.Definition.FrameKey.Contains("_TOPIC_") && !string.IsNullOrEmpty(x.Definition.ActionType)
                && x.Definition.ActionType == "END");
            // Favourite markers are recognised by their question key rather than by frame.
            var dataFavorites = dataOfVersion.Where(x => !string.IsNullOrEmpty(x.Definition.QuestionKey)
                && x.Definition.QuestionKey.Contains("FAVOURITE_TOPIC"));

            Dictionary<string, ClmTopicSummaryDto> vals = new Dictionary<string, ClmTopicSummaryDto>();
            foreach (var def in defs)
            {
                var ts = def.CreateSummaryDto();
                ts.IsPresented = dataFrames.Any(x => ts.Key.Equals(x.Definition.FrameKey, StringComparison.InvariantCultureIgnoreCase)) && 
                    dataEnds.Any(x => ts.Key.Equals(x.Definition.FrameKey, StringComparison.InvariantCultureIgnoreCase));
                // The key is split on underscores: the first part is the product and the third
                // part, minus its last three characters, is the topic name. For example,
                // "PROD_TOPIC_ABC001" gives product "PROD" and topic "ABC". Keys need at least
                // three parts and a third part of at least three characters, or the indexing or
                // Remove throws.
                var keywords = ts.Key.Split('_');
                var product = keywords[0];
                var topicname = keywords[2];
                topicname = topicname.Remove(topicname.Length - 3);
                // A topic is a favourite when some favourite row's value, without its last
                // character, contains the topic name and that row's data key contains the product.
                // For example, value "ABC;" checks "ABC".
                ts.IsFavourite = dataFavorites.Any(x => x.Value.Remove(x.Value.Length - 1).Contains(topicname)
                    && x.Definition.DataKey.Contains(product));

                // In the case that several topics share the same key.
                // IsPresented and IsFavourite are true if they are on any of the topics with duplicate Key.
                if (vals.ContainsKey(ts.Key))
                {
                    ClmTopicSummaryDto tmp = vals[ts.Key];
                    tmp.IsFavourite |= ts.IsFavourite;
                    tmp.IsPresented |= ts.IsPresented;
                }
                else
                {
                    vals[ts.Key] = ts;
                }
            }

            // The merged rows are returned sorted by TopicName, ascending.
            return vals.Values.Sort("TopicName", SortDirection.Ascending).ToList();
        }

        /// <inheritdoc />
        public IList<ClmAppDto> FilteredList(ClmAppSearchFilterDto filter, SortingInfoDto si)
        {
            // Today's local date is converted with ToUtcDate before the org-unit association
            // lookup.
            var today = DateTime.Now.Date.ToUtcDate();
            var curruserid = SecurityService.CurrentUser.Id;
            var ous = PersonDao.GetPersonOUAssociationsForUser(curruserid, today, true);
            // Only a null association list is rejected here. An empty list continues and simply
            // passes no org units to the questionnaire query, while the admin methods below also
            // reject an empty list.
            if (ous == null)
            {
                throw new ServiceException(SR.ExNoOrgUnit);
            }
            var me = UserDao.Find(curruserid, false);
            // The current user's person type is one of the filters that decide which
            // questionnaires are available.
            var ptId = me.Person.PersonType.Id;

            // SubjectType is matched case-insensitively to choose the person or institution flow.
            var requestPersonFlow = "person".Equals(filter.SubjectType,StringComparison.InvariantCultureIgnoreCase);
            var requestInstitutionFlow = "institution".Equals(filter.SubjectType, StringComparison.InvariantCultureIgnoreCase);
            // When no activity type is given for a person or institution subject, the default
            // visit activity of that kind for filter.Date is written back into the filter. First
            // throws if no such default exists.
            if (!filter.ActivityType.HasValue && (requestPersonFlow || requestInstitutionFlow))
            {
                var activities = ActivityService.GetAvailableActivity(filter.Date);
                filter.ActivityType = requestPersonFlow
                    ? activities.First(x => x.IsPersonVisit && x.IsDefault).Id
                    : activities.First(x => x.IsInstitutionVisit && x.IsDefault).Id;
            }

            IList<StdQuestionaire> qnrs = QuestionaireDao.FindAvailableQnr(
                filter.ActivityType,
                filter.Spec1,
                filter.Spec2,
                filter.Spec3,
                ous.Select(x => x.OrgUnit.Id).ToList(),
                ptId,
                filter.InstitutionPersonType,
                0,
                filter.Date,
                filter.QnrType,
                si
            );

            var ret = qnrs.Select(r =>
            {
                // The cache key depends only on the questionnaire id, so a cached DTO is reused by
                // any later filter that returns the same questionnaire.
                var key = ClmCacheKeys.Rep(r.Id);
                var cl = _cacheService.Get<ClmAppDto>(key);
                if (cl == null)
                {
                    // A questionnaire without a linked presentation is skipped.
                    var pres = CLMDataDefinitionDao.FindPresentationByQnrid(r.Id);
                    if (pres == null)
                    {
                        Log.Warning("CLM questionnaire {QuestionnaireId} ({Name}) in T0300 has no presentation in T0350, skipping",
                            r.Id, r.Name);
                        return null;
                    }

                    // The DTO starts from the questionnaire, is overlaid with the presentation's
                    // fields, gets its parsed manifest config, and is cached until SetClm removes
                    // it.
                    cl = r.CreateDto<ClmAppDto>();
                    pres.Populate(cl);
                    cl.ManifestDto = _manifestFactory.GetConfig(pres.Id, cl.Manifest);

                    _cacheService.Add(cl, key);
                }
                return cl;
            })
            .Where(x => x != null).OrderBy(x => x.ManifestDto.Group == null ? 1 : 0)
            .ThenBy(x => x.ManifestDto.Group)
            .ThenBy(x => x.Name)
            .ToList();

            return ret;
        }

        /// <inheritdoc />
        public IList<ClmAppDto> AdminFilteredList(SortingInfoDto si)
        {
            // The admin list requires the current user to have at least one org-unit association
            // today; null or empty throws.
            var curruserid = SecurityService.CurrentUser.Id;
            var ousCount = PersonDao.GetPersonOUAssociationsForUser(curruserid, DateTime.Now.Date.ToUtcDate(), true);
            if (ousCount == null || ousCount.Count == 0)
            {
                throw new ServiceException(SR.ExNoOrgUnit);
            }

            // Availability is decided only by the CLM questionnaire type plus sorting, with no
            // per-user filters beyond the check above.
            var clmBt = DramerexTypeDao.FindByKey("CLM");

            var qnrs = QuestionaireDao.FindAvailableQnrAdmin(clmBt.Id, si);
            var ret = new List<ClmAppDto>();
            foreach (var r in qnrs)
            {
                // GetAdminDto returns null for a questionnaire without a linked presentation, and
                // such questionnaires are left out.
                var cl = GetAdminDto(r);
                if (cl != null)
                    ret.Add(cl);
            }
            // Uses the same grouped-first ordering as FilteredList.
            return ret.OrderBy(x => x.ManifestDto.Group == null ? 1 : 0)
                .ThenBy(x => x.ManifestDto.Group)
                .ThenBy(x => x.Name)
                .ToList();
        }

        /// <inheritdoc />
        public PagedDataDto<ClmAppDto> PaginatedFilteredList(PagingInfoDto pid, SortingInfoDto si)
        {
            var curruserid = SecurityService.CurrentUser.Id;
            var ousCount = PersonDao.GetPersonOUAssociationsForUser(curruserid, DateTime.Now.Date.ToUtcDate(), true);
            if (ousCount == null || ousCount.Count == 0)
            {
                throw new ServiceException(SR.ExNoOrgUnit);
            }

            var clmBt = DramerexTypeDao.FindByKey("CLM");

            // Paging and the total count come from the DAO, before presentation-less
            // questionnaires are dropped.
            var qnrs = QuestionaireDao.FindAvailableQnrPaged(clmBt.Id, si, pid);
            var ret = new List<ClmAppDto>();
            foreach (var r in qnrs.CurrentData)
            {
                var cl = GetAdminDto(r);
                if (cl != null)
                    ret.Add(cl);
            }

            // TotalItems is the DAO's total, while the page count is how many DTOs survived here,
            // so a page can hold fewer items than requested.
            return new PagedDataDto<ClmAppDto>(ret, qnrs.TotalItems, ret.Count);
        }

        /// <summary>
        /// Gets the Admin DTO for a presentation
        /// </summary>
        private ClmAppDto GetAdminDto(StdQuestionaire r)
        {
            // The admin key is separate from the rep key because this DTO carries the display
            // version computed below.
            var key = ClmCacheKeys.Admin(r.Id);
            var cl = _cacheService.Get<ClmAppDto>(key);
            if (cl != null)
                return cl;

            // No linked presentation yields null, which the callers skip.
            var pres = CLMDataDefinitionDao.FindPresentationByQnrid(r.Id);
            if (pres == null)
                return null;

            cl = r.CreateDto<ClmAppDto>();
            pres.Populate(cl);
            // the Questionaire's version column can lag; the presentation's newest version
            // is the authoritative count (e.g. V3 when a third file was uploaded)
            cl.Version = GetDisplayVersion(pres, cl.Version);
            // The manifest config is attached after the version is set, and the finished DTO is
            // cached under the admin key.
            cl.ManifestDto = _manifestFactory.GetConfig(pres.Id, cl.Manifest);
            _cacheService.Add(cl, key);

            return cl;
        }

        /// <summary>
        /// Latest version label of a presentation; falls back to the legacy Questionaire
        /// version counter for presentations created before the versioning release.
        /// </summary>
        private static string GetDisplayVersion(CLMPresentation pres, string legacyVersion)
        {
            // Precedence is latest version, then published version, then the legacy value. For
            // example, with no latest version and a published "V2", the result is "V2".
            return pres.LatestVersion?.Version
                ?? pres.PublishedVersion?.Version
                ?? legacyVersion;
        }

        /// <inheritdoc />
        public ClmAppDto GetClm(Guid id, bool getCRC)
        {
            // id is either a T0300 Questionaire id, or (from the versioned thumbnail
            // endpoint) a T0350 presentation id. Fall back to the linked questionaire.
            var qnr = QuestionaireDao.Find(id, false)
                ?? QuestionaireDao.FindByPresentation(id);
            // The DTO starts from the questionnaire. A linked presentation then overlays it with
            // presentation fields, manifest config and display version.
            var dto = qnr.CreateDto<ClmAppDto>();
            var presentation = CLMDataDefinitionDao.FindPresentationByQnrid(qnr.Id);
            if (presentation != null)
            {
                dto = presentation.Populate(dto);
                dto.ManifestDto = _manifestFactory.GetConfig(dto.ClmPresentationId, dto.Manifest);
                dto.Version = GetDisplayVersion(presentation, dto.Version);
            }

            // A CRC is produced only when asked for and a presentation is linked. A sha1 value in
            // the manifest is used as is; otherwise the stored content, or its draft fallback, is
            // hashed with SHA-1 and Base64-encoded.
            if (getCRC && dto.ClmPresentationId != Guid.Empty)
            {
                if (string.IsNullOrEmpty(dto.ManifestDto?.Sha1))
                {
                    // UpdateManifest removes the sha1 element on every save, so after an upload
                    // this branch hashes the new content.
                    using var sha1 = new SHA1CryptoServiceProvider();
                    var binaryfile = GetZipData(dto.ClmPresentationId);
                    dto.CRC = Convert.ToBase64String(sha1.ComputeHash(binaryfile));
                }
                else
                {
                    dto.CRC = dto.ManifestDto.Sha1;
                }
            }
            return dto;
        }

        /// <inheritdoc />
        [Transaction]
        public async Task<OperationResultDto> SetClm(ClmSetDto clmDto, Stream fileStream, CancellationToken cancellationToken)
        {
            try
            {
                // Becomes true only when new file bytes were supplied; it controls the type guard
                // and whether content is written or versioned.
                var updateFile = false;
                byte[] data;
                // An existing presentation saved without a file reloads its stored content, with
                // draft fallback. Type detection and manifest rebuilding then work on the stored
                // bytes, and that content is not rewritten.
                if (clmDto.Id != null && clmDto.Id != Guid.Empty && fileStream == null)
                {
                    data = GetClmContentWithDraftFallback(clmDto.Id.Value);
                    fileStream = new MemoryStream(data);
                }
                else if (CLMPresentationDao.List(true).FirstOrDefault(p => p.Name == clmDto.FileName && p.Id != clmDto.Id) is CLMPresentation)
                {
                    return OperationResultDto.FailWithMessages([$"CLM with name '{clmDto.FileName}' already exists."]);
                }
                else
                {
                    // The stream must be seekable. It is rewound before copying and again
                    // afterwards, because GetTypeFromMagicBytes reads the same stream next.
                    using (var memoryStream = new MemoryStream())
                    {
                        fileStream.Seek(0, SeekOrigin.Begin);
                        await fileStream.CopyToAsync(memoryStream, cancellationToken).ConfigureAwait(false);
                        data = memoryStream.ToArray();
                        fileStream.Seek(0, SeekOrigin.Begin);
                    }
                    updateFile = true;
                }

                // The detected type and the runner, single-file, supported and data-provider
                // values all feed the manifest; supported is not checked here.
                var mediaType = GetTypeFromMagicBytes(fileStream, out var runner, out var isSingleFile, out var supported, out var dataProvider);

                if (updateFile)
                {
                    // File type guard: when replacing the content of an existing CLM presentation,
                    // the new file's type MUST match the original — a CLM stays one type (no PDF → HTML).
                    if (clmDto.Id.HasValue && clmDto.Id != Guid.Empty)
                    {
                        // The guard compares against the main stored content only. When that is
                        // empty, no comparison is made and any type is accepted.
                        var originalData = CLMDataDefinitionDao.GetClmContent(clmDto.Id.Value);
                        if (originalData != null && originalData.Length > 0)
                        {
                            using var originalStream = new MemoryStream(originalData);
                            var originalType = GetTypeFromMagicBytes(originalStream, out _, out _, out _, out _);
                            if (!string.Equals(originalType, mediaType, StringComparison.OrdinalIgnoreCase))
                            {
                                return OperationResultDto.FailWithMessages(
                                    [$"File type '{mediaType}' does not match the original file type '{originalType}'."]);
                            }
                        }
                    }
                }

                // Missing dates stay null, and CreateUpdateCallReport then substitutes defaults.
                DateTime? validFrom = clmDto.FileValidFrom?.DateTime.ToUtcDate();
                DateTime? validTo = clmDto.FileValidTo?.DateTime.ToUtcDate();
                // The default icon is applied only to a new presentation or one that has no icon
                // yet.
                var icon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOwgAADsIBFShKgAAABM9JREFUWEfVVUtPG1cY9aI/oFIX7SbqrmIDrRShSgkRMTS0ShUpNJtKVR+LJIgALsSQ1ySpmiBSiQXphqpiAZVICITQkEdxA8U8YkjCK3FFjDFgjz1jz9gebN5IlXp6v8FjzxCIkFpAvdKR7z1z7ved77t3xqZdH3v37m3PzMzEboBym9LT02cyMjKwG6DcprS0tONHjx4dLSwsxE4iPz9/lHKrx8DzPLeysoKdxPz8PKcmpyFJEre6uoodRspAMBg0dCAej7+C2dnZV7hYLLYhv5lWn2N5edlogBFEqiCxfr0Zt7i4qAZfz29lP9ubMiAIAre0tAQNVIF+TYkUhwOLwaCBX1hYUAPrudj8IqSoYuAIG8Q0GqBgGhRFSc4Jc0+eIHzkCKIXLxp4dpHUwMk1w+cP/Th2j2dGUjrC+piGS0hvAQXTEA6H1Q2EqCgiXFUF6eRJSBYLlEgk9SwahSzLyfUzr4ycVh/Mt70Y42X1uQbS6XMwGA3Mzc1BQ4Qlod+404nohQsIDwwgFApBbm+H0tiY1NH5U3AlNoefx2R83x/ApCBj1ONHhT2AeEKnj6nbazSg3dY4qzjidiPW3KxWHvX7VZ66QuctVVZilhkjblxU0OGWYe0R0eEKJm8/aW+9EHHTKanrGDMptrRA8XjWcqwhZcDr9XIUnBA/dQqxY8cg37iBqK7d7Fuh/oa9XkhnzyIiych/ICLvrgBXYO2ZXkudKe/yYkKMInTnDiazsuA7d07NQWBmUwamp6c5ck+IsJZHT5yAzCqnSjSwVzU5n7J14d7lGli6Aijt4iHJKZ1e+6cvhNraNkwVF8NdUAC+rU3NQWAGjQa0y0Lu/Sy5ttZAd4B+B7wRVPSGMHGtGiG7HSI7sg21LI5QXY3Oyz+gZZTfSJcy4PF4OLokhM4pBbVjUcyEogiG1zhBjuD6sIya4TCuDQbhD0qQBQGi1YpgaysirGJtv9zfD4FVypeWImCzse7I+PbRDF762N1KaAisQ0YDWvssj2P4rDOGSw4JVx1BXH4cQlmvhCO/hVFiD6mVUIsJ4tWrEPLy4GdHxrN74TtzBr7cXHjNZvhHRpK6xhEeB29NovmFkDwmgwG3283Re0p49FLAT0/9EEOsSramI+HFIH4c8KHbFVA5Df779+EtKoIwPKzqCNNXrsDDcZDZXNM1DPPYf3MS1x3eJMe0RgNaAAL7Mibnr+PorOm+6DmqeD1HXbM7PfALol6XMuByuTgKpiEQCCTnr+MoGRlbz29lv8HA+Pg4Ry41kHg9qKqt8ptx+hz0/5NIbzI5nU4rVbKTYB+/04n0JlNTU9MeRkTWu94uUC6bzbYnkX5t1NfXv2O327/p7u4u2Ar6u34vGGuo8o02VPr6uzo21GwEylFXV/d2Iu2/G4PlZqejNHvqu+zsNxLUzo1Ba65lsDwXjrKD6LNk1STonRn9p3MOPas49JdmoNdy4O/ekn1fJB5v73hYlPve0PmPZ59WfOQasJonHWXZE6wDzp6SrKUHx/d9kJBtz6j/OvvNEe7wxND5T0SH1fzugDVniHVgyFZ4YE9vcZbQU7J/5pcvM99KyP/78fzSp7+OcoeVP8rM79OadaCPGeij+e2vPszoKc5Seor336X1/2SYTP8ATQ+0HjBs4ZsAAAAASUVORK5CYII=");

                // A null or unknown id finds nothing, so CreateUpdateClm creates a new
                // presentation.
                CLMPresentation clmPresentation = CLMPresentationDao.List(true).FirstOrDefault(p => p.Id == clmDto.Id);
                // A metadata-only edit without a linked file name keeps the current URL, so the
                // manifest url and the presentation Url are not blanked.
                if (!updateFile && clmPresentation != null && string.IsNullOrEmpty(clmDto.LinkedFileName))
                {
                    clmDto.LinkedFileName = clmPresentation.Url;
                }

                // An existing manifest is edited in place so unrelated elements survive; without
                // one, a fresh manifest is built.
                string manifest = UpdateManifest(clmPresentation?.Manifest, mediaType, runner, isSingleFile, clmDto, dataProvider, clmDto.Paginate);

                // An existing presentation reloads its linked questionnaire; a new one gets a
                // questionnaire built by CreateUpdateCallReport.
                var callReport = clmPresentation != null
                    ? QuestionaireDao.Find(clmPresentation.Questionaire.Id, false)
                    : null;

                // Both calls take ref parameters so they can create the objects when null. The
                // questionnaire is then linked to the presentation and saved before it, since the
                // presentation references it.
                CreateUpdateCallReport(ref callReport, clmDto, validFrom, validTo);
                CreateUpdateClm(ref clmPresentation, clmDto, manifest, mediaType, validFrom, validTo, icon);

                clmPresentation.Questionaire = callReport;

                await QuestionaireDao.SaveAsync(callReport, cancellationToken).ConfigureAwait(false);
                await CLMPresentationDao.SaveAsync(clmPresentation, cancellationToken).ConfigureAwait(false);

                if (updateFile)
                {
                    // If the pres is already under MLR its CURRENT file is the live MLR
                    // version and must not be touched — store this upload as a new MLR
                    // version instead (status Returned).
                    if (ClmVersionService != null &&
                        (clmDto.IsMlr || ClmVersionService.IsUnderMlr(clmPresentation.Id)))
                    {
                        // The baseline call runs before the draft is created, and the main stored
                        // content is not written in this branch.
                        ClmVersionService.EnsureBaselineVersion(clmPresentation.Id);
                        ClmVersionService.CreateDraftVersion(
                            clmPresentation.Id, data, mediaType, clmPresentation.Url, manifest, icon);
                    }
                    else
                    {
                        // Outside MLR the uploaded bytes replace the main stored content directly.
                        CLMDataDefinitionDao.SetClmContent(clmPresentation.Id, data);
                        // MLR re-submission: a new upload of an already-approved CLM while
                        // versioning is enabled becomes an MLR version (status Returned).
                        if (clmDto.IsMlr && clmDto.Id == null
                            && ClmVersionService != null)
                        {
                            ClmVersionService.CreateDraftVersion(
                                clmPresentation.Id, data, mediaType, clmPresentation.Url, manifest, icon);
                        }
                    }
                }

                // The parsed manifest and both cached list DTOs for this questionnaire are
                // dropped, so GetClm, FilteredList and the admin lists see the change.
                _manifestFactory.ClearConfigFromCache(clmPresentation.Id);
                _cacheService.Remove(ClmCacheKeys.Rep(callReport.Id));
                _cacheService.Remove(ClmCacheKeys.Admin(callReport.Id));

                return new OperationResultDto
                {
                    Id = callReport.Id,
                };
            }
            catch(Exception e)
            {
                // The transaction is marked rollback-only because the method returns normally;
                // without that, saves made before the failure would be committed.
                Console.WriteLine(e);
                TransactionInterceptor.CurrentTransactionStatus.SetRollbackOnly();
                return OperationResultDto.FailWithMessages(["SetCLM failed with unexpected error."]);
            }
        }

        [Transaction]
        public async Task<OperationResultDto> SetClmManifest(ClmSetManifestDto dto, CancellationToken ct)
        {
            // An empty or whitespace-only body fails before any lookup.
            if (string.IsNullOrWhiteSpace(dto.RawXml))
                return OperationResultDto.FailWithMessages(["No XML manifest sent."]);

            // The XML is trimmed and whitespace between tags removed before it is validated, and
            // this compact form is what gets stored.
            var raw = WhitespaceBetweenElements.Replace(dto.RawXml.Trim(), "><");

            var clmPresentation = CLMPresentationDao.List(true)
                .FirstOrDefault(p => p.Id == dto.Id);
            if (clmPresentation is null)
                return OperationResultDto.FailWithMessages([$"CLM Presentation with id {dto.Id} not found."]);

            // DTD processing is prohibited, so a document with a DTD fails as invalid XML.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
            var xsdErrors = new List<string>();
            // ForceUpdate skips XSD validation, but the document must still be well-formed XML.
            if (!dto.ForceUpdate)
            {
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas = ManifestSchema.Value;
                // Only error-level events are collected, each with the line and position of its
                // exception; warnings are ignored.
                settings.ValidationEventHandler += (_, e) =>
                {
                    if (e.Severity == XmlSeverityType.Error)
                        xsdErrors.Add($"Line {e.Exception?.LineNumber}, position {e.Exception?.LinePosition}: {e.Message}");
                };
            }
            try
            {
                using var sr = new StringReader(raw);
                using var reader = XmlReader.Create(sr, settings);
                // The whole document is read, so that every validation event fires and malformed
                // XML throws.
                while (reader.Read()) { }
            }
            catch (XmlException ex)
            {
                return OperationResultDto.FailWithMessages([$"Manifest is not valid XML: {ex.Message}"]);
            }

            // All XSD errors are returned together, with a header line first.
            if (xsdErrors.Count > 0)
            {
                var header = "Manifest is not valid against XSD:";
                var lines = xsdErrors;
                return OperationResultDto.FailWithMessages([header, .. lines]);
            }

            // The compact XML replaces the stored manifest, and the cached config is cleared so
            // the next GetConfig parses the new text.
            clmPresentation.Manifest = raw;
            await CLMPresentationDao.SaveAsync(clmPresentation, ct).ConfigureAwait(false);
            _manifestFactory.ClearConfigFromCache(clmPresentation.Id);

            return new OperationResultDto { Id = clmPresentation.Id };
        }

        private static XmlSchemaSet LoadManifestSchema()
        {
            // The first embedded resource whose name ends in "manifest.xsd", compared
            // case-insensitively, is used; none found throws.
            var asm = typeof(ManageCLMService).Assembly;
            var resourceName = asm.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith("manifest.xsd", StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("Embedded resource 'manifest.xsd' not found.");

            using var stream = asm.GetManifestResourceStream(resourceName)!;
            using var reader = XmlReader.Create(stream);
            var set = new XmlSchemaSet();
            set.Add(null, reader);
            // Compile runs at load time, so schema errors surface on first use instead of during
            // validation.
            set.Compile();
            return set;
        }

        [Transaction]
        public async Task<OperationResultDto> DeleteClm(Guid id, CancellationToken cancellationToken)
        {
            // All presentations are listed and filtered in memory to find the id.
            var clmPresentation = CLMPresentationDao
                .List(true).FirstOrDefault(p => p.Id == id);

            if (clmPresentation == null)
            {
                return OperationResultDto.FailWithMessages(["CLM Presentation with id " + id + " not found."]);
            }

            var callreport = clmPresentation.Questionaire;

            // The linked questionnaire is deleted first, then the presentation.
            await QuestionaireDao.DeleteAsync(callreport, cancellationToken).ConfigureAwait(false);
            await CLMPresentationDao.DeleteAsync(clmPresentation, cancellationToken).ConfigureAwait(false);

            return OperationResultDto.OK;
        }

        /// <inheritdoc />
        public async Task<OperationResultDto> ValidateClm(Stream fileStream, CancellationToken cancellationToken)
        {
            // Only the detected type is used. It decides which sharing options the editor shows:
            // PDF enables all of them, DOCX and XLSX only download links, ISPRING only view links,
            // and any other type none.
            var fileType = GetTypeFromMagicBytes(fileStream, out var _, out bool _, out var _, out var _);
            ClmValidateDto dto = fileType switch
            {
                "ISPRING" => new ClmValidateDto
                {
                    DefaultDeviceVisible = true,
                    OnlineDirectDownloadVisible = false,

                    ViewLinkCopyVisible = true,
                    ViewLinkEmailVisible = true,
                    DownloadLinkCopyVisible = false,
                    DownloadLinkEmailVisible = false,
                    FileType = fileType,
                },
                "PDF" => new ClmValidateDto
                {
                    DefaultDeviceVisible = true,
                    OnlineDirectDownloadVisible = true,

                    ViewLinkCopyVisible = true,
                    ViewLinkEmailVisible = true,
                    DownloadLinkCopyVisible = true,
                    DownloadLinkEmailVisible = true,
                    FileType = fileType,
                },
                "DOCX" or "XLSX" => new ClmValidateDto
                {
                    DefaultDeviceVisible = true,
                    OnlineDirectDownloadVisible = true,

                    ViewLinkCopyVisible = false,
                    ViewLinkEmailVisible = false,
                    DownloadLinkCopyVisible = true,
                    DownloadLinkEmailVisible = true,
                    FileType = fileType,
                },
                _ => new ClmValidateDto
                {
                    DefaultDeviceVisible = true,
                    OnlineDirectDownloadVisible = true,

                    ViewLinkCopyVisible = false,
                    ViewLinkEmailVisible = false,
                    DownloadLinkCopyVisible = false,
                    DownloadLinkEmailVisible = false,
                    FileType = fileType,
                }
            };

            return new OperationResultDto<ClmValidateDto>
            {
                Result = OperationResultDto.OpResult.OK,
                ErrorMessages = [],
                Data = dto,
            };
        }

        /// <inheritdoc />
        public async Task<OperationResultDto> ClmGetDataForUpdate(Guid clmId, CancellationToken cancellationToken)
        {
            var clmPresentation = CLMPresentationDao
                .List(true).FirstOrDefault(p => p.Id == clmId);

            if (clmPresentation == null)
            {
                return OperationResultDto.FailWithMessages([$"Clm presentation {clmId} not found"]);
            }

            // The questionnaire holds the validity dates and the allowed-list strings shown in the
            // editor.
            var questionaire = QuestionaireDao.Find(clmPresentation.Questionaire.Id, false);
            if (questionaire == null)
            {
                return OperationResultDto.FailWithMessages([$"Clm presentation {clmId} does not have a questionaire linked!"]);
            }
            // Sharing and pagination values come from the parsed manifest config.
            var manifest = _manifestFactory.GetConfig(clmId, clmPresentation.Manifest);

            // Visibility flags come from validating the stored content, with draft fallback, so
            // they match the stored file's type.
            var data = GetClmContentWithDraftFallback(clmId);
            using var stream = new MemoryStream(data);
            var validateResult = await ValidateClm(stream, cancellationToken).ConfigureAwait(false);
            if (validateResult is not OperationResultDto<ClmValidateDto> validateDto)
            {
                return OperationResultDto.FailWithMessages(validateResult.ErrorMessages?.ToList());
            }

            // Person and institution types read the same combined field, because
            // CreateUpdateCallReport stores both lists in it.
            return new OperationResultDto<ClmEditDto>
            {
                Data = new ClmEditDto
                {
                    LinkedFileName = clmPresentation.Url,
                    FileName = clmPresentation.Name,
                    FilePath = manifest.Group,

                    FileValidFrom = questionaire.ActiveFrom,
                    FileValidTo = questionaire.ActiveTo,

                    Paginate = manifest.Paginate,

                    AllowSharing = manifest.SharingSettings.Active,
                    NativeDevice = manifest.SharingSettings.NativeDevice,
                    OnlineDirectDownload = manifest.SharingSettings.OnlineDirectDownload,
                    LandingSiteCopyLink = manifest.SharingSettings.LandingSiteCopyLink,
                    LandingSiteServerEmail = manifest.SharingSettings.LandingSiteServerEmail,
                    DownloadLinkCopy = manifest.SharingSettings.DownloadLinkCopy,
                    DownloadLinkEmail = manifest.SharingSettings.DownloadLinkEmail,

                    AllowedUserTypes = StringToList(questionaire.DramerexTypeList),
                    AllowedOrgUnits = StringToList(questionaire.OrgUnitList),
                    AllowedActivityTypes = StringToList(questionaire.ActivityTypeList),
                    AllowedSpecializations = StringToList(questionaire.SpecializationList),
                    AllowedPersonTypes = StringToList(questionaire.PersonOrInstitutionTypeList),
                    AllowedInstitutionTypes = StringToList(questionaire.PersonOrInstitutionTypeList),

                    DefaultDeviceVisible = validateDto.Data.DefaultDeviceVisible,
                    OnlineDirectDownloadVisible = validateDto.Data.OnlineDirectDownloadVisible,

                    ViewLinkEmailVisible = validateDto.Data.ViewLinkEmailVisible,
                    ViewLinkCopyVisible = validateDto.Data.ViewLinkCopyVisible,
                    DownloadLinkEmailVisible = validateDto.Data.DownloadLinkEmailVisible,
                    DownloadLinkCopyVisible = validateDto.Data.DownloadLinkCopyVisible,

                    FileType = validateDto.Data.FileType,

                    Manifest = clmPresentation.Manifest
                },
                Result = OperationResultDto.OpResult.OK,
                ErrorMessages = [],
            };

        }

        /// <inheritdoc />
        public async Task<List<string>> GetClmFolders(CancellationToken ct) => await CLMDataDefinitionDao.GetFolders(ct).ConfigureAwait(false);

        /// <inheritdoc />
        public PresentationConfigDto GetPresentationConfig(Guid questionaireId)
        {
            // Two rows are fetched only to detect duplicates; ordering by id makes the choice
            // among duplicates repeatable.
            var candidates = CLMPresentationDao.Query(true)
                .Where(p => p.Questionaire != null && p.Questionaire.Id == questionaireId)
                .OrderBy(p => p.Id)
                .Take(2)
                .ToList();

            if (candidates.Count == 0)
            {
                Log.Debug("No CLM presentation linked to questionaire {QuestionaireId}",
                    questionaireId);
                // Callers get null both when no presentation is linked and when its manifest is
                // empty.
                return null;
            }

            if (candidates.Count > 1)
            {
                Log.Warning("Questionaire {QuestionaireId} has more than one CLM presentation linked, using {PresentationId}",
                    questionaireId, candidates[0].Id);
            }

            var pres = candidates[0];
            if (string.IsNullOrWhiteSpace(pres.Manifest))
            {
                Log.Warning("CLM presentation {PresentationId} (questionaire {QuestionaireId}) has no manifest",
                    pres.Id, questionaireId);
                return null;
            }

            return _manifestFactory.GetConfig(pres.Id, pres.Manifest);
        }

        /// <inheritdoc />
        public DateTime? SetValidityTime(Guid mediaShareTypeId, Guid? presId)
        {
            // The share type comes from the id lookup, and the presentation's sharing settings
            // then decide the deadline.
            MediaShareTypes.TryGetId(mediaShareTypeId, out var type);
            var sharing = GetPresentationConfig((Guid)presId);

            return SetValidityTime(type, sharing.SharingSettings);
        }

        /// <inheritdoc />
        public DateTime? SetValidityTime(MediaShareType mediaShareType, Sharing sharingSettings)
        {
            // Download links have no deadline (null). Landing-site shares use the day count the
            // manifest configures for that channel.
            switch (mediaShareType)
            {
                case MediaShareType.DOWNLOAD_LINK_CLIP:
                case MediaShareType.DOWNLOAD_LINK_EMAIL:
                    return null;

                case MediaShareType.LANDING_SITE_CLIP:
                    return ComputeValidityTime(sharingSettings.LandingSiteCopyLink);
                case MediaShareType.LANDING_SITE_EMAIL:
                    return ComputeValidityTime(sharingSettings.LandingSiteServerEmail);

                default:
                    throw new ArgumentOutOfRangeException("Unexpected MediaShareType");
            }
        }

        /// <summary>
        /// Computes a validity deadline from the number of days configured in the CLM manifest.
        /// </summary>
        /// <param name="value">Number of days of validity configured in the manifest.</param>
        /// <returns>Today's UTC date plus <paramref name="value"/> days, or null when value == 0.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when value is negative.</exception>
        private DateTime? ComputeValidityTime(int value)
        {
            // Forbid negative configuration: it would either produce a date in the past or ambiguous semantics.
            if (value < 0)
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    "Negative validity is not allowed.");

            // Zero days means no expiry.
            if (value == 0)
                return null;   

            // Get today's date (UTC) truncated to midnight so that adding integer days lands at the beginning of the following day(s).
            var today = DateTime.UtcNow.Date;

            // The deadline is counted from midnight UTC. For example, a call at any time on day D
            // with value 7 returns midnight UTC at the start of D+7.
            return today.AddDays(value);
        }

        private List<string> StringToList(string list)
        {
            if (string.IsNullOrEmpty(list))
                return [];

            // Empty parts are dropped and the rest trimmed. For example, "a; b;;c" gives ["a",
            // "b", "c"].
            return list.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }

        /// <summary>
        /// Gets the media type from magic bytes in fileStream
        /// </summary>
        /// <param name="fs">a filestream</param>
        /// <returns>The type or UNKNOWN</returns>
        private string GetTypeFromMagicBytes(Stream fs, out string runner, out bool isSingleFile, out bool supported, out string dataProvider)
        {
            // These defaults describe an unsupported single file and remain in place for every
            // early return.
            runner = "UNSUPPORTED";
            dataProvider = "UNSUPPORTED";
            isSingleFile = true;
            supported = false;

            if (fs == null)
                return "UNKNOWN";

            if (!fs.CanSeek)
                return "UNKNOWN";

            // At least 12 bytes are needed, because the video check reads up to byte 11.
            if (fs.Length < 12)
                return "UNKNOWN";

            byte[] header = new byte[12];
            // The stream position is restored, so the caller's stream is left where it was.
            long originalPosition = fs.Position;
            fs.Position = 0;
            fs.ReadExactly(header, 0, header.Length);
            fs.Position = originalPosition;

            // This four-byte signature is recognised as PDF.
            if (header[0] == 0x25 && header[1] == 0x50 && header[2] == 0x44 && header[3] == 0x46)
            {
                supported = true;
                dataProvider = "WKClmWebViewRunner";
                runner = "PdfViewNewRunner";
                return "PDF";
            }

            // This signature is the ZIP local-file header, so the archive contents decide the
            // type.
            if (header[0] == 0x50 && header[1] == 0x4B && header[2] == 0x03 && header[3] == 0x04)
                return DetectZipContent(fs, out runner, out isSingleFile, out supported, out dataProvider);

            // Bytes 4–7 carry the container signature, and the four-character brand follows at
            // bytes 8–11. Listed brands give MP4; any other brand returns the message string as
            // the type, which ValidateClm then treats like any unknown type.
            if (header[4] == 0x66 && header[5] == 0x74 && header[6] == 0x79 && header[7] == 0x70)
            {
                string brand = Encoding.ASCII.GetString(header, 8, 4);

                if (brand == "mp41" ||
                   brand == "mp42" ||
                   brand == "isom" ||
                   brand == "avc1" ||
                   brand == "M4V ")
                {
                    supported = true;

                    dataProvider = runner = "WKClmWebViewRunner";

                    return "MP4";
                }
                else
                    return "Unsupported video format!";
            }

            return "UNKNOWN";
        }

        /// <summary>
        /// Detect the type of a ZIP stream
        /// </summary>
        private string DetectZipContent(Stream fs, out string runner, out bool isSingleFile, out bool supported, out string dataProvider)
        {
            isSingleFile = false;
            supported = false;
            runner = "UNSUPPORTED";
            dataProvider = "UNSUPPORTED";

            var iSpringRequirements = new[] { "tincan.xml", "res/index.html", "res/lms.js" };
            // leaveOpen is true, so the caller's stream survives disposal of the archive.
            using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Read, true))
            {
                // An archive with at most one entry counts as a single file.
                isSingleFile = archive.Entries.Count <= 1;
                // A root index.html is checked first, so an archive that also has the iSpring
                // files is classed as HTML5.
                if (archive.Entries.Any(e => e.FullName.Equals("index.html", StringComparison.OrdinalIgnoreCase)))
                {
                    supported = true;
                    runner = dataProvider = "WKClmWebViewRunner";
                    return "HTML5";
                }
                else if (iSpringRequirements.All(req => archive.Entries.Any(e => e.FullName.Equals(req, StringComparison.OrdinalIgnoreCase))))
                {
                    supported = true;
                    runner = dataProvider = "iSpringRunner";
                    return "ISPRING";
                }

                // Office Open XML packages are told apart by the content types they declare.
                var contentTypesEntry = archive.Entries
                       .FirstOrDefault(e => e.FullName == "[Content_Types].xml");

                if (contentTypesEntry != null)
                {
                    using (var reader = new StreamReader(contentTypesEntry.Open()))
                    {
                        string contentTypes = reader.ReadToEnd();
                        // The checks run in order: word, then spreadsheet, then presentation.
                        if (contentTypes.Contains("wordprocessingml"))
                        {
                            supported = true;
                            runner = dataProvider = "WKClmWebViewRunner";
                            return "DOCX";
                        }
                        else if (contentTypes.Contains("spreadsheetml"))
                        {
                            supported = true;
                            runner = dataProvider = "WKClmWebViewRunner";
                            return "XLSX";
                        }
                        else if (contentTypes.Contains("presentationml"))
                        {
                            // PPTX is recognised but left unsupported, with the runner values
                            // still at their defaults.
                            return "PPTX";
                        }
                    }
                }
            }
            // Any other archive is reported as ZIP and unsupported.
            return "ZIP";
        }

        private void CreateUpdateClm(ref CLMPresentation clmPresentation, ClmSetDto clmDto, string manifest, string mediaType, DateTime? validFrom, DateTime? validTo, byte[] icon)
        {
            // A new presentation starts at version 1 and is active only for MLR uploads.
            if (clmPresentation == null)
            {
                clmPresentation = new CLMPresentation
                {
                    Version = 1,
                    Icon = icon,
                    Name = clmDto.FileName,
                    StatusCode = clmDto.IsMlr ? ClmStatus.ACTIVE : ClmStatus.INACTIVE,
                };
            }
            else
            {
                // The version is incremented on every save of an existing presentation, including
                // metadata-only edits.
                clmPresentation.Version++;
                clmPresentation.Icon ??= icon;
            }

            // A null linked file name keeps the existing description and URL.
            clmPresentation.Description = clmDto.LinkedFileName ?? clmPresentation.Description;
            clmPresentation.Url = clmDto.LinkedFileName ?? clmPresentation.Url;
            // ISPRING content is stored with type "HTML"; every other type is stored as detected.
            clmPresentation.Type = mediaType.Equals("ISPRING", StringComparison.InvariantCultureIgnoreCase) ? "HTML" : mediaType;
            clmPresentation.Manifest = manifest;
        }

        private void CreateUpdateCallReport(ref StdQuestionaire callReport, ClmSetDto clmDto, DateTime? validFrom, DateTime? validTo)
        {
            if (callReport == null)
            {
                // The key and name are set only on creation, so renaming later does not change an
                // existing questionnaire's key or name.
                callReport = new StdQuestionaire
                {
                    Key = BuildKey(clmDto.FileName),
                    Name = clmDto.FileName,
                };
            }

            var qnrType = DramerexTypeDao.FindByKey("CLM");
            callReport.Description = clmDto.LinkedFileName;
            // Default validity is today to one year later. For example, with both dates null,
            // ActiveTo is ActiveFrom plus one year.
            callReport.ActiveFrom = validFrom ?? DateTime.Today;
            callReport.ActiveTo = validTo ?? callReport.ActiveFrom.Value.AddYears(1);
            callReport.Active = 1;
            // The placeholder questionnaire XML is regenerated on every save, with fresh question
            // and answer GUIDs.
            callReport.Data = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><call-report><detail><questionaire allow-adding-attachments=\"yes\"><question id=\"{{{Guid.NewGuid()}}}\" no=\"1\" type=\"Text\" reqanswer=\"no\" nextquestion=\"end\"><text lang=\"CS\"><![CDATA[Question 1]]></text><answer id=\"{{{Guid.NewGuid()}}}\" no=\"1\"><text lang=\"CS\"><![CDATA[Question 1 Answer 1]]></text></answer></question></questionaire><lists /></detail></call-report>";
            callReport.QnrType = qnrType;

            // Lists are joined with ';', the separator StringToList splits on when the editor
            // reloads them.
            callReport.DramerexTypeList = string.Join(";", clmDto.AllowedUserTypes);
            callReport.OrgUnitList = string.Join(";", clmDto.AllowedOrgUnits);
            callReport.ActivityTypeList = string.Join(";", clmDto.AllowedActivityTypes);
            callReport.SpecializationList = string.Join(";", clmDto.AllowedSpecializations);
            // Person and institution types are stored together in one field.
            callReport.PersonOrInstitutionTypeList = string.Join(";", [.. clmDto.AllowedPersonTypes, .. clmDto.AllowedInstitutionTypes]);
        }

        private string BuildKey(string fileName, int concat = 40)
        {
            // The maximum length is raised to at least 30.
            if (concat < 30)
                concat = 30;

            // Decomposes the name, then drops combining marks and whitespace. For example, "Čéšt
            // ka" becomes "Cestka". It keeps concat − 18 characters, the 18 being the timestamp,
            // two underscores and six hex digits.
            var normalizedWithoutDiacritics = new string(
                fileName.Normalize(NormalizationForm.FormD)
                    .Where(c => System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark && !char.IsWhiteSpace(c))
                    .Take(concat - 18)
                    .ToArray());

            // A minute timestamp plus three random bytes in hex make keys distinct even for
            // identical file names.
            var ret = $"{DateTime.Now:yyMMddHHmm}_{System.Convert.ToHexString(RandomNumberGenerator.GetBytes(3)).ToLower()}_{normalizedWithoutDiacritics}";

            return ret.Length > concat ? ret[..concat] : ret;
        }

        private string BuildManifest(string mediaType, string runner, bool isSingleFile, ClmSetDto clmDto, string dataProvider, bool paginate)
        {
            // iSpring packages always start at res/index.html; other types use the linked file
            // name.
            var filename = mediaType.Equals("ISPRING") ? "res/index.html" : clmDto.LinkedFileName;
            // The url and the group are XML-escaped; the other values are booleans or numbers.
            var manifest = $"<clm-app><settings><data-provider-class>{dataProvider}</data-provider-class><runner-class>{runner}</runner-class><url>{System.Security.SecurityElement.Escape(filename)}</url>";

            if (!string.IsNullOrEmpty(clmDto.FilePath))
            {
                manifest += $"<group>{System.Security.SecurityElement.Escape(clmDto.FilePath)}</group>";
            }

            // Booleans print as "True" or "False".
            manifest += $"<compressed>{!isSingleFile}</compressed><is-single-file>{isSingleFile}</is-single-file>";

            // All sharing flags and landing-site day counts are written, even when sharing is
            // disabled.
            manifest += $"<sharing enabled='{clmDto.AllowSharing}'><copy-link>{clmDto.DownloadLinkCopy}</copy-link><server-email>{clmDto.DownloadLinkEmail}</server-email>" +
                $"<default-native>{clmDto.NativeDevice}</default-native><online-direct-download>{clmDto.OnlineDirectDownload}</online-direct-download><ls-copy-link>{clmDto.LandingSiteCopyLink}</ls-copy-link><ls-server-email>{clmDto.LandingSiteServerEmail}</ls-server-email></sharing>";

            if (paginate)
            {
                manifest += $"<show-bar>True</show-bar>";
            }

            manifest += "</settings></clm-app>";
            return manifest;
        }

        private string UpdateManifest(string originalManifest, string mediaType, string runner, bool isSingleFile, ClmSetDto clmDto, string dataProvider, bool paginate)
        {
            // An empty, unparsable or foreign-rooted manifest is replaced by a freshly built one.
            if (string.IsNullOrWhiteSpace(originalManifest))
                return BuildManifest(mediaType, runner, isSingleFile, clmDto, dataProvider, paginate);

            XDocument doc;
            try { doc = XDocument.Parse(originalManifest); }
            catch (XmlException) { return BuildManifest(mediaType, runner, isSingleFile, clmDto, dataProvider, paginate); }

            var settings = doc.Root?.Name == "clm-app"
                ? doc.Root.Element("settings")
                : null;

            if (settings is null)
                return BuildManifest(mediaType, runner, isSingleFile, clmDto, dataProvider, paginate);


            var filename = mediaType.Equals("ISPRING")
                ? "res/index.html"
                : clmDto.LinkedFileName;

            // Unlike BuildManifest, HTML5 content always points at index.html here.
            if (mediaType.Equals("HTML5"))
                filename = "index.html";

            // An empty URL is replaced with a visible placeholder, not left blank.
            if (string.IsNullOrEmpty(filename))
                filename = "MANUAL_REPAIR_NEEDED";

            // SetElementValue adds or replaces each element, and a null value removes it, as with
            // group when no path is given.
            settings.SetElementValue("data-provider-class", dataProvider);
            settings.SetElementValue("runner-class", runner);
            settings.SetElementValue("url", filename);
            settings.SetElementValue("group", string.IsNullOrEmpty(clmDto.FilePath) ? null : clmDto.FilePath);
            settings.SetElementValue("compressed", (!isSingleFile).ToString());
            settings.SetElementValue("is-single-file", isSingleFile.ToString());


            // A missing sharing block is added only if some option is on. A landing-site value of
            // zero or more counts as on, since -1 marks it off.
            var sharing = settings.Element("sharing");
            if (sharing is null)
            {
                var needsNew = clmDto.AllowSharing
                    || clmDto.NativeDevice
                    || clmDto.OnlineDirectDownload
                    || clmDto.DownloadLinkCopy
                    || clmDto.DownloadLinkEmail
                    || clmDto.LandingSiteCopyLink >= 0
                    || clmDto.LandingSiteServerEmail >= 0;

                if (needsNew)
                {
                    sharing = new XElement("sharing");
                    settings.Add(sharing);
                }
            }

            if (sharing is not null)
            {
                sharing.SetAttributeValue("enabled", clmDto.AllowSharing.ToString());
                sharing.SetElementValue("copy-link", clmDto.DownloadLinkCopy.ToString());
                sharing.SetElementValue("server-email", clmDto.DownloadLinkEmail.ToString());
                sharing.SetElementValue("default-native", clmDto.NativeDevice.ToString());
                sharing.SetElementValue("online-direct-download", clmDto.OnlineDirectDownload.ToString());
                sharing.SetElementValue("ls-copy-link", clmDto.LandingSiteCopyLink);
                sharing.SetElementValue("ls-server-email", clmDto.LandingSiteServerEmail);
            }


            // show-bar is removed when pagination is off.
            settings.SetElementValue("show-bar", paginate ? "True" : null);

            // sha1 is removed, so GetClm hashes the current content instead of reusing a stale
            // checksum.
            settings.SetElementValue("sha1", null);

            // DisableFormatting keeps the manifest compact, matching the form SetClmManifest
            // stores.
            return doc.ToString(SaveOptions.DisableFormatting);
        }

        private void RepairSharing(ref ClmSetDto clmDto, string mediaType)
        {
            // When no share channel is enabled, sharing as a whole is switched off.
            if (!clmDto.NativeDevice &&
                !clmDto.DownloadLinkCopy &&
                !clmDto.DownloadLinkEmail &&
                clmDto.LandingSiteCopyLink < 0 &&
                clmDto.LandingSiteServerEmail < 0)
            {
                clmDto.AllowSharing = false;
                return;
            }

            // Options the type cannot offer are switched off: download links for ISPRING,
            // landing-site links (set to -1) for every type except PDF.
            switch (mediaType)
            {
                case "ISPRING":
                    clmDto.DownloadLinkCopy = false;
                    clmDto.DownloadLinkEmail = false;
                    break;
                case "PDF":
                    break;
                default:
                    clmDto.LandingSiteCopyLink = -1;
                    clmDto.LandingSiteServerEmail = -1;
                    break;
            }
        }


        /// <inheritdoc/>
        public byte[] GetZipData(Guid id)
        {
            // Served with the same draft fallback used elsewhere, so GetClm's hash and this
            // download read the same bytes.
            return GetClmContentWithDraftFallback(id);
        }

        /// <summary>
        /// T0350.DOC content normally. If T0350.DOC is empty (versioning migration only set
        /// T0360.DOC) and the presentation has a draft version, serve the draft content until publish.
        /// </summary>
        private byte[] GetClmContentWithDraftFallback(Guid id)
        {
            // Null or empty main content falls back to the latest version's content; with no such
            // version, the result stays null or empty.
            var data = CLMDataDefinitionDao.GetClmContent(id);
            if ((data == null || data.Length == 0))
            {
                var pres = CLMPresentationDao.Find(id, false);
                var latest = pres?.LatestVersion;
                if (latest != null)
                    data = CLMDataDefinitionDao.GetClmVersionContent(latest.Id);
            }

            return data;
        }

        /// <inheritdoc />
        public ContactInformationDto GetRecipient(Guid target, out bool inst)
        {
            // Guid.Empty returns null at once, with inst false.
            inst = false;
            if (target == Guid.Empty)
                return null;

            IList<ContactInformationDto> results = null;

            // The target is tried as the first person lookup id, then as the second, then through
            // the institution lookups in the same two positions; the first non-empty result wins.
            results = _personSearchService.GetContactDetail(target, null, false, false, false, false, true,
                false, false)?.ToList();

            if (results is null || results.Count == 0)
                // The target guid actually identified an institution, not a person
                results = _personSearchService.GetContactDetail(null, target, false, false, false, false, true,
                    false, false)?.ToList();

            if (results is null || results.Count == 0)
            {
                results = _institutionSearchService.GetInstitutionDetail(target, null, false, false, false)?.ToList();

                if (results is null || results.Count == 0)
                    results = _institutionSearchService.GetInstitutionDetail(null, target, false, false, false)?.ToList();

                // inst becomes true only when the institution lookups supplied the result.
                if (results is not null && results.Count > 0)
                    inst = true;
            }

            // The primary contact is preferred. When nothing is found, an empty DTO is returned
            // instead of null.
            return results?.OrderByDescending(w => w.Primary).FirstOrDefault() ?? new ContactInformationDto();
        }

        /// <inheritdoc />
        public PresentationDto GetPresentationByFileName(string fileName)
            => CLMPresentationDao.List(true).FirstOrDefault(p => p.Name == fileName).CreateDto();

        /// <inheritdoc />
        [Transaction]
        public PresentationActionResultDto ExecuteAction(Guid presId, string action, IDictionary<string, object> data)
        {
            // An action name must be given; the presentation id is checked later.
            AssertUtils.ArgumentHasText(action, "Action");

            string manifest;
            string descriptorUrl = null;

            // This fixed id never reaches the database; its manifest declares one initial
            // OrderTransition action.
            if (presId == OrderTransitionPresentation.Id)
            {
                // Virtual presentation for the in-flow order transition; it is not stored
                // in the database, so its manifest is defined here.
                manifest = "<clm-app><settings><url>order-transition</url>" +
                    "<runner-class>NoRunner</runner-class><compressed>false</compressed>" +
                    "<actions><action><class>OrderTransition</class>" +
                    "<id>OrderTransition</id><is-initial-action>true</is-initial-action>" +
                    "</action></actions></settings></clm-app>";
            }
            else
            {
                // getCRC is false, so no content is loaded or hashed. GetClm also accepts a
                // presentation id through its questionnaire fallback.
                var presentation = GetClm(presId, false);
                if (presentation is null)
                    return Fail($"Presentation {presId} not found.");

                manifest = presentation.Manifest;
                descriptorUrl = presentation.ManifestDto?.Url;
            }

            // The config is cached under presId, so a changed manifest is seen only after
            // ClearConfigFromCache.
            var config = _manifestFactory.GetConfig(presId, manifest);
            // Actions are matched by id, case-insensitively.
            var actionConfig = config?.Actions?.FirstOrDefault(x => action.Equals(x.Id, StringComparison.InvariantCultureIgnoreCase));
            if (actionConfig is null)
                return Fail($"Action '{action}' not found in presentation {presId} manifest.");

            var impl = _manifestFactory.GetAction(actionConfig);
            if (impl is null)
                return Fail($"Action implementation '{actionConfig.Action}' is not registered.");

            // The context gets the presentation id, the action name and a URL, preferring the
            // descriptor URL over the config's own URL.
            var context = _manifestFactory.CreateContext(actionConfig, data);
            context.PresentationId = presId;
            context.Name = action;
            context.Url = descriptorUrl ?? config?.Url;

            return impl.Execute(impl.Id, context);
        }

        /// <summary>
        /// Builds a failed result carrying the single message.
        /// </summary>
        private static PresentationActionResultDto Fail(string message)
            => new()
            {
                Result = OperationResultDto.OpResult.Fail,
                ErrorMessages = [message],
            };
        #endregion
    }
}
