/*
 * Specialises the CSV SAP exporter base for the Core Torrolix_CZ type, adding no members.
 */
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// The namespace prefix is required, since unqualified the name would resolve to this class.
    /// </summary>
    public class EDExporter_CSV_SAP_Torrolix_CZ : BaseEDExporter_CSV_SAP<welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters.EDExporter_CSV_SAP_Torrolix_CZ>
    {
        public EDExporter_CSV_SAP_Torrolix_CZ()
        {
        }
    }
}
