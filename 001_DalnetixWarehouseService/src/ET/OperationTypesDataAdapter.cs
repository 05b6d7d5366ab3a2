/*
 * Builds the list of warehouse operation types for an enumeration table by mapping every stored
 * operation to a DTO, then narrowing it to AllowedKeys when that list is set.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Warehouse.Service.Dto.Helper;
using Dalnetix.Core.Dao;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Warehouse.Service.ET
{
    public class OperationTypesDataAdapter : IEnumerationDataAdapter<OperationTypeDto>
    {
        public IDao<WarehouseOperation> WarehouseOperationDao { get; set; }

        public IList<string> AllowedKeys { get; set; }

        public IEnumerable<OperationTypeDto> GetData()
        {
            var result = WarehouseOperationDao.List(true).Select(WarehouseExt.CreateDto).ToList();
            // A null AllowedKeys means no filter and every operation is returned; an empty list
            // filters out everything.
            if (AllowedKeys != null)
            {
                result = result.Where(x => AllowedKeys.Contains(x.Key)).ToList();
            }

            return result;
        }
    }
}
