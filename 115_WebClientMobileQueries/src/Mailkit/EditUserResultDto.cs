/*
 * Outcome of a user edit: a Succeeded flag plus a Message string.
 */
using System;

namespace WebClient.Mobile.Queries.Mailkit
{
    public class EditUserResultDto
    {
        public String Message { get; set; }
        public bool Succeeded { get; set; }
    }
}
