/*
 * Carries a changed request, and optionally one changed property of it, to code that localizes
 * them for display. Each constructor presets the localized value and item-type strings, which stay
 * settable so they can be replaced with localized text.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Udavost akcie s requestom.
	/// </summary>
	public class LocalizeRequestEventArgs : System.EventArgs
	{
        private RequestChangedInfo requestChangedInfo;
        /// <summary>
        /// Informacia o zmene requestu.
        /// </summary>
        public RequestChangedInfo RequestChangedInfo {
            get { return requestChangedInfo; }
        }

        private RequestChangedProperty requestChangedProperty;
	    /// <summary>
	    /// Zmenena vlastnost requestu.
	    /// </summary>
	    public RequestChangedProperty RequestChangedProperty {
            get { return requestChangedProperty; }
	    }

        /// <summary>
        /// Kluc pre lokalizaciu vlastnosti, inak nazov vlastnosti.
        /// </summary> 
        public string PropertyLocalizableKey {
            get {
                // Null when the single-argument constructor was used, so there is then no key.
                if (this.RequestChangedProperty != null)
                {
                    // A localization key on the property's synchronization attribute wins;
                    // otherwise the plain property name is used as the key.
                    if (this.RequestChangedProperty.SynchronizationAttribute.LocalizableKey != null)
                    {
                        return this.RequestChangedProperty.SynchronizationAttribute.LocalizableKey;
                    }
                    return this.RequestChangedProperty.PropertyName;
                }
                return null;
            }
	    }

        private string localizedPropertyValue;
        public string LocalizedPropertyValue {
            get { return localizedPropertyValue; }
	        set { localizedPropertyValue = value; }
	    }

        private string localizedRequestItemType;
        public string LocalizedRequestItemType
        {
            get { return localizedRequestItemType; }
            set { localizedRequestItemType = value; }
        }

        public LocalizeRequestEventArgs(RequestChangedInfo requestChangedInfo)
        {
            this.requestChangedInfo = requestChangedInfo;
            // Without a changed property the displayed value defaults to the request's name.
            this.localizedPropertyValue = requestChangedInfo.Name;
            // The item type starts as the text of RequestItemType until a localized string is set.
            this.localizedRequestItemType = requestChangedInfo.RequestItemType.ToString();
        }
        public LocalizeRequestEventArgs(RequestChangedInfo requestChangedInfo, RequestChangedProperty requestChangedProperty )
        {
            this.requestChangedInfo = requestChangedInfo;
            this.requestChangedProperty = requestChangedProperty;
            // With a changed property the displayed value defaults to that property's name
            // instead.
            this.localizedPropertyValue = requestChangedProperty.PropertyName;
            this.localizedRequestItemType = requestChangedInfo.RequestItemType.ToString();
       }
	}
}
