/*
 * Contract for writing and querying audit records. The Audit overloads record an event by section
 * and action key strings with an untyped payload, optionally with an explicit date, user,
 * application and status, while AuditBatch takes the same trio; Search returns records matching an
 * AuditSearchFilterDto.
 */
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;



namespace Dalnetix.Audit.Contract;

public interface IAuditService
{
    DramerexTypeDto GetDefaultApplication();
    DramerexTypeDto GetDefaultAppInstance();

    void Audit(string section, string action, object data);
    void Audit(string section, string action, object data, Guid userId);
    void Audit(DateTime date, string application, string section, string action,
                        object data, Guid userId, DramerexTypeDto status);

    void Audit(DateTime date, string section, string action, object data);
    void Audit(DateTime date, string section, string action, object data, Guid userId);

    void AuditBatch(string section, string action, object data);

    /// <summary>
    /// StartSession is the only member here that returns a Guid, and AppendItems takes a Guid
    /// auditId.
    /// </summary>
    Guid StartSession(
        string application,
        string appInstance,
        string section,
        string action,
        DramerexTypeDto status,
        Guid userId,
        IList<AuditValueDto> items);

    void AppendItems(Guid auditId, IList<AuditValueDto> items);

    DramerexTypeDto GetSection(string key);
    DramerexTypeDto GetAction(string key);

    IList<AuditRecordDto> Search(AuditSearchFilterDto filter);

}
