/*
 * Person search criteria added on top of the inherited AddressTagFilterDto. They cover name, lists
 * of type, geo unit and specialization ids, profile values and FlatNode filters, phone and birth
 * data, visit range, institution and person ids, and announcement options. The constructor turns
 * on TargetGroupOnly and SearchTextInSpec; the other flags start false and the lists and
 * references start null. SearchCriteriaDto.EnsureDefaults later fills in several of these lists,
 * Gender and the announcement search.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Welvolor.ExpressionTree;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonSearchFilterDto : AddressTagFilterDto
    {
        public PersonSearchFilterDto()
        {
            TargetGroupOnly = true;
            SearchTextInSpec = true;
        }
        public string Name { get; set; }
        public List<Guid> Types { get; set; }
        public List<Guid> GeoUnit { get; set; }
        public List<Guid> Specializations { get; set; }
        public bool TargetGroupOnly { get; set; }
        public bool PrimaryOnly { get; set; }
        public Guid? TgItemId { get; set; }

        [DataMember]
        public List<DFItemValueDto> Profiles { get; set; }

        [DataMember]
        public FlatNode ProfileFilter { get; set; }
        [DataMember]
        public FlatNode ProfileFilterTransient { get; set; }


        /// <summary>
        /// Phone number
        /// </summary>
        [DataMember]
        public string Phone { get; set; }
        /// <summary>
        /// BirthNumber (CZ)
        /// </summary>
        [DataMember]
        public string BirthNumber { get; set; }
        [DataMember]
        public string Ico { get; set; }

        [DataMember]
        public bool SearchTextInSpec { get; set; }
        /// <summary>
        /// Not nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime BirthDate { get; set; }
        [DataMember]
        public string Gender { get; set; }
        [DataMember]
        public bool WithBirthNumberOnly { get; set; }
        /// <summary>
        /// Nullable pair, so either visit bound can be left unset independently of the other.
        /// </summary>
        [DataMember]
        public int? LastVisitFrom { get; set; }
        [DataMember]
        public int? LastVisitTo { get; set; }
        [DataMember]
        public string LastVisitGroup { get; set; }



        [DataMember]
        public Guid? InstitutionId { get; set; }

        [DataMember]
        public Guid? PersonId { get; set; }
    
        /// <summary>
        /// Vyhledávání v externích identifikátorech instittucí? Tím i zobrazení výstupních. 
        /// </summary>
        [DataMember]
        public bool SearchTextInInstitutionExtIds { get; set; }

        [DataMember]
        public CustomerAnnouncementSearchDto PersonAnnouncementSearch { get; set; }
    }
}
