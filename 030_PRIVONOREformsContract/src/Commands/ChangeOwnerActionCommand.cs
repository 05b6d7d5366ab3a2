/*
 * Carries a form, an optional new owner id and an action id. The empty constructor leaves all
 * three null.
 */
using PRIVONOR.Eforms.Contract.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class ChangeOwnerActionCommand
    {
        public ChangeOwnerActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public Guid? Owner { get; set; }
        public string ActionId { get; set; }
    }
}
