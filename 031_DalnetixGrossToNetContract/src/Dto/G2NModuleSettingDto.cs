using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    /// <summary>
    /// Module-wide settings; lists and dictionaries are not created here and may be null.
    /// </summary>
    public class G2NModuleSettingDto
    {
        public List<Guid> StatesForCalculation { get; set; }
        public List<Guid> StatesForImportBinding { get; set; }
        public List<String> Chains { get; set; }
        public Guid Chains1ProfileId { get; set; }
        public Guid Chains2ProfileId { get; set; }
        public Guid HoldingsProfileId { get; set; }

        /// <summary>
        /// takze ak vyberiem discount_type.KS2 to je vyberka
        /// G2N columnov z tabulky tenders
        /// </summary>
        public Dictionary<string, int> DiscountType_G2NColumnMapping { get; set; }
        public List<String> ExcludedChains { get; set; }
        public List<Guid> StatesForImportOverlapCheck { get; set; }
        public Dictionary<Guid, List<Guid>> ParentChildTypePairs { get; set; }
        public List<Guid> ParentPossibleStates { get; set; }
        public bool CheckCollisionWithTheSameDiscountTypes { get; set; }
        /// <summary>
        /// This is a field, not a property, so property-based serializers or binders may skip it.
        /// </summary>
        public bool CheckCollision_InformAboutChains;
        public List<String> CheckCollision_StatesToConsider { get; set; }
        public Dictionary<String, List<String>> CheckCollision_TypeList { get; set; }
        public bool CheckCollision_SkipDeactivationOnViewModel { get; set; }
        public bool CheckCollision_DisableOldFB_Edinding_DNS { get; set; }
        public bool CheckCollision_DisableFB_DNS_Ending_Tender { get; set; }
        public List<string> UseSelectedDistribInstForG2NTypeList { get; set; }
        public List<DegresivniMarze> ListDegresivniMarze { get; set; }
        public decimal GlobalMinMargin { get; set; }
        public decimal GlobalMaxBonus { get; set; }
        public List<string> TypesWithMultipleClientCodes { get; set; }
        public bool OnlyDiscountedSalesForZeroType { get; set; }
        public bool LoadSalesByDistributorForZeroType { get; set; }




        /// <summary>
        /// maily emailov, ktore budu notifikovane z calculatora ked sa vytvori volba u neexistujucej kombinacie 
        /// distribinstcode-chain-locality-distributor, duplicitne mailove adresy
        /// </summary>
        public List<string> EmailsToNotifyFromCalculator { get; set; }

        /// <summary>
        /// The same as previous but they are put on bcc list.
        /// </summary>
        public List<string> BccEmailsToNotifyFromCalculator { get; set; }

        /// <summary>
        /// vybrane clenstvo v skupine ktora ma byt notifikovana z calculatora, duplicitne clenstvo v skupine
        /// </summary>
        public string UserGroupName_ToNotifyFromCalculator { get; set; }

        public string UserGroupName_ToNotifyFromCalculatorSimple { get; set; }

        /// <summary>
        /// send emails
        /// key is from/to - discount state
        /// value is internal email template and potencional/optional explicit to
        ///
        /// tu mozu byt aj emailove templaty, ktore su priamo priradene discount state/type cyklu, ale aj template, ktory nie je priradeny discount state/type cyklu, typicky
        /// su to vynimocne stavy ako Neznamy-Cekajici alebo Cekajici-Neznamy, ktore nieje prirodzene pridelit nejakemu cyklu
        /// </summary>
        public Dictionary<string, EmailInternal> EmailTemplatesForStateShifts { get; set; }
        public List<string> DynamicTypesWithDisabledProducts { get; set; }

        public bool HideProductIdno { get; set; }
        public bool ShowProductCode { get; set; }

        /// <summary>
        /// used for KURITEN, KURITEN means in place of NZ and NZS
        /// </summary>
        public List<IntervalWithIdList> NulledFinBonusPeriods { get; set; }

        /// <summary>
        /// Maps an import type name to a discount type id.
        /// </summary>
        public Dictionary<string, Guid> BulkImportTypesMapping { get; set; }
        public string BulkImporterTypeName { get; set; }
    }

    /// <summary>
    /// Internal mail template plus optional explicit recipient; the two flags choose further
    /// recipients.
    /// </summary>
    public class EmailInternal
    {
       public string TemplateName { get; set; }
       public string ExplicitTo { get; set; }
       public bool Superior { get; set; }
       public bool Owner { get; set; }
    }

    /// <summary>
    /// One band of a degressive margin table, bounded by ZakladOd and ZakladDo.
    /// </summary>
    public class DegresivniMarze
    {
        public int Pasmo { get; set; }
        public decimal ZakladOd { get; set; }
        public decimal ZakladDo { get; set; }
        public decimal MaxKonecnaCena { get; set; }
        public decimal Sazba { get; set; }
        public decimal SazbaDPH { get; set; }
        public decimal Napocet { get; set; }
    }

    /// <summary>
    /// Date interval with the ids it applies to; NotForChain names a chain it excludes.
    /// </summary>
    public class IntervalWithIdList
    { 
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public List<Guid> Ids { get; set; }

        public string NotForChain { get; set; }
    }
}
