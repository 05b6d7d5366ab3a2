/*
 * Lookup table of audit statuses; each getter reads ET by its name at call time, and its result
 * fits the status parameter of the fuller Audit and StartSession.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;


namespace Dalnetix.Audit.Contract.ET;

public class AuditStatusTypes : DramerexTypeEnumerationTable<AuditStatusTypes>
{
    public static DramerexTypeDto Start { get { return ET["Start"]; } }
    public static DramerexTypeDto Other { get { return ET["Other"]; } }
    public static DramerexTypeDto Failed { get { return ET["Failed"]; } }
    public static DramerexTypeDto Completed { get { return ET["Completed"]; } }
}
