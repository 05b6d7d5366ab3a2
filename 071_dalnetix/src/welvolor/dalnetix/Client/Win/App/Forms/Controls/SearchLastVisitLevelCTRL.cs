/*
 * Filter control for a search that lets the user pick green, blue and red last-visit bands and,
 * optionally, restrict results to selected profile values. At construction, InitializeComponents
 * reads the search settings through the service locator. It builds one simple set of bands and,
 * per customer type, advanced bands keyed by visit group, then looks up the profile name and
 * values for each type that has a profile id. Setting SearchFilter rebinds the multi-select combo
 * to that option's values, rebuilds the tooltips and then enables controls. EnableControl reads
 * the tooltip text, so tooltips must be rebuilt before it runs.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Controls;
using Dalnetix.Common;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Settings;
using Seltevan.Common;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Domain;

namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    public partial class SearchLastVisitLevelCTRL : AppBaseUserControl
    {
        #region Variables

        #endregion Variables

        #region Properties
        /// <summary>
        /// The member names PERSON and INSTITUTION are compared with the upper-cased CustomerType
        /// of each advanced setting, so renaming them changes which settings are matched. Only
        /// those two options are ever used as dictionary keys, so under UNDEFINED every
        /// option-keyed lookup misses and the simple bands apply.
        /// </summary>
        public enum SearchFilterOption { UNDEFINED, PERSON, INSTITUTION };

        /// <summary>
        /// Starts as UNDEFINED, the enum's first member, until a caller assigns SearchFilter.
        /// </summary>
        private SearchFilterOption _searchFilterOption;

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public SearchFilterOption SearchFilter 
        { 
            get 
            {
                return _searchFilterOption;
            }
            // There is no equality check, so assigning the current value rebinds the combo and
            // rebuilds the tooltips again.
            set
            {
                _searchFilterOption = value;

                // Must run before EnableControl: it refreshes the Red, Blue and Green tooltip text
                // that EnableControl uses to enable each color checkbox.
                updateforOption();
                EnableControl();
            }
        }
        /// <summary>
        /// True only when the current option has both advanced bands and a profile id. Any advanced
        /// setting adds both the PERSON and INSTITUTION keys, so the profile id usually decides.
        /// For example, if only PERSON rows exist but an institution profile id is set, INSTITUTION
        /// still counts as advanced with an empty group map, its joined texts are empty, and its
        /// color checkboxes get disabled.
        /// </summary>
        public bool UseAdvancedLastVisitLevels
        {
            get
            {
                return AdvancedVisitLevels.ContainsKey(SearchFilter)
                       && ProfileId.ContainsKey(SearchFilter);
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool FilterByProfile
        {
            get { return chkFilterByProfile.Checked; }
            set { chkFilterByProfile.Checked = value;}
        }

        /// <summary>
        /// Null when no profile id was configured for the current option, which includes UNDEFINED.
        /// </summary>
        public Guid? FilterByProfileId
        {
            get
            {
                if (!ProfileId.ContainsKey(SearchFilter))
                {
                    return null;
                }

                return ProfileId[SearchFilter];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public List<String> FilteredProfileValues
        {
            get
            {
                // Never returns null: a null selection becomes a new empty list. Cast throws
                // InvalidCastException if a selected value member is not a string.
                return multiSelectComboctrl1.SelectedValueMembers?.Cast<String>().ToList() ?? new List<string>();
            }
            set
            {
                multiSelectComboctrl1.SelectedValueMembers = value;
            }
        }


        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool FilterGreen
        { 
            get { return chkGreen.Checked; }
            set {  chkGreen.Checked = value;}
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool FilterBlue
        {
            get { return chkBlue.Checked; }
            set { chkBlue.Checked = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool FilterRed
        {
            get { return chkRed.Checked; }
            set { chkRed.Checked = value; }
        }

        /// <summary>
        /// True when at least one color band is checked.
        /// </summary>
        public bool FilterByColor => FilterBlue || FilterRed || FilterGreen;

        /// <summary>
        /// Stays null unless the settings held at least one simple last-visit level. updateToolTips
        /// then skips the simple texts.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public VisitLevels SimpleVisitLevels
        {
            get;
            set;
        }
        /// <summary>
        /// Keyed by LastVisitGroup. Null until the settings contain advanced levels.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, VisitLevels> AdvancedPersonVisitLevels
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, VisitLevels> AdvancedInstitutionVisitLevels
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the same dictionary instances as AdvancedPersonVisitLevels and
        /// AdvancedInstitutionVisitLevels, so a change through either path shows in both.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Dictionary<SearchFilterOption, Dictionary<string, VisitLevels>> AdvancedVisitLevels
        {
            get;
            set;
        } = new Dictionary<SearchFilterOption, Dictionary<string, VisitLevels>>();

        /// <summary>
        /// Filled only for options whose profile id is set in the settings.
        /// UseAdvancedLastVisitLevels and FilterByProfileId depend on it.
        /// </summary>
        Dictionary<SearchFilterOption, Guid> ProfileId
        {
            get;
            set;
        } = new Dictionary<SearchFilterOption, Guid>();

        /// <summary>
        /// Read by updateToolTips to build the "Filter by" checkbox tooltip for the current option.
        /// </summary>
        Dictionary<SearchFilterOption, string> ProfileNames
        {
            get;
            set;
        } = new Dictionary<SearchFilterOption, string>();

        #region helper
        /// <summary>
        /// Working copies filled in InitializeComponents. The option-keyed dictionaries are what
        /// the rest of the control reads.
        /// </summary>
        Guid? profile_id_for_advanced_last_visit_level_person
        {
            get;
            set;
        }
        Guid? profile_id_for_advanced_last_visit_level_institution
        {
            get;
            set;
        }
        string profile_name_for_advanced_last_visit_level_person
        {
            get;
            set;
        }
        string profile_name_for_advanced_last_visit_level_institution
        {
            get;
            set;
        }
        List<string> profile_values_for_advanced_last_visit_level_person
        {
            get;
            set;
        } = new List<string>();
        List<string> profile_values_for_advanced_last_visit_level_institution
        {
            get;
            set;
        } = new List<string>();
        /// <summary>
        /// Per option, the advanced group keys offered in the multi-select combo. An empty list
        /// disables profile filtering in EnableControl.
        /// </summary>
        Dictionary<SearchFilterOption, List<string>> ProfileValues
        {
            get;
            set;
        } = new Dictionary<SearchFilterOption, List<string>>();
        #endregion
        /// <summary>
        /// A null bound is printed as "∞" in the tooltips.
        /// </summary>
        public class LevelRange
        {
            public Int32? From;
            public Int32? To;
        }
        /// <summary>
        /// Any band may stay null when no setting of that category exists.
        /// </summary>
        public class VisitLevels
        {
            public LevelRange RedLevelRange
            {
                get;
                set;
            }
            public LevelRange BlueLevelRange
            {
                get;
                set;
            }
            public LevelRange GreenLevelRange
            {
                get;
                set;
            }


        }

        /// <summary>
        /// The text actually shown on the red label. A null or empty value disables chkRed in
        /// EnableControl.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string RedToolTip
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string BlueToolTip
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string GreenToolTip
        {
            get;
            set;
        }
        /// <summary>
        /// Null unless the current option has advanced bands. When set, it is an empty string if no
        /// group has a red band.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string RedToolTipAdvanced
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string BlueToolTipAdvanced
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string GreenToolTipAdvanced
        {
            get;
            set;
        }
        /// <summary>
        /// Null when SimpleVisitLevels or its red band is null. Otherwise it does not depend on
        /// SearchFilter.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string RedToolTipSimple
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string BlueToolTipSimple
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string GreenToolTipSimple
        {
            get;
            set;
        }

        /// <summary>
        /// Copied from the settings in InitializeComponents. Categories 0, 1 and 2 feed the green,
        /// blue and red bands there.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Category0Color
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Category1Color
        {
            get;
            set;
        }
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Category2Color
        {
            get;
            set;
        }
        /// <summary>
        /// The settings object read from SearchSettingsProvider in InitializeComponents.
        /// </summary>
        SearchSettings SearchSettings
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// The designer's InitializeComponent must run first, because InitializeComponents
        /// localizes the controls it creates. Tooltips and enabled states are not applied here;
        /// that waits for SearchFilter to be set or Reset to be called.
        /// </summary>
        public SearchLastVisitLevelCTRL()
        {
            InitializeComponent();
            InitializeComponents();

        }

        #region public methods

        /// <summary>
        ///  Reset.
        /// </summary>
        public void Reset()
        {
            // Clearing the checks before EnableControl keeps the combo disabled, since it needs
            // chkFilterByProfile checked. SearchFilter and the combo's selected values are left as
            // they were.
            FilterGreen = false;
            FilterRed = false;
            FilterBlue = false;

            FilterByProfile = false;

            updateToolTips();

            EnableControl();

        }

        #endregion

        #region Private Methods
        private void InitializeComponents()
        {
            // In design mode it returns before the service locator is used, so the settings, bands
            // and profile lookups are all skipped.
            if (IsDesignMode) return;


            SearchSettingsProvider settingsProvider = Locator.Get<SearchSettingsProvider>();
            // The cast throws InvalidCastException if the provider's Settings is not a
            // SearchSettings.
            SearchSettings = (SearchSettings)settingsProvider.Settings;

            // Each band copies the configured To into From and From into To, so a LevelRange reads
            // from the configured upper bound down to the lower one. The tooltips print that
            // order, e.g. a setting From=30, To=60 shows as "60-30". A category that is missing
            // leaves its band null, so that band gets no tooltip.
            if (SearchSettings.LastVisitLevels.Count > 0)
            {
                // If several settings share a category, FirstOrDefault takes the first one. The
                // Any check makes sure FirstOrDefault finds an entry before its To and From are
                // read.
                SimpleVisitLevels = new VisitLevels
                {
                    RedLevelRange = !SearchSettings.LastVisitLevels.Any(l => l.Category == 2) ? null : new LevelRange()
                    {
                        From = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 2).To,
                        To = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 2).From
                    },
                    BlueLevelRange = !SearchSettings.LastVisitLevels.Any(l => l.Category == 1) ? null : new LevelRange()
                    {
                        From = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 1).To,
                        To = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 1).From
                    },
                    GreenLevelRange = !SearchSettings.LastVisitLevels.Any(l => l.Category == 0) ? null : new LevelRange()
                    {
                        From = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 0).To,
                        To = SearchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == 0).From
                    }
                };

            }

            if (SearchSettings.AdvancedLastVisitLevels.Count > 0)
            {
                AdvancedPersonVisitLevels = new Dictionary<string, VisitLevels>();
                AdvancedInstitutionVisitLevels = new Dictionary<string, VisitLevels>();

                // Entries whose upper-cased CustomerType is neither PERSON nor INSTITUTION are
                // skipped. Category values other than 0, 1 and 2 add an empty group but no band.
                SearchSettings.AdvancedLastVisitLevels.ForEach(l =>
                {
                    if (l.CustomerType.ToUpper() == SearchFilterOption.PERSON.ToString())
                    {
                        // A group's VisitLevels is created on first sight. A later entry with the
                        // same group and category replaces the earlier band, so here the last
                        // entry wins, unlike the simple levels. For example, a PERSON entry with
                        // group "A", category 2, From 90 and To null gives A's red band From=null
                        // and To=90, which shows as "A:∞-90".
                        if(!AdvancedPersonVisitLevels.ContainsKey(l.LastVisitGroup)) AdvancedPersonVisitLevels[l.LastVisitGroup] = new VisitLevels();
                        
                        VisitLevels personVisitLevel = AdvancedPersonVisitLevels[l.LastVisitGroup];
                        if(l.Category == 2)
                        {
                            personVisitLevel.RedLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                        if (l.Category == 1)
                        {
                            personVisitLevel.BlueLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                        if (l.Category == 0)
                        {
                            personVisitLevel.GreenLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                        
                    }
                    if (l.CustomerType.ToUpper() == SearchFilterOption.INSTITUTION.ToString())
                    {
                        if (!AdvancedInstitutionVisitLevels.ContainsKey(l.LastVisitGroup)) AdvancedInstitutionVisitLevels[l.LastVisitGroup] = new VisitLevels();
                        
                        // Despite its name, this variable holds the institution group's bands.
                        VisitLevels personVisitLevel = AdvancedInstitutionVisitLevels[l.LastVisitGroup];
                        if(l.Category == 2)
                        {
                            personVisitLevel.RedLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                        if (l.Category == 1)
                        {
                            personVisitLevel.BlueLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                        if (l.Category == 0)
                        {
                            personVisitLevel.GreenLevelRange = new LevelRange()
                            {
                                From = l.To,
                                To = l.From
                            };
                        }
                    }
                    // Both keys are set on every iteration to the same two dictionaries. After the
                    // loop, each option is present even if it got no entries.
                    AdvancedVisitLevels[SearchFilterOption.PERSON] = AdvancedPersonVisitLevels;
                    AdvancedVisitLevels[SearchFilterOption.INSTITUTION] = AdvancedInstitutionVisitLevels;
                });
            }

            // These may be null. Only an option with an id gets a name, values and a ProfileId
            // entry below.
            profile_id_for_advanced_last_visit_level_person = SearchSettings.ProfileIdForAdvancedLastVisitLevelPerson;
            profile_id_for_advanced_last_visit_level_institution = SearchSettings.ProfileIdForAdvancedLastVisitLevelInstitution;

            if(profile_id_for_advanced_last_visit_level_person.HasValue)
            {
                // The profile's display name comes from the loaded item's Values.DisplayName after
                // find.
                DynFldItemBO dynFldItemBO = new DynFldItemBO(new DynFldItemVO(profile_id_for_advanced_last_visit_level_person.Value));
                dynFldItemBO.find();
                profile_name_for_advanced_last_visit_level_person = dynFldItemBO.Values.DisplayName;
                profile_values_for_advanced_last_visit_level_person = new List<string>();
                
                if(AdvancedVisitLevels.ContainsKey(SearchFilterOption.PERSON))
                    profile_values_for_advanced_last_visit_level_person = AdvancedVisitLevels[SearchFilterOption.PERSON].Select(x => x.Key).ToList();

                ProfileNames[SearchFilterOption.PERSON] = profile_name_for_advanced_last_visit_level_person;
                ProfileValues[SearchFilterOption.PERSON] = profile_values_for_advanced_last_visit_level_person;
                // Setting ProfileId here is what lets UseAdvancedLastVisitLevels turn true for
                // PERSON.
                ProfileId[SearchFilterOption.PERSON] = profile_id_for_advanced_last_visit_level_person.Value;
                

            }
            if (profile_id_for_advanced_last_visit_level_institution.HasValue)
            {
                DynFldItemBO dynFldItemBO = new DynFldItemBO(new DynFldItemVO(profile_id_for_advanced_last_visit_level_institution.Value));
                dynFldItemBO.find();
                profile_name_for_advanced_last_visit_level_institution = dynFldItemBO.Values.DisplayName;
                profile_values_for_advanced_last_visit_level_institution = new List<string>();

                if (AdvancedVisitLevels.ContainsKey(SearchFilterOption.INSTITUTION))
                    profile_values_for_advanced_last_visit_level_institution = AdvancedVisitLevels[SearchFilterOption.INSTITUTION].Select(x => x.Key).ToList();


                ProfileNames[SearchFilterOption.INSTITUTION] = profile_name_for_advanced_last_visit_level_institution;
                ProfileValues[SearchFilterOption.INSTITUTION] = profile_values_for_advanced_last_visit_level_institution;
                // Same as the person branch: this entry switches INSTITUTION to advanced bands
                // when advanced levels exist.
                ProfileId[SearchFilterOption.INSTITUTION] = profile_id_for_advanced_last_visit_level_institution.Value;


            }
            Category0Color = SearchSettings.Category0Color;
            Category1Color = SearchSettings.Category1Color;
            Category2Color = SearchSettings.Category2Color;



            // Runs last, after the settings are loaded, on this control and the controls the
            // designer created.
            localizeUserControlControls(this);
        }
        /// <summary>
        /// Binds the combo to the same list instance stored in ProfileValues, or to a new empty
        /// list when the option has none. RefreshData then reloads the combo before the tooltips
        /// are rebuilt.
        /// </summary>
        private void updateforOption()
        {
            multiSelectComboctrl1.DataSource = ProfileValues.ContainsKey(SearchFilter) ? ProfileValues[SearchFilter] : new List<string>();
            multiSelectComboctrl1.RefreshData();
            updateToolTips();
        }

        private void updateToolTips()
        {
            // Every text is cleared first, so nothing from the previously selected option carries
            // over when a branch below is skipped.
            RedToolTip = null;
            BlueToolTip = null;
            GreenToolTip = null;

            GreenToolTipAdvanced = BlueToolTipAdvanced = RedToolTipAdvanced = null;
            GreenToolTipSimple = BlueToolTipSimple = RedToolTipSimple = null;
            if(AdvancedVisitLevels.ContainsKey(SearchFilter))
            {
                var visitLevelDictionary = AdvancedVisitLevels[SearchFilter];

                // Each group becomes "key:from-to", and the groups are joined with spaces. A null
                // bound prints as "∞", e.g. "A:90-∞ B:60-30". A group missing a category leaves
                // that LevelRange null and is left out of that band's text. The red text has no
                // spaces around the dash while blue and green do.
                RedToolTipAdvanced = string.Join(' ', visitLevelDictionary.Where(l => l.Value.RedLevelRange != null).Select(l => $"{l.Key}:{(l.Value.RedLevelRange.From.HasValue ? l.Value.RedLevelRange.From.Value.ToString() : "∞")}-{(l.Value.RedLevelRange.To.HasValue ? l.Value.RedLevelRange.To.Value.ToString() : "∞")}"));
                BlueToolTipAdvanced = string.Join(' ', visitLevelDictionary.Where(l => l.Value.BlueLevelRange != null).Select(l => $"{l.Key}:{(l.Value.BlueLevelRange.From.HasValue ? l.Value.BlueLevelRange.From.Value.ToString() : "∞")} - {(l.Value.BlueLevelRange.To.HasValue ? l.Value.BlueLevelRange.To.Value.ToString() : "∞")}"));
                GreenToolTipAdvanced = string.Join(' ', visitLevelDictionary.Where(l => l.Value.GreenLevelRange != null).Select(l => $"{l.Key}:{(l.Value.GreenLevelRange.From.HasValue ? l.Value.GreenLevelRange.From.Value.ToString() : "∞")} - {(l.Value.GreenLevelRange.To.HasValue ? l.Value.GreenLevelRange.To.Value.ToString() : "∞")}"));
            }
            // The simple texts are built whenever simple levels exist. Unlike red and blue, green
            // puts spaces around its dash, e.g. "60 - 30".
            if(SimpleVisitLevels != null)
            {
                RedToolTipSimple = SimpleVisitLevels.RedLevelRange == null ? null : (SimpleVisitLevels.RedLevelRange.From.HasValue ? SimpleVisitLevels.RedLevelRange.From.Value.ToString() : "∞") + "-" + (SimpleVisitLevels.RedLevelRange.To.HasValue ? SimpleVisitLevels.RedLevelRange.To.Value.ToString() : "∞");
                BlueToolTipSimple = SimpleVisitLevels.BlueLevelRange == null ? null : (SimpleVisitLevels.BlueLevelRange.From.HasValue ? SimpleVisitLevels.BlueLevelRange.From.Value.ToString() : "∞") + "-" + (SimpleVisitLevels.BlueLevelRange.To.HasValue ? SimpleVisitLevels.BlueLevelRange.To.Value.ToString() : "∞");
                GreenToolTipSimple = SimpleVisitLevels.GreenLevelRange == null ? null : (SimpleVisitLevels.GreenLevelRange.From.HasValue ? SimpleVisitLevels.GreenLevelRange.From.Value.ToString() : "∞") + " - " + (SimpleVisitLevels.GreenLevelRange.To.HasValue ? SimpleVisitLevels.GreenLevelRange.To.Value.ToString() : "∞");

            }

            // For example, PERSON with a profile id and advanced levels shows the advanced text.
            // INSTITUTION without a profile id falls back to the simple text.
            RedToolTip = UseAdvancedLastVisitLevels ? RedToolTipAdvanced : RedToolTipSimple;
            BlueToolTip = UseAdvancedLastVisitLevels ? BlueToolTipAdvanced : BlueToolTipSimple;
            GreenToolTip = UseAdvancedLastVisitLevels ? GreenToolTipAdvanced : GreenToolTipSimple;

            // A new tooltip info is assigned to each label on every call, replacing the previous
            // one.
            UltraToolTipInfo ultraToolTipInfoRed = new UltraToolTipInfo();
            ultraToolTipInfoRed.ToolTipTextFormatted = RedToolTip;
            this.ultraToolTipManager1.SetUltraToolTip(lblRed, ultraToolTipInfoRed);

            UltraToolTipInfo ultraToolTipInfoBlue = new UltraToolTipInfo();
            ultraToolTipInfoBlue.ToolTipTextFormatted = BlueToolTip;
            this.ultraToolTipManager1.SetUltraToolTip(lblBlue, ultraToolTipInfoBlue);

            UltraToolTipInfo ultraToolTipInfoGreen = new UltraToolTipInfo();
            ultraToolTipInfoGreen.ToolTipTextFormatted = GreenToolTip;
            this.ultraToolTipManager1.SetUltraToolTip(lblGreen, ultraToolTipInfoGreen);


            // When the option has no profile name, or the name is empty, the checkbox's tooltip is
            // not touched here.
            if(ProfileNames.ContainsKey(SearchFilter) && !string.IsNullOrEmpty(ProfileNames[SearchFilter]))
            {
                UltraToolTipInfo ultraTootlTipFilterByProfile = new UltraToolTipInfo();
                ultraTootlTipFilterByProfile.ToolTipTextFormatted = 
                    string.Format(SharedStringsHelper.Text("chkFilterByProfileToolTipText", "Filter by selected value of the profile '{0}'"), ProfileNames[SearchFilter]);

                this.ultraToolTipManager1.SetUltraToolTip(chkFilterByProfile, ultraTootlTipFilterByProfile);
            }
        }

        /// <summary>
        /// Expects updateToolTips to have run for the current option. The profile checkbox is
        /// enabled only when the option has at least one profile value, and the combo only when
        /// that checkbox is enabled and checked. Each color checkbox is enabled only when its
        /// tooltip text is non-empty. Disabling a control does not change its Checked state.
        /// </summary>
        private void EnableControl()
        {
            chkFilterByProfile.Enabled = ProfileValues.ContainsKey(SearchFilter) 
                && ProfileValues[SearchFilter] != null 
                && ProfileValues[SearchFilter].Count > 0 ;
            multiSelectComboctrl1.Enabled = chkFilterByProfile.Enabled && chkFilterByProfile.Checked;
            chkRed.Enabled = !string.IsNullOrEmpty(RedToolTip);
            chkBlue.Enabled = !string.IsNullOrEmpty(BlueToolTip);
            chkGreen.Enabled = !string.IsNullOrEmpty(GreenToolTip);
        }
        #endregion
        private void chkRangesByProfile_CheckedChanged(object sender, EventArgs e)
        {
            updateToolTips();            
        }
        private void multiSelectComboctrl1_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-evaluates the enabled states so the combo follows the "Filter by" checkbox.
        /// </summary>
        private void chkFilterByProfile_CheckedChanged(object sender, EventArgs e)
        {
            EnableControl();
        }
        private void chkGreen_CheckedChanged(object sender, EventArgs e)
        {
            
        }
        private void chkBlue_CheckedChanged(object sender, EventArgs e)
        {

        }
        private void chkRed_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
