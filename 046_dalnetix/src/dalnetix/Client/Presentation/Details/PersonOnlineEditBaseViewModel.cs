/*
 * Edit form logic for a person contact that is saved first through a remote service and then
 * stored locally. InitializeData loads or creates the contact, and the property setters keep birth
 * date and gender in step with the birth number. SavePerson validates, marks the model busy, and
 * calls SavePersonInternal. That method sends the DTO from the subclass to RemoteSaveMethod. On
 * success it copies the ids the server returned into the person, workplace, address and
 * institution, and saves each one locally. Subclasses supply the DTO, the service method name and
 * the validation message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Welvolor.Dalnetix.Common;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Language;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using JetBrains.Annotations;
using ReactiveUI;
using Serilog;
using welvolor.dalnetix.Client.Win.App;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Common.Service.Contract.Dto;

namespace dalnetix.Client.Presentation.Details
{
    /// <summary>
    /// Subclasses decide how the contact becomes a T, which remote method saves it and what blocks
    /// a save; the rest of the flow is shared here.
    /// </summary>
    public abstract class PersonOnlineEditBaseViewModel<T> : BaseViewModel, IClosableViewModel where T : PersonSimpleDto
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext(typeof(PersonOnlineEditBaseViewModel<>));
        public ReactiveCommand<Unit, Unit> CreateNewCommand { get; set; }
        public ReactiveCommand<Unit, Unit> CloseCommand { get; set; }
        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        protected PersonOnlineEditBaseViewModel ()
        {
            CreateNewCommand = ReactiveCommand.Create (CreateNewContact);
            CloseCommand = ReactiveCommand.Create(Close);
            // Save can only run while the model is idle and valid, so a second click cannot start
            // a second save while SetBusy is in effect.
            SaveCommand = ReactiveCommand.Create (SavePerson,
                this.WhenAnyValue(x => x.IsIdle, x => x.IsValid, (idle, valid) => idle && valid));
        }

        public List<TitleBeforeNameTypeVO> TitlesBefore => DramerexTypeSL<TitleBeforeNameTypeVO>.Instance.List;

        public List<TitleAfterNameTypeVO> TitlesAfter => DramerexTypeSL<TitleAfterNameTypeVO>.Instance.List;

        private void Close()
        {
            // The false argument tells listeners that the dialog closed without a save; SavePerson
            // raises the same event with true.
            ClosingRequest?.Invoke (this, false);
        }

        public PersonBO ContactObject { get; set; }

        /// <summary>
        /// The getter tolerates a missing contact, but the setter does not, so it relies on
        /// InitializeData having set ContactObject first.
        /// </summary>
        public string BirthNumber
        {
            get => ContactObject?.Values.BirthNumber;
            set
            {
                if (value == BirthNumber)
                {
                    return;
                }
                // The raw text is stored even when it does not validate; birth date and gender
                // change only for a valid value, otherwise they keep their previous values.
                ContactObject.Values.BirthNumber = value;
                if (IsRcValid(value, out DateTime birthDate, out bool isWoman))
                {
                    ContactObject.Values.BirthDate = birthDate;
                    ContactObject.Values.Gender = isWoman
                        ? PersonVO.PersonGender.Female
                        : PersonVO.PersonGender.Male;
                }
                RaiseContactChanged();
            }
        }

        /// <summary>
        /// IsMale and IsFemale are two views of one Gender field, so clearing one sets the other.
        /// Both read false when there is no contact.
        /// </summary>
        public bool IsMale
        {
            get => ContactObject?.Values.Gender == PersonVO.PersonGender.Male;
            set
            {
                if (IsMale == value) return;
                ContactObject.Values.Gender = value
                    ? PersonVO.PersonGender.Male
                    : PersonVO.PersonGender.Female;
                RaiseContactChanged();
            }
        }
        
        public bool IsFemale
        {
            get => ContactObject?.Values.Gender == PersonVO.PersonGender.Female;
            set
            {
                if (IsFemale == value) return;
                ContactObject.Values.Gender = value
                    ? PersonVO.PersonGender.Female
                    : PersonVO.PersonGender.Male;
                RaiseContactChanged();
            }
        }

        /// <summary>
        /// Accepts 9 digits, or 9 digits plus a check character (a digit or 'a'/'A'). It derives
        /// the date and gender from the value. On any failure it returns false, with birthday left
        /// at DateTime.MinValue and isWoman left false. Convert.ToInt32 cannot overflow here,
        /// because at most nine digits are converted.
        /// </summary>
        public static bool IsRcValid (string rc, out DateTime birthday, out bool isWoman)
        {
            birthday = DateTime.MinValue;
            isWoman = false;

            //nesedi delka
            if ((rc == null) || rc.Length < 9 || rc.Length > 10)
            {
                return false;
            }

            Regex r = new Regex ("^\\d{9}[0-9aA]?$");
            if (!r.IsMatch (rc))
            {
                return false;
            }

            int year = Convert.ToInt32 (rc.Substring (0, 2));
            // Two-digit years are resolved as follows: a 9-character value must have a year below
            // 54 and maps to the 1900s. A 10-character value maps to the 1900s when the year is 54
            // or more, and to the 2000s otherwise. For example, "12" in a 10-character value gives
            // 2012.
            if (rc.Length == 9 && year >= 54)
            {
                return false;
            }

            if (rc.Length == 9 || (rc.Length == 10 && year >= 54))
            {
                year += 1900;
            }
            else
            {
                year += 2000;
            }
            int month = Convert.ToInt32 (rc.Substring (2, 2));
            // The gender flag is taken from the raw month before any offset is removed, so month
            // 52 marks a woman and later becomes February.
            isWoman = (month >= 51 && month <= 62) || (month >= 71 && month <= 82);

            // The month offsets are removed in this order: 70 (only for years after 2003), then
            // 50, then 20 (only for years after 2003). For example, raw 82 in 2010 becomes 12. Raw
            // 32 in 1990 stays 32 and is rejected by the month range check.
            if ((month > 70) && (year > 2003))
            {
                month -= 70;
            }
            if (month > 50)
            {
                month -= 50;
            }
            if ((month > 20) && (year > 2003))
            {
                month -= 20;
            }
            if (month < 1 || month > 12)
            {
                return false;
            }

            int day = Convert.ToInt32 (rc.Substring (4, 2));
            // A day above 50 has 50 removed before the range check, so 65 becomes 15.
            if (day > 50)
            {
                day -= 50;
            }
            if (day < 1 || day > 31)
            {
                return false;
            }
            switch (month)
            {
                case 4:
                case 6:
                case 9:
                case 11:
                    if (day > 30)
                    {
                        return false;
                    }
                    break;
            }

            // February is checked against the invariant culture's Gregorian leap-year rule for the
            // resolved four-digit year.
            Calendar thiscalendar = CultureInfo.InvariantCulture.Calendar;
            if (month == 2 && thiscalendar.IsLeapYear (year) && day > 29)
            {
                return false;
            }
            if (month == 2 && !thiscalendar.IsLeapYear (year) && day > 28)
            {
                return false;
            }

            int first9 = Convert.ToInt32 (rc.Substring (0, 9));

            if (rc.Length > 9)
            {
                string control = rc.Substring (9, 1);
                int controlValue = 0;

                if (control == "a" || control == "A")
                {
                    controlValue = 0;
                }
                else
                {
                    controlValue = Convert.ToInt32 (control);
                }
                // The check character must equal the first nine digits modulo 11. A remainder of
                // 10 is also accepted when the check character is 0 or 'a'. For example, 800515123
                // % 11 is 1, so only a final '1' passes.
                int modulo = first9 % 11;

                if (modulo != controlValue)
                {
                    if ((controlValue != 0) || (modulo != 10))
                    {
                        return false;
                    }
                }
            }
            // The birth date is created as midnight UTC.
            birthday = new DateTime (year, month, day, 0, 0, 0, DateTimeKind.Utc);

            return true;
        }

        public override InitializeErrorInfo InitializeData (params object[] parameters)
        {
            // The first PersonBO among the parameters is used and any other arguments are ignored.
            // Without one, a blank contact is created so the setters always have an object to
            // write to.
            ContactObject = parameters.OfType<PersonBO> ().FirstOrDefault ();
            if (ContactObject == null)
            {
                CreateNewContact ();
            }
            RaiseContactChanged ();
            return new InitializeErrorInfo ();
        }

        /// <summary>
        /// The derived properties read through ContactObject, so they are re-announced each time
        /// the contact object or its gender/birth-number values change.
        /// </summary>
        protected virtual void RaiseContactChanged()
        {
            RaisePropertyChanged (nameof(ContactObject));
            RaisePropertyChanged (nameof(BirthNumber));
            RaisePropertyChanged (nameof(IsMale));
            RaisePropertyChanged (nameof(IsFemale));
        }

        protected virtual void CreateNewContact ()
        {
            // A new contact starts with a workplace that has an empty address and an institution
            // whose id is Guid.Empty. PopulateContactObjectWorkplace later fills these from the
            // server reply.
            ContactObject = new PersonBO
            {
                Workplace = new WorkplaceBO ()
            };
            ContactObject.Values.Workplaces = null;
            ContactObject.Workplace.Values.Address = new AddressVO ();
            ContactObject.Workplace.Values.Institution = new InstitutionVO (Guid.Empty);
            RaiseContactChanged ();
        }

        /// <summary>
        /// Applies the same derivation as the BirthNumber setter to the stored value, without
        /// raising change notifications. Empty or invalid values leave date and gender untouched.
        /// </summary>
        protected void GetDataFromBirthNumber()
        {
            DateTime birthday;
            bool isWoman;
            if (!string.IsNullOrEmpty(ContactObject.Values.BirthNumber) && IsRcValid (ContactObject.Values.BirthNumber, out birthday, out isWoman))
            {
                ContactObject.Values.BirthDate = birthday;
                ContactObject.Values.Gender = isWoman
                    ? PersonVO.PersonGender.Female
                    : PersonVO.PersonGender.Male;
            }
        }
        
        public event EventHandler<bool>? ClosingRequest;

        public void SavePerson()
        {
            // A non-null string from the subclass is treated as an error message and stops the
            // save before the model becomes busy.
            string error = ValidateBeforeSave ();
            if (error != null)
            {
                MessageDialog.Show (error, Strings.tbData_ContactInfoEdit, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            SetBusy();
            try {
                // A null result means SavePersonInternal found no proxy or has already shown the
                // server's error, so no further message is shown here. The finally block still
                // restores the idle state.
                if (SavePersonInternal() == null) {
                    return;
                }
                RaisePropertyChanged(nameof(ContactObject));
                MessageDialog.Show (Strings.msgSavedToDb, Strings.tbData_ContactInfoEdit, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // ReturnObject is set before ClosingRequest so that a listener reacting to the
                // close can already read the saved contact.
                ReturnObject = ContactObject;
                ClosingRequest?.Invoke (this, true);
            } catch (Exception e) {
                Log.Error (e, e.Message);
                MessageDialog.Show ("Error: " + e.Message, Strings.tbData_ContactInfoEdit, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } finally {
                SetIdle();
            }
        }

        protected virtual T SavePersonInternal()
        {
            T person = CreatePersonDto ();
            // Without a server proxy the method returns null and nothing is sent or saved locally.
            MobileProxy proxy = BaseServerProxy.GetProxy();
            if (proxy == null)
            {
                return null;
            }

            OperationResultDto<T> result = proxy.CallRestService<OperationResultDto<T>>(RemoteSaveMethod, person);
            if (result.Result != OperationResultDto.OpResult.OK)
            {
                MessageDialog.Show ("Error: " + string.Join(", ", result.ErrorMessages), Strings.tbData_ContactInfoEdit, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // Local saves follow the server reply in this order: the person gets the server id and
            // is saved, then the workplace is filled with data that points at that person, and
            // finally the workplace is saved. The institution and its address are saved only when
            // the server returned an institution address.
            PopulateContactObjectPerson (result.Data);
            ContactObject.save (IAppSession.Instance.CurrentUser.Values);
            PopulateContactObjectWorkplace (result.Data);
            SaveContactObjectWorkplace (result.Data.Institution.Address != null);
            return result.Data;
        }

        protected void PopulateContactObjectPerson (T dto)
        {
            ContactObject.Values.Id = dto.Id;
            ContactObject.Values.TitleBefore = dto.Title1;
            ContactObject.Values.TitleAfter = dto.Title2;
            // IdNo1 is replaced with the value from getUniqueId on every save, not taken from the
            // DTO.
            ContactObject.Values.IdNo1 = ContactObject.Values.getUniqueId ();
        }

        protected void PopulateContactObjectWorkplace (PersonSimpleDto simple, bool isPrimary = true)
        {
            // The reply must carry a WorkplaceId; the null-forgiving Value access throws when it
            // is missing, and the exception reaches SavePerson's catch block.
            ContactObject.Workplace.Values.Id = simple.WorkplaceId!.Value;
            ContactObject.Workplace.Values.Person = ContactObject.Values;
            ContactObject.Workplace.Values.Address.Id = simple.Address.Id;
            ContactObject.Workplace.Values.Address.PrintName = simple.Address.PrintName;
            ContactObject.Workplace.Values.Address.SortName = simple.Address.SortName;
            ContactObject.Workplace.Values.Address.AddressLine1 = simple.Address.Line1;
            ContactObject.Workplace.Values.Address.City = simple.Address.City;
            ContactObject.Workplace.Values.Address.Zip = simple.Address.Zip;
            ContactObject.Workplace.Values.Address.PhoneWork1 = simple.Address.PhoneWork1;
            ContactObject.Workplace.Values.Address.EmailWork = simple.Address.EmailWork;
            ContactObject.Workplace.Values.Address.GeoUnit = new GeoUnitVO (simple.Address.GeoUnit.Id);
            ContactObject.Workplace.Values.Address.Parish = simple.Address.GeoUnit.Name;
            if (simple.Address.CountryId.HasValue)
            {
                ContactObject.Workplace.Values.Address.Country = new GeoUnitVO (simple.Address.CountryId.Value);
            }

            // The institution object is rebuilt from the reply only when the current one has no
            // company name. A named institution keeps its object, and only its Id, IdNo1 and
            // address Id are overwritten below.
            if (string.IsNullOrEmpty(ContactObject.Workplace.Values.Institution?.CompanyName))
            {
                ContactObject.Workplace.Values.Institution = new InstitutionVO(simple.Institution.Id);
                ContactObject.Workplace.Values.Institution.CompanyName = simple.Institution.Name;
                ContactObject.Workplace.Values.Institution.Type = new InstitutionTypeVO (simple.Institution.InstitutionTypeId);
                ContactObject.Workplace.Values.Institution.IdNo1 = "APP_" + Guid.NewGuid().GetHashCode().ToString("X");
                ContactObject.Workplace.Values.Institution.Address = null;
            }

            ContactObject.Workplace.Values.Address.Active = true;
            // An empty address type id from the server falls back to the business address type.
            ContactObject.Workplace.Values.Address.Type = simple.Address.AddressTypeId == Guid.Empty ? AddressTypeSL.GetBusinessAddress () : AddressTypeSL.Instance.GetItemById (simple.Address.AddressTypeId);
            // The workplace address is saved locally before the institution's address is copied
            // from it, so the copy carries the state that was just saved.
            new AddressBO (ContactObject.Workplace.Values.Address).save (IAppSession.Instance.CurrentUser.Values);

            if (ContactObject.Workplace.Values.Institution.Address == null)
            {
                // This runs when the institution has no address yet. It gets its own
                // copy, so later edits to one address do not change the other.
                ContactObject.Workplace.Values.Institution.Address = ContactObject.Workplace.Values.Address.Clone ();
            }
            ContactObject.Workplace.Values.Institution.Id = simple.Institution.Id;
            ContactObject.Workplace.Values.Institution.IdNo1 = simple.Institution.Idno1;
            if (simple.Institution.Address != null)
            {
                ContactObject.Workplace.Values.Institution.Address.Id = simple.Institution.Address.Id;
            }

            // Primary is a sort weight spaced in steps of 250. With no workplaces it is 250. If
            // existing workplaces have 250 and 500, a primary one gets 750 and a non-primary one
            // gets 0.
            List<WorkplaceVO> workplaces = ContactObject.ListAllWorkplaces (true);
            if (workplaces.Count == 0)
            {
                ContactObject.Workplace.Values.Primary = 250;
            }
            else
            {
                ContactObject.Workplace.Values.Primary = isPrimary ? workplaces.Max (w => w.Primary) + 250 : workplaces.Min (w => w.Primary) - 250;
            }
        }

        protected void SaveContactObjectWorkplace (bool saveInstitution)
        {
            // Save order is the institution address, then the institution, then the workplace that
            // refers to the institution.
            if (saveInstitution)
            {
                new AddressBO (ContactObject.Workplace.Values.Institution.Address).save (IAppSession.Instance.CurrentUser.Values);
                new InstitutionBO (ContactObject.Workplace.Values.Institution).save (IAppSession.Instance.CurrentUser.Values);
            }
            ContactObject.Workplace.save (IAppSession.Instance.CurrentUser.Values);
        }

        protected abstract T CreatePersonDto ();

        protected abstract string RemoteSaveMethod { get; }
        protected abstract string ValidateBeforeSave ();
    }
}
