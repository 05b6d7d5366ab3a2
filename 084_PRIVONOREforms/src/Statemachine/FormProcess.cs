/*
 * Carries the state of one form through a state-machine run: the form and a loaded copy, the
 * current state entry, the acting user, notification targets, confirmation keys with their data,
 * and custom email addresses. Actions such as PrintAction read it and write back to it, for
 * example by setting SkipNextAction and Templates when a template has to be picked. ProcessFactory
 * fills it before the run and adds the first active state. Confirmation keys and email addresses
 * build up through setter methods, and the getters return empty results when nothing was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Notification.Email;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class FormProcess : Process, IDataProcess, IUserConfirmationProcess, ISkipActionTokenProcess,
        ITransitionHolder, IUserTargetProcess, IUserFormProcess, ICustomEmailProcess, IDataOwnerProcess, IRightsEvalutingProcess
    {
        /// <summary>
        /// Notification targets as given to SetTargets; this is null until then, and GetTargets
        /// returns it as it is.
        /// </summary>
        private List<UserDto> _notifTargets;
        /// <summary>
        /// Created on first use by SetEmailRecipient, SetCc or SetBcc; the address getters treat
        /// null as no addresses.
        /// </summary>
        private CustomEmailAddresses _customEmailAddresses;

        public object Data => Form;
        public Guid DataOwner => Form.OwnerId;
        public bool CurrentlyEvaluatingRights { get; set; }

        public FormDto Form { get; set; }
        public DramerexTypeDto FormState { get; set; }
        public bool Preview { get; set; }

        public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // A state id that is not a Guid leaves FormState at its previous value and still goes
            // on to the base activation.
            if (Guid.TryParse(stateId, out Guid guid))
            {
                // First throws InvalidOperationException when no entry of ContractStates.ET has
                // this Id, so the base activation is then not reached.
                FormState = ContractStates.ET.First(x => x.Id == guid);
            }
            
            await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
        }

        public override async Task DeactivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // A non-Guid id clears FormState to null, unlike activation; a Guid id sets FormState
            // to the entry of the state being deactivated, and First throws when none matches.
            FormState = Guid.TryParse(stateId, out Guid guid) ? ContractStates.ET.First(x => x.Id == guid) : null;
            
            await base.DeactivateStateAsync(stateId, ct).ConfigureAwait(false);
        }

        public bool ModelStateIsValid { get; set; }

        public UserDto User { get; internal set; }
        public bool SkipNextAction { get; set; }
        public FormDto CurrentForm { get; internal set; }
        public bool PrintAndStore { get; internal set; }
        public bool NoAttch { get; internal set; }
        public string AttchTemp {
            get; set;
        }
        public IList<AttachmentDto> Signatures { get; set; }
        public IList<SelectListItemWithValidDto> Templates { get; set; }
        public bool SelectTemplate { get; set; }
        public Guid? SelectedTemplateId { get; set; }
        public Guid? SelectedNoteId { get; set; }
        public ITransition CurrentTransition { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// A null or empty key counts as absent; otherwise only an exact match under the
        /// dictionary's default string comparer counts, so case matters.
        /// </summary>
        public bool HasConfirmationKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            if (UserConfirmationKeys.ContainsKey(key))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the dictionary exists and holds at least one entry, whatever the values are.
        /// </summary>
        public bool HasConfirmationKey()
        {
            return UserConfirmationKeys != null && UserConfirmationKeys.Count > 0;
        }

        /// <summary>
        /// Returns a stored key, never its value.
        /// </summary>
        public string GetConfirmationKey(string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                if (HasConfirmationKey())
                {
                    // Without a key, the first key in the dictionary's enumeration order is
                    // returned; Dictionary does not promise that order, so with several keys any
                    // one of them may come back.
                    return UserConfirmationKeys.Keys.First();
                }
            }
            else
            {
                if (HasConfirmationKey(key))
                {
                    // Gives back the stored key equal to the one asked for.
                    return UserConfirmationKeys.Keys.FirstOrDefault(x => x.Equals(key));
                }
            }

            return null;
        }

        /// <summary>
        /// The value stored with the key (see AddConfirmationKeysData) as T; a Guid is also read from
        /// its text. A missing key or a null value gives the default of T.
        /// </summary>
        public T GetConfirmationKeyValue<T>(string key)
        {
            if (string.IsNullOrEmpty(key) || !UserConfirmationKeys.TryGetValue(key, out object value) || value == null)
            {
                return default;
            }

            // A value already of type T comes back unconverted, for example a key stored by
            // SetConfirmationKey and read as string.
            if (value is T typed)
            {
                return typed;
            }

            // Guid.Parse throws FormatException when the stored text is not a Guid.
            if (typeof(T) == typeof(Guid))
            {
                return (T)(object)Guid.Parse(value.ToString());
            }

            // Other types go through Convert.ChangeType with the invariant culture, so a stored
            // "2.5" read as double gives 2.5 whatever the thread culture; values that cannot
            // convert throw.
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores each key with itself as the value; Dictionary.Add throws ArgumentException when a
        /// key is already present, whether from an earlier call or repeated in the list, and a null
        /// list adds nothing.
        /// </summary>
        public void SetConfirmationKey(List<string> confirmationkey)
        {
            if (confirmationkey != null)
            {
                foreach (var key in confirmationkey)
                {
                    UserConfirmationKeys.Add(key, key);
                }
            }
        }

        /// <summary>
        /// Adds new keys and overwrites existing ones, so a key first stored by SetConfirmationKey
        /// ends up holding the value from data; a null dictionary changes nothing.
        /// </summary>
        public void AddConfirmationKeysData(Dictionary<string, object> data)
        {
            if (data != null)
            {
                foreach (var key in data.Keys)
                {
                    if (!UserConfirmationKeys.ContainsKey(key))
                    {
                        UserConfirmationKeys.Add(key, data[key]);
                    }
                    else
                    {
                        UserConfirmationKeys[key] = data[key];
                    }
                }
            }
        }

        public Dictionary<string, object> OutputData { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// Keys read by the confirmation methods above; ProcessFactory fills it through
        /// SetConfirmationKey.
        /// </summary>
        public Dictionary<string, object> UserConfirmationKeys { get; set; } = new Dictionary<string, object>();


        /// <summary>
        /// A single user target kept by SetTarget and returned by GetTarget, separate from the list
        /// in _notifTargets.
        /// </summary>
        private UserDto _guid;

        public UserDto GetTarget()
        {
            return _guid;
        }

        public void SetTarget(UserDto id)
        {
            _guid = id;
        }

        public List<UserDto> GetTargets()
        {
            return _notifTargets;
        }

        public void SetTargets(List<UserDto> targets)
        {
            _notifTargets = targets;
        }

        public bool OverwriteEmailRecipients { get; set; }

        /// <summary>
        /// An address already in the list returns quietly before any check; a new address that
        /// EmailHelper rejects throws FormatException and leaves the list unchanged.
        /// </summary>
        public void SetEmailRecipient(string email)
        {
            if (_customEmailAddresses == null)
            {
                _customEmailAddresses = new CustomEmailAddresses();
            }
            if (_customEmailAddresses.RecipientAddresses.Contains(email))
            {
                return;
            }
            if (!EmailHelper.IsValidEmail(email))
            {
                throw new FormatException($"Invalid email address format ({email})");
            }
            _customEmailAddresses.RecipientAddresses.Add(email);
        }

        public bool OverwriteCc { get; set; }

        /// <summary>
        /// Same rules as SetEmailRecipient, applied to the Cc list.
        /// </summary>
        public void SetCc(string email)
        {
            if (_customEmailAddresses == null)
            {
                _customEmailAddresses = new CustomEmailAddresses();
            }
            if (_customEmailAddresses.CcAddresses.Contains(email))
            {
                return;
            }
            if (!EmailHelper.IsValidEmail(email))
            {
                throw new FormatException($"Invalid email address format ({email})");
            }
            _customEmailAddresses.CcAddresses.Add(email);
        }

        public bool OverwriteBcc { get; set; }

        /// <summary>
        /// Same rules as SetEmailRecipient, applied to the Bcc list.
        /// </summary>
        public void SetBcc(string email)
        {
            if (_customEmailAddresses == null)
            {
                _customEmailAddresses = new CustomEmailAddresses();
            }
            if (_customEmailAddresses.BccAddresses.Contains(email))
            {
                return;
            }
            if (!EmailHelper.IsValidEmail(email))
            {
                throw new FormatException($"Invalid email address format ({email})");
            }
            _customEmailAddresses.BccAddresses.Add(email);
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes to it stay; with no addresses set
        /// it returns a new empty list on each call, and changes to that list are not kept.
        /// </summary>
        public List<string> GetRecipientAddresses()
        {
            return _customEmailAddresses?.RecipientAddresses ?? new List<string>();
        }

        public List<string> GetCcAddresses()
        {
            return _customEmailAddresses?.CcAddresses ?? new List<string>();
        }

        public List<string> GetBccAddresses()
        {
            return _customEmailAddresses?.BccAddresses ?? new List<string>();
        }
    }
}
