/*
 * Converts data-check objects from the WinClient layer into the admin tool's own VOs and DTOs. A
 * run becomes a DataCheckRunVO holding one DataCheckRunItemVO per item, and each item holds a data
 * check and a list of DataCheckDataVO records. A data check converted "with details" also gets its
 * translations and parameters, and the parent Id is then stamped onto each of their nested
 * DataCheck objects. Most conversions come in two forms: one finds section and schedule types by
 * calling CoreDataBO.Instance.ListTypes, the other matches against section and schedule lists the
 * caller passes in. In both forms a WinClient key is first turned into a type through
 * TypeBO.FindByKey, and only that type's Id is then matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.DataCheck;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using WinClient = Dalnetix.WinClient.DataCheck.Value;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class DataCheckFactory
    {
        public static DataCheckRunVO CreateDataCheckRunWithDetails(WinClient.DataCheckRunVO winClientDataCheckRun)
        {
            var dataCheckRun = new DataCheckRunVO();

            // A null run yields null instead of an empty VO.
            if (winClientDataCheckRun == null)
                return null;

            // This overload finds section and schedule through CoreDataBO.Instance.ListTypes for
            // this run.
            SetupDataCheckRun(dataCheckRun, winClientDataCheckRun);

            var dataCheckRunItems = new List<DataCheckRunItemVO>();
            // Items keep their source order. Each item's data check is converted without a
            // sections list, so each item calls ListTypes again for its section.
            foreach (var item in winClientDataCheckRun.Items)
            {
                DataCheckRunItemVO dataCheckRunItem = CreateDataCheckRunItem(item);
                dataCheckRunItems.Add(dataCheckRunItem);
            }
            dataCheckRun.DataCheckRunItems = dataCheckRunItems;

            return dataCheckRun;
        }

        /// <summary>
        /// Same conversion as above, but section and schedule are matched against the lists the
        /// caller passes in, and those lists are handed down to every item. Unlike the other
        /// overload, this path also copies the user's org units.
        /// </summary>
        public static DataCheckRunVO CreateDataCheckRunWithDetails(WinClient.DataCheckRunVO winClientDataCheckRun, IList<TypeVO> sections, IList<TypeVO> schedules)
        {
            var dataCheckRun = new DataCheckRunVO();

            // A null list returns null. An empty list passes this check, and then Section and
            // Schedule end up null because FirstOrDefault finds no match.
            if (winClientDataCheckRun == null || sections == null || schedules == null)
                return null;

            SetupDataCheckRun(dataCheckRun, winClientDataCheckRun, sections, schedules);

            var dataCheckRunItems = new List<DataCheckRunItemVO>();
            foreach (var item in winClientDataCheckRun.Items)
            {
                // Each item resolves its data check's section from the same sections list.
                DataCheckRunItemVO dataCheckRunItem = CreateDataCheckRunItem(item, sections);
                dataCheckRunItems.Add(dataCheckRunItem);
            }
            dataCheckRun.DataCheckRunItems = dataCheckRunItems;

            return dataCheckRun;
        }

        public static DataCheckVO CreateDataCheckWithDetails(WinClient.DataCheckVO winClientDataCheck)
        {
            var dataCheck = new DataCheckVO();
            // A null data check returns null instead of an empty VO.
            if (winClientDataCheck == null)
                return null;

            SetupDataCheck(dataCheck, winClientDataCheck);
            // Translations and parameters are fully built before the parent Id is stamped onto
            // them below.
            dataCheck.Translations = CreateDataCheckTranslations(winClientDataCheck.DataCheckTranslations);
            dataCheck.Parameters = CreateDataCheckParameters(winClientDataCheck.Parameters);

            // Overwrites the Id of each parameter's nested DataCheck with this check's Id, so
            // every parameter refers back to the check it was loaded with.
            foreach (DataCheckParamVO dataCheckParam in dataCheck.Parameters)
                dataCheckParam.DataCheck.Id = dataCheck.Id;

            // Translations get the same treatment. SetupDataCheckTranslations never sets their
            // DataCheck link, so this is the only place the parent Id reaches them.
            foreach (DataCheckTranslationVO translation in dataCheck.Translations)
                translation.DataCheck.Id = dataCheck.Id;

            return dataCheck;
        }

        /// <summary>
        /// Converts only the check's own fields, with no translations or parameters. There is no
        /// null guard, so the caller must pass a non-null check.
        /// </summary>
        public static DataCheckVO CreateDataCheck(WinClient.DataCheckVO winClientDataCheck)
        {
            var dataCheck = new DataCheckVO();
            SetupDataCheck(dataCheck, winClientDataCheck);

            return dataCheck;
        }

        /// <summary>
        /// Shallow conversion like the one above, but the section is matched against the caller's
        /// list instead of a ListTypes call.
        /// </summary>
        public static DataCheckVO CreateDataCheck(WinClient.DataCheckVO winClientDataCheck, IList<TypeVO> sections)
        {
            var dataCheck = new DataCheckVO();
            SetupDataCheck(dataCheck, winClientDataCheck, sections);

            return dataCheck;
        }

        /// <summary>
        /// Always returns a new list, filled by SetupDataCheckParameters.
        /// </summary>
        public static List<DataCheckParamVO> CreateDataCheckParameters(List<WinClient.DataCheckParameterVO> winClientDataCheckParameters)
        {
            var dataCheckParameters = new List<DataCheckParamVO>();
            SetupDataCheckParameters(dataCheckParameters, winClientDataCheckParameters);
            return dataCheckParameters;
        }

        /// <summary>
        /// Appends to the given list and leaves any entries already in it. The source list is
        /// enumerated directly, so it must not be null.
        /// </summary>
        public static void SetupDataCheckParameters(IList<DataCheckParamVO> dataCheckParameters, IList<WinClient.DataCheckParameterVO> winClientDataCheckParameters)
        {
            foreach (WinClient.DataCheckParameterVO winClientParam in winClientDataCheckParameters)
            {
                DataCheckParamVO dataCheckParam = CreateDataCheckParam(winClientParam);
                dataCheckParameters.Add(dataCheckParam);
            }
        }

        /// <summary>
        /// Copies the scalar fields; the source's DefaultSql lands in DefaultSQL. A nested
        /// DataCheck goes through the shallow CreateDataCheck, so a parameter's check carries no
        /// parameters of its own.
        /// </summary>
        public static DataCheckParamVO CreateDataCheckParam(WinClient.DataCheckParameterVO winClientParam)
        {
            var dataCheckParam = new DataCheckParamVO();
            dataCheckParam.Id = winClientParam.Id;
            dataCheckParam.Name = winClientParam.Name;
            dataCheckParam.DataType = winClientParam.DataType;
            dataCheckParam.DefaultSQL = winClientParam.DefaultSql;
            if (winClientParam.DataCheck != null)
                dataCheckParam.DataCheck = CreateDataCheck(winClientParam.DataCheck);

            return dataCheckParam;
        }

        public static List<DataCheckTranslationVO> CreateDataCheckTranslations(IList<WinClient.DataCheckTranslationVO> winClientDataCheckTranslations)
        {
            var dataCheckTranslations = new List<DataCheckTranslationVO>();
            SetupDataCheckTranslations(dataCheckTranslations, winClientDataCheckTranslations);
            return dataCheckTranslations;
        }

        /// <summary>
        /// Each translation gets its Id from SetupDataCheckTranslation and its text from
        /// CreateTranslation. The DataCheck link is left for CreateDataCheckWithDetails to fill.
        /// </summary>
        public static void SetupDataCheckTranslations(List<DataCheckTranslationVO> dataCheckTranslations, IList<WinClient.DataCheckTranslationVO> winClientDataCheckTranslations)
        {
            foreach (WinClient.DataCheckTranslationVO winClientDataCheckTranslation in winClientDataCheckTranslations)
            {
                var dataCheckTranslation = new DataCheckTranslationVO();
                SetupDataCheckTranslation(dataCheckTranslation, winClientDataCheckTranslation);
                dataCheckTranslation.Translation = CreateTranslation(winClientDataCheckTranslation.Translation);
                dataCheckTranslations.Add(dataCheckTranslation);
            }
        }

        /// <summary>
        /// Copies only the Id; the other parts of the translation are set by the caller.
        /// </summary>
        public static void SetupDataCheckTranslation(DataCheckTranslationVO dataCheckTranslation, WinClient.DataCheckTranslationVO winClientDataCheckTranslation)
        {
            dataCheckTranslation.Id = winClientDataCheckTranslation.Id;
        }

        /// <summary>
        /// Two types named TranslationVO exist, one in the admin tool VO namespace and one in the
        /// core values namespace. The full names keep the target and the source apart.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.TranslationVO CreateTranslation(welvolor.dalnetix.Core.Values.TranslationVO winClientTranslation)
        {
            var translation = new Welvolor.Dalnetix.AdminTool.VO.TranslationVO();
            SetupTranslation(translation, winClientTranslation);
            return translation;
        }

        /// <summary>
        /// Because of ref, the caller's variable is replaced by a new list. Whatever list was
        /// passed in is dropped, not appended to, unlike SetupDataCheckParameters.
        /// </summary>
        public static void SetupTranslations(ref IList<Welvolor.Dalnetix.AdminTool.VO.TranslationVO> translations, IList<welvolor.dalnetix.Core.Values.TranslationVO> winClientTranslations)
        {
            translations = new List<Welvolor.Dalnetix.AdminTool.VO.TranslationVO>();
            foreach (welvolor.dalnetix.Core.Values.TranslationVO winClientTranslation in winClientTranslations)
            {
                var translation = new Welvolor.Dalnetix.AdminTool.VO.TranslationVO();
                SetupTranslation(translation, winClientTranslation);
                translations.Add(translation);
            }
        }

        /// <summary>
        /// Copies Id, Key, Language and Value one to one.
        /// </summary>
        public static void SetupTranslation(Welvolor.Dalnetix.AdminTool.VO.TranslationVO translation, welvolor.dalnetix.Core.Values.TranslationVO winClientTranslation)
        {
            translation.Id = winClientTranslation.Id;
            translation.Key = winClientTranslation.Key;
            translation.Language = winClientTranslation.Language;
            translation.Value = winClientTranslation.Value;
        }

        #region Private Methods

        /// <summary>
        /// Turns the WinClient SectionType key into a SectionTypeVO through TypeBO. Callers use
        /// only its Id, matching it against admin-tool TypeVO entries.
        /// </summary>
        private static SectionTypeVO GetSection(SectionType section)
        {
            return TypeBO<SectionTypeVO>.FindByKey(section);
        }

        private static void SetupDataCheck(DataCheckVO dataCheck, WinClient.DataCheckVO winClientDataCheck)
        {
            // The section is matched by Id, so the WinClient section type and the admin-tool
            // section type must share the same Id.
            SectionTypeVO sectionType = GetSection(winClientDataCheck.Section);

            dataCheck.Active = winClientDataCheck.Active;
            dataCheck.Id = winClientDataCheck.Id;
            dataCheck.Name = winClientDataCheck.Name;
            // If no listed section type has a matching Id, FirstOrDefault leaves Section null
            // instead of throwing.
            dataCheck.Section = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.SectionType, Guid.Empty, false).FirstOrDefault(section => section.Id == sectionType.Id);
            dataCheck.SQLScript = winClientDataCheck.Script;
            // The alternative-key SQL template goes into SQLTemplateAK.
            dataCheck.SQLTemplateAK = winClientDataCheck.AlternativeKeySqlTemplate;
        }

        private static void SetupDataCheck(DataCheckVO dataCheck, WinClient.DataCheckVO winClientDataCheck, IList<TypeVO> sections)
        {
            SectionTypeVO sectionType = GetSection(winClientDataCheck.Section);

            dataCheck.Active = winClientDataCheck.Active;
            dataCheck.Id = winClientDataCheck.Id;
            dataCheck.Name = winClientDataCheck.Name;
            // Same Id match, but against the caller's list. An Id missing from that list leaves
            // Section null.
            dataCheck.Section = sections.FirstOrDefault(section => section.Id == sectionType.Id);
            dataCheck.SQLScript = winClientDataCheck.Script;
            dataCheck.SQLTemplateAK = winClientDataCheck.AlternativeKeySqlTemplate;
        }

        private static void SetupDataCheckRun(DataCheckRunVO dataCheckRun, WinClient.DataCheckRunVO winClientDataCheckRun)
        {
            SectionTypeVO sectionType = GetSection(winClientDataCheckRun.Section);
            // The schedule key is resolved the same way as the section, and its Id is matched
            // against schedule types below.
            WinClient.DataCheckScheduleTypeVO scheduleType = TypeBO<WinClient.DataCheckScheduleTypeVO>.FindByKey(winClientDataCheckRun.ScheduleType);

            // The source's CreatedDate becomes AddDate.
            dataCheckRun.AddDate = winClientDataCheckRun.CreatedDate;
            dataCheckRun.Id = winClientDataCheckRun.Id;
            // The user is converted by UsrManagerFactory. This overload adds no org units of its
            // own.
            dataCheckRun.User = UsrManagerFactory.CreateATUserVO(winClientDataCheckRun.User);
            dataCheckRun.Client = winClientDataCheckRun.SyncClientId;
            dataCheckRun.Section = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.SectionType, Guid.Empty, false).FirstOrDefault(section => section.Id == sectionType.Id);
            // The run's parameters are copied in their serialized form and are not parsed here.
            dataCheckRun.Parameters = winClientDataCheckRun.SerializedParameters;
            // An unmatched schedule Id leaves Schedule null, the same as for Section.
            dataCheckRun.Schedule = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.DataCheckScheduleType, Guid.Empty, false).FirstOrDefault(schedule => schedule.Id == scheduleType.Id);
            dataCheckRun.CalculatedStatus = winClientDataCheckRun.CalculatedStatus;
        }

        private static void SetupDataCheckRun(DataCheckRunVO dataCheckRun, WinClient.DataCheckRunVO winClientDataCheckRun, IList<TypeVO> sections, IList<TypeVO> schedules)
        {
            SectionTypeVO sectionType = GetSection(winClientDataCheckRun.Section);
            WinClient.DataCheckScheduleTypeVO scheduleType = TypeBO<WinClient.DataCheckScheduleTypeVO>.FindByKey(winClientDataCheckRun.ScheduleType);

            dataCheckRun.AddDate = winClientDataCheckRun.CreatedDate;
            dataCheckRun.Id = winClientDataCheckRun.Id;
            dataCheckRun.User = UsrManagerFactory.CreateATUserVO(winClientDataCheckRun.User);

            // All four null checks must pass before anything is written. If the user, its person
            // or the org-unit list is missing, User.OrgUnits keeps whatever CreateATUserVO gave
            // it.
            if (dataCheckRun.User != null && winClientDataCheckRun.User != null && winClientDataCheckRun.User.Person != null && winClientDataCheckRun.User.Person.OrgUnits != null)
            {
                // Starts a new list, so any org units that CreateATUserVO may have set are
                // replaced by the ones built here.
                dataCheckRun.User.OrgUnits = new List<BEOrgUnitVO>();
                // Cast throws InvalidCastException if any element is not a
                // TelsaVio.Core.Values.BEOrgUnitVO.
                foreach (var orgUnit in winClientDataCheckRun.User.Person.OrgUnits.Cast<TelsaVio.Core.Values.BEOrgUnitVO>().ToList())
                {
                    // new Guid() is Guid.Empty, so every org unit is created with an all-zero
                    // second argument.
                    BEOrgUnitVO beOrgUnit = UsrManagerFactory.CreateATBEOrgUnitVO(orgUnit, new Guid());
                    dataCheckRun.User.OrgUnits.Add(beOrgUnit);
                }
            }

            dataCheckRun.Client = winClientDataCheckRun.SyncClientId;
            // An empty or non-matching sections list leaves Section null.
            dataCheckRun.Section = sections.FirstOrDefault(section => section.Id == sectionType.Id);
            dataCheckRun.Parameters = winClientDataCheckRun.SerializedParameters;
            dataCheckRun.Schedule = schedules.FirstOrDefault(schedule => schedule.Id == scheduleType.Id);
            dataCheckRun.CalculatedStatus = winClientDataCheckRun.CalculatedStatus;
        }

        /// <summary>
        /// Shallow item conversion, with the data check resolved through ListTypes. DataCheckData
        /// is always a new list, so an item with no data records gets an empty list, not null.
        /// </summary>
        public static DataCheckRunItemVO CreateDataCheckRunItem(WinClient.DataCheckRunItemVO winClientDataCheckRunItem)
        {
            var dataCheckRunItem = new DataCheckRunItemVO();

            SetupDataCheckRunItem(dataCheckRunItem, winClientDataCheckRunItem);
            dataCheckRunItem.DataCheckData = new List<DataCheckDataVO>();
            // DataCheckDataList is enumerated directly and must not be null. Record order is kept.
            foreach (WinClient.DataCheckRunItemDataVO winClientDataCheckData in winClientDataCheckRunItem.DataCheckDataList)
            {
                var dataCheckData = CreateDataCheckData(winClientDataCheckData);
                dataCheckRunItem.DataCheckData.Add(dataCheckData);
            }

            return dataCheckRunItem;
        }

        /// <summary>
        /// Same as the overload above, except the item's data check takes its section from the
        /// caller's list.
        /// </summary>
        public static DataCheckRunItemVO CreateDataCheckRunItem(WinClient.DataCheckRunItemVO winClientDataCheckRunItem, IList<TypeVO> sections)
        {
            var dataCheckRunItem = new DataCheckRunItemVO();

            SetupDataCheckRunItem(dataCheckRunItem, winClientDataCheckRunItem, sections);
            dataCheckRunItem.DataCheckData = new List<DataCheckDataVO>();
            foreach (WinClient.DataCheckRunItemDataVO winClientDataCheckData in winClientDataCheckRunItem.DataCheckDataList)
            {
                var dataCheckData = CreateDataCheckData(winClientDataCheckData);
                dataCheckRunItem.DataCheckData.Add(dataCheckData);
            }

            return dataCheckRunItem;
        }

        private static void SetupDataCheckRunItem(DataCheckRunItemVO dataCheckRunItem, WinClient.DataCheckRunItemVO winClientDataCheckRunItem)
        {
            // default(DateTime), 0001-01-01 00:00:00, marks a date that was never set. Such dates
            // become null below, and any other value is copied. For example, an unset
            // ClientFixDate ends up null.
            var emptyDate = new DateTime();

            dataCheckRunItem.Id = winClientDataCheckRunItem.Id;
            // Only the run's Id is stored, not the run object. Run must be non-null.
            dataCheckRunItem.DataCheckRun = winClientDataCheckRunItem.Run.Id;
            // Shallow data check, so items carry no translations or parameters.
            dataCheckRunItem.DataCheck = CreateDataCheck(winClientDataCheckRunItem.DataCheck);
            // Status is stored as text through ToString.
            dataCheckRunItem.Status = winClientDataCheckRunItem.Status.ToString();
            dataCheckRunItem.ClientCheckDate = winClientDataCheckRunItem.ClientCheckDate != emptyDate ? winClientDataCheckRunItem.ClientCheckDate : null;
            dataCheckRunItem.ServerCheckDate = winClientDataCheckRunItem.ServerCheckDate != emptyDate ? winClientDataCheckRunItem.ServerCheckDate : null;
            dataCheckRunItem.ClientFixDate = winClientDataCheckRunItem.ClientFixDate != emptyDate ? winClientDataCheckRunItem.ClientFixDate : null;
            // The three fix package Ids go into fields with shorter names: CustomFix, ScriptFix
            // and SDFix.
            dataCheckRunItem.CustomFix = winClientDataCheckRunItem.CustomFixPackageId;
            dataCheckRunItem.ScriptFix = winClientDataCheckRunItem.ScriptFixPackageId;
            dataCheckRunItem.SDFix = winClientDataCheckRunItem.SalesDataFixPackageId;
            dataCheckRunItem.ClientDataCount = winClientDataCheckRunItem.ClientDataCount;
            dataCheckRunItem.ClientItemCount = winClientDataCheckRunItem.ClientItemCount;
            dataCheckRunItem.ServerDiffsCount = winClientDataCheckRunItem.ServerDiffsCount;
            dataCheckRunItem.ServerItemCount = winClientDataCheckRunItem.ServerItemCount;
            dataCheckRunItem.ClientCheckDataCount = winClientDataCheckRunItem.ClientCheckDataCount;
            // The source's ClientCheckItemCount feeds ClientCheckDataItemCount; the names differ.
            dataCheckRunItem.ClientCheckDataItemCount = winClientDataCheckRunItem.ClientCheckItemCount;
        }

        private static void SetupDataCheckRunItem(DataCheckRunItemVO dataCheckRunItem, WinClient.DataCheckRunItemVO winClientDataCheckRunItem, IList<TypeVO> sections)
        {
            // default(DateTime) again marks an unset date, which becomes null below.
            var emptyDate = new DateTime();

            dataCheckRunItem.Id = winClientDataCheckRunItem.Id;
            dataCheckRunItem.DataCheckRun = winClientDataCheckRunItem.Run.Id;
            // The only difference from the other overload: the data check's section comes from the
            // caller's list.
            dataCheckRunItem.DataCheck = CreateDataCheck(winClientDataCheckRunItem.DataCheck, sections);
            dataCheckRunItem.Status = winClientDataCheckRunItem.Status.ToString();
            dataCheckRunItem.ClientCheckDate = winClientDataCheckRunItem.ClientCheckDate != emptyDate ? winClientDataCheckRunItem.ClientCheckDate : null;
            dataCheckRunItem.ServerCheckDate = winClientDataCheckRunItem.ServerCheckDate != emptyDate ? winClientDataCheckRunItem.ServerCheckDate : null;
            dataCheckRunItem.ClientFixDate = winClientDataCheckRunItem.ClientFixDate != emptyDate ? winClientDataCheckRunItem.ClientFixDate : null;
            dataCheckRunItem.CustomFix = winClientDataCheckRunItem.CustomFixPackageId;
            dataCheckRunItem.ScriptFix = winClientDataCheckRunItem.ScriptFixPackageId;
            dataCheckRunItem.SDFix = winClientDataCheckRunItem.SalesDataFixPackageId;
            dataCheckRunItem.ClientDataCount = winClientDataCheckRunItem.ClientDataCount;
            dataCheckRunItem.ClientItemCount = winClientDataCheckRunItem.ClientItemCount;
            dataCheckRunItem.ServerDiffsCount = winClientDataCheckRunItem.ServerDiffsCount;
            dataCheckRunItem.ServerItemCount = winClientDataCheckRunItem.ServerItemCount;
            dataCheckRunItem.ClientCheckDataCount = winClientDataCheckRunItem.ClientCheckDataCount;
            dataCheckRunItem.ClientCheckDataItemCount = winClientDataCheckRunItem.ClientCheckItemCount;
        }

        /// <summary>
        /// Wraps SetupDataCheckData around a new DataCheckDataVO.
        /// </summary>
        public static DataCheckDataVO CreateDataCheckData(WinClient.DataCheckRunItemDataVO winClientDataCheckData)
        {
            var dataCheckData = new DataCheckDataVO();
            SetupDataCheckData(dataCheckData, winClientDataCheckData);

            return dataCheckData;
        }

        public static void SetupDataCheckData(DataCheckDataVO dataCheckData, WinClient.DataCheckRunItemDataVO winClientDataCheckData)
        {
            dataCheckData.Id = winClientDataCheckData.Id;
            // Type is stored as text through ToString; Data, ItemCount and ChunkNo are copied
            // unchanged.
            dataCheckData.Type = winClientDataCheckData.Type.ToString();
            dataCheckData.Data = winClientDataCheckData.Data;
            dataCheckData.ItemCount = winClientDataCheckData.ItemCount;
            dataCheckData.ChunkNo = winClientDataCheckData.ChunkNo;
        }

        /// <summary>
        /// Role is converted through RoleManagementFactory and Schedule through
        /// CreateDataCheckScheduleVO, before the section is resolved.
        /// </summary>
        public static DataCheckRoleVO CreateDataCheckRole(WinClient.DataCheckRoleVO winClientDataCheckRole)
        {
            var role = new DataCheckRoleVO
            {
                Id = winClientDataCheckRole.Id,
                Role = RoleManagementFactory.CreateATRoleVO(winClientDataCheckRole.Role),
                Schedule = CreateDataCheckScheduleVO(winClientDataCheckRole.Schedule)
            };

            SectionTypeVO sectionType = GetSection(winClientDataCheckRole.Section);
            // First, not FirstOrDefault: if no section type has a matching Id, this throws
            // InvalidOperationException instead of leaving Section null as the run and check
            // conversions do.
            role.Section = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.SectionType, Guid.Empty, false).First(section => section.Id == sectionType.Id);

            return role;
        }

        /// <summary>
        /// Id and Name are copied directly. The schedule type is resolved from its key and then
        /// matched by Id against the listed schedule types.
        /// </summary>
        public static DataCheckScheduleVO CreateDataCheckScheduleVO(WinClient.DataCheckScheduleVO winClientDataCheckSchedule)
        {
            var schedule = new DataCheckScheduleVO() { Id = winClientDataCheckSchedule.Id, Name = winClientDataCheckSchedule.Name };
            var winClientScheduleType = TypeBO<WinClient.DataCheckScheduleTypeVO>.FindByKey(winClientDataCheckSchedule.Type);
            
            // First throws InvalidOperationException if no listed schedule type has a matching Id.
            schedule.Type = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.DataCheckScheduleType, Guid.Empty, false).First(schedule => schedule.Id == winClientScheduleType.Id);
            schedule.Schedule = winClientDataCheckSchedule.Schedule;

            return schedule;
        }


        #endregion

        /// <summary>
        /// Copies the run DTO field by field. global:: picks the WinClient DataCheckRunDto, because
        /// the target type has the same name.
        /// </summary>
        public static DataCheckRunDto CreateDataCheckRunDto(global::Dalnetix.WinClient.DataCheck.Value.DataCheckRunDto DataCheckRun)
        {
            var result = new DataCheckRunDto();

            result.Id = DataCheckRun.Id;
            result.ClientId = DataCheckRun.ClientId;
            result.Section = DataCheckRun.Section;
            result.Schedule = DataCheckRun.Schedule;
            result.AddDate = DataCheckRun.AddDate;
            // Parameters are only set when the source has at least one. A null or empty source
            // leaves result.Parameters at the DTO's default; for example, zero parameters means
            // nothing is assigned.
            if (DataCheckRun.Parameters != null && DataCheckRun.Parameters.Count > 0)
            {
                // Each key/value parameter becomes one DataCheckRunParameterDto, in source order.
                result.Parameters = DataCheckRun.Parameters
                                                .Select(param => CreateDataCheckRunParameterDto(param))
                                                .ToList();
            }
            result.UserName = DataCheckRun.UserName;
            result.OrgUnitNames = DataCheckRun.OrgUnitNames;
            result.CalculatedStatus = DataCheckRun.CalculatedStatus;

            return result;
        }

        public static DataCheckRunParameterDto CreateDataCheckRunParameterDto(WinClient.DataCheckRunParamDto DataCheckRunParam)
        {
            // Key and Value go straight into the constructor.
            return new DataCheckRunParameterDto(DataCheckRunParam.Key, DataCheckRunParam.Value);
        }

        /// <summary>
        /// Overload chosen by the DTO parameter type. It copies every field one to one, including
        /// the three XML payloads. Unlike the VO path, dates are passed through unchanged and are
        /// not turned into null.
        /// </summary>
        public static DataCheckRunItemDto CreateDataCheckRunItem(WinClient.DataCheckRunItemDto DataCheckRunItem)
        {
            return new DataCheckRunItemDto()
            {
                Id = DataCheckRunItem.Id,
                DataCheckRunId = DataCheckRunItem.DataCheckRunId,
                DataCheckName = DataCheckRunItem.DataCheckName,
                Status = DataCheckRunItem.Status,
                ClientCheckDate = DataCheckRunItem.ClientCheckDate,
                ServerCheckDate = DataCheckRunItem.ServerCheckDate,
                ClientFixDate = DataCheckRunItem.ClientFixDate,
                CustomFixPackageId = DataCheckRunItem.CustomFixPackageId,
                ScriptFixPackageId = DataCheckRunItem.ScriptFixPackageId,
                SDFixPackageId = DataCheckRunItem.SDFixPackageId,
                ClientDataCount = DataCheckRunItem.ClientDataCount,
                ClientItemCount = DataCheckRunItem.ClientItemCount,
                ServerDiffsCount = DataCheckRunItem.ServerDiffsCount,
                ServerItemCount = DataCheckRunItem.ServerItemCount,
                ClientCheckDataCount = DataCheckRunItem.ClientCheckDataCount,
                ClientCheckDataItemCount = DataCheckRunItem.ClientCheckDataItemCount,
                ClientXmlData = DataCheckRunItem.ClientXmlData,
                ServerXmlData = DataCheckRunItem.ServerXmlData,
                CheckClientXmlData = DataCheckRunItem.CheckClientXmlData
            };
        }

        /// <summary>
        /// The nested data check is converted shallowly, and the translation through
        /// CreateTranslation. There is no null guard on the argument.
        /// </summary>
        public static DataCheckTranslationVO CreateDataCheckTranslation(global::Dalnetix.WinClient.DataCheck.Value.DataCheckTranslationVO dataCheckTranslation)
        {
            return new DataCheckTranslationVO()
            {
                Id = dataCheckTranslation.Id,
                DataCheck = CreateDataCheck(dataCheckTranslation.DataCheck),
                Translation = CreateTranslation(dataCheckTranslation.Translation)
            };
        }
    }
}
