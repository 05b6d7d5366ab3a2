/*
 * Named accessors for person types held in a shared type lookup table. Each property looks up a
 * fixed string key on every call, so the table must already hold data under those exact keys. The
 * property names are only the code-facing side; the key strings are what the table matches.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UprPersonTypes : DramerexTypeEnumerationTable<UprPersonTypes>
    {
        /// <summary>
        /// The key text does not follow the property name. Renaming the property is harmless, but
        /// the string must stay exactly as the table data stores it.
        /// </summary>
        public static DramerexTypeDto CallCentreOperator 
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["CALLCENTRUM"]; }
        }

        public static DramerexTypeDto Administration
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["ADMINISTRATIVE"]; }
        }

        public static DramerexTypeDto Representative
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["REPRESENTATIVE"]; }
        }

        /// <summary>
        /// The key string is spelled differently from the property name and must keep the spelling
        /// the table uses.
        /// </summary>
        public static DramerexTypeDto Assistant
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["ASSISTENT"]; }
        }

        public static DramerexTypeDto ParamedicStaff
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["MIDMEDPERSONNEL"]; }
        }

        public static DramerexTypeDto Pharmacist
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["PHARMACIST"]; }
        }

        public static DramerexTypeDto CountryManager
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["COUNTRYMAN"]; }
        }

        /// <summary>
        /// Short keys such as this one are used exactly as written; do not expand them, or the
        /// lookup will no longer match.
        /// </summary>
        public static DramerexTypeDto HQ 
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["HQ"]; }
        }

        public static DramerexTypeDto KeyAccountManager 
        { 
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["KAM"]; }
        }

        public static DramerexTypeDto Veterinarian 
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["VET"]; }
        }

        public static DramerexTypeDto Other 
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["OTHER"]; }
        }

        public static DramerexTypeDto AreaManager 
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["AREAMANAGER"]; }
        }

        public static DramerexTypeDto MedicalAdvisor
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["MEDICALADVISOR"]; }
        }

        public static DramerexTypeDto ProductManager
        {
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["PRODUCTMANAGER"]; }
        }

        public static DramerexTypeDto BusinessUnitManager 
        { 
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["BUM"]; }
        }

        public static DramerexTypeDto Doctor 
        { 
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["DOCTOR"]; }
        }
        
        /// <summary>
        /// This property reads the SUPPORTPERSONNEL entry, so a search of the data for a key
        /// resembling the property name will not find it.
        /// </summary>
        public static DramerexTypeDto NursingStaff 
        { 
            get { return AbstractEnumerationTable<UprPersonTypes, DramerexTypeDto>.ET["SUPPORTPERSONNEL"]; }
        }
    }
}
