using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public partial class Talvetix_VZP_ICZICPPersonProcessor
    {
        /// <summary>
        /// Reads the facility, workplace and person tables that ValidateStructure built from the
        /// sheet (building them first when it has not run) in step, one combined row per sheet
        /// row.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            if (iczTable == null || icpTable == null || personTable == null)
            {
                ValidateStructure();
            }

            using (IEnumerator<object> iczEnumerator = TalvetixICZProcessor.ReadSheet(iczTable).GetEnumerator())
            using (IEnumerator<object> icpEnumerator = TalvetixICPProcessor.ReadSheet(icpTable).GetEnumerator())
            using (IEnumerator<object> personEnumerator = TalvetixPersonProcessor.ReadSheet(personTable).GetEnumerator())
            {
                while (iczEnumerator.MoveNext() && icpEnumerator.MoveNext() && personEnumerator.MoveNext())
                {
                    yield return new ICZ_ICP_Person_Row(iczEnumerator.Current as InstitutionRow, icpEnumerator.Current as InstitutionRow, personEnumerator.Current as PersonRow);
                }
            }
        }
    }
}
