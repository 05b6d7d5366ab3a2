namespace dalnetix.Client.Win.SharedStrings.Resources {
    /// <summary>
    ///   Třída vyžadující přísné typování pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována třídou StronglyTypedResourceBuilder
    // pomocí nástroje, jako je ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a potom spusťte nástroj ResGen
    // s parametrem /str nebo znovu sestavte projekt VS.
    public partial class Strings {

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dynamické os.
        /// </summary>
        public static string txtDynamicAxis {
            get {
                return ResourceManager.GetString("txtDynamicAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Množství ED.
        /// </summary>
        public static string txtEDCnt {
            get {
                return ResourceManager.GetString("txtEDCnt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný E-mail.
        /// </summary>
        public static string txtEmail {
            get {
                return ResourceManager.GetString("txtEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zaměstnanec.
        /// </summary>
        public static string txtEmployee {
            get {
                return ResourceManager.GetString("txtEmployee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Prosím zadejte zprávu.
        /// </summary>
        public static string txtEnterNote {
            get {
                return ResourceManager.GetString("txtEnterNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Záznam byl mezitím změněn, pozastavte se na chvíli a zkuste to prosím znovu.
        /// </summary>
        public static string txtEntryHasChanged {
            get {
                return ResourceManager.GetString("txtEntryHasChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odhadovaná cena.
        /// </summary>
        public static string txtEstimatedPrice {
            get {
                return ResourceManager.GetString("txtEstimatedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Výměnná zda.
        /// </summary>
        public static string txtExchangeMessages {
            get {
                return ResourceManager.GetString("txtExchangeMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Autor/ka cestovního příkazu.
        /// </summary>
        public static string txtExpenseDataCreator {
            get {
                return ResourceManager.GetString("txtExpenseDataCreator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Typ.
        /// </summary>
        public static string txtExpenseType {
            get {
                return ResourceManager.GetString("txtExpenseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Export není přípustný.
        /// </summary>
        public static string txtExportForbidden {
            get {
                return ResourceManager.GetString("txtExportForbidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Export není přípustný, mají být vyplněny všechny profily.
        /// </summary>
        public static string txtExportForbiddenForProfiles {
            get {
                return ResourceManager.GetString("txtExportForbiddenForProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Export zkusit?\nNěkteré profily nejsou dokončeny.
        /// </summary>
        public static string txtExportWithWarningForProfiles {
            get {
                return ResourceManager.GetString("txtExportWithWarningForProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Některé soubory nemohly být staženy.
        /// </summary>
        public static string txtFileDownErr {
            get {
                return ResourceManager.GetString("txtFileDownErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Aplikace se nemohla zapsat do souboru. Prosím kontaktujte administrátora systému.
        /// </summary>
        public static string txtFileSaveErr {
            get {
                return ResourceManager.GetString("txtFileSaveErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Počet souborů.
        /// </summary>
        public static string txtFilesCnt {
            get {
                return ResourceManager.GetString("txtFilesCnt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Velikost souboru.
        /// </summary>
        public static string txtFileSize {
            get {
                return ResourceManager.GetString("txtFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Filtry.
        /// </summary>
        public static string txtFilters {
            get {
                return ResourceManager.GetString("txtFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Od - Do.
        /// </summary>
        public static string txtFromTo {
            get {
                return ResourceManager.GetString("txtFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jméno.
        /// </summary>
        public static string txtFullName {
            get {
                return ResourceManager.GetString("txtFullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Regiony.
        /// </summary>
        public static string txtGeounits {
            get {
                return ResourceManager.GetString("txtGeounits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přihlásit se k internetu.
        /// </summary>
        public static string txtGetOnline {
            get {
                return ResourceManager.GetString("txtGetOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Počet osob.
        /// </summary>
        public static string txtHeadcount {
            get {
                return ResourceManager.GetString("txtHeadcount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlavička.
        /// </summary>
        public static string txtHeader {
            get {
                return ResourceManager.GetString("txtHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný IČO.
        /// </summary>
        public static string txtIco {
            get {
                return ResourceManager.GetString("txtIco", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Instituce.
        /// </summary>
        public static string txtInstitution {
            get {
                return ResourceManager.GetString("txtInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neplatné uživatelské jméno nebo heslo.
        /// </summary>
        public static string txtInvalidUserNameOrPassword {
            get {
                return ResourceManager.GetString("txtInvalidUserNameOrPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Položka.
        /// </summary>
        public static string txtItem {
            get {
                return ResourceManager.GetString("txtItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Skladová zásoba k dispozici.
        /// </summary>
        public static string txtLastUsed {
            get {
                return ResourceManager.GetString("txtLastUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kontrola souborů (velikost a datum úpravy).
        /// </summary>
        public static string txtLocalFilesCheck {
            get {
                return ResourceManager.GetString("txtLocalFilesCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Lokace.
        /// </summary>
        public static string txtLocation {
            get {
                return ResourceManager.GetString("txtLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Login name.
        /// </summary>
        public static string txtLoginName {
            get {
                return ResourceManager.GetString("txtLoginName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Komunikace se serverem trvá déle než obvykle...
        ///Pokud probíhá, budeme muset chvíli ještě počkat. Pokud skončila chybou nebo nedošla do ukončení po 5 min, restartujte aplkaci, zkontrolujte spojení a zkuste to prosím znovu.
        ///.
        /// </summary>
        public static string txtLongDeployed {
            get {
                return ResourceManager.GetString("txtLongDeployed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nedokončili jste všechny úkoly. Chcete poslat data nyní?
        ///Pokud ano: Možná budete na konci muset i tak ještě počkat.
        ///Pokud ne: Nepokazíte nic, pokud se vrátím zde znovu a všechny úkoly dokončím.
        /// </summary>
        public static string txtMessage1 {
            get {
                return ResourceManager.GetString("txtMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nedokončili jste všechny úkoly. Chcete odeslat data nyní?
        ///Pokud ano: Možná budete na konci muset i tak ještě počkat.
        ///Pokud ne: Nepokazíte nic, pokud se vrátím zde znovu a všechny úkoly dokončím.
        /// </summary>
        public static string txtMessage2 {
            get {
                return ResourceManager.GetString("txtMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Chybí.
        /// </summary>
        public static string txtMissing {
            get {
                return ResourceManager.GetString("txtMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný N/A.
        /// </summary>
        public static string txtNA {
            get {
                return ResourceManager.GetString("txtNA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete upravit parametry instituce, protože jste je nevytvořil/a a nejste Database Owner.
        /// </summary>
        public static string txtNACmd1 {
            get {
                return ResourceManager.GetString("txtNACmd1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete smazat osobu, která je na jejím hlavním pracovišti, protože nejste Database Owner.
        /// </summary>
        public static string txtNACmd2 {
            get {
                return ResourceManager.GetString("txtNACmd2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete smazat pracoviště, které je hlavním pracovištěm osoby, která není vytvořená Vámi a nejste Database Owner.
        /// </summary>
        public static string txtNACmd3 {
            get {
                return ResourceManager.GetString("txtNACmd3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete smazat takové pracoviště, protože nejste Database Owner.
        /// </summary>
        public static string txtNACmd4 {
            get {
                return ResourceManager.GetString("txtNACmd4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete upravit manuálně instituci, která není vytvořená Vámi a nejste Database Owner.
        /// </summary>
        public static string txtNACmd5 {
            get {
                return ResourceManager.GetString("txtNACmd5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Naz.
        /// </summary>
        public static string txtName {
            get {
                return ResourceManager.GetString("txtName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete upravit parametry, protože jste neudělal/a načtení a nejste Database Owner.
        /// </summary>
        public static string txtNAVal1 {
            get {
                return ResourceManager.GetString("txtNAVal1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete upravit pracoviště osoby, která není vytvořená Vámi ani přiřazena k Vašemu pracovišti a nejste Database Owner.
        /// </summary>
        public static string txtNAVal2 {
            get {
                return ResourceManager.GetString("txtNAVal2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete smazat takové pracoviště, protože jste neudělal/a načtení a nejste Database Owner.
        /// </summary>
        public static string txtNAVal3 {
            get {
                return ResourceManager.GetString("txtNAVal3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete upravit instituci, která není vytvořená Vámi a v DDM a/nebo je importovaná z jiného zdroje a nejste Database Owner.
        /// </summary>
        public static string txtNAVal4 {
            get {
                return ResourceManager.GetString("txtNAVal4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžete smazat osobu, která není vytvořená Vámi a je na pracovišti v DDM a/nebo je importovaná z jiného zdroje a nejste Database Owner.
        /// </summary>
        public static string txtNAVal5 {
            get {
                return ResourceManager.GetString("txtNAVal5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nový.
        /// </summary>
        public static string txtNew {
            get {
                return ResourceManager.GetString("txtNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Pro rozsah zobrazených aktivit nejsou k dispozici žádné cílové pohovory (nebo typ aktivity vypršení pro rozsah nastaven). Jediný centralizovaný nástroj pro tělo pracuje v rámci výkonných a centrálních pohovorů, SFD.
        ///.
        /// </summary>
        public static string txtNoActivitiesWithContactReportAvailable {
            get {
                return ResourceManager.GetString("txtNoActivitiesWithContactReportAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný V databázi nebyly nalezeny žádné layouty k aktualizaci.
        ///Kontaktujte prosím IT oddělení v případě dotazů.
        /// </summary>
        public static string txtNoChangesFound {
            get {
                return ResourceManager.GetString("txtNoChangesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nebyly nalezeny žádné dokončené kontaktní reporty. Další podrobnosti ohledně SX3 formulářů naleznete v tele Manager nástroje lite centralizovaného.
        ///.
        /// </summary>
        public static string txtNoCompletedContactReports {
            get {
                return ResourceManager.GetString("txtNoCompletedContactReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný (bez).
        /// </summary>
        public static string txtNoneBrackets {
            get {
                return ResourceManager.GetString("txtNoneBrackets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Počet záznamů.
        /// </summary>
        public static string txtNoOfRecs {
            get {
                return ResourceManager.GetString("txtNoOfRecs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný neaktualizováno.
        /// </summary>
        public static string txtNotActual {
            get {
                return ResourceManager.GetString("txtNotActual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nejste vlastník/vlastnice databáze.
        /// </summary>
        public static string txtNotADatabaseOwner {
            get {
                return ResourceManager.GetString("txtNotADatabaseOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nejste vlastník/vlastnice databáze, ale jste databázový superuživatel.
        /// </summary>
        public static string txtNotADatabaseOwnerButSuperUser {
            get {
                return ResourceManager.GetString("txtNotADatabaseOwnerButSuperUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámka.
        /// </summary>
        public static string txtNote {
            get {
                return ResourceManager.GetString("txtNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámky.
        /// </summary>
        public static string txtNotes {
            get {
                return ResourceManager.GetString("txtNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poznámky.
        /// </summary>
        public static string txtNotesCap {
            get {
                return ResourceManager.GetString("txtNotesCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ne, děkujeme.
        /// </summary>
        public static string txtNoThanks {
            get {
                return ResourceManager.GetString("txtNoThanks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neuvedeno.
        /// </summary>
        public static string txtNotSpecified {
            get {
                return ResourceManager.GetString("txtNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Číslo.
        /// </summary>
        public static string txtNumber {
            get {
                return ResourceManager.GetString("txtNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Optimalizuji data.
        /// </summary>
        public static string txtOptimizeData {
            get {
                return ResourceManager.GetString("txtOptimizeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nastavení.
        /// </summary>
        public static string txtOptions {
            get {
                return ResourceManager.GetString("txtOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Org. jednotka.
        /// </summary>
        public static string txtOrgUnit {
            get {
                return ResourceManager.GetString("txtOrgUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Data o balíčcích jsou nyní odesílána.
        /// </summary>
        public static string txtPackagesDlInfo {
            get {
                return ResourceManager.GetString("txtPackagesDlInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hrazeno.
        /// </summary>
        public static string txtPaid {
            get {
                return ResourceManager.GetString("txtPaid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Platnost vašeho hesla pro užití aplikace příští týden vyprší.
        /// </summary>
        public static string txtPasswordExpirationWarning {
            get {
                return ResourceManager.GetString("txtPasswordExpirationWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Platnost Vašeho hesla pro užití aplikace vypršela.
        /// </summary>
        public static string txtPasswordExpired {
            get {
                return ResourceManager.GetString("txtPasswordExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Provádím : {0}{1}.
        /// </summary>
        public static string txtPercentingProgressNotification {
            get {
                return ResourceManager.GetString("txtPercentingProgressNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Období.
        /// </summary>
        public static string txtPeriod {
            get {
                return ResourceManager.GetString("txtPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Volba období.
        /// </summary>
        public static string txtPeriods {
            get {
                return ResourceManager.GetString("txtPeriods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Č.osoby.
        /// </summary>
        public static string txtPersonNumber {
            get {
                return ResourceManager.GetString("txtPersonNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Telefon.
        /// </summary>
        public static string txtPhoneNo {
            get {
                return ResourceManager.GetString("txtPhoneNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kontingenční tabulka.
        /// </summary>
        public static string txtPivotTable {
            get {
                return ResourceManager.GetString("txtPivotTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Plán.
        /// </summary>
        public static string txtPlan {
            get {
                return ResourceManager.GetString("txtPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Plánovaná poznámka.
        /// </summary>
        public static string txtPlannedNote {
            get {
                return ResourceManager.GetString("txtPlannedNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Plánovaná cena.
        /// </summary>
        public static string txtPlannedPrice {
            get {
                return ResourceManager.GetString("txtPlannedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odložit na.
        /// </summary>
        public static string txtPostponeUntil {
            get {
                return ResourceManager.GetString("txtPostponeUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Připravuji data.
        /// </summary>
        public static string txtPrepareData {
            get {
                return ResourceManager.GetString("txtPrepareData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Cena.
        /// </summary>
        public static string txtPrice {
            get {
                return ResourceManager.GetString("txtPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Produkty/Regiony.
        /// </summary>
        public static string txtProductsAndGeounits {
            get {
                return ResourceManager.GetString("txtProductsAndGeounits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Produkty 
        ///.
        /// </summary>
        public static string txtProductsNull {
            get {
                return ResourceManager.GetString("txtProductsNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Produkty.
        /// </summary>
        public static string txtProdutcs {
            get {
                return ResourceManager.GetString("txtProdutcs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Profily.
        /// </summary>
        public static string txtProfiles {
            get {
                return ResourceManager.GetString("txtProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Počet záznamů nalezených.
        /// </summary>
        public static string txtRecFound {
            get {
                return ResourceManager.GetString("txtRecFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Doporučení.
        /// </summary>
        public static string txtRecommendation {
            get {
                return ResourceManager.GetString("txtRecommendation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zástupce.
        /// </summary>
        public static string txtRepresentative {
            get {
                return ResourceManager.GetString("txtRepresentative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nalezeno řádků.
        /// </summary>
        public static string txtRowsFound {
            get {
                return ResourceManager.GetString("txtRowsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Obdrženo.
        /// </summary>
        public static string txtSalesDataConfirm {
            get {
                return ResourceManager.GetString("txtSalesDataConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Distribuce.
        /// </summary>
        public static string txtSalesDataDeploy {
            get {
                return ResourceManager.GetString("txtSalesDataDeploy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Distributor.
        /// </summary>
        public static string txtSalesDataDeployer {
            get {
                return ResourceManager.GetString("txtSalesDataDeployer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Stažení dat.
        /// </summary>
        public static string txtSalesDataDownload {
            get {
                return ResourceManager.GetString("txtSalesDataDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Data o prodejních souborech jsou nyní odesílána.
        /// </summary>
        public static string txtSalesDataFilesDlInfo {
            get {
                return ResourceManager.GetString("txtSalesDataFilesDlInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Obdrženo.
        /// </summary>
        public static string txtSalesDataSync {
            get {
                return ResourceManager.GetString("txtSalesDataSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybrat vše.
        /// </summary>
        public static string txtSelectAll {
            get {
                return ResourceManager.GetString("txtSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vyberte cílové rozhovory.
        /// </summary>
        public static string txtSelectContRep {
            get {
                return ResourceManager.GetString("txtSelectContRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybrané.
        /// </summary>
        public static string txtSelected {
            get {
                return ResourceManager.GetString("txtSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybráno:.
        /// </summary>
        public static string txtSelectionCount {
            get {
                return ResourceManager.GetString("txtSelectionCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vyberte REP.
        /// </summary>
        public static string txtSelectREP {
            get {
                return ResourceManager.GetString("txtSelectREP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vybr. osoba.
        /// </summary>
        public static string txtSelPers {
            get {
                return ResourceManager.GetString("txtSelPers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kontaktuji server ohledně seznamu souborů ke stažení, může chvíli trvat, prosím vyčkejte.
        /// </summary>
        public static string txtServerFileListRequest {
            get {
                return ResourceManager.GetString("txtServerFileListRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převzít vlastnictví.
        /// </summary>
        public static string txtSetDatabaseOwner {
            get {
                return ResourceManager.GetString("txtSetDatabaseOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zobrazit informaci o přijatých položkách.
        /// </summary>
        public static string txtShowInfoAboutReceivedItems {
            get {
                return ResourceManager.GetString("txtShowInfoAboutReceivedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zobrazit.
        /// </summary>
        public static string txtShowReport {
            get {
                return ResourceManager.GetString("txtShowReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Podepsaná smlouva/Zaplacen výdaj.
        /// </summary>
        public static string txtSignedContractPaidExpense {
            get {
                return ResourceManager.GetString("txtSignedContractPaidExpense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Poškozené.
        /// </summary>
        public static string txtSpec1 {
            get {
                return ResourceManager.GetString("txtSpec1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Upozornění, SQL server Není spuštěn.
        ///.
        /// </summary>
        public static string txtSqlServerNotRunning {
            get {
                return ResourceManager.GetString("txtSqlServerNotRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Data ze serveru aktivně prohledávám ....
        /// </summary>
        public static string txtStartTitle {
            get {
                return ResourceManager.GetString("txtStartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Data ze serveru aktivně prohedávám. Zbývající čas před dalším pokusem {0} sekund.
        /// </summary>
        public static string txtStartTitleCountdown {
            get {
                return ResourceManager.GetString("txtStartTitleCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Prosím vypište zadání celého jména (editor TXT).
        /// </summary>
        public static string txtStartTypingName {
            get {
                return ResourceManager.GetString("txtStartTypingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Stav.
        /// </summary>
        public static string txtState {
            get {
                return ResourceManager.GetString("txtState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dynamická osa.
        /// </summary>
        public static string txtStaticAxis {
            get {
                return ResourceManager.GetString("txtStaticAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Ulice.
        /// </summary>
        public static string txtStreet {
            get {
                return ResourceManager.GetString("txtStreet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Stáhnout data z iPad.
        /// </summary>
        public static string txtSubmitLocalData {
            get {
                return ResourceManager.GetString("txtSubmitLocalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odborník na zpracování přihlášení.
        /// </summary>
        public static string txtSubmittedDataProcessor {
            get {
                return ResourceManager.GetString("txtSubmittedDataProcessor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Součet.
        /// </summary>
        public static string txtSuma {
            get {
                return ResourceManager.GetString("txtSuma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dodavatel.
        /// </summary>
        public static string txtSupplier {
            get {
                return ResourceManager.GetString("txtSupplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Probíhá proces online přihlášení.
        ///.
        /// </summary>
        public static string txtSyncLogin {
            get {
                return ResourceManager.GetString("txtSyncLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Probíhá proces online odhlášení.
        ///.
        /// </summary>
        public static string txtSyncLogout {
            get {
                return ResourceManager.GetString("txtSyncLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Cílová skupina.
        /// </summary>
        public static string txtTargetGroup {
            get {
                return ResourceManager.GetString("txtTargetGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Úkoly.
        /// </summary>
        public static string txtTasks {
            get {
                return ResourceManager.GetString("txtTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Data profilu nesou příliš mnoho a nepodmíněných informací (max. 100).
        /// </summary>
        public static string txtTooManyProfileConditions {
            get {
                return ResourceManager.GetString("txtTooManyProfileConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Používáte příliš mnoho pokusů o přihlášení k použití synchronizace.
        /// </summary>
        public static string txtTooMuchLoginAttempts {
            get {
                return ResourceManager.GetString("txtTooMuchLoginAttempts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Celkem.
        /// </summary>
        public static string txtTotal {
            get {
                return ResourceManager.GetString("txtTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Autor/ka cestovního deníku.
        /// </summary>
        public static string txtTrackingDiaryCreator {
            get {
                return ResourceManager.GetString("txtTrackingDiaryCreator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Sledovací systém.
        /// </summary>
        public static string txtTrackingSystem {
            get {
                return ResourceManager.GetString("txtTrackingSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný ID transakcí nesmí být prázdné.
        /// </summary>
        public static string txtTransactionIDcannotBeEmpty {
            get {
                return ResourceManager.GetString("txtTransactionIDcannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Datum převodu.
        /// </summary>
        public static string txtTransferDate {
            get {
                return ResourceManager.GetString("txtTransferDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převést slevový kupón.
        /// </summary>
        public static string txtTransferOrderDiscountsList {
            get {
                return ResourceManager.GetString("txtTransferOrderDiscountsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převést z objednávky celkem.
        /// </summary>
        public static string txtTransferOrderInTotalOf {
            get {
                return ResourceManager.GetString("txtTransferOrderInTotalOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převod objednávky.
        /// </summary>
        public static string txtTransferOrderList {
            get {
                return ResourceManager.GetString("txtTransferOrderList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převést objednávku prezenty.
        /// </summary>
        public static string txtTransferOrderPresentsList {
            get {
                return ResourceManager.GetString("txtTransferOrderPresentsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převést zakázku produkty.
        /// </summary>
        public static string txtTransferOrderProductsList {
            get {
                return ResourceManager.GetString("txtTransferOrderProductsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Typ.
        /// </summary>
        public static string txtType {
            get {
                return ResourceManager.GetString("txtType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Update aktualizace.
        /// </summary>
        public static string txtUpdateCache {
            get {
                return ResourceManager.GetString("txtUpdateCache", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nahrát log událostí aplikací.
        /// </summary>
        public static string txtUploadEventLog {
            get {
                return ResourceManager.GetString("txtUploadEventLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Uživatelská skupina.
        /// </summary>
        public static string txtUserGroup {
            get {
                return ResourceManager.GetString("txtUserGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Typ uživatele.
        /// </summary>
        public static string txtUserType {
            get {
                return ResourceManager.GetString("txtUserType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný DPH.
        /// </summary>
        public static string txtVAT {
            get {
                return ResourceManager.GetString("txtVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný DPH č.
        /// </summary>
        public static string txtVATIN {
            get {
                return ResourceManager.GetString("txtVATIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Použít internetové připojení k odeslání doručenek vyžadujících ručně zadaná přihlášení.
        /// </summary>
        public static string txtVerifyConnection {
            get {
                return ResourceManager.GetString("txtVerifyConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zobrazit.
        /// </summary>
        public static string txtView {
            get {
                return ResourceManager.GetString("txtView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Navštívil(a).
        /// </summary>
        public static string txtVisited {
            get {
                return ResourceManager.GetString("txtVisited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Týdny 
        ///.
        /// </summary>
        public static string txtWeeksNull {
            get {
                return ResourceManager.GetString("txtWeeksNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Převody ze skladu.
        /// </summary>
        public static string txtWHTransferList {
            get {
                return ResourceManager.GetString("txtWHTransferList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Chcete-li tuto činnost provést, uvolněte aktivitu v seznamu přenosu. Pokud již aktivitu nepotřebujete, doporučujeme ji také odstranit ze složky produktu, ve které je aktuálně zobrazena.
        ///.
        /// </summary>
        public static string txtWHTransferListNo {
            get {
                return ResourceManager.GetString("txtWHTransferListNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Na aktivitu.
        /// </summary>
        public static string txtWHTransferListOnActivity {
            get {
                return ResourceManager.GetString("txtWHTransferListOnActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Rok.
        /// </summary>
        public static string txtYear {
            get {
                return ResourceManager.GetString("txtYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Žádné úkoly nedokončeny: Úspěšné.
        /// </summary>
        public static string txtZeroTasksCompletedSuccessfully {
            get {
                return ResourceManager.GetString("txtZeroTasksCompletedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlášení o změně nákladového střediska.
        /// </summary>
        public static string Type_COSTCENTERUPDREQ {
            get {
                return ResourceManager.GetString("Type_COSTCENTERUPDREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlášení o změně institutea.
        /// </summary>
        public static string Type_INSTUPDREQ {
            get {
                return ResourceManager.GetString("Type_INSTUPDREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nový osobně, novou instituci.
        /// </summary>
        public static string Type_NEWPERSNEWINSTUPDREQ {
            get {
                return ResourceManager.GetString("Type_NEWPERSNEWINSTUPDREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlášení o změně osobních údajů.
        /// </summary>
        public static string Type_PERSONUPDREQ {
            get {
                return ResourceManager.GetString("Type_PERSONUPDREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlášení o změně uživatele.
        /// </summary>
        public static string Type_USERUPDREQ {
            get {
                return ResourceManager.GetString("Type_USERUPDREQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Stažení dat.
        /// </summary>
        public static string typeDataDownload {
            get {
                return ResourceManager.GetString("typeDataDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Extrakce dat.
        /// </summary>
        public static string typeDataExtract {
            get {
                return ResourceManager.GetString("typeDataExtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Dat úložiště.
        /// </summary>
        public static string typeDataSave {
            get {
                return ResourceManager.GetString("typeDataSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Uploading dat.
        /// </summary>
        public static string typeDataUpload {
            get {
                return ResourceManager.GetString("typeDataUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Souboru download.
        /// </summary>
        public static string typeFileDownload {
            get {
                return ResourceManager.GetString("typeFileDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jiný.
        /// </summary>
        public static string typeOther {
            get {
                return ResourceManager.GetString("typeOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &amp;Sloupce.
        /// </summary>
        public static string UFT_Columns_Label {
            get {
                return ResourceManager.GetString("UFT_Columns_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Kraj.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion1 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá zlokalizovaný řetězec podobný Sídlo adresa.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion10 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá zlokalizovaný řetězec podobný Město.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion2 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný PSČ.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion3 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Společnost.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion4 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Org. jednotka.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion5 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Org. stupeň.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion6 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Č.osoby.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion7 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Titul př.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion8 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Titul za.
        /// </summary>
        public static string ultraGridDoubleVisit_cRegion9 {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRegion9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Název zástupce.
        /// </summary>
        public static string ultraGridDoubleVisit_cRep {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Návštěvy.
        /// </summary>
        public static string ultraGridDoubleVisit_cVisitCount {
            get {
                return ResourceManager.GetString("ultraGridDoubleVisit_cVisitCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Produkty.
        /// </summary>
        public static string ultraGroupBoxMain {
            get {
                return ResourceManager.GetString("ultraGroupBoxMain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nepodařilo se zjistit stav objednávky s přímou vazbou online.
        /// </summary>
        public static string UnableToCheckOrderStatusOnline {
            get {
                return ResourceManager.GetString("UnableToCheckOrderStatusOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neznámý typ buňky.
        /// </summary>
        public static string UnknownCellType {
            get {
                return ResourceManager.GetString("UnknownCellType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Jsou provedeny změny k uložení, data v posledním zaslaném formuláři mohou být zastaralé.
        ///Chcete přesto pokračovat?.
        /// </summary>
        public static string UP_askBeforeRefresh {
            get {
                return ResourceManager.GetString("UP_askBeforeRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zvolte prosím soubor.
        /// </summary>
        public static string UP_BinData_PickFile {
            get {
                return ResourceManager.GetString("UP_BinData_PickFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Příloha k cílovému rozhovoru.
        /// </summary>
        public static string UP_CallReportAttachment {
            get {
                return ResourceManager.GetString("UP_CallReportAttachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemůžu smazat soubor z některého z následujících důvodů: nemáte potřebná oprávnění, soubor je otevřen v jiné aplikaci, problémy na straně serveru.
        ///Kontaktujte, prosím, IT oddělení v případě problémů..
        /// </summary>
        public static string UP_cantDeleteFile {
            get {
                return ResourceManager.GetString("UP_cantDeleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nepodařilo se stáhnout soubor. Prosím, potvrďte, že soubor existuje a je dostupný..
        /// </summary>
        public static string UP_cantDownloadile {
            get {
                return ResourceManager.GetString("UP_cantDownloadile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přes Váš Internet prohlížeč nemůžu otevřít soubor z některého z následujících důvodů: nemáte potřebná oprávnění, soubor je otevřen v jiné aplikaci, problémy na straně serveru.
        ///Prosím ověřte, zda máte nainstalovanou příslušnou aplikaci pro otevření souboru nebo se obraťte na Vaši podporu.
        ///Pokud je soubor např. Word a máte Prohlížeč (Internet Explorer), je možné stáhnout Microsoft Word Viewer (bezplatný prohlížeč pro Microsoft Word), který umožňuje otevřít soubory s formátem Microsoft Word pro Windows.
        ///Kontaktujte, prosím, IT oddělení v případě problémů..
        /// </summary>
        public static string UP_cantOpenFile {
            get {
                return ResourceManager.GetString("UP_cantOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nemohu uložit soubor z některého z následujících důvodů: nemáte potřebná oprávnění, soubor je otevřen v jiné aplikaci, problémy na straně serveru.
        ///Kontaktujte, prosím, IT oddělení v případě problémů..
        /// </summary>
        public static string UP_cantSaveFile {
            get {
                return ResourceManager.GetString("UP_cantSaveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Chcete nyní otevřít uložený soubor?.
        /// </summary>
        public static string UP_openSavedFile {
            get {
                return ResourceManager.GetString("UP_openSavedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Tisková šablona.
        /// </summary>
        public static string UP_PrintTemplate {
            get {
                return ResourceManager.GetString("UP_PrintTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Uložené: {0}.
        /// </summary>
        public static string UP_savedValues {
            get {
                return ResourceManager.GetString("UP_savedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Vyberte soubor...
        /// </summary>
        public static string UP_selectFile {
            get {
                return ResourceManager.GetString("UP_selectFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nastavit na.
        /// </summary>
        public static string UP_setTo {
            get {
                return ResourceManager.GetString("UP_setTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Neznámý typ.
        /// </summary>
        public static string UP_unknownType {
            get {
                return ResourceManager.GetString("UP_unknownType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zobrazit aktuální soubor.
        /// </summary>
        public static string UP_ViewFile {
            get {
                return ResourceManager.GetString("UP_ViewFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Získat aktualizace.
        /// </summary>
        public static string UpdateLayoutButtonText {
            get {
                return ResourceManager.GetString("UpdateLayoutButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Zprávy ke schválení od zástupců.
        /// </summary>
        public static string UpdateRequests_frmCaption {
            get {
                return ResourceManager.GetString("UpdateRequests_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Schválit.
        /// </summary>
        public static string UR_ACCEPT_LBL {
            get {
                return ResourceManager.GetString("UR_ACCEPT_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Hlášení o aktualizaci.
        /// </summary>
        public static string UR_ActivityUpdateRequests {
            get {
                return ResourceManager.GetString("UR_ActivityUpdateRequests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrdit instituci smazat tuto instituci z databáze.
        /// </summary>
        public static string UR_DeleteInstitution {
            get {
                return ResourceManager.GetString("UR_DeleteInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam nemocnic s pracovišti, které nejsou přiřazeni k žádné osobě tak tato nemocnic a pracoviště budou smazány. Vyberte pouze instituce, které nemají obchodní důvod k tomu aby byly nainstalovány. Nemocnice bude vymazána whitepage, pokud vyberete cílové rozhovory neexistují proti tomu Jaký druh tohoto postupu. To nelze vrátit zpět, tak se ujistěte, že už nebudete potřebovat žádný návrat ..
        /// </summary>
        public static string UR_DeleteInstitution_ToolTip {
            get {
                return ResourceManager.GetString("UR_DeleteInstitution_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrďte smazat osobu.
        /// </summary>
        public static string UR_DeletePerson {
            get {
                return ResourceManager.GetString("UR_DeletePerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam osob, aby ty, kteří nemají žádný obchodní důvod k tomu, má byl nainstalován spolu s ním pracoviště budou smazány. Tato akce může být prováděna pouze pro ty, vyberte pouze osoby, které nemají obchodní důvod pro instalaci. Osoba je v těle pohovory centralizované whitepages a druh tohoto postupu nelze vrátit zpět, takže se ujistěte, že nebude ani nevratný proces potřeby ..
        /// </summary>
        public static string UR_DeletePerson_ToolTip {
            get {
                return ResourceManager.GetString("UR_DeletePerson_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrdit deleteworkplace toto pracoviště.
        /// </summary>
        public static string UR_DeleteWorkplace {
            get {
                return ResourceManager.GetString("UR_DeleteWorkplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam pracovišť, která budou smazána. Bude mít smysl pouze k osobám, které se se smrtí neeadquarter vzít jiné pracoviště pouze tehdy, pokud vyberete cílové rozhovory neexistují proti tomu Jaký druh tohoto postupu. Tato akce může být prováděna pouze pro ty, vyberte pouze osoby, které nemají obchodní důvod pro instalaci. Osoba je v těle pohovory centralizované whitepages a druh tohoto postupu nelze vrátit zpět, takže se ujistěte, že nebude ani nevratný proces potřeby ..
        /// </summary>
        public static string UR_DeleteWorkplace_ToolTip {
            get {
                return ResourceManager.GetString("UR_DeleteWorkplace_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Transport.
        /// </summary>
        public static string UR_LBL {
            get {
                return ResourceManager.GetString("UR_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Upravit parametry potvrzení této zprávy.
        /// </summary>
        public static string UR_ModifyInstitutionParametres {
            get {
                return ResourceManager.GetString("UR_ModifyInstitutionParametres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam nemocnic, v nichž při bližším přezkoumání institucí vyberte parametry musejí být nastaveny. Parametry jsou stejné jako v TXT úpravách modulu..
        /// </summary>
        public static string UR_ModifyInstitutionParametres_ToolTip {
            get {
                return ResourceManager.GetString("UR_ModifyInstitutionParametres_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrdit instituci non-URG parametry musí být změněny.
        /// </summary>
        public static string UR_ModifyInstitutionUnit {
            get {
                return ResourceManager.GetString("UR_ModifyInstitutionUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam nemocnic, v nichž při bližším přezkoumání institucí vyberte parametry musejí být nastaveny. Parametry jsou stejné jako v TXT, kromě parametrů URG úpravy modulu..
        /// </summary>
        public static string UR_ModifyInstitutionUnit_ToolTip {
            get {
                return ResourceManager.GetString("UR_ModifyInstitutionUnit_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrdit cílové rozhovory, aby více informací osobě.
        /// </summary>
        public static string UR_ModifyPerson {
            get {
                return ResourceManager.GetString("UR_ModifyPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam osob, v níž osobě své podrobnosti k dispozici, že probíhá proces zopakoval postup při vznášení ten v čele pohovory centralizované whitepages bude naplněn..
        /// </summary>
        public static string UR_ModifyPerson_ToolTip {
            get {
                return ResourceManager.GetString("UR_ModifyPerson_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Upravit osobu zaškrtnutím pracovišti.
        /// </summary>
        public static string UR_ModifyPersonAddWorkplace {
            get {
                return ResourceManager.GetString("UR_ModifyPersonAddWorkplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam osob, které se zdrželi pracoviště, ale nemají žádný obchodní důvod pro to, jak jsou nyní zastoupeny a mají zatrhnout pracoviště..
        /// </summary>
        public static string UR_ModifyPersonAddWorkplace_ToolTip {
            get {
                return ResourceManager.GetString("UR_ModifyPersonAddWorkplace_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Potvrdit osobu, pokud nechcete aktualizovat parametr.
        /// </summary>
        public static string UR_ModifyPersonParametres {
            get {
                return ResourceManager.GetString("UR_ModifyPersonParametres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam osobností, v nichž osobnost musí aktualizovat své parametry..
        /// </summary>
        public static string UR_ModifyPersonParametres_ToolTip {
            get {
                return ResourceManager.GetString("UR_ModifyPersonParametres_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný &lt;Potřebuje více informací&gt;.
        /// </summary>
        public static string UR_NeedMoreInfoNotification {
            get {
                return ResourceManager.GetString("UR_NeedMoreInfoNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Nový.
        /// </summary>
        public static string UR_NEW_LBL {
            get {
                return ResourceManager.GetString("UR_NEW_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat instituci do ústavu nemocnice.
        /// </summary>
        public static string UR_NewInstitution {
            get {
                return ResourceManager.GetString("UR_NewInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam nemocnic, které by se měly přidat do nemocniční whitepages jako nového institucí. Upozorňujeme, že je důležité toto pouze pro ty nemocnice ochrannou známkou, a to nejen pracoviště, které vidí pouze ti, kteří prošli instalace. Je také důležité, aby se parametry v pořádku, protože v opačném případě může ukaž nemocnici A, i když nebyl udělán parametru na A a objeví se jako B. Exkluzivní USG informace nebudou předávány pro jednu z kteří nejsou uvedeny jako URG , od ostatních se nedá nemocnice, uvidí nemocnici...
        /// </summary>
        public static string UR_NewInstitution_ToolTip {
            get {
                return ResourceManager.GetString("UR_NewInstitution_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat pracovišti všech nemocnic.
        /// </summary>
        public static string UR_NewInstitutionUnit {
            get {
                return ResourceManager.GetString("UR_NewInstitutionUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam nemocnic, pouze jednotku, které by měly být přidány do Ústavu nemocničního kolistvo..
        /// </summary>
        public static string UR_NewInstitutionUnit_ToolTip {
            get {
                return ResourceManager.GetString("UR_NewInstitutionUnit_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat osobě do pracoviště v nemocnici whitepage.
        /// </summary>
        public static string UR_NewPerson {
            get {
                return ResourceManager.GetString("UR_NewPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný List osob, které by měly být přidány v těle pohovory centralizované whitepages. Upozorňujeme, že je důležité toto pouze pro ty, kteří sledovali školení a nikoliv pro ty, kteří ho nemají a pro ně musí čekat na pozvánku na školení, jinak nebudou mít tělo jasné. Není exkluzivní postup toto, bez ohledu na tom, kdo to je, i když to není druh postupu urgentní, bude i přesto oznámil jako přednost, protože Video pouze musí potvrdit, a bude automaticky přidána do služeb tela whitepages aktualizována pro všechny, dokonce i v lige start lze, to samé nemocnic. Ujistěte se, že workplace...
        /// </summary>
        public static string UR_NewPerson_ToolTip {
            get {
                return ResourceManager.GetString("UR_NewPerson_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat pracoviště do osoby a instituce.
        /// </summary>
        public static string UR_NewPersonNewInstitution {
            get {
                return ResourceManager.GetString("UR_NewPersonNewInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Uveďte osobě, nemocnice a pracoviště by měla být přidána..
        /// </summary>
        public static string UR_NewPersonNewInstitution_ToolTip {
            get {
                return ResourceManager.GetString("UR_NewPersonNewInstitution_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat pracoviště do osoby v instituci.
        /// </summary>
        public static string UR_NewWorkplace {
            get {
                return ResourceManager.GetString("UR_NewWorkplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Seznam osob, pracoviště, które by měly být přidány do již existující nemocnice whitepage, pracoviště vůči osobám, bez vlivu na aktuálního pracoviště nebo jakékoliv jiné změny..
        /// </summary>
        public static string UR_NewWorkplace_ToolTip {
            get {
                return ResourceManager.GetString("UR_NewWorkplace_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Odmítnout.
        /// </summary>
        public static string UR_REJECT_LBL {
            get {
                return ResourceManager.GetString("UR_REJECT_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá lokalizovaný řetězec podobný Přidat zprávu, pokud se více než jedna instituce popisuje ve stejné město.
        /// </summary>
        public static string UR_ReportDuplicityInstitution {
            get {
                return ResourceManager.GetString("UR_ReportDuplicityInstitution", resourceCulture);
            }
        }
    }
}
