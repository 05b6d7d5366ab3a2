/*
 * Nine processing states, numbered in order, with Unknown as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

public enum ProcessStatus
{
	Unknown,
	Imported,
	Processing,
	Processed,
	ProcessFailed,
	ReadyToExport,
	Exporting,
	Exported,
	ExportFailed
}
