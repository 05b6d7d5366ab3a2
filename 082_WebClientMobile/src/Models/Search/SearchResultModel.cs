/*
 * Turns person and institution DTOs into one flat search result row. Each Create overload copies
 * names and details, formats the address through FormatAddress and tags the row with the Person or
 * Institution constant. When the DTO also implements IActivityCounters, the overload copies visit
 * data and uses int.MaxValue for a missing day count. FormatAddress either returns the address
 * print name or fills a placeholder template and turns its line breaks into commas.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.TerritoryManagement.Contract.Dto;
using System;

namespace WebClient.Mobile.Models.Search
{
    public class SearchResultModel
    {
        /// <summary>
        /// Values stored in Type; Create sets Person for person DTOs and Institution for
        /// institution DTOs.
        /// </summary>
        public const String Person = "person";
        public const String Institution = "institution";

        public Guid Id { get; set; }
        public Guid PersonId { get; set; }
        public String PrintName { get; set; }
        public String Address { get; set; }
        public String Details { get; set; }
        public String SortName { get; set; }
        public String Type { get; set; }
        public String Gender { get; set; }
        public String Specialization { get; set; }
        public String Position { get; set; }
        public String Rc { get; set; }
        public String Ico { get; set; }
        public Boolean IsInTG { get; set; }
        public String InstitutionName { get; set; }
        public String InstitutionTypeKey { get; set; }
        public DateTime? LastVisit { get; set; }
        /// <summary>
        /// Stays 0 when the DTO has no activity counters or a null count.
        /// </summary>
        public int VisitCount { get; set; }
        /// <summary>
        /// Day count since last visit. Maximum days = int.MaxValue
        /// int.MaxValue is used if DaysFromLastVisit is null
        /// </summary>
        public int? DaysFromLastVisit { get; private set; }
        public String DaysFromLastVisitGroup { get; set; }
        public String CustomProfileValue { get; set; }

        #region Factory

        /// <summary>
        /// Id is read from dto.WorkplaceId.Value, so the person DTO must carry a workplace id,
        /// while PersonId holds the person's own Id. The position name is looked up in
        /// PositionTypes.ET by the position Id, and null nested objects give null names.
        /// </summary>
        public static SearchResultModel Create(PersonSimpleDto dto, String addressFormat = null)
        {
            var model = new SearchResultModel
            {
                Id = dto.WorkplaceId.Value,
                PersonId = dto.Id,
                PrintName = dto.PrintName,
                SortName = dto.SortName,
                Address = FormatAddress(dto.Address, addressFormat),
                InstitutionName = dto.Institution != null ? dto.Institution.PrintName : null,
                Details = dto.PersonTypeName,
                Type = SearchResultModel.Person,
                Gender = dto.Gender,
                Specialization = dto.Specialization != null ? dto.Specialization.Name : null,
                Position = dto.Position != null ? PositionTypes.ET[dto.Position.Id].Name : null,
                Rc = dto.BirthNumber,
                Ico = dto.Ico,
                CustomProfileValue = dto?.CustomProfile?.Value
            };

            // Only DTOs that also implement IActivityCounters carry visit data; otherwise
            // LastVisit and DaysFromLastVisit stay null and VisitCount stays 0.
            if (dto is IActivityCounters)
            {
                var iac = dto as IActivityCounters;
                model.LastVisit = iac.LastVisit;
                model.VisitCount = iac.VisitCount.GetValueOrDefault(0);
                // A missing day count becomes int.MaxValue, so such a row compares above any real
                // count, for example above 30 when ordering by days.
                model.DaysFromLastVisit = iac.DaysFromLastVisit ?? int.MaxValue;
                model.DaysFromLastVisitGroup = iac.DaysFromLastVisitGroup;
            }

            return model;
        }

        /// <summary>
        /// Institution rows leave PersonId as Guid.Empty and use PrintName as SortName when
        /// SortName is null.
        /// </summary>
        public static SearchResultModel Create(InstitutionSimpleDto dto, String addressFormat = null)
        {
            var model = new SearchResultModel
            {
                Id = dto.Id,
                PrintName = dto.PrintName,
                SortName = (dto.SortName ?? dto.PrintName),
                Address = FormatAddress(dto.Address, addressFormat),
                Details = dto.InstitutionTypeName,
                Type = SearchResultModel.Institution,
                CustomProfileValue = dto?.CustomProfile?.Value,
                InstitutionTypeKey = dto.InstitutionTypeKey
            };

            if (dto is IActivityCounters)
            {
                var iac = dto as IActivityCounters;
                model.LastVisit = iac.LastVisit;
                model.VisitCount = iac.VisitCount.GetValueOrDefault(0);
                model.DaysFromLastVisit = iac.DaysFromLastVisit ?? int.MaxValue;
                model.DaysFromLastVisitGroup = iac.DaysFromLastVisitGroup;
            }

            return model;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A null or empty format returns address.PrintName unchanged. Otherwise each placeholder
        /// is replaced by its address part, with null parts as empty text.
        /// </summary>
        private static String FormatAddress(AddressDto address, String format)
        {
            if (String.IsNullOrEmpty(format))
            {
                return address.PrintName;
            }

            format = format.Replace("{Line1}", address.Line1 ?? String.Empty)
                           .Replace("{Line2}", address.Line2 ?? String.Empty)
                           .Replace("{Line3}", address.Line3 ?? String.Empty)
                           .Replace("{City}", address.City ?? String.Empty)
                           .Replace("{Zip}", address.Zip ?? String.Empty)
                           .Replace("{Parish}", address.Parish ?? String.Empty);

            // Only 1x \n
            while (format.Contains(@"\n\n"))
            {
                // Loops because one Replace pass turns three markers in a row into two; with Line2
                // null, Line1\n\n\nCity needs two passes to reach one marker. These are the two
                // literal characters backslash and n, not newlines, because the strings are
                // verbatim.
                format = format.Replace(@"\n\n", @"\n");
            }

            // Replace 1x \n to comma
            format = format.Replace(@"\n", ", ");

            // Example: format {Line1}\n{Line2}\n{City} with Line2 null becomes Main 1\n\nTown,
            // collapses to Main 1\nTown and is returned as Main 1, Town.
            return format;
        }

        #endregion
    }
}
