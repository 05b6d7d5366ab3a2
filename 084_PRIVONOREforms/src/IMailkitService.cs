/*
 * Contract for syncing user details with Mailkit, unsubscribing an email and notifying it about a
 * form. Each async call returns a success flag paired with a string.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Business.Settings;
using System;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms
{
    public interface IMailkitService
    {
        MailkitSettingsProvider SettingsProvider { get; }
        Task<Tuple<bool, string>> EditUserInMailkit(
            string prefix, string firstName, string lastName, string email, string street, string zip, string city,
            string agreementValue, string catchment, string institution, string institutionEmail, string institutionPhone, string specialization);

        /// <summary>
        /// Takes only an email and agreement value, unlike the full-profile edit above.
        /// </summary>
        Task<Tuple<bool, string>> EditUserFromMailkit(string userEmail, string agreementValue);

        Task<Tuple<bool, string>> Unsubscribe(string email);

        Task<Tuple<bool, string>> NotifyMailkit(FormDto dto);
    }
}
