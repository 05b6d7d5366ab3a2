/*
 * Data row for one modification script template: its SQL statement text, tied to a SQL entity and
 * a change type.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class ModificationScriptTemplateRow
{
    public int ModificationScriptTemplateId { get; set; }
    public int SqlEntityId { get; set; }
    public int ChangeTypeId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string SqlStatement { get; set; }
}
