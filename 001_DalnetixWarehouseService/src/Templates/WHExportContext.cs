/*
 * Wraps a transaction entry as the template data context. Create stores it in Dto, and Entry reads
 * it back, or null for other DTO types.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Templates;

namespace Dalnetix.Warehouse.Service.Templates {
    public class WHExportContext : DalnetixDataContext {
        public TransactionEntryDto Entry {
            get { return Dto as TransactionEntryDto; }
        }

        public static WHExportContext Create(TransactionEntryDto dto) {
            return new WHExportContext { Dto = dto };
        }
    }
}
