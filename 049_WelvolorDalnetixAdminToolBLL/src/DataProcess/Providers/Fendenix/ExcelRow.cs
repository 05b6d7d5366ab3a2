/*
 * Empty base class that InstitutionRow and PersonRow both derive from.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    public class ExcelRow
    {
        public ExcelRow()
        {
        }
    }
}
