/*
 * Turns one dynamic source record, whose members are read by name, into a flat Odberatel object
 * through the static Convert method. Most members are copied across directly. The house number and
 * display name are built from several source values. The optional category and terms fields are
 * read only when the record has the matching key. The registration flag comes from the value's
 * string form.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models
{
    public class Odberatel
    {
        public string Id { get;set; }
        public string CisloOrg { get;set; }
        public string NadrizenaOrg { get;set; }
        /// <summary>
        /// With addCisOrgToName left true, Convert adds the organisation number in parentheses, so
        /// Nazev 'X' with CisloOrg '42' becomes 'X (42)'.
        /// </summary>
        public string Nazev { get;set; }
        public string Misto { get;set; }
        public string IdZeme { get;set;}


        public string Ulice { get;set; }
        /// <summary>
        /// Convert joins PopCislo and OrCislo with a slash and trims slashes at both ends, so 12
        /// and 5 give '12/5', while a null OrCislo gives '12/' and then '12'.
        /// </summary>
        public string CisloDomu { get;set; }
        public string Psc { get;set; }
        public string Dic { get;set; }
        public string Stav { get;set; }
        public string Ico { get;set; }
        public string Sleva { get;set; }
        public string CenovaUroven { get;set; }
        /// <summary>
        /// The boolean properties are set from dynamic values, so a null or non-boolean source
        /// value makes the runtime conversion in Convert fail.
        /// </summary>
        public bool JeOdberatel { get;set; }
        public bool JeDodavatel { get;set; }
        public bool Fakturacni { get;set; }
        public bool MistoUrceni { get;set; }
        public bool PlatceDPH { get;set; }
        /// <summary>
        /// Convert sets this only when the record has a Registrace key whose value prints as
        /// exactly 'True'; a missing key, a null value or text such as 'true' leaves it false.
        /// </summary>
        public bool Registrace { get;set; }
        public string ParentStav { get;set; }
        public string Cislo { get;set; }
        public string Email { get;set; }
        public string Mobil { get;set; }
        public string Pevna { get;set; }
        public string FormaUhrady { get; set; } 
        public string ValidovanyDIC { get; set; }
        /// <summary>
        /// This and the fields down to CRMTypInstituce fall back to an empty string when Convert
        /// finds no matching key, for example Kat for this one and Kat2 for BiodermaKategorie.
        /// </summary>
        public string EstadermKategorie { get; set; }
        public string BiodermaKategorie { get; set; }
        public string Sit { get; set; }
        public string Kanal { get; set; }
        public string Skupina { get; set; }
        public string LhutaSplatnosti { get; set; }
        public string MedKategoria { get; set; }
        public string MedSpecializacia { get; set; }
        public string CRMTypInstituce { get; set; }
        public Guid DalnetixId { get; set; }

        /// <summary>
        /// Every guarded lookup casts src to IDictionary&lt;string, object&gt;, so src must
        /// implement that interface or the cast throws; the unguarded members are read straight
        /// from the dynamic object.
        /// </summary>
        public static Odberatel Convert(dynamic src, bool addCisOrgToName = true)
        {
            // DalnetixId is never set here and stays Guid.Empty.
            var result = new Odberatel()
            {
                Id = src.ID,
                CisloOrg = src.CisloOrg,
                NadrizenaOrg = src.NadrizenaOrg,
                Nazev = src.Nazev + (addCisOrgToName ? " (" + src.CisloOrg + ")" : ""),
                Misto = src.Misto,
                IdZeme = src.IdZeme,
                Ulice = src.Ulice,
                CisloDomu = $"{src.PopCislo}/{src.OrCislo}".Trim('/'),
                Psc = src.PSC,
                Dic = src.DIC,
                Stav = src.Stav,
                Ico = src.ICO,
                Sleva = src.Sleva,
                CenovaUroven = src.CenovaUroven,
                JeOdberatel = src.JeOdberatel,
                JeDodavatel = src.JeDodavatel,
                Fakturacni = src.Fakturacni,
                MistoUrceni = src.MU,
                PlatceDPH = src.PlatceDPH,
                ParentStav = src.Parent_Stav,
                Cislo = src.Cislo,
                Email = src.email,
                Mobil = src.mobil,
                Pevna = src.pevna,
                FormaUhrady = src.FormaUhrady,
                ValidovanyDIC = src.VysledekOvereniDIC,
                BiodermaKategorie = ((IDictionary<string, object>)src).ContainsKey("Kat2") ? src.Kat2 : "",
                EstadermKategorie = ((IDictionary<string, object>)src).ContainsKey("Kat") ? src.Kat : "",
                Sit = ((IDictionary<string, object>)src).ContainsKey("Sit") ? src.Sit : "",
                Skupina = ((IDictionary<string, object>)src).ContainsKey("Sku") ? src.Sku : "",
                Kanal = ((IDictionary<string, object>)src).ContainsKey("Chan") ? src.Chan : "",
                LhutaSplatnosti = ((IDictionary<string, object>)src).ContainsKey("LhutaSplatnosti") ? src.LhutaSplatnosti : "",
                MedKategoria = ((IDictionary<string, object>)src).ContainsKey("_MedKategoria") ? src._MedKategoria : "",
                MedSpecializacia = ((IDictionary<string, object>)src).ContainsKey("_MedSpecializacia") ? src._MedSpecializacia : "",
                CRMTypInstituce = ((IDictionary<string, object>)src).ContainsKey("_CRMTypInstituce") ? src._CRMTypInstituce : "",
                Registrace = ((IDictionary<string, object>)src).ContainsKey("Registrace") && (src.Registrace != null && src.Registrace.ToString() == "True")

            };

            return result;
        }

    }
}
