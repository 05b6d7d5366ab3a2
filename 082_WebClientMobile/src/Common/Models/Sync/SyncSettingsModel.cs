/*
 * Holds four select lists of sync filter options and reports whether any of them has an option
 * selected.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace WebClient.Mobile.Common.Models.Sync
{
    public class SyncSettingsModel
    {
        public IList<SelectListItem> GeoUnits { get; set; }
        public IList<SelectListItem> InstitutionTypes { get; set; }
        public IList<SelectListItem> PersonTypes { get; set; }
        public IList<SelectListItem> Specializations { get; set; }

        /// <summary>
        /// Returns true as soon as one non-null list has at least one Selected item, checking in
        /// declaration order. Null or empty lists count as unset, so four null lists give false.
        /// </summary>
        public bool GetIsSet()
        {
            return (GeoUnits != null && GeoUnits.Any(x => x.Selected))
                || (InstitutionTypes != null && InstitutionTypes.Any(x => x.Selected))
                || (PersonTypes != null && PersonTypes.Any(x => x.Selected))
                || (Specializations != null && Specializations.Any(x => x.Selected));
        }
    }
}
