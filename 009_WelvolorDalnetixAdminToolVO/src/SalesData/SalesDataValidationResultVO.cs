/*
 * Carries the result of a sales data check: flags, a message, lists of missing identifiers and a
 * DataTable. The empty constructor leaves the message, the lists and the table null.
 */
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

public class SalesDataValidationResultVO
{
    public SalesDataValidationResultVO()
    {
    }

    public bool DataExists { get; set; }
    public string Message { get; set; }
    public List<string> MissingDistributors { get; set; }
    public List<int> MissingLOKs { get; set; }
    public List<string> MissingSUKLs { get; set; }
    public List<int> MissingVDLs { get; set; }
    public DataTable NullRows { get; set; }
    public bool Succeeded { get; set; }
}
