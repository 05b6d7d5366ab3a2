namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ActivityCardViewCTRL
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ActivityCardViewCTRL()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("welvolor.dalnetix.Client.Win.App.Controls.Activity.ActivityCardViewCTRL", typeof(ActivityCardViewCTRL).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblActivityType_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblActivityType.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblActivityType_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblActivityType.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblActivityType_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblActivityType.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactInfo_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactInfo.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblContactInfo_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactInfo.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactInfo_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactInfo.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactReport_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReport.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblContactReport_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReport.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactReport_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReport.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactReportValue_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReportValue.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblContactReportValue_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReportValue.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblContactReportValue_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblContactReportValue.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblDistrict_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblDistrict.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblDistrict_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblDistrict.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblDistrict_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblDistrict.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblInstitution_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblInstitution.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblInstitution_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblInstitution.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblInstitution_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblInstitution.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblPersonInstitution_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonInstitution.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblPersonInstitution_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonInstitution.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblPersonInstitution_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonInstitution.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblPersonName_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonName.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblPersonName_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonName.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblPersonName_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblPersonName.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblSpecialization_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblSpecialization.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblSpecialization_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblSpecialization.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblSpecialization_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblSpecialization.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblTime_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblTime.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool lblTime_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("lblTime.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes lblTime_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("lblTime.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes panSide_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool panSide_DrawGrid
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.DrawGrid", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.Drawing.Size panSide_GridSize
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.GridSize", resourceCulture);
                return ((global::System.Drawing.Size)(obj));
            }
        }

        internal static bool panSide_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes panSide_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool panSide_SnapToGrid
        {
            get
            {
                object obj = ResourceManager.GetObject("panSide.SnapToGrid", resourceCulture);
                return ((bool)(obj));
            }
        }
    }
}
