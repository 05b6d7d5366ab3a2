/*
 * Four provider values for update requests, numbered 0 to 3 in order.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

public enum Provider
{
	Triton,
	Partner,
	TritonCSV,
	DalderioPL
}
