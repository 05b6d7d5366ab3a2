/*
 * Holds one person with name parts, titles, type, gender, codes, institution link, position,
 * specializations, birth data and ICO, plus the same address, phone, email, external ID and Parish
 * fields as InstitutionRow. All values are kept as raw strings except Active, so no parsing or
 * checking happens here.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    [System.Serializable]
    public class PersonRow : ExcelRow
    {
        public string TitleBefore { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string TitleAfter { get; set; }

        public string PersonType { get; set; }

        public string PersonGender { get; set; }

        public string PersonalCode1 { get; set; }
        public string PersonalCode2 { get; set; }
        public string PersonalCode3 { get; set; }
        public string Institution { get; set; }

        public string Position { get; set; }

        public string InstitutionUnit { get; set; }
        /// <summary>
        /// Kept as text, not a bool, so whatever the cell holds is stored unchanged.
        /// </summary>
        public string Primary { get; set; }

        public string ExternalID { get; set; }
        public string ExternalID2 { get; set; }
        public string ExternalID3 { get; set; }

        public string Specialization1 { get; set; }
        public string Specialization2 { get; set; }
        public string Specialization3 { get; set; }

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

        /// <summary>
        /// Spelled WorkFax here but Workfax in InstitutionRow; XmlSerializer names elements after
        /// properties, so the two rows give different element names for this value.
        /// </summary>
        public string WorkFax { get; set; }

        public string WorkEmail { get; set; }

        public string HomeEmail { get; set; }

        public string AddressExternalID { get; set; }
        public string AddressExternalID2 { get; set; }
        public string AddressExternalID3 { get; set; }
        public string Parish { get; set; }
        /// <summary>
        /// BirthDate is a string, so no date parsing takes place and any text is accepted as is.
        /// </summary>
        public string BirthDate { get; set; }
        public string BirthNumber { get; set; }

        public string ICO { get; set; }

        public string FileName { get; set; }
        /// <summary>
        /// Active defaults to 1 and Profiles to an empty list, the same as in InstitutionRow.
        /// </summary>
        public int Active { get; set; } = 1;
        public List<DF> Profiles { get; set; } = new List<DF>();

        public PersonRow()
        {
        }
    }
}
