/*
 * Maps DBF address records into Address objects for the InstitutionAddressProvider base. Each
 * field is trimmed. All fields except the distributor code go through the base ReplaceCharacters,
 * which gets its two 16-character sets from the Source and Dest overrides.
 */
using dBASE.NET;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
    public class AddressProviderPhoenix : InstitutionAddressProvider
    {
        public AddressProviderPhoenix(string filename)
            : base(filename)
        {
        }

        /// <summary>
        /// Paired by position with Dest and read by the base class, so both strings must keep the
        /// same length and order.
        /// </summary>
        protected override string Source
        {
            get { return "ÇłęĄĹśçĘ×ľŤĆĺŚŁâ"; }
        }

        protected override string Dest
        {
            get { return "ČěřňžýčšŘůŠÁŽÚÝď"; }
        }

        protected override Address ReadAddress(DbfRecord reader)
        {
            // A missing field gives null through the null-conditional chain rather than throwing,
            // and that null is what ReplaceCharacters receives.
            return new Address
            {
                DistributorCode = reader["CISPART"]?.ToString().Trim(),
                Name = ReplaceCharacters(reader["NAZEV"]?.ToString().Trim()),
                Street = ReplaceCharacters(reader["ULICE"]?.ToString().Trim()),
                City = ReplaceCharacters(reader["OBEC"]?.ToString().Trim()),
                Ico = ReplaceCharacters(reader["ICO"]?.ToString().Trim())
            };
        }
    }
}
