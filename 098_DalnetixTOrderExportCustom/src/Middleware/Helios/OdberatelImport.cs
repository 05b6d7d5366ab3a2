/*
 * Imports customer records from a Helios view and applies them to institution records: their
 * address, institution type, profile values, parent relation and district. GetData turns the JSON
 * result into Odberatel rows. Update copies changed address and company fields onto an existing
 * InstitutionVO. UpdateProfiles writes one dynamic-field value per profile ID through
 * UpdateProfile, which skips unchanged values. FindGeoUnit resolves a district for new addresses
 * using the postal-code map that GetPscMapping builds. _institutionType and _psc are shared state
 * and must be assigned before Update and FindGeoUnit rely on them.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql;
using EServer.Utils;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    public abstract class OdberatelImport : HeliosBaseImporter
    {
        protected const string IdnoPrefix = "HEL2_";

        protected static readonly ILogger Log = Serilog.Log.ForContext<OdberatelImport>();

        /// <summary>
        /// Dynamic-field item IDs that UpdateProfiles writes to, one per imported attribute, each
        /// stored as text.
        /// </summary>
        private static readonly Guid
            ValidovanyDICProfileId = new Guid("ed66bd13-8ae5-4c32-97bf-b618215b3203"),
            BlokaceProfileId = new Guid("ED2829C5-D292-4A2F-9DF5-E6232ED90D68"),
            CenovaUrovenProfileId = new Guid("5EF7B2B1-0033-48D4-A815-9CF019E7EFDA"),
            PlatceDphProfileId = new Guid("94162C5F-6CD8-4865-A20D-8ED654538F99"),
            SlevaProfileId = new Guid("EB17AFC7-3410-4D9D-A9BF-3FAD99B647A1"),
            MistoUrceniProfileId = new Guid("E797D29F-2E5F-4052-B726-6817DCACD209"),
            FakturacniAdresaProfileId = new Guid("036D9799-79ED-45C0-96D8-FEF937561B47"),
            FormaUhradyProfileId = new Guid("c086daf7-a69f-4926-a7b1-1b1f15489148"),
            EstadermKategorieProfileId = new Guid("cb7d60b8-4cfa-4bd8-b8e9-fca3dd62bcf8"),
            BioKategorieProfileId = new Guid("c234ffb1-0eb2-4903-8289-50191e833903"),
            KanalProfileId = new Guid("9c8d95cf-a3b2-4600-954d-083511b857a0"),
            SkupinaProfileId = new Guid("8917f9c1-83d3-49c7-a7b3-c1c58362f6e8"),
            SitProfileId = new Guid("7832824b-3ff1-4c55-a679-06f55e25e295"),
            LhutaSplatnostiProfileId = new Guid("d7cf8bc3-76ca-4bf8-b525-4221670b6d60"),
            MedKategorieProfileId = new Guid("e0507075-0e61-4885-bdc9-4d0e25aca2b6"),
            MedSpecializaceProfileId = new Guid("2b72603f-422e-4dfd-bd12-447fecdba979"),
            RegistraceProfileId = new Guid("2c258c44-ea71-483c-b047-0135e5b3e022");

        /// <summary>
        /// One stored dynamic-field value of an institution; UpdateProfile finds it by DfItemId and
        /// compares Value to skip unchanged writes.
        /// </summary>
        protected class SimpleDfValue { public Guid Id { get; set; } public string Value { get; set; } public Guid DfItemId { get; set; } }

        /// <summary>
        /// Recorded as the changing user on saved types, profile values and parent relations.
        /// </summary>
        protected static readonly UserVO ChangeUser = new UserVO() { LoginName = "helios" };

        protected readonly IHibernateDaoSupportImpl _dao;

        protected AddressTypeVO _addressType;
        /// <summary>
        /// Maps a postal code without spaces to a geo unit ID. FindGeoUnit reads it, so it must be
        /// non-null before a lookup reaches the postal-code step.
        /// </summary>
        protected Dictionary<string, Guid> _psc;

        /// <summary>
        /// Fallback type when a row has no CRMTypInstituce; it also supplies the GroupId for newly
        /// created types.
        /// </summary>
        protected InstitutionTypeVO _institutionType;

        /// <summary>
        /// FindGeoUnit compares IdZeme to this; rows from any other country get the district whose
        /// idno is VychoziOkres.
        /// </summary>
        public string AkceptovanyKodZeme { get; set; }
        public string VychoziOkres { get; set; }
        public ISecurityService SecurityService { get; set; }

        public OdberatelImport(EServerUtils eSu, IHibernateDaoSupportImpl dao) : base(eSu, 120, "hvw_PrehledInstituciCRM") => _dao = dao;

        protected void Update(Odberatel odberatel, InstitutionVO existing)
        {
            var address = existing.Address;
            var street = $"{odberatel.Ulice} {odberatel.CisloDomu}".Trim();
            // Spaces are stripped before comparing, so "110 00" and "11000" count as the same
            // postal code and do not trigger an update. A null Psc stays null.
            odberatel.Psc = odberatel.Psc?.Trim().Replace(" ", "");
            // A row counts as active when its own Stav or its parent's is "2" or "3". For example,
            // Stav "0" with ParentStav "3" is active.
            var active = new[] { "2", "3" }.Contains(odberatel.Stav) || (!string.IsNullOrEmpty(odberatel.ParentStav) && new[] { "2", "3" }.Contains(odberatel.ParentStav));
            // Address fields are only rewritten when the address is new or one of them differs.
            // The stored Active flag is compared with the negation of active, so a status change
            // alone triggers the rewrite.
            if (address.IsNew || address.AddressLine1 != street || address.City != odberatel.Misto || address.Zip != odberatel.Psc || address.EmailWork != odberatel.Email || address.PhoneCell != odberatel.Mobil || address.PhoneWork1 != odberatel.Pevna || address.Active != !active)
            {
                // The district is resolved only for new addresses; an existing address keeps its
                // geo unit even when the city changes.
                if (address.IsNew) address.GeoUnit = FindGeoUnit(odberatel.IdZeme, odberatel.Misto, odberatel.Psc);
                address.AddressLine1 = street;
                address.HouseNo = odberatel.CisloDomu;
                address.City = odberatel.Misto;
                address.Zip = odberatel.Psc;
                address.EmailWork = odberatel.Email;
                address.PhoneCell = odberatel.Mobil;
                address.PhoneWork1 = odberatel.Pevna;
                address.Active = !active;
            }

            // Type keys match after trimming and ignoring case, so " lekarna" matches "LEKARNA".
            var instType = !string.IsNullOrEmpty(odberatel.CRMTypInstituce) ? InstitutionTypeSL.Instance.List.FirstOrDefault(x => string.Equals(x.TypeKey.Trim(), odberatel.CRMTypInstituce.Trim(), StringComparison.InvariantCultureIgnoreCase)) : _institutionType;
            if (instType == null)
            {
                // An unknown key becomes a new type in the same group as _institutionType. Adding
                // it to the cached list lets later rows with the same key reuse it instead of
                // saving it again.
                var newInstType = new InstitutionTypeVO();
                newInstType.Id = Guid.Empty;
                newInstType.GroupId = _institutionType.GroupId;
                newInstType.TypeName = odberatel.CRMTypInstituce;
                newInstType.TypeKey = odberatel.CRMTypInstituce;

                TypeDO.Instance.Save(newInstType, ChangeUser);
                InstitutionTypeSL.Instance.List.Add(newInstType);
                instType = newInstType;
                Log.Information("Odberatel import: Ulozen novy typ instituce {InstType}", odberatel.CRMTypInstituce);
            }

            // Type.Id is only read for non-new institutions, because IsNew short-circuits the
            // check; an existing institution must have a Type.
            if (existing.IsNew || existing.CompanyName != odberatel.Nazev ||
                existing.Ico != odberatel.Ico ||
                existing.Dic != odberatel.Dic ||
                existing.IdNo3 != odberatel.CisloOrg || existing.Type.Id != instType.Id)
            {
                existing.CompanyName = odberatel.Nazev;
                existing.Ico = odberatel.Ico;
                existing.Dic = odberatel.Dic;
                existing.IdNo3 = odberatel.CisloOrg;
                existing.Type = instType;
            }
        }

        protected virtual void UpdateProfiles(Odberatel odberatel, List<SimpleDfValue> existing)
        {
            UpdateProfile(odberatel.DalnetixId, odberatel.Fakturacni, existing, FakturacniAdresaProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.MistoUrceni, existing, MistoUrceniProfileId);
            // A row is left unblocked only when its Stav is "0", it is a delivery place, and its
            // parent status is empty or "0". For example, Stav "0", MistoUrceni true and
            // ParentStav "1" writes Blokace "1".
            var misto = odberatel.Stav == "0" && odberatel.MistoUrceni && (string.IsNullOrEmpty(odberatel.ParentStav) || odberatel.ParentStav == "0");
            UpdateProfile(odberatel.DalnetixId, !misto, existing, BlokaceProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.CenovaUroven, existing, CenovaUrovenProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.Sleva, existing, SlevaProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.PlatceDPH, existing, PlatceDphProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.Registrace, existing, RegistraceProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.FormaUhrady, existing, FormaUhradyProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.ValidovanyDIC, existing, ValidovanyDICProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.EstadermKategorie, existing, EstadermKategorieProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.BiodermaKategorie, existing, BioKategorieProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.Sit, existing, SitProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.Skupina, existing, SkupinaProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.Kanal, existing, KanalProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.LhutaSplatnosti, existing, LhutaSplatnostiProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.MedKategoria, existing, MedKategorieProfileId);
            UpdateProfile(odberatel.DalnetixId, odberatel.MedSpecializacia, existing, MedSpecializaceProfileId);
        }

        /// <summary>
        /// Booleans are stored as "1" or "0", so false is saved even when no stored value exists.
        /// </summary>
        protected static void UpdateProfile(Guid id, bool value, List<SimpleDfValue> existing, Guid dfItemId) => UpdateProfile(id, value ? "1" : "0", existing, dfItemId);

        protected static void UpdateProfile(Guid id, string value, List<SimpleDfValue> existing, Guid dfItemId)
        {
            try
            {
                var toCompare = existing.Find(v => v.DfItemId == dfItemId);
                // The write is skipped when the value equals the stored one, or when nothing is
                // stored and the new value is blank. A stored "5" with a new "" is still saved.
                if (value == toCompare?.Value || (toCompare == null && string.IsNullOrWhiteSpace(value))) return;
                DynFldItemBO.saveValue(id, dfItemId, value, ChangeUser, false, DynFldItemVO.DynFldValueType.Text);
            }
            catch (Exception ex) { Log.Error(ex, "Unable to save profile {Id} for institution {InstitutionId}", dfItemId, id); }
        }

        /// <summary>
        /// In each tuple, Item1 identifies the relation and Item2 the parent. The relation to
        /// parentId is kept, and every other listed relation is deleted. The list passed in is
        /// modified.
        /// </summary>
        protected static void UpdateParent(Guid parentId, Guid id, List<Tuple<Guid, Guid>> existingParents)
        {
            var current = existingParents.Find(x => x.Item2 == parentId);
            // Without a matching relation, a new one is saved and all previously listed relations
            // are deleted.
            if (current == null) BERelationDO.Instance.SaveParentInsitution(parentId, id, ChangeUser.LoginName);
            else _ = existingParents.RemoveAll(x => x.Item1 == current?.Item1);
            foreach (var relation in existingParents) BERelationDO.Instance.Delete(relation.Item1, ChangeUser.LoginName);
        }

        protected GeoUnitVO FindGeoUnit(string zeme, string misto, string psc)
        {
            // Lookup order: wrong country goes to the default district, then an exact
            // district-name match, then the postal-code map, then the default district again.
            if (zeme != AkceptovanyKodZeme) return GeoUnitSL.Instance.GetDistrictByIdno(VychoziOkres);
            var geoUnit = GeoUnitSL.Instance.Districts.FirstOrDefault(g => g.GeoUnitName == misto);
            if (geoUnit != null) return geoUnit;
            // Spaces are removed so the code matches the keys built by GetPscMapping.
            psc = psc?.Replace(" ", "");
            if (psc != null && _psc.ContainsKey(psc)) return new GeoUnitVO(_psc[psc]);
            return GeoUnitSL.Instance.GetDistrictByIdno(VychoziOkres);
        }

        protected virtual List<Odberatel> GetData(JObject result)
        {
            // Each row from the result is converted into an Odberatel; the list keeps the order of
            // the rows.
            var list = EServerUtils.HReturnList(result).Select(x => (Odberatel)Odberatel.Convert(x, true)).ToList();
            Log.Information("Odberatel import: Loaded {Count} records", list.Count);
            return list;
        }

        protected static Dictionary<string, Guid> GetPscMapping()
        {
            var streets = BaseBO<StreetVO, StreetDO>.List();
            var cities = BaseBO<CityVO, CityDO>.List();
            // Pairs each street's postal code with its city's geo unit. Distinct merges repeated
            // pairs, and codes that map to more than one geo unit are dropped as ambiguous. For
            // example, "11000" on streets of two cities in the same geo unit is kept, but it is
            // dropped if the cities lie in different geo units.
            return streets.Join(cities, street => street.City.Id, city => city.Id, (street, city) => new { Psc = street.ZipCode?.Replace(" ", ""), GeoUnitId = city.Geounit.Id }).Distinct()
            .Where(x => x.Psc != null).GroupBy(x => x.Psc).Where(g => g.Count() == 1).ToDictionary(g => g.Key, g => g.First().GeoUnitId);
        }
    }
}
