/*
 * Declares one operation that takes a DBQuery and returns a list of DBObjectVO items.
 */
#region Namespaces

using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface IDataImportBO
    {
        List<DBObjectVO> GetDBObjects(DBQuery query);
    }
}
