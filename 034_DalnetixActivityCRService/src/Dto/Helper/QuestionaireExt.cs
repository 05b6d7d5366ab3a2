/*
 * Builds questionnaire DTOs from stored results and definitions, and builds CLM app DTOs in two
 * steps. CreateDto<T> fills the questionnaire side, leaving Version empty and the presentation id
 * as Guid.Empty. Populate then lays the CLM presentation over it and narrows the active window
 * already on the DTO against the presentation's validity. It must therefore run second, so that
 * both ranges count.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dalnetix.ActivityCR.Service.Dto.Helper
{
    public static class QuestionaireExt
    {
        /// <summary>
        /// Closed and Completed are numeric flags, true only when above zero. A missing creation
        /// date becomes DateTime.MinValue, and a result with no questionnaire leaves Name,
        /// Description and Key null.
        /// </summary>
        public static QuestionaireDto CreateDto(this StdQnrResult obj)
        {
            return new QuestionaireDto
            {
                Id = obj.Id,
                Closed = obj.Closed > 0,
                Completed = obj.Completed > 0,
                DateClosed = obj.DateClosed,
                DateCreated = obj.DateCreated.GetValueOrDefault(),
                DateCompleted = obj.DateCompleted,
                NoteText = obj.NoteText,
                Name = obj.StdQuestionaire?.Name,
                Description = obj.StdQuestionaire?.Description,
                Key = obj.StdQuestionaire?.Key
            };
        }

        /// <summary>
        /// Name and description go through the translation helper, keyed by Key and by Key plus
        /// ".Description", with the stored text passed alongside.
        /// </summary>
        public static QuestionaireDto CreateDto(this StdQuestionaire obj)
        {
            return new QuestionaireDto
            {
                Id = obj.Id,
                Name = Dalnetix.Core.Localization.TranslationHelper.TranslateIfEnabled(obj.Key, obj.Name),
                Description = Dalnetix.Core.Localization.TranslationHelper.TranslateIfEnabled(obj.Key + ".Description", obj.Description),
                Key = obj.Key,
                Sorder = obj.Sorder,
                TypeId = obj.QnrType.Id,
            };
        }

        /// <summary>
        /// ChangeDate falls back to today. Each GUID list stays null, not empty, when its source
        /// string is null or empty.
        /// </summary>
        public static T CreateDto<T>(this StdQuestionaire obj) where T : ClmAppDto, new()
        {
            var dto = new T
            {
                Id = obj.Id,
                Version = "",
                Name = obj.Name,
                Description = obj.Description,
                ChangeDate = obj.Changedate ?? DateTime.Today,
                QnrType = obj.QnrType?.CreateDto(),
                ActiveFrom = GetValidityFrom(obj.ActiveFrom, obj.ValidFrom),
                ActiveTo = GetValidityTo(obj.ActiveTo, obj.ValidTo),
                ClmPresentationId = Guid.Empty,
                ActivityTypeList = !string.IsNullOrEmpty(obj.ActivityTypeList) ? ParseGuids(obj.ActivityTypeList) : null,
                SpecializationList = !string.IsNullOrEmpty(obj.SpecializationList) ? ParseGuids(obj.SpecializationList) : null,
                PersonTypeInstitutionList = !string.IsNullOrEmpty(obj.PersonOrInstitutionTypeList) ? ParseGuids(obj.PersonOrInstitutionTypeList) : null,
                Sorder = obj.Sorder,
            };
            return dto;
        }

        public static ClmAppDto Populate(this CLMPresentation clm, ClmAppDto dto)
        {
            dto.Version = clm.Version.ToString();
            dto.Group = GetGroupFromManifest(clm.Manifest);
            dto.Name = clm.Name;
            dto.Description = clm.Description;
            dto.Icon = clm.Icon;
            dto.Size = clm.Size;
            dto.Manifest = clm.Manifest;
            dto.ClmPresentationId = clm.Id;
            dto.ActiveFrom = GetValidityFrom(dto.ActiveFrom, clm.ValidFrom);
            dto.ActiveTo = GetValidityTo(dto.ActiveTo, clm.ValidTo);
            dto.StatusCode = clm.StatusCode;
            return dto;
        }

        /// <summary>
        /// Treats null as DateTime.MinValue when comparing, so the later start wins and a null
        /// loses to any set date. On a tie, or when both are null, the second argument is returned.
        /// </summary>
        private static DateTime? GetValidityFrom(DateTime? activeFrom, DateTime? validFrom)
        {
            return (activeFrom ?? DateTime.MinValue) > (validFrom ?? DateTime.MinValue) ? activeFrom : validFrom;
        }
        /// <summary>
        /// Mirrors GetValidityFrom with null counted as DateTime.MaxValue, so the earlier end wins.
        /// A tie or a null first argument returns the second one.
        /// </summary>
        private static DateTime? GetValidityTo(DateTime? validTo, DateTime? activeTo)
        {
            return (validTo ?? DateTime.MaxValue) < (activeTo ?? DateTime.MaxValue) ? validTo : activeTo;
        }

        /// <summary>
        /// Malformed manifest XML makes LoadXml throw. A manifest without a /clm-app/settings/group
        /// element gives a null group.
        /// </summary>
        private static string GetGroupFromManifest(string manifest)
        {
            var manifestXml = new XmlDocument();
            manifestXml.LoadXml(manifest);
            var node = manifestXml.SelectSingleNode("/clm-app/settings/group");
            return node?.InnerText;
        }

        /// <summary>
        /// TryParse sets id to Guid.Empty on failure, so every segment adds an entry. For example,
        /// two valid GUIDs followed by a trailing semicolon yield three entries, the last one
        /// Guid.Empty.
        /// </summary>
        private static List<Guid> ParseGuids(string list)
        {
            var result = new List<Guid>();
            foreach (var el in list.Split(';'))
            {
                Guid.TryParse(el, out var id);
                result.Add(id);
            }

            return result;
        }
    }
}
