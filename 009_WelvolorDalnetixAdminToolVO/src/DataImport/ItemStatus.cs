/*
 * Three item states, numbered 0 to 2, with Created as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport;

public enum ItemStatus
{
	Created,
	Unprocessed,
	Processed
}
