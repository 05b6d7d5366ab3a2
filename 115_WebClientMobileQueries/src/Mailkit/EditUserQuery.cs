/*
 * Pairs a UserEmail with an AgreementValue, both plain strings.
 */
using System;

namespace WebClient.Mobile.Queries.Mailkit
{
    public class EditUserQuery
    {
        public String UserEmail { get; set; }
        public String AgreementValue { get; set; }
    }
}
