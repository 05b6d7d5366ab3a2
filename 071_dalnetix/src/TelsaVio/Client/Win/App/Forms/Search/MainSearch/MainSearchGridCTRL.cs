/*
 * Builds the toolbars above the main search result grid and later adjusts them for the current
 * selection. Which buttons exist depends on the user's roles, system settings and the search
 * module's hidden-button list. InitializeToolbars must run first: it creates the data, KPD,
 * contract, column-config, segmentation and pivot-template toolbars and stores ConfigToolbar,
 * which ApplyType later uses without a null check. Afterwards, EnableRowTools toggles the
 * row-related toolbars, and ApplyType switches images, captions, segmentation and column
 * configuration between person and institution mode. The string key constants tie button creation
 * to every later lookup through Tool.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.SearchConfig;
using dalnetix.Client.Smart.Shared;
using Dalnetix.Contract.Service.Contract.Dto;
using Seltevan.Common.Utils;
using Infragistics.Win.UltraWinGrid;
using System;
using System.IO;
using System.Linq;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch
{
    /// <summary>
    /// MainSearchGridCTRL contains all the action buttons for main search results
    /// </summary>
    public class MainSearchGridCTRL : ModuleGridCTRL
    {
        #region toolbar keys
        /// <summary>
        /// Each key is both the id given to AddButton and the key later passed to Tool, SetImage
        /// and ApplyType, so changing a value changes both sides together.
        /// </summary>
        public const string ShowDetail = "tbData_ShowDetail";
        public const string ShowDynFields = "tbData_ShowDynFields";
        public const string PlanActivity = "tbData_PlanActivity";
        public const string NewContactReport = "tbData_NewContactReport";
        public const string MultiProfile = "tbData_MultiProfile";
        public const string UpdateRequest = "tbData_UpdateRequest";
        public const string ContactInfoEdit = "tbData_ContactInfoEdit";
        public const string PersonOnlineEdit = "tbData_PersonOnlineEdit";
        public const string SyteviaPersonOnlineEdit = "tbData_SyteviaPersonOnlineEdit";
        public const string Export = "tbData_Export";
        public const string Email = "tbData_Email";
        public const string ConsultingModule = "tbData_ConsultingModule";
        public const string MarkTopClients = "tbKPD_MarkAsTop1";
        public const string TMDetail = "tbData_TMDetail";
        public const string SegmentSearch = "tbSegmentator_BasicSearch";
        public const string SegmentTargetGroup = "tbSegmentator_TargetGroupSearch";
        public const string TemplateExport = "tbTemplates_cmdTemplateExport";
        private const string TemplateCombo = "tbTemplates_cmbTemplate";
        /// <summary>
        /// Entries 0 and 1 name the data and KPD toolbars built in InitializeToolbars, and
        /// "tbarTemplates" matches the pivot template bar; EnableRowTools toggles all four names as
        /// one group, so a new row-dependent toolbar belongs in this array.
        /// </summary>
        private static readonly string[] RowToolbars = new[] { "tbarData", "tBarKPD", "tbarTemplates", "tbContracts" };
        #endregion

        /// <summary>
        /// Assigned once in InitializeToolbars and null before that; ApplyType dereferences it
        /// directly.
        /// </summary>
        public WpfColumnConfigToolbar ConfigToolbar { get; private set; }


        /// <summary>
        /// Add toolbars and buttons
        /// </summary>
        /// <param name="selector">Used by the contract toolbar and modifies contents when selection changes</param>
        /// <param name="isPerson">Person or institution mode</param>
        /// <param name="showTargetGroups">Show target groups main search is filtered by</param>
        public void InitializeToolbars(IObjectSelector selector, bool isPerson, bool showTargetGroups)
        {
            // This list is passed to only some AddButton calls; TMDetail, ContactInfoEdit, the
            // online-edit, Export, Email and Consulting buttons receive no hidden list here.
            var hiddenButtons = AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.SearchModuleSetting>().HiddenToolbarButtons;

            var dataToolbars = AddToolbar(MainSearchGridCTRL.RowToolbars[0], 0, 0, "Main Toolbar");
            var kpdToolbar = AddToolbar(MainSearchGridCTRL.RowToolbars[1], 0, 1, "KPD Toolbar");
            // The KPD toolbar is created even when target groups are not shown, so its buttons
            // still exist and are toggled through RowToolbars; showTargetGroups controls only its
            // visibility.
            kpdToolbar.IsVisible = showTargetGroups;
            
            
            if( AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Clients, welvolor.dalnetix.Core.Values.ActionType.Edit))
                AddButton(kpdToolbar, MainSearchGridCTRL.MarkTopClients, "Target group editor", "TargetGroup.png", hiddenButtons);      
            if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Telemarketing, welvolor.dalnetix.Core.Values.ActionType.New))
                AddButton(kpdToolbar, MainSearchGridCTRL.TMDetail, "TM Detail", "TM_detail.png");
            
            AddButton(dataToolbars, ShowDetail, "Show detail...", "User.png", hiddenButtons);
            AddButton(dataToolbars, ShowDynFields, "Person Profile", "User_profil.png", hiddenButtons);
            // The condition is negated: Plan Activity and Contact Report are added only for users
            // who lack the ClientPackages Create_generic right.
            if (!AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ClientPackages, welvolor.dalnetix.Core.Values.ActionType.Create_generic))
            {
                AddButton(dataToolbars, PlanActivity, "Plan Activity", "Visit_new.png", hiddenButtons);
                AddButton(dataToolbars, NewContactReport, "Contact Report", "ContactReport.png", hiddenButtons);
            }
            AddButton(dataToolbars, MultiProfile, "Multi-Profiles", "Profil_multi.png", hiddenButtons);
            AddButton(dataToolbars, UpdateRequest, "Request Update", "Institution_updateRequest.png", hiddenButtons);
                        
            // Either of the two institution-officer rights is enough to add the contact edit
            // button.
            if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ClientPersons, welvolor.dalnetix.Core.Values.ActionType.IsInstitutionOfficer) || AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ClientPersons, welvolor.dalnetix.Core.Values.ActionType.IsInstitutionOfficerModified))
                AddButton(dataToolbars, ContactInfoEdit, "Edit Contact Info", "Edit_contact.png");
            if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ClientPersons,welvolor.dalnetix.Core.Values.ActionType.IsAccountResponsible))
                AddButton(dataToolbars, PersonOnlineEdit, "Edit Person Online", "User_add.png");
            // Same caption and image as PersonOnlineEdit but a different key, so a user holding
            // both rights gets two identically labelled buttons that are told apart only by key.
            if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ClientPersons, welvolor.dalnetix.Core.Values.ActionType.IsOutsourceContact))
                AddButton(dataToolbars, SyteviaPersonOnlineEdit, "Edit Person Online", "User_add.png");                   
            
            if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Browse, welvolor.dalnetix.Core.Values.ActionType.Export))
                AddButton(dataToolbars, Export, "Export", "Export.png");
            // Unlike its neighbours, the e-mail button depends on a system setting rather than a
            // role.
            if (AppSession.Instance.SystemInfo.Values.MainSearch_ShowSendEmails)
                AddButton(dataToolbars, Email, "Send e-mails", "sendEmail.png");
            if(AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Consulting, welvolor.dalnetix.Core.Values.ActionType.View))
                AddButton(dataToolbars, ConsultingModule, "Consulting Module", "Makler.png");

            if (AppSession.Instance.HasRightsForContracts())
            {
                // The contract toolbar is built on the shared Toolbars collection with the
                // caller's selector, so it follows selection changes; its hidden buttons come from
                // the contract module setting, not the search module list.
                var binder = new WpfContractToolbar(Toolbars, selector, ContractToolbar.ContractToolbarType.All, false, AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().HiddenContractToolbarButtons, 0, 2);
            }
            
            // The initial column configuration key follows isPerson; ApplyType switches it when
            // the selection type changes.
            ConfigToolbar = new WpfColumnConfigToolbar(Toolbars, isPerson ? SearchConfigVO.ConfigKey.MainSearchPerson : SearchConfigVO.ConfigKey.MainSearchInstitution, true, true, Grid, 1, 1, null);
            // The segmentation bar and its two buttons exist only when the segmentator setting is
            // not the empty string; EnableSegmentation toggles the bar by name afterwards.
            if (AppSession.Instance.SystemInfo.Values.SegementatorRDL != "")
            {
                var tbar = AddToolbar("tbarSegmentation", 1, 2, "Segmentation");
                AddButton(tbar, MainSearchGridCTRL.SegmentSearch, "Segmentate search result", "tbSegmentator_BasicSearch.png");
                AddButton(tbar, MainSearchGridCTRL.SegmentTargetGroup, "Segmentate target group", "tbSegmentator_TargetGroupSearch.png");
            }
            
            InitializeTemplates();
        }

        /// <summary>
        /// Adds the pivot template bar only when ShowPivotTableExport is set. It creates the
        /// template folder if needed and fills the combo from its spreadsheet files. Any exception
        /// is shown through showErrorMessage instead of being thrown, so InitializeToolbars still
        /// completes.
        /// </summary>
        private void InitializeTemplates()
        {
            try
            {
                if (!AppSession.Instance.SystemInfo.Values.ShowPivotTableExport)
                    return;

                var toolbarTemplate = AddToolbar("tbarTemplates", 2, 1, "Pivot Table Template");
                toolbarTemplate.AddLabel( "tbTemplates_lblTemplate", SharedStringsHelper.Text("tbTemplates_lblTemplate", "Pivot Table Template :"));

                var comboTemplate = AddCombo(toolbarTemplate, MainSearchGridCTRL.TemplateCombo, 200);
                if (!Directory.Exists(ClientWinCFG.PivotTableTemplateFolder))
                    Directory.CreateDirectory(ClientWinCFG.PivotTableTemplateFolder);
                var di = new DirectoryInfo(ClientWinCFG.PivotTableTemplateFolder);
                // With a three-character extension pattern, .NET also matches longer extensions,
                // so both Sales.xls and Sales.xlsx are listed.
                foreach (var file in di.GetFiles("*.xls"))
                {
                    // The item value is the full path and the display text is the bare name; for
                    // example, a file named Sales.xlsx in the folder appears as "Sales" with its
                    // full path as the value.
                    comboTemplate.ComboItems.Add(new ToolbarComboItem(file.FullName, Path.GetFileNameWithoutExtension(file.Name), false));
                }
                // With no matching files, FirstOrDefault yields null and nothing is selected.
                comboTemplate.SelectedComboItem = comboTemplate.ComboItems.FirstOrDefault();
                AddButton(toolbarTemplate, MainSearchGridCTRL.TemplateExport, "Export Templated", "Export.png");
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Returns the full path stored as the selected item's value, or null when the template bar
        /// or its selection is absent or the value is not a string.
        /// </summary>
        public string SelectedTemplate => Tool(MainSearchGridCTRL.TemplateCombo)?.SelectedValue as string;

        /// <summary>
        /// Enable toolbar items related to selected data rows
        /// </summary>
        /// <param name="enable">Enable disable mode</param>
        public void EnableRowTools( bool enable)
        {
            // Uses the same name array as creation, so the data, KPD, template and contract bars
            // switch together.
            EnableToolbars(MainSearchGridCTRL.RowToolbars, enable);
        }

        public void EnableSegmentation(bool enable)
        {
            EnableToolbars(new string[] { "tbarSegmentation" }, enable);
        }

        /// <summary>
        /// Update button images and texts when selection changes between person and institution
        /// </summary>
        /// <param name="isPerson">true if selection is person, false if institution</param>
        public void ApplyType(bool isPerson)
        {
            // Only the image names change here; the keys stay the same, so handlers and enable
            // calls keep working.
            SetImage(MainSearchGridCTRL.ShowDetail, isPerson ? "User.png" : "Institution.png");
            SetImage(MainSearchGridCTRL.ShowDynFields, isPerson ? "User_profil.png" : "Institution_profil.png");
            SetImage(MainSearchGridCTRL.UpdateRequest, isPerson ? "User_updateRequest.png" : "Institution_updateRequest.png");
            // Only the profile button needs a caption change; each caption has a fallback text for
            // when no shared string is found.
            var profilBtn = Tool(MainSearchGridCTRL.ShowDynFields);
            if (profilBtn != null)
                profilBtn.Caption = isPerson ? SharedStringsHelper.Text("tbData_ShowDynFieldsPers", "Person Profile") : SharedStringsHelper.Text("tbData_ShowDynFieldsInst", "Institution Profile");
            // Segmentation is available only for persons, so an institution selection disables the
            // bar.
            EnableSegmentation(isPerson);
            // This throws if InitializeToolbars has not run, because ConfigToolbar would still be
            // null.
            this.ConfigToolbar.SwitchConfigKey(isPerson ? SearchConfigVO.ConfigKey.MainSearchPerson : SearchConfigVO.ConfigKey.MainSearchInstitution);
        }

        /// <summary>
        /// Skips keys with no tool, such as buttons left out by a role check or setting.
        /// </summary>
        private void SetImage(string key, string image)
        {
            var tool = Tool(key);
            if (tool != null)
                tool.ImageName = image;
        }


    }
}
