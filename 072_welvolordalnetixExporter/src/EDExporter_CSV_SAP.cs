/*
 * Specialises the CSV SAP exporter base for the Core type of the same name, adding no members.
 */
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class itself.
    /// </summary>
    public class EDExporter_CSV_SAP : BaseEDExporter_CSV_SAP<welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters.EDExporter_CSV_SAP>
    {
        public EDExporter_CSV_SAP()
        {
        }
    }
}
