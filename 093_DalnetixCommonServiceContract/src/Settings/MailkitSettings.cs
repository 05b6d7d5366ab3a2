/*
 * Groups live and test tokens with the field and contract ids used by the mail settings. Each
 * token holds a client id, a password and a user list.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings;

public class MailkitSettings
{
    public MailkitToken Live { get; set; }
    public MailkitToken Test { get; set; }
    public Guid EmailCoField { get; set; }
    public Guid OOUCoField { get; set; }
    public Guid? OOUContractTypeId { get; set; }
    public List<Guid> OOUContractStateIds { get; set; }
}

public class MailkitToken
{
    public string ClientId { get; set; }
    public string Password { get; set; }
    public string UserList { get; set; }
}
