/*
 * Bundles the state of a search filter form for display. Settings come as two parallel sets, one
 * prefixed P and one prefixed I, each with an enabled flag, select-list options for geography and
 * types, profile values, a last-visit range with a group, an expression-tree filter node and
 * announcement options. Select options are ASP.NET Core SelectListItem objects, so each option
 * carries its own Selected flag. The class has no logic of its own.
 */
using Welvolor.ExpressionTree;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Common.Models.Search
{
    public class FilterResult
    {
        public Boolean PEnabled { get; set; }
        public Boolean IEnabled { get; set; }
        public List<SelectListItem> PGeos { get; set; }
        public List<SelectListItem> IGeos { get; set; }
        public List<SelectListItem> PTypes { get; set; }
        public List<SelectListItem> ITypes { get; set; }
        public List<SelectListItem> PSpecs { get; set; }
        public List<DFValueDto> IProfiles { get; set; }
        public List<DFValueDto> PProfiles { get; set; }
        /// <summary>
        /// These sit beside the full option lists PProfiles and IProfiles; nothing here keeps the
        /// selected lists a subset of the options.
        /// </summary>
        public List<DFValueDto> SelectedPProfiles { get; set; }
        public List<DFValueDto> SelectedIProfiles { get; set; }

        /// <summary>
        /// Nullable ends of the range, so null means that end was not given rather than 0.
        /// </summary>
        public Nullable<int> PLastVisitFrom { get; set; }
        public Nullable<int> PLastVisitTo { get; set; }
        public String PLastVisitGroup { get; set; }

        public Nullable<int> ILastVisitFrom { get; set; }
        public Nullable<int> ILastVisitTo { get; set; }
        public String ILastVisitGroup { get; set; }
        public FlatNode PProfileFilter { get; set; }
        public FlatNode IProfileFilter { get; set; }

        public Boolean PersonWithAnnouncements { get; set; }
        public Boolean PersonAnnouncUnread { get; set; }
        public List<SelectListItem> PAnnouncements { get; set; }

        public Boolean InstWithAnnouncements { get; set; }
        public Boolean InstAnnouncUnread { get; set; }
        public List<SelectListItem> IAnnouncements { get; set; }
    }
}
