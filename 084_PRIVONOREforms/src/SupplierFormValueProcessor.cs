/*
 * Supplies a form-value processor that gets its translation list from the module settings of the
 * form's type. All other behaviour comes from FormValueProcessor.
 */
namespace PRIVONOR.Eforms {
  using System;
  using System.Collections.Generic;
  
  public class SupplierFormValueProcessor : FormValueProcessor {

    #region Lokální proměnné

    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SupplierFormValueProcessor>();
    
    #endregion //  Lokální proměnné

    protected override List<Tuple<string, string>> GetDictionary(Contract.Dto.FormDto type) {
      var typeDesc = _eformService.GetModuleSettings(type.TypeId);
      // The result is null when no module settings are found for the form's TypeId.
      return typeDesc?.Translations;
    }
    
    public SupplierFormValueProcessor(IEformService eform, Dalnetix.Contract.Dao.Contract.ICoValueDao dao, Dalnetix.Common.Service.Settings.PrintTemplateSettingsProvider printTemplateSettingsProvider, Dalnetix.Common.Dao.Contract.ISQLRunnerDao sQLRunnerDao) : base(eform, dao, printTemplateSettingsProvider, sQLRunnerDao) { }
  }  
}
