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
    }
}
