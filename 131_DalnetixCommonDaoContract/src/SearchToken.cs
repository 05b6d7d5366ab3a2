/*
 * Lists the eight SearchToken values that IProductDao.SearchProduct accepts as its token argument.
 */
namespace Dalnetix.Common.Dao.Contract
{
	public enum SearchToken
	{
		Inn,
		Str,
		Product,
		Pcs,
		DosageForm,
		DosageFormDetailed,
		Container,
		Sap,
	}
}
