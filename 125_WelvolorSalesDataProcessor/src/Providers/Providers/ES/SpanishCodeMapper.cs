/*
 * Resolves Spanish codes to internal ids through a lazily located DAO. GetInstitutionId looks up
 * an active institution by ICO and creates a placeholder pharmacy when none exists.
 * GetProductSalesId looks up a product's sales id by a 6-character national code or else by EAN.
 * Both return null when a lookup is ambiguous, and the placeholder's lookup values are resolved
 * once on first use.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Dalnetix.Common;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.Values;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES
{
    public static class SpanishCodeMapper
    {
        /// <summary>
        /// The DAO is resolved from the service locator only on first use, not when the type loads.
        /// </summary>
        private static readonly Lazy<IHibernateDaoSupportImpl> Dao = new Lazy<IHibernateDaoSupportImpl>(() => global::Dalnetix.Core.ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl"));

        /// <summary>
        /// Serialises the lookup-then-create sequence, so that within this process two calls for
        /// the same new code cannot both create an institution.
        /// </summary>
        private static readonly object SyncObj = new object();

        public static Guid? GetInstitutionId(string code)
        {
            lock (SyncObj)
            {
                // Two rows are taken so that "exactly one" and "more than one" can be told apart
                // without loading every match.
                var exists = Dao.Value.GetActive<Institution, System.Collections.Generic.List<Guid>>(x => x.Where(i => i.Ico == code).Take(2).Select(i => i.Id).ToList());
                if (exists.Count == 1) return exists[0];
                if (exists.Count > 1) return null;

                // No match creates a placeholder pharmacy with the name "Farmacia " plus the code,
                // a fixed city and street line, and the lazily resolved type, address type and geo
                // unit. The new id is returned.
                var name = "Farmacia " + code;
                var temp = new global::Dalnetix.Common.Service.Contract.Dto.InstitutionDto
                {
                    Name = name,
                    Ico = code,
                    InstitutionType = InstitutionType.Value,
                    Address = new AddressDto
                    {
                        IsActive = true,
                        City = "Madrid",
                        Line1 = "Random " + code,
                        AddressTypeId = BussinessAddressType.Value,
                        GeoUnit = Geounit.Value,
                    },
                };

                return global::Dalnetix.Core.ServiceLocator.Locator.Get<IManageContactDetailService>("ManageContactDetailService").Save(temp).Id;
            }
        }

        public static int? GetProductSalesId(string code)
        {
            // A 6-character code is matched against Sukl; any other length is matched against Ean.
            var isNationalCode = code.Length == 6;
            var result = Dao.Value.GetActive<global::Dalnetix.Common.Domain.Product, System.Collections.Generic.List<int?>>(x => x.Where(p => code == (isNationalCode ? p.Sukl : p.Ean)).Take(2).Select(p => p.Product5000).ToList());

            // Zero matches and two or more matches both return null; only a single match gives its
            // Product5000 value.
            if (result.Count != 1)
                return null;

            return result[0];
        }

        private static readonly Lazy<Guid> BussinessAddressType = new Lazy<Guid>(() => AbstractEnumerationTable<AddressTypes, DramerexTypeDto>.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id);

        private static readonly Lazy<DramerexTypeDto> InstitutionType = new Lazy<DramerexTypeDto>(() => AbstractEnumerationTable<InstitutionTypes, DramerexTypeDto>.ET["FAR"]);

        /// <summary>
        /// Uses the geo unit whose Idno1 is "99999", or the first geo unit in the table if none
        /// matches.
        /// </summary>
        private static readonly Lazy<GeoUnitDto> Geounit = new Lazy<GeoUnitDto>(() =>
            AbstractEnumerationTable<GeoUnits, GeoUnitDto>.ET.FirstOrDefault(g => g.Idno1 == "99999") ?? AbstractEnumerationTable<GeoUnits, GeoUnitDto>.ET.First());
    }
}
