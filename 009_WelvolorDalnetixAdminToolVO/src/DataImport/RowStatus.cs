/*
 * Three row states, numbered 0 to 2, with Valid as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport;

public enum RowStatus
{
	Valid,
	Invalid,
	Duplicate
}
