/*
 * Edits a person's or an institution's contact details against a REST service, then copies the
 * saved fields into the local business objects. InitializeData takes a PersonBO or InstitutionVO
 * and builds a DTO and address from it. For institutions, it also enables and preselects the email
 * and Oracle notifications from module settings. It then loads the server's version of the contact
 * in the background and replaces ContactObject with it on the UI thread. SaveContactInfoAsync
 * sends the address and notification flags, and for institutions the Ico and IBAN. When the server
 * reports OK, it updates the local address, and for institutions the local institution, then shows
 * a success or error box.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reactive.Linq;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using WebClient.Mobile.Queries;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Client.Win.Base.Forms;
using static welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM;

namespace dalnetix.Client.Presentation.Details
{
    public class ContactInfoEditViewModel : BaseViewModel
    {
        /// <summary>
        /// A logger tagged with this class's type, used for failed server calls.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<ContactInfoEditViewModel>();

        private bool _isInstitution;
        private AddressDto? _address;
        private NamedObjectWithExtIdDto? _contactObject;
        private bool _notifyToOracle;
        private bool _notifyByEmailEnabled;
        private bool _notifyByEmail;
        private bool _notifyToOracleEnabled;

        public ContactInfoEditViewModel()
        {
            // The save command runs SaveContactInfoAsync, which handles its own errors and
            // messages.
            SaveContact = ReactiveCommand.CreateFromTask(SaveContactInfoAsync);
        }

        public NamedObjectWithExtIdDto? ContactObject
        {
            get => _contactObject;
            private set { this.RaiseAndSetIfChanged(ref _contactObject, value); }
        }

        public AddressDto? Address
        {
            get => _address;
            private set { this.RaiseAndSetIfChanged(ref _address, value); }
        }

        public bool IsInstitution
        {
            get => _isInstitution;
            private set { this.RaiseAndSetIfChanged(ref _isInstitution, value); }
        }

        public bool NotifyByEmailEnabled
        {
            get => _notifyByEmailEnabled;
            private set { this.RaiseAndSetIfChanged(ref _notifyByEmailEnabled, value); }
        }

        public bool NotifyByEmail
        {
            get => _notifyByEmail;
            set { this.RaiseAndSetIfChanged(ref _notifyByEmail, value); }
        }

        public bool NotifyToOracleEnabled
        {
            get => _notifyToOracleEnabled;
            private set { this.RaiseAndSetIfChanged(ref _notifyToOracleEnabled, value); }
        }

        public bool NotifyToOracle
        {
            get => _notifyToOracle;
            set { this.RaiseAndSetIfChanged(ref _notifyToOracle, value); }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveContact { get; }

        public override InitializeErrorInfo InitializeData(params object[] parameters)
        {
            // Only the first parameter is read; it must be present and non-null.
            if (parameters.Length == 0 || parameters[0] == null)
            {
                throw new ArgumentNullException("parameters");
            }

            switch (parameters[0])
            {
                case PersonBO personBo:
                    {
                        PersonSimpleDto person = DtoHelper.CreateDto(personBo);
                        ContactObject = person;
                        Address = person.Address;
                        break;
                    }
                case InstitutionVO institution:
                    {
                        IsInstitution = true;
                        InstitutionDto institutionDto = DtoHelper.CreateDto(institution);
                        ContactObject = institutionDto;
                        Address = institutionDto.Address;
                        var setting = AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>();
                        // Email notification is both enabled and checked when either module
                        // setting asks for it. Persons never reach this branch, so for them both
                        // stay false.
                        NotifyByEmailEnabled = NotifyByEmail = setting.NotifyOnSubmit || setting.URSendEmailWhenChangingIBANorNIF;
                        // Oracle notification is offered only when an Oracle host is configured.
                        NotifyToOracleEnabled = NotifyToOracle = !string.IsNullOrEmpty(setting.OracleHost);
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException("parameters", parameters[0].GetType(), "Accepts only PersonBO or InstitutionVO types");
            }

            // The server load runs asynchronously while InitializeData returns at once.
            // ObserveOnDispatcher moves the result onto the UI thread. The Catch turns any failure
            // into an empty sequence, so ContactObject keeps the locally built DTO.
            Observable.StartAsync(InitServerObjectAsync)
                .ObserveOnDispatcher()
                .Catch<NamedObjectWithExtIdDto, Exception>(ex =>
                {
                    string msg;
                    // An authentication failure gets its own message and is not logged; any other
                    // error is logged with its formatted message.
                    if (ex is AuthenticationException)
                    {
                        msg = Strings.msgWsExceptionUserNotAuthorized;
                    }
                    else
                    {
                        msg = string.Format(Strings.msgServerOperationFailed, ex.Message);
                        Log.Error(ex, msg);
                    }
                    // SetIdle is needed here because the SetIdle inside InitServerObjectAsync is
                    // skipped when that call throws.
                    SetIdle();
                    StyledMessageBoxFRM.Show(Strings.tbData_ContactInfoEdit, msg, StyledMessageBoxButton.Ok, StyledMessageBoxImage.Denied);
                    return Observable.Empty<NamedObjectWithExtIdDto>();
                })
                .Subscribe(result =>
                {
                    ContactObject = result;
                });

            return new InitializeErrorInfo();
        }

        private async Task<NamedObjectWithExtIdDto> InitServerObjectAsync()
        {
            // The matching SetIdle runs only on success; on failure, the Catch in InitializeData
            // clears the busy state.
            SetBusy();
            var client = await MobileProxy.Create(default);
            SimpleDetailQuery query = new SimpleDetailQuery
            {
                Id = IsInstitution ? ContactObject!.Id : ((PersonSimpleDto)ContactObject!).WorkplaceId ?? Guid.Empty,
                IsInstitution = IsInstitution
            };
            var result = await client.CallRestServiceAsync<ContactInformationDto>("Contact/GetSimpleDetail", query, default);
            SetIdle();
            // The service returns both parts, and only the one matching the contact kind is used.
            return IsInstitution ? result.Institution : result.Person;
        }

        public async Task SaveContactInfoAsync()
        {
            SetBusy();
            string? message = null;
            try
            {
                var client = await MobileProxy.Create(CancellationToken.None);

                SaveContactInfoQuery query = new SaveContactInfoQuery
                {
                    Address = Address!,
                    NotifyEmail = NotifyByEmailEnabled && NotifyByEmail,
                    NotifyOracle = NotifyToOracleEnabled && NotifyToOracle
                };

                if (IsInstitution)
                {
                    query.InstitutionId = ContactObject!.Id;
                    // The Ico and IBAN casts require ContactObject to be an InstitutionDto.
                    query.Ico = ((InstitutionSimpleDto)ContactObject!).Ico;
                    query.IBAN = ((InstitutionDto)ContactObject!).IBAN;
                }

                var result = await client.CallRestServiceAsync<OperationResultDto>("Contact/SaveContactInfo", query);
                // Any error message, or any result other than OK, selects the failure text. The
                // local update below still runs whenever Result is OK.
                if (result.ErrorMessages?.Any() == true || result.Result != OperationResultDto.OpResult.OK)
                {
                    message = Strings.msgSavingContactInfoFailed;
                }

                if (result.Result == OperationResultDto.OpResult.OK)
                {
                    // Reloads the stored address by Id and overwrites only the phone, fax and
                    // work-email fields. The rest of the stored record stays as it was, and the
                    // record is saved under the data-owner user.
                    AddressBO serverAddress = new AddressBO(Address!.Id);
                    serverAddress.ensureLoaded();
                    serverAddress.Values.PhoneWork1 = Address.PhoneWork1;
                    serverAddress.Values.PhoneWork2 = Address.PhoneWork2;
                    serverAddress.Values.PhoneHome = Address.PhoneHome;
                    serverAddress.Values.PhoneCell = Address.PhoneCell;
                    serverAddress.Values.FaxWork = Address.FaxWork;
                    serverAddress.Values.EmailWork = Address.EmailWork;
                    serverAddress.save(AppSession.Instance.DataOwnerUser.Values);
                    if (IsInstitution)
                    {
                        // The institution is reloaded by the Id sent to the server, and only its
                        // IBAN and Ico are replaced.
                        InstitutionBO institutionBo = new InstitutionBO(query.InstitutionId);
                        institutionBo.ensureLoaded();
                        institutionBo.Values.IBAN = query.IBAN;
                        institutionBo.Values.Ico = query.Ico;
                        institutionBo.save(AppSession.Instance.DataOwnerUser.Values);
                    }
                }
            }
            catch (Exception ex)
            {
                // This also catches failures from proxy creation and from the local saves, so any
                // exception ends in the error box.
                message = string.Format(Strings.msgServerOperationFailed, ex.Message);
                Log.Error(ex, message);
            }

            SetIdle();
            // Only a null message counts as success.
            if (message != null)
            {
                StyledMessageBoxFRM.Show(Strings.Error_frmCaption, message, StyledMessageBoxButton.Ok, StyledMessageBoxImage.Denied);
            }
            else
            {
                StyledMessageBoxFRM.Show(Strings.msgSavedToDb, Strings.msgContactInfoSaveSuccessfully, StyledMessageBoxButton.Ok, StyledMessageBoxImage.Ok);
            }
        }
    }
}
