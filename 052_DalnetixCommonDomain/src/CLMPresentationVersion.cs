using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Verze prezentace
    /// </summary>
    public class CLMPresentationVersion : Core.Domain.BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CLMPresentationVersion()
        {
            // 355 identifies this entity type among the BeTypeNumber values; CLMShare uses 353 and
            // CLMVisitedLink 354, so each number must stay distinct.
            BeTypeNumber = 355;
        }
        /// <summary>
        /// Presentace
        /// </summary>
        public virtual CLMPresentation Presentation { get; set; }

        /// <summary>
        /// Id Presentace
        /// </summary>
        public virtual Guid? PresentationId { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        public virtual string Version { get;set; }

        /// <summary>
        /// Seq
        /// </summary>
        public virtual int Seq { get; set; }

        /// <summary>
        /// IsMajor
        /// </summary>
        public virtual bool IsMajor { get; set; }
        
        /// <summary>
        /// Type
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// Url
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// Icon
        /// </summary>
        public virtual byte[] Icon { get; set; }

        /// <summary>
        /// Manifest
        /// </summary>
        public virtual string Manifest { get; set; }

        /// <summary>
        /// Velikost
        /// </summary>
        public virtual decimal Size { get; set; }
        
        /// <summary>
        /// Stav
        /// </summary>
        public virtual string StateCode { get; set; }


        /// <summary>
        /// Navazuje na
        /// </summary>
        public virtual CLMPresentationVersion Replaces { get; set; }

        /// <summary>
        /// Id navazujici verze
        /// </summary>
        public virtual Guid? ReplacesId { get; set; }

        /// <summary>
        /// Kod pracovni pozice (Quesitonaire definition v KnowON)
        /// </summary>
        public virtual string JobCode { get; set; }

        /// <summary>
        /// Datum prodkladu (z Questionaire Response v KnowON)
        /// </summary>
        public virtual DateTime? DateOfPreparation { get; set; }

        /// <summary>
        /// Digitalni podpis prezentace, kod ds z nahravaci appl.
        /// </summary>
        public virtual string DigiSignRef { get; set; }

        /// <summary>
        /// CSV seznam organizacnich jednotek
        /// </summary>
        public virtual string QnrOrgUnitList { get; set; }

        /// <summary>
        /// CSV seznam specializaci
        /// </summary>
        public virtual string QnrSpecializationList { get; set; }

        /// <summary>
        /// CSV seznam aktivit
        /// </summary>
        public virtual string QnrActivityTypeList { get; set; }

        /// <summary>
        /// CSV seznam typu telta nebo instituci
        /// </summary>
        public virtual string QnrDramerexTypeList { get; set; }

        /// <summary>
        /// CSV list typů osoby nebo instituce
        /// </summary>
        public virtual string QnrPersonOrInstitutionTypeList { get; set; }

        /// <summary>
        /// CSV list frekvenci navstevy
        /// </summary>
        public virtual string QnrVisitFrequencyList { get; set; }

        /// <summary>
        /// QnrActiveFrom
        /// </summary>
        public virtual DateTime? QnrActiveFrom { get; set; }

        /// <summary>
        /// QnrActiveTo
        /// </summary>
        public virtual DateTime? QnrActiveTo { get; set; }

        /// <summary>
        /// QnrMandatory
        /// </summary>
        public virtual int? QnrMandatory { get; set; }

        /// <summary>
        /// QnrClosed
        /// </summary>
        public virtual int? QnrClosed { get; set; }

        /// <summary>
        /// QnrActive
        /// </summary>
        public virtual int? QnrActive { get; set; }
    }
}
