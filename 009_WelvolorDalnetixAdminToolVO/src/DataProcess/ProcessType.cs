/*
 * Nine process kinds, numbered in order, with Unknown as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

public enum ProcessType
{
	Unknown,
	Sales,
	Stock,
	Discount,
	CoreData,
	Products,
	Institutions,
	ProductsPrices,
	Ims
}
