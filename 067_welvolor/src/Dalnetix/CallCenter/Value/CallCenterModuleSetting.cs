using welvolor.dalnetix.Core.Values;

namespace Dalnetix.CallCenter.Value
{
    /// <summary>
    /// Call-centre settings stored under one settings key; each property maps to a string key
    /// inside it.
    /// </summary>
    public class CallCenterModuleSetting : ModuleSettingVO
    {
	    public override string SettingsKey => "CALLCENTER_SETTINGS";

	    private const string AutoCreateActivityKey = "auto-create-activity";
		private const string DefaultPersonActivityTypeKey = "default-person-activity-type-key";
		private const string DefaultInstitutionActivityTypeKey = "default-institution-activity-type-key";
		private const string DefaultUnassignedActivityTypeKey = "default-unassigned-activity-type-key";

		/// <summary>
		/// Default activity to call person or unassigned call number
		/// </summary>
		public string DefaultPersonActivityType { get => GetValue(DefaultPersonActivityTypeKey); set => SetValue(DefaultPersonActivityTypeKey, value); }

		/// <summary>
		/// Default activity to call an institution
		/// </summary>
		public string DefaultInstitutionActivityType { get => GetValue(DefaultInstitutionActivityTypeKey); set => SetValue(DefaultInstitutionActivityTypeKey, value); }

        /// <summary>
        /// Default activity to call an unassigned, means that your call will not be assigned to any participant with the cll
        /// </summary>
        public string DefaultUnassignedActivityType { get => GetValue(DefaultUnassignedActivityTypeKey); set => SetValue(DefaultUnassignedActivityTypeKey, value); }

		/// <summary>
		/// Auto create activity when PartCall end
		/// </summary>
		public bool AutoCreateActivity
		{
			// Read through GetBoolValue, unlike the warehouse flags that parse the raw string.
			get => GetBoolValue(AutoCreateActivityKey);
			set => SetValue(AutoCreateActivityKey, value);
		}
    }
    
}
