#pragma warning disable 1591

namespace Welvolor.SalesDataProcessor.Service.Providers {
    
    
    /// <summary>
    ///   Třída prostředků pro lokalizované řetězce atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována generátorem StronglyTypedResourceBuilder
    // pomocí programu StronglyTypedResourceBuilder na základě souboru SR.resx.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a potom jej překompilujte.
    // K vygenerování proveďte příkaz StronglyTypedResourceBuilder
    // s možností /str.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SR() {
        }
        
        /// <summary>
        ///   Vrací ve třídě uloženou instanci ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Welvolor.SalesDataProcessor.Service.Providers.SR", typeof(SR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše aktuální vlastnost CurrentUICulture prostředku aktuálního
        ///   vlákna pro všechna vyhledání prostředků pomocí této silně typované třídy prostředků.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pobočka s kódem &apos;{0}&apos; nebyla nalezena..
        /// </summary>
        public static string Branch_by_code_not_found {
            get {
                return ResourceManager.GetString("Branch_by_code_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pobočka nebyla nalezena..
        /// </summary>
        public static string Branch_by_id_not_found {
            get {
                return ResourceManager.GetString("Branch_by_id_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Název konektoru není zadán (&lt;connections&gt;...&lt;add name=&quot;Pharmacies&quot;..&gt;../&gt;..&lt;/connections&gt;)..
        /// </summary>
        public static string Connection_name_not_specified {
            get {
                return ResourceManager.GetString("Connection_name_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Connection with name &apos;{0}&apos; not found.
        /// </summary>
        public static string Connection_string_not_found {
            get {
                return ResourceManager.GetString("Connection_string_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nalezena hodnota &apos;{0}&apos;, ale adresář nebo soubor &apos;{1}&apos; nebyl nalezen..
        /// </summary>
        public static string ConversionBridgeException_find_value_not_found_format {
            get {
                return ResourceManager.GetString("ConversionBridgeException_find_value_not_found_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Došlo k chybě při konvertování souboru s přehledem prodeje o chybě..
        /// </summary>
        public static string Convert_file_error {
            get {
                return ResourceManager.GetString("Convert_file_error", resourceCulture);
            }
        }
        
        public static string CsvConverterHeaderNotFoundException_format {
            get {
                return ResourceManager.GetString("CsvConverterHeaderNotFoundException_format", resourceCulture);
            }
        }
        
        public static string CsvOutputFileStorageProvider_description {
            get {
                return ResourceManager.GetString("CsvOutputFileStorageProvider_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výchozí provider &apos;{0}&apos; není nadeklarován pro kolekci &apos;{1}&apos;..
        /// </summary>
        public static string Def_provider_not_found {
            get {
                return ResourceManager.GetString("Def_provider_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výchozí provider není určen pro kolekci &apos;{0}&apos;..
        /// </summary>
        public static string Def_provider_not_specified {
            get {
                return ResourceManager.GetString("Def_provider_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Distribuční společnost nebyla nalezena..
        /// </summary>
        public static string Distributor_by_id_not_found {
            get {
                return ResourceManager.GetString("Distributor_by_id_not_found", resourceCulture);
            }
        }
        
        public static string FarmacolInmarket2InputFileConverterProvider_description {
            get {
                return ResourceManager.GetString("FarmacolInmarket2InputFileConverterProvider_description", resourceCulture);
            }
        }
        
        public static string FarmacolInmarketInputFileConverterProvider_description {
            get {
                return ResourceManager.GetString("FarmacolInmarketInputFileConverterProvider_description", resourceCulture);
            }
        }
        
        public static string FarmacolInventory2InputFileConverterProvider_description {
            get {
                return ResourceManager.GetString("FarmacolInventory2InputFileConverterProvider_description", resourceCulture);
            }
        }
        
        public static string FarmacolInventoryInputFileConverterProvider_description {
            get {
                return ResourceManager.GetString("FarmacolInventoryInputFileConverterProvider_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nepodporovaný typ souboru pro konvertování..
        /// </summary>
        public static string InputFileConverterFactory_not_supported_file_type_for_converting {
            get {
                return ResourceManager.GetString("InputFileConverterFactory_not_supported_file_type_for_converting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Input file conversion provider &apos;{0}&apos; nebyl nalezen..
        /// </summary>
        public static string InputFileConverterFactory_provider_not_found {
            get {
                return ResourceManager.GetString("InputFileConverterFactory_provider_not_found", resourceCulture);
            }
        }
        
        public static string InvalidDistributionChannelType_format {
            get {
                return ResourceManager.GetString("InvalidDistributionChannelType_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Prvek s tímto klíčem již existuje..
        /// </summary>
        public static string Key_already_exist {
            get {
                return ResourceManager.GetString("Key_already_exist", resourceCulture);
            }
        }
        
        public static string NoRowsFound {
            get {
                return ResourceManager.GetString("NoRowsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Parametr &apos;{0}&apos; nemůže být prázdné pole..
        /// </summary>
        public static string Parameter_array_empty {
            get {
                return ResourceManager.GetString("Parameter_array_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Parametr &apos;{0}&apos; nemůže být prázdná hodnota..
        /// </summary>
        public static string Parameter_can_not_be_empty {
            get {
                return ResourceManager.GetString("Parameter_can_not_be_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodnota parametru &apos;{0}&apos; nesmí obsahovat čárku..
        /// </summary>
        public static string Parameter_can_not_contain_comma {
            get {
                return ResourceManager.GetString("Parameter_can_not_contain_comma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pole &apos;{0}&apos; nemůže obsahovat duplicitní prvky..
        /// </summary>
        public static string Parameter_duplicate_array_element {
            get {
                return ResourceManager.GetString("Parameter_duplicate_array_element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Délka hodnoty &apos;{0}&apos; {1} je větší než je přípustné {2}.
        /// </summary>
        public static string Parameter_too_long {
            get {
                return ResourceManager.GetString("Parameter_too_long", resourceCulture);
            }
        }
        
        public static string PgfInventoryInputFileConverterProvider_description {
            get {
                return ResourceManager.GetString("PgfInventoryInputFileConverterProvider_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný VDL not found..
        /// </summary>
        public static string Pharmacy_vdl_not_found {
            get {
                return ResourceManager.GetString("Pharmacy_vdl_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Záznam pro {0} nenalezen..
        /// </summary>
        public static string Pharmacy_vdl_not_found_for_channel_name {
            get {
                return ResourceManager.GetString("Pharmacy_vdl_not_found_for_channel_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný VDL not found for territory(branch): {0}..
        /// </summary>
        public static string Pharmacy_vdl_not_found_for_territoy {
            get {
                return ResourceManager.GetString("Pharmacy_vdl_not_found_for_territoy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Atribut &apos;InputFileConversionProvider&apos; třídy {0} není definován..
        /// </summary>
        public static string Provider_attribute_not_specified {
            get {
                return ResourceManager.GetString("Provider_attribute_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provider pro pobočku {0} nenalezen.
        /// </summary>
        public static string Provider_by_branch_not_found {
            get {
                return ResourceManager.GetString("Provider_by_branch_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provider pro distribuční společnost {0} nenalezen.
        /// </summary>
        public static string Provider_by_distributor_not_found {
            get {
                return ResourceManager.GetString("Provider_by_distributor_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provider pro distribuční společnost nebo pobočku nebyl nadeklarován..
        /// </summary>
        public static string Provider_for_distributor_and_branch_not_specified {
            get {
                return ResourceManager.GetString("Provider_for_distributor_and_branch_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provider {0} musí implemetovat typ {1}..
        /// </summary>
        public static string Provider_must_implement_type {
            get {
                return ResourceManager.GetString("Provider_must_implement_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Načten neznámý atribut &apos;{0}&apos;..
        /// </summary>
        public static string Provider_unrecognized_attribute {
            get {
                return ResourceManager.GetString("Provider_unrecognized_attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Soubor &apos;{0}&apos; již existuje..
        /// </summary>
        public static string RedisCsvOutputFileStorageProvider_file_already_exists {
            get {
                return ResourceManager.GetString("RedisCsvOutputFileStorageProvider_file_already_exists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Produkt nebyl nalezen.
        /// </summary>
        public static string SqlConversionBridgeProvider_conversion_product_not_found {
            get {
                return ResourceManager.GetString("SqlConversionBridgeProvider_conversion_product_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provider pro produkt &apos;{0}&apos; nebyl nadeklarován.
        /// </summary>
        public static string SqlConversionBridgeProvider_conversion_product_provider_not_specified {
            get {
                return ResourceManager.GetString("SqlConversionBridgeProvider_conversion_product_provider_not_specified", resourceCulture);
            }
        }
        
        public static string SqlConversionBridgeProvider_description {
            get {
                return ResourceManager.GetString("SqlConversionBridgeProvider_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Cena pro TERPID {0} nenalezena.
        /// </summary>
        public static string SqlConversionBridgeProvider_price_by_terpid_nod_found {
            get {
                return ResourceManager.GetString("SqlConversionBridgeProvider_price_by_terpid_nod_found", resourceCulture);
            }
        }
        
        public static string SqlInputFileProvider_description {
            get {
                return ResourceManager.GetString("SqlInputFileProvider_description", resourceCulture);
            }
        }
        
        public static string TransformationManager_input_file_have_not_rows {
            get {
                return ResourceManager.GetString("TransformationManager_input_file_have_not_rows", resourceCulture);
            }
        }
        
        public static string TransformationManager_some_errors_in_input_file {
            get {
                return ResourceManager.GetString("TransformationManager_some_errors_in_input_file", resourceCulture);
            }
        }
        
        public static string TransformationManager_territory_does_not_exist {
            get {
                return ResourceManager.GetString("TransformationManager_territory_does_not_exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nesprávný formát vstupního souboru..
        /// </summary>
        public static string TransformationProvider_incorrect_input_file_format {
            get {
                return ResourceManager.GetString("TransformationProvider_incorrect_input_file_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Došlo k chybě při analýze vstupního souboru s přehledem prodeje o chybě..
        /// </summary>
        public static string Validating_file_error {
            get {
                return ResourceManager.GetString("Validating_file_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodnota parametru &apos;{0}&apos; může být pouze true nebo false..
        /// </summary>
        public static string Value_must_be_boolean {
            get {
                return ResourceManager.GetString("Value_must_be_boolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodnota parametru &apos;{0}&apos; může být pouze celé nezáporné číslo..
        /// </summary>
        public static string Value_must_be_non_negative_integer {
            get {
                return ResourceManager.GetString("Value_must_be_non_negative_integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodnota parametru &apos;{0}&apos; může být pouze kladné celé číslo..
        /// </summary>
        public static string Value_must_be_positive_integer {
            get {
                return ResourceManager.GetString("Value_must_be_positive_integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hodnota parametru &apos;{0}&apos; je větší než je přípustné {1}.
        /// </summary>
        public static string Value_too_big {
            get {
                return ResourceManager.GetString("Value_too_big", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
