/*
 * Prepares an activity DTO for templates and notifications. ActivityExportContext holds the DTO in
 * a template data context and exposes it typed. ActivityNotificationWrapper flattens workflow
 * state, activity type, owner, start date and institution address into plain strings. The wrapper
 * looks up the activity type by id in the enumeration table and copies nested values only when
 * their parent objects exist.
 */
using System.Linq;
using Welvolor.Templates;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Templates;

namespace Dalnetix.ActivityCR.Service.Notification {
    public class ActivityExportContext : DalnetixDataContext {
        /// <summary>
        /// Uses an as-cast, so this is null when Dto holds anything other than an ActivityDto.
        /// </summary>
        public ActivityDto Activity => Dto as ActivityDto;

        public static ActivityExportContext Create(ActivityDto dto) {
            return new ActivityExportContext {
                Dto = dto
            };
        }
    }

    public class ActivityNotificationWrapper {
        public string StateName { get; set; }
        public string StateKey { get; set; }
        public string Parish { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string ReferencedSortName { get; set; }
        public string ReferencedPrintName { get; set; }
        
        public string DayShort { get; set; }
        public string TypeName { get; set; }
        public string TypeKey { get; set; }
        public string UserName { get; set; }

        internal static ActivityNotificationWrapper Create(ActivityDto dto) {
            // The activity type id must exist in the enumeration table, because Key is read from
            // the match without a null check.
            var type = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == dto.ActivityTypeId);
            var o = new ActivityNotificationWrapper() {
                UserName = dto.OwnerName,
                TypeKey = type.Key, TypeName = dto.ActivityTypeName,DayShort = dto.DateFrom.ToShortDateString()
            };
            if (dto.FSMState != null) {
                o.StateName = dto.FSMState.Name;
                o.StateKey = dto.FSMState.Key;
            }
            // Street, city, zip and parish all stay null unless contact information, institution
            // and address are all present.
            if (dto.ContactInformation != null && dto.ContactInformation.Institution != null &&
                dto.ContactInformation.Institution.Address != null) {
                o.Street = dto.ContactInformation.Institution.Address.Line1;
                o.City = dto.ContactInformation.Institution.Address.City;
                o.ZipCode = dto.ContactInformation.Institution.Address.Zip;
                // The parish comes from GeoUnit and stays null when no geographic unit is
                // assigned.
                o.Parish = dto.GeoUnit?.Name;
            }
            return o;
        }
    }
}
