/*
 * Looks up a Slovak legal person by registration number through the ORSR legal-person search
 * service and maps the first hit onto a PublicRegisterDto. GetWebUrl builds a FinStat page link
 * under the same length rule used in GetData. The address arrives as two text lines. Generated
 * regexes split these into street and house number, and into postcode and city. When a pattern
 * does not match, the raw line is stored instead.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using Dalnetix.Core.Dto;
using Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;
using Serilog;

namespace Dalnetix.UpdateRequest.Service.PublicRegistry;

public partial class SkFinstat : IPublicRegistry
{
    public string GetWebUrl(string identityNumber)
    {
        if (identityNumber == null || identityNumber.Length <= 6)
        {
            return null;
        }
        return $@"https://finstat.sk/{identityNumber}";
    }
    public async Task<OperationResultDto<PublicRegisterDto>> GetData(string identityNumber, CancellationToken ct = default)
    {
        if (identityNumber == null || identityNumber.Length <= 6)
        {
            return new OperationResultDto<PublicRegisterDto>("Neplatné IČ");    
        }
        SearchResponse? data;
        try
        {
            var client = new HttpClient();
            // The filter matches either full name or registration number. It takes at most 10
            // rows, sorted ascending by full name, and only the first row is used below.
            data = await client.GetFromJsonAsync<SearchResponse?>($"https://sluzby.orsr.sk/api/legal-person?Skip=0&Take=10&Filter.CorporateBodyFullNameOrRegistrationNumber={identityNumber}&sortCriteria[0].Direction=Ascending&sortCriteria[0].FieldName=CorporateBodyFullName", ct).ConfigureAwait(false);
        }
        catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
        { 
            return new OperationResultDto<PublicRegisterDto>("Unable to fetch data");    
        }
        catch (HttpRequestException ex)
        {
            Log.Warning("ARES provider returned {StatusCode} for {Ico}", ex.StatusCode, identityNumber);
            return new OperationResultDto<PublicRegisterDto>("Unable to fetch data");
        }
        // An empty result list reuses the invalid-number message rather than the fetch-failure
        // one.
        if (data.Data.Count == 0)
        {
            return new OperationResultDto<PublicRegisterDto>("Neplatné IČ");    
        }
        var item = data.Data[0];
        var result = new PublicRegisterDto()
        {
            Registrar = nameof(SkFinstat),
            IdentityNumber = item.RegistrationNumber,
            SubjectName = item.CorporateBodyFullName,
            Country = "SK",
        };
        if (!string.IsNullOrWhiteSpace(item.PhysicalAddressLine1))
        {
            // For example, "Hlavná 12/3A" gives street "Hlavná" and number "12/3A". The pattern is
            // anchored at both ends, so the number must be the final token.
            var street = StreetRegex().Match(item.PhysicalAddressLine1);
            if (street.Success)
            {
                result.Street = street.Groups["street"].Value;
                result.HouseNumber = street.Groups["number"].Value;
            }
            else
            {
                result.Street = item.PhysicalAddressLine1;
            }
        }

        if (!string.IsNullOrWhiteSpace(item.PhysicalAddressLine2))
        {
            // For example, "811 01 Bratislava" gives postcode "811 01" and city "Bratislava". A
            // line with no whitespace does not match, so it is stored whole as the city.
            var city = CityRegex().Match(item.PhysicalAddressLine2);
            if (city.Success)
            {
                result.City = city.Groups["city"].Value;
                result.Zip = city.Groups["psc"].Value;
            }
            else
            {
                result.City = item.PhysicalAddressLine2;
            }
        }
        return new OperationResultDto<PublicRegisterDto>(result);
    }

    /// <summary>
    /// GeneratedRegex has the source generator emit each pattern's matcher at build time, which is
    /// why the class is declared partial.
    /// </summary>
    [GeneratedRegex(@"(?<psc>\d{3} \d{2})?\s+(?<city>.+)")]
    private static partial Regex CityRegex();
    [GeneratedRegex(@"^(?<street>.+)\s+(?<number>\d+(/\d+)?(\w{1,2})?)$")]
    private static partial Regex StreetRegex();

    /// <summary>
    /// Data starts as an empty list, so a reply without that field still reaches the Count check
    /// with zero.
    /// </summary>
    private record SearchResponse
    {
        public int FilteredCount { get; set; }
        public List<CorporateBody> Data { get; set; } = [];
    }
    /// <summary>
    /// One search row. Only the full name, the registration number and the two address lines are
    /// mapped into the result.
    /// </summary>
    private record CorporateBody
    {
        public int Id { get; set; }
        public int Section { get; set; }
        public int InsertNumber { get; set; }
        public int Court { get; set; }
        public FileReference FileReference { get; set; }
        public string CorporateBodyFullName { get; set; }
        public string RegistrationNumber { get; set; }
        public string PhysicalAddress { get; set; }
        public string PhysicalAddressLine1 { get; set; }
        public string PhysicalAddressLine2 { get; set; }
        public int DocumentsCount { get; set; }
        public string PhysicalPersonName { get; set; }
        public List<string> CorporateBodyFullNames { get; set; } = [];
    }
    private record FileReference
    {
        public string Section { get; set; }
        public int InsertNumber { get; set; }
        public string Court { get; set; }
        public string FormattedValueSpaced { get; set; }
        public string FormattedValueUrlSafe { get; set; }
    }
}
