/*
 * Writes an expense diary to a stream writer, given module settings and the exporting user's name,
 * asynchronously and cancellable by token.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters
{
	public interface IDiaryExporter
	{
		Task Export(StreamWriter writer, DiaryBO diary, ExpenseDiaryModuleSetting ms, string exportedBy, CancellationToken ct);
	}
}
