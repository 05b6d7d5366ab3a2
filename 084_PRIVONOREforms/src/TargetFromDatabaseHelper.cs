/*
 * Converts between a stored target value and target DTOs. A stored value is a semicolon-separated
 * list of entries, each made of a type letter, one more character and a GUID. Each entry is
 * resolved to a display DTO, and a list of DTOs can be turned back into a semicolon-joined label.
 */
namespace PRIVONOR.Eforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIVONOR.Eforms.Contract.Dto;

    public class TargetFromDatabaseHelper
    {
        public static List<TargetFromDatabaseInfoDto> CreateTargetFromDatabaseListFromValue(string targetsId)
        {
            var result = new List<TargetFromDatabaseInfoDto>();
            // Null input returns null rather than an empty list. An empty or all-separator string
            // returns an empty list.
            if (targetsId == null)
            {
                return null;
            }

            var splittedIDs = targetsId.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(var id in splittedIDs)
            {
                // Only a leading 'I' or 'P' is recognised. Entries with any other first character
                // are skipped silently.
                var typee = id[0] switch
                {
                    'I' => TargetTypeEnum.Institution,
                    'P' => TargetTypeEnum.Person,
                    _ => TargetTypeEnum.Unknown
                };
                if (typee != TargetTypeEnum.Unknown)
                {
                    // Substring(2) drops the type letter and the character after it, so the rest
                    // must be a GUID or the constructor throws.
                    Guid guid = new Guid(id.Substring(2));
                    result.Add(CreateTargetFromDatabaseInfo(typee, guid));
                }
            }

            return result;
        }

        public static string CreateLabelFromTargetFromDatabaseList(List<TargetFromDatabaseInfoDto> targetList)
        {
            // Joins display names in list order. A target that was never resolved shows its GUID
            // string, because of the fallback below.
            return string.Join(";", targetList.Select(i => i.DisplayName).ToList());
        }

        public static TargetFromDatabaseInfoDto CreateTargetFromDatabaseInfo(TargetTypeEnum type, Guid id)
        {
            TargetFromDatabaseInfoDto result = null;
            if (type == TargetTypeEnum.Person)
            {
                result = ET.TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Person, id)];
            }
            else if (type == TargetTypeEnum.Institution)
            {
                result = ET.TargetsFromDatabase.ET[new TargetNameFromDatabaseKeyDto(TargetTypeEnum.Institution, id)];
            }

            // When the type is neither Person nor Institution, or the lookup yields null, a DTO is
            // built whose display name is the GUID's string form.
            if (result == null)
            {
                result = new TargetFromDatabaseInfoDto(type, id, id.ToString());
            }

            return result;
        }
    }
}
