/*
 * Gets the IExcelWorkbook registered in the service locator under the key "ExcelWorkbook".
 */
using Dalnetix.Core.ServiceLocator;


namespace Dalnetix.Tools.Service.Contract
{
    public static class ExcelHelper
    {
        public static IExcelWorkbook Open()
        {            
            return Locator.Get<IExcelWorkbook>("ExcelWorkbook");
        }
  

    }
}
