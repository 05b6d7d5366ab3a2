/*
 * Four job states, distinct from the seven-member DataImport JobStatus.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DBGen;

public enum JobStatus
{
	Unknown,
	Generating,
	Failed,
	Completed
}
