/*
 * Supplies the molecule enumeration table by returning ProductSearchService.GetMoleculeList on
 * each GetData call, with no caching of its own.
 */
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Product.Service.ET
{
    public class MoleculesDataAdapter : Dalnetix.EnumerationTables.IEnumerationDataAdapter<MoleculeDto>
    {
        public Contract.IProductSearchService ProductSearchService { get; set; }

        public IEnumerable<MoleculeDto> GetData()
        {
            return ProductSearchService.GetMoleculeList();
        }
    }
}
