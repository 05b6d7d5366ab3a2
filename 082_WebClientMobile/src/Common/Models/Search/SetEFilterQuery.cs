using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.EnumerationTables;
using System;
using Welvolor.ExpressionTree;

namespace WebClient.Mobile.Common.Models.Search
{
    public class SetEFilterQuery
    {
        /// <summary>
        /// Arrays stay null when not set, so consumers must handle null as well as an empty array.
        /// </summary>
        public Guid[] pgeo { get; set; }
        public Guid[] persontypes { get; set; }
        public Guid[] specializations { get; set; }
        public Guid[] igeo { get; set; }
        public Guid[] institutiontypes { get; set; }

        public String[] persprofiles { get; set; }
        public String[] instprofiles { get; set; }

        public Nullable<bool> personenabled { get; set; }
        public Nullable<bool> instenabled { get; set; }

        public String gender { get; set; }
        public Nullable<bool> withbirthnumberonly { get; set; }


        public Nullable<int> ilastvisitfrom { get; set; }
        public Nullable<int> ilastvisitto { get; set; }
        public String ilastvisitgroup { get; set; }

        public Nullable<int> plastvisitfrom { get; set; }
        public Nullable<int> plastvisitto { get; set; }
        public String plastvisitgroup { get; set; }

        public CustomerAnnouncementSearchDto PersonAnnouncements { get; set; }

        public Nullable<Boolean> pprimary { get; set; }

        public FlatNode pprofilefilter { get; set; }
        public FlatNode iprofilefilter { get; set; }

        /// <summary>
        /// A second pair of FlatNode filters beside pprofilefilter and iprofilefilter; this class
        /// does not relate the two pairs to each other.
        /// </summary>
        public FlatNode pprofilefiltertrans { get; set; }
        public FlatNode iprofilefiltertrans { get; set; }

        public InstitutionAnnouncementSearchDto InstAnnouncements { get; set; }

        public SearchConfigBase SelectedSearchConfig { get; set; }

        /// <summary>
        /// A plain Boolean, so it reads as false when not set, unlike the nullable flags above.
        /// </summary>
        public Boolean ApplyDefaultFilters { get; set; }
    }

}
