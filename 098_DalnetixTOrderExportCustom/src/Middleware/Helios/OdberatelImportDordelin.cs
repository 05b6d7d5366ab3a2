/*
 * Imports customer records from a JSON result into institutions that have business addresses and a
 * price-level profile value. ProcessResult loads the records through GetData and sets the shared
 * address type, institution type and postal mapping fields. It then loads, once, all institutions
 * of one type and their active price-level values grouped by owner. For each record it matches an
 * institution by prefixed IdNo1, or creates an unsaved one with a new address. Update then saves
 * the address and institution only when a compared field differs, and UpdateProfiles writes the
 * price level.
 */
using EServer.Utils;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using static Dalnetix.TOrder.Export.Custom.Middleware.Helios.OdberatelImport;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    public class OdberatelImportDordelin : OdberatelImport
    {
        public OdberatelImportDordelin(EServerUtils eSu, IHibernateDaoSupportImpl dao) : base(eSu, dao)
        {
        }

        /// <summary>
        /// Profile item holding the price level; it is the only item loaded into the per-owner
        /// dictionary and the only one UpdateProfiles writes.
        /// </summary>
        private readonly static Guid CenovaUrovenProfileId = new Guid("a27538ed-f59b-4305-b8db-eb1befeacf17");

        protected override void ProcessResult(JObject hResult)
        {
            List<Odberatel> data = GetData(hResult);

            // Set once per run before any record is processed, and shared by every iteration.
            _addressType = TelsaVio.Core.Objects.StaticLists.AddressTypeSL.GetBusinessAddress();
            _institutionType = new TelsaVio.Core.Values.InstitutionTypeVO(new Guid("57329966-BB8D-4246-A81C-742CA9FE3A3D"));
            _psc = GetPscMapping();

            // Get all existing institutions once at the beginning
            List<TelsaVio.Core.Values.InstitutionVO> existingInstitutions = TelsaVio.Core.Objects.InstitutionBO.ListForTypeWithAddresses(new Guid("57329966-BB8D-4246-A81C-742CA9FE3A3D"));
            // Active values are filtered to the price-level item and grouped by owner id, so each
            // institution's values are found with one lookup. Owners without such a value are
            // absent from the dictionary, hence the ContainsKey check below.
            var existingInstitutionProfiles = _dao.GetActive<DfValue>()
                .Where(v => new[] { CenovaUrovenProfileId }.Contains(v.DfItem.Id))
                .GroupBy(g => g.Owner)
                .ToDictionary(g => g.Key, g => g.Select(dfv => new SimpleDfValue() { Id = dfv.Id, Value = dfv.Value, DfItemId = dfv.DfItem.Id }).ToList());

            // Process each odberatel
            foreach (var odberatel in data)
            {
                // Matching uses FirstOrDefault, so if two loaded institutions share this IdNo1,
                // the first one in the list is used.
                string idno = IdnoPrefix + odberatel.CisloOrg;
                TelsaVio.Core.Values.InstitutionVO existing = existingInstitutions.FirstOrDefault(x => x.IdNo1 == idno);
                List<SimpleDfValue> dfExisting = new List<SimpleDfValue>();
                // A new institution gets an active business address and keeps an empty list of
                // existing profile values.
                if (existing == null)
                {
                    existing = new TelsaVio.Core.Values.InstitutionVO()
                    {
                        Address = new TelsaVio.Core.Values.AddressVO()
                        {
                            Active = true,
                            Type = _addressType
                        },
                        IdNo1 = idno,
                        Type = _institutionType
                    };
                }
                else
                {
                    if (existingInstitutionProfiles.ContainsKey(existing.Id))
                    {
                        dfExisting = existingInstitutionProfiles[existing.Id];
                    }
                }

                // UpdateProfiles reads the owner from DalnetixId, so it must be set before the
                // profile step runs.
                odberatel.DalnetixId = existing.Id;

                Update(odberatel, existing);
                UpdateProfiles(odberatel, dfExisting);
            }
        }

        /// <summary>
        /// The institution id taken from DalnetixId is passed as the owner of the price-level
        /// value.
        /// </summary>
        protected override void UpdateProfiles(Models.Odberatel odberatel, List<SimpleDfValue> existing)
        {
            UpdateProfile(odberatel.DalnetixId, odberatel.CenovaUroven, existing, CenovaUrovenProfileId);
        }

        private void Update(Models.Odberatel odberatel, TelsaVio.Core.Values.InstitutionVO existing)
        {
            var address = existing.Address;
            // Street and house number are joined by a space, then trimmed: "Main" and "5" give
            // "Main 5", and a null street with "5" gives "5".
            var newAddress = (odberatel.Ulice + " " + odberatel.CisloDomu).Trim();
            // Spaces are removed from the postal code before comparing, so "123 45" and "12345"
            // count as equal. The value is also written back to the record. A null Psc stays
            // null.
            odberatel.Psc = odberatel.Psc?.Trim().Replace(" ", "");
            // The address is saved only when it is new or a compared field differs; HouseNo is
            // written below but is not part of the comparison.
            if (address.IsNew
                || address.AddressLine1 != newAddress
                || address.City != odberatel.Misto
                || address.Zip != odberatel.Psc
                || address.EmailWork != odberatel.Email
                || address.PhoneCell != odberatel.Mobil
                || address.PhoneWork1 != odberatel.Pevna
                )
            {
                // The geo unit is looked up only for a new address or a changed city, so a change
                // to the postal code alone keeps the old geo unit.
                if (address.IsNew || address.City != odberatel.Misto)
                {
                    address.GeoUnit = FindGeoUnit(odberatel.IdZeme, odberatel.Misto, odberatel.Psc);
                }
                address.AddressLine1 = newAddress;
                address.HouseNo = odberatel.CisloDomu;
                address.City = odberatel.Misto;
                address.Zip = odberatel.Psc;
                address.EmailWork = odberatel.Email;
                address.PhoneCell = odberatel.Mobil;
                address.PhoneWork1 = odberatel.Pevna;
                TelsaVio.Data.Sql.AddressDO.Instance.save(address, ChangeUser);
            }
            // A stored null Ico or Dic counts as an empty string, so it matches an empty incoming
            // value, while an incoming null still counts as a change. IdNo2 and IdNo3 both mirror
            // CisloOrg.
            if (existing.IsNew
                || existing.CompanyName != odberatel.Nazev
                || (existing.Ico ?? "") != (odberatel.Ico)
                || (existing.Dic ?? "") != (odberatel.Dic)
                || existing.IdNo2 != odberatel.CisloOrg
                || existing.IdNo3 != odberatel.CisloOrg

                )
            {
                existing.CompanyName = odberatel.Nazev;
                existing.Ico = odberatel.Ico;
                existing.Dic = odberatel.Dic;
                existing.IdNo2 = odberatel.CisloOrg;
                existing.IdNo3 = odberatel.CisloOrg;
                TelsaVio.Data.Sql.InstitutionDO.Instance.save(existing, ChangeUser);
            }
        }

        protected override List<Odberatel> GetData(JObject result)
        {
            // Each list item from the result is converted with false as the second argument and
            // cast to Odberatel; the count is logged before returning.
            List<Odberatel> data = EServerUtils.HReturnList(result).Select(x => (Odberatel)Odberatel.Convert(x, false)).ToList();

            Log.Information("Odberatel import: Loaded {Count} records", data.Count);
            return data;
        }

    }
}
