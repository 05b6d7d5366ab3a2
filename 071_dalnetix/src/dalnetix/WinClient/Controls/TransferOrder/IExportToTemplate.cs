/*
 * Single export method that turns transfer order template instances and a print template into a
 * string result.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace Dalnetix.WinClient.Controls.TransferOrder;

public interface IExportToTemplate
{
    string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, PrintTemplateVO printTemp);
}
