/*
 * Looks up a Czech company in the public ARES registry by its identification number and maps the
 * JSON reply onto a PublicRegisterDto. GetData first checks the number: anything null or six
 * characters or shorter is turned away. It then fetches the subject and turns HTTP failures into
 * error results. The seat address is assembled through the helper methods on the nested SidloDto.
 * GetWebUrl applies the same length rule to build a browser link.
 */
using System.Net;
using System.Net.Http.Json;
using Dalnetix.Core.Dto;
using Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;
using Serilog;

namespace Dalnetix.UpdateRequest.Service.PublicRegistry;

public class CzAres : IPublicRegistry
{
    public string GetWebUrl(string identityNumber)
    {
        // The same rule as in GetData: "123456" yields null, while "1234567" gets a link.
        if (identityNumber == null || identityNumber.Length <= 6)
        {
            return null;
        }
        return $"https://ares.gov.cz/ekonomicke-subjekty?ico={identityNumber}";
    }
    
    public async Task<OperationResultDto<PublicRegisterDto>> GetData(string identityNumber, CancellationToken ct = default)
    {
        if (identityNumber == null || identityNumber.Length <= 6)
        {
            return new OperationResultDto<PublicRegisterDto>("Neplatné IČ");    
        }
        AresEntity data;
        try
        {
            var client = new HttpClient();
            // GetFromJsonAsync uses web JSON defaults, so property names match case-insensitively.
            // A non-success status throws HttpRequestException, which is handled below.
            data = await client.GetFromJsonAsync<AresEntity>(
                $"https://ares.gov.cz/ekonomicke-subjekty-v-be/rest/ekonomicke-subjekty/{identityNumber}", ct).ConfigureAwait(false);
        }
        catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
        { 
            // A 404 returns the error result without logging. Any other HTTP failure is logged
            // first.
            return new OperationResultDto<PublicRegisterDto>("Unable to fetch data");    
        }
        catch (HttpRequestException ex)
        {
            Log.Warning("ARES provider returned {StatusCode} for {Ico}", ex.StatusCode, identityNumber);
            return new OperationResultDto<PublicRegisterDto>("Unable to fetch data");
        }
        // Parish and District both take the district name. Psc 12345 formatted with "### ##"
        // becomes "123 45".
        var result = new PublicRegisterDto()
        {
            Registrar = nameof(CzAres),
            IdentityNumber = data.Ico,
            IdentityTaxNumber = data.Dic,
            SubjectName = data.ObchodniJmeno,
            Country = "CZ",
            Parish = data.Sidlo.NazevOkresu, 
            City = data.Sidlo.GetCity(),
            Street = data.Sidlo.GetStreet(),
            HouseNumber = data.Sidlo.GetHouseNo(),
            District = data.Sidlo.NazevOkresu,
            Zip = data.Sidlo.Psc.ToString("### ##")
        };
        return new OperationResultDto<PublicRegisterDto>(result);
    }
    
    /// <summary>
    /// The shape of the ARES subject reply. Only these four fields are read, with the seat address
    /// nested in Sidlo.
    /// </summary>
    private record AresEntity
    {
        public string Ico { get; set; }
        public string ObchodniJmeno { get; set; }
        public SidloDto Sidlo { get; set; }
        public string Dic { get; set; }
    };

    private record SidloDto
    {
        public string NazevOkresu { get; set; }
        public string NazevObce { get; set; }
        public string NazevUlice { get; set; }
        public int CisloDomovni { get; set; }
        public int CisloOrientacni { get; set; }
        public string CisloOrientacniPismeno { get; set; }
        public string TextovaAdresa { get; set; }
        public string NazevCastiObce { get; set; }
        public int Psc { get; set; }

        /// <summary>
        /// For example, CisloDomovni 1250, CisloOrientacni 4 and letter "a" give "1250/4a". An
        /// orientation number of 0 is left out, giving just "1250".
        /// </summary>
        public string GetHouseNo()
        {
            var val = new System.Text.StringBuilder(CisloDomovni.ToString());
            if (CisloOrientacni > 0)
            {
                val.Append('/').Append(CisloOrientacni);
            }
            if (!string.IsNullOrWhiteSpace(CisloOrientacniPismeno))
            {
                val.Append(CisloOrientacniPismeno);
            }

            return val.ToString();
        }

        public string GetStreet()
        {
            if (!string.IsNullOrWhiteSpace(NazevUlice))
            {
                return NazevUlice;
            }

            // With no street name, the street is taken from the text address before the postcode,
            // e.g. "Lhota 12, 123 45 Obec" gives "Lhota 12" once the trailing comma is trimmed.
            // The postcode is looked for with its space, then without it ("12345").
            var num = TextovaAdresa.IndexOf(Psc.ToString("### ##"));
            if (num < 0) num = TextovaAdresa.IndexOf(Psc.ToString());
            // A match at index 0 leaves no text before the postcode, so the method falls through
            // to the house number.
            if (num > 0)
            {
                var t = TextovaAdresa[..num].Trim();
                num = t.LastIndexOf(',');
                if (num > 0)
                {
                    t = t[..num].TrimEnd();
                }

                return t;
            }

            // If the postcode is not found in the text address, the street falls back to the house
            // number alone.
            return GetHouseNo();
        }

        public string GetCity()
        {
            // For example, "Praha" with part "Vinohrady" gives "Praha - Vinohrady". A blank part,
            // or one equal to the municipality, gives just "Praha".
            if (NazevCastiObce == NazevObce || string.IsNullOrWhiteSpace(NazevCastiObce))
            {
                return NazevObce;
            }
            return NazevObce + " - " + NazevCastiObce;
        }
    }
    
}
