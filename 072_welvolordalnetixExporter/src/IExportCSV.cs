/*
 * Contract for writing one diary or a list of diaries to a named file, using module settings and
 * optional system info, with a boolean result.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Exporter;

public interface IExportCSV
{
    string FileExtension { get; }
    /// <summary>
    /// Nullable and settable, unlike the read-only file extension.
    /// </summary>
    UserVO? ExportedBy { get; set; }
    bool ExportDiary(DiaryBO diary, string fileName, ExpenseDiaryModuleSetting sett, SystemInfoVO? sysInfo);
    bool ExportDiaries(List<DiaryBO> diary, string fileName, ExpenseDiaryModuleSetting sett, SystemInfoVO? sysInfo);
}
