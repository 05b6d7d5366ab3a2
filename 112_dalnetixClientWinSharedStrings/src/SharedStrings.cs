/*
 * Translates a string key into a shared target key so that many keys can reuse one entry, and
 * returns the key unchanged when no translation exists. A single static dictionary, filled once
 * when the type is initialized, holds every pair. getAlias is the only member that reads it, and
 * nothing in the shown code writes to it afterwards. Each lookup resolves exactly one step, so a
 * target value is returned as it is and is never looked up again as a key.
 */
using System.Collections.Generic;

namespace dalnetix.Client.Win.SharedStrings
{
    /// <summary>
    /// Being static, the class has no instance state, and the table is built the first time the
    /// class is used rather than per call.
    /// </summary>
    public static class SharedStrings
    {
        /// <summary>
        /// The mapping is many-to-one: several keys share one value, such as the eight keys that
        /// all map to "txtAddress". Keys use the default string comparer, so matching is ordinal
        /// and case-sensitive. "txtNone" translates, but "txtnone" does not and comes back as it
        /// was. The collection initializer calls Add for each pair, so a repeated key throws while
        /// the type is being initialized. That surfaces as a TypeInitializationException on first
        /// use of the class. Before adding an entry, check that the key is not already present.
        /// Values are not checked against keys, and a value that also appears as a key would not be
        /// followed through to its own target.
        /// </summary>
        private static readonly Dictionary<string, string> Alias = new Dictionary<string, string>() {
            { "grpBoxVisit","grpVisitNote"},
            { "tbColumnConfig_Columns_Label","UFT_Columns_Label" },

            { "mnuCatalogs_Export_None","txtNoneBrackets"},
            { "mnuCatalogs_Import_None","txtNoneBrackets"},

            { "txtNone","txtNoneBrackets"},

            { "valNoBrand","txtNoneBrackets"},
            { "valNoCC","txtNoneBrackets"},
            { "valNoGeoUnit","txtNoneBrackets"},
            { "cmbInstitution","txtStartTypingName"},
            { "cmbPerson","txtStartTypingName"},
            { "cmbRepresentative","txtStartTypingName"},

            { "clACCOUNTNUM_3100","txtAccountNo"},
            { "msgAccountNo","txtAccountNo"},
            { "grdData_Addr_EmailOffice","txtEmail"},

            { "cePerson_Addr_SortName","txtAddress"},
            { "cmbPerson_Addr_SortName","txtAddress"},
            { "dcAddress","txtAddress"},
            { "grdData_Addr_SortName","txtAddress"},
            { "grdInstitutions_cAddLine1","txtAddress"},
            { "grdMain_cInstInfo","txtAddress"},
            { "grdMain_cPersAddress","txtAddress"},
            { "grdTargets_cExtId","txtAddress"},

            { "clAMOUNTINCURR_3105","txtAmount"},
            { "clAMOUNT","txtAmount"},
            { "clAMOUNT_3105","txtAmount"},
            { "price_total","txtPrice"},

            { "brand_name","txtBrand"},
            { "grdMain_cProduct","txtBrand"},
            { "itemBrand","txtBrand"},

            { "cmdClearAllProds","txtClearAll"},
            { "cmdClearBrands","txtClearAll"},
            { "cmdChangePassword","txtChangePassword"},
            { "PasswordChange_frmCaption","txtChangePassword" },

            { "City","txtCity"},
            { "clCITY_3100","txtCity"},
            { "dcCity","txtCity"},
            { "grdData_CITY_3100","txtCity"},
            { "grdInstitutions_cCity","txtCity"},
            { "institution_city","txtCity"},

            { "ctxmnuMain_ContactReport","txtContactReport"},
            { "tabQuestionaire","txtContactReport"},

            { "html_HEADER_COVERAGE","txtCoverage"},
            { "html_SPECCOV_COVER","txtCoverage"},
            { "cycle","txtCycle"},
            { "optCycle","txtCycle"},

            { "itemDate","txtDate"},
            { "lblDate","txtDate"},
            { "lblDayCaption","txtDate"},
            { "grdMain_cDescr","txtDescription"},
            { "grdMain_cQnrDescr","txtDescription"},
            { "itemName","txtDescription"},
            { "clDESC_3100_0","txtDescription"},
            { "clDESC_3100_1","txtDescription"},
            { "clDESC_3100_2","txtDescription"},
            { "cePerson_Distr_Name","txtDistrict"},
            { "cmbPerson_Distr_Name","txtDistrict"},
            { "grdData_Distr_Name","txtDistrict"},

            { "grdTargets_cIco","txtIco"},
            { "itemTargetIco","txtIco"},

            { "InstitutionDetail_frmCaption","txtInstitution"},
            { "InstitutionVO","txtInstitution"},
            { "tbMain_Institution","txtInstitution"},
            { "WorkplaceVO.Institution","txtInstitution"},
            { "grdData_CostCenterCaption","txtName"},
            { "grdData_SUPPLIER_3100","txtName"},
            { "grdInstitutions_cName","txtName"},
            { "grdMain_cQnrName","txtName"},
            { "grdTargetGroups_cCaption","txtName"},
            { "grpBoxPers","txtName"},
            { "lvwMain_colName","txtName"},
            { "cfgNameCaption","txtName"},

            { "lblEntryStatus_Unknown","txtNew"},
            { "Status_NEW","txtNew"},

            { "col_ItemNo","txtNumber"},
            { "grdMain_cNo","txtNumber"},
            { "itemSeq","txtNumber"},

            { "actCol5","txtNote"},
            { "fraNote","txtNote"},
            { "itemDescr","txtNote"},
            { "lvwMain_colNote","txtNote"},

            { "colPeriod","txtPeriod"},
            { "grdMain_cTitle","txtPeriod"},
            { "lblCycleSelector","txtPeriod"},

            { "grpProfile","txtProfiles"},
            { "panProfile","txtProfiles"},
            { "cmbRepresentative_Rep_Name","txtRepresentative"},
            { "rep_name","txtRepresentative"},

            { "cmdBrandsAll","txtSelectAll"},
            { "cmdSelectAllProds","txtSelectAll"},
            { "cmdSelectAllWeeks","txtSelectAll"},
            { "lblSelected","txtSelected"},
            { "lblSelectedBrands","txtSelected"},
            { "lblSelectedProds","txtSelected"},
            { "lblSelectedProducts","txtSelected"},
            { "lblSelectedText","txtSelected"},
            { "lblSelectedWeeks","txtSelected"},
            { "cmdBasicSearchTopClients","txtShowReport"},

            { "cePerson_Spec1_Name","txtSpec1"},
            { "grdActivities_cSpecialization","txtSpec1"},
            { "grdData_Spec1_Name","txtSpec1"},

            { "grdData_STATE","txtState"},
            { "tbMain_State","txtState"},

            { "clSTREET_3100","txtStreet"},
            { "grdData_STREET_3100","txtStreet"},

            { "html_FOOTER_PRODUCT_NAME","txtSuma"},
            { "html_FOOTER_SPECIALITY_NAME","txtSuma"},

            { "clSUPPLIER_3100","txtSupplier"},
            { "msgSupplier","txtSupplier"},
            { "clID_0001_SUPPLIER","txtSupplier"},
            { "clID_0002_SUPPLIER","txtSupplier"},

            { "grdTasks_cTaskName","txtTasks"},
            { "tabTasks","txtTasks"},

            { "@PROFILES_DFITEM_list","txtTooManyProfileConditions"},
            { "@PROFILES_DVALUES_list","txtTooManyProfileConditions"},

            { "grdActivities_cType","txtType"},
            { "grdActivities_cTypeId","txtType"},

            { "actCol2","txtVAT"},
            { "clDIC_3100","txtVATIN"},
            { "grdMain_cVAT","txtVAT"},
            { "msgVat","txtVATIN"},
            
            { "grpBoxRange","txtView"},
            { "lblViewBy","txtView"},

            { "optYear","txtYear"},
            { "year","txtYear"},

            { "grpSelectActionType","lblSelectActionType"},
            { "Afternoon","tabAfternoon"},
            { "Morning","tabMorning"},
            { "Day","tabDay"},

            { "btnSTARTKM","btnSave"},
            { "btnSTARTTANKVOLUME","btnSave"},
            { "btnKMBONUS","btnSave"},
            { "btnENDTANKVOLUME","btnSave"},
            { "tbColumnConfig_Groupping","tbTools_Groupping"},
            { "tbColumnConfig_Filtering","tbTools_Filters"},

            { "grdData_Addr_Fax","FaxWork"},

            { "lbTargetGroup","txtTargetGroup"},

            { "tbData_SyteviaPersonOnlineEdit","tbData_PersonOnlineEdit"},
            { "mnuSync_SyteviaPersonOnlineEdit","tbData_PersonOnlineEdit"}
        };

        /// <summary>
        /// Returns the target key when one is defined, otherwise the input key itself, so callers
        /// always get a usable key back and never a null for a missing entry. For example,
        /// "cmbPerson" gives "txtStartTypingName", while "txtStartTypingName" is not itself a key
        /// and is returned unchanged. The same applies to an empty string, because it is not a key.
        /// </summary>
        public static string getAlias(string key)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null key, so a null
            // argument fails here instead of being returned unchanged.
            if (!Alias.ContainsKey(key))
                return key;
            // This is safe to index only because the check above has already confirmed the key
            // exists. If the check were removed, the indexer would throw KeyNotFoundException for
            // any unmapped key instead of falling back to returning it.
            return Alias[key];
        }
    }
}
