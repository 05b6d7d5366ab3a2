/*
 * Edits a person contact whose regular address lives in ContactObject.Workplace and whose optional
 * mail address is held as the only entry of ContactObject.Values.Workplaces. InitializeData loads
 * the person through the "Sytevia/GetPerson" REST call and fills the contact object. It then
 * resolves the login from a local UserBO or from "Sytevia/GetUserByLogin". On save,
 * CreatePersonDto packs the contact, mail address and login. ValidateBeforeSave must return null
 * before SavePersonInternal runs. Afterwards the mail workplace is reloaded from the saved DTO, or
 * the server copies are deleted for an existing contact that no longer has one.
 */
using System.Linq;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Serilog;
using welvolor.dalnetix.Client.Win.App;
using welvolor.dalnetix.Core.Objects.StaticLists;
using PRIVONOR.Core.Query;
using Welvolor.Dalnetix.Common;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.SYTEVIA.Language;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Net.Mail;

namespace dalnetix.Client.Presentation.Details
{

    public class SyteviaPersonEditViewModel : PersonOnlineEditBaseViewModel<SyteviaContactDetailDto>
    {
        #region Fields

        private static readonly ILogger Log = Serilog.Log.ForContext<SyteviaPersonEditViewModel>();

        /// <summary>
        /// This is null when ContactObject, its values or the workplace list is missing, or when no
        /// workplace has a mail-type address.
        /// </summary>
        public WorkplaceVO MailWorkplace => ContactObject?.Values?.Workplaces?.FirstOrDefault(w => w.Address.Type.IsMailAddress);

        public bool HasMailAddress
        {
            get => MailWorkplace != null;
            // Setting true replaces the whole list with one new workplace holding an empty address
            // of the first mail address type. Setting false sets the list to null. Either way any
            // other entries are dropped, and the dependent properties are re-raised.
            set
            {
                if (HasMailAddress == value)
                    return;
                var person = ContactObject.Values;
                person.Workplaces = value ? new List<WorkplaceVO>
                                            {
                                                new()
                                                {
                                                    Address = new AddressVO { Type = DramerexTypeSL<AddressTypeVO>.Instance.List.Find(t => t.IsMailAddress) }
                                                }
                                            } : null;
                RaiseContactChanged();
            }
        }

        protected override void CreateNewContact()
        {
            // Clears the login first, so a newly created contact does not keep the previous
            // person's login.
            Login        = null;
            base.CreateNewContact();
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The properties raised here are computed from ContactObject or have plain setters, so
        /// they need explicit notification whenever the contact changes.
        /// </summary>
        protected override void RaiseContactChanged()
        {
            base.RaiseContactChanged();
            RaisePropertyChanged(nameof(HasMailAddress));
            RaisePropertyChanged(nameof(MailWorkplace));
            RaisePropertyChanged(nameof(MailAddressHeader));
            RaisePropertyChanged(nameof(Email));
            RaisePropertyChanged(nameof(Login));
        }

        public string MailAddressHeader => HasMailAddress ? Strings.lblMailAddress : Strings.lblNoMailAddress;

        /// <summary>
        /// For a mail workplace that has not been saved yet, the address Id is forced to Guid.Empty
        /// and no MailWorkplaceId is sent. For an existing one, the workplace Id is sent.
        /// </summary>
        protected override SyteviaContactDetailDto CreatePersonDto()
        {
            var dto = DtoHelper.CreateDto(ContactObject, new SyteviaContactDetailDto());
            if (HasMailAddress)
            {
                dto.MailAddress = DtoHelper.CreateDto(MailWorkplace.Address);
                if (MailWorkplace.IsNew)
                {
                    dto.MailAddress.Id  = Guid.Empty;
                }
                else
                {
                    dto.MailWorkplaceId = MailWorkplace.Id;
                }
            }
            dto.Login          = Login;
            return dto;
        }

        #endregion

        #region Methods

        public override BaseViewModel.InitializeErrorInfo InitializeData(params object[] parameters)
        {
            // Without a PersonBO parameter, only the busy state and the base initialisation run.
            // Without a proxy, the server load and the login fallback are skipped.
            var          person = parameters.OfType<PersonBO>().FirstOrDefault();
            string bvmLogin = null;
            SetBusy();
            if (person != null)
            {
                var proxy = BaseServerProxy.GetProxy();
                if (proxy != null)
                {
                    var result = proxy.CallRestService<OperationResultDto<SyteviaContactDetailDto>>("Sytevia/GetPerson", new IdQuery(person.Values.Id));
                    if (result.Result != OperationResultDto.OpResult.OK)
                    {
                        MessageDialog.Show("Error: " + string.Join(", ", result.ErrorMessages), Strings.tbData_ContactInfoEdit, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The contact is created before it is filled. PopulateMailAddress runs
                        // after the regular workplace, so its final restore leaves the regular one
                        // current.
                        if (ContactObject == null)
                            CreateNewContact();
                        PopulateContactObjectPerson(result.Data);
                        PopulateContactObjectWorkplace(result.Data, true);
                        if (result.Data.MailAddress != null)
                        {
                            PopulateMailAddress(result.Data, false);
                        }
                        bvmLogin           = result.Data?.Login;
                    }
                }
                // This part adjusts the PersonBO that was passed in, not ContactObject. If its
                // current workplace has a mail address, the first non-mail workplace or a blank
                // one becomes current. Otherwise the first mail workplace becomes the sole entry
                // of its Workplaces list.
                var workplaces     = person.ListAllWorkplaces(false);
                var mailAddrType   = DramerexTypeSL<AddressTypeVO>.Instance.List.First(t => t.IsMailAddress);
                // Check which address the person currently has: could be a postal address or a mail address
                if (person.Workplace.Values.Address.Type.IsMailAddress)
                {

                    var regularWorkplace = workplaces.FirstOrDefault(w => w.Address.Type.Id != mailAddrType.Id) ?? new WorkplaceVO { Address = new AddressVO() };
                    person.Workplace   = new WorkplaceBO(regularWorkplace);
                }
                else
                {
                    foreach (var workplace in workplaces)
                    {
                        if (workplace.Address.Type.Id != mailAddrType.Id)
                            continue;
                        // Fill the mail address
                        workplace.Address.Type = mailAddrType;
                        person.Values.Workplaces = new List<WorkplaceVO> { workplace };
                        break;
                    }
                }
                var user = new UserBO();
                // A locally found user takes priority. The server lookup is tried only when none
                // is found and a proxy exists.
                if (user.find(person.Values))
                {
                    Login = user.Values.LoginName;
                }
                else if (proxy != null)
                {
                    // bvmLogin stays null when the person call failed.
                    var loginResult = proxy.CallRestService<OperationResultDto<SyteviaContactDetailDto>>("Sytevia/GetUserByLogin", new { q = bvmLogin });
                    if (loginResult.Result == OperationResultDto.OpResult.OK)
                    {
                        Login = loginResult.Data.Login;
                    }
                }
            }
            SetIdle();
            return base.InitializeData(parameters);
        }

        #endregion

        #region Properties

        public string Login { get; set; }
        public string Email
        {
            get => ContactObject?.Workplace?.Values?.Address?.EmailWork;
            set
            {
                if (value == Email)
                    return;
                ContactObject.Workplace.Values.Address.EmailWork = value;
                if (string.IsNullOrWhiteSpace(Login))
                {
                    Login = value;
                    RaisePropertyChanged(nameof(Login));
                }
            }
        }
        #endregion

        #region Commands
        protected override string RemoteSaveMethod => "Sytevia/SavePerson";

        protected override string ValidateBeforeSave()
        {
            if (ContactObject.Workplace.Values.Address.Country == null)
                return Strings.ErrCountryRequired;
            if (ContactObject.Values.Type == null)
                return Strings.ErrPersonTypeRequired;
            if (string.IsNullOrWhiteSpace(Login))
                return Strings.ErrLoginRequired;
            var userBo = new UserBO();
            if (userBo.findByLogin(Login) && ContactObject.Values.Id != userBo.Values.Person.Id)
                // duplicate login
                return SYTEVIAStrings.ErrDuplicateLogin;
            if (HasMailAddress)
            {
                if (string.IsNullOrWhiteSpace(MailWorkplace.Address.AddressLine1) ||
                    string.IsNullOrWhiteSpace(MailWorkplace.Address.City) ||
                    string.IsNullOrWhiteSpace(MailWorkplace.Address.Zip))
                    return Strings.ErrMailAddressIncomplete;
                if (MailWorkplace.Address.Country == null)
                    return Strings.ErrCountryRequired;
                if (!string.IsNullOrEmpty(MailWorkplace.Address.EmailWork))
                {
                    try
                    {
                        _ = new MailAddress(MailWorkplace.Address.EmailWork);
                    }
                    catch (FormatException)
                    {
                        return Strings.ErrInvalidEmail;
                    }
                }
            }
            return null;
        }

        protected override SyteviaContactDetailDto SavePersonInternal()
        {
            // Read before the base save, so the choice below reflects whether the contact existed
            // beforehand.
            var isNew = ContactObject.Values.IsNew;
            var savedDto = base.SavePersonInternal();
            if (savedDto == null)
                return null;
            // A returned mail address is reloaded and saved into the contact object. An existing
            // contact without one has its mail addresses deleted through the service. A new
            // contact cannot have any to delete.
            if (savedDto.MailAddress != null)
            {
                PopulateMailAddress(savedDto, true);
            }
            else if (!isNew)
            {
                var svc = Locator.Get<IManageContactDetailService>("ManageContactDetailService");
                svc.DeleteMailAddresses(savedDto.Id);
            }
            return savedDto;
        }

        /// <summary>
        /// Mutates the dto by pointing its Address and WorkplaceId at the mail address. This lets
        /// the base workplace logic load the mail address into ContactObject.Workplace.
        /// </summary>
        private void PopulateMailAddress(SyteviaContactDetailDto dto, bool save)
        {
            dto.Address = dto.MailAddress;
            dto.WorkplaceId = dto.MailWorkplaceId;
            // Save current workplace to switch back to it later
            var currentWorkplace = ContactObject.Workplace;
            // Now overwrite the workplace with the mail address so the base class handles it (->  saves the current address in the contact object)
            PopulateContactObjectWorkplace(dto, false);
            if (save)
            {
                SaveContactObjectWorkplace(false);
            }
            // The mail workplace becomes the only entry of Workplaces before the saved regular
            // workplace is restored. Restoring first would lose the mail workplace.
            ContactObject.Values.Workplaces = new List<WorkplaceVO> { ContactObject.Workplace.Values };
            ContactObject.Workplace= currentWorkplace;
        }



        #endregion
    }
}
