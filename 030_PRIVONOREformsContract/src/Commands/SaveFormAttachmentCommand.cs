/*
 * Holds an attachment save request and its result. The request's Id is nullable and the result's
 * Id is not. Messages stays null unless set.
 */
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class SaveFormAttachmentCommand
    {
        public Guid? Id { get; set; }
        public Guid FormId { get; set; }
        public byte[] Data { get; set; }
        public string Name { get; set; }
    }

    public class SaveFormAttachmentCommandResult
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IList<string> Messages { get; set; }
    }
}
