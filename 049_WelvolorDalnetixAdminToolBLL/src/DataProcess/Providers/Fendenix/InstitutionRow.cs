/*
 * Holds one institution read from a sheet. ReadSheet fills it through the column setters and the
 * file name; Convert serializes it with XmlSerializer, where each public property becomes an
 * element named after that property.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    [System.Serializable]
    public class InstitutionRow : ExcelRow
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string ExternalID { get; set; }
        public string ExternalID2 { get; set; }
        public string ExternalID3 { get; set; }
        public string VDL { get; set; }
        public string PharmaChain { get; set; }
        public string ICO { get; set; }
        public string DIC { get; set; }
        public string IBAN { get; set; }
        public string AddressType { get; set; }

        public string Address { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string City { get; set; }

        public string GeoUnit { get; set; }

        public string ZIP { get; set; }

        public string WorkPhone1 { get; set; }

        public string WorkPhone2 { get; set; }

        public string WorkPhone3 { get; set; }

        public string HomePhone { get; set; }

        public string CellPhone { get; set; }

        public string Workfax { get; set; }

        public string WorkEmail { get; set; }

        public string HomeEmail { get; set; }

        public string AddressExternalID { get; set; }
        public string AddressExternalID2 { get; set; }
        public string AddressExternalID3 { get; set; }
        public string Parish { get; set; }
        public string ChainProvider { get; set; }

        /// <summary>
        /// Set by ReadSheet to the last segment of the import path.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Defaults to 1, so a row without an Active cell reads as active; the column setter only
        /// ever writes 0 or 1.
        /// </summary>
        public int Active { get; set; } = 1;

        /// <summary>
        /// Starts as an empty list, not null, so code that adds to it or walks it needs no null
        /// check.
        /// </summary>
        public List<DF> Profiles { get; set; } = new List<DF>();

        public InstitutionRow()
        {
        }
    }
}
