using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    /// <summary>
    /// One sheet row split into its facility (IČZ), workplace (IČP) and optional person, stored
    /// as one XML record and exported in that order.
    /// </summary>
    [System.Serializable]
    public class ICZ_ICP_Person_Row
    {
        /// <summary>
        /// For XmlSerializer.
        /// </summary>
        public ICZ_ICP_Person_Row()
        {
        }

        public ICZ_ICP_Person_Row(InstitutionRow icz, InstitutionRow icp, PersonRow person)
        {
            ICZ = icz;
            ICP = icp;
            Person = person;
        }

        public InstitutionRow ICZ { get; set; }

        public InstitutionRow ICP { get; set; }

        public PersonRow Person { get; set; }
    }
}
