/*
 * Lookup table of application types. Each property indexes ET by its own name on every read, so
 * nothing is cached here and a change to the table shows up at the next access.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;


namespace Dalnetix.Audit.Contract.ET;

public class ApplicationTypes : DramerexTypeEnumerationTable<ApplicationTypes>
{
    public static DramerexTypeDto Other { get { return ET["Other"]; } }
    public static DramerexTypeDto AdminTool { get { return ET["AdminTool"]; } }
    public static DramerexTypeDto All { get { return ET["All"]; } }
    public static DramerexTypeDto WebReports { get { return ET["WebReports"]; } }
    public static DramerexTypeDto WebClient { get { return ET["WebClient"]; } }
    public static DramerexTypeDto WinClient { get { return ET["WinClient"]; } }
}
