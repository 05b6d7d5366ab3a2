/*
 * Nine value kinds for import, numbered 0 to 8 from TEXT.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport;

public enum ImportValueType
{
	TEXT,
	INT,
	DECIMAL,
	DOUBLE,
	DATE,
	TIME,
	BOOL,
	LIST,
	ID
}
