/*
 * Contract for exporting a ProcessFile, returning an integer from Export.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

public interface IExportProvider
{
	int Export(ProcessFile file);
}
