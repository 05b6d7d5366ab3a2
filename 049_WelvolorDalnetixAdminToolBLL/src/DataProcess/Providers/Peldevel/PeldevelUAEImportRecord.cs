/*
 * Plain data types for the import. PeldevelUAEImportRow is the flat holder that ReadSheet fills
 * from an HCP row and its matched account row. PeldevelUAEImportRecord, with its
 * PeldevelUAEImportWorkplace list, is the shape that getRecordFromRow builds and XmlSerializer
 * writes into each export record.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared;
using global::System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Peldevel
{


    /// <summary>
    /// Serialized by XmlSerializer, so each public property becomes an element named after it, and
    /// renaming a property changes the XML.
    /// </summary>
    public class PeldevelUAEImportRecord
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ExternalID { get; set; }
        public string FileName { get; set; }
        public int ImportRowIndex { get; set; }


        /// <summary>
        /// Written as a Workplaces element that holds one Workplace element per entry. The list is
        /// created up front so getRecordFromRow can add to it directly.
        /// </summary>
        [XmlArray("Workplaces")]
        [XmlArrayItem("Workplace")]
        public List<PeldevelUAEImportWorkplace> Workplaces { get; set; } = new List<PeldevelUAEImportWorkplace>();
        /// <summary>
        /// Also created up front; it stays empty when no profile field holds text.
        /// </summary>
        public List<DF2> Profiles { get; set; } = new List<DF2>();

    }
    /// <summary>
    /// HCP_ properties come from the HCP sheet and Account_ properties from the matched account
    /// row. SheetName, FileName and ImportRowIndex are set by ReadSheet and make up the external
    /// ID.
    /// </summary>
    public class PeldevelUAEImportRow
    {

        public string HCP_RepName { get; set; }
        public string HCP_FirstName { get; set; }
        public string HCP_LastName { get; set; }
        public string HCP_FullName { get; set; }
        public string HCP_Specialty { get; set; }
        public string HCP_Classification { get; set; }
        public string HCP_Designation { get; set; }
        public string HCP_Account { get; set; }
        public string HCP_Address { get; set; }
        public string HCP_Area { get; set; }
        public string HCP_1ryDetailing { get; set; }
        public string HCP_2ryetailing { get; set; }
        public string HCP_ContactNumber { get; set; }
        public string HCP_Emailaddress { get; set; }
        public string HCP_Comment { get; set; }
        public string HCP_AccountListConsolidatedID { get; set; }

        public string Account_AccountID { get; set; }
        public string Account_institutionname { get; set; }
        public string Account_Institutiontype { get; set; }
        public string Account_AddressLine1 { get; set; }
        public string Account_City { get; set; }
        public string Account_Area { get; set; }


        public string SheetName { get; set; }
        public string FileName { get; set; }
        public int ImportRowIndex { get; set; }

    }
    /// <summary>
    /// Properties that getRecordFromRow never sets, such as Specialization2, Specialization3, ZIP
    /// and FileName, stay null and are left out of the serialized XML.
    /// </summary>
    public class PeldevelUAEImportWorkplace
    {
        public string AddressType { get; set; }
        public string Institution { get; set; }
        public string InstitutionIdNo1 { get; set; }
        public string InstitutionType { get; set; }
        public int Primary { get; set; }
        public string Position { get; set; }
        public string Specialization1 { get; set; }
        public string Specialization2 { get; set; }
        public string Specialization3 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string GeoUnit { get; set; }
        public string ZIP { get; set; }
        public string WorkPhone1 { get; set; }

        public string FileName { get; set; }
    }

}
