/*
 * Edits a person record together with several configurable custom-profile fields (politically
 * exposed status and a four-part mailing address) and the person's set of citizenships. The
 * constructor reads which profile items are configured, InitializeData loads their current values
 * and the stored citizenships into bindable properties, and CreatePersonDto turns those properties
 * back into the DTO sent for saving. SavePersonInternal then writes each profile value and
 * reconciles stored citizenships against the saved ones. An institution picker dialog is matched
 * back to this view model by a per-request token. A profile field whose id is null is skipped at
 * every stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings;
using Resources = dalnetix.Client.Win.SharedStrings.Resources;

namespace dalnetix.Client.Presentation.Details
{
    public class PersonOnlineEditViewModel : PersonOnlineEditBaseViewModel<PersonSimpleDto>
    {
        private static readonly ILogger Log =
            Serilog.Log.ForContext<PersonOnlineEditViewModel>();
        
        /// <summary>
        /// Nullable profile item ids read from the module settings. Null means the field is not
        /// configured: InitializeData, PoliticalyExposedOptionList and CreatePersonDto all skip it,
        /// so no value is loaded or sent.
        /// </summary>
        protected Guid? politicalyExposedProfileId = null;
        protected Guid? mailingAddressStreetProfileId = null;
        protected Guid? mailingAddressCityProfileId = null;
        protected Guid? mailingAddressZipProfileId = null;
        protected Guid? mailingAddressCountryProfileId = null;

        /// <summary>
        /// Only positions and person types whose keys appear in these arrays are offered; keys are
        /// compared by exact string equality.
        /// </summary>
        private static readonly string[] AllowedPositionKeys =
            { "CHILD", "PARENT", "K_29      " };
        private static readonly string[] AllowedPersonTypeKeys =
            { "SZP", "OSTATNI", "FROGLET", "DOPFROG", "KAPITOL", "PROFIL_FROGLET", "ZEMREL" };

        private List<PositionVO> _positions;
        public List<PositionVO> Positions
        {
            get
            {
                // Built on first access and kept per instance. Later changes to PositionSL are not
                // picked up by this view model.
                if (_positions == null)
                {
                    _positions = PositionSL.Instance.List
                        .Where(p => AllowedPositionKeys.Contains(p.Key))
                        .OrderBy(p => p.PositionName)
                        .ToList();
                }
                return _positions;
            }
        }

        /// <summary>
        /// Static, so the first instance to read PersonTypes fills it and every later instance
        /// reuses that list.
        /// </summary>
        private static List<PersonTypeVO> _personTypes = null;
        public List<PersonTypeVO> PersonTypes
        {
            get
            {
                if (_personTypes == null)
                {
                    // Sorts by a fixed rank rather than by name. FROGLET comes first (0) and
                    // OSTATNI last among the ranked keys (5). SZP is allowed but has no rank, so
                    // it gets 1000 and sorts after all of them. OrderBy is stable, so equal ranks
                    // keep their source order.
                    _personTypes =
                        DramerexTypeSL<PersonTypeVO>.Instance.List
                            .Where(t => AllowedPersonTypeKeys.Contains(t.TypeKey))
                            .OrderBy(t => t.TypeKey switch
                            {
                                "FROGLET"       => 0,
                                "PROFIL_FROGLET" => 1,
                                "DOPFROG"       => 2,
                                "ZEMREL"        => 3,
                                "KAPITOL"       => 4,
                                "OSTATNI"       => 5,
                                _               => 1000
                            })
                            .ToList();
                }

                return _personTypes;
            }
        }


        private List<string> _PoliticalyExposedOptionList;
        private Dictionary<string, object> _selectedCitizenship = new Dictionary<string, object>();
        private readonly DialogListener _changeInstitutionDL = new DialogListener();

        public PersonOnlineEditViewModel()
            : base()
        {
            // Each setting is read separately; any id left null here disables the matching field
            // for the lifetime of this instance.
            this.politicalyExposedProfileId = IAppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().PoliticalyExposedProfileId;
            this.mailingAddressStreetProfileId = IAppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().MailingAddress_Street_ProfileId;
            this.mailingAddressCityProfileId = IAppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().MailingAddress_City_ProfileId;
            this.mailingAddressZipProfileId = IAppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().MailingAddress_ZIP_ProfileId;
            this.mailingAddressCountryProfileId = IAppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().MailingAddress_Country_ProfileId;

            // Countries are cloned so the picker list can gain an extra entry without touching the
            // shared GeoUnitSL list.
            this.CitizenshipList = GeoUnitSL.Instance.Countries.Select(x => x.Clone()).ToList();
            // Placeholder "not selected" entry with an empty id, inserted at index 0.
            // CreatePersonDto filters out citizenships with Guid.Empty, so choosing it stores
            // nothing.
            var notSelectedCountry = new GeoUnitVO
            {
                Id = Guid.Empty,
                GeoUnitName = Resources.Strings.lblNotSelected,
            };
            notSelectedCountry.SetEmptyId();
            this.CitizenshipList.Insert(0, notSelectedCountry);
        }

        public override BaseViewModel.InitializeErrorInfo InitializeData(params object[] parameters)
        {
            // Base initialization runs first because the profile lookups and citizenship load
            // below use ContactObject.Values.Id, which the base is expected to have set.
            this.SetBusy();
            var baseResult = base.InitializeData(parameters);
            if (this.politicalyExposedProfileId != null)
            {
                // Each configured profile item is looked up for this contact's id. A missing value
                // leaves the property null through the null-conditional chain rather than
                // throwing.
                var profileItem = new DynFldItemBO(new DynFldItemVO(this.politicalyExposedProfileId.Value));
                this.PoliticalyExposed = profileItem.findValue(ContactObject.Values.Id)?.Value?.ToString();
            }
            if (this.mailingAddressStreetProfileId != null)
            {
                var profileItem = new DynFldItemBO(new DynFldItemVO(this.mailingAddressStreetProfileId.Value));
                this.MailingAddress_Street = profileItem.findValue(ContactObject.Values.Id)?.Value?.ToString();
            }
            if (this.mailingAddressCityProfileId != null)
            {
                var profileItem = new DynFldItemBO(new DynFldItemVO(this.mailingAddressCityProfileId.Value));
                this.MailingAddress_City = profileItem.findValue(ContactObject.Values.Id)?.Value?.ToString();
            }
            if (this.mailingAddressZipProfileId != null)
            {
                var profileItem = new DynFldItemBO(new DynFldItemVO(this.mailingAddressZipProfileId.Value));
                this.MailingAddress_Zip = profileItem.findValue(ContactObject.Values.Id)?.Value?.ToString();
            }
            if (this.mailingAddressCountryProfileId != null)
            {
                var profileItem = new DynFldItemBO(new DynFldItemVO(this.mailingAddressCountryProfileId.Value));
                // The country is stored as text. It is turned back into a GeoUnitVO by comparing
                // it with GeoUnitName. If nothing matches, MailingAddress_Country keeps its
                // previous value, which is null on first load. CreatePersonDto writes DisplayName
                // back.
                var countryName = profileItem.findValue(ContactObject.Values.Id)?.Value?.ToString();
                if (!string.IsNullOrEmpty(countryName))
                {
                    this.MailingAddress_Country = GeoUnitSL.Instance.Countries.FirstOrDefault(x => x.GeoUnitName == countryName);
                }
            }

            // Stored citizenships are loaded into the contact and then mirrored into
            // SelectedCitizenship, keyed by DisplayName. ToDictionary throws if two selected
            // countries share a DisplayName.
            ContactObject.Values.Citizenship = CitizenshipBO.ListForPerson(ContactObject.Values.Id).ToList();
            this.SelectedCitizenship = GeoUnitSL.Instance.Countries
                .Where(x => this.ContactObject.Values.Citizenship.Select(cit => cit.GeoUnit.Id).Contains(x.Id))
                .ToDictionary(x => x.DisplayName, x => x as object
                );

            this.SetIdle();

            // Never returns null; a fresh error info object stands in for a null base result.
            return baseResult ?? new BaseViewModel.InitializeErrorInfo();
        }

        #region Public properties

        public List<GeoUnitVO> CitizenshipList { get; set; }

        /// <summary>
        /// Rebuilt from GeoUnitSL on every read, so each binding access produces a new dictionary.
        /// </summary>
        public Dictionary<string, object> CitizenshipDictionary => GeoUnitSL.Instance.Countries.ToDictionary(
            x => x.DisplayName,
            x => (object)x
        );

        public List<string> PoliticalyExposedOptionList
        {

            get
            {
                // Options come from the profile item's ListValues split on '|'. For example
                // "A|B|C" gives three entries. With no configured profile id the list stays empty,
                // and that empty list is cached too.
                if (_PoliticalyExposedOptionList == null)
                {
                    _PoliticalyExposedOptionList = new List<string>();
                    if (this.politicalyExposedProfileId != null)
                    {
                        var profileItem = new DynFldItemBO(new DynFldItemVO(this.politicalyExposedProfileId.Value));
                        // ensureLoaded is needed here because, unlike InitializeData, this reads
                        // the item's own definition (ListValues) and not a stored value.
                        profileItem.ensureLoaded();
                        _PoliticalyExposedOptionList.AddRange(profileItem.Values.ListValues.Split('|'));
                    }
                }
                return _PoliticalyExposedOptionList;
            }
        }

        public Dictionary<string, object> SelectedCitizenship
        {
            get => _selectedCitizenship;
            set
            {
                _selectedCitizenship = value;
                RaisePropertyChanged("SelectedCitizenship");
            }
        }

        private string _politicalyExposed;
        public string PoliticalyExposed
        {
            get => _politicalyExposed;
            set
            {
                _politicalyExposed = value;
                RaisePropertyChanged("PoliticalyExposed");
            }
        }

        private string _mailingAddress_Street;
        public string MailingAddress_Street
        {
            get => _mailingAddress_Street;
            set
            {
                _mailingAddress_Street = value;
                RaisePropertyChanged("MailingAddress_Street");
            }
        }

        private string _mailingAddress_City;
        public string MailingAddress_City
        {
            get => _mailingAddress_City;
            set
            {
                _mailingAddress_City = value;
                RaisePropertyChanged("MailingAddress_City");
            }
        }

        private string _mailingAddress_Zip;
        public string MailingAddress_Zip
        {
            get => _mailingAddress_Zip;
            set
            {
                _mailingAddress_Zip = value;
                RaisePropertyChanged("MailingAddress_Zip");
            }
        }

        private GeoUnitVO _mailingAddress_Country;
        public GeoUnitVO MailingAddress_Country
        {
            get => _mailingAddress_Country;
            set
            {
                _mailingAddress_Country = value;
                RaisePropertyChanged("MailingAddress_Country");
            }
        }

        #endregion Public properties

        #region Commands

        private void ChangeInstitutionCompleted(object sender, DialogCompletedEventArgs e)
        {
            // Detaches before anything else, so this handler runs at most once per
            // ChangeInstitution call.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= this.ChangeInstitutionCompleted;

            // The token check ignores completions of dialogs opened by other callers through the
            // shared GuiRequestor.
            if (!e.Token.Equals(_changeInstitutionDL.Token))
            {
                return;
            }

            if (e.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The search form returns the chosen institution as the first parameter. A
                    // missing or wrongly typed parameter ends up in the catch and is shown to the
                    // user.
                    var institution = (InstitutionBO)e.Parameters[0];

                    institution.ensureLoaded();
                    this.ContactObject.Workplace.Values.Institution = institution.Values;
                    // The notification is raised for ContactObject as a whole, so bindings to
                    // nested workplace fields refresh.
                    this.RaisePropertyChanged("ContactObject");
                }
                catch (Exception ex)
                {
                    IAppSession.Instance.ShowErrorMessage(ex);
                }
            }
        }

        public void ChangeInstitution()
        {
            // A new token per call means a completion that belongs to an earlier request fails the
            // token check in ChangeInstitutionCompleted.
            this._changeInstitutionDL.NewToken();
            // Subscribes before opening the dialog so the completion event cannot arrive before
            // the handler is attached.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += this.ChangeInstitutionCompleted;
            try
            {
                GuiRequestor.Instance.DemandFormDisplay(
                    GuiRequestor.FormTypes.MainSearchFRM,
                    true,
                    _changeInstitutionDL.Token,
                    "institution",
                    DialogCompletedNotifyType.DialogCompleted);

            }
            catch (Exception ex)
            {
                IAppSession.Instance.ShowErrorMessage(ex);
            }
        }

        public void RemoveInstitution()
        {
            // Both the workplace id and its institution are cleared so neither is carried into the
            // DTO.
            ContactObject.Workplace.Values.Id = Guid.Empty;
            ContactObject.Workplace.Values.Institution = null;
            RaisePropertyChanged("ContactObject");
        }

        #endregion Commands

        protected override PersonSimpleDto CreatePersonDto()
        {
            // Rebuilds the contact's citizenships from the UI selection, dropping the placeholder
            // (Guid.Empty). Selecting the placeholder plus one country therefore yields one
            // CitizenshipVO.
            ContactObject.Values.Citizenship = SelectedCitizenship
                .Where(x => (x.Value as GeoUnitVO).Id != Guid.Empty)
                .Select(x => new CitizenshipVO{GeoUnit = x.Value as GeoUnitVO})
                .ToList();

            var person = DtoHelper.CreateDto(ContactObject);

            // CreateDto may leave the list null, and the profile values below are appended to it.
            if (person.CustomProfileList == null)
            {
                person.CustomProfileList = new List<DFValueDto>();
            }

            // One DFValueDto is added per configured field, tied to the person by RelatedObject.
            // Null values are sent as they are. SavePersonInternal later writes these entries from
            // the saved DTO.
            if (this.politicalyExposedProfileId != null)
            {
                person.CustomProfileList.Add(new DFValueDto
                {
                    ItemId = this.politicalyExposedProfileId.Value,
                    Value = this.PoliticalyExposed,
                    RelatedObject = person.Id
                    
                });
            }
            if (this.mailingAddressStreetProfileId != null)
            {
                person.CustomProfileList.Add(new DFValueDto
                {
                    ItemId = this.mailingAddressStreetProfileId.Value,
                    Value = this.MailingAddress_Street,
                    RelatedObject = person.Id
                    
                });
            }
            if (this.mailingAddressCityProfileId != null)
            {
                person.CustomProfileList.Add(new DFValueDto
                {
                    ItemId = this.mailingAddressCityProfileId.Value,
                    Value = this.MailingAddress_City,
                    RelatedObject = person.Id
                    
                });
            }
            if (this.mailingAddressZipProfileId != null)
            {
                person.CustomProfileList.Add(new DFValueDto
                {
                    ItemId = this.mailingAddressZipProfileId.Value,
                    Value = this.MailingAddress_Zip,
                    RelatedObject = person.Id
                    
                });
            }
            if (this.mailingAddressCountryProfileId != null)
            {
                person.CustomProfileList.Add(new DFValueDto
                {
                    ItemId = this.mailingAddressCountryProfileId.Value,
                    Value = this.MailingAddress_Country?.DisplayName,
                    RelatedObject = person.Id
                    
                });
            }
            // An empty country id, for example from the placeholder entry, is normalized to null
            // before sending.
            if (person.Address.CountryId != null && person.Address.CountryId == Guid.Empty)
            {
                person.Address.CountryId = null;
            }
            
            return person;
        }

        /// <summary>
        /// Relative path of the remote call the base class uses to save the DTO.
        /// </summary>
        protected override string RemoteSaveMethod => "Consulting/SavePerson";

        /// <summary>
        /// Returns an error message to block the save, or null to allow it. Both BirthNumber and
        /// Ico empty gives the message; either one filled passes.
        /// </summary>
        protected override string ValidateBeforeSave()
        {
            if (string.IsNullOrEmpty(ContactObject.Values.BirthNumber) &&
                string.IsNullOrEmpty(ContactObject.Values.Ico))
            {
                return Resources.Strings.msgWsExceptionIcoAndBirthNumberEmpty;
            }
            return null;
        }

        protected override PersonSimpleDto SavePersonInternal()
        {
            // A null result from the base save skips all follow-up writes below and is passed on
            // as null.
            var savedPerson = base.SavePersonInternal();
            if (savedPerson == null)
            {
                return null;
            }

            // Profile values are written from the saved DTO's list, so they use the person id
            // returned by the save.
            foreach (var item in savedPerson.CustomProfileList)
            {
                DynFldItemBO.saveValue(item.RelatedObject, item.ItemId, item.Value, IAppSession.Instance.DataOwnerUser.Values, false);
            }

            // Citizenships are reconciled by country id. Stored {A,B} and saved {B,C} delete A,
            // add C and leave B untouched.
            var contList = CitizenshipBO.ListForPerson(ContactObject.Values.Id);
            if (savedPerson.Citizenship != null && savedPerson.Citizenship.Any())
            {
                foreach (var cb in contList)
                {
                    if (!savedPerson.Citizenship.Select(x => x.GeoUnitId).Contains(cb.GeoUnit.Id))
                    {
                        new CitizenshipBO(cb).Delete(IAppSession.Instance.DataOwnerUser.Values);
                    }
                }

                foreach (var cit in savedPerson.Citizenship)
                {
                    if (!contList.Select(x => x.GeoUnit.Id).Contains(cit.GeoUnitId))
                    {
                        // New rows keep the saved citizenship's id. GeoUnit is resolved from the
                        // shared country list and is null if that id is not a known country.
                        var addCit = new CitizenshipVO
                        {
                            Id = cit.Id,
                            Person = new PersonVO(cit.PersonId.Value),
                            GeoUnit = GeoUnitSL.Instance.Countries.FirstOrDefault(c => c.Id == cit.GeoUnitId),
                        };

                        new CitizenshipBO(addCit).Save(IAppSession.Instance.DataOwnerUser.Values);
                    }
                }
            }
            else
            {
                // A null or empty saved citizenship list removes every stored citizenship of this
                // person.
                foreach (var cb in contList)
                {
                    new CitizenshipBO(cb).Delete(IAppSession.Instance.DataOwnerUser.Values);
                }
            }

            return savedPerson;
        }
    }
}
