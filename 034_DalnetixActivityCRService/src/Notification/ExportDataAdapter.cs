/*
 * Builds the placeholder data used to fill print templates for one activity and exposes it as XML.
 * PrepareData first calls BuildDictionaryForReplacements, which gathers owner, org-unit, subject,
 * note, date and recent-report values through the injected services. It then adds dynamic-field
 * values from LoadProfiles and rows from configured SQL queries. All results go into one
 * OutputData dictionary keyed by placeholder text, so every source must produce distinct keys.
 * GetXmlData converts that dictionary, so PrepareData has to run first, and the "hits" lists read
 * from the processing context name the placeholders the template uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;

namespace Dalnetix.ActivityCR.Service.Notification
{
  public class ExportDataAdapter : BaseDalnetixDataAdapter
  {

    public ISecurityService SecurityService { get; set; }
    public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
    public IInstitutionSearchService InstitutionSearch { get; set; }
    public IPersonSearchService PersonSearch { get; set; }
    public IManageOrgStructureService ManageOrgStructureService { get; set; }

    public IManageActivityService ManageActivityService { get; set; }

    public ISettingsProvider<PrintTemplateSettingDto> Settings { get; set; }
    public ISQLRunnerDao SQLRunnerDao { get; set; }


    /// <summary>
    /// The activity is the DTO held by the base adapter's data. The cast yields null if another DTO
    /// type was supplied, and the members below then fail when they dereference it.
    /// </summary>
    public virtual ActivityDto Activity
    {
      get { return _data.Dto as ActivityDto; }
    }

    /// <summary>
    /// Created lazily so callers never see null; the setter replaces the whole dictionary, as
    /// PrepareData does.
    /// </summary>
    public Dictionary< string, object > OutputData
    {
      get
      {
        if( _data.OutputData == null )
        {
          _data.OutputData = new Dictionary< string, object >();
        }

        return _data.OutputData;
      }
      set { _data.OutputData = value; }
    }

    public override void PrepareData()
    {
      Guid? templateid = GetContext().ProcessingInfo.TemplateId;
      List<PrintTemplateSettingDto.DatabaseQuery> specialQueries = new List<PrintTemplateSettingDto.DatabaseQuery>();
      List<PrintTemplateSettingDto.DatabaseQuery> basicQueries = new List<PrintTemplateSettingDto.DatabaseQuery>();
      // Only the "PlannerActivity" assignment list is read. Without it, both query lists stay
      // empty and only the built-in placeholders and profile values are output.
      if (Settings.Settings.TemplatesToQueryAssignment.ContainsKey("PlannerActivity"))
      {
        // An assignment with no TemplateId applies to every template, while one with a TemplateId
        // applies only when it equals the current template; a missing current template is compared
        // as Guid.Empty. Dataset queries become tables, and PlaceholderValues queries become
        // single values.
        specialQueries = Settings.Settings.TemplatesToQueryAssignment["PlannerActivity"].Where(i => (!i.TemplateId.HasValue || i.TemplateId == (templateid ?? Guid.Empty))).Select(i => i.DatabaseQuery).Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.Dataset).ToList();
        basicQueries = Settings.Settings.TemplatesToQueryAssignment["PlannerActivity"].Where(i => (!i.TemplateId.HasValue || i.TemplateId == (templateid ?? Guid.Empty))).Select(i => i.DatabaseQuery).Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.PlaceholderValues).ToList();
      }
      // Assigning here discards anything already in OutputData, so it must come before the profile
      // and query values are added.
      OutputData = BuildDictionaryForReplacements();
      object tmp = null;      
      // Each hit is expected to look like "[DF_<guid>]". When the context has no such list,
      // LoadProfiles returns an empty dictionary.
      GetContext().ProcessingInfo.TryGetValue("DF_Replacement_Hits", out tmp);
      IList<string> hits = tmp as IList<string>;
      var profileDictionary = LoadProfiles(true, hits);
      foreach (var valuePair in profileDictionary)
      {
        OutputData.Add(valuePair.Key, valuePair.Value);
      }
      // Two parameter shapes are built because the two DAO calls take different signatures; both
      // bind the same activity id.
      var parameters = new Dictionary<string, Tuple<Type, object>>();
      parameters.Add("@ActivityId", new Tuple<Type, object>(typeof(Guid), Activity.Id));
      var parameters2 = new Dictionary<string, object>()
      {
        {"@ActivityId", Activity.Id}
      };

      foreach (var DatabaseQuery in basicQueries)
      {
        // Each row yields one placeholder and its formatted value. ToDictionary throws if a query
        // returns the same placeholder twice, and the later Add throws if the key already came
        // from an earlier source.
        var values = SQLRunnerDao.ToList<PlaceholderValue>(DatabaseQuery.Sql, parameters).ToDictionary(v => v.Placeholder, v => v.FormatedValue());
        foreach (var keyValue in values)
        {
          OutputData.Add(keyValue.Key, keyValue.Value);
        }
      }



      foreach (var specialquery in specialQueries)
      {

        DataTable dt = SQLRunnerDao.ExecuteDataTable(specialquery.Sql, parameters2);
        // The table is named after its key so the XML produced from OutputData can identify it.
        dt.TableName = specialquery.Key;
        OutputData.Add(specialquery.Key, dt);
      }
    }

    public override IXPathNavigable GetXmlData()
    {
      return ToXml(OutputData);
    }
    public Dictionary<string, object> BuildDictionaryForReplacements()
    {
      var outputData = new Dictionary<string, object>();
      outputData.Add("[USER_NAME]", Activity.OwnerName);

      var emp = ManageOrgStructureService.GetEmployee(Activity.OwnerId, null);
      var buids = ManageOrgStructureService.GetOgrUnitForEmp(emp.Id);
      // Aggregate without a seed throws on an empty sequence, so an owner with no org units fails
      // here. Two units named "North" and "East" give "North,East" with no space.
      var businessUnit = buids.Select(x => x.Name).Aggregate((i, j) => { return i + "," + j; });
      outputData.Add("[BUSINESS_UNIT]", businessUnit);
      var parentOrgUnits = new List<OrgUnitDto>();
      foreach (var buid in buids)
      {
        parentOrgUnits.AddRange(ManageOrgStructureService.GetParentsOrgUnit(buid.Id));

      }
      // Parent unit names are de-duplicated and joined with ", ", and the seeded Aggregate returns
      // an empty string when there are no parents. Parents "Sales", "Sales" and "HQ" give "Sales,
      // HQ".
      string parentOrgUnit = parentOrgUnits.Select(x => x.Name).Distinct().Aggregate(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
      outputData.Add("[PARENT_ORGUNIT]", parentOrgUnit);
      if (Activity.Type == ActivityType.Institution || Activity.Type == ActivityType.Institution || Activity.Type == ActivityType.User)
      {
        if (Activity.Type == ActivityType.Institution)
        {

          // For this type, the subject's contact details come from the person search's first
          // result, and First throws if none is returned. Phone and email fall back to empty
          // strings; the other address parts are stored as returned.
          var person = PersonSearch.GetContactDetail(Activity.SubjectId).First();
          outputData.Add("[TARGET_NAME]", Activity.SubjectName);
          var address = person.Person.Address;
          outputData.Add("[TARGET_ADDRESS_PARISH]", address.Parish);
          outputData.Add("[TARGET_ADDRESS_PRINT]", address.PrintName);
          outputData.Add("[TARGET_ADDRESS_STREET]", address.Line1);
          outputData.Add("[TARGET_ADDRESS_CITY]", address.City);
          outputData.Add("[TARGET_ADDRESS_ZIP]", address.Zip);
          outputData.Add("[TARGET_ADDRESS_PHONE]", address.PhoneWork1 ?? "");
          outputData.Add("[TARGET_ADDRESS_EMAIL]", address.EmailWork ?? "");
        }
        else if (Activity.Type == ActivityType.Institution)
        {
          var institution = InstitutionSearch.GetInstitutionDetail(Activity.SubjectId).First().Institution.Address;
          outputData.Add("[TARGET_NAME]", Activity.SubjectName);
          outputData.Add("[TARGET_ADDRESS_PARISH]", institution.Parish);
          outputData.Add("[TARGET_ADDRESS_PRINT]", institution.PrintName);
          outputData.Add("[TARGET_ADDRESS_STREET]", institution.Line1);
          outputData.Add("[TARGET_ADDRESS_CITY]", institution.City);
          outputData.Add("[TARGET_ADDRESS_ZIP]", institution.Zip);
          outputData.Add("[TARGET_ADDRESS_PHONE]", institution.PhoneWork1 ?? "");
          outputData.Add("[TARGET_ADDRESS_EMAIL]", institution.EmailWork ?? "");


          SortingInfoDto sortingInfo = new SortingInfoDto("SortName", SortDirection.Ascending);
          PagingInfoDto pagingInfo = new PagingInfoDto() { PageIndex = 0, PageSize = 0 };
          PersonSearchFilterDto filter = new PersonSearchFilterDto()
          {
            InstitutionId = Activity.SubjectId,
            TargetGroupOnly = false
          };
          string employees = PersonSearch.Search(filter, pagingInfo, sortingInfo, true).CurrentData.Select(x => x.PrintName).Aggregate(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
          outputData.Add("[EMPLOYEES]", employees);
        }
        else if (Activity.Type == ActivityType.User)
        {
          // For a user subject, the supervised employee's units and parent units are formatted
          // exactly like the owner's above, with the same behaviour on an empty unit list.
          var empSubject = ManageOrgStructureService.GetEmployee(Activity.SubjectId.Value);
          var subjektToEmp = ManageOrgStructureService.GetOgrUnitForEmp(empSubject.Id);
          var subjectBusinessUnit = subjektToEmp.Select(x => x.Name).Aggregate((i, j) => { return i + "," + j; });
          outputData.Add("[SUPERVISED_REP]", Activity.SubjectName);
          outputData.Add("[SUPERVISED_REP_AREA]", subjectBusinessUnit);
          var subjectOrgUnits = new List<OrgUnitDto>();
          foreach (var buid in subjektToEmp)
          {
            subjectOrgUnits.AddRange(ManageOrgStructureService.GetParentsOrgUnit(buid.Id));

          }
          string subjectParentOrgUnit = subjectOrgUnits.Select(x => x.Name).Distinct().Aggregate(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
          outputData.Add("[SUPERVISED_REP_BU]", subjectParentOrgUnit);
        }
      }
      outputData.Add("[NOTE]", Activity.ActivityNote ?? "");
      outputData.Add("[PLAN_NOTE]", Activity.PlanNote ?? "");
      DateTime date = Activity.DateFrom;
      // ToLongDateString uses the current thread culture, so the text depends on it.
      outputData.Add("[DATE]", date.ToLongDateString());

      // Fetches the owner's activities with this subject that have a report, newest first, three
      // schedule days per page.
      var filterAllAct = new ActivitySearchFilterDto();
      filterAllAct.SubjectId = Activity.SubjectId;
      filterAllAct.Owner = Activity.OwnerId;
      filterAllAct.HasCR = true;
      var pagingInfoAllAct = new ActivityPagingInfoDto() { PageIndex = 0, PageSize = 3 };
      var sortingInfoAllAct = new SortingInfoDto("Date", SortDirection.Descending);
      ActivityPagedDataDto<ScheduleDaySimpleDto> resultAllActs = ManageActivityService.SearchActivityByScheduleDay(filterAllAct, pagingInfoAllAct, sortingInfoAllAct);
      List<ActivitySimpleDto> list = new List<ActivitySimpleDto>();
      var count = 0;
      foreach (var day in resultAllActs.CurrentData)
      {
        // The limit is checked only before each day, and a whole day's activities are added at
        // once, so list can hold more than three. For example, days with 2 and 2 activities give 4
        // entries, and only the first three are used below.
        if (count > 2)
          break;
        foreach (var act in day.Activities)
        {
          list.Add(act);
          count++;
        }
      }
      object tmpCr = null;
      GetContext().ProcessingInfo.TryGetValue("CR_DATA_Replacement_Hits", out tmpCr);
      IList<string> crHits = tmpCr as IList<string>;
      // Slot i (1 to 3) reads list[i-1]. Slots without an activity get empty note and date values,
      // so every ACTREP placeholder key exists.
      for (int i = 1; i <= 3; i++)
      {
        QuestionaireDto lastActRep = null;
        if (list.Count() >= i)
        {
          lastActRep = ManageActivityService.LoadQuestionaireForActivity(null, list[i - 1].Id);
        }
        outputData.Add("[ACTREP_NOTE_LASTBUT" + i.ToString() + "]", lastActRep != null ? lastActRep.NoteText ?? "" : "");
        outputData.Add("[ACTREP_DATE_LASTBUT" + i.ToString() + "]", list.Count() < i ? "" : list[i - 1].DateFrom.Date.ToLongDateString() ?? "");


        if (crHits != null)
        {
          foreach (var hit in crHits)
          {
            string tkey;
            // The pattern is not anchored and matches a hit such as "[CR_DATA_Mood_2]" for i = 2.
            // Stripping "[CR_DATA_" and "_2]" then leaves the template key "Mood".
            if (Regex.Match(hit, "[[]CR_DATA_[0-9a-zA-Z]+[_]" + i.ToString() + "[]]*").Success)
            {
              tkey = hit.Replace("[CR_DATA_", "").Replace("_" + i.ToString() + "]", "");
              var value = "";
              if (lastActRep != null)
              {
                // A question counts only if it was answered in the report, has at least one
                // non-empty answer, and its key matches case-insensitively. The first such
                // question's first non-empty answer is used; otherwise the value stays empty.
                IEnumerable<QuestionDto> q = lastActRep.Questions.Where(x => x.TemplateKey != null && x.TemplateKey.Equals(tkey, StringComparison.InvariantCultureIgnoreCase) && x.IsInAnswer && x.Answers.Any(a => !String.IsNullOrEmpty(a.Value)));
                var ansLastActRep = q.Any() ? q.First().Answers.FirstOrDefault(a => !String.IsNullOrEmpty(a.Value)) : null;
                if (ansLastActRep != null)
                {
                  value = ansLastActRep.Value;
                }
              }
              // Dictionary.Add throws if the same hit is added twice, for example when crHits
              // contains a duplicate entry.
              outputData.Add(hit, value);
            }
          }
        }
      }
      return outputData;

    }

    /// <summary>
    /// Returns one entry per distinct hit, mapping the placeholder text to the first dynamic value
    /// stored for the activity subject. With loadProfiles false or no hits, the result is empty.
    /// </summary>
    public Dictionary<string, string> LoadProfiles(bool loadProfiles = true, IList<string> hits = null)
    {
      Dictionary<string, string> profileNameDict = new Dictionary<string, string>();
      if (loadProfiles && hits != null)
      {
        foreach (var key in hits)
        {
          if (!profileNameDict.ContainsKey(key))
          {
            // "[DF_<guid>]" becomes "<guid>". A key that is not a valid Guid throws
            // FormatException here, outside the try, which ends the whole load.
            Guid profileId = new Guid(key.Replace("[DF_", "").TrimEnd(']'));
            string val = "";
            // Any failure in the value lookup is swallowed and leaves val empty. The finally block
            // still records the key, so the placeholder always gets a value.
            try
            {
              IList<DFItemValueDto> resultValue = MaintainDynamicValuesService.GetValue(profileId, Activity.SubjectId, null, null, null, false, false); ;
              // Only the first returned value is used.
              val = (resultValue != null && resultValue.Count > 0) ? resultValue[0].Value : "";
            }
            catch 
            { 
            }
            finally
            {
              profileNameDict.Add(key, val ?? "");
            }
          }
        }



      }
      return profileNameDict;
    }
  }

}
