/*
 * Carries a form, an optional selected attachment id and an action id for signing by image.
 */
using PRIVONOR.Eforms.Contract.Dto;
using System;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class SignByImageActionCommand
    {
        public SignByImageActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public Guid? SelectedAttachmentId { get; set; }
        public string ActionId { get; set; }
    }
}
