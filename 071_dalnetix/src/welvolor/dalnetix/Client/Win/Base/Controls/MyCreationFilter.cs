using welvolor.dalnetix.Client.Win.App.Controls.Base;
using Infragistics.Win;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    public partial class MyCreationFilter : IUIElementCreationFilter
    {
        public IQuickCustomizerControlReference FormReference { get; set; }

        /// <summary>
        /// Returning false leaves the default child elements to be created.
        /// </summary>
        public bool BeforeCreateChildElements(UIElement parent)
        {
            return false;
        }

        /// <summary>
        /// The toolbars' quick customizer popup is handed to the form, which then closes it and
        /// reacts when it is disposed.
        /// </summary>
        public void AfterCreateChildElements(UIElement parent)
        {
            if (FormReference != null && parent?.Control is Infragistics.Win.UltraWinToolbars.PopupControlBase popup)
            {
                FormReference.QuickCustomizerControlReference = popup;
            }
        }
    }
}
