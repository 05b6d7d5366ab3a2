/*
 * A pharmacy met in a report file that has no mapping yet, kept until it is mapped; it can be
 * built empty or copied from a PharmacyConversion read from the file.
 */
using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A pharmacy met in a report file that has no mapping yet, kept until it is mapped.
    /// </summary>
    public class TempInstitution
    {
        public TempInstitution()
        {
        }

        /// <summary>
        /// Copies the pharmacy's code, name, address, postal code, city, Ico and distributor;
        /// District and the place type are not copied, so District stays null. A null pharmacy
        /// throws on the first line.
        /// </summary>
        public TempInstitution(PharmacyConversion pharmacy, ReportFile file, DateTime dateOfSale)
        {
            Code = pharmacy.PlaceCode;
            Name = pharmacy.PlaceName;
            Street = pharmacy.PlaceAddress;
            ZipCode = pharmacy.PlacePostalCode;
            City = pharmacy.PlaceCity;
            Ico = pharmacy.PlaceIco;
            Distributor = pharmacy.Distributor;
            File = file;
            DateOfSale = dateOfSale;
        }

        public virtual int Id { get; set; }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual string Street { get; set; }
        public virtual string ZipCode { get; set; }
        public virtual string City { get; set; }
        public virtual string District { get; set; }
        public virtual string Ico { get; set; }
        public virtual DateTime DateOfSale { get; set; }
        public virtual ReportFile File { get; set; }
        public virtual Distributor Distributor { get; set; }
    }
}
