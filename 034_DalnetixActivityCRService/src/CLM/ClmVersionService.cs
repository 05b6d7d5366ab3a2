/*
 * Manages version records for CLM media: it creates a legacy baseline over existing content,
 * records drafts over uploaded content, and publishes the latest draft with a number and job code
 * taken from pluggable strategies, stamping PDFs and superseding the previously published version.
 * Each changing method saves the version row before writing its content, which is stored against
 * the version id. It then moves the media's PublishedVersion and LatestVersion pointers, audits
 * under the CLM_MLR section and clears the contract's admin and rep list caches. Audit failures
 * are logged and swallowed. DataAction runs a configured SQL with merged parameters and returns
 * the rows under "Items", and NoAction does nothing and reports OK.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Audit.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Clm;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Expressions;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EnumeratorDto = Dalnetix.ActivityCR.Service.Contract.Dto.ClmStatus;

namespace Dalnetix.ActivityCR.Service.CLM
{
  /// <summary>
  /// Verzovani CLM media: baseline nad stavajicim obsahem, draft nad rozpracovanym obsahem, publish s cislovanim
  /// a job-codem z konfigurovatelnych strategii (<see cref="IClmStrategyFactory"/>), stamping PDF job-codem a auditem.
  /// </summary>
  public class ClmVersionService : IClmVersionService
  {
    private static readonly ILogger Log = Serilog.Log.ForContext<ClmVersionService>();

    #region Constants

    /// <summary>Stav verze pro data bez verzovani (baseline nad stavajicim obsahem).</summary>
    public const string LegacyBaselineState = "LEGACY_BASELINE";

    /// <summary>Stav aktualne visible/platne verze media.</summary>
    public const string PublishedState = "PUBLISHED";

    /// <summary>Stav verze nahrazene novejsi publikovanou verzi.</summary>
    public const string SupersededState = "SUPERSEDED";

    /// <summary>Klic pocitadla job-code sekvence v extra-data audit sekce.</summary>
    public const string JobCodeSeqKey = "CLM_JOBCODE_SEQ";

    /// <summary>Vychozi sablona job-code korene pouzivana, pokud media zatim zadny kod nema.</summary>
    public const string DefaultJobCodePattern = "CLM-{sequence}-{year}";

    #endregion

    #region Properties

    /// <summary>DAO pro verze (<see cref="CLMPresentationVersion"/>).</summary>
    public ICLMPresentationVersionDao VersionDao { get; set; }

    /// <summary>DAO pro samotne media (<see cref="CLMPresentation"/>).</summary>
    public IDao<CLMPresentation> PresentationDao { get; set; }

    /// <summary>DAO pro stavajici CLM media (zjisteni, zda media patri k dotazniku pod MLR).</summary>
    public ICLMAttachmentDao AttachmentDao { get; set; }

    /// <summary>DAO pro binarni obsah media a jeho verzi.</summary>
    public ICLMDataDefinitionDao DataDao { get; set; }

    /// <summary>Factory registrovanych strategii verzovani/job-codu.</summary>
    public IClmStrategyFactory StrategyFactory { get; set; }

    /// <summary>Audit uploadu/verzi a generovani job-codu.</summary>
    public IAuditService AuditService { get; set; }

    /// <summary>DAO pro extra data (pocitadlo job-code sekvence).</summary>
    public IExtraDataDao ExtraDataDao { get; set; }

    /// <summary>Vycisteni cachi seznamu media po zmene verze.</summary>
    public ICacheService CacheService { get; set; }

    /// <summary>
    /// True pokud je medium pres <see cref="CLMPresentation.Questionaire"/> clenem dotazniku
    /// aktualne v MLR schvalovani. Bez navazaneho dotazniku false.
    /// </summary>
    public bool IsUnderMlr(Guid mediaId)
    {
      CLMPresentation media = PresentationDao.Find(mediaId, false);
      // A missing media and a media with no linked questionnaire both count as not under MLR;
      // otherwise the approval check runs on the questionnaire's id.
      if (media?.Questionaire == null) return false;
      return AttachmentDao.IsUnderApproval(media.Questionaire.Id);
    }

    /// <summary>
    /// Idempotentni baseline: media bez verzi dostane verzi LEGACY_BASELINE nad stavajicim obsahem (je-li nejaky).
    /// </summary>
    [Transaction]
    public ClmVersionRef EnsureBaselineVersion(Guid mediaId)
    {
      CLMPresentation media = PresentationDao.Find(mediaId, false);
      if (media == null) return null;
      // Idempotence rests on this check: once any version exists, nothing is created and the
      // published version is returned, or the latest if none is published, or null if neither is
      // set.
      if (VersionDao.ListForMedia(mediaId).Count > 0) return Ref(media.PublishedVersion ?? media.LatestVersion);

      byte[] content = DataDao.GetClmContent(mediaId);
      // Missing or empty content means no baseline, and the caller gets null, the same result as
      // for a missing media.
      if (content == null || content.Length == 0)
      {
        Log.Information("CLM {MediaId}: baseline se nezaklada, medium nema zadny obsah", mediaId);
        return null;
      }

      // The baseline always takes seq 1 and the fixed number 0.0, and its state keeps it out of
      // the numbering contexts built for drafts and publishes.
      CLMPresentationVersion version = NewVersion(media, seq: 1, isMajor: false);
      version.Version = "0.0";
      version.StateCode = LegacyBaselineState;
      CopyTargetingSnapshot(media, version);
      // The version row is saved first, and the content is then stored against the saved version's
      // id.
      VersionDao.Save(version);
      DataDao.SetClmVersionContent(version.Id, content);

      // The baseline becomes both published and latest, so a later PublishVersion with no draft is
      // a no-op and GetDownloadDecision treats it as legacy content.
      media.PublishedVersion = version;
      media.LatestVersion = version;
      PresentationDao.Save(media);

      Audit("BASELINE_CREATED", media, version);
      InvalidateListCache(media);
      return Ref(version);
    }

    /// <summary>Spring bean jmeno strategie cislovani verzi.</summary>
    public string VersionNumberingStrategyBean { get; set; } = "ClmMajorMinorVersionNumbering";

    /// <summary>Spring bean jmeno strategie generovani job-codu pouzite pri publish.</summary>
    public string JobCodeStrategyBean { get; set; } = "TokenPatternJobCodeStrategy";

    /// <summary>
    /// Draft verze nad nahranym obsahem. Cislo draftu dodava strategie cislovani; nezadane atributy
    /// se prebiraji z media.
    /// </summary>
    [Transaction]
    public ClmVersionRef CreateDraftVersion(Guid mediaId, byte[] data, string mediaType, string url, string manifest, byte[] icon)
    {
      CLMPresentation media = PresentationDao.Find(mediaId, false)
        ?? throw new InvalidOperationException($"CLM medium {mediaId} neexistuje.");
      IList<CLMPresentationVersion> existing = VersionDao.ListForMedia(mediaId);
      // The second argument names the same bean as the property's default value.
      IClmVersionNumberingStrategy numbering = StrategyFactory.Get<IClmVersionNumberingStrategy>(VersionNumberingStrategyBean, "ClmMajorMinorVersionNumbering");
      // Baseline versions are filtered out, so the strategy sees only drafts and published
      // versions, each passed as seq, number and major flag.
      ClmVersionNumberingContext numberingContext = new ClmVersionNumberingContext
      {
        PresentationId = mediaId,
        ExistingVersions = existing.Where(v => v.StateCode != LegacyBaselineState).Select(v => new ClmVersionInfo(v.Seq, v.Version, v.IsMajor)).ToList(),
      };

      // The seq comes from the DAO and is separate from the draft number that the strategy
      // returns.
      int seq = VersionDao.GetNextSeq(mediaId);
      CLMPresentationVersion version = NewVersion(media, seq, isMajor: false);
      version.Version = numbering.NextDraftNumber(numberingContext);
      version.StateCode = "DRAFT";
      // NewVersion already copied these attributes from the media, so these lines change something
      // only when the caller passes a non-null value.
      version.Type = mediaType ?? media.Type;
      version.Url = url ?? media.Url;
      version.Manifest = manifest ?? media.Manifest;
      version.Icon = icon ?? media.Icon;
      VersionDao.Save(version);
      // Null or empty data creates a draft with no content of its own.
      if (data != null && data.Length > 0) DataDao.SetClmVersionContent(version.Id, data);

      // Only LatestVersion moves here, and PublishedVersion stays as it is until PublishVersion
      // runs.
      media.LatestVersion = version;
      PresentationDao.Save(media);

      Audit("VERSION_UPLOAD", media, version);
      InvalidateListCache(media);
      return Ref(version);
    }

    /// <summary>
    /// Publish verze: cislo a job code z konfigurovatelnych strategii, stamping PDF job-codem,
    /// predchozi published -> SUPERSEDED, auditni trail (sekce CLM_MLR).
    /// </summary>
    [Transaction]
    public ClmVersionRef PublishVersion(Guid mediaId, Guid contractId)
    {
      CLMPresentation media = PresentationDao.Find(mediaId, false)
        ?? throw new InvalidOperationException($"CLM medium {mediaId} neexistuje.");
      CLMPresentationVersion version = media.LatestVersion;
      // Publish acts only on a draft: with no latest version, a latest already marked major, or a
      // latest that is the published one, the current published version is returned unchanged.
      if (version == null || version.IsMajor || version.Id == media.PublishedVersion?.Id)
      {
        Log.Information("CLM {MediaId}: PublishVersion je no-op (LatestVersion neni draft)", mediaId);
        return Ref(media.PublishedVersion);
      }

      CLMPresentationVersion published = VersionDao.GetPublished(mediaId);
      IList<CLMPresentationVersion> existing = VersionDao.ListForMedia(mediaId);
      IClmVersionNumberingStrategy numbering = StrategyFactory.Get<IClmVersionNumberingStrategy>(VersionNumberingStrategyBean, "ClmMajorMinorVersionNumbering");
      // Despite its name, this list holds every non-baseline version, drafts included, and it
      // feeds both the numbering context and the iteration count.
      List<CLMPresentationVersion> majors = existing.Where(v => v.StateCode != LegacyBaselineState).ToList();
      ClmVersionNumberingContext numberingContext = new ClmVersionNumberingContext
      {
        PresentationId = mediaId,
        ExistingVersions = majors.Select(v => new ClmVersionInfo(v.Seq, v.Version, v.IsMajor)).ToList(),
      };
      version.Version = numbering.NextMajorNumber(numberingContext);

      IClmJobCodeStrategy jobCodeStrategy = StrategyFactory.Get<IClmJobCodeStrategy>(JobCodeStrategyBean, "TokenPatternJobCodeStrategy");
      // Only versions already marked major are counted, and the draft being published is not one
      // of them; e.g. two earlier publishes give iteration 3.
      int iterationCount = majors.Count(v => v.IsMajor) + 1;
      // The job-code root is created only on a media's first publish, from the default pattern and
      // the next counter value; later publishes reuse it and change only the iteration.
      if (string.IsNullOrEmpty(media.JobCodeRoot))
      {
        media.JobCodeRoot = jobCodeStrategy.NextJobCodeRoot(new ClmJobCodeContext
        {
          PresentationId = mediaId,
          Sequence = NextJobCodeSeq(),
          Pattern = DefaultJobCodePattern,
        });
      }
      version.JobCode = jobCodeStrategy.JobCodeForVersion(media.JobCodeRoot, iterationCount);
      // The JOBCODE_ISSUE audit records the code and its root together with the version's new
      // number, before the version is saved.
      Audit("JOBCODE_ISSUE", media, version, new Dictionary<string, object>() { { "JobCode", version.JobCode }, { "JobCodeRoot", media.JobCodeRoot } });

      version.IsMajor = true;
      version.StateCode = PublishedState;
      // This local-time value is also the date passed to the PDF stamper below.
      version.DateOfPreparation = DateTime.Now;
      // Links to the version that was published before this call, or null on the first publish.
      version.ReplacesId = published?.Id;
      // The questionnaire's targeting is copied at publish time, so this version keeps it even if
      // the questionnaire changes later.
      CopyTargetingSnapshot(media, version);
      VersionDao.Save(version);

      bool stamped = false;
      // Only versions typed PDF, in any letter case, are stamped; if the stamper returns null, the
      // unstamped content stays and Stamped is false in the audit.
      if (string.Equals(version.Type, "PDF", StringComparison.OrdinalIgnoreCase))
      {
        byte[] stampedData = PdfJobCodeStamper.Stamp(DataDao.GetClmVersionContent(version.Id), version.JobCode, version.DateOfPreparation);
        if (stampedData != null) { DataDao.SetClmVersionStampedContent(version.Id, stampedData); stamped = true; }
      }

      // The old version is superseded only if it is a different version still in PUBLISHED state,
      // so a published legacy baseline keeps its LEGACY_BASELINE state.
      if (published != null && published.Id != version.Id && published.StateCode == PublishedState)
      {
        published.StateCode = SupersededState;
        VersionDao.Save(published);
        Audit("VERSION_SUPERSEDE", media, published, new Dictionary<string, object>() { { "SupersededVersionId", published.Id },
        { "BySupersededVersionId", version.Id } });
      }

      media.PublishedVersion = version;
      media.LatestVersion = version;
      media.StatusCode = ClmStatus.PUBLISHED;
      PresentationDao.Save(media);

      // Null entries, such as ReplacesVersionId on a first publish, are dropped by Audit rather
      // than recorded.
      var resultDict = new Dictionary<string, object>() { { "JobCode", version.JobCode }, { "DateOfPreparation", version.DateOfPreparation },
        { "ReplacesVersionId", version.ReplacesId }, { "Stamped", stamped } };
      this.Audit("VERSION_PUBLISH", media, version, resultDict);
      InvalidateListCache(media);
      return Ref(version);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the counter stored as text under JobCodeSeqKey in the CLM_MLR section's extra data and
    /// increments it; the first call creates it with 1, so values run 1, 2, 3, saved within the
    /// caller's transaction.
    /// </summary>
    private int NextJobCodeSeq()
    {
      Guid sectionId = AuditService.GetSection("CLM_MLR").Id;
      ExtraData counter = ExtraDataDao.GetData(sectionId, JobCodeSeqKey);
      if (counter == null) counter = new ExtraData() { Owner = sectionId, Key = JobCodeSeqKey, Data = "1" };
      else counter.Data = (int.Parse(counter.Data) + 1).ToString();
      ExtraDataDao.Save(counter);
      return int.Parse(counter.Data);
    }

    private void InvalidateListCache(CLMPresentation media)
    {
      // Cache keys are built from the questionnaire id, so invalidation is skipped for media
      // without a questionnaire or when no cache service is set.
      Guid? contractId = media.Questionaire?.Id;
      if (CacheService == null || !contractId.HasValue) return;
      CacheService.Remove(ClmCacheKeys.Admin(contractId.Value));
      CacheService.Remove(ClmCacheKeys.Rep(contractId.Value));
    }

    /// <summary>
    /// Null maps to null, which several public methods hand straight back to their callers.
    /// </summary>
    private static ClmVersionRef Ref(CLMPresentationVersion v) =>
      v == null ? null : new ClmVersionRef(v.Id, v.Version, v.Seq, v.IsMajor);

    /// <summary>
    /// Copies the media's type, url, manifest and icon as defaults, and callers then set the number
    /// and state.
    /// </summary>
    private static CLMPresentationVersion NewVersion(CLMPresentation media, int seq, bool isMajor) =>
      new CLMPresentationVersion()
      {
        Presentation = media,
        PresentationId = media.Id,
        Seq = seq,
        IsMajor = isMajor,
        Type = media.Type,
        Url = media.Url,
        Manifest = media.Manifest,
        Icon = media.Icon,
      };

    /// <summary>
    /// Snapshots the linked questionnaire's targeting lists, validity window and flags onto the
    /// version; with no questionnaire the version's fields stay as they are.
    /// </summary>
    private static void CopyTargetingSnapshot(CLMPresentation media, CLMPresentationVersion version)
    {
      StdQuestionaire q = media.Questionaire;
      if (q == null) return;
      version.QnrOrgUnitList = q.OrgUnitList;
      version.QnrSpecializationList = q.SpecializationList;
      version.QnrActivityTypeList = q.ActivityTypeList;
      version.QnrDramerexTypeList = q.DramerexTypeList;
      version.QnrPersonOrInstitutionTypeList = q.PersonOrInstitutionTypeList;
      version.QnrVisitFrequencyList = q.VisitFrequencyList;
      version.QnrActiveFrom = q.ActiveFrom;
      version.QnrActiveTo = q.ActiveTo;
      version.QnrMandatory = q.Mandatory;
      version.QnrClosed = q.Closed;
      version.QnrActive = q.Active;
    }

    /// <summary>
    /// Builds a base record of media id, version id, number and seq, then merges the extra entries,
    /// skipping null values and overwriting base keys of the same name; a null AuditService makes
    /// it a no-op.
    /// </summary>
    private void Audit(string action, CLMPresentation media, CLMPresentationVersion version, IDictionary<string, object> extra = null)
    {
      try
      {
        Dictionary<string, object> data = new Dictionary<string, object>() { { "MediaId", media.Id }, { "VersionId", version.Id },
          { "Version", version.Version }, { "Seq", version.Seq } };
        if (extra != null) foreach (KeyValuePair<string, object> kv in extra) if (kv.Value != null) data[kv.Key] = kv.Value;
        AuditService?.Audit("CLM_MLR", action, data);
      }
      catch (Exception e)
      {
        // Spolehlivost: pad auditu nesmi srazit nahravani/publish
        Log.Warning(e, "CLM {MediaId}: audit {Action} se nezdaril", media.Id, action);
      }
    }
    
    #endregion

    #region IClmVersionService

    public ClmVersionRef GetPublished(Guid mediaId) => Ref(VersionDao.GetPublished(mediaId));

    /// <summary>
    /// Rozhodnuti o stazeni publikovane verze: stamped obsah, je-li k dispozici, jinak priznak blokace nestampovaneho obsahu.
    /// </summary>
    public ClmDownloadDecision GetDownloadDecision(Guid mediaId, bool blockUnstamped)
    {
      // Four outcomes: no published version gives (false, null, false); a legacy baseline gives
      // (true, null, false) whatever blockUnstamped is; stamped content is returned when present;
      // otherwise blockUnstamped is passed through.
      CLMPresentationVersion v = VersionDao.GetPublished(mediaId);
      if (v == null) return new ClmDownloadDecision(false, null, false);
      if (v.StateCode == LegacyBaselineState) return new ClmDownloadDecision(true, null, false);
      // The length is checked first, so the stamped bytes are loaded only when they exist.
      if (DataDao.GetClmVersionStampedLength(v.Id) > 0) return new ClmDownloadDecision(true, DataDao.GetClmVersionStampedContent(v.Id), false);
      return new ClmDownloadDecision(true, null, blockUnstamped);
    }

    /// <summary>
    /// Audit MLR prechodu kontraktu nad posledni verzi kazdeho media kontraktu.
    /// </summary>
    public void AuditMlrTransition(Guid contractId, string verdict, Guid approverUserId, string note)
    {
      try
      {
        // The action name is built from the verdict, e.g. verdict APPROVED gives VERSION_APPROVED.
        string action = "VERSION_" + verdict;
        foreach (StdQuestionaire questionaire in AttachmentDao.ListMediaForContract(contractId))
        {
          if (questionaire.ClmPresentations == null || questionaire.ClmPresentations.Count == 0) continue;
          // Only the first media of each questionnaire is audited, against its latest version,
          // which may still be a draft.
          CLMPresentation media = questionaire.ClmPresentations[0];
          CLMPresentationVersion version = media.LatestVersion;
          if (version == null) continue;
          Dictionary<string, object> extra = new Dictionary<string, object>() { { "ContractId", contractId }, { "Verdict", verdict },
            { "ApproverUserId", approverUserId } };
          if (!string.IsNullOrEmpty(note)) extra["Note"] = note;
          Audit(action, media, version, extra);
        }
      }
      catch (Exception e)
      {
        // Audit catches its own failures, so this catch covers the listing and loop; such an error
        // stops the remaining entries and is logged rather than rethrown.
        Log.Warning(e, "CLM: audit MLR prechodu {Verdict} kontraktu {ContractId} se nezdaril", verdict, contractId);
      }
    }

    #endregion
  }



  /// <summary>
  /// Runs the configured SQL with merged parameters and returns every row as a column-name-to-value
  /// dictionary inside an "Items" list.
  /// </summary>
  public class DataAction : BaseAction
  {
    public ISQLRunnerDao SQLRunnerDao { get; set; }
    public ISecurityService SecurityService { get; set; }

    public Dictionary<string, object> Parameters { get; set; } = new Dictionary<string, object>();
    public Dictionary<string, IExpression> Expressions { get; set; } = new Dictionary<string, IExpression>();

    public string Sql { get; set; }

    public override PresentationActionResultDto Execute(string name, IPresentationExecutionContext ctx)
    {
      return PresentationActionResultDto.Create(GetData(ctx));
    }

    /// <summary>
    /// Get required data from database
    /// </summary>
    /// <param name="ctx">Context of the execution action</param>
    /// <returns>Return data of Data grid</returns>
    /// <exception cref="ArgumentException">When sql is empty</exception>
    public virtual IDictionary<string, object> GetData(IPresentationExecutionContext ctx)
    {
      // Throws ArgumentException when Sql has no text, before anything is run.
      GetSql();
      DataTable res = SQLRunnerDao.ExecuteDataTable(Sql, MergeParameters(ctx), -1);
      return ParseResult(res);
    }

    private string GetSql()
    {
      AssertUtils.ArgumentHasText(Sql, "No sql");
      return Sql;
    }

    /// <summary>
    /// First key wins, in the order context data, then static Parameters, then evaluated
    /// Expressions; e.g. a key present in both the context and Parameters keeps the context value.
    /// A null ctx adds nothing, and expressions are evaluated on every call.
    /// </summary>
    protected override Dictionary<string, object> MergeParameters(IPresentationExecutionContext ctx)
    {
      Dictionary<string, object> res = new Dictionary<string, object>();

      if (ctx != null)
      {
        foreach (string name in ctx.Data.Keys)
        {
          if (!res.ContainsKey(name)) res.Add(name, ctx.Data[name]);
        }
      }

      foreach (string name in Parameters.Keys)
      {
        if (!res.ContainsKey(name))
        {
          object value = Parameters[name];
          res.Add(name, value);
        }
      }

      foreach (string key in Expressions.Keys)
      {
        if (!res.ContainsKey(key))
        {
          IExpression exp = Expressions[key];
          res.Add(key, exp.GetValue());
        }
      }
      return res;
    }

    protected virtual IDictionary<string, object> ParseResult(DataTable res)
    {
      IList<IDictionary<string, object>> items = new List<IDictionary<string, object>>();
      // An empty table gives an empty Items list, never null.
      if (res.Rows.Count > 0)
      {
        foreach (DataRow row in res.Rows)
        {
          IDictionary<string, object> rec = new Dictionary<string, object>();
          foreach (DataColumn column in res.Columns)
          {
            // Values are copied as the DataRow holds them, so database nulls appear as
            // DBNull.Value.
            rec[column.ColumnName] = row[column.ColumnName];
          }
          items.Add(rec);
        }
      }
      return new Dictionary<string, object>() { { "Items", items } };
    }

    public override void SetExpressions(IDictionary<string, string> exps)
    {
      if (exps != null)
      {
        foreach (string name in exps.Keys)
        {
          // Each expression string is parsed once here, and a later call with the same name
          // replaces the earlier expression.
          IExpression exp = Expression.Parse(exps[name]);
          Expressions[name] = exp;
        }
      }
    }

    public override void SetParameters(IDictionary<string, object> pars)
    {
      if (pars != null)
      {
        foreach (string key in pars.Keys)
        {
          // A "sql" key, in any letter case, sets the query instead of a parameter; other keys
          // overwrite earlier parameters of the same name.
          if ("sql".Equals(key, StringComparison.InvariantCultureIgnoreCase))
          {
            Sql = pars[key].ToString();
          }
          else Parameters[key] = pars[key];
        }
      }
    }
  }

  /// <summary>
  /// Ignores its configuration and always reports OK; its MergeParameters returns null.
  /// </summary>
  public class NoAction : BaseAction
  {
    public NoAction()
    {
      Id = "NoAction";
    }

    public override PresentationActionResultDto Execute(string name, IPresentationExecutionContext ctx)
    {
      //Do nothing but return Result as OK.
      return new PresentationActionResultDto() { Result = OperationResultDto.OpResult.OK, };
    }

    public override void SetExpressions(IDictionary<string, string> exps)
    {
      //nothing
    }

    public override void SetParameters(IDictionary<string, object> pars)
    {
      //nothing
    }
    protected override Dictionary<string, object> MergeParameters(IPresentationExecutionContext ctx)
    {
      return null;
    }
  }
}
