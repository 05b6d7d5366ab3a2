/*
 * Describes one product as it passes through the product service contract: its lookup types,
 * brand, manufacturer, packaging, price, codes and molecules. The three computed strings Inns,
 * Strengths and StrengthsText are rebuilt from Molecules on each read, ordered by Inn, and are
 * null while Molecules is null. Clone gives a shallow copy with Brand removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductDto : Dalnetix.Core.Dto.OrderedKeyNameWithExtIdDto
    {
        /// <summary>
        /// Backing field for ProductKey; being protected, derived types can read or set it without
        /// going through the virtual property.
        /// </summary>
        protected string m_key;

        public ProductDto() { }

        public ProductDto(Guid id)
        {
            Id = id;
        }

        public System.Guid ProductTypeId { get; set; }
        public Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto ProductType { get; set; }
        public Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto ContainerType { get; set; }
        public Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto DosageForm { get; set; }
        public Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto ProductCategory { get; set; }
        public BrandDto Brand { get; set; }
        public ManufacturerDto Manufacturer { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
        public bool Promoted { get; set; }
        public string Batch { get; set; }
        public System.Nullable<int> PiecesInPkg { get; set; }
        public System.Nullable<decimal> PackageStrengthInMg { get; set; }
        public System.Nullable<System.DateTime> ExpirationDate { get; set; }
        public System.Decimal Price { get; set; }
        public string Currency { get; set; }
        public string DosageFormDetailed { get; set; }
        public string Sukl { get; set; }
        public string Ean { get; set; }
        public string Sap { get; set; }
        public int SalesId { get; set; }
        public decimal? Dph { get; set; }

        public string Description { get; set; }
        public string Link { get; set; }
        public string Units { get; set; }
        public byte? DecimalsToValue { get; set; }

        public virtual string ProductKey
        {
            get
            {
                return m_key;
            }
            set { m_key = value; }
        }

        /// <summary>
        /// MemberwiseClone copies fields by reference, so the copy shares Molecules and the lookup
        /// type objects with the original; only Brand is cleared, and only on the copy.
        /// </summary>
        public object Clone()
        {
            var returnItem = base.MemberwiseClone() as ProductDto;

            returnItem.Brand = null;

            return returnItem;
        }

        public IList<MoleculeDto> Molecules { get; set; }

        public string Inns
        {
            get
            {
                if (Molecules != null)
                {
                    // An empty list yields an empty string, not null; molecules sharing an Inn
                    // each contribute their own entry.
                    return string.Join(", ", Molecules.OrderBy(m => m.Inn).Select(m => m.Inn).ToArray());
                }

                return null;
            }
        }

        public string Strengths
        {
            get
            {
                if (Molecules != null)
                {
                    // Uses invariant culture, four fixed decimals and no spaces: Mass 5 in mg with
                    // Volume 1 in ml gives 5.0000mg/1.0000ml, and with Volume 0 just 5.0000mg.
                    return string.Join(",", Molecules.OrderBy(m => m.Inn).Select(m => string.Format(CultureInfo.InvariantCulture, "{0:0.0000}{1}", m.Mass, m.MassUnit) + ((m.Volume > 0) ? string.Format(CultureInfo.InvariantCulture, "/{0:0.0000}{1}", m.Volume, m.VolumeUnit) : string.Empty)).ToArray());
                }

                return null;
            }
        }

        public string StrengthsText
        {
            get
            {
                if (Molecules != null)
                {
                    // Uses the current culture, drops trailing zeros and puts a space before each
                    // unit, so the same molecule reads 5 mg/1 ml, and the decimal separator
                    // follows the thread culture.
                    return string.Join(", ", Molecules.OrderBy(m => m.Inn).Select(m => string.Format("{0:0.####} {1}", m.Mass, m.MassUnit) + ((m.Volume > 0) ? string.Format("/{0:0.####} {1}", m.Volume, m.VolumeUnit) : string.Empty)).ToArray());
                }

                return null;
            }
        }
    }
}
