namespace welvolor.dalnetix.Client.Win.App.Controls.ActRep
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StdQnrSelectorCTRL
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StdQnrSelectorCTRL()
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("welvolor.dalnetix.Client.Win.App.Controls.ActRep.StdQnrSelectorCTRL", typeof(StdQnrSelectorCTRL).Assembly);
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

        internal static global::System.CodeDom.MemberAttributes grdMain_DefaultModifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("grdMain.DefaultModifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }

        internal static bool grdMain_Locked
        {
            get
            {
                object obj = ResourceManager.GetObject("grdMain.Locked", resourceCulture);
                return ((bool)(obj));
            }
        }

        internal static global::System.CodeDom.MemberAttributes grdMain_Modifiers
        {
            get
            {
                object obj = ResourceManager.GetObject("grdMain.Modifiers", resourceCulture);
                return ((global::System.CodeDom.MemberAttributes)(obj));
            }
        }
    }
}
