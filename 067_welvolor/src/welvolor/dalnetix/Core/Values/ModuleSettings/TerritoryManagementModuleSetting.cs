/*
 * Exposes territory management settings from the base settings XML: a district institution type
 * key, a list of person type IDs, and the configured status keys for cycle plans and cycle plan
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class TerritoryManagementModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "TM_SETTINGS";
            }
        }

        public string DistrictInstitutionTypeKey
        {
            get
            {
                return GetValue("district-institution-type-key");
            }
        }
        
        public List<Guid> DataOfPersonTypes
        {
            get
            {
                // Each key is parsed into a Guid, so one malformed entry makes the whole getter
                // throw.
                return GetKeyListValue("data-of-person-types").Select(k=>new Guid(k)).ToList();
            }
        }

        /// <summary>
        /// The cycle plan status properties return the configured key strings as stored, without
        /// mapping them to any enum.
        /// </summary>
        public string CyclePlanItemStatusAPPROVED
        {
            get { return GetValue("cycle-plan-item_APPROVED_key"); }
        }

        public string CyclePlanItemStatusREQUIRES_APPROVAL
        {
            get { return GetValue("cycle-plan-item_REQUIRES_APPROVAL_key"); }
        }

        public string CyclePlanItemStatusAUTO_APPROVED
        {
            get { return GetValue("cycle-plan-item_AUTO_APPROVED_key"); }
        }

        public string CyclePlanStatusREQUESTS_APPROVAL
        {
            get { return GetValue("cycle-plan_REQUESTS_APPROVAL_key"); }
        }


    }
}
