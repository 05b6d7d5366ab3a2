namespace PRIVONOR.Eforms.Template {
  using Welvolor.Templates;
  using Dalnetix.Templates;
  using Dalnetix.Tools.Service.Contract;
  using Spring.Util;
  using System.IO;

  public class ExcelRender : IRender {

    #region Public methods

    /// <summary>
    /// Renders output to stream
    /// </summary>
    /// <param name="template"><see cref="ITemplate"/> definition</param>
    /// <param name="data"><see cref="IDataAdapter"/> source of information used for resulting content</param>
    /// <param name="stream">Output <see cref="Stream"/> where rendered content will be written</param>
    public void Render(ITemplate template, IDataAdapter data, Stream stream) {
      BaseDalnetixDataAdapter adapter = data as BaseDalnetixDataAdapter;
      AssertUtils.ArgumentNotNull(adapter, "Data adapter");
      // Data must be prepared before its output data is read for placeholders.
      adapter.PrepareData();

      // Nacitame data do knihovny pro praci s Excel dokumentem
      IExcelWorkbook excelWorkbook = ExcelHelper.Open();
      excelWorkbook.Load((byte[])template.Data);

      // Placeholders are replaced before export, so every output format shows the filled-in
      // values.
      excelWorkbook.ReplacePlaceholders(adapter.DataContext.OutputData);

      // Ziskame vyslednou sadu dat
      byte[] resultData = null;

      if (adapter.IsPdf) {
        // With processing info present, the PDF export uses it; otherwise a plain PDF export is
        // done.
        if (HasFormatingInfo(adapter)) {
          IDalnetixDataContext contextFP = adapter.GetContext();
          resultData = excelWorkbook.ExportToPdf(contextFP.ProcessingInfo);
        } else {
          resultData = excelWorkbook.Export(true);
        }
      } else {
        resultData = excelWorkbook.Export();
      }

      stream.Write(resultData, 0, resultData.Length);
    }

    #endregion // Public methods

    #region Protected methods

    /// <summary>
    /// Throws if the context or its ProcessingInfo is null.
    /// </summary>
    private bool HasFormatingInfo(BaseDalnetixDataAdapter adapter) {
      IDalnetixDataContext context = adapter.GetContext();
      return context.ProcessingInfo.Count > 0;
    }

    #endregion // Protected methods 
  }
}
