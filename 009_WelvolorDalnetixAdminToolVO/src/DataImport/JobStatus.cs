/*
 * Seven import job states, numbered in declaration order from Created.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport;

public enum JobStatus
{
	Created,
	Initialized,
	Initializing,
	Generating,
	Generated,
	Cancelled,
	Finished
}
