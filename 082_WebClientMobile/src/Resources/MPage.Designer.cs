namespace Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class MPage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MPage() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.MPage", global::System.Reflection.Assembly.Load("WebClient.Mobile.Common"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string all_pgps {
            get {
                return ResourceManager.GetString("all_pgps", resourceCulture);
            }
        }
        
        internal static string pgactdash_header {
            get {
                return ResourceManager.GetString("pgactdash_header", resourceCulture);
            }
        }
        
        internal static string pgadd_date {
            get {
                return ResourceManager.GetString("pgadd_date", resourceCulture);
            }
        }
        
        internal static string pgadd_datf {
            get {
                return ResourceManager.GetString("pgadd_datf", resourceCulture);
            }
        }
        
        internal static string pgadd_datt {
            get {
                return ResourceManager.GetString("pgadd_datt", resourceCulture);
            }
        }
        
        internal static string pgadd_from {
            get {
                return ResourceManager.GetString("pgadd_from", resourceCulture);
            }
        }
        
        internal static string pgadd_time {
            get {
                return ResourceManager.GetString("pgadd_time", resourceCulture);
            }
        }
        
        internal static string pgadd_to {
            get {
                return ResourceManager.GetString("pgadd_to", resourceCulture);
            }
        }
        
        internal static string pgadp_acttype {
            get {
                return ResourceManager.GetString("pgadp_acttype", resourceCulture);
            }
        }
        
        internal static string pgadp_author {
            get {
                return ResourceManager.GetString("pgadp_author", resourceCulture);
            }
        }
        
        internal static string pgadp_cr {
            get {
                return ResourceManager.GetString("pgadp_cr", resourceCulture);
            }
        }
        
        internal static string pgadp_customer {
            get {
                return ResourceManager.GetString("pgadp_customer", resourceCulture);
            }
        }
        
        internal static string pgadp_date {
            get {
                return ResourceManager.GetString("pgadp_date", resourceCulture);
            }
        }
        
        internal static string pgadp_header {
            get {
                return ResourceManager.GetString("pgadp_header", resourceCulture);
            }
        }
        
        internal static string pgadp_note {
            get {
                return ResourceManager.GetString("pgadp_note", resourceCulture);
            }
        }
        
        internal static string pgadp_order {
            get {
                return ResourceManager.GetString("pgadp_order", resourceCulture);
            }
        }
        
        internal static string pgadp_percentlabel {
            get {
                return ResourceManager.GetString("pgadp_percentlabel", resourceCulture);
            }
        }
        
        internal static string pgadp_rep {
            get {
                return ResourceManager.GetString("pgadp_rep", resourceCulture);
            }
        }
        
        internal static string pgadp_trn {
            get {
                return ResourceManager.GetString("pgadp_trn", resourceCulture);
            }
        }
        
        internal static string pgad_acttype {
            get {
                return ResourceManager.GetString("pgad_acttype", resourceCulture);
            }
        }
        
        internal static string pgad_attachments {
            get {
                return ResourceManager.GetString("pgad_attachments", resourceCulture);
            }
        }
        
        internal static string pgad_author {
            get {
                return ResourceManager.GetString("pgad_author", resourceCulture);
            }
        }
        
        internal static string pgad_confirm_DeleteA {
            get {
                return ResourceManager.GetString("pgad_confirm_DeleteA", resourceCulture);
            }
        }
        
        internal static string pgad_cr {
            get {
                return ResourceManager.GetString("pgad_cr", resourceCulture);
            }
        }
        
        internal static string pgad_cstmrtype {
            get {
                return ResourceManager.GetString("pgad_cstmrtype", resourceCulture);
            }
        }
        
        internal static string pgad_customer {
            get {
                return ResourceManager.GetString("pgad_customer", resourceCulture);
            }
        }
        
        internal static string pgad_date {
            get {
                return ResourceManager.GetString("pgad_date", resourceCulture);
            }
        }
        
        internal static string pgad_detail {
            get {
                return ResourceManager.GetString("pgad_detail", resourceCulture);
            }
        }
        
        internal static string pgad_header {
            get {
                return ResourceManager.GetString("pgad_header", resourceCulture);
            }
        }
        
        internal static string pgad_note {
            get {
                return ResourceManager.GetString("pgad_note", resourceCulture);
            }
        }
        
        internal static string pgad_order {
            get {
                return ResourceManager.GetString("pgad_order", resourceCulture);
            }
        }
        
        internal static string pgad_percentlabel {
            get {
                return ResourceManager.GetString("pgad_percentlabel", resourceCulture);
            }
        }
        
        internal static string pgad_rep {
            get {
                return ResourceManager.GetString("pgad_rep", resourceCulture);
            }
        }
        
        internal static string pgad_save {
            get {
                return ResourceManager.GetString("pgad_save", resourceCulture);
            }
        }
        
        internal static string pgad_subjinst {
            get {
                return ResourceManager.GetString("pgad_subjinst", resourceCulture);
            }
        }
        
        internal static string pgad_subjpers {
            get {
                return ResourceManager.GetString("pgad_subjpers", resourceCulture);
            }
        }
        
        internal static string pgad_warehouse {
            get {
                return ResourceManager.GetString("pgad_warehouse", resourceCulture);
            }
        }
        
        internal static string pgal_all {
            get {
                return ResourceManager.GetString("pgal_all", resourceCulture);
            }
        }
        
        internal static string pgal_date {
            get {
                return ResourceManager.GetString("pgal_date", resourceCulture);
            }
        }
        
        internal static string pgal_header {
            get {
                return ResourceManager.GetString("pgal_header", resourceCulture);
            }
        }
        
        internal static string pgal_month {
            get {
                return ResourceManager.GetString("pgal_month", resourceCulture);
            }
        }
        
        internal static string pgal_my {
            get {
                return ResourceManager.GetString("pgal_my", resourceCulture);
            }
        }
        
        internal static string pgal_name {
            get {
                return ResourceManager.GetString("pgal_name", resourceCulture);
            }
        }
        
        internal static string pgal_new {
            get {
                return ResourceManager.GetString("pgal_new", resourceCulture);
            }
        }
        
        internal static string pgal_search {
            get {
                return ResourceManager.GetString("pgal_search", resourceCulture);
            }
        }
        
        internal static string pgamon_header {
            get {
                return ResourceManager.GetString("pgamon_header", resourceCulture);
            }
        }
        
        internal static string pgamon_name {
            get {
                return ResourceManager.GetString("pgamon_name", resourceCulture);
            }
        }
        
        internal static string pgamon_new {
            get {
                return ResourceManager.GetString("pgamon_new", resourceCulture);
            }
        }
        
        internal static string pgamon_week {
            get {
                return ResourceManager.GetString("pgamon_week", resourceCulture);
            }
        }
        
        internal static string pgaol_header {
            get {
                return ResourceManager.GetString("pgaol_header", resourceCulture);
            }
        }
        
        internal static string pgarec_all {
            get {
                return ResourceManager.GetString("pgarec_all", resourceCulture);
            }
        }
        
        internal static string pgarec_header {
            get {
                return ResourceManager.GetString("pgarec_header", resourceCulture);
            }
        }
        
        internal static string pgarec_my {
            get {
                return ResourceManager.GetString("pgarec_my", resourceCulture);
            }
        }
        
        internal static string pgbpbe_actualunits {
            get {
                return ResourceManager.GetString("pgbpbe_actualunits", resourceCulture);
            }
        }
        
        internal static string pgbpbe_agreementunits {
            get {
                return ResourceManager.GetString("pgbpbe_agreementunits", resourceCulture);
            }
        }
        
        internal static string pgbpbe_brand {
            get {
                return ResourceManager.GetString("pgbpbe_brand", resourceCulture);
            }
        }
        
        internal static string pgbpbe_header {
            get {
                return ResourceManager.GetString("pgbpbe_header", resourceCulture);
            }
        }
        
        internal static string pgbpbe_period {
            get {
                return ResourceManager.GetString("pgbpbe_period", resourceCulture);
            }
        }
        
        internal static string pgbpbe_target {
            get {
                return ResourceManager.GetString("pgbpbe_target", resourceCulture);
            }
        }
        
        internal static string pgbpbi_actual {
            get {
                return ResourceManager.GetString("pgbpbi_actual", resourceCulture);
            }
        }
        
        internal static string pgbpbi_actualbonus {
            get {
                return ResourceManager.GetString("pgbpbi_actualbonus", resourceCulture);
            }
        }
        
        internal static string pgbpbi_actualbonusperc {
            get {
                return ResourceManager.GetString("pgbpbi_actualbonusperc", resourceCulture);
            }
        }
        
        internal static string pgbpbi_actualunits {
            get {
                return ResourceManager.GetString("pgbpbi_actualunits", resourceCulture);
            }
        }
        
        internal static string pgbpbi_agreement {
            get {
                return ResourceManager.GetString("pgbpbi_agreement", resourceCulture);
            }
        }
        
        internal static string pgbpbi_agreementbonus {
            get {
                return ResourceManager.GetString("pgbpbi_agreementbonus", resourceCulture);
            }
        }
        
        internal static string pgbpbi_agreementbonusperc {
            get {
                return ResourceManager.GetString("pgbpbi_agreementbonusperc", resourceCulture);
            }
        }
        
        internal static string pgbpbi_agreementunits {
            get {
                return ResourceManager.GetString("pgbpbi_agreementunits", resourceCulture);
            }
        }
        
        internal static string pgbpbi_brand {
            get {
                return ResourceManager.GetString("pgbpbi_brand", resourceCulture);
            }
        }
        
        internal static string pgbpbi_brandattachments {
            get {
                return ResourceManager.GetString("pgbpbi_brandattachments", resourceCulture);
            }
        }
        
        internal static string pgbpbi_header {
            get {
                return ResourceManager.GetString("pgbpbi_header", resourceCulture);
            }
        }
        
        internal static string pgbpbi_percent {
            get {
                return ResourceManager.GetString("pgbpbi_percent", resourceCulture);
            }
        }
        
        internal static string pgbpbi_period {
            get {
                return ResourceManager.GetString("pgbpbi_period", resourceCulture);
            }
        }
        
        internal static string pgbpbi_previousbonus {
            get {
                return ResourceManager.GetString("pgbpbi_previousbonus", resourceCulture);
            }
        }
        
        internal static string pgbpbi_product {
            get {
                return ResourceManager.GetString("pgbpbi_product", resourceCulture);
            }
        }
        
        internal static string pgbpbi_target {
            get {
                return ResourceManager.GetString("pgbpbi_target", resourceCulture);
            }
        }
        
        internal static string pgbpbi_total {
            get {
                return ResourceManager.GetString("pgbpbi_total", resourceCulture);
            }
        }
        
        internal static string pgbpbi_units {
            get {
                return ResourceManager.GetString("pgbpbi_units", resourceCulture);
            }
        }
        
        internal static string pgbpci_actualbonus {
            get {
                return ResourceManager.GetString("pgbpci_actualbonus", resourceCulture);
            }
        }
        
        internal static string pgbpci_agreementbonus {
            get {
                return ResourceManager.GetString("pgbpci_agreementbonus", resourceCulture);
            }
        }
        
        internal static string pgbpci_brand {
            get {
                return ResourceManager.GetString("pgbpci_brand", resourceCulture);
            }
        }
        
        internal static string pgbpci_createcontract {
            get {
                return ResourceManager.GetString("pgbpci_createcontract", resourceCulture);
            }
        }
        
        internal static string pgbpci_header {
            get {
                return ResourceManager.GetString("pgbpci_header", resourceCulture);
            }
        }
        
        internal static string pgbpci_period {
            get {
                return ResourceManager.GetString("pgbpci_period", resourceCulture);
            }
        }
        
        internal static string pgbpci_total {
            get {
                return ResourceManager.GetString("pgbpci_total", resourceCulture);
            }
        }
        
        internal static string pgcd_bpclientinfo {
            get {
                return ResourceManager.GetString("pgcd_bpclientinfo", resourceCulture);
            }
        }
        
        internal static string pgcd_catchpharm {
            get {
                return ResourceManager.GetString("pgcd_catchpharm", resourceCulture);
            }
        }
        
        internal static string pgcd_header {
            get {
                return ResourceManager.GetString("pgcd_header", resourceCulture);
            }
        }
        
        internal static string pgcd_ico {
            get {
                return ResourceManager.GetString("pgcd_ico", resourceCulture);
            }
        }
        
        internal static string pgch_from {
            get {
                return ResourceManager.GetString("pgch_from", resourceCulture);
            }
        }
        
        internal static string pgch_header {
            get {
                return ResourceManager.GetString("pgch_header", resourceCulture);
            }
        }
        
        internal static string pgch_save {
            get {
                return ResourceManager.GetString("pgch_save", resourceCulture);
            }
        }
        
        internal static string pgch_to {
            get {
                return ResourceManager.GetString("pgch_to", resourceCulture);
            }
        }
        
        internal static string pgcl_header {
            get {
                return ResourceManager.GetString("pgcl_header", resourceCulture);
            }
        }
        
        internal static string pgcl_wplist {
            get {
                return ResourceManager.GetString("pgcl_wplist", resourceCulture);
            }
        }
        
        internal static string pgcm_mapheader {
            get {
                return ResourceManager.GetString("pgcm_mapheader", resourceCulture);
            }
        }
        
        internal static string pgcpl_header {
            get {
                return ResourceManager.GetString("pgcpl_header", resourceCulture);
            }
        }
        
        internal static string pgcrd_cr {
            get {
                return ResourceManager.GetString("pgcrd_cr", resourceCulture);
            }
        }
        
        internal static string pgcrd_header {
            get {
                return ResourceManager.GetString("pgcrd_header", resourceCulture);
            }
        }
        
        internal static string pgcrd_planner {
            get {
                return ResourceManager.GetString("pgcrd_planner", resourceCulture);
            }
        }
        
        internal static string pgcr_availableansw {
            get {
                return ResourceManager.GetString("pgcr_availableansw", resourceCulture);
            }
        }
        
        internal static string pgcr_clmsummary {
            get {
                return ResourceManager.GetString("pgcr_clmsummary", resourceCulture);
            }
        }
        
        internal static string pgcr_discard {
            get {
                return ResourceManager.GetString("pgcr_discard", resourceCulture);
            }
        }
        
        internal static string pgcr_header {
            get {
                return ResourceManager.GetString("pgcr_header", resourceCulture);
            }
        }
        
        internal static string pgcr_listoa {
            get {
                return ResourceManager.GetString("pgcr_listoa", resourceCulture);
            }
        }
        
        internal static string pgcr_note {
            get {
                return ResourceManager.GetString("pgcr_note", resourceCulture);
            }
        }
        
        internal static string pgcr_runclm {
            get {
                return ResourceManager.GetString("pgcr_runclm", resourceCulture);
            }
        }
        
        internal static string pgcr_runpresentation {
            get {
                return ResourceManager.GetString("pgcr_runpresentation", resourceCulture);
            }
        }
        
        internal static string pgcr_submit {
            get {
                return ResourceManager.GetString("pgcr_submit", resourceCulture);
            }
        }
        
        internal static string pgedd_amount {
            get {
                return ResourceManager.GetString("pgedd_amount", resourceCulture);
            }
        }
        
        internal static string pgedd_cancel {
            get {
                return ResourceManager.GetString("pgedd_cancel", resourceCulture);
            }
        }
        
        internal static string pgedd_carid {
            get {
                return ResourceManager.GetString("pgedd_carid", resourceCulture);
            }
        }
        
        internal static string pgedd_cctype {
            get {
                return ResourceManager.GetString("pgedd_cctype", resourceCulture);
            }
        }
        
        internal static string pgedd_date {
            get {
                return ResourceManager.GetString("pgedd_date", resourceCulture);
            }
        }
        
        internal static string pgedd_delete {
            get {
                return ResourceManager.GetString("pgedd_delete", resourceCulture);
            }
        }
        
        internal static string pgedd_description {
            get {
                return ResourceManager.GetString("pgedd_description", resourceCulture);
            }
        }
        
        internal static string pgedd_duedate {
            get {
                return ResourceManager.GetString("pgedd_duedate", resourceCulture);
            }
        }
        
        internal static string pgedd_exp {
            get {
                return ResourceManager.GetString("pgedd_exp", resourceCulture);
            }
        }
        
        internal static string pgedd_geounit {
            get {
                return ResourceManager.GetString("pgedd_geounit", resourceCulture);
            }
        }
        
        internal static string pgedd_header {
            get {
                return ResourceManager.GetString("pgedd_header", resourceCulture);
            }
        }
        
        internal static string pgedd_inc {
            get {
                return ResourceManager.GetString("pgedd_inc", resourceCulture);
            }
        }
        
        internal static string pgedd_invoiceno {
            get {
                return ResourceManager.GetString("pgedd_invoiceno", resourceCulture);
            }
        }
        
        internal static string pgedd_ok {
            get {
                return ResourceManager.GetString("pgedd_ok", resourceCulture);
            }
        }
        
        internal static string pgedd_paidbyvisa {
            get {
                return ResourceManager.GetString("pgedd_paidbyvisa", resourceCulture);
            }
        }
        
        internal static string pgedd_pmnttype {
            get {
                return ResourceManager.GetString("pgedd_pmnttype", resourceCulture);
            }
        }
        
        internal static string pgedd_type {
            get {
                return ResourceManager.GetString("pgedd_type", resourceCulture);
            }
        }
        
        internal static string pgedd_volume {
            get {
                return ResourceManager.GetString("pgedd_volume", resourceCulture);
            }
        }
        
        internal static string pgedl_date {
            get {
                return ResourceManager.GetString("pgedl_date", resourceCulture);
            }
        }
        
        internal static string pgedl_header {
            get {
                return ResourceManager.GetString("pgedl_header", resourceCulture);
            }
        }
        
        internal static string pgedl_new {
            get {
                return ResourceManager.GetString("pgedl_new", resourceCulture);
            }
        }
        
        internal static string pgedl_period {
            get {
                return ResourceManager.GetString("pgedl_period", resourceCulture);
            }
        }
        
        internal static string pghome_dashboard {
            get {
                return ResourceManager.GetString("pghome_dashboard", resourceCulture);
            }
        }
        
        internal static string pghome_expensediary {
            get {
                return ResourceManager.GetString("pghome_expensediary", resourceCulture);
            }
        }
        
        internal static string pghome_mywork {
            get {
                return ResourceManager.GetString("pghome_mywork", resourceCulture);
            }
        }
        
        internal static string pghome_name {
            get {
                return ResourceManager.GetString("pghome_name", resourceCulture);
            }
        }
        
        internal static string pghome_orders {
            get {
                return ResourceManager.GetString("pghome_orders", resourceCulture);
            }
        }
        
        internal static string pghome_planner {
            get {
                return ResourceManager.GetString("pghome_planner", resourceCulture);
            }
        }
        
        internal static string pghome_search {
            get {
                return ResourceManager.GetString("pghome_search", resourceCulture);
            }
        }
        
        internal static string pghome_updaterequest {
            get {
                return ResourceManager.GetString("pghome_updaterequest", resourceCulture);
            }
        }
        
        internal static string pghome_warehouse {
            get {
                return ResourceManager.GetString("pghome_warehouse", resourceCulture);
            }
        }
        
        internal static string pghome_welcome {
            get {
                return ResourceManager.GetString("pghome_welcome", resourceCulture);
            }
        }
        
        internal static string pgicl_header {
            get {
                return ResourceManager.GetString("pgicl_header", resourceCulture);
            }
        }
        
        internal static string pgid_act {
            get {
                return ResourceManager.GetString("pgid_act", resourceCulture);
            }
        }
        
        internal static string pgid_address {
            get {
                return ResourceManager.GetString("pgid_address", resourceCulture);
            }
        }
        
        internal static string pgid_call {
            get {
                return ResourceManager.GetString("pgid_call", resourceCulture);
            }
        }
        
        internal static string pgid_delete {
            get {
                return ResourceManager.GetString("pgid_delete", resourceCulture);
            }
        }
        
        internal static string pgid_header {
            get {
                return ResourceManager.GetString("pgid_header", resourceCulture);
            }
        }
        
        internal static string pgid_map {
            get {
                return ResourceManager.GetString("pgid_map", resourceCulture);
            }
        }
        
        internal static string pgid_nact {
            get {
                return ResourceManager.GetString("pgid_nact", resourceCulture);
            }
        }
        
        internal static string pgid_norder {
            get {
                return ResourceManager.GetString("pgid_norder", resourceCulture);
            }
        }
        
        internal static string pgid_notes {
            get {
                return ResourceManager.GetString("pgid_notes", resourceCulture);
            }
        }
        
        internal static string pgid_ntrn {
            get {
                return ResourceManager.GetString("pgid_ntrn", resourceCulture);
            }
        }
        
        internal static string pgid_orders {
            get {
                return ResourceManager.GetString("pgid_orders", resourceCulture);
            }
        }
        
        internal static string pgid_phone {
            get {
                return ResourceManager.GetString("pgid_phone", resourceCulture);
            }
        }
        
        internal static string pgid_profiles {
            get {
                return ResourceManager.GetString("pgid_profiles", resourceCulture);
            }
        }
        
        internal static string pgid_ract {
            get {
                return ResourceManager.GetString("pgid_ract", resourceCulture);
            }
        }
        
        internal static string pgid_tg {
            get {
                return ResourceManager.GetString("pgid_tg", resourceCulture);
            }
        }
        
        internal static string pgid_updt {
            get {
                return ResourceManager.GetString("pgid_updt", resourceCulture);
            }
        }
        
        internal static string pgie_ie {
            get {
                return ResourceManager.GetString("pgie_ie", resourceCulture);
            }
        }
        
        internal static string pgim_dir {
            get {
                return ResourceManager.GetString("pgim_dir", resourceCulture);
            }
        }
        
        internal static string pgim_from {
            get {
                return ResourceManager.GetString("pgim_from", resourceCulture);
            }
        }
        
        internal static string pgim_gdir {
            get {
                return ResourceManager.GetString("pgim_gdir", resourceCulture);
            }
        }
        
        internal static string pgim_header {
            get {
                return ResourceManager.GetString("pgim_header", resourceCulture);
            }
        }
        
        internal static string pgim_navigate {
            get {
                return ResourceManager.GetString("pgim_navigate", resourceCulture);
            }
        }
        
        internal static string pgim_through {
            get {
                return ResourceManager.GetString("pgim_through", resourceCulture);
            }
        }
        
        internal static string pgim_to {
            get {
                return ResourceManager.GetString("pgim_to", resourceCulture);
            }
        }
        
        internal static string pglogon_password {
            get {
                return ResourceManager.GetString("pglogon_password", resourceCulture);
            }
        }
        
        internal static string pglogon_user {
            get {
                return ResourceManager.GetString("pglogon_user", resourceCulture);
            }
        }
        
        internal static string pgmol_date {
            get {
                return ResourceManager.GetString("pgmol_date", resourceCulture);
            }
        }
        
        internal static string pgmol_header {
            get {
                return ResourceManager.GetString("pgmol_header", resourceCulture);
            }
        }
        
        internal static string pgmy_acount {
            get {
                return ResourceManager.GetString("pgmy_acount", resourceCulture);
            }
        }
        
        internal static string pgmy_activity {
            get {
                return ResourceManager.GetString("pgmy_activity", resourceCulture);
            }
        }
        
        internal static string pgmy_atype {
            get {
                return ResourceManager.GetString("pgmy_atype", resourceCulture);
            }
        }
        
        internal static string pgmy_cantclose {
            get {
                return ResourceManager.GetString("pgmy_cantclose", resourceCulture);
            }
        }
        
        internal static string pgmy_closeday {
            get {
                return ResourceManager.GetString("pgmy_closeday", resourceCulture);
            }
        }
        
        internal static string pgmy_date {
            get {
                return ResourceManager.GetString("pgmy_date", resourceCulture);
            }
        }
        
        internal static string pgmy_distributor {
            get {
                return ResourceManager.GetString("pgmy_distributor", resourceCulture);
            }
        }
        
        internal static string pgmy_header {
            get {
                return ResourceManager.GetString("pgmy_header", resourceCulture);
            }
        }
        
        internal static string pgmy_institution {
            get {
                return ResourceManager.GetString("pgmy_institution", resourceCulture);
            }
        }
        
        internal static string pgmy_new {
            get {
                return ResourceManager.GetString("pgmy_new", resourceCulture);
            }
        }
        
        internal static string pgmy_newact {
            get {
                return ResourceManager.GetString("pgmy_newact", resourceCulture);
            }
        }
        
        internal static string pgmy_newto {
            get {
                return ResourceManager.GetString("pgmy_newto", resourceCulture);
            }
        }
        
        internal static string pgmy_newtrn {
            get {
                return ResourceManager.GetString("pgmy_newtrn", resourceCulture);
            }
        }
        
        internal static string pgmy_ocount {
            get {
                return ResourceManager.GetString("pgmy_ocount", resourceCulture);
            }
        }
        
        internal static string pgmy_ocustomer {
            get {
                return ResourceManager.GetString("pgmy_ocustomer", resourceCulture);
            }
        }
        
        internal static string pgmy_offline {
            get {
                return ResourceManager.GetString("pgmy_offline", resourceCulture);
            }
        }
        
        internal static string pgmy_online {
            get {
                return ResourceManager.GetString("pgmy_online", resourceCulture);
            }
        }
        
        internal static string pgmy_openitems {
            get {
                return ResourceManager.GetString("pgmy_openitems", resourceCulture);
            }
        }
        
        internal static string pgmy_order {
            get {
                return ResourceManager.GetString("pgmy_order", resourceCulture);
            }
        }
        
        internal static string pgmy_osyncitems {
            get {
                return ResourceManager.GetString("pgmy_osyncitems", resourceCulture);
            }
        }
        
        internal static string pgmy_other {
            get {
                return ResourceManager.GetString("pgmy_other", resourceCulture);
            }
        }
        
        internal static string pgmy_owner {
            get {
                return ResourceManager.GetString("pgmy_owner", resourceCulture);
            }
        }
        
        internal static string pgmy_person {
            get {
                return ResourceManager.GetString("pgmy_person", resourceCulture);
            }
        }
        
        internal static string pgmy_sdate {
            get {
                return ResourceManager.GetString("pgmy_sdate", resourceCulture);
            }
        }
        
        internal static string pgmy_state {
            get {
                return ResourceManager.GetString("pgmy_state", resourceCulture);
            }
        }
        
        internal static string pgmy_sum {
            get {
                return ResourceManager.GetString("pgmy_sum", resourceCulture);
            }
        }
        
        internal static string pgmy_sync {
            get {
                return ResourceManager.GetString("pgmy_sync", resourceCulture);
            }
        }
        
        internal static string pgmy_syncitems {
            get {
                return ResourceManager.GetString("pgmy_syncitems", resourceCulture);
            }
        }
        
        internal static string pgmy_template {
            get {
                return ResourceManager.GetString("pgmy_template", resourceCulture);
            }
        }
        
        internal static string pgmy_warehouse {
            get {
                return ResourceManager.GetString("pgmy_warehouse", resourceCulture);
            }
        }
        
        internal static string pgmy_wcount {
            get {
                return ResourceManager.GetString("pgmy_wcount", resourceCulture);
            }
        }
        
        internal static string pgmy_wdestination {
            get {
                return ResourceManager.GetString("pgmy_wdestination", resourceCulture);
            }
        }
        
        internal static string pgnd_author {
            get {
                return ResourceManager.GetString("pgnd_author", resourceCulture);
            }
        }
        
        internal static string pgnd_caption {
            get {
                return ResourceManager.GetString("pgnd_caption", resourceCulture);
            }
        }
        
        internal static string pgnd_changedate {
            get {
                return ResourceManager.GetString("pgnd_changedate", resourceCulture);
            }
        }
        
        internal static string pgnd_content {
            get {
                return ResourceManager.GetString("pgnd_content", resourceCulture);
            }
        }
        
        internal static string pgnd_date {
            get {
                return ResourceManager.GetString("pgnd_date", resourceCulture);
            }
        }
        
        internal static string pgnd_header {
            get {
                return ResourceManager.GetString("pgnd_header", resourceCulture);
            }
        }
        
        internal static string pgnl_header {
            get {
                return ResourceManager.GetString("pgnl_header", resourceCulture);
            }
        }
        
        internal static string pgnl_nnote {
            get {
                return ResourceManager.GetString("pgnl_nnote", resourceCulture);
            }
        }
        
        internal static string pgod_addnew {
            get {
                return ResourceManager.GetString("pgod_addnew", resourceCulture);
            }
        }
        
        internal static string pgod_chooseone {
            get {
                return ResourceManager.GetString("pgod_chooseone", resourceCulture);
            }
        }
        
        internal static string pgod_customerno {
            get {
                return ResourceManager.GetString("pgod_customerno", resourceCulture);
            }
        }
        
        internal static string pgod_date {
            get {
                return ResourceManager.GetString("pgod_date", resourceCulture);
            }
        }
        
        internal static string pgod_distributor {
            get {
                return ResourceManager.GetString("pgod_distributor", resourceCulture);
            }
        }
        
        internal static string pgod_email {
            get {
                return ResourceManager.GetString("pgod_email", resourceCulture);
            }
        }
        
        internal static string pgod_header {
            get {
                return ResourceManager.GetString("pgod_header", resourceCulture);
            }
        }
        
        internal static string pgod_institution {
            get {
                return ResourceManager.GetString("pgod_institution", resourceCulture);
            }
        }
        
        internal static string pgod_items {
            get {
                return ResourceManager.GetString("pgod_items", resourceCulture);
            }
        }
        
        internal static string pgod_name {
            get {
                return ResourceManager.GetString("pgod_name", resourceCulture);
            }
        }
        
        internal static string pgod_note {
            get {
                return ResourceManager.GetString("pgod_note", resourceCulture);
            }
        }
        
        internal static string pgod_pharmacist {
            get {
                return ResourceManager.GetString("pgod_pharmacist", resourceCulture);
            }
        }
        
        internal static string pgod_template {
            get {
                return ResourceManager.GetString("pgod_template", resourceCulture);
            }
        }
        
        internal static string pgof_clear {
            get {
                return ResourceManager.GetString("pgof_clear", resourceCulture);
            }
        }
        
        internal static string pgof_distributors {
            get {
                return ResourceManager.GetString("pgof_distributors", resourceCulture);
            }
        }
        
        internal static string pgof_state {
            get {
                return ResourceManager.GetString("pgof_state", resourceCulture);
            }
        }
        
        internal static string pgoi_add {
            get {
                return ResourceManager.GetString("pgoi_add", resourceCulture);
            }
        }
        
        internal static string pgoi_amount {
            get {
                return ResourceManager.GetString("pgoi_amount", resourceCulture);
            }
        }
        
        internal static string pgoi_discount {
            get {
                return ResourceManager.GetString("pgoi_discount", resourceCulture);
            }
        }
        
        internal static string pgoi_freepcs {
            get {
                return ResourceManager.GetString("pgoi_freepcs", resourceCulture);
            }
        }
        
        internal static string pgoi_header {
            get {
                return ResourceManager.GetString("pgoi_header", resourceCulture);
            }
        }
        
        internal static string pgoi_ratios {
            get {
                return ResourceManager.GetString("pgoi_ratios", resourceCulture);
            }
        }
        
        internal static string pgoi_summary {
            get {
                return ResourceManager.GetString("pgoi_summary", resourceCulture);
            }
        }
        
        internal static string pgol_date {
            get {
                return ResourceManager.GetString("pgol_date", resourceCulture);
            }
        }
        
        internal static string pgol_header {
            get {
                return ResourceManager.GetString("pgol_header", resourceCulture);
            }
        }
        
        internal static string pgol_new {
            get {
                return ResourceManager.GetString("pgol_new", resourceCulture);
            }
        }
        
        internal static string pgol_owner {
            get {
                return ResourceManager.GetString("pgol_owner", resourceCulture);
            }
        }
        
        internal static string pgol_state {
            get {
                return ResourceManager.GetString("pgol_state", resourceCulture);
            }
        }
        
        internal static string pgorl_owner {
            get {
                return ResourceManager.GetString("pgorl_owner", resourceCulture);
            }
        }
        
        internal static string pgorl_totalprice {
            get {
                return ResourceManager.GetString("pgorl_totalprice", resourceCulture);
            }
        }
        
        internal static string pgos_amount {
            get {
                return ResourceManager.GetString("pgos_amount", resourceCulture);
            }
        }
        
        internal static string pgos_calc {
            get {
                return ResourceManager.GetString("pgos_calc", resourceCulture);
            }
        }
        
        internal static string pgos_date {
            get {
                return ResourceManager.GetString("pgos_date", resourceCulture);
            }
        }
        
        internal static string pgos_dialogsubmit {
            get {
                return ResourceManager.GetString("pgos_dialogsubmit", resourceCulture);
            }
        }
        
        internal static string pgos_discard {
            get {
                return ResourceManager.GetString("pgos_discard", resourceCulture);
            }
        }
        
        internal static string pgos_discount {
            get {
                return ResourceManager.GetString("pgos_discount", resourceCulture);
            }
        }
        
        internal static string pgos_discounted {
            get {
                return ResourceManager.GetString("pgos_discounted", resourceCulture);
            }
        }
        
        internal static string pgos_distribchain {
            get {
                return ResourceManager.GetString("pgos_distribchain", resourceCulture);
            }
        }
        
        internal static string pgos_distribcode {
            get {
                return ResourceManager.GetString("pgos_distribcode", resourceCulture);
            }
        }
        
        internal static string pgos_distributor {
            get {
                return ResourceManager.GetString("pgos_distributor", resourceCulture);
            }
        }
        
        internal static string pgos_edit {
            get {
                return ResourceManager.GetString("pgos_edit", resourceCulture);
            }
        }
        
        internal static string pgos_email {
            get {
                return ResourceManager.GetString("pgos_email", resourceCulture);
            }
        }
        
        internal static string pgos_fbonus {
            get {
                return ResourceManager.GetString("pgos_fbonus", resourceCulture);
            }
        }
        
        internal static string pgos_fnet {
            get {
                return ResourceManager.GetString("pgos_fnet", resourceCulture);
            }
        }
        
        internal static string pgos_freep {
            get {
                return ResourceManager.GetString("pgos_freep", resourceCulture);
            }
        }
        
        internal static string pgos_header {
            get {
                return ResourceManager.GetString("pgos_header", resourceCulture);
            }
        }
        
        internal static string pgos_ico {
            get {
                return ResourceManager.GetString("pgos_ico", resourceCulture);
            }
        }
        
        internal static string pgos_institution {
            get {
                return ResourceManager.GetString("pgos_institution", resourceCulture);
            }
        }
        
        internal static string pgos_note {
            get {
                return ResourceManager.GetString("pgos_note", resourceCulture);
            }
        }
        
        internal static string pgos_price {
            get {
                return ResourceManager.GetString("pgos_price", resourceCulture);
            }
        }
        
        internal static string pgos_product {
            get {
                return ResourceManager.GetString("pgos_product", resourceCulture);
            }
        }
        
        internal static string pgos_state {
            get {
                return ResourceManager.GetString("pgos_state", resourceCulture);
            }
        }
        
        internal static string pgos_submit {
            get {
                return ResourceManager.GetString("pgos_submit", resourceCulture);
            }
        }
        
        internal static string pgos_sum {
            get {
                return ResourceManager.GetString("pgos_sum", resourceCulture);
            }
        }
        
        internal static string pgos_template {
            get {
                return ResourceManager.GetString("pgos_template", resourceCulture);
            }
        }
        
        internal static string pgos_total {
            get {
                return ResourceManager.GetString("pgos_total", resourceCulture);
            }
        }
        
        internal static string pgos_totalp {
            get {
                return ResourceManager.GetString("pgos_totalp", resourceCulture);
            }
        }
        
        internal static string pgpcl_header {
            get {
                return ResourceManager.GetString("pgpcl_header", resourceCulture);
            }
        }
        
        internal static string pgpd_act {
            get {
                return ResourceManager.GetString("pgpd_act", resourceCulture);
            }
        }
        
        internal static string pgpd_activity {
            get {
                return ResourceManager.GetString("pgpd_activity", resourceCulture);
            }
        }
        
        internal static string pgpd_addwpl {
            get {
                return ResourceManager.GetString("pgpd_addwpl", resourceCulture);
            }
        }
        
        internal static string pgpd_ch {
            get {
                return ResourceManager.GetString("pgpd_ch", resourceCulture);
            }
        }
        
        internal static string pgpd_delete {
            get {
                return ResourceManager.GetString("pgpd_delete", resourceCulture);
            }
        }
        
        internal static string pgpd_edit {
            get {
                return ResourceManager.GetString("pgpd_edit", resourceCulture);
            }
        }
        
        internal static string pgpd_friday {
            get {
                return ResourceManager.GetString("pgpd_friday", resourceCulture);
            }
        }
        
        internal static string pgpd_monday {
            get {
                return ResourceManager.GetString("pgpd_monday", resourceCulture);
            }
        }
        
        internal static string pgpd_notes {
            get {
                return ResourceManager.GetString("pgpd_notes", resourceCulture);
            }
        }
        
        internal static string pgpd_pd {
            get {
                return ResourceManager.GetString("pgpd_pd", resourceCulture);
            }
        }
        
        internal static string pgpd_profiles {
            get {
                return ResourceManager.GetString("pgpd_profiles", resourceCulture);
            }
        }
        
        internal static string pgpd_recact {
            get {
                return ResourceManager.GetString("pgpd_recact", resourceCulture);
            }
        }
        
        internal static string pgpd_saturday {
            get {
                return ResourceManager.GetString("pgpd_saturday", resourceCulture);
            }
        }
        
        internal static string pgpd_soc {
            get {
                return ResourceManager.GetString("pgpd_soc", resourceCulture);
            }
        }
        
        internal static string pgpd_sunday {
            get {
                return ResourceManager.GetString("pgpd_sunday", resourceCulture);
            }
        }
        
        internal static string pgpd_tg {
            get {
                return ResourceManager.GetString("pgpd_tg", resourceCulture);
            }
        }
        
        internal static string pgpd_thursday {
            get {
                return ResourceManager.GetString("pgpd_thursday", resourceCulture);
            }
        }
        
        internal static string pgpd_trans {
            get {
                return ResourceManager.GetString("pgpd_trans", resourceCulture);
            }
        }
        
        internal static string pgpd_tuesday {
            get {
                return ResourceManager.GetString("pgpd_tuesday", resourceCulture);
            }
        }
        
        internal static string pgpd_updt {
            get {
                return ResourceManager.GetString("pgpd_updt", resourceCulture);
            }
        }
        
        internal static string pgpd_wednesday {
            get {
                return ResourceManager.GetString("pgpd_wednesday", resourceCulture);
            }
        }
        
        internal static string pgpd_wh {
            get {
                return ResourceManager.GetString("pgpd_wh", resourceCulture);
            }
        }
        
        internal static string pgpe_pe {
            get {
                return ResourceManager.GetString("pgpe_pe", resourceCulture);
            }
        }
        
        internal static string pgpfd_header {
            get {
                return ResourceManager.GetString("pgpfd_header", resourceCulture);
            }
        }
        
        internal static string pgpfl_all {
            get {
                return ResourceManager.GetString("pgpfl_all", resourceCulture);
            }
        }
        
        internal static string pgpfl_header {
            get {
                return ResourceManager.GetString("pgpfl_header", resourceCulture);
            }
        }
        
        internal static string pgpfl_val {
            get {
                return ResourceManager.GetString("pgpfl_val", resourceCulture);
            }
        }
        
        internal static string pgpm_dir {
            get {
                return ResourceManager.GetString("pgpm_dir", resourceCulture);
            }
        }
        
        internal static string pgpm_from {
            get {
                return ResourceManager.GetString("pgpm_from", resourceCulture);
            }
        }
        
        internal static string pgpm_gdir {
            get {
                return ResourceManager.GetString("pgpm_gdir", resourceCulture);
            }
        }
        
        internal static string pgpm_header {
            get {
                return ResourceManager.GetString("pgpm_header", resourceCulture);
            }
        }
        
        internal static string pgpm_navigate {
            get {
                return ResourceManager.GetString("pgpm_navigate", resourceCulture);
            }
        }
        
        internal static string pgpm_through {
            get {
                return ResourceManager.GetString("pgpm_through", resourceCulture);
            }
        }
        
        internal static string pgpm_to {
            get {
                return ResourceManager.GetString("pgpm_to", resourceCulture);
            }
        }
        
        internal static string pgps_chview {
            get {
                return ResourceManager.GetString("pgps_chview", resourceCulture);
            }
        }
        
        internal static string pgps_header {
            get {
                return ResourceManager.GetString("pgps_header", resourceCulture);
            }
        }
        
        internal static string pgqns_header {
            get {
                return ResourceManager.GetString("pgqns_header", resourceCulture);
            }
        }
        
        internal static string pgrol_header {
            get {
                return ResourceManager.GetString("pgrol_header", resourceCulture);
            }
        }
        
        internal static string pgrp_date {
            get {
                return ResourceManager.GetString("pgrp_date", resourceCulture);
            }
        }
        
        internal static string pgrp_end {
            get {
                return ResourceManager.GetString("pgrp_end", resourceCulture);
            }
        }
        
        internal static string pgrp_header {
            get {
                return ResourceManager.GetString("pgrp_header", resourceCulture);
            }
        }
        
        internal static string pgrp_nav {
            get {
                return ResourceManager.GetString("pgrp_nav", resourceCulture);
            }
        }
        
        internal static string pgrp_start {
            get {
                return ResourceManager.GetString("pgrp_start", resourceCulture);
            }
        }
        
        internal static string pgrtl_header {
            get {
                return ResourceManager.GetString("pgrtl_header", resourceCulture);
            }
        }
        
        internal static string pgsld_search {
            get {
                return ResourceManager.GetString("pgsld_search", resourceCulture);
            }
        }
        
        internal static string pgsl_header {
            get {
                return ResourceManager.GetString("pgsl_header", resourceCulture);
            }
        }
        
        internal static string pgsrch_all {
            get {
                return ResourceManager.GetString("pgsrch_all", resourceCulture);
            }
        }
        
        internal static string pgsrch_filter {
            get {
                return ResourceManager.GetString("pgsrch_filter", resourceCulture);
            }
        }
        
        internal static string pgsrch_header {
            get {
                return ResourceManager.GetString("pgsrch_header", resourceCulture);
            }
        }
        
        internal static string pgsrch_plan {
            get {
                return ResourceManager.GetString("pgsrch_plan", resourceCulture);
            }
        }
        
        internal static string pgsrch_tg {
            get {
                return ResourceManager.GetString("pgsrch_tg", resourceCulture);
            }
        }
        
        internal static string pgsrf_back {
            get {
                return ResourceManager.GetString("pgsrf_back", resourceCulture);
            }
        }
        
        internal static string pgsrf_clear {
            get {
                return ResourceManager.GetString("pgsrf_clear", resourceCulture);
            }
        }
        
        internal static string pgsrf_done {
            get {
                return ResourceManager.GetString("pgsrf_done", resourceCulture);
            }
        }
        
        internal static string pgsrf_ie {
            get {
                return ResourceManager.GetString("pgsrf_ie", resourceCulture);
            }
        }
        
        internal static string pgsrf_igeo {
            get {
                return ResourceManager.GetString("pgsrf_igeo", resourceCulture);
            }
        }
        
        internal static string pgsrf_itype {
            get {
                return ResourceManager.GetString("pgsrf_itype", resourceCulture);
            }
        }
        
        internal static string pgsrf_pe {
            get {
                return ResourceManager.GetString("pgsrf_pe", resourceCulture);
            }
        }
        
        internal static string pgsrf_pgeo {
            get {
                return ResourceManager.GetString("pgsrf_pgeo", resourceCulture);
            }
        }
        
        internal static string pgsrf_pspec {
            get {
                return ResourceManager.GetString("pgsrf_pspec", resourceCulture);
            }
        }
        
        internal static string pgsrf_ptype {
            get {
                return ResourceManager.GetString("pgsrf_ptype", resourceCulture);
            }
        }
        
        internal static string pgsupr_iaddress {
            get {
                return ResourceManager.GetString("pgsupr_iaddress", resourceCulture);
            }
        }
        
        internal static string pgsupr_iarea {
            get {
                return ResourceManager.GetString("pgsupr_iarea", resourceCulture);
            }
        }
        
        internal static string pgsupr_icellphone {
            get {
                return ResourceManager.GetString("pgsupr_icellphone", resourceCulture);
            }
        }
        
        internal static string pgsupr_icity {
            get {
                return ResourceManager.GetString("pgsupr_icity", resourceCulture);
            }
        }
        
        internal static string pgsupr_iemail {
            get {
                return ResourceManager.GetString("pgsupr_iemail", resourceCulture);
            }
        }
        
        internal static string pgsupr_ifax {
            get {
                return ResourceManager.GetString("pgsupr_ifax", resourceCulture);
            }
        }
        
        internal static string pgsupr_iline1 {
            get {
                return ResourceManager.GetString("pgsupr_iline1", resourceCulture);
            }
        }
        
        internal static string pgsupr_iname {
            get {
                return ResourceManager.GetString("pgsupr_iname", resourceCulture);
            }
        }
        
        internal static string pgsupr_institution {
            get {
                return ResourceManager.GetString("pgsupr_institution", resourceCulture);
            }
        }
        
        internal static string pgsupr_iphonework {
            get {
                return ResourceManager.GetString("pgsupr_iphonework", resourceCulture);
            }
        }
        
        internal static string pgsupr_iphonework2 {
            get {
                return ResourceManager.GetString("pgsupr_iphonework2", resourceCulture);
            }
        }
        
        internal static string pgsupr_itype {
            get {
                return ResourceManager.GetString("pgsupr_itype", resourceCulture);
            }
        }
        
        internal static string pgsupr_izip {
            get {
                return ResourceManager.GetString("pgsupr_izip", resourceCulture);
            }
        }
        
        internal static string pgsupr_note {
            get {
                return ResourceManager.GetString("pgsupr_note", resourceCulture);
            }
        }
        
        internal static string pgsupr_paddress {
            get {
                return ResourceManager.GetString("pgsupr_paddress", resourceCulture);
            }
        }
        
        internal static string pgsupr_parea {
            get {
                return ResourceManager.GetString("pgsupr_parea", resourceCulture);
            }
        }
        
        internal static string pgsupr_pcellphone {
            get {
                return ResourceManager.GetString("pgsupr_pcellphone", resourceCulture);
            }
        }
        
        internal static string pgsupr_pcity {
            get {
                return ResourceManager.GetString("pgsupr_pcity", resourceCulture);
            }
        }
        
        internal static string pgsupr_pemail {
            get {
                return ResourceManager.GetString("pgsupr_pemail", resourceCulture);
            }
        }
        
        internal static string pgsupr_person {
            get {
                return ResourceManager.GetString("pgsupr_person", resourceCulture);
            }
        }
        
        internal static string pgsupr_pfax {
            get {
                return ResourceManager.GetString("pgsupr_pfax", resourceCulture);
            }
        }
        
        internal static string pgsupr_pfname {
            get {
                return ResourceManager.GetString("pgsupr_pfname", resourceCulture);
            }
        }
        
        internal static string pgsupr_pgender {
            get {
                return ResourceManager.GetString("pgsupr_pgender", resourceCulture);
            }
        }
        
        internal static string pgsupr_piname {
            get {
                return ResourceManager.GetString("pgsupr_piname", resourceCulture);
            }
        }
        
        internal static string pgsupr_pinst {
            get {
                return ResourceManager.GetString("pgsupr_pinst", resourceCulture);
            }
        }
        
        internal static string pgsupr_plname {
            get {
                return ResourceManager.GetString("pgsupr_plname", resourceCulture);
            }
        }
        
        internal static string pgsupr_pmname {
            get {
                return ResourceManager.GetString("pgsupr_pmname", resourceCulture);
            }
        }
        
        internal static string pgsupr_pphonework {
            get {
                return ResourceManager.GetString("pgsupr_pphonework", resourceCulture);
            }
        }
        
        internal static string pgsupr_pphonework2 {
            get {
                return ResourceManager.GetString("pgsupr_pphonework2", resourceCulture);
            }
        }
        
        internal static string pgsupr_ppost {
            get {
                return ResourceManager.GetString("pgsupr_ppost", resourceCulture);
            }
        }
        
        internal static string pgsupr_pspec {
            get {
                return ResourceManager.GetString("pgsupr_pspec", resourceCulture);
            }
        }
        
        internal static string pgsupr_pspec2 {
            get {
                return ResourceManager.GetString("pgsupr_pspec2", resourceCulture);
            }
        }
        
        internal static string pgsupr_pspec3 {
            get {
                return ResourceManager.GetString("pgsupr_pspec3", resourceCulture);
            }
        }
        
        internal static string pgsupr_pstreet {
            get {
                return ResourceManager.GetString("pgsupr_pstreet", resourceCulture);
            }
        }
        
        internal static string pgsupr_ptitle {
            get {
                return ResourceManager.GetString("pgsupr_ptitle", resourceCulture);
            }
        }
        
        internal static string pgsupr_ptitle2 {
            get {
                return ResourceManager.GetString("pgsupr_ptitle2", resourceCulture);
            }
        }
        
        internal static string pgsupr_ptype {
            get {
                return ResourceManager.GetString("pgsupr_ptype", resourceCulture);
            }
        }
        
        internal static string pgsupr_pworkplace {
            get {
                return ResourceManager.GetString("pgsupr_pworkplace", resourceCulture);
            }
        }
        
        internal static string pgsupr_pzip {
            get {
                return ResourceManager.GetString("pgsupr_pzip", resourceCulture);
            }
        }
        
        internal static string pgtrd_date {
            get {
                return ResourceManager.GetString("pgtrd_date", resourceCulture);
            }
        }
        
        internal static string pgtrd_header {
            get {
                return ResourceManager.GetString("pgtrd_header", resourceCulture);
            }
        }
        
        internal static string pgtrd_items {
            get {
                return ResourceManager.GetString("pgtrd_items", resourceCulture);
            }
        }
        
        internal static string pgtrd_note {
            get {
                return ResourceManager.GetString("pgtrd_note", resourceCulture);
            }
        }
        
        internal static string pgtrd_operation {
            get {
                return ResourceManager.GetString("pgtrd_operation", resourceCulture);
            }
        }
        
        internal static string pgtrd_target {
            get {
                return ResourceManager.GetString("pgtrd_target", resourceCulture);
            }
        }
        
        internal static string pgtri_add {
            get {
                return ResourceManager.GetString("pgtri_add", resourceCulture);
            }
        }
        
        internal static string pgtri_amount {
            get {
                return ResourceManager.GetString("pgtri_amount", resourceCulture);
            }
        }
        
        internal static string pgtri_expiration {
            get {
                return ResourceManager.GetString("pgtri_expiration", resourceCulture);
            }
        }
        
        internal static string pgtri_header {
            get {
                return ResourceManager.GetString("pgtri_header", resourceCulture);
            }
        }
        
        internal static string pgtri_price {
            get {
                return ResourceManager.GetString("pgtri_price", resourceCulture);
            }
        }
        
        internal static string pgtri_product {
            get {
                return ResourceManager.GetString("pgtri_product", resourceCulture);
            }
        }
        
        internal static string pgtri_summary {
            get {
                return ResourceManager.GetString("pgtri_summary", resourceCulture);
            }
        }
        
        internal static string pgtrnl_date {
            get {
                return ResourceManager.GetString("pgtrnl_date", resourceCulture);
            }
        }
        
        internal static string pgtrnl_desc {
            get {
                return ResourceManager.GetString("pgtrnl_desc", resourceCulture);
            }
        }
        
        internal static string pgtrnl_header {
            get {
                return ResourceManager.GetString("pgtrnl_header", resourceCulture);
            }
        }
        
        internal static string pgtrnl_items {
            get {
                return ResourceManager.GetString("pgtrnl_items", resourceCulture);
            }
        }
        
        internal static string pgtrnl_owner {
            get {
                return ResourceManager.GetString("pgtrnl_owner", resourceCulture);
            }
        }
        
        internal static string pgtrnl_trnum {
            get {
                return ResourceManager.GetString("pgtrnl_trnum", resourceCulture);
            }
        }
        
        internal static string pgtrnl_type {
            get {
                return ResourceManager.GetString("pgtrnl_type", resourceCulture);
            }
        }
        
        internal static string pgts_amount {
            get {
                return ResourceManager.GetString("pgts_amount", resourceCulture);
            }
        }
        
        internal static string pgts_batch {
            get {
                return ResourceManager.GetString("pgts_batch", resourceCulture);
            }
        }
        
        internal static string pgts_date {
            get {
                return ResourceManager.GetString("pgts_date", resourceCulture);
            }
        }
        
        internal static string pgts_edit {
            get {
                return ResourceManager.GetString("pgts_edit", resourceCulture);
            }
        }
        
        internal static string pgts_expiration {
            get {
                return ResourceManager.GetString("pgts_expiration", resourceCulture);
            }
        }
        
        internal static string pgts_header {
            get {
                return ResourceManager.GetString("pgts_header", resourceCulture);
            }
        }
        
        internal static string pgts_note {
            get {
                return ResourceManager.GetString("pgts_note", resourceCulture);
            }
        }
        
        internal static string pgts_person {
            get {
                return ResourceManager.GetString("pgts_person", resourceCulture);
            }
        }
        
        internal static string pgts_price {
            get {
                return ResourceManager.GetString("pgts_price", resourceCulture);
            }
        }
        
        internal static string pgts_product {
            get {
                return ResourceManager.GetString("pgts_product", resourceCulture);
            }
        }
        
        internal static string pgts_submit {
            get {
                return ResourceManager.GetString("pgts_submit", resourceCulture);
            }
        }
        
        internal static string pgupri_address {
            get {
                return ResourceManager.GetString("pgupri_address", resourceCulture);
            }
        }
        
        internal static string pgupri_all {
            get {
                return ResourceManager.GetString("pgupri_all", resourceCulture);
            }
        }
        
        internal static string pgupri_area {
            get {
                return ResourceManager.GetString("pgupri_area", resourceCulture);
            }
        }
        
        internal static string pgupri_cellphone {
            get {
                return ResourceManager.GetString("pgupri_cellphone", resourceCulture);
            }
        }
        
        internal static string pgupri_cinfo {
            get {
                return ResourceManager.GetString("pgupri_cinfo", resourceCulture);
            }
        }
        
        internal static string pgupri_city {
            get {
                return ResourceManager.GetString("pgupri_city", resourceCulture);
            }
        }
        
        internal static string pgupri_email {
            get {
                return ResourceManager.GetString("pgupri_email", resourceCulture);
            }
        }
        
        internal static string pgupri_fax {
            get {
                return ResourceManager.GetString("pgupri_fax", resourceCulture);
            }
        }
        
        internal static string pgupri_header {
            get {
                return ResourceManager.GetString("pgupri_header", resourceCulture);
            }
        }
        
        internal static string pgupri_iban {
            get {
                return ResourceManager.GetString("pgupri_iban", resourceCulture);
            }
        }
        
        internal static string pgupri_ico {
            get {
                return ResourceManager.GetString("pgupri_ico", resourceCulture);
            }
        }
        
        internal static string pgupri_inst {
            get {
                return ResourceManager.GetString("pgupri_inst", resourceCulture);
            }
        }
        
        internal static string pgupri_instunit {
            get {
                return ResourceManager.GetString("pgupri_instunit", resourceCulture);
            }
        }
        
        internal static string pgupri_name {
            get {
                return ResourceManager.GetString("pgupri_name", resourceCulture);
            }
        }
        
        internal static string pgupri_new {
            get {
                return ResourceManager.GetString("pgupri_new", resourceCulture);
            }
        }
        
        internal static string pgupri_none {
            get {
                return ResourceManager.GetString("pgupri_none", resourceCulture);
            }
        }
        
        internal static string pgupri_phonew {
            get {
                return ResourceManager.GetString("pgupri_phonew", resourceCulture);
            }
        }
        
        internal static string pgupri_phonew2 {
            get {
                return ResourceManager.GetString("pgupri_phonew2", resourceCulture);
            }
        }
        
        internal static string pgupri_required {
            get {
                return ResourceManager.GetString("pgupri_required", resourceCulture);
            }
        }
        
        internal static string pgupri_street {
            get {
                return ResourceManager.GetString("pgupri_street", resourceCulture);
            }
        }
        
        internal static string pgupri_summ {
            get {
                return ResourceManager.GetString("pgupri_summ", resourceCulture);
            }
        }
        
        internal static string pgupri_type {
            get {
                return ResourceManager.GetString("pgupri_type", resourceCulture);
            }
        }
        
        internal static string pgupri_zip {
            get {
                return ResourceManager.GetString("pgupri_zip", resourceCulture);
            }
        }
        
        internal static string pguprl_date {
            get {
                return ResourceManager.GetString("pguprl_date", resourceCulture);
            }
        }
        
        internal static string pguprl_header {
            get {
                return ResourceManager.GetString("pguprl_header", resourceCulture);
            }
        }
        
        internal static string pguprl_newinst {
            get {
                return ResourceManager.GetString("pguprl_newinst", resourceCulture);
            }
        }
        
        internal static string pguprl_newpers {
            get {
                return ResourceManager.GetString("pguprl_newpers", resourceCulture);
            }
        }
        
        internal static string pguprl_state {
            get {
                return ResourceManager.GetString("pguprl_state", resourceCulture);
            }
        }
        
        internal static string pguprl_target {
            get {
                return ResourceManager.GetString("pguprl_target", resourceCulture);
            }
        }
        
        internal static string pguprn_header {
            get {
                return ResourceManager.GetString("pguprn_header", resourceCulture);
            }
        }
        
        internal static string pguprn_note {
            get {
                return ResourceManager.GetString("pguprn_note", resourceCulture);
            }
        }
        
        internal static string pguprn_operator {
            get {
                return ResourceManager.GetString("pguprn_operator", resourceCulture);
            }
        }
        
        internal static string pguprn_summ {
            get {
                return ResourceManager.GetString("pguprn_summ", resourceCulture);
            }
        }
        
        internal static string pguprn_user {
            get {
                return ResourceManager.GetString("pguprn_user", resourceCulture);
            }
        }
        
        internal static string pguprp_all {
            get {
                return ResourceManager.GetString("pguprp_all", resourceCulture);
            }
        }
        
        internal static string pguprp_female {
            get {
                return ResourceManager.GetString("pguprp_female", resourceCulture);
            }
        }
        
        internal static string pguprp_gender {
            get {
                return ResourceManager.GetString("pguprp_gender", resourceCulture);
            }
        }
        
        internal static string pguprp_header {
            get {
                return ResourceManager.GetString("pguprp_header", resourceCulture);
            }
        }
        
        internal static string pguprp_male {
            get {
                return ResourceManager.GetString("pguprp_male", resourceCulture);
            }
        }
        
        internal static string pguprp_middname {
            get {
                return ResourceManager.GetString("pguprp_middname", resourceCulture);
            }
        }
        
        internal static string pguprp_name {
            get {
                return ResourceManager.GetString("pguprp_name", resourceCulture);
            }
        }
        
        internal static string pguprp_persdata {
            get {
                return ResourceManager.GetString("pguprp_persdata", resourceCulture);
            }
        }
        
        internal static string pguprp_required {
            get {
                return ResourceManager.GetString("pguprp_required", resourceCulture);
            }
        }
        
        internal static string pguprp_summ {
            get {
                return ResourceManager.GetString("pguprp_summ", resourceCulture);
            }
        }
        
        internal static string pguprp_surname {
            get {
                return ResourceManager.GetString("pguprp_surname", resourceCulture);
            }
        }
        
        internal static string pguprp_title1 {
            get {
                return ResourceManager.GetString("pguprp_title1", resourceCulture);
            }
        }
        
        internal static string pguprp_title2 {
            get {
                return ResourceManager.GetString("pguprp_title2", resourceCulture);
            }
        }
        
        internal static string pguprp_type {
            get {
                return ResourceManager.GetString("pguprp_type", resourceCulture);
            }
        }
        
        internal static string pguprs_edit {
            get {
                return ResourceManager.GetString("pguprs_edit", resourceCulture);
            }
        }
        
        internal static string pguprs_header {
            get {
                return ResourceManager.GetString("pguprs_header", resourceCulture);
            }
        }
        
        internal static string pguprw_address {
            get {
                return ResourceManager.GetString("pguprw_address", resourceCulture);
            }
        }
        
        internal static string pguprw_all {
            get {
                return ResourceManager.GetString("pguprw_all", resourceCulture);
            }
        }
        
        internal static string pguprw_area {
            get {
                return ResourceManager.GetString("pguprw_area", resourceCulture);
            }
        }
        
        internal static string pguprw_cellphone {
            get {
                return ResourceManager.GetString("pguprw_cellphone", resourceCulture);
            }
        }
        
        internal static string pguprw_cinfo {
            get {
                return ResourceManager.GetString("pguprw_cinfo", resourceCulture);
            }
        }
        
        internal static string pguprw_city {
            get {
                return ResourceManager.GetString("pguprw_city", resourceCulture);
            }
        }
        
        internal static string pguprw_depart {
            get {
                return ResourceManager.GetString("pguprw_depart", resourceCulture);
            }
        }
        
        internal static string pguprw_email {
            get {
                return ResourceManager.GetString("pguprw_email", resourceCulture);
            }
        }
        
        internal static string pguprw_fax {
            get {
                return ResourceManager.GetString("pguprw_fax", resourceCulture);
            }
        }
        
        internal static string pguprw_header {
            get {
                return ResourceManager.GetString("pguprw_header", resourceCulture);
            }
        }
        
        internal static string pguprw_inst {
            get {
                return ResourceManager.GetString("pguprw_inst", resourceCulture);
            }
        }
        
        internal static string pguprw_new {
            get {
                return ResourceManager.GetString("pguprw_new", resourceCulture);
            }
        }
        
        internal static string pguprw_phonework {
            get {
                return ResourceManager.GetString("pguprw_phonework", resourceCulture);
            }
        }
        
        internal static string pguprw_phonework2 {
            get {
                return ResourceManager.GetString("pguprw_phonework2", resourceCulture);
            }
        }
        
        internal static string pguprw_pos {
            get {
                return ResourceManager.GetString("pguprw_pos", resourceCulture);
            }
        }
        
        internal static string pguprw_required {
            get {
                return ResourceManager.GetString("pguprw_required", resourceCulture);
            }
        }
        
        internal static string pguprw_search {
            get {
                return ResourceManager.GetString("pguprw_search", resourceCulture);
            }
        }
        
        internal static string pguprw_spec1 {
            get {
                return ResourceManager.GetString("pguprw_spec1", resourceCulture);
            }
        }
        
        internal static string pguprw_spec2 {
            get {
                return ResourceManager.GetString("pguprw_spec2", resourceCulture);
            }
        }
        
        internal static string pguprw_spec3 {
            get {
                return ResourceManager.GetString("pguprw_spec3", resourceCulture);
            }
        }
        
        internal static string pguprw_specials {
            get {
                return ResourceManager.GetString("pguprw_specials", resourceCulture);
            }
        }
        
        internal static string pguprw_street {
            get {
                return ResourceManager.GetString("pguprw_street", resourceCulture);
            }
        }
        
        internal static string pguprw_summ {
            get {
                return ResourceManager.GetString("pguprw_summ", resourceCulture);
            }
        }
        
        internal static string pguprw_wpl {
            get {
                return ResourceManager.GetString("pguprw_wpl", resourceCulture);
            }
        }
        
        internal static string pguprw_zip {
            get {
                return ResourceManager.GetString("pguprw_zip", resourceCulture);
            }
        }
        
        internal static string pgwsum_all {
            get {
                return ResourceManager.GetString("pgwsum_all", resourceCulture);
            }
        }
        
        internal static string pgwsum_header {
            get {
                return ResourceManager.GetString("pgwsum_header", resourceCulture);
            }
        }
        
        internal static string pgwsum_stock {
            get {
                return ResourceManager.GetString("pgwsum_stock", resourceCulture);
            }
        }
        
        internal static string pgwsum_trnlist {
            get {
                return ResourceManager.GetString("pgwsum_trnlist", resourceCulture);
            }
        }
        
        internal static string promoted_pgps {
            get {
                return ResourceManager.GetString("promoted_pgps", resourceCulture);
            }
        }
        
        internal static string specialoffer_pgoi {
            get {
                return ResourceManager.GetString("specialoffer_pgoi", resourceCulture);
            }
        }
        
        internal static string specialoffer_pgos {
            get {
                return ResourceManager.GetString("specialoffer_pgos", resourceCulture);
            }
        }
    }
}
