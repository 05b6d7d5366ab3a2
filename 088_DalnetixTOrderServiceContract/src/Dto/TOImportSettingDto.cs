/*
 * Gathers order-import settings, mostly lookup tables keyed by identifiers such as Idno1, product
 * id or distributor id, plus the three small row types those tables use.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TOImportSettingDto
    {
        /// <summary>
        /// The flag is kept apart from ListForIdno1, so the list can be filled while the flag is
        /// off.
        /// </summary>
        public bool UseListForIdno1 { get; set; }
        /// <summary>
        /// Seznam povolenych Idno1 v tabletkovaci
        /// </summary>
        public List<string> ListForIdno1 { get; set; }


        /// <summary>
        /// Held as a list of pairs rather than a dictionary, so nothing here stops the same Idno1
        /// from appearing twice.
        /// </summary>
        public List<Idno1_TOTemplateId> Idno1ToTemplateMapping { get; set; }

        public List<PharmacySoftware> PharmacySoftwareMapping { get; set; }

        public List<Guid> ToTemplatesWithoutDistributor { get; set; }

        public List<FedicomEquivalence> FedicomEquivalenceList { get; set; }

        /// <summary>
        /// Mapovani ProductId -> ProductIdReplacement, C&V & PreReg
        /// </summary>
        public Dictionary<Guid, Guid> ProductReplacements { get; set; }

        /// <summary>
        /// Mapping DistributorId -> Oracle payment code
        /// </summary>
        public Dictionary<Guid, string> DistributorOraclePaymentCodes { get; set; }
        
        /// <summary>
        /// Sdilena slozka ve formatu UNC cesty
        /// </summary>
        public string BackupSharePath { get; set; }
    }

    /// <summary>
    /// One row mapping an Idno1 string to a template Guid.
    /// </summary>
    public class Idno1_TOTemplateId
    {
        public String Idno1 { get; set; }
        public Guid ToTemplateId { get; set; }
    }

    public class PharmacySoftware
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public ProductIdentifierType ProductIdentifiers { get; set; }
    }

    /// <summary>
    /// One row holding three related identifier strings: Fve, Fedicom and Nif.
    /// </summary>
    public class FedicomEquivalence
    {
        public String Fve { get; set; }
        public String Fedicom { get; set; }
        public String Nif { get; set; }
    }
}
