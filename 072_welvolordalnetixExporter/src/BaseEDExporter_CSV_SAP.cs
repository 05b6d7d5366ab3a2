/*
 * Writes one expense diary to a text file by creating a new exporter of type T and handing it the
 * open writer, the diary, the module settings and the exporting user's print name. Exporting
 * several diaries at once is not supported.
 */
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters;
using welvolor.Common.Utils;
using System.IO;

namespace welvolor.dalnetix.Exporter
{
  /// <summary>
  /// eDiaryExporter producing text output for SAP.
  /// </summary>
  public class BaseEDExporter_CSV_SAP<T> : IExportCSV where T : IDiaryExporter, new()
  {
    /// <summary>
    ///   Gets file extension.
    /// </summary>
    public string FileExtension
    {
      get { return "txt"; }
    }

    public UserVO ExportedBy { get; set; }

    public bool ExportDiary(DiaryBO diary, string fileName, ExpenseDiaryModuleSetting sett, SystemInfoVO sysInfo)
    {
      using (var fs = File.CreateText(fileName))
      {
        var exp = new T();
        // Wait() blocks until the export finishes and rethrows a failure wrapped in an
        // AggregateException, so true is returned only on completion. A null ExportedBy passes a
        // null name; only ExportedBy itself is null-checked.
        exp.Export(fs, diary, sett, this.ExportedBy?.Person.PrintName, CancellationToken.None).Wait();
        return true;
      }
    }

    public bool ExportDiaries(System.Collections.Generic.List<DiaryBO> diary, string fileName,
      ExpenseDiaryModuleSetting sett, SystemInfoVO sysInfo)
    {
      throw new System.NotSupportedException();
    }
  }
}
