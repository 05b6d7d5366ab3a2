/*
 * Lets a process collect email addresses one at a time for To, Cc and Bcc, then read each list
 * back.
 */
using System.Collections.Generic;

namespace Dalnetix.StateMachine;

public interface ICustomEmailProcess
{
    void SetEmailRecipient(string email);
    void SetCc(string email);
    void SetBcc(string email);

    List<string> GetRecipientAddresses();
    List<string> GetCcAddresses();
    List<string> GetBccAddresses();
}
