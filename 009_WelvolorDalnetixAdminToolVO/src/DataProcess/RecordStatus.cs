namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

/// <summary>
/// Outcome recorded for one processed record.
/// </summary>
public enum RecordStatus
{
	Unknown,
	Valid,
	Failed,
	Insert,
	Update
}
